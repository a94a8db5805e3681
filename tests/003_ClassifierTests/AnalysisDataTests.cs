using System;
using System.IO;
using ClassifierTests.Models;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Tests.Support;
using Xunit;

namespace Tests.ClassifierTests
{
  public class AnalysisDataTests
  {
    private readonly string dir = TestImages.NewFolder();

    // Left half a horizontal ramp (class "h"), right half a vertical ramp (class "v").
    private static byte Pixel(int x, int y) => (byte)(x < 20 ? 10 + 5 * x : 10 + 6 * y);
    private static byte HRamp(int x, int y) => (byte)(10 + 5 * x);
    private static byte VRamp(int x, int y) => (byte)(10 + 6 * y);

    private ClassificationPredictor Predictor() => new ClassificationPredictor(PredictorFiles.Write(Path.Combine(dir, "ramps.pcc"), "Classification", 2,
      Tuple.Create("h", PredictorFiles.Window(HRamp, 10, 10, 2)), Tuple.Create("v", PredictorFiles.Window(VRamp, 10, 10, 2))));

    private Image TestImage() => Image.FromFile(TestImages.Grey(Path.Combine(dir, "test.bmp"), 40, 30, Pixel));

    private static float At(Image image, int plane, int x, int y) => (float)image.Planes[plane].GetPixel(x, y);

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void ClassificationDataHoldsEachClassConfidenceAndTheBestOverTheRoi(int subsampling)
    {
      var image = TestImage();
      var data = new AnalysisData(image, image.Bounds, Predictor(), subsampling);

      Assert.Equal(3, data.RawData.Planes.Count);
      Assert.Equal(new Size2D(40, 30), data.RawData.Size);
      Assert.Equal(1, At(data.RawData, 0, 8, 14), 3);
      Assert.Equal(0, At(data.RawData, 1, 8, 14), 3);
      Assert.Equal(0, At(data.RawData, 0, 30, 14), 3);
      Assert.Equal(1, At(data.RawData, 1, 30, 14), 3);
      Assert.Equal(1, At(data.RawData, 2, 30, 14), 3);
      // The feature window does not fit at the left border: no score there.
      Assert.True(float.IsNaN(At(data.RawData, 2, 0, 14)));
    }

    [Fact]
    public void SavedAnalysisLoadsBackWithImagesAndPredictor()
    {
      var image = TestImage();
      var data = new AnalysisData(image, new Rect(4, 2, 35, 27), Predictor(), 1);
      string xml = Path.Combine(dir, "analysis.xml");

      data.Save(xml, true);
      var loaded = AnalysisData.FromFile(xml);

      Assert.True(File.Exists(Path.Combine(dir, "analysis_testimg.mio")));
      Assert.Equal(new[] { "h", "v" }, ((ClassificationPredictor)loaded.Predictor).Classes);
      Assert.Equal(new Point2D(4, 2), loaded.Offset);
      Assert.Equal(data.MinQuality, loaded.MinQuality);
      Assert.Equal(data.MaxQuality, loaded.MaxQuality);
      Assert.Equal(image.Size, loaded.TestImage.Size);
      Assert.Equal(data.RawData.Size, loaded.RawData.Size);
      Assert.Equal(At(data.RawData, 1, 26, 14), At(loaded.RawData, 1, 26, 14));
      Assert.Throws<IOException>(() => data.Save(xml, false));
    }
  }
}
