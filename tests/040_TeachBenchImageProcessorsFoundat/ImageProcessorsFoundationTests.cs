using System;
using System.Windows;
using Stemmer.Cvb;
using TeachBench.ImageProcessors.Core.Models;
using TeachBench.ImageProcessors.Foundation.Models;
using Xunit;

// The Foundation processors derive from the base library's ProcessorNotificationObject, whose WPF
// icon fields Mono cannot load, and the edge filters' constructors reach their WPF view model; the
// resizers this module adds to the core resizer load without WPF.
namespace Tests.TeachBenchImageProcessorsFoundat
{
    public class FoundationResizerTests
    {
        /// <summary>
        /// The core resizer lists only licensed interpolations; without a Foundation licence these
        /// are not offered, while a direct call still resizes.
        /// </summary>
        [Fact]
        public void FoundationInterpolationsNeedTheLicence()
        {
            IImageResizerProcessor cubic = new ImageResizerCubic();
            using (var image = new Image(4, 4, 1))
            using (var result = cubic.Transform(image, new Size(2, 6)))
            {
                Assert.False(cubic.HasLicense);
                Assert.Equal(new[] { 2, 6 }, new[] { result.Width, result.Height });
            }
        }
    }
}
