/*
 * Normalizes an image's grey values into a chosen range by passing a minimum and a maximum bound
 * to Stemmer.Cvb.Process.NormalizeMinMax, and exposes the two bounds as validated settings for a
 * WPF property grid. Each bound is checked against the value range of the first plane's data type
 * in the parent processor's output. Attaching a parent clamps the stored bounds into that range,
 * and detaching it resets them to no wider than 0 to 255. A rejected value is recorded in a lazily
 * created errors container, which raises ErrorsChanged so the bound editor can show it. An
 * accepted change that alters a bound also signals that the preview image must be redrawn.
 */
namespace TeachBench.ImageProcessors.Core.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using TeachBench.Base;
    using TeachBench.Base.Attributes;
    using TeachBench.Base.ViewModels;
    using Microsoft.Practices.Prism.ViewModel;
    using Stemmer.Cvb;
    using Stemmer.Cvb.Wpf;
    using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

    using TeachBench.ImageProcessors.Core.Properties;
    using System.Runtime.Serialization;

    /// <summary>
    /// Processor that will stretch the histogram of an image.
    /// </summary>
    [DataContract( Namespace = "ImageProcessors.Core")]
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export(ProcessorName, typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ImageNormalizeMinMax : CorePreviewableProcessor<ImageNormalizeMinMax, Image, ImageFormat>, INotifyDataErrorInfo
    {
        /// <summary>
        /// The name of the processor.
        /// </summary>
        public const string ProcessorName = "ImageNormalizationMinMax";

        /// <summary>
        /// Runs once for the type, turning the 16x16 and 32x32 resource bitmaps into bitmap sources
        /// before any instance exists.
        /// </summary>
        static ImageNormalizeMinMax()
        {
            _smallIcon = Resources.NormalizeMinMax_16x16.ToBitmapSource();
            _largeIcon = Resources.NormalizeMinMax_32x32.ToBitmapSource();
        }

        public ImageNormalizeMinMax()
            : base()
        {
            // Writing the fields directly avoids the property setters, whose range check reads the
            // parent's output format.
            _minimumNormalization = 0.0;
            _maximumNormalization = 255.0;
        }

        /// <summary>
        /// Gets whether this processor has any settings.
        /// </summary>
        public override bool HasSettings { get { return true; } }

        /// <summary>
        /// Gets a description for this processor.
        /// </summary>
        public override string Description { get { return TeachBench.Base.Localization.GetString("ImageProcessors_ImageNormalizeMinMax_Description"); } }

        /// <summary>
        /// Gets the name of the group that this processor belongs to.
        /// </summary>
        public override string Group { get { return "Histogram"; } }

        /// <summary>
        /// Gets a unique ID for this processor.
        /// </summary>
        public override string ID { get { return ProcessorName; } }

        /// <summary>
        /// Gets a human-readable name for the processor.
        /// </summary>
        public override string Name { get { return TeachBench.Base.Localization.GetString("ImageProcessors_ImageNormalizeMinMax_Name"); } }

        /// <summary>
        /// Gets a customized string containing this processor's settings.
        /// </summary>
        public override string SettingsDescription
        {
            get
            {
                // Produces two lines, the localized minimum title with its value, then a line
                // break and the localized maximum title with its value.
                return string.Format("{0}: {1}\r\n", TeachBench.Base.Localization.GetString("ImageProcessors_ImageNormalizeMinMax_MinimumNormalizationValue_Title"), MinimumNormalization) +
                    string.Format("{0}: {1}", TeachBench.Base.Localization.GetString("ImageProcessors_ImageNormalizeMinMax_MaximumNormalizationValue_Title"), MaximumNormalization);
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
                // The base value is stored first so that ParentDataType, which the bound setters
                // read during clamping, already reflects the new parent.
                base.ParentProcessor = value;
                if (value != null)
                {
                    ImageFormat output = value.GetOutputFormat();
                    // A parent whose format has no planes leaves both bounds untouched.
                    if (output.Planes.Length > 0)
                    {
                        DataType outputDt = output.Planes[0];
                        // Clamping goes through the setters, which pass because the target equals
                        // the plane's own limit. For example, a maximum of 255 against a plane
                        // whose MaxVal is 127 becomes 127.
                        if (MinimumNormalization < outputDt.MinVal)
                        {
                            MinimumNormalization = outputDt.MinVal;
                        }

                        if (MaximumNormalization > outputDt.MaxVal)
                        {
                            MaximumNormalization = outputDt.MaxVal;
                        }
                    }
                }
                else
                {
                    // With no parent, bounds are kept within 0 to 255, matching the constructor
                    // defaults. Bounds already inside that range stay as they are.
                    if (MinimumNormalization < 0.0)
                    {
                        // This assignment bypasses the setter, which would read
                        // ParentDataType from the parent that was just cleared.
                        SetProperty<double>( ref _minimumNormalization, 0.0, "MinimumNormalization" );
                    }
                    if (MaximumNormalization > 255.0)
                    {
                        SetProperty<double>( ref _maximumNormalization, 255.0, "MaximumNormalization" );
                    }
                }
            } 
        }

        public override bool IsAcceptableInput(ImageFormat check)
        {
            // Rejects an empty format or one without planes, so that Planes[0] below always
            // exists.
            if (check.Equals(ImageFormat.None) || check.Planes.Length == 0)
            {
                return false;
            }

            DataType refDt = check.Planes[0];
            // Accepts only formats where every plane has the same data type as the first plane. A
            // single-plane format always passes.
            return check.Planes.All(
                dt => { return dt == refDt; }
                );
        }

        public override ImageFormat GetOutputFormat()
        {
            if (ParentProcessor == null)
            {
                return null;
            }

            // Normalization keeps size and plane types, so the output format is the parent's.
            return ParentProcessor.GetOutputFormat();
        }

        public override Image Process( Image image )
        {
            // Each call uses the bounds as they are at that moment. Nothing is cached between
            // images.
            return Stemmer.Cvb.Process.NormalizeMinMax( image, MinimumNormalization, MaximumNormalization );
        }

        /// <summary>
        /// Requires an attached parent, because it calls through ParentProcessor without a null
        /// check.
        /// </summary>
        private DataType ParentDataType
        {
            get
            {
                // Only the first plane's type is read. IsAcceptableInput requires all planes to
                // share it.
                return ParentProcessor.GetOutputFormat().Planes.FirstOrDefault();
            }
        }

        /// <summary>
        /// Serialized under the name "Minimum" and required when reading. A stored value is written
        /// straight into the field without the range check.
        /// </summary>
        [DataMember( Name = "Minimum", IsRequired = true )]
        private double _minimumNormalization;

        [LocalizedCategory( "ImageProcessors_Category_Settings" )]
        [LocalizedDisplayName( "ImageProcessors_ImageNormalizeMinMax_MinimumNormalizationValue_Title" )]
        [LocalizedDescription( "ImageProcessors_ImageNormalizeMinMax_MinimumNormalizationValue_Description" )]
        [PropertyOrder(1)]
        public double MinimumNormalization
        {
            get
            {
                return _minimumNormalization;
            }
            // Example: for a plane range of 0 to 255, a value of 300 records the
            // "ValueMustBeSmaller" error and throws. The field keeps its old value.
            set
            {
                // The error is recorded before the throw so that GetErrors reports it while the
                // exception rejects the edit.
                if (value < ParentDataType.MinVal)
                {
                    string msg = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorsContainer.SetErrors( () => MinimumNormalization, new string[] { msg } );
                    throw new ArgumentOutOfRangeException( msg );
                }
                else if (value > ParentDataType.MaxVal)
                {
                    string msg = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBeSmaller");
                    ErrorsContainer.SetErrors(() => MinimumNormalization, new string[] { msg });
                    throw new ArgumentOutOfRangeException( msg );
                }

                // A valid value always clears an earlier error, even when it equals the stored
                // value.
                ErrorsContainer.ClearErrors( () => MinimumNormalization );
                // The preview refresh is raised only if SetProperty reports that the value
                // actually changed.
                if (SetProperty<double>( ref _minimumNormalization, value, "MinimumNormalization" ))
                {
                    OnPropertyChanged(() => PreviewImage);
                }
            }
        }

        /// <summary>
        /// Serialized under the name "Maximum" and required when reading. As with the minimum, it
        /// bypasses the setter's validation.
        /// </summary>
        [DataMember( Name = "Maximum", IsRequired = true )]
        private double _maximumNormalization;

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageNormalizeMinMax_MaximumNormalizationValue_Title")]
        [LocalizedDescription("ImageProcessors_ImageNormalizeMinMax_MaximumNormalizationValue_Description")]
        [PropertyOrder(2)]
        public double MaximumNormalization
        {
            get
            {
                return _maximumNormalization;
            }
            // Applies the same range check, error recording and preview refresh as
            // MinimumNormalization, against the same first-plane limits.
            set
            {
                if (value < ParentDataType.MinVal)
                {
                    string msg = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorsContainer.SetErrors( () => MaximumNormalization, new string[] { msg } );
                    throw new ArgumentOutOfRangeException( msg );
                }
                else if (value > ParentDataType.MaxVal)
                {
                    string msg = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBeSmaller");
                    ErrorsContainer.SetErrors(() => MaximumNormalization, new string[] { msg });
                    throw new ArgumentOutOfRangeException( msg );
                }

                // Clears only this property's error. An error on the minimum is kept.
                ErrorsContainer.ClearErrors( () => MaximumNormalization );
                if (SetProperty<double>( ref _maximumNormalization, value, "MaximumNormalization" ))
                {
                    OnPropertyChanged( () => PreviewImage );
                }
            }
        }

        #region IDataErrorInfo

        /// <summary>
        /// Used to notify WPF that the validation errors have changed.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Returns the existing errors for the provided property name.
        /// </summary>
        /// <param name="propertyName">The name of the property to retrieve the erros for.</param>
        /// <returns>An enumerable of the errors that already exist for the property.</returns>
        public IEnumerable GetErrors( string propertyName )
        {
            // Returns what the container holds for that property name, which is empty once a valid
            // value has been set.
            return ErrorsContainer.GetErrors( propertyName );
        }

        /// <summary>
        /// The container is created on first use. Its callback forwards every change for a property
        /// name to ErrorsChanged subscribers, if there are any.
        /// </summary>
        private ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                if (_errors == null)
                {
                    _errors = new ErrorsContainer<string>( (propertyName) =>
                        {
                            if (ErrorsChanged != null)
                            {
                                ErrorsChanged( this, new DataErrorsChangedEventArgs( propertyName ) );
                            }
                        } );
                }

                return _errors;
            }
        }

        /// <summary>
        /// Gets whether this view model has any errors.
        /// </summary>
        [Browsable(false)]
        public bool HasErrors
        {
            get
            {
                // Reflects the errors recorded by either bound setter until a valid value clears
                // them.
                return ErrorsContainer.HasErrors;
            }
        }

        private ErrorsContainer<string> _errors;

        #endregion
    }
}
