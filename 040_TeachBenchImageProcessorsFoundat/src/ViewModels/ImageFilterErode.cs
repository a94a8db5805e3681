/*
 * Erosion step for an image chain, exported through MEF, serialized through a data contract and
 * given a custom editor view. The mask shape is kept twice: as a name string, whose choices come
 * from MorphologyMaskArray, and as the enum that Process hands to Morphology.Erode together with
 * the mask size and offset. The size and offset setters run validation that records per-property
 * messages in a Prism ErrorsContainer exposed through INotifyDataErrorInfo. A preview refresh is
 * only requested while no errors remain anywhere. Size validation always ends by rechecking the
 * offsets, because the offset limits depend on the size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Stemmer.Cvb;
using Stemmer.Cvb.Foundation;
using Stemmer.Cvb.Wpf;
using TeachBench.Base.ViewModels;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;
using Microsoft.Practices.Prism.ViewModel;
using ProcessorView = TeachBench.ImageProcessors.Foundation.Views.ImageFilterErodeDilateView;
using ProcessorViewPartCreationPolicy = System.ComponentModel.Composition.CreationPolicy;

namespace TeachBench.ImageProcessors.Foundation.ViewModels
{
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export(ProcessorName, typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(ProcessorViewPartCreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Foundation")]
    [Editor(typeof(ProcessorView), typeof(System.Windows.Controls.UserControl))]
    public class ImageFilterErode : FoundationPreviewableImageProcessor<ImageFilterErode>, INotifyDataErrorInfo
    {
        #region Constructor

        static ImageFilterErode()
        {
            _smallIcon = Properties.Resources.FilterErode_16x16.ToBitmapSource();
            _largeIcon = Properties.Resources.FilterErode_32x32.ToBitmapSource();
        }

        /// <summary>
        /// The offsets are written to fields, not properties, so no validation or preview refresh
        /// runs while the object is half built; 10 / 2 gives 5 for both offsets, inside the
        /// 0..10 range that ValidateMaskOffset accepts.
        /// </summary>
        public ImageFilterErode()
        {
            // Set through the property so its setter also parses the enum field.
            // DataContractSerializer does not run constructors, so these defaults only reach new
            // instances; loaded ones take every value from stored data.
            SelectedMorphologyMaskString = "Rectangular";
            _maskSizeWidth = 10;
            _maskSizeHeight = 10;
            _maskOffsetX = MaskSizeWidth / 2;
            _maskOffsetY = MaskSizeHeight / 2;
        }

        #endregion

        public const string ProcessorName = "ImageFilterErode";

        #region Override

        public override bool HasSettings
        {
            get { return true; }
        }

        public override string Description
        {
            get { return Localization.GetString("ImageProcessors_ImageFilterErode_Description"); }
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
            get { return Localization.GetString("ImageProcessors_ImageFilterErode_Name"); }
        }

        public override string SettingsDescription
        {
            get
            {
                // One setting per line, joined with CRLF. The mask line reads e.g. "<title>:
                // Rectangular", followed by width, height and the X and Y offsets.
                return Localization.GetString("ImageProcessors_ImageFilterDilate_SelectedMorphologyMask_Title") + ": " +
                       SelectedMorphologyMaskString + "\r\n" +
                       string.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageFilterErode_MaskSizeWidth_Title"), MaskSizeWidth) +
                       string.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageFilterErode_MaskSizeHeight_Title"), MaskSizeHeight) +
                       string.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageFilterErode_MaskOffsetX_Title"), MaskOffsetX) +
                       string.Format("{0}: {1}", Localization.GetString("ImageProcessors_ImageFilterErode_MaskOffsetY_Title"), MaskOffsetY);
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
                // The base is assigned first because the else branch reads the new parent back
                // through the getter.
                base.ParentProcessor = value;
                if (value == null)
                {
                    // Without a parent, InputSize shows an empty 0x0 size.
                    InputSize = new System.Windows.Size();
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
            // ImageFormat.None is rejected up front rather than left to the plane check.
            if (check.Equals(ImageFormat.None))
            {
                return false;
            }

            // Only 32-bit float and 8-bit unsigned planes pass, and any other plane type rejects
            // the whole format.
            return check.Planes.All(dt =>
                ((dt.IsFloat && dt.BitsPerPixel == 32)
                || (dt.IsUnsignedInteger && dt.BitsPerPixel == 8)));
        }

        public override Image Process(Image image)
        {
            // Reads the mask enum from its field and builds the mask from the four properties;
            // with the defaults this is a 10x10 mask anchored at (5,5).
            return Morphology.Erode(image, _selectedMorphologyMask, new Size2D(MaskSizeWidth, MaskSizeHeight), new Point2D(MaskOffsetX, MaskOffsetY));
        }

        #endregion

        #region prop - InputSize

        [LocalizedCategory("ImageProcessors_Category_Input")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterErode_InputSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterErode_InputSize_Description")]
        [Editor(typeof(DisabledEditor), typeof(DisabledEditor))]
        public System.Windows.Size InputSize { get; private set; }

        #endregion

        #region prop - SelectedMorphologyMask

        [DataMember(Name = "SelectedMorphologyMask", IsRequired = true)]
        private MorphologyMask _selectedMorphologyMask;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterDilate_SelectedMorphologyMask_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterDilate_SelectedMorphologyMask_Description")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.PropertyOrder(0)]
        public MorphologyMask SelectedMorphologyMask
        {
            get { return _selectedMorphologyMask; }
            set
            {
                // A changed shape requests a new preview only if no property currently holds an
                // error, so a bad size or offset suppresses the refresh.
                if (SetProperty(ref _selectedMorphologyMask, value, "SelectedMorphologyMask"))
                {
                    if (ErrorsContainer.HasErrors == false)
                    {
                        OnPropertyChanged(() => PreviewImage);
                    }
                }
            }
        }

        /// <summary>
        /// Serialized alongside the enum, so both forms of the shape are stored.
        /// </summary>
        [DataMember(Name = "SelectedMorphologyMaskString", IsRequired = true)]
        private string _selectedMorphologyMaskString;

        public string SelectedMorphologyMaskString
        {
            get { return _selectedMorphologyMaskString; }
            set
            {
                // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not
                // a MorphologyMask member. Names taken from MorphologyMaskArray always parse.
                // Assigning through the property brings the enum's own change notice and preview
                // refresh.
                if (SetProperty(ref _selectedMorphologyMaskString, value, "SelectedMorphologyMaskString"))
                {
                    SelectedMorphologyMask = (MorphologyMask)Enum.Parse(typeof(MorphologyMask), SelectedMorphologyMaskString);
                }
            }
        }
        /// <summary>
        /// Built once per type from the member names, so the list follows whatever members
        /// MorphologyMask has.
        /// </summary>
        private static string[] _morphologyMaskArray = Enum.GetNames(typeof(MorphologyMask));
        public string[] MorphologyMaskArray
        {
            get { return _morphologyMaskArray; }
        }

        #endregion

        #region prop - MaskSizeWidth

        [DataMember(Name = "MaskSizeWidth", IsRequired = true)]
        private int _maskSizeWidth;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterErode_MaskSizeWidth_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterErode_MaskSizeWidth_Description")]
        public int MaskSizeWidth
        {
            get { return _maskSizeWidth; }
            set
            {
                // Any width change revalidates both dimensions and then the offsets.
                if (SetProperty(ref _maskSizeWidth, value, "MaskSizeWidth"))
                {
                    ValidateMaskSize();
                }
            }
        }

        #endregion

        #region prop - MaskSizeHeight

        [DataMember(Name = "MaskSizeHeight", IsRequired = true)]
        private int _maskSizeHeight;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterErode_MaskSizeHeight_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterErode_MaskSizeHeight_Description")]
        public int MaskSizeHeight
        {
            get { return _maskSizeHeight; }
            set
            {
                // Height changes go through the same combined size check as width.
                if (SetProperty(ref _maskSizeHeight, value, "MaskSizeHeight"))
                {
                    ValidateMaskSize();
                }
            }
        }

        #endregion

        #region prop - MaskOffsetX

        [DataMember(Name = "MaskOffsetX", IsRequired = true)]
        private int _maskOffsetX;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterErode_MaskOffsetX_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterErode_MaskOffsetX_Description")]
        public int MaskOffsetX
        {
            get { return _maskOffsetX; }
            set
            {
                // An offset change only rechecks the offsets, because the size limits do not
                // depend on it.
                if (SetProperty(ref _maskOffsetX, value, "MaskOffsetX"))
                {
                    ValidateMaskOffset();
                }
            }
        }

        #endregion

        #region prop - MaskOffsetY

        [DataMember(Name = "MaskOffsetY", IsRequired = true)]
        private int _maskOffsetY;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterErode_MaskOffsetY_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterErode_MaskOffsetY_Description")]
        public int MaskOffsetY
        {
            get { return _maskOffsetY; }
            set
            {
                if (SetProperty(ref _maskOffsetY, value, "MaskOffsetY"))
                {
                    ValidateMaskOffset();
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
                // Created on first use; each SetErrors or ClearErrors call on it raises
                // ErrorsChanged for the affected property through this callback.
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

        [Browsable(false)]
        public bool HasErrors
        {
            get { return ErrorsContainer.HasErrors; }
        }

        /// <summary>
        /// Accepts sizes from 1 to 256 in each direction, except that 1x1 as a whole is refused.
        /// Width 0 sets a "must be positive" error on width, and width 300 sets "must be smaller"
        /// with 256.
        /// </summary>
        private void ValidateMaskSize()
        {
            // Both axes are valid on their own here, so the error is put on both. The early return
            // skips the offset recheck and the preview.
            if (MaskSizeWidth == 1 &&
                MaskSizeHeight == 1)
            {
                var error = string.Format(Localization.GetString("ImageProcessors_SizeMustBeLarger"), "1x1");
                ErrorsContainer.SetErrors(() => MaskSizeWidth,
                    new[] { error });
                ErrorsContainer.SetErrors(() => MaskSizeHeight,
                    new[] { error });
                return;
            }

            if (MaskSizeWidth < 1)
            {
                var error = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                ErrorsContainer.SetErrors(() => MaskSizeWidth,
                    new[] { error });
            }
            else if (MaskSizeWidth > 256)
            {
                var error = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), 256);
                ErrorsContainer.SetErrors(() => MaskSizeWidth,
                    new[] { error });
            }
            else
            {
                // Clearing in each valid branch is what removes a leftover 1x1 error; for example,
                // changing 1x1 to 2x1 clears both the width and the height error.
                ErrorsContainer.ClearErrors(() => MaskSizeWidth);
            }

            if (MaskSizeHeight < 1)
            {
                var error = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                ErrorsContainer.SetErrors(() => MaskSizeHeight,
                    new[] { error });
            }
            else if (MaskSizeHeight > 256)
            {
                var error = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), 256);
                ErrorsContainer.SetErrors(() => MaskSizeHeight,
                    new[] { error });
            }
            else
            {
                ErrorsContainer.ClearErrors(() => MaskSizeHeight);
            }

            if (ErrorsContainer.HasErrors == false)
            {
                OnPropertyChanged(() => PreviewImage);
            }

            // Offsets are rechecked because their upper bound is the mask size; for example,
            // offset X 8 becomes an error when width drops to 6. This can request a second preview
            // refresh after the one above.
            ValidateMaskOffset();
        }

        /// <summary>
        /// Offsets are valid from 0 up to and including the matching size; with width 10, X offset
        /// 10 passes and 11 fails.
        /// </summary>
        private void ValidateMaskOffset()
        {
            if (MaskOffsetX > MaskSizeWidth)
            {
                var error = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), MaskSizeWidth);
                ErrorsContainer.SetErrors(() => MaskOffsetX,
                    new[] { error });
            }
            else if (MaskOffsetX < 0)
            {
                var error = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                ErrorsContainer.SetErrors(() => MaskOffsetX,
                    new[] { error });
            }
            else
            {
                ErrorsContainer.ClearErrors(() => MaskOffsetX);
            }

            if (MaskOffsetY > MaskSizeHeight)
            {
                var error = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), MaskSizeHeight);
                ErrorsContainer.SetErrors(() => MaskOffsetY,
                    new[] { error });
            }
            else if (MaskOffsetY < 0)
            {
                var error = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                ErrorsContainer.SetErrors(() => MaskOffsetY,
                    new[] { error });
            }
            else
            {
                ErrorsContainer.ClearErrors(() => MaskOffsetY);
            }

            // Like the other checks, the refresh waits until no property holds an error, not just
            // the offsets.
            if (ErrorsContainer.HasErrors == false)
            {
                OnPropertyChanged(() => PreviewImage);
            }
        }
        #endregion

        /// <summary>
        /// Internal so other types in this assembly can raise a change notice for any property of
        /// this processor.
        /// </summary>
        internal void UpdateProperty<T>(Expression<Func<T>> exp)
        {
            OnPropertyChanged(exp);
        }
    }
}
