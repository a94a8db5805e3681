/*
 * Morphological opening filter for a chained image pipeline: Process hands the image, the mask
 * shape, the mask size and the mask offset to the CVB Morphology.Open call. Assigning
 * ParentProcessor copies the parent's output size into InputSize, and GetOutputFormat passes the
 * parent's format through. Each size or offset setter reruns ValidateMaskSize, which also runs
 * ValidateMaskOffset. Both record messages in a lazily built ErrorsContainer that raises
 * ErrorsChanged for the view. PreviewImage change is announced only while no property holds an
 * error. The mask shape is set through its name string, which is parsed into the enum.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.ViewModel;
using Stemmer.Cvb;
using Stemmer.Cvb.Foundation;
using Stemmer.Cvb.Wpf;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Foundation.Views;
using TeachBench.ImageProcessors.Foundation.Properties;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.ImageProcessors.Foundation.ViewModels
{
    /// <summary>
    /// The processor is exported to MEF both under the plain contract and under the name
    /// "ImageOpen". NonShared gives every import its own instance. Only the DataMember fields below
    /// take part in data-contract persistence.
    /// </summary>
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export("ImageOpen", typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Foundation")]
    [Editor(typeof(ImageFilterErodeDilateView), typeof(System.Windows.Controls.UserControl))]
    public class ImageOpen
        : FoundationPreviewableImageProcessor<ImageOpen>, INotifyDataErrorInfo
    {
        /// <summary>
        /// Returned by ID; it equals the named export contract string above.
        /// </summary>
        public const string ProcessorName = "ImageOpen";

        /// <summary>
        /// Runs once per type, so all instances share the two icons converted from the 16 and 32
        /// pixel resource bitmaps.
        /// </summary>
        static ImageOpen()
        {
            _smallIcon = Resources.FilterOpen_16x16.ToBitmapSource();
            _largeIcon = Resources.FilterOpen_32x32.ToBitmapSource();
        }

        public ImageOpen()
        {
            // Going through the string property makes its setter parse "Rectangular" and assign
            // SelectedMorphologyMask as well.
            this.SelectedMorphologyMaskString = "Rectangular";
            // The fields are written directly, so no validation or PreviewImage notification runs
            // during construction.
            _maskSizeWidth = 10;
            _maskSizeHeight = 10;
            // With the default 10x10 mask this gives 10 / 2 = 5 on each axis, which lies
            // inside the 0 to size range that ValidateMaskOffset allows.
            _maskOffsetX = this.MaskSizeWidth / 2;
            _maskOffsetY = this.MaskSizeHeight / 2;
        }

        public override bool HasSettings
        {
            get { return true; }
        }

        public override string Description
        {
            get { return Localization.GetString("ImageProcessors_ImageOpen_Description"); }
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
            get { return Localization.GetString("ImageProcessors_ImageOpen_Name"); }
        }

        public override string SettingsDescription
        {
            get
            {
                return Localization.GetString("ImageProcessors_ImageOpen_SelectedMorphologyMask_Title") + ": " +
                        this.SelectedMorphologyMaskString + "\r\n" +
                        String.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageOpen_MaskSizeWidth_Title"), this.MaskSizeWidth) +
                        String.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageOpen_MaskSizeHeight_Title"), this.MaskSizeHeight) +
                        String.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageOpen_MaskOffsetX_Title"), this.MaskOffsetX) +
                        String.Format("{0}: {1}", Localization.GetString("ImageProcessors_ImageOpen_MaskOffsetY_Title"), this.MaskOffsetY);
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
                // The base value is stored first so that the ParentProcessor getter used below
                // already returns the new parent.
                base.ParentProcessor = value;

                if (value == null)
                {
                    // Without a parent, InputSize falls back to an empty Size.
                    this.InputSize = new Size();
                }
                else
                {
                    this.InputSize = this.ParentProcessor.GetOutputFormat().Size;
                }
            }
        }

        public override ImageFormat GetOutputFormat()
        {
            // The format is taken unchanged from the parent, so a parent must already be assigned.
            return this.ParentProcessor.GetOutputFormat();
        }

        public override bool IsAcceptableInput(ImageFormat check)
        {
            // No input format is not accepted
            if (check.Equals(ImageFormat.None))
            {
                return false;
            }

            // Check each plane for compatibility
            return check.Planes.All((DataType dt) =>
            {
                return (dt.IsFloat && dt.BitsPerPixel == 32) || (dt.IsUnsignedInteger && dt.BitsPerPixel == 8);
            });

        }

        public override Image Process(Image image)
        {
            // The offset is passed as the mask's anchor point. No validation state is consulted
            // here, so the current values are used as they stand.
            return Morphology.Open(image, this.SelectedMorphologyMask,
                new Size2D(this.MaskSizeWidth, this.MaskSizeHeight),
                new Point2D(this.MaskOffsetX, this.MaskOffsetY));
        }

        #region Error handling

        /// <summary>
        /// Keeps width and height within 1 to 256 and rejects the 1x1 combination. For example, 1x5
        /// and 256x3 pass, while 0x5, 257x5 and 1x1 are flagged. Returns true only when no property
        /// at all holds an error, offsets included.
        /// </summary>
        private bool ValidateMaskSize()
        {
            // If both cases are of size=1, its pointless to process an image, thus we're not allowing this.
            if (this.MaskSizeWidth == 1 && this.MaskSizeHeight == 1)
            {
                string errorLocalization = String.Format(Localization.GetString("ImageProcessors_SizeMustBeLarger"), "1x1");
                ErrorsContainer.SetErrors(() => this.MaskSizeWidth, new[] { errorLocalization });
                ErrorsContainer.SetErrors(() => this.MaskSizeHeight, new[] { errorLocalization });

                // A 1x1 mask returns here, before the per-axis checks, the offset check and the
                // preview notification run.
                return !ErrorsContainer.HasErrors;
            }

            // Width
            if (this.MaskSizeWidth < 1)
            {
                string errorLocalization = String.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                ErrorsContainer.SetErrors(() => this.MaskSizeWidth, new[] { errorLocalization });
            }
            else if (this.MaskSizeWidth > 256)
            {
                string errorLocalization = String.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), 256);
                ErrorsContainer.SetErrors(() => this.MaskSizeWidth, new[] { errorLocalization });
            }
            else
            {
                ErrorsContainer.ClearErrors(() => this.MaskSizeWidth);
            }

            // Height
            if (this.MaskSizeHeight < 1)
            {
                string errorLocalization = String.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                ErrorsContainer.SetErrors(() => this.MaskSizeHeight, new[] { errorLocalization });
            }
            else if (this.MaskSizeHeight > 256)
            {
                string errorLocalization = String.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), 256);
                ErrorsContainer.SetErrors(() => this.MaskSizeHeight, new[] { errorLocalization });
            }
            else
            {
                ErrorsContainer.ClearErrors(() => this.MaskSizeHeight);
            }


            // Update Preview Image and validate mask offset
            if (!ErrorsContainer.HasErrors)
            {
                // The preview is only refreshed while every property is valid, so it is never
                // rendered from settings that carry errors.
                this.OnPropertyChanged(() => this.PreviewImage);
            }
            // Offsets are checked again against the new size on every call. Shrinking the width
            // from 10 to 4 while MaskOffsetX is 5 flags MaskOffsetX.
            ValidateMaskOffset();

            return !ErrorsContainer.HasErrors;
        }

        /// <summary>
        /// Accepts offsets from 0 up to and including the mask size on each axis. With a width of
        /// 10, an X of 10 passes, while 11 and -1 are flagged.
        /// </summary>
        private bool ValidateMaskOffset()
        {
            // X
            if (this.MaskOffsetX > this.MaskSizeWidth)
            {
                string errorLocalization = String.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), this.MaskSizeWidth);
                ErrorsContainer.SetErrors(() => this.MaskOffsetX, new[] { errorLocalization });
            }
            else if (this.MaskOffsetX < 0)
            {
                string errorLocalization = String.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                ErrorsContainer.SetErrors(() => this.MaskOffsetX, new[] { errorLocalization });
            }
            else
            {
                ErrorsContainer.ClearErrors(() => this.MaskOffsetX);
            }

            // Y
            if (this.MaskOffsetY > this.MaskSizeHeight)
            {
                string errorLocalization = String.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), this.MaskSizeHeight);
                ErrorsContainer.SetErrors(() => this.MaskOffsetY, new[] { errorLocalization });
            }
            else if (this.MaskOffsetY < 0)
            {
                string errorLocalization = String.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                ErrorsContainer.SetErrors(() => this.MaskOffsetY, new[] { errorLocalization });
            }
            else
            {
                ErrorsContainer.ClearErrors(() => this.MaskOffsetY);
            }

            // Update Preview Image
            if (!ErrorsContainer.HasErrors)
            {
                // When reached through ValidateMaskSize with no errors, PreviewImage is announced
                // a second time here.
                this.OnPropertyChanged(() => this.PreviewImage);
            }

            return !ErrorsContainer.HasErrors;
        }

        #endregion

        #region Properties

        /// <summary>
        /// DisabledEditor shows the value read-only. It is set only by the ParentProcessor setter.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Input")]
        [LocalizedDisplayName("ImageProcessors_ImageOpen_InputSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageOpen_InputSize_Description")]
        [Editor(typeof(DisabledEditor), typeof(DisabledEditor))]
        public Size InputSize { get; private set; }

        /// <summary>
        /// IsRequired makes the data-contract serializer reject saved data that lacks this member.
        /// </summary>
        [DataMember(Name = "SelectedMorphologyMask", IsRequired = true)]
        private MorphologyMask _selectedMorphologyMask;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageOpen_SelectedMorphologyMask_Title")]
        [LocalizedDescription("ImageProcessors_ImageOpen_SelectedMorphologyMask_Description")]
        [PropertyOrder(0)]
        public MorphologyMask SelectedMorphologyMask
        {
            get { return _selectedMorphologyMask; }
            set
            {
                // The preview is refreshed only when the mask actually changed and no property
                // currently holds an error.
                if (this.SetProperty(ref _selectedMorphologyMask, value) && !ErrorsContainer.HasErrors)
                {
                    OnPropertyChanged(() => this.PreviewImage);
                }
            }
        }

        /// <summary>
        /// The name is persisted next to the enum value; both are required members.
        /// </summary>
        [DataMember(Name = "SelectedMorphologyMaskString", IsRequired = true)]
        private string _selectedMorphologyMaskString;

        public string SelectedMorphologyMaskString
        {
            get { return _selectedMorphologyMaskString; }
            set
            {
                if (this.SetProperty(ref _selectedMorphologyMaskString, value))
                {
                    // Enum.Parse is case-sensitive and throws ArgumentException for a name that is
                    // not a MorphologyMask member. The names in MorphologyMaskArray always parse.
                    SelectedMorphologyMask = (MorphologyMask)Enum.Parse(typeof(MorphologyMask), this.SelectedMorphologyMaskString);
                }
            }
        }

        /// <summary>
        /// Computed once per type; these are the names the string property accepts.
        /// </summary>
        private static string[] _morphologyMaskArray = Enum.GetNames(typeof(MorphologyMask));
        public string[] MorphologyMaskArray
        {
            get { return _morphologyMaskArray; }
        }

        [DataMember(Name = "MaskSizeWidth", IsRequired = true)]
        private int _maskSizeWidth;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageOpen_MaskSizeWidth_Title")]
        [LocalizedDescription("ImageProcessors_ImageOpen_MaskSizeWidth_Description")]
        public int MaskSizeWidth
        {
            get { return _maskSizeWidth; }
            set
            {
                // Any real change reruns the whole size check, which in turn rechecks both
                // offsets.
                if (this.SetProperty(ref _maskSizeWidth, value))
                {
                    ValidateMaskSize();
                }
            }
        }

        [DataMember(Name = "MaskSizeHeight", IsRequired = true)]
        private int _maskSizeHeight;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageOpen_MaskSizeHeight_Title")]
        [LocalizedDescription("ImageProcessors_ImageOpen_MaskSizeHeight_Description")]
        public int MaskSizeHeight
        {
            get { return _maskSizeHeight; }
            set
            {
                if (this.SetProperty(ref _maskSizeHeight, value))
                {
                    ValidateMaskSize();
                }
            }
        }

        [DataMember(Name = "MaskOffsetX", IsRequired = true)]
        private int _maskOffsetX;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageOpen_MaskOffsetX_Title")]
        [LocalizedDescription("ImageProcessors_ImageOpen_MaskOffsetX_Description")]
        public int MaskOffsetX
        {
            get { return _maskOffsetX; }
            set
            {
                // The offset setters call ValidateMaskSize rather than ValidateMaskOffset, so the
                // offset is checked through that call. This is skipped while the mask is 1x1.
                if (this.SetProperty(ref _maskOffsetX, value))
                {
                    ValidateMaskSize();
                }
            }
        }

        [DataMember(Name = "MaskOffsetY", IsRequired = true)]
        private int _maskOffsetY;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageOpen_MaskOffsetY_Title")]
        [LocalizedDescription("ImageProcessors_ImageOpen_MaskOffsetY_Description")]
        public int MaskOffsetY
        {
            get { return _maskOffsetY; }
            set
            {
                if (this.SetProperty(ref _maskOffsetY, value))
                {
                    ValidateMaskSize();
                }
            }
        }

        #endregion

        #region INotifyDataErrorInfo

        /// <summary>
        /// Created on first use by the ErrorsContainer property below.
        /// </summary>
        private ErrorsContainer<string> _errors;
        private ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                if (this._errors == null)
                {
                    // The callback forwards each per-property error change to ErrorsChanged. It
                    // does nothing while there is no subscriber.
                    _errors = new ErrorsContainer<string>((string propertyName) =>
                    {
                        if (ErrorsChanged != null)
                        {
                            ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
                        }
                    });
                }
                return _errors;
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            // Returns the messages stored by the two validation methods for that property name.
            return this.ErrorsContainer.GetErrors(propertyName);
        }

        /// <summary>
        /// Hidden from the property grid so it does not appear among the processor settings.
        /// </summary>
        [Browsable(false)]
        public bool HasErrors
        {
            get { return this.ErrorsContainer.HasErrors; }
        }

        /// <summary>
        /// Internal wrapper that lets other types in this assembly raise a change notification
        /// through the protected base method.
        /// </summary>
        internal void UpdateProperty<T>(System.Linq.Expressions.Expression<Func<T>> exp)
        {
            base.OnPropertyChanged<T>(exp);
        }

        #endregion
    }
}
