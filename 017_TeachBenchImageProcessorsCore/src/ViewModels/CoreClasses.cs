using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.ViewModel;
using Stemmer.Cvb;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Windows;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Core.Properties;

namespace TeachBench.ImageProcessors.Core.ViewModels
{
    /// <summary>
    /// Base class of the processors in this library. Reports them as licensed.
    /// </summary>
    [DataContract(Namespace = "ImageProcessors.Core")]

    public abstract class CoreProcessor<TChild, ResultType, Format> : ProcessorNotificationObject<TChild, ResultType, Format>
        where TChild : class
        where ResultType : INativeHandle
    {       
        #region Properties & Functions

        /// <summary>
        /// Every processor derived from this class reports itself as licensed.
        /// </summary>
        public override bool HasLicense
        {
            get
            {
                return true;
            }
        }

        #endregion
    }

    /// <summary>
    /// Base class of the processors in this library that offer a preview image.
    /// </summary>
    [DataContract(Namespace = "ImageProcessors.Core")]

    public abstract class CorePreviewableProcessor<TChild, ResultType, Format>
        : CoreProcessor<TChild, ResultType, Format>, IPreviewable<ResultType>
        where TChild : class
        where ResultType : INativeHandle
    {
        #region Fields

        // Cache on the input image for more performance
        protected ResultType _parentOutputImageCache;

        #endregion

        #region Properties & Functions

        /// <summary>
        /// Read-only override; setting the parent is left to the base or to derived classes such as
        /// ImageAffineTransformation.
        /// </summary>
        public override IProcessor<ResultType, Format> ParentProcessor
        {
            get { return base.ParentProcessor; }
        }

        /// <summary>
        /// property to get the output image used for the preview
        /// </summary>
        [Browsable(false)]
        public virtual ResultType PreviewImage
        {
            get
            {
                try
                {
                    // The parent's output is fetched once and then reused for every preview, so
                    // later parent output is not picked up through this cache.
                    if (ParentProcessor != null && _parentOutputImageCache == null)
                    {
                        _parentOutputImageCache = ParentProcessor.GetOutput();
                    }

                    if (_parentOutputImageCache != null)
                    {
                        return Process(_parentOutputImageCache);
                    }
                }
                catch { }

                return default(ResultType);
            }
        }

        #endregion
    }
}
