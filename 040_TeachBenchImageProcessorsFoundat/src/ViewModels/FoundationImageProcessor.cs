/*
 * Abstract view-model base for image processors that need the Foundation library, adding only a
 * license check to ProcessorNotificationObject. TChild must be a reference type and ResultType a
 * native-handle type.
 */
using Microsoft.Practices.Prism.ViewModel;
using TeachBench.Base;
using TeachBench.ImageProcessors.Foundation.Models;
using TeachBench.ImageProcessors.Foundation.Properties;
using TeachBench.Base.ViewModels;
using TeachBench.Base.Attributes;
using TeachBench.ImageProcessors.Foundation.ViewModels;
using Cvb = Stemmer.Cvb;
using Stemmer.Cvb.Utilities;
using System.Runtime.Serialization;
using TeachBench.ImageProcessors.Core.ViewModels;
using TeachBench.ImageProcessors.Core.Models;

namespace TeachBench.ImageProcessors.Foundation.ViewModels
{
    [DataContract(Namespace = "ImageProcessors.Foundation")]
    public abstract class FoundationImageProcessor<TChild, ResultType, Format> : ProcessorNotificationObject<TChild, ResultType, Format>
        where TChild : class
        where ResultType : Cvb.INativeHandle
    {
        public override bool HasLicense
        {
            get
            {
                try
                {
                    return Cvb.Utilities.SystemInfo.GetLicenseInfo().IsFoundationLicenseAvailable();
                }
                catch
                {
                    // Any exception from the license query is treated as an unavailable license,
                    // so HasLicense never throws.
                    return false;
                }
            }
        }
    }
}
