/*
 * Shared MEF-exported resizer that fixes the Foundation base resizer to cubic interpolation, so
 * its Name is that enum value's text.
 */
namespace TeachBench.ImageProcessors.Foundation.Models
{
    using System.ComponentModel.Composition;
    using Foundation = Stemmer.Cvb.Foundation;
    using TeachBench.ImageProcessors.Core.Models;

    [Export(typeof(IImageResizerProcessor))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ImageResizerCubic : ImageResizerFoundation
    {
        public ImageResizerCubic() : base(Foundation.Interpolation.Cubic)
        {
        }
    }
}
