/*
 * Sharpening step for an image chain, exported through MEF and serialized through a data contract,
 * with no settings of its own. It accepts images whose planes are all 32-bit float or 8-bit
 * unsigned. Process keeps at most the first three planes and runs the library's Sharpen filter on
 * them. GetOutputFormat makes the same cut, so the format announced downstream matches what
 * Process returns.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using Microsoft.Practices.Prism.ViewModel;
using Stemmer.Cvb;
using Stemmer.Cvb.Foundation;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Attributes;

namespace TeachBench.ImageProcessors.Foundation.ViewModels
{
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export(ProcessorName, typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Foundation")]
    public class ImageFilterSharpen : FoundationImageProcessor<ImageFilterSharpen, Image, ImageFormat>, INotifyDataErrorInfo
    {
        #region Constructor

        /// <summary>
        /// Fills the small and large icon fields once for this type from the embedded bitmaps.
        /// </summary>
        static ImageFilterSharpen()
        {
            _smallIcon = Properties.Resources.FilterSharpen_16x16.ToBitmapSource();
            _largeIcon = Properties.Resources.FilterSharpen_32x32.ToBitmapSource();
        }
        #endregion

        public const string ProcessorName = "ImageFilterSharpen";

        #region Override

        public override bool HasSettings
        {
            // Reports that there is nothing to configure for this step.
            get { return false; }
        }

        public override string Description
        {
            get { return Localization.GetString("ImageProcessors_ImageFilterSharpen_Description"); }
        }

        public override string Group
        {
            get { return "Filters"; }
        }

        public override string ID
        {
            get { return ProcessorName; }
        }

        public override string Name
        {
            get { return Localization.GetString("ImageProcessors_ImageFilterSharpen_Name"); }
        }

        /// <summary>
        /// The parent's format with at most three planes, as Process gives them.
        /// </summary>
        public override ImageFormat GetOutputFormat()
        {
            // Needs a parent processor; with none set, this dereferences null.
            var format = ParentProcessor.GetOutputFormat();
            return new ImageFormat(format.Size, format.Planes.Take(3).ToArray());
        }

        public override bool IsAcceptableInput(ImageFormat check)
        {
            // ImageFormat.None is rejected before the per-plane check.
            if (check.Equals(ImageFormat.None))
            {
                return false;
            }

            // A single plane that is neither 32-bit float nor 8-bit unsigned rejects the whole
            // format.
            return check.Planes.All(dt =>
                ((dt.IsFloat && dt.BitsPerPixel == 32)
                || (dt.IsUnsignedInteger && dt.BitsPerPixel == 8)));
        }

        public override Image Process(Image image)
        {
            // A four-plane image is cut down to planes 0, 1 and 2 and the fourth is dropped.
            // Images with three or fewer planes go to Sharpen as they are.
            if (image.Planes.Count > 3)
            {
                image = image.Planes.Map(new int[] { 0, 1, 2 });
            }

            return Filter.Sharpen(image);
        }

        #endregion

        #region INotifyDataErrorInfo

        private ErrorsContainer<string> _errors;
        private ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                // Created on first use; its callback raises ErrorsChanged for the property whose
                // errors changed.
                return _errors ?? (_errors = new ErrorsContainer<string>(propertyName =>
                {
                    var handle = ErrorsChanged;

                    if (handle != null)
                    {
                        handle(this, new DataErrorsChangedEventArgs(propertyName));
                    }
                }));
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            return ErrorsContainer.GetErrors(propertyName);
        }

        /// <summary>
        /// Hidden from the property grid so it shows only as validation state.
        /// </summary>
        [Browsable(false)]
        public bool HasErrors
        {
            get { return ErrorsContainer.HasErrors; }
        }

        #endregion
    }
}
