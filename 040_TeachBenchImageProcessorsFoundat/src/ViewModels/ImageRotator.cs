/*
 * Rotates images as a pipeline processor using one of two back ends, chosen at construction and
 * again after deserialization: Transform2D.Rotate when a Foundation licence is reported, otherwise
 * a matrix transform from Stemmer.Cvb.Process. The angle and the interpolation are serialized
 * settings. The angle setter folds values into the range above -180 up to 180. The interpolation
 * setter refuses anything but Linear under the matrix back end, recording a message through
 * INotifyDataErrorInfo before throwing. GetOutputFormat and Process both keep only the first three
 * planes, and GetOutputFormat grows the size to the rotated bounding box.
 */
using System;
using System.Collections;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using Stemmer.Cvb;
using Stemmer.Cvb.Collections.Generic;
using Stemmer.Cvb.Foundation;
using Stemmer.Cvb.Utilities;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Foundation.Properties;
using Angle = Stemmer.Cvb.Angle;
using Matrix2D = Stemmer.Cvb.Matrix2D;


namespace TeachBench.ImageProcessors.Foundation.ViewModels
{
    /// <summary>
    /// Rotates images by a configurable angle.
    /// </summary>
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export("ImageRotator", typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Foundation")]
    public class ImageRotator : FoundationPreviewableImageProcessor<ImageRotator>, System.ComponentModel.INotifyDataErrorInfo
    {
        /// <summary>
        /// Set by ChooseRotationFunction and not serialized; FoundationRotate is the enum's zero
        /// value.
        /// </summary>
        public enum RotationMode
        {
            FoundationRotate = 0,
            ImageManagerMatrixTransform,
        }

        public const string ProcessorName = "ImageRotator";

        /// <summary>
        /// Mapped to the library's Interpolation values by GetInterpolation; only the
        /// FoundationRotate path passes it on.
        /// </summary>
        public enum RotatorInterpolation
        {
            NearestNeighbor = 0,
            Linear,
            Cubic
        }

        #region Fields

        /// <summary>
        /// Kept in range by the Degree setter when assigned through the property; deserialization
        /// writes the field directly without that folding.
        /// </summary>
        [DataMember(Name = "Degree", IsRequired = true)]
        private double _degree;
        [DataMember(Name = "SelectedInterpolation", IsRequired = true)]
        private RotatorInterpolation _selectedInterpolation;

        #endregion

        #region Constructors

        static ImageRotator()
        {
            _smallIcon = Resources.Rotate_16x16.ToBitmapSource();
            _largeIcon = Resources.Rotate_32x32.ToBitmapSource();
        }

        /// <summary>
        /// The field is set directly, skipping the setter's licence check and notifications, and
        /// only then is the back end chosen.
        /// </summary>
        public ImageRotator()
        {
            _selectedInterpolation = RotatorInterpolation.Linear;
            ChooseRotationFunction();
        }

        /// <summary>
        /// A loaded or cloned rotator asks for the licence again, as the rotation mode is not saved.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // DataContract deserialization creates the object without running the constructor, so
            // without this call RotationFunction would stay at its zero value, FoundationRotate.
            ChooseRotationFunction();
        }

        private void ChooseRotationFunction()
        {
            // The matrix transform is the fallback; a licence query that throws is swallowed and
            // leaves this value in place.
            RotationFunction = RotationMode.ImageManagerMatrixTransform;
            try
            {
                // If Foundation License is available use Foundation Rotate
                if (SystemInfo.GetLicenseInfo().IsFoundationLicenseAvailable())
                    RotationFunction = RotationMode.FoundationRotate;
            }
            catch
            {
            }
        }

        #endregion

        #region Properties

        public override bool HasLicense
        {
            get { return true; }
        }

        public override bool HasSettings
        {
            get { return true; }
        }


        public override string Description
        {
            get { return Localization.GetString("ImageProcessors_ImageRotator_Description"); }
        }


        public override string Group
        {
            get { return "Transformations"; }
        }

        public override string ID
        {
            get { return ProcessorName; }

        }


        public override string Name
        {
            get { return Localization.GetString("ImageProcessors_ImageRotator_Name"); }
        }

        /// <summary>
        /// Hidden from the grid and set only by ChooseRotationFunction.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public RotationMode RotationFunction { get; private set; }

        /// <summary>
        /// Two lines joined by CRLF, for example "&lt;degree title&gt;: 90°" followed by
        /// "&lt;interpolation title&gt;: Linear".
        /// </summary>
        public override string SettingsDescription
        {
            get
            {
                return
                    string.Format("{0}: {1}°\r\n",
                        Localization.GetString("ImageProcessors_ImageRotator_Degree_Title"),
                        Degree) +
                        string.Format("{0}: {1}",
                        Localization.GetString("ImageProcessors_ImageRotator_SelectedInterpolation_Title"),
                        SelectedInterpolation);
            }
        }
        
        public override IProcessor<Image, ImageFormat> ParentProcessor
        {
            get { return base.ParentProcessor; }
            // The base must be set first because the else branch reads the parent back through the
            // getter; a null parent gives a 0 x 0 InputSize.
            set
            {   base.ParentProcessor = value;
                if (value == null)
                    InputSize = new System.Windows.Size();
                else
                    InputSize = ParentProcessor.GetOutputFormat().Size;
            }
        }

        [LocalizedCategory("ImageProcessors_Category_Input")]
        [LocalizedDisplayName("ImageProcessors_ImageRotator_InputSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageRotator_InputSize_Description")]
        [System.ComponentModel.Editor(typeof(TeachBench.Base.PropertyEditors.DisabledEditor), typeof(TeachBench.Base.PropertyEditors.DisabledEditor))]
        public System.Windows.Size InputSize
        {
            get; private set;
        }

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageRotator_Degree_Title")]
        [LocalizedDescription("ImageProcessors_ImageRotator_Degree_Description")]
        public double Degree 
        { 
            get { return _degree; } 
            set 
            { 
                // limit value range to ]-180;180]
                if (value <= -180)
                {
                    // Example: 270 gives ((270 + 180) % 360) - 180 = -90, and -270 gives ((-450) %
                    // 360) + 180 = 90, since C# % keeps the dividend's sign; -180 becomes 180.
                    value = ((value - 180.0) % 360) + 180.0;
                }
                else if (value > 180)
                {
                    value = ((value + 180.0) % 360) - 180.0;
                }
                // PreviewImage is notified only when the folded value differs from the stored one.
                if (SetProperty(ref _degree, value))
                    OnPropertyChanged(() => PreviewImage); 
            }
        }

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageRotator_SelectedInterpolation_Title")]
        [LocalizedDescription("ImageProcessors_ImageRotator_SelectedInterpolation_Description")]
        public RotatorInterpolation SelectedInterpolation 
        
        {
            get
            {
                return _selectedInterpolation;
            }
            set
            {
                // Nearest neighbour and cubic are refused under the matrix back end: the message
                // is stored for the property, and the exception stops the assignment, so the field
                // keeps its old value.
                if (value != RotatorInterpolation.Linear && RotationFunction == RotationMode.ImageManagerMatrixTransform)
                {
                    string color = Localization.GetString("ImageProcessors_ImageRotator_BetterInterpolationRequiresLicense_Error");
                    ErrorsContainer.SetErrors(() => SelectedInterpolation, new[] { color });
                    throw new ArgumentException();
                }
                // A valid value clears any message left by an earlier refused attempt before it is
                // stored.
                ErrorsContainer.ClearErrors(() => SelectedInterpolation);
                if (SetProperty(ref _selectedInterpolation, value)) OnPropertyChanged(() => PreviewImage);
            }
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// The bounding size of the rotated image; for example 100 x 50 at 90° gives
        /// round(0 + 50) = 50 by round(100 + 0) = 100.
        /// </summary>
        public override ImageFormat GetOutputFormat()
        {
            var baseFormat = ParentProcessor.GetOutputFormat();
            var width = baseFormat.Size.Width;
            var height = baseFormat.Size.Height;
            // Degrees to radians for Math.Cos and Math.Sin.
            var angle = this.Degree * Math.PI / 180.0;
            // Absolute values give the same box for positive and negative angles; at 45° a 100 x
            // 50 input gives round(70.71 + 35.36) = 106 for both sides.
            var newWidth = Math.Round(Math.Abs(Math.Cos(angle)) * width + Math.Abs(Math.Sin(angle)) * height);
            var newHeight = Math.Round(Math.Abs(Math.Sin(angle)) * width + Math.Abs(Math.Cos(angle)) * height);
            // The first three plane types, as Process keeps them, in an array of the format's own.
            return new ImageFormat(new System.Windows.Size(newWidth, newHeight), baseFormat.Planes.Take(3).ToArray());
        }

        public override bool IsAcceptableInput(ImageFormat check)
        {
            if (check.Equals(ImageFormat.None))
                return false;
            // Every plane must be 32-bit float or 8- or 16-bit unsigned; a format with no planes
            // passes, since All is true for an empty sequence.
            return check.Planes.All(dt =>
                (dt.IsFloat && dt.BitsPerPixel == 32) ||
                (dt.IsUnsignedInteger && (dt.BitsPerPixel == 8 || dt.BitsPerPixel == 16))
                );
        }

        public override Image Process(Image image)
        {
            // Planes beyond the third are dropped by mapping planes 0, 1 and 2, matching the three
            // plane types GetOutputFormat reports.
            if (image.Planes.Count > 3)
                image = image.Planes.Map(new[] { 0, 1, 2 });
            switch (RotationFunction)
            {
                case RotationMode.FoundationRotate:
                    return Transform2D.Rotate(image, Angle.FromDegrees(Degree, true), GetInterpolation());
                case RotationMode.ImageManagerMatrixTransform:
                    // This path passes no interpolation, so SelectedInterpolation has no effect in
                    // this mode.
                    return Stemmer.Cvb.Process.LinearTransform(image, new Matrix2D(Angle.FromDegrees(Degree, true)));
                // Reached only for a RotationMode value outside the two named members.
                default:
                    return null;
            }
        }

        private Interpolation GetInterpolation()
        {
            switch (SelectedInterpolation)
            {
                case RotatorInterpolation.NearestNeighbor:
                    return Interpolation.NearestNeighbor;
                case RotatorInterpolation.Linear:
                    return Interpolation.Linear;
                // Any value other than the two named cases, including out-of-range ones, maps to
                // Cubic.
                default:
                    return Interpolation.Cubic;
            }
        }

        #endregion

        #region INotifyDataErrorInfo Members

        private Microsoft.Practices.Prism.ViewModel.ErrorsContainer<string> _errors;

        /// <summary>
        /// Created on first use; its callback raises ErrorsChanged for the property whose messages
        /// were set or cleared, which WPF bindings observe through INotifyDataErrorInfo.
        /// </summary>
        private Microsoft.Practices.Prism.ViewModel.ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                if (_errors == null)
                {
                    _errors = new Microsoft.Practices.Prism.ViewModel.ErrorsContainer<string>(
                         (propertyName) =>
                         {
                             if (ErrorsChanged != null)
                             {
                                 ErrorsChanged(this, new System.ComponentModel.DataErrorsChangedEventArgs(propertyName));
                             }
                         }
                        );
                }
                return _errors;
            }
        }

       public event System.EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> ErrorsChanged;

       /// <summary>
       /// Returns the messages stored for the named property, which only the SelectedInterpolation
       /// setter writes.
       /// </summary>
       public IEnumerable GetErrors(string propertyName)
       {
           return ErrorsContainer.GetErrors(propertyName);
       }

       /// <summary>
       /// Hidden from the grid; true while any property has messages, which here only a refused
       /// interpolation adds.
       /// </summary>
       [System.ComponentModel.Browsable(false)]
      public bool HasErrors
       {
           get
           {
               return ErrorsContainer.HasErrors;
           }
       }
       #endregion
    }
}
