/*
 * Low-pass filter step for an image-processing chain, exported through MEF as a non-shared
 * IProcessor<Image, ImageFormat> and serialized through a data contract. Its one stored setting is
 * the filter size, which Process maps to the library's fixed 3x3 or 5x5 low-pass kernel. Changing
 * that size raises a change notice for PreviewImage. The output format is passed through from the
 * parent processor, and assigning the parent also refreshes InputSize, which the property grid
 * shows with a disabled editor. LowPassFilterSizeItemsSource supplies the two size choices and
 * their display labels.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using Microsoft.Practices.Prism.ViewModel;
using Stemmer.Cvb;
using Stemmer.Cvb.Foundation;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using TeachBench.Base.PropertyEditors;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System;

namespace TeachBench.ImageProcessors.Foundation.ViewModels
{
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export(ProcessorName, typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Foundation")]
    public class ImageFilterLowPass : FoundationPreviewableImageProcessor<ImageFilterLowPass>, INotifyDataErrorInfo
    {
        #region Constructor

        /// <summary>
        /// Fills the small and large icon fields once for this type from the embedded 16x16 and
        /// 32x32 bitmaps.
        /// </summary>
        static ImageFilterLowPass()
        {
            _smallIcon = Properties.Resources.FilterLowPass_16x16.ToBitmapSource();
            _largeIcon = Properties.Resources.FilterLowPass_32x32.ToBitmapSource();
        }
        #endregion

        /// <summary>
        /// Used both as the ID and as the named MEF export contract, so the two stay the same
        /// string.
        /// </summary>
        public const string ProcessorName = "ImageFilterLowPass";

        #region Override

        public override bool HasSettings
        {
            get { return true; }
        }

        public override string Description
        {
            get { return Localization.GetString("ImageProcessors_ImageFilterLowPass_Description"); }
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
            get { return Localization.GetString("ImageProcessors_ImageFilterLowPass_Name"); }
        }

        public override string SettingsDescription
        {
            get
            {
                // The size is formatted by its enum member name, so this yields e.g. "<localized
                // title>: FilterSize5x5", not the "3x3"/"5x5" labels from the items source.
                return string.Format("{0}: {1}",
                    Localization.GetString("ImageProcessors_ImageFilterLowPass_SelectedFilterSize_Title"),
                    SelectedFilterSize);
            }
        }

        public override IProcessor<Image, ImageFormat> ParentProcessor
        {
            get
            {
                return base.ParentProcessor;
            }
            set
            {
                // The base is assigned first because the else branch reads ParentProcessor back
                // through the getter, which returns the base value.
                base.ParentProcessor = value;
                if (value == null)
                {
                    // Without a parent there is no input to describe, so InputSize falls back to
                    // an empty 0x0 size.
                    InputSize = new Size();
                }
                else
                {
                    InputSize = ParentProcessor.GetOutputFormat().Size;
                }
            }
        }

        public override ImageFormat GetOutputFormat()
        {
            // Passes the parent's format through unchanged; with no parent set, this dereferences
            // null.
            return ParentProcessor.GetOutputFormat();
        }

        public override bool IsAcceptableInput(ImageFormat check)
        {
            // ImageFormat.None is turned away here explicitly instead of being left to the
            // per-plane check.
            if (check.Equals(ImageFormat.None))
            {
                return false;
            }

            // Every plane must be 32-bit float, 8-bit unsigned or any 16-bit type. A single plane
            // of another type rejects the whole format; for example, 8-bit unsigned plus 32-bit
            // float passes.
            return check.Planes.All(dt =>
                ((dt.IsFloat && dt.BitsPerPixel == 32)
                || (dt.IsUnsignedInteger && dt.BitsPerPixel == 8)
                || (dt.BitsPerPixel == 16)));
        }

        public override Image Process(Image image)
        {
            // Only 3x3 is tested; every other value, including an out-of-range number read back
            // from stored data, runs the 5x5 kernel.
            if (SelectedFilterSize == LowPassFilterSize.FilterSize3x3)
            {
                return Filter.LowPass(image, Stemmer.Cvb.Foundation.FixedFilterSize.FilterSize3x3);
            }

            return Filter.LowPass(image, FixedFilterSize.FilterSize5x5);
        }

        #endregion

        public enum LowPassFilterSize
        {
            /// <summary>
            /// As the first member this is the enum default, so a new instance starts with the 3x3
            /// kernel.
            /// </summary>
            FilterSize3x3,
            FilterSize5x5
        }

        #region prop - InputSize

        [LocalizedCategory("ImageProcessors_Category_Input")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterLowPass_InputSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterLowPass_InputSize_Description")]
        [Editor(typeof(DisabledEditor), typeof(DisabledEditor))]
        public Size InputSize { get; private set; }

        #endregion

        #region prop - SelectedFilterSize

        /// <summary>
        /// IsRequired makes data-contract deserialization fail when stored data lacks this member.
        /// </summary>
        [DataMember(Name = "SelectedFilterSize", IsRequired = true)]
        private LowPassFilterSize _selectedFilterSize;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterLowPass_SelectedFilterSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterLowPass_SelectedFilterSize_Description")]
        [PropertyOrder(0)]
        [ItemsSource(typeof(LowPassFilterSizeItemsSource))]
        public LowPassFilterSize SelectedFilterSize
        {
            get { return _selectedFilterSize; }
            set
            {
                // The preview is only re-requested when SetProperty reports that the value
                // actually changed.
                if (SetProperty(ref _selectedFilterSize, value, "SelectedFilterSize"))
                {
                    OnPropertyChanged(() => PreviewImage);
                }
            }
        }

        #endregion

        #region INotifyDataErrorInfo

        private ErrorsContainer<string> _errors;
        private ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                // Created on first use. Its callback raises ErrorsChanged for whichever property's
                // errors changed, and the handler is copied to a local so it cannot go null
                // between the check and the call.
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
        /// Hidden from the property grid so it shows up only as validation state, not as a setting.
        /// </summary>
        [Browsable(false)]
        public bool HasErrors
        {
            get { return ErrorsContainer.HasErrors; }
        }

        #endregion
    }

    /// <summary>
    /// Pairs each size value with the short label shown in the property grid's drop-down.
    /// </summary>
    public class LowPassFilterSizeItemsSource : IItemsSource
    {
        #region IItemsSource Implementation

        public ItemCollection GetValues()
        {
            return new ItemCollection
            {
                { ImageFilterLowPass.LowPassFilterSize.FilterSize3x3, "3x3" },
                { ImageFilterLowPass.LowPassFilterSize.FilterSize5x5, "5x5" }
            };
        }

        #endregion
    }
}
