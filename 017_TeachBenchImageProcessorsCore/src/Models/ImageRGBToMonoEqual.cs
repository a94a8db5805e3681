/*
 * Converts to grey by weighting red, green and blue equally at 0.333 each. It is exported as a
 * single shared MEF instance under the contract name "Equal", and the conversion itself is
 * inherited from ImageRGBToMonoReadOnly.
 */
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using TeachBench.Base;

namespace TeachBench.ImageProcessors.Core.Models
{
    [Export(typeof(IImageRGBToMonoProcessor))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("Equal", typeof(IImageRGBToMonoProcessor))]
    [DataContract(Namespace = "ImageProcessors.Core.Model")]
    class ImageRGBToMonoEqual : ImageRGBToMonoReadOnly, IImageRGBToMonoProcessor
    {
        public const string ProcessorName = "Equal";
        public override string Name
        {
            get { return ProcessorName; }
        }

        public override double RedComponent
        {
            // The three weights sum to 0.999 rather than 1.
            get { return 0.333; }
        }

        public override double GreenComponent
        {
            get { return 0.333; }
        }

        public override double BlueComponent
        {
            get { return 0.333; }
        }
    }
}
