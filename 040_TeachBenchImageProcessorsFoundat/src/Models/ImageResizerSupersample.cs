/*
 * Shared MEF-exported resizer that chooses Supersample interpolation, which sends the Foundation
 * base resizer down its Image.Map branch instead of Transform2D.Resize.
 */
namespace TeachBench.ImageProcessors.Foundation.Models
{
    using System.ComponentModel.Composition;
    using Foundation = Stemmer.Cvb.Foundation;
    using TeachBench.ImageProcessors.Core.Models;

    [Export(typeof(IImageResizerProcessor))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ImageResizerSupersample : ImageResizerFoundation
    {
        public ImageResizerSupersample() : base(Foundation.Interpolation.Supersample)
        {
        }
    }
}
