/*
 * Resizes an image by a linear transform whose scale factors are the target size divided by the
 * source size on each axis. One shared instance serves all importers.
 */
using Stemmer.Cvb;
using System.ComponentModel.Composition;
using System.Windows;
using TeachBench.Base;

namespace TeachBench.ImageProcessors.Core.Models
{
    [Export(typeof(IImageResizerProcessor))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class ImageResizerLinear : IImageResizerProcessor
    {
        public const string ProcessorName = "Linear";

        public bool HasLicense => true;
        public string Name => ProcessorName;

        public Image Transform(Image image, Size targetSize)
        {
            // Size holds doubles, so the division is floating point: a 640-pixel-wide image with a
            // target width of 320 gives an x factor of 0.5.
            var matrix = new Matrix2D(targetSize.Width / image.Width, targetSize.Height / image.Height);
            return Process.LinearTransform(image, matrix);
        }
    }
}
