/*
 * Converts to grey using luma weights of 0.299, 0.587 and 0.114 for red, green and blue. Green
 * contributes most, and the weights sum to 1.
 */
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using TeachBench.Base;

namespace TeachBench.ImageProcessors.Core.Models
{
    /// <summary>
    /// Shared processor named "Standard", in Name and as its MEF contract name.
    /// </summary>
    [Export(typeof(IImageRGBToMonoProcessor))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("Standard", typeof(IImageRGBToMonoProcessor))]
    [DataContract(Namespace = "ImageProcessors.Core.Model")]
    class ImageRGBToMonoStandard : ImageRGBToMonoReadOnly, IImageRGBToMonoProcessor
    {
        public const string ProcessorName = "Standard";
        public override string Name
        {
            get { return ProcessorName; }
        }

        /// <summary>
        /// Exactly one of the three weights exceeds one half, namely green.
        /// </summary>
        public override double RedComponent { get { return 0.299; } }
        public override double GreenComponent { get { return 0.587; } }
        public override double BlueComponent { get { return 0.114; } }
    }
}
