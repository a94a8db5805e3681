using System.IO;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Polimago.Training;
using TeachBench.PolimagoSearch.ViewModels.HeatmapAnalysis;
using Tests.Support;
using Xunit;

namespace Tests.TeachBenchPolimagoSearch
{
  /// <summary>
  /// The heatmap analysis of the Polimago search module, as its "Heatmap Analysis" button runs it: a
  /// predictor learnt from a training set of L glyphs inspects every position of an image that shows one
  /// L between two O glyphs. (The module's project and views hold WPF types that Mono cannot load, so
  /// they are not run here.)
  /// </summary>
  public class HeatmapAnalysisTests
  {
    [Theory]
    [InlineData(Subsampling.None)]
    [InlineData(Subsampling.Double)]
    public void ConfidenceMapPeaksAtTheObjectAndIsEmptyWhereTheWindowDoesNotFit(Subsampling subsampling)
    {
      string dir = TestImages.NewFolder();
      SearchPredictor predictor;
      using (var set = Glyphs.TrainingSet(dir, "LLL"))
        predictor = new SearchPredictorFactory { NumClassificationSteps = 3, SampleSize = 1 }.TrainPredictor(set);
      var image = Image.FromFile(Glyphs.Line(Path.Combine(dir, "test.bmp"), "OLO"));

      var data = new AnalysisData(image, image.Bounds, predictor, subsampling);

      Assert.Equal(predictor.NumClassificationSteps + 2, data.RawData.Planes.Count);
      Assert.Equal(image.Size, data.RawData.Size);
      var confidence = data.RawData.Planes[1];
      // The window (-8..8, -10..10) fits nowhere on the first rows and columns.
      Assert.True(double.IsNaN(confidence.GetPixel(0, 0)));
      Assert.True(double.IsNaN(data.RawData.Planes[0].GetPixel(3, 5)));
      // Normalised to 0..1: the inspection reaches the L from its place, not from the O glyphs.
      Assert.True(confidence.GetPixel(40, 20) > 0.99);
      Assert.True(confidence.GetPixel(20, 20) < 0.7);
      Assert.True(confidence.GetPixel(60, 20) < 0.7);
      Assert.True(data.MaxQuality[1] > data.MinQuality[1]);
    }
  }
}
