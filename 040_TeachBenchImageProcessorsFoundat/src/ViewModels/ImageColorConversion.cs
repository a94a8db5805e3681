/*
 * Wraps a colour-space conversion as a pipeline processor whose two settings, the target colour
 * model and a hidden 8/16-bit Lab choice, are data-contract fields saved with the processor. The
 * parent's output format sets InputSize. Only three-plane formats are accepted, and the parent's
 * output format is reported unchanged. Process first brings any non-RGB input to RGB, then
 * dispatches on the selected model to a ConvertColorSpace call. Changing either setting raises a
 * change notification for PreviewImage, so anything bound to it reads it again.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using Stemmer.Cvb;
using Stemmer.Cvb.Foundation;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Foundation.Properties;

namespace TeachBench.ImageProcessors.Foundation.ViewModels
{
    /// <summary>
    /// Converts an image into a different color space.
    /// </summary>
    [Export(typeof (IProcessor<Image, ImageFormat>))]
    [Export("ImageColorConversion", typeof (IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Foundation")]
    public class ImageColorConversion : FoundationPreviewableImageProcessor<ImageColorConversion>
    {
        public const string ProcessorName = "ImageColorConversion";
        #region Fields

        /// <summary>
        /// IsRequired makes DataContract deserialization fail if saved data lacks this member; the
        /// same holds for the Lab depth flag below.
        /// </summary>
        [DataMember(Name = "SelectedConversion", IsRequired = true)]
        private ColorModel _selectedConversion;

        [DataMember(Name = "Use16BitLab", IsRequired = true)]
        private bool _use16BitLab;

        #endregion

        #region Constructors

        static ImageColorConversion ()
        {
            _smallIcon = Resources.ColourConversion_16x16.ToBitmapSource();
            _largeIcon = Resources.ColourConversion_32x32.ToBitmapSource();
        }

        /// <summary>
        /// Takes the first entry of the grid's items source as the default, which with the list
        /// below is CieLab. Assigning through the property rather than the field also raises the
        /// PreviewImage notification.
        /// </summary>
        public ImageColorConversion()
        {
            var valuesItemsCollection = new SelectedConversionItemsSource().GetValues();
            if (valuesItemsCollection != null)
                SelectedConversion = (ColorModel) valuesItemsCollection[0].Value;
        }

        #endregion

        #region Properties

        public override bool HasSettings
        {
            get { return true; }
        }
        

        public override string Description
        {
            get { return Localization.GetString("ImageProcessors_ImageColorConversion_Description"); }
        }


        public override string Group
        {
            get { return "Histogram"; }
        }

        public override string ID
        {
            get { return ProcessorName; }

        }
        

        public override string Name
        {
            get { return Localization.GetString("ImageProcessors_ImageColorConversion_Name"); }
        }

        /// <summary>
        /// Combines the localized title with the enum name of the selected model, for example
        /// "&lt;title&gt;: HSV".
        /// </summary>
        public override string SettingsDescription
        {
            get
            {
                return              
                    string.Format("{0}: {1}",
                        Localization.GetString("ImageProcessors_ImageColorConversion_SelectedConversion_Title"),
                        SelectedConversion);
            }
        }
        public override IProcessor<Image, ImageFormat> ParentProcessor
        {
            get { return base.ParentProcessor; }
            // The base value must be stored first because the else branch reads the parent back
            // through the getter; a null parent gives a 0 x 0 InputSize.
            set
            {   base.ParentProcessor = value;
                if (value == null)
                    InputSize = new System.Windows.Size();
                else
                    InputSize = ParentProcessor.GetOutputFormat().Size;
            }
        }

        /// <summary>
        /// Written only by the ParentProcessor setter; the grid shows it in the Input category with
        /// DisabledEditor.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Input")]
        [LocalizedDisplayName("ImageProcessors_ImageColorConversion_InputSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageColorConversion_InputSize_Description")]
        [System.ComponentModel.Editor(typeof(TeachBench.Base.PropertyEditors.DisabledEditor), typeof(TeachBench.Base.PropertyEditors.DisabledEditor))]
        public System.Windows.Size InputSize
        {
            get; private set;
        }

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageColorConversion_SelectedConversion_Title")]
        [LocalizedDescription("ImageProcessors_ImageColorConversion_SelectedConversion_Description")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.PropertyOrder(0)]
        [GridUpdateBehavior(UpdateBehavior.UpdateGridAfterChange)]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(SelectedConversionItemsSource))]
        public ColorModel SelectedConversion
        {
            get { return _selectedConversion; }
            set
            {
                // PreviewImage is notified on every set, even when SetProperty finds the value
                // unchanged.
                SetProperty(ref _selectedConversion, value);
                OnPropertyChanged(() => PreviewImage);
            }
        }

        /// <summary>
        /// Browsable(false) keeps it out of the property grid, so it changes only from code or by
        /// loading saved settings; it matters only when CieLab is selected.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageColorConversion_Use16BitLab_Title")]
        [LocalizedDescription("ImageProcessors_ImageColorConversion_Use16BitLab_Description")]
        [System.ComponentModel.Browsable(false)]
        public bool Use16BitLab
        {
            get { return _use16BitLab; }
            set
            {
                SetProperty(ref _use16BitLab, value);
                OnPropertyChanged(() => PreviewImage);
            }
        }
        
        #endregion

        #region Overridden methods

        public override ImageFormat GetOutputFormat()
        {
            return ParentProcessor.GetOutputFormat();
        }

        /// <summary>
        /// A format equal to ImageFormat.None is refused before its Planes array is read; a two- or
        /// four-plane format fails the length test.
        /// </summary>
        public override bool IsAcceptableInput(ImageFormat check)
        {
            // Only three channel images are accepted as an input
            return !check.Equals(ImageFormat.None) && check.Planes.Length == 3;
        }

        public override Image Process(Image image)
        {
            // An input tagged RGBGuess with RGB selected is returned as a clone, so the caller
            // gets its own image rather than the input object.
            if (image.ColorModel == ColorModel.RGBGuess && SelectedConversion == ColorModel.RGB)
                return image.Clone() as Image;

            Image imgRgb = null;
            // Every conversion below starts from RGB, so other inputs pass through ToRGB first,
            // while RGB and RGBGuess inputs are used as they are.
            if (image.ColorModel != ColorModel.RGB && image.ColorModel != ColorModel.RGBGuess)
                imgRgb = ConvertColorSpace.ToRGB(image);
            else
                imgRgb = image;

            // CieLab is the only target with a depth choice: Use16BitLab picks ToCieLab16,
            // otherwise ToCieLab8.
            if (SelectedConversion == ColorModel.CieLab)
            {
                if (Use16BitLab) return ConvertColorSpace.ToCieLab16(imgRgb);
                return ConvertColorSpace.ToCieLab8(imgRgb);
            }
            if (SelectedConversion == ColorModel.CieLUV) return ConvertColorSpace.ToCieLUV(imgRgb);
            if (SelectedConversion == ColorModel.CieXYZ) return ConvertColorSpace.ToCieXYZ(imgRgb);
            if (SelectedConversion == ColorModel.HLS) return ConvertColorSpace.ToHLS(imgRgb);
            if (SelectedConversion == ColorModel.HSV) return ConvertColorSpace.ToHSV(imgRgb);
            if (SelectedConversion == ColorModel.RGB) return ConvertColorSpace.ToRGB(imgRgb);
            if (SelectedConversion == ColorModel.YCbCr) return ConvertColorSpace.ToYCbCr(imgRgb);
            if (SelectedConversion == ColorModel.YCC) return ConvertColorSpace.ToYCC(imgRgb);
            // YUV is the last entry of the items source and serves as the fall-through for any
            // model not matched above.
            return ConvertColorSpace.ToYUV(imgRgb);
        }

        #endregion

        #region Helper methods

        private void SetBrowsableProperty<TProperty>(System.Linq.Expressions.Expression<Func<TProperty>> propertyExpression, bool bIsBrowsable)
        {
            var descriptor = System.ComponentModel.TypeDescriptor.GetProperties(GetType())[
                Microsoft.Practices.Prism.Mvvm.PropertySupport.ExtractPropertyName(propertyExpression)];
            var attribute = (System.ComponentModel.BrowsableAttribute)descriptor.Attributes[typeof(System.ComponentModel.BrowsableAttribute)];
            attribute.GetType().GetField("Browsable",
                System.Reflection.BindingFlags.IgnoreCase |
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(attribute, bIsBrowsable);
        }

        #endregion
    }

    #region ColorConversionItemsSource

    /// <summary>
    /// Feeds the SelectedConversion drop-down. The order here is the display order, and its first
    /// item is the constructor's default, so reordering changes what new processors start with.
    /// </summary>
    public class SelectedConversionItemsSource : Xceed.Wpf.Toolkit.PropertyGrid.Attributes.IItemsSource
    {
        public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
        {
            var itemsSource = new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection { ColorModel.CieLab, ColorModel.CieLUV, ColorModel.CieXYZ, ColorModel.HLS, ColorModel.HSV, ColorModel.RGB, ColorModel.YCbCr, ColorModel.YCC, ColorModel.YUV };
            return itemsSource;
        }
    }
    #endregion
}
