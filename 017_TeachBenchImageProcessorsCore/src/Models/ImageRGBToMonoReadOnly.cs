/*
 * Abstract base for RGB-to-mono processors with fixed weights. Subclasses supply only a name and
 * the three channel weights, which appear read-only in the property grid in red, green, blue
 * order. Convert passes those weights to ConvertColorSpace.ToMono. HasLicense is true unless a
 * subclass overrides it.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Microsoft.Practices.Prism.ViewModel;
using Stemmer.Cvb;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.ImageProcessors.Core.Models
{
    [DataContract(Namespace = "ImageProcessors.Core.Model")]
    abstract class ImageRGBToMonoReadOnly : SerializableNotificationObject, IImageRGBToMonoProcessor
    {
        [Browsable(false)]
        public abstract string Name { get; }

        [LocalizedDisplayName("ImageProcessors_ImageRGBToMono_RedComponent_Title")]
        [LocalizedDescription("ImageProcessors_ImageRGBToMono_RedComponent_Description")]
        [PropertyOrder(1)]
        public abstract double RedComponent { get; }

        [LocalizedDisplayName("ImageProcessors_ImageRGBToMono_GreenComponent_Title")]
        [LocalizedDescription("ImageProcessors_ImageRGBToMono_GreenComponent_Description")]
        [PropertyOrder(2)]
        public abstract double GreenComponent {
            get;
        }

        [LocalizedDisplayName("ImageProcessors_ImageRGBToMono_BlueComponent_Title")]
        [LocalizedDescription("ImageProcessors_ImageRGBToMono_BlueComponent_Description")]
        [PropertyOrder(3)]
        public abstract double BlueComponent {
            get;
        }

        [Browsable(false)]
        public virtual bool HasLicense
        {
            get { return true; }
        }
        public ErrorsContainer<string> ErrorContainer { private get; set; }

        /// <summary>
        /// The weights are read on every call, so whatever a subclass's getters return at that
        /// moment is what ToMono receives.
        /// </summary>
        public Image Convert(Image image)
        {
            return ConvertColorSpace.ToMono(image, RedComponent, GreenComponent, BlueComponent);
        }
        public override string ToString()
        {
            return string.Empty;
        }
    }
}
