/*
 * Applies a morphological close, with a selectable mask shape, a mask size and an anchor offset,
 * to images coming from a parent processor. Settings live in DataContract fields and are edited
 * through property setters. Those setters validate through a lazily built ErrorsContainer, which
 * raises ErrorsChanged. When no errors remain, they raise a change notification for PreviewImage
 * so the inherited preview is recomputed from the parent's output. Assigning a parent also
 * refreshes the read-only InputSize.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Windows;
using Microsoft.Practices.Prism.ViewModel;
using Stemmer.Cvb;
using Stemmer.Cvb.Foundation;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Foundation.Properties;
using TeachBench.ImageProcessors.Foundation.Views;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.ImageProcessors.Foundation.ViewModels
{
    /// <summary>
    /// The class is exported under the general processor contract and under a contract named
    /// "ImageClose". With NonShared, every import gets its own instance.
    /// </summary>
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export("ImageClose", typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Foundation")]
    [Editor(typeof(ImageFilterErodeDilateView), typeof(System.Windows.Controls.UserControl))]
    public class ImageClose : FoundationPreviewableImageProcessor<ImageClose>, INotifyDataErrorInfo
    {
        #region Type Members

        /// <summary>
        /// Returned as ID, so it is the key the named export and any lookup by ID share.
        /// </summary>
        public const string ProcessorName = "ImageClose";

        /// <summary>
        /// Runs once per type before first use. The enum name array is shared by every ImageClose
        /// through MorphologyMaskArray.
        /// </summary>
        static ImageClose()
        {
            // Cache resources.
            _morphologyMaskArray = Enum.GetNames(typeof(MorphologyMask));
            _smallIcon = Resources.FilterClose_16x16.ToBitmapSource();
            _largeIcon = Resources.FilterClose_32x32.ToBitmapSource();
        }

        #endregion
        #region Public Members

        /// <summary>
        /// The mask is set through the string property, whose setter parses the text into the enum.
        /// Enum.Parse throws if the text is not a MorphologyMask member name.
        /// </summary>
        public ImageClose()
        {
            // Set default selecte morphology mask
            SelectedMorphologyMaskString = "Rectangular";

            _maskSizeWidth = 10;
            _maskSizeHeight = 10;
            // Writes go to the fields, so no validation or preview runs while the object is being
            // built. With the 10x10 default, each offset is 10 / 2 = 5, inside the 0..size
            // range checked later.
            _maskOffsetX = MaskSizeWidth / 2;
            _maskOffsetY = MaskSizeHeight / 2;
        }

        #region IImageProcessor

        public override bool HasSettings => true;
        public override string Description => Localization.GetString("ImageProcessors_ImageClose_Description");
        public override string Group => "Filters";
        public override string ID => ProcessorName;
        public override string Name => Localization.GetString("ImageProcessors_ImageClose_Name");
        /// <summary>
        /// Builds one line per setting, joined with CRLF. With the constructor defaults the values
        /// read Rectangular, 10, 10, 5 and 5.
        /// </summary>
        public override string SettingsDescription =>
            Localization.GetString("ImageProcessors_ImageClose_SelectedMorphologyMask_Title") + ": " + SelectedMorphologyMaskString + "\r\n" +
            $"{Localization.GetString("ImageProcessors_ImageClose_MaskSizeWidth_Title")}: {MaskSizeWidth}\r\n" +
            $"{Localization.GetString("ImageProcessors_ImageClose_MaskSizeHeight_Title")}: {MaskSizeHeight}\r\n" +
            $"{Localization.GetString("ImageProcessors_ImageClose_MaskOffsetX_Title")}: {MaskOffsetX}\r\n" +
            $"{Localization.GetString("ImageProcessors_ImageClose_MaskOffsetY_Title")}: {MaskOffsetY}";

        public override IProcessor<Image, ImageFormat> ParentProcessor
        {
            get => base.ParentProcessor;
            set
            {
                base.ParentProcessor = value;
                // Without a parent, InputSize becomes an empty Size (0 by 0). Otherwise it is read
                // from the parent's output format at the moment of assignment and is not refreshed
                // later.
                if (value == null) InputSize = new Size();
                else InputSize = ParentProcessor.GetOutputFormat().Size;
            }
        }

        /// <summary>
        /// Reports the parent's format as its own. It dereferences ParentProcessor, so a parent
        /// must be set before this is called.
        /// </summary>
        public override ImageFormat GetOutputFormat() => ParentProcessor.GetOutputFormat();

        public override bool IsAcceptableInput(ImageFormat check)
        {
            // ImageFormat.None is rejected up front. Each plane is tested on its own, so a format
            // mixing 8-bit unsigned and 32-bit float planes passes. A single 16-bit plane fails
            // it.
            if (check.Equals(ImageFormat.None)) return false;
            // Morphologic filters only work on unsigned 8 bit or float 32 bit types
            return check.Planes.All(dt => dt.IsFloat && dt.BitsPerPixel == 32 || dt.IsUnsignedInteger && dt.BitsPerPixel == 8);
        }

        public override Image Process(Image image)
        {
            // Reads the current mask, size and offset at call time. This is the same call the
            // preview makes on the cached parent output.
            return image.Close(SelectedMorphologyMask, new Size2D(MaskSizeWidth, MaskSizeHeight), new Point2D(MaskOffsetX, MaskOffsetY));
        }

        #endregion

        #region Validation

        /// <summary>
        /// Each side must lie in 1..256; a width of 300 stores an error naming 256. A 1x1 mask is
        /// rejected as a pair, and in that branch neither the preview refresh nor the offset check
        /// runs.
        /// </summary>
        private bool ValidateMaskSize()
        {
            // Validate mask size.

            if (MaskSizeWidth == 1 && MaskSizeHeight == 1)
            {
                string widthError = string.Format(Localization.GetString("ImageProcessors_SizeMustBeLarger"), "1x1");
                // The same message goes on both properties so that each editor shows the 1x1
                // error.
                ErrorsContainer.SetErrors(() => MaskSizeWidth, new[] { widthError });

                string heightError = string.Format(Localization.GetString("ImageProcessors_SizeMustBeLarger"), "1x1");
                ErrorsContainer.SetErrors(() => MaskSizeHeight, new[] { heightError });
            }
            else
            {
                // Mask width.
                if (MaskSizeWidth < 1)
                {
                    string newError = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                    ErrorsContainer.SetErrors(() => MaskSizeWidth, new[] { newError });
                }
                else
                {
                    if (MaskSizeWidth > 256)
                    {
                        string newError = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), 256);
                        ErrorsContainer.SetErrors(() => MaskSizeWidth, new[] { newError });
                    }
                    else
                    {
                        // Clearing here is what removes a stale error once the user enters a valid
                        // value again.
                        ErrorsContainer.ClearErrors(() => MaskSizeWidth);
                    }
                }
                // Mask height.
                if (MaskSizeHeight < 1)
                {
                    string newError = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                    ErrorsContainer.SetErrors(() => MaskSizeHeight, new[] { newError });
                }
                else
                {
                    if (MaskSizeHeight > 256)
                    {
                        string newError = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), 256);
                        ErrorsContainer.SetErrors(() => MaskSizeHeight, new[] { newError });
                    }
                    else
                    {
                        ErrorsContainer.ClearErrors(() => MaskSizeHeight);
                    }
                }

                // Recalculate preview.
                if (!ErrorsContainer.HasErrors)
                {
                    // This may fire before the offsets are checked, and ValidateMaskOffset can
                    // raise it a second time.
                    OnPropertyChanged(() => PreviewImage);
                }

                // Validate mask offset as well.
                ValidateMaskOffset();
            }

            // HasErrors covers all properties, so an offset error also makes this return false.
            return !ErrorsContainer.HasErrors;
        }

        /// <summary>
        /// Offsets are valid in 0..size inclusive. With a width of 10, an X offset of 10 passes and
        /// 11 stores an error naming 10.
        /// </summary>
        private bool ValidateMaskOffset()
        {
            // Validate mask offset.

            // Offset X.
            if (MaskOffsetX > MaskSizeWidth)
            {
                string newError = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), MaskSizeWidth);
                ErrorsContainer.SetErrors(() => MaskOffsetX, new[] { newError });
            }
            else
            {
                if (MaskOffsetX < 0)
                {
                    string newError = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                    ErrorsContainer.SetErrors(() => MaskOffsetX, new[] { newError });
                }
                else
                {
                    ErrorsContainer.ClearErrors(() => MaskOffsetX);
                }
            }
            // Offset Y.
            if (MaskOffsetY > MaskSizeHeight)
            {
                string newError = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), MaskSizeHeight);
                ErrorsContainer.SetErrors(() => MaskOffsetY, new[] { newError });
            }
            else
            {
                if (MaskOffsetY < 0)
                {
                    string newError = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                    ErrorsContainer.SetErrors(() => MaskOffsetY, new[] { newError });
                }
                else
                {
                    ErrorsContainer.ClearErrors(() => MaskOffsetY);
                }
            }

            // Recalculate preview.
            if (!ErrorsContainer.HasErrors)
            {
                // Refreshes the preview only when no property, size or offset, still holds an
                // error.
                OnPropertyChanged(() => PreviewImage);
            }

            return !ErrorsContainer.HasErrors;
        }
        #endregion

        #region Properties

        #region Input Size

        [LocalizedCategory("ImageProcessors_Category_Input")]
        [LocalizedDisplayName("ImageProcessors_ImageClose_InputSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageClose_InputSize_Description")]
        [Editor(typeof(DisabledEditor), typeof(DisabledEditor))]
        public Size InputSize { get; private set; }

        #endregion

        #region SelectedMorphologyMask
        /// <summary>
        /// DataContractSerializer writes this field directly and does not run the constructor or
        /// setters, so restored values are not validated. IsRequired makes deserialization fail if
        /// the member is missing.
        /// </summary>
        [DataMember(Name = "SelectedMorphologyMask", IsRequired = true)]
        private MorphologyMask _selectedMorphologyMask;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageClose_SelectedMorphologyMask_Title")]
        [LocalizedDescription("ImageProcessors_ImageClose_SelectedMorphologyMask_Description")]
        [PropertyOrder(0)]
        public MorphologyMask SelectedMorphologyMask
        {
            get => _selectedMorphologyMask;
            set
            {
                // SetProperty returns true only when the value actually changed. That keeps
                // repeated writes of the same mask from recomputing the preview.
                var changed = SetProperty(ref _selectedMorphologyMask, value, "SelectedMorphologyMask");
                if (changed && !ErrorsContainer.HasErrors)
                    OnPropertyChanged(() => PreviewImage);
            }
        }

        /// <summary>
        /// The name is kept alongside the enum, presumably so a view can bind to it as text. Both
        /// fields are stored, and a restored pair is not re-checked for agreement.
        /// </summary>
        [DataMember(Name = "SelectedMorphologyMaskString", IsRequired = true)]
        private string _selectedMorphologyMaskString;

        public string SelectedMorphologyMaskString
        {
            get => _selectedMorphologyMaskString;
            set
            {
                var changed = SetProperty(ref _selectedMorphologyMaskString, value, "SelectedMorphologyMaskString");
                // Sync runs one way only: string to enum. Writing SelectedMorphologyMask directly
                // leaves this string unchanged, so SettingsDescription would show the old name.
                if (changed)
                    SelectedMorphologyMask = (MorphologyMask)Enum.Parse(typeof(MorphologyMask), SelectedMorphologyMaskString);
            }
        }

        private static string[] _morphologyMaskArray;
        /// <summary>
        /// Every instance hands out the same array, filled once with the enum names by the static
        /// constructor.
        /// </summary>
        public string[] MorphologyMaskArray => _morphologyMaskArray;
        #endregion


        #region MaskSizeWidth
        [DataMember(Name = "MaskSizeWidth", IsRequired = true)]
        private int _maskSizeWidth;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageClose_MaskSizeWidth_Title")]
        [LocalizedDescription("ImageProcessors_ImageClose_MaskSizeWidth_Description")]
        public int MaskSizeWidth
        {
            get => _maskSizeWidth;
            set
            {
                var changed = SetProperty(ref _maskSizeWidth, value, "MaskSizeWidth");
                // Size validation also re-checks the offsets, because their upper bounds are the
                // mask width and height.
                if (changed)
                    ValidateMaskSize();
            }
        }
        #endregion

        #region MaskSizeHeight
        [DataMember(Name = "MaskSizeHeight", IsRequired = true)]
        private int _maskSizeHeight;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageClose_MaskSizeHeight_Title")]
        [LocalizedDescription("ImageProcessors_ImageClose_MaskSizeHeight_Description")]
        public int MaskSizeHeight
        {
            get => _maskSizeHeight;
            set
            {
                var changed = SetProperty(ref _maskSizeHeight, value, "MaskSizeHeight");
                if (changed)
                    ValidateMaskSize();
            }
        }
        #endregion

        #region MaskOffsetX
        [DataMember(Name = "MaskOffsetX", IsRequired = true)]
        private int _maskOffsetX;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageClose_MaskOffsetX_Title")]
        [LocalizedDescription("ImageProcessors_ImageClose_MaskOffsetX_Description")]
        public int MaskOffsetX
        {
            get => _maskOffsetX;
            set
            {
                var changed = SetProperty(ref _maskOffsetX, value, "MaskOffsetX");
                // Offset changes go through ValidateMaskSize, so sizes are re-checked as well.
                // While the mask is 1x1, the offset check is skipped.
                if (changed)
                    ValidateMaskSize();
            }
        }
        #endregion

        #region MaskOffsetY
        [DataMember(Name = "MaskOffsetY", IsRequired = true)]
        private int _maskOffsetY;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageClose_MaskOffsetY_Title")]
        [LocalizedDescription("ImageProcessors_ImageClose_MaskOffsetY_Description")]
        public int MaskOffsetY
        {
            get => _maskOffsetY;
            set
            {
                var changed = SetProperty(ref _maskOffsetY, value, "MaskOffsetY");
                // Same path as the X offset: size checks first, then both offsets.
                if (changed)
                    ValidateMaskSize();
            }
        }

        #endregion

        #endregion

        #region INotifyDataErrorInfo
        private ErrorsContainer<string> _errors;

        /// <summary>
        /// Created on first use rather than in the constructor. It therefore also exists on
        /// instances restored by DataContract deserialization, which skips constructors.
        /// </summary>
        private ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                if (_errors == null)
                {
                    // The callback forwards each changed property name as ErrorsChanged, which WPF
                    // bindings use to show or clear validation marks.
                    _errors = new ErrorsContainer<string>(propertyName =>
                    {
                        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
                    });
                }

                return _errors;
            }
        }

        #region INotifyDataErrorInfo Members

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string propertyName)
        {
            // Returns the messages stored for that property by the validation methods.
            return ErrorsContainer.GetErrors(propertyName);
        }

        /// <summary>
        /// Hidden from the property grid because it is an interface member, not a setting.
        /// </summary>
        [Browsable(false)]
        public bool HasErrors => ErrorsContainer.HasErrors;

        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Lets other code in the assembly raise a property change notification for any member of
        /// this object, chosen by a lambda such as () =&gt; PreviewImage.
        /// </summary>
        internal void UpdateProperty<T>(Expression<Func<T>> exp)
        {
            OnPropertyChanged(exp);
        }
    }
}
