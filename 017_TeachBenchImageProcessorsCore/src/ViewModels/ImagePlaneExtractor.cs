namespace TeachBench.ImageProcessors.Core.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Runtime.Serialization;
    using TeachBench.Base;
    using TeachBench.Base.Attributes;
    using TeachBench.Base.ViewModels;
    using Microsoft.Practices.Prism.ViewModel;
    using Stemmer.Cvb;
    using Stemmer.Cvb.Wpf;
    using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

    using TeachBench.ImageProcessors.Core.Properties;
    using System.Windows;

    /// <summary>
    /// Processor that will extract a selected image plane.
    /// </summary>
    [DataContract( Namespace = "ImageProcessors.Core")]
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export(ProcessorName, typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ImagePlaneExtractor : CorePreviewableProcessor<ImagePlaneExtractor, Image, ImageFormat>, INotifyDataErrorInfo
    {
        /// <summary>
        /// The name of the processor.
        /// </summary>
        public const string ProcessorName = "ImagePlaneExtractor";

        /// <summary>
        /// The icons are shared by all instances, so they are built once per type.
        /// </summary>
        static ImagePlaneExtractor()
        {
            _smallIcon = Resources.ExtractPlane_16x16.ToBitmapSource();
            _largeIcon = Resources.ExtractPlane_32x32.ToBitmapSource();
        }

        /// <summary>
        /// Index 0 passes validation even without a parent, because InputImagePlanes then reports
        /// 1.
        /// </summary>
        public ImagePlaneExtractor()
            : base()
        {
            SelectedIndex = 0;
        }

        /// <summary>
        /// Gets whether this processor has any settings.
        /// </summary>
        public override bool HasSettings { get { return true; } }

        /// <summary>
        /// Gets a description for this processor.
        /// </summary>
        public override string Description { get { return TeachBench.Base.Localization.GetString("ImageProcessors_ImagePlaneExtractor_Description"); } }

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
        public override string Name { get { return TeachBench.Base.Localization.GetString("ImageProcessors_ImagePlaneExtractor_Name"); } }

        /// <summary>
        /// Gets a customized string containing this processor's settings.
        /// </summary>
        public override string SettingsDescription
        {
            get
            {
                return string.Format("{0}: {1}", TeachBench.Base.Localization.GetString("ImageProcessors_ImagePlaneExtractor_SelectedIndex_Title"), SelectedIndex);
            }
        }

        /// <summary>
        /// Publishes the parent's plane count through a static field so the shared names list
        /// matches the current input.
        /// </summary>
        public override IProcessor<Image, ImageFormat> ParentProcessor
        {
            get
            {
                return base.ParentProcessor;
            }
            set
            {
                base.ParentProcessor = value;
                if (value != null)
                {
                    ImageFormat output = value.GetOutputFormat();
                    // The field is static and therefore shared, so the last extractor given a
                    // parent decides the list for every extractor.
                    ImagePlaneExtractorPlaneNames.ImagePlanes = output.Planes.Length;
                }
            }
        }

        /// <summary>
        /// The output is a single plane at the input size, taking the data type of the selected
        /// plane.
        /// </summary>
        public override ImageFormat GetOutputFormat()
        {
            if (ParentProcessor == null)
            {
                return ImageFormat.None;
            }

            ImageFormat output = ParentProcessor.GetOutputFormat();
            // An index left over from a parent with more planes gives None instead of an
            // out-of-range plane.
            if (SelectedIndex >= output.Planes.Length)
            {
                return ImageFormat.None;
            }

            return new ImageFormat( output.Size, new DataType[] { output.Planes[SelectedIndex] } );
        }

        /// <summary>
        /// A single-plane image is refused, since taking one plane from it would leave the image
        /// unchanged.
        /// </summary>
        public override bool IsAcceptableInput(ImageFormat check)
        {
            return !check.Equals( ImageFormat.None ) && check.Planes.Length >= 2;
        }

        public override Image Process( Image image )
        {
            // Checks the parent's format rather than the passed image, and needs a parent to be
            // set.
            if (ParentProcessor.GetOutputFormat().Planes.Length <= 1)
            {
                throw new ArgumentException(string.Format(TeachBench.Base.Localization.GetString("ImageProcessors_TooFewPlanes"), 1, "2 or more"));
            }

            // Creates a new one-plane image of the same size and copies the selected plane's
            // pixels into it.
            Image outputImage = new Image(image.Width, image.Height, 1, image.Planes[SelectedIndex].DataType);
            image.Planes[SelectedIndex].CopyTo( outputImage.Planes[0] );
            return outputImage;
        }

        [DataMember( Name = "SelectedIndex", IsRequired = true )]
        private int _selectedIndex;

        [LocalizedCategory( "ImageProcessors_Category_Settings" )]
        [LocalizedDisplayName( "ImageProcessors_ImagePlaneExtractor_SelectedIndex_Title" )]
        [LocalizedDescription( "ImageProcessors_ImagePlaneExtractor_SelectedIndex_Description" )]
        [PropertyOrder(1)]
        [ItemsSource(typeof(ImagePlaneExtractorPlaneNames))]
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                // Plane indices run below InputImagePlanes, so with 3 planes the values 0..2 pass.
                if (value < 0)
                {
                    string msg = TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorsContainer.SetErrors( () => SelectedIndex, new string[] { msg } );
                    throw new ArgumentOutOfRangeException( msg );
                }
                else if (value >= InputImagePlanes)
                {
                    // The highest plane index is formatted into the message as its first argument.
                    string msg = string.Format( TeachBench.Base.Localization.GetString("ImageProcessors_ValueMustBeSmaller"), InputImagePlanes - 1 );
                    ErrorsContainer.SetErrors( () => SelectedIndex, new string[] { msg } );
                    throw new ArgumentOutOfRangeException( msg );
                }

                ErrorsContainer.ClearErrors( () => SelectedIndex );
                if (SetProperty<int>( ref _selectedIndex, value, "SelectedIndex" ))
                {
                    OnPropertyChanged( () => PreviewImage );
                }
            }
        }

        /// <summary>
        /// Reports 1 when there is no parent, so only index 0 passes validation before a parent is
        /// set.
        /// </summary>
        [Browsable(false)]
        public int InputImagePlanes
        {
            get
            {
                if (ParentProcessor != null)
                {
                    return ParentProcessor.GetOutputFormat().Planes.Length;
                }
                else
                {
                    return 1;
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
            return ErrorsContainer.GetErrors( propertyName );
        }

        /// <summary>
        /// Created on first use; its callback raises ErrorsChanged so bound views re-query
        /// GetErrors.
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
                return ErrorsContainer.HasErrors;
            }
        }

        private ErrorsContainer<string> _errors;

        #endregion
    }
}
