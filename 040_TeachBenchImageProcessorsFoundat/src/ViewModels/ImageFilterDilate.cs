/*
 * Dilation step for an image processing chain. The class is exported as an IProcessor so it can be
 * discovered, and its mask shape, mask size and mask anchor offset are stored as data members so a
 * configured step can be saved and reloaded. Process hands these settings to Morphology.Dilate.
 * Each size or offset setter runs ValidateMaskSize, which records per-property errors in a lazily
 * created ErrorsContainer exposed through INotifyDataErrorInfo. PreviewImage change notifications
 * are raised only when no error is recorded at that moment. ParentProcessor must be set before
 * GetOutputFormat is used, since the output format is the parent's.
 */
using TeachBench.ImageProcessors.Foundation.Properties;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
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
using TeachBench.ImageProcessors.Foundation.Views;


namespace TeachBench.ImageProcessors.Foundation.ViewModels
{
	/// <summary>
	/// Applies an dilate algorithm to the input image.
	/// </summary>
	[System.ComponentModel.Composition.Export(typeof(IProcessor<Image, ImageFormat>))]
	[System.ComponentModel.Composition.Export("ImageFilterDilate", typeof(IProcessor<Image, ImageFormat>))]
	[System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
	[DataContract(Namespace = "ImageProcessors.Foundation")]
	[Editor(typeof(ImageFilterErodeDilateView), typeof(System.Windows.Controls.UserControl))]
	public class ImageFilterDilate : FoundationPreviewableImageProcessor<ImageFilterDilate>, INotifyDataErrorInfo
	{   
        #region Constants and Statics

		/// <summary>
		/// Processor Name
		/// </summary>
		public const string ProcessorName = "ImageFilterDilate";

        #endregion

        #region Fields

        /// <summary>
        /// Both the enum value and its name are persisted. DataContractSerializer restores fields
        /// directly without running the constructor or the property setters, so on load neither
        /// validation nor the string-to-enum parsing runs.
        /// </summary>
        [DataMember(Name = "SelectedMorphologyMask", IsRequired = true)]
	    private MorphologyMask _selectedMorphologyMask;

        /// <summary>
        /// Name of the selected mask as picked in the editor; its setter parses it into
        /// _selectedMorphologyMask.
        /// </summary>
        [DataMember(Name = "SelectedMorphologyMaskString", IsRequired = true)]
	    private string _selectedMorphologyMaskString;

        /// <summary>
        /// Names of all MorphologyMask members, computed once in the static constructor and shared
        /// by every instance as the list of choices.
        /// </summary>
        private static string[] _morphologyMaskArray;

        /// <summary>
        /// Mask width in pixels; ValidateMaskSize accepts 1 to 256, but rejects the combination of
        /// a width and height that are both 1.
        /// </summary>
        [DataMember(Name = "MaskSizeWidth", IsRequired = true)]
	    private int _maskSizeWidth;

        [DataMember(Name = "MaskSizeHeight", IsRequired = true)]
        private int _maskSizeHeight;

        /// <summary>
        /// Anchor of the mask; ValidateMaskOffset accepts 0 up to and including the matching mask
        /// dimension.
        /// </summary>
        [DataMember(Name = "MaskOffsetX", IsRequired = true)]
        private int _maskOffsetX;

        [DataMember(Name = "MaskOffsetY", IsRequired = true)]
        private int _maskOffsetY;

	    /// <summary>
	    /// Created on first access by the ErrorsContainer property; it is not a data member, so a
	    /// loaded instance starts with no recorded errors.
	    /// </summary>
	    private ErrorsContainer<string> _errors;

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once, before the first instance is created, filling the shared mask name list and
        /// the icons.
        /// </summary>
        static ImageFilterDilate()
        {
            // Enum.GetNames returns the names ordered by their underlying values.
            _morphologyMaskArray = System.Enum.GetNames(typeof(MorphologyMask));

            //Icon for GUI visualization, when adding processors into list.
            _smallIcon = ImageExtensions.ToBitmapSource(Resources.FilterDilate_16x16);
            _largeIcon = ImageExtensions.ToBitmapSource(Resources.FilterDilate_32x32);
        }

		/// <summary>
		/// Creates a new instance of the Dilate class.
		/// </summary>
		public ImageFilterDilate()
		{
            // Assigned through the property so its setter also parses the name and sets
            // SelectedMorphologyMask; Enum.Parse throws if the name is not a MorphologyMask
            // member.
            SelectedMorphologyMaskString = "Rectangular";
            // Fields are written directly, so the size and offset validation does not run during
            // construction.
            _maskSizeWidth = 11;
            _maskSizeHeight = 11;
            // Integer division: 11/2 = 5, the centre index of an 11-wide mask;
            // within the 0..width range that ValidateMaskOffset allows.
            _maskOffsetX = MaskSizeWidth/2;
            _maskOffsetY = MaskSizeHeight / 2;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Indicates that there are settings available for the processor.
		/// </summary>
		public override bool HasSettings
		{
			get
			{
				return true;
			}
		}

        /// <summary>
        /// The description of the module
        /// </summary>
        public override string Description
        {
            get
            {
                return Localization.GetString("ImageProcessors_ImageFilterDilate_Description");
            }
        }

        /// <summary>
        /// Group of the processsor
        /// </summary>
        public override string Group
        {
            get
            {
                return "Filters";
            }
        }

        /// <summary>
        /// ID of the processor
        /// </summary>
        public override string ID
        {
            get
            {
                return ProcessorName;
            }
        }

        /// <summary>
        /// Friedly Name of the processor
        /// </summary>
        public override string Name
        {
            get
            {
                return Localization.GetString("ImageProcessors_ImageFilterDilate_Name");
            }
        }

        /// <summary>
        /// A description od the current settings
        /// </summary>
        public override string SettingsDescription
        {
             get 
            { 
                // Lines are joined with CRLF. With the defaults this gives five lines, for example
                // the localized width title followed by ": 11" and each offset line ending in ":
                // 5".
                return Localization.GetString("ImageProcessors_ImageFilterDilate_SelectedMorphologyMask_Title") + ": " + SelectedMorphologyMaskString + "\r\n"
                      + string.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageFilterDilate_MaskSizeWidth_Title"), MaskSizeWidth)
                      + string.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageFilterDilate_MaskSizeHeight_Title"), MaskSizeHeight)
                      + string.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageFilterDilate_MaskOffsetX_Title"), MaskOffsetX)
                      + string.Format("{0}: {1}", Localization.GetString("ImageProcessors_ImageFilterDilate_MaskOffsetY_Title"), MaskOffsetY);
            }
        }

        /// <summary>
        /// Sets parent processors, status changes accordingly to outer processor
        /// </summary>
        public override IProcessor<Image, ImageFormat> ParentProcessor
        {
            get
            {
                return base.ParentProcessor;
            }
            set
            {
                // The base value is stored first because the else branch reads it back through the
                // ParentProcessor getter.
                base.ParentProcessor = value;
                if (value == null)
                {
                    // Clearing the parent resets the displayed input size to an empty Size.
                    InputSize = new Size();
                }
                else
                {
                    InputSize = ParentProcessor.GetOutputFormat().Size;
                }
            }
        }

		/// <summary>
		/// Fetches output image format
		/// </summary>
		public override ImageFormat GetOutputFormat()
		{
            // The parent's format is passed on unchanged; this requires a parent to be set.
            return ParentProcessor.GetOutputFormat();
		}

		/// <summary>
		/// Checks if input is acceptable
		/// </summary>
		public override bool IsAcceptableInput(ImageFormat check)
		{
		    // The None format is rejected explicitly before the plane check.
		    if (check.Equals(ImageFormat.None))
		        return false;

            // Every plane must be either 32-bit float or 8-bit unsigned. An 8-bit RGB format
            // passes, while a format with a 16-bit plane fails.
            return check.Planes.All(dt => (dt.IsFloat && dt.BitsPerPixel == 32) || (dt.IsUnsignedInteger && dt.BitsPerPixel == 8)); 
		}
		
		/// <summary>
		/// Dilates the input image
		/// </summary>
        public override Image Process(Image image)
        {
            // The mask size and offset go in as Size2D and Point2D; with the defaults that is an
            // 11x11 mask anchored at (5, 5).
            return
                Morphology.Dilate(image, SelectedMorphologyMask, new Size2D(MaskSizeWidth, MaskSizeHeight),
                                                new Point2D(MaskOffsetX, MaskOffsetY));
        }

	    /// <summary>
	    /// Checks width and height, then the offsets, storing or clearing an error per property. It
	    /// returns true when the container holds no error for any property.
	    /// </summary>
	    private bool ValidateMaskSize()
	    {
	        // A 1x1 mask gets the same message on both dimensions. In this branch the offsets are
	        // not checked and no preview update is raised.
	        if (MaskSizeWidth == 1 && MaskSizeHeight == 1)
	        {
	            string errorMessage1 = string.Format(Localization.GetString("ImageProcessors_SizeMustBeLarger"), "1x1");
                ErrorsContainer.SetErrors(() => MaskSizeWidth, new[] { errorMessage1 });
                ErrorsContainer.SetErrors(() => MaskSizeHeight, new[] { errorMessage1 });
	        }
	        else
	        {
                // Each dimension is checked on its own. A value below 1 or above 256 sets an
                // error, and anything in between clears that property's earlier error, including a
                // 1x1 error.
                if (MaskSizeWidth < 1)
                {
                    string errorMessage = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                    ErrorsContainer.SetErrors(() => MaskSizeWidth, new[] { errorMessage });
                }
	            else if (MaskSizeWidth > 256)
	            {
                    string errorMessage = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), 256);
                    ErrorsContainer.SetErrors(() => MaskSizeWidth, new[] { errorMessage });
	            }
	            else
	            {
	                ErrorsContainer.ClearErrors(() => MaskSizeWidth);
	            }

	            if (MaskSizeHeight < 1)
	            {
                    string errorMessage = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
                    ErrorsContainer.SetErrors(() => MaskSizeHeight, new[] { errorMessage });
	            }
	            else if (MaskSizeHeight > 256)
	            {
                    string errorMessage = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), 256);
                    ErrorsContainer.SetErrors(() => MaskSizeHeight, new[] { errorMessage });
	            }
	            else
	            {
	                ErrorsContainer.ClearErrors(() => MaskSizeHeight);
	            }

	            // Raised when no property currently holds an error; ValidateMaskOffset below may
	            // raise it a second time.
	            if (!ErrorsContainer.HasErrors)
	            {
	                OnPropertyChanged(() => PreviewImage);
	            }

	            // Offsets are rechecked after the size because their upper bounds are the width
	            // and height. Shrinking the width from 11 to 4, for example, leaves an X offset of
	            // 5 flagged.
	            ValidateMaskOffset();
	        }

