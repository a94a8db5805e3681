using System;
using System.Windows;
using Microsoft.Practices.Prism.ViewModel;
using Stemmer.Cvb;
using TeachBench.ImageProcessors.Core.Models;
using Xunit;

// The processors themselves (ImageResizer, ImageRGBToMono, ...) derive from the base library's
// ProcessorNotificationObject, whose WPF icon fields Mono cannot load; their computations are
// reached here through the strategy classes they delegate to, which load without WPF.
namespace Tests.TeachBenchImageProcessorsCore
{
    internal static class Core
    {
        public static T Create<T>(string typeName) =>
            (T)Activator.CreateInstance(typeof(ICalcSize).Assembly.GetType("TeachBench.ImageProcessors.Core.Models." + typeName, true), true);
    }

    public class ImageResizerTests
    {
        /// <summary>
        /// As ImageResizer.Process runs it: the target-size calculator, hinted with the input size,
        /// keeps the aspect ratio when the width is set; the selected interpolation makes the image.
        /// </summary>
        [Theory]
        [InlineData("ImageResizerLinear", new double[] { 0, 10, 30, 50, 70, 90, 110, 120 })]
        [InlineData("ImageResizerNone", new double[] { 0, 0, 40, 40, 80, 80, 120, 120 })]
        public void TargetWidthDoublesBothSidesAndTheResizerFillsThem(string resizerType, double[] expectedRow)
        {
            using (var image = new Image(4, 2, 1))
            {
                for (int y = 0; y < 2; y++)
                    for (int x = 0; x < 4; x++)
                        image.Planes[0].SetPixel(x, y, 40 * x);
                var calculator = new CalcTargetSize { ErrorContainer = new ErrorsContainer<string>(_ => { }) };
                calculator.HintSize = new Size(image.Width, image.Height);
                calculator.TargetWidth = 8;

                var size = calculator.CalculateSize(new Size(image.Width, image.Height));
                using (var result = Core.Create<IImageResizerProcessor>(resizerType).Transform(image, size))
                {
                    Assert.Equal(new Size(8, 4), size);
                    Assert.Equal(8, result.Width);
                    Assert.Equal(4, result.Height);
                    for (int x = 0; x < 8; x++)
                        Assert.Equal(expectedRow[x], result.Planes[0].GetPixel(x, 1));
                }
            }
        }
    }

    public class ImageRGBToMonoTests
    {
        private static Image Pixel(double r, double g, double b)
        {
            var image = new Image(1, 1, 3);
            image.Planes[0].SetPixel(0, 0, r);
            image.Planes[1].SetPixel(0, 0, g);
            image.Planes[2].SetPixel(0, 0, b);
            return image;
        }

        /// <summary>The weights of the chosen conversion make the one plane of the result.</summary>
        [Theory]
        [InlineData("ImageRGBToMonoEqual", 100)]
        [InlineData("ImageRGBToMonoStandard", 0.299 * 30 + 0.587 * 90 + 0.114 * 180)]
        public void TheSelectedWeightsMakeTheGrayValue(string processorType, double expected)
        {
            using (var image = Pixel(30, 90, 180))
            using (var mono = Core.Create<IImageRGBToMonoProcessor>(processorType).Convert(image))
            {
                Assert.Equal(1, mono.Planes.Count);
                Assert.Equal(Math.Round(expected), mono.Planes[0].GetPixel(0, 0));
            }
        }
    }
}
