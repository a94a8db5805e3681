using System.ComponentModel;
using System.Runtime.Serialization;
using Stemmer.Cvb;
using TeachBench.Base;

namespace TeachBench.ImageProcessors.Foundation.ViewModels
{
    /// <summary>
    /// The FoundationPreviewableImageProcessor which is the base for all Image filter elements in this library.
    /// Provides basic function member and members as well as a preview functionality for all image filters.
    /// </summary>
    /// <typeparam name="TChild">Child Processor instance itself</typeparam>
    [DataContract(Namespace = "ImageProcessors.Foundation")]
    public abstract class FoundationPreviewableImageProcessor<TChild> : FoundationImageProcessor<TChild, Image, ImageFormat>, IPreviewable<Image>
        where TChild : class
    {
        /// <summary>
        /// Parent output is cached so that each preview re-runs only this filter, not the whole
        /// upstream chain; it is owned here and disposed when the parent changes.
        /// </summary>
        private Image _parentOutputImageCache;

        public override IProcessor<Image, ImageFormat> ParentProcessor
        {
            get => base.ParentProcessor;
            set
            {
                base.ParentProcessor = value;
                // whenever we change parents null out the cache
                if (_parentOutputImageCache == null) return;
                // The cached image belongs to the old parent's output, so it is disposed and
                // dropped before the next preview fetches from the new parent.
                _parentOutputImageCache.Dispose();
                _parentOutputImageCache = null;
            }
        }

        [Browsable(false)]
        public Image PreviewImage
        {
            get
            {
                try
                {
                    // The parent output is fetched only once per parent; later previews reuse it
                    // until the parent changes.
                    if (ParentProcessor != null && _parentOutputImageCache == null)
                    {
                        _parentOutputImageCache = ParentProcessor.GetOutput();
                    }

                    // Without a parent, or if the parent yields no image, there is nothing to
                    // preview and null is returned.
                    if (_parentOutputImageCache != null)
                        return Process(_parentOutputImageCache);
                }
                catch
                {
                    // throws an exception when we have to wait, this conveniently will return a null image, treat it as none.
                }
                // Any failure while fetching or processing also ends here, so bindings see a null
                // preview instead of an exception.
                return null;
            }
        }
    }
}
