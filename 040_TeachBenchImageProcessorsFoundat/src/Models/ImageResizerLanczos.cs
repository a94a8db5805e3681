/*
 * Shared MEF-exported resizer that binds the Foundation base resizer to Lanczos2x2 interpolation;
 * its Name is that enum value's text.
 */
namespace TeachBench.ImageProcessors.Foundation.Models
{
    using System.ComponentModel.Composition;
    using Foundation = Stemmer.Cvb.Foundation;
    using TeachBench.ImageProcessors.Core.Models;

    [Export(typeof(IImageResizerProcessor))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ImageResizerLanczos : ImageResizerFoundation
    {
        public ImageResizerLanczos() : base(Foundation.Interpolation.Lanczos2x2)
        {
        }
    }
}
