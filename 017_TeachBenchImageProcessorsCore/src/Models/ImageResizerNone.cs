/*
 * Resizes by calling the image's Map with the target size converted to a Cvb size, without
 * computing any scale factors. One shared instance serves all importers.
 */
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using System.ComponentModel.Composition;
using System.Windows;
using TeachBench.Base;

namespace TeachBench.ImageProcessors.Core.Models
{
    [Export(typeof(IImageResizerProcessor))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class ImageResizerNone : IImageResizerProcessor
    {
        public const string ProcessorName = "None";

        public bool HasLicense => true;
        public string Name => ProcessorName;

        public Image Transform(Image image, Size targetSize)
        {
            // ToCvbSize converts the WPF Size into the size type that Map takes.
            return image.Map(targetSize.ToCvbSize());
        }
    }
}