	        return (!ErrorsContainer.HasErrors);
	    }

        /// <summary>
        /// An offset greater than its dimension or below 0 gets an error; otherwise its error is
        /// cleared. For width 11, X offsets 0 to 11 pass, and 12 fails with a message naming 11.
        /// </summary>
        private bool ValidateMaskOffset()
        {
           if (MaskOffsetX > MaskSizeWidth)
           {
               string errorMessage = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), MaskSizeWidth);
               ErrorsContainer.SetErrors(() => MaskOffsetX, new[] { errorMessage });
           }
           else if (MaskOffsetX < 0)
           {
               string errorMessage = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
               ErrorsContainer.SetErrors(() => MaskOffsetX, new[] { errorMessage });
           }
           else
           {
               ErrorsContainer.ClearErrors(() => MaskOffsetX);
           }

           if (MaskOffsetY > MaskSizeHeight)
           {
               string errorMessage = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), MaskSizeHeight);
               ErrorsContainer.SetErrors(() => MaskOffsetY, new[] { errorMessage });
           }
           else if (MaskOffsetY < 0)
           {
               string errorMessage = string.Format(Localization.GetString("ImageProcessors_ValueMustBePositive"));
               ErrorsContainer.SetErrors(() => MaskOffsetY, new[] { errorMessage });
           }
           else
           {
               ErrorsContainer.ClearErrors(() => MaskOffsetY);
           }

           // Same gate as in ValidateMaskSize: the preview is refreshed only if neither a size nor
           // an offset holds an error.
           if (!ErrorsContainer.HasErrors)
           {
               OnPropertyChanged(() => PreviewImage);
           }

           return (!ErrorsContainer.HasErrors);
        }
		#endregion

        #region UserVisibles

        [LocalizedCategory("ImageProcessors_Category_Input")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterDilate_InputSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterDilate_InputSize_Description")]
        [Editor(typeof(DisabledEditor), typeof(DisabledEditor))]
        public Size InputSize { get; private set; }

        /// <summary>
        /// Dilate mask shape
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterDilate_SelectedMorphologyMask_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterDilate_SelectedMorphologyMask_Description")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.PropertyOrder(0)]
        public MorphologyMask SelectedMorphologyMask
        {
            get { return _selectedMorphologyMask; }
	        set
	        {
	            // The preview is refreshed only when the shape actually changed and no size or
	            // offset error is recorded.
	            if (SetProperty(ref _selectedMorphologyMask, value) &&
	                !ErrorsContainer.HasErrors)
	            {
	                OnPropertyChanged(() => PreviewImage);
	            }
	        }
        }

        public string SelectedMorphologyMaskString
        {
            get { return _selectedMorphologyMaskString; }
            set
            {
                if (SetProperty(ref _selectedMorphologyMaskString, value))
                {
                    // Runs only when the name changed, and goes through the enum property so its
                    // preview refresh rule applies here too.
                    SelectedMorphologyMask = (MorphologyMask)System.Enum.Parse(typeof(MorphologyMask),
                        SelectedMorphologyMaskString);
                }
            }
        }

        /// <summary>
        /// Array of MorphologyMask string for listing available masks
        /// </summary>
        public string[] MorphologyMaskArray
        {
            // Every instance returns the same shared array.
            get { return _morphologyMaskArray; }
        }

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterDilate_MaskSizeWidth_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterDilate_MaskSizeWidth_Description")]
        public int MaskSizeWidth
        {
            get { return _maskSizeWidth; }
            set
            {
                // A changed width reruns the full size and offset validation.
                if (SetProperty(ref _maskSizeWidth, value))
                {
                    ValidateMaskSize();
                }
            }
        }

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterDilate_MaskSizeHeight_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterDilate_MaskSizeHeight_Description")]
        public int MaskSizeHeight
        {
            get { return _maskSizeHeight; }
            set
            {
                if (SetProperty(ref _maskSizeHeight, value))
                {
                    ValidateMaskSize();
                }
            }
        }

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterDilate_MaskOffsetX_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterDilate_MaskOffsetX_Description")]
        public int MaskOffsetX
        {
            get { return _maskOffsetX; }
            set
            {
                if (SetProperty(ref _maskOffsetX, value))
                {
                    // Offset setters also go through ValidateMaskSize, which reaches
                    // ValidateMaskOffset except when the mask is 1x1.
                    ValidateMaskSize();
                }
            }
        }

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterDilate_MaskOffsetY_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterDilate_MaskOffsetY_Description")]
        public int MaskOffsetY
        {
            get { return _maskOffsetY; }
            set
            {
                if (SetProperty(ref _maskOffsetY, value))
                {
                    ValidateMaskSize();
                }
            }
        }

        #endregion

        #region INotifyDataErrorInfo Members

        private ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                // Created on first use. Its callback forwards each changed property name to
                // ErrorsChanged, so bound editors can show or clear that property's error.
                return _errors ?? (_errors = new ErrorsContainer<string>(propertyName =>
                {
                    if (ErrorsChanged != null)
                    {
                        ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
                    }
                }));
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Returns the messages the validate methods stored for the named property.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return ErrorsContainer.GetErrors(propertyName);
        }

        /// <summary>
        /// Error checker
        /// </summary>
        [Browsable(false)]
        public bool HasErrors
        {
            // True while any property, size or offset, has a recorded error.
            get { return ErrorsContainer.HasErrors; }
        }

        #endregion

        /// <summary>
        /// Convenience method to notify changes of a specific property.
        /// </summary>
        /// <typeparam name="T">The type of property</typeparam>
        /// <param name="exp">A lambda expression representing the property</param>
        internal void UpdateProperty<T>(System.Linq.Expressions.Expression<System.Func<T>> exp)
        {
            // Lets other code in the same assembly raise a change notification for a property
            // chosen by lambda, for example UpdateProperty(() => PreviewImage).
            OnPropertyChanged(exp);
        }
    }
}
