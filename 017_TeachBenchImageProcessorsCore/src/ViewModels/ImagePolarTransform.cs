/*
 * A polar-unwrap step for the image pipeline: it maps a ring (a center, an inner and outer radius,
 * a start angle and a sweep in degrees) of the parent's output image onto a rectangular strip. The
 * six ring settings are serialized fields and are edited through validating properties. Each
 * setter either records a localized error in the shared ErrorsContainer and throws, or clears that
 * error and stores the value, so the editor sees failures through INotifyDataErrorInfo. Attaching
 * a parent to a newly constructed instance fits the ring to the parent's image once.
 * GetOutputFormat predicts the strip size from the same settings that Process passes to the CVB
 * polar transform.
 */
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;
using System.Collections;
using Microsoft.Practices.Prism.ViewModel;
using TeachBench.ImageProcessors.Core.Views;
using TeachBench.ImageProcessors.Core.Properties;
using System.Windows.Controls;

namespace TeachBench.ImageProcessors.Core.ViewModels 
{
    /// <summary>
    /// Exported to MEF both by contract type and under the name "ImagePolarTransform". NonShared
    /// makes each import get its own instance, so settings are never shared between pipeline steps.
    /// </summary>
    [Export(typeof(IProcessor<Stemmer.Cvb.Image, ImageFormat>))]
    [Export("ImagePolarTransform", typeof(IProcessor<Stemmer.Cvb.Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Core")]
    [Editor(typeof(PolarTransformView), typeof(UserControl))]
    public class ImagePolarTransform
        : CorePreviewableProcessor<ImagePolarTransform, Stemmer.Cvb.Image, ImageFormat>, INotifyDataErrorInfo
    {
        #region Constants

        /// <summary>
        /// Serves as the ID property and matches the named export above.
        /// </summary>
        public const string ProcessorName = "ImagePolarTransform";

        /// <summary>
        /// Holds the last input handed to Process.
        /// </summary>
        private Stemmer.Cvb.Image m_PreImage;

        #endregion

        #region Data Members

        /// <summary>
        /// The DataContract serializer fills these fields directly, so values loaded from a stream
        /// skip the range checks in the property setters. Each member is required when reading.
        /// </summary>
        [DataMember(Name = "StartAngle", IsRequired = true)]
        private double _startAngle = -1;

        [DataMember(Name = "CenterX", IsRequired = true)]
        private double _centerX;

        [DataMember(Name = "CenterY", IsRequired = true)]
        private double _centerY;

        [DataMember(Name = "TotalAngle", IsRequired = true)]
        private double _totalAngle;

        [DataMember(Name = "InnerRadius", IsRequired = true)]
        private double _innerRadius;

        [DataMember(Name = "OuterRadius", IsRequired = true)]
        private double _outerRadius;


        #endregion

        #region Constructors

        /// <summary>
        /// Set by the constructor only: a new transform takes its ring from its first parent's
        /// image size; a loaded or cloned one (made without the constructor) keeps its settings.
        /// </summary>
        private bool _takeDefaultsFromParent;

        /// <summary>
        /// These defaults hold only until a parent is attached. The ParentProcessor setter then
        /// replaces them, once, with values taken from the parent's image size.
        /// </summary>
        public ImagePolarTransform()
        {
            _takeDefaultsFromParent = true;
            _centerX = 1;
            _centerY = 1;
            _startAngle = 0;
            _totalAngle = 360;
            _innerRadius = 0;
            _outerRadius = 15;
        }

        /// <summary>
        /// Loads the shared small and large icons once per type, converting the resource bitmaps to
        /// WPF bitmap sources.
        /// </summary>
        static ImagePolarTransform()
        {
            _smallIcon = Stemmer.Cvb.Wpf.ImageExtensions.ToBitmapSource(Resources.PolarTransformation_16x16);
            _largeIcon = Stemmer.Cvb.Wpf.ImageExtensions.ToBitmapSource(Resources.PolarTransformation_32x32);
        }

        #endregion

        #region Properties, Indexers


        /// <summary>
        /// Always true, so the host offers a settings editor (PolarTransformView) for this step.
        /// </summary>
        public override bool HasSettings
		{
			get
			{
				return true;
			}
		}

		public override string Description
		{
			get
			{
                return TeachBench.Base.Localization.GetString("ImageProcessors_ImagePolarTransform_Description");
            }
		}

		public override string Group
		{
			get
			{
				return "Transformations";
			}
		}

		public override string ID
		{
			get
			{
			    return ProcessorName;
			}
		}

		public override string Name
		{
			get
			{
                return TeachBench.Base.Localization.GetString("ImageProcessors_ImagePolarTransform_Name");
            }
		}

        /// <summary>
        /// Returns the parent's current output, for a preview of the image before the transform. It
        /// returns null when there is no parent or when the parent's GetOutput throws, because the
        /// exception is swallowed.
        /// </summary>
        [Browsable(false)]
        public Stemmer.Cvb.Image PrePreviewImage
        {
            get
            {
                try
                {
                    if (this.ParentProcessor != null)
                        return ParentProcessor.GetOutput();
                }
                catch
                {
                }

                return null;
            }
        }


        public override IProcessor<Stemmer.Cvb.Image, ImageFormat> ParentProcessor
        {
            get { return base.ParentProcessor; }
            // The base setter runs first because the property setters called below read
            // ParentProcessor.GetOutputFormat() for their range checks. Example with a 640x480
            // parent: CenterX=320, CenterY=240, StartAngle=0.1, TotalAngle=270. Width is not below
            // height, so OuterRadius=240 and InnerRadius=120.
            set
            {
                base.ParentProcessor = value;
                // Clearing the flag before assigning makes the fit happen at most once per
                // instance. Later parent changes keep the user's settings. Detaching (null)
                // changes nothing.
                if (value != null && _takeDefaultsFromParent)
                {
                    _takeDefaultsFromParent = false;
                    CenterX = ParentProcessor.GetOutputFormat().Size.Width /2;
                    CenterY = ParentProcessor.GetOutputFormat().Size.Height / 2;
                    StartAngle = 0.1;
                    TotalAngle = 270;
                    
                    InnerRadius = 0;
                    if(ParentProcessor.GetOutputFormat().Size.Width < ParentProcessor.GetOutputFormat().Size.Height)
                    {
                        // The inner radius is reset to 0 first, so OuterRadius can take any new
                        // value; InnerRadius is then set, as it must not exceed OuterRadius.
                        OuterRadius = ParentProcessor.GetOutputFormat().Size.Width / 2;
                        InnerRadius = ParentProcessor.GetOutputFormat().Size.Width / 4;
                    }
                    else
                    {
                        OuterRadius = ParentProcessor.GetOutputFormat().Size.Height / 2;
                        InnerRadius = ParentProcessor.GetOutputFormat().Size.Height / 4;
                    }
                }
            }
        }

        /// <summary>
        /// Width is the arc length along the ring's middle radius, and height is the radial depth
        /// plus 1.5, both rounded with Math.Round's banker's rounding. Example: outer 240, inner
        /// 120, sweep 270 gives width round(360·π·0.75)=round(848.23)=848 and height
        /// round(121.5)=122. The planes are copied from the parent, so a parent must be attached.
        /// </summary>
        public override ImageFormat GetOutputFormat()
		{
		    double width = Math.Round((OuterRadius + InnerRadius) * Math.PI * TotalAngle / 360);
		    double height = Math.Round((OuterRadius - InnerRadius + 1.5));

			return new ImageFormat(new System.Windows.Size(width, height), ParentProcessor.GetOutputFormat().Planes);
		}

        /// <summary>
        /// Any format other than ImageFormat.None is accepted, whatever its plane types.
        /// </summary>
        public override bool IsAcceptableInput(ImageFormat check)
		{
			return (!check.Equals(ImageFormat.None));
		}

        /// <summary>
        /// Uses the backing fields, not the properties, so it works on whatever values were set or
        /// deserialized. Both angles are stored in degrees and converted to CVB Angle values here.
        /// </summary>
        public override Stemmer.Cvb.Image Process(Stemmer.Cvb.Image image)
        {
            m_PreImage = image;

            Point2Dd centerPoint = new Point2Dd(_centerX, _centerY);
            Stemmer.Cvb.Angle startAngle = Angle.FromDegrees(_startAngle);
            Stemmer.Cvb.Angle totalAngle = Angle.FromDegrees(_totalAngle);

            return Stemmer.Cvb.Process.PolarTransform(image, centerPoint, _innerRadius, _outerRadius, startAngle, totalAngle);
        }

        public override string SettingsDescription
        {
            get
            {
                return
                    string.Format("{0}: {1}\r\n", TeachBench.Base.Localization.GetString("ImageProcessors_ImagePolarTransform_CenterX_Title"), CenterX) +
                    string.Format("{0}: {1}\r\n", TeachBench.Base.Localization.GetString("ImageProcessors_ImagePolarTransform_CenterY_Title"), CenterY) +
                    string.Format("{0}: {1}\r\n", TeachBench.Base.Localization.GetString("ImageProcessors_ImagePolarTransform_StartAngle_Title"), StartAngle) +
                    string.Format("{0}: {1}\r\n", TeachBench.Base.Localization.GetString("ImageProcessors_ImagePolarTransform_InnerRadius_Title"), InnerRadius) +
                    string.Format("{0}: {1}", TeachBench.Base.Localization.GetString("ImageProcessors_ImagePolarTransform_OuterRadius_Title"), OuterRadius);
            }
        }


        #endregion

        #region Element


        /// <summary>
        /// Gets/sets the center's x-coordinate.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImagePolarTransform_CenterX_Title")]
        [LocalizedDescription("ImageProcessors_ImagePolarTransform_CenterX_Description")]
        [Editor(typeof(DoubleUpDownEditorLargeIncrementThreeDecimalPlaces), typeof(DoubleUpDownEditorLargeIncrementThreeDecimalPlaces))]
        public double CenterX
        {
            get { return _centerX; }
            // Valid range is 0 to the parent's output width inclusive. The upper bound reads
            // ParentProcessor, so a parent must be attached before this setter runs. The error is
            // recorded before the throw, so the editor shows it even though the value is rejected.
            set
            {
                if (value < 0)
                {
                    var error = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorsContainer.SetErrors(() => CenterX, new[] { error });
                    throw new ArgumentOutOfRangeException(error);
                }
        

                if (value > this.ParentProcessor.GetOutputFormat().Size.Width)
                {
                    var checkError = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBeSmaller");
                    ErrorsContainer.SetErrors(() => CenterX, new[] { checkError });
                    throw new ArgumentOutOfRangeException(checkError);
                }

                // Only reached by a valid value, which removes any earlier error on this property.
                ErrorsContainer.ClearErrors(() => CenterX);

                // SetProperty returns true only when the value actually changed, and only then is
                // a PreviewImage change raised so the preview is recomputed.
                if (SetProperty(ref _centerX, value, "CenterX"))
                    OnPropertyChanged(() => PreviewImage);
            }
        }

        /// <summary>
        /// Gets/sets the center's y-coordinate.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImagePolarTransform_CenterY_Title")]
        [LocalizedDescription("ImageProcessors_ImagePolarTransform_CenterY_Description")]
        [Editor(typeof(DoubleUpDownEditorLargeIncrementThreeDecimalPlaces), typeof(DoubleUpDownEditorLargeIncrementThreeDecimalPlaces))]
        public double CenterY
        {
            get { return _centerY; }
            // Same pattern as CenterX, bounded by the parent's output height: 0 to height
            // inclusive.
            set
            {
                if (value < 0)
                {
                    var error = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorsContainer.SetErrors(() => CenterY, new[] { error });
                    throw new ArgumentOutOfRangeException(error);
                }
                if (value > this.ParentProcessor.GetOutputFormat().Size.Height)
                {
                    var checkError = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBeSmaller");
                    ErrorsContainer.SetErrors(() => CenterY, new[] { checkError });
                    throw new ArgumentOutOfRangeException(checkError);
                }
                ErrorsContainer.ClearErrors(() => CenterY);

                if (SetProperty(ref _centerY, value, "CenterY"))
                    OnPropertyChanged(() => PreviewImage);
            }
        }

        /// <summary>
        /// Gets/sets the start angle.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImagePolarTransform_StartAngle_Title")]
        [LocalizedDescription("ImageProcessors_ImagePolarTransform_StartAngle_Description")]
        [Editor(typeof(DoubleUpDownEditorLargeIncrementThreeDecimalPlaces), typeof(DoubleUpDownEditorLargeIncrementThreeDecimalPlaces))]
        public double StartAngle
        {
            get { return _startAngle; }
            // Degrees, 0 to 360 inclusive. A rejected value leaves the field unchanged because the
            // throw happens before SetProperty.
            set
            {
                if (value < 0)
                {
                    var error = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorsContainer.SetErrors(() => StartAngle, new[] { error });
                    throw new ArgumentOutOfRangeException(error);
                }
                if (value > 360)
                {
                    var checkError = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBeSmaller");
                    ErrorsContainer.SetErrors(() => StartAngle, new[] { checkError });
                    throw new ArgumentOutOfRangeException(checkError);
                }

                ErrorsContainer.ClearErrors(() => StartAngle);
                
                if (SetProperty(ref _startAngle, value, "StartAngle"))
                    OnPropertyChanged(() => PreviewImage);
            }
        }


        /// <summary>
        /// Gets/sets the total angle.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImagePolarTransform_TotalAngle_Title")]
        [LocalizedDescription("ImageProcessors_ImagePolarTransform_TotalAngle_Description")]
        [Editor(typeof(DoubleUpDownEditorLargeIncrementThreeDecimalPlaces), typeof(DoubleUpDownEditorLargeIncrementThreeDecimalPlaces))]
        public double TotalAngle
        {
            get { return _totalAngle; }
            // Degrees, 0 to 360 inclusive. Besides the sweep it sets the output width: at 360
            // instead of 270, the 240/120 ring example becomes round(360·π)=1131 pixels wide.
            set
            {
                if (value < 0)
                {
                    var error = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorsContainer.SetErrors(() => TotalAngle, new[] { error });
                    throw new ArgumentOutOfRangeException(error);
                }
                if (value > 360)
                {
                    var checkError = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBeSmaller");
                    ErrorsContainer.SetErrors(() => TotalAngle, new[] { checkError });
                    throw new ArgumentOutOfRangeException(checkError);
                }

                ErrorsContainer.ClearErrors(() => TotalAngle);

                if (SetProperty(ref _totalAngle, value, "TotalAngle"))
                    OnPropertyChanged(() => PreviewImage);
            }
        }


        /// <summary>
        /// Gets/sets the inner radius.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImagePolarTransform_InnerRadius_Title")]
        [LocalizedDescription("ImageProcessors_ImagePolarTransform_InnerRadius_Description")]
        [Editor(typeof(DoubleUpDownEditorLargeIncrementThreeDecimalPlaces), typeof(DoubleUpDownEditorLargeIncrementThreeDecimalPlaces))]
        public double InnerRadius
        {
            get { return _innerRadius; }
            set
            {
                // Validation runs on every set, rejecting negatives and values above OuterRadius.
                {
                    if (value < 0)
                    {
                        var error = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBePositive");
                        ErrorsContainer.SetErrors(() => InnerRadius, new[] { error });
                        throw new ArgumentOutOfRangeException(error);
                    }
                    // Compared with the _outerRadius field, so raising both radii past the current
                    // outer value needs OuterRadius set first. The message is formatted with the
                    // current OuterRadius as its argument.
                    if (value > _outerRadius)
                    {
                        string check = string.Format(TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBeSmaller"), OuterRadius);
                        ErrorsContainer.SetErrors(() => InnerRadius, new[] { check });
                        throw new ArgumentOutOfRangeException(check);
                    }

                    ErrorsContainer.ClearErrors(() => InnerRadius);
                }


                if (SetProperty(ref _innerRadius, value, "InnerRadius"))
                    OnPropertyChanged(() => PreviewImage);
            }
        }

        /// <summary>
        /// Gets/sets the outer radius.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImagePolarTransform_OuterRadius_Title")]
        [LocalizedDescription("ImageProcessors_ImagePolarTransform_OuterRadius_Description")]
        [Editor(typeof(DoubleUpDownEditorLargeIncrementThreeDecimalPlaces), typeof(DoubleUpDownEditorLargeIncrementThreeDecimalPlaces))]
        public double OuterRadius
        {
            get { return _outerRadius; }
            // Valid range is InnerRadius up to the smaller of the parent's width and height. With
            // a 640x480 parent, 480 is accepted and 481 is rejected. The lower bound reads
            // _innerRadius, so lowering both radii needs InnerRadius set first.
            set
            {
                if (value < _innerRadius)
                {
                    // The message is formatted with the current InnerRadius as its argument.
                    string check = string.Format(TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBeLarger"), InnerRadius);
                    ErrorsContainer.SetErrors(() => OuterRadius, new[] { check });
                    throw new ArgumentOutOfRangeException(check);
                }
                if (value > this.ParentProcessor.GetOutputFormat().Size.Width || value > this.ParentProcessor.GetOutputFormat().Size.Height)
                {
                    var checkError = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBeSmaller");
                    ErrorsContainer.SetErrors(() => OuterRadius, new[] { checkError });
                    throw new ArgumentOutOfRangeException(checkError);
                }

                ErrorsContainer.ClearErrors(() => OuterRadius);

                if (SetProperty(ref _outerRadius, value, "OuterRadius"))
                    OnPropertyChanged(() => PreviewImage);
            }
        }



        /// <summary>
        /// Built lazily by the ErrorsContainer property; never read directly elsewhere.
        /// </summary>
        private ErrorsContainer<string> _errors;
        /// <summary>
        /// Created on first use. Its callback turns every change in a property's error list into an
        /// ErrorsChanged event carrying that property name, which is how the setters' SetErrors and
        /// ClearErrors calls reach bound editors.
        /// </summary>
        private ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                if (_errors == null)
                {
                    _errors = new ErrorsContainer<string>(propertyName =>
                    {
                        if (ErrorsChanged != null)
                            ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
                    });
                }
                return _errors;
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Hands back the errors last recorded for the named property by its setter.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return ErrorsContainer.GetErrors(propertyName);
        }

        [Browsable(false)]
        public bool HasErrors
        {
            get { return ErrorsContainer.HasErrors; }
        }
        # endregion
    }
}
