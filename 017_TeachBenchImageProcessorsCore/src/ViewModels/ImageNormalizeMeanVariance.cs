/*
 * Normalizes an image to a target mean and variance, as a histogram step fed by a parent
 * processor. The two targets start at 128 and 64 and are serialized as fields. On set they are
 * checked against the value range of the parent's first plane data type. Violations are stored in
 * a Prism ErrorsContainer, reported through INotifyDataErrorInfo, and refused by throwing. Process
 * passes both targets to CVB NormalizeMeanVariance, the output format is the parent's unchanged,
 * and input is accepted only when every plane shares one data type.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.ImageProcessors.Core.ViewModels
{
    /// <summary>
    /// Exported under the general processor contract and the ProcessorName contract. NonShared
    /// gives each import a separate instance.
    /// </summary>
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export(ProcessorName, typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]

    [DataContract(Namespace = "ImageProcessors.Core")]
    public class ImageNormalizeMeanVariance : CorePreviewableProcessor<ImageNormalizeMeanVariance, Image, ImageFormat>, INotifyDataErrorInfo
    {
        #region IProcessor Members

        public override bool HasSettings => true;

        public override string Description => Localization.GetString("ImageProcessors_ImageNormalizeMeanVariance_Description");
        public override string Group => "Histogram";
        public override string ID => ProcessorName;
        public override string Name => Localization.GetString("ImageProcessors_ImageNormalizeMeanVariance_Name");

        /// <summary>
        /// Two localized "title: value" lines showing the current mean and variance targets.
        /// </summary>
        public override string SettingsDescription => 
            string.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageNormalizeMeanVariance_MeanNormalizationValue_Title"), MeanNormalization) +
            string.Format("{0}: {1}", Localization.GetString("ImageProcessors_ImageNormalizeMeanVariance_VarianceNormalizationValue_Title"), VarianceNormalization);

        public override ImageFormat GetOutputFormat()
        {
            // Without a parent there is no format to pass on, so null is returned instead of
            // dereferencing.
            if(ParentProcessor == null)
                return null;

            return ParentProcessor.GetOutputFormat();
        }

        /// <summary>
        /// Check if input is valid for this processor.
        /// </summary>
        public override bool IsAcceptableInput(ImageFormat check)
        {
            // image may be in ImageFormat.None between parameter changes!
            if (check.Equals(ImageFormat.None) || check.Planes.Length == 0)
                return false;

            // Every plane must match the first plane's data type. Three planes of one type pass,
            // while a single plane of a different type makes the input unacceptable.
            var refDt = check.Planes[0];
            return check.Planes.All(dt => dt == refDt);
        }

        #endregion IProcessor Members

        #region IProcessor<Image,ImageFormat> Members

        /// <summary>
        /// Process the image and apply the filter. The image input is not modified.
        /// </summary>            
        public override Image Process(Image image)
        {
            // Uses the current targets, hands the input image to CVB and returns its result.
            return Stemmer.Cvb.Process.NormalizeMeanVariance(image, MeanNormalization, VarianceNormalization);
        }
        #endregion IProcessor<Image,ImageFormat> Members
               
        #region Constants --------------------------------------------------------------------------

        /// <summary>
        /// This string is the processor ID and the named export contract. It differs from the class
        /// name, so lookups by ID must use this string.
        /// </summary>
        public const string ProcessorName = "ImageNormalizationMeanVariance";
        #endregion Constants

        /// <summary>
        /// The defaults are written straight to the fields, bypassing the range checks. The setters
        /// read ParentDataType and so depend on a parent.
        /// </summary>
        public ImageNormalizeMeanVariance()
            : base()
        {
            _meanNormalization = 128.0;
            _varianceNormalization = 64.0;
        }

        #region Static Constructor -----------------------------------------------------------------

        static ImageNormalizeMeanVariance()
        {
            _smallIcon = Properties.Resources.NormalizeMeanVariance_16x16.ToBitmapSource();
            _largeIcon = Properties.Resources.NormalizeMeanVariance_32x32.ToBitmapSource();

        }
        #endregion Static Constructor

        #region Fields -------------------------------------------------------------------------- 
        /// <summary>
        /// Serialized as fields, so loaded values are not range-checked.
        /// </summary>
        [DataMember(Name = "Mean", IsRequired = true)]
        private double _meanNormalization;
        [DataMember(Name = "Variance", IsRequired = true)]
        private double _varianceNormalization;

        /// <summary>
        /// Created lazily by the ErrorsContainer property below.
        /// </summary>
        private ErrorsContainer<string> _errors;
        #endregion

        #region Properties -------------------------------------------------------------------------

        /// <summary>
        /// Returns the data type of the parent's first output plane, which IsAcceptableInput
        /// requires all planes to share. It dereferences ParentProcessor, so a parent must be
        /// attached.
        /// </summary>
        private Stemmer.Cvb.DataType ParentDataType
        {
            get
            {
                return ParentProcessor.GetOutputFormat().Planes.FirstOrDefault();
            }
        }

        /// <summary>
        /// Normalization of mean.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageNormalizeMeanVariance_MeanNormalizationValue_Title")]
        [LocalizedDescription("ImageProcessors_ImageNormalizeMeanVariance_MeanNormalizationValue_Description")]
        [PropertyOrder(1)]
        public double MeanNormalization
        {
            get
            {
                return _meanNormalization;
            }
            set
            {
                // The value must lie within MinVal and MaxVal of that data type, bounds included.
                // Each failure records a localized error and throws, leaving the stored value
                // unchanged.
                if(value < ParentDataType.MinVal)
                {
                    string error = Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorsContainer.SetErrors(() => MeanNormalization, new[] { error });
                    throw new ArgumentException();
                }

                if (value > ParentDataType.MaxVal)
                {
                    string error = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), ParentDataType.MaxVal);
                    ErrorsContainer.SetErrors(() => MeanNormalization, new[] { error });
                    throw new ArgumentException();
                }

                // Errors are cleared only after both bounds pass.
                ErrorsContainer.ClearErrors(() => MeanNormalization);

                // PreviewImage is announced only if the value actually changed.
                if (SetProperty(ref _meanNormalization, value, nameof(MeanNormalization)))
                    OnPropertyChanged(() => PreviewImage);
            }
        }

        /// <summary>
        /// Normaliziation of variance.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageNormalizeMeanVariance_VarianceNormalizationValue_Title")]
        [LocalizedDescription("ImageProcessors_ImageNormalizeMeanVariance_VarianceNormalizationValue_Description")]
        [PropertyOrder(2)]
        public double VarianceNormalization
        {
            get
            {
                return _varianceNormalization;
            }
            set
            {
                // Applies the same inclusive range check as MeanNormalization, against the same
                // data type.
                if (value < ParentDataType.MinVal)
                {
                    string error = Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorsContainer.SetErrors(() => VarianceNormalization, new[] { error });
                    throw new ArgumentException();
                }

                if (value > ParentDataType.MaxVal)
                {
                    string error = string.Format(Localization.GetString("ImageProcessors_ValueMustBeSmaller"), ParentDataType.MaxVal);
                    ErrorsContainer.SetErrors(() => VarianceNormalization, new[] { error });
                    throw new ArgumentException();
                }
                ErrorsContainer.ClearErrors(() => VarianceNormalization);

                if (SetProperty(ref _varianceNormalization, value, nameof(VarianceNormalization)))
                    OnPropertyChanged(() => PreviewImage);
            }
        }
        #endregion Properties

        #region INotifyDataErrorInfo Members

        /// <summary>
        /// Created lazily. Its callback raises ErrorsChanged for the property whose errors changed.
        /// </summary>
        private ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                if (_errors == null)
                {
                    _errors = new ErrorsContainer<string>(
                        propertyName =>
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
        /// Returns the messages last recorded for that property by the setters.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return ErrorsContainer.GetErrors(propertyName);
        }

        [Browsable(false)]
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
