using System;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Polimago.Training;
using Stemmer.Cvb.SampleDatabase;
using TeachBench.PolimagoCR.ViewModels.HeatmapAnalysis;
using Xunit;

// The module's views and view models need WPF, which Mono lacks; the heatmap analysis data loads
// without it and is reached here as SilViewModel.RunHeatmapAnalysis builds it.
namespace Tests.TeachBenchPolimagoCR
{
    public class HeatmapAnalysisTests
    {
        /// <summary>Vertical stripes left of <paramref name="split"/>, horizontal ones right of it.</summary>
        private static Image Stripes(int width, int height, int split)
        {
            var image = new Image(width, height, 1);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    image.Planes[0].SetPixel(x, y, ((x < split ? x : y) / 2) % 2 == 0 ? 40 : 200);
            return image;
        }

        /// <summary>A classifier learnt from a sample list of the two stripe directions.</summary>
        private static ClassificationPredictor StripeClassifier()
        {
            var list = new SampleClassificationImageList(new SampleListImageDataType(
                new Size2D(16, 16), 1, DataTypes.Int8BppUnsigned, new Point2D(2, 2), new Size2D(12, 12), new Point2D(6, 6)));
            using (var vertical = Stripes(16, 16, 16))
            using (var horizontal = Stripes(16, 16, 0))
            {
                list.Classes.Add("vertical", vertical, new Point2D(0, 0), SampleExtractionMode.Center);
                list.Classes.Add("horizontal", horizontal, new Point2D(0, 0), SampleExtractionMode.Center);
            }
            return new ClassificationPredictorFactory(ClassificationType.OneVersusAll).TrainPredictor(list);
        }

        [Fact]
        public void ClassConfidencesFollowTheStripesOfTheTestImage()
        {
            var clf = StripeClassifier();
            using (var image = Stripes(64, 32, 32))
            {
                var data = new AnalysisData(image, image.Bounds, clf);

                Assert.Equal(3, data.RawData.Planes.Count); // two classes and the best confidence
                Assert.True(data.RawData.Planes[0].GetPixel(12, 16) > data.RawData.Planes[1].GetPixel(12, 16));
                Assert.True(data.RawData.Planes[1].GetPixel(50, 16) > data.RawData.Planes[0].GetPixel(50, 16));
                Assert.True(double.IsNaN(data.RawData.Planes[0].GetPixel(2, 16))); // too near the border for the window
            }
        }

        /// <summary>
        /// With subsampling, an area whose width is no multiple of the step holds positions that fall
        /// beyond the smaller heatmap: they are left out instead of written past its rows.
        /// </summary>
        [Theory]
        [InlineData(Subsampling.Double, 31, 21)]
        [InlineData(Subsampling.Triple, 31, 20)]
        [InlineData(Subsampling.Quadruple, 30, 23)]
        public void SubsampledMapStaysInsideItsRows(Subsampling subsampling, int width, int height)
        {
            var clf = StripeClassifier();
            using (var image = Stripes(64, 32, 32))
            {
                var data = new AnalysisData(image, new Rect(0, 0, width - 1, height - 1), clf, subsampling);

                var map = data.RawData.Planes[0];
                int step = (int)subsampling;
                for (int y = 0; y < data.RawData.Height; y++)
                    Assert.True(double.IsNaN(map.GetPixel(0, y)), $"row {y}: the window does not fit at x = 0");
                Assert.Equal(width / step * step, data.RawData.Width);
            }
        }
    }
}
