/*
 * Converts a colour image to a mono image using three per-channel weights that a user edits in a
 * property grid. Each weight setter checks the range (0, 1] only while an ErrorContainer has been
 * assigned, recording the error for the grid and throwing so the stored value stays unchanged. The
 * weights are serialized through their backing fields, so deserialized values bypass these setter
 * checks. Convert hands the current weights to ConvertColorSpace.ToMono, so whatever the weights
 * are at call time decides the result.
 */
using Microsoft.Practices.Prism.ViewModel;
using Stemmer.Cvb;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;
using TeachBench.Base.ViewModels;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.ImageProcessors.Core.Models
{
    /// <summary>
    /// Exported both under the interface type and under the "UserDefined" contract; NonShared gives
    /// each import its own instance, so weights edited in one place do not leak into another.
    /// </summary>
    [Export(typeof(IImageRGBToMonoProcessor))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("UserDefined", typeof(IImageRGBToMonoProcessor))]
    [DataContract(Namespace = "ImageProcessors.Core.Model")]
    internal class ImageRGBToMonoUser : SerializableNotificationObject, IImageRGBToMonoProcessor
    {
        public const string ProcessorName = "UserDefined";

        /// <summary>
        /// Persisted directly from the field, so a loaded value is not range-checked by the setter
        /// below.
        /// </summary>
        [DataMember(Name = "RedComponent", IsRequired = true)]
        private double _redComponent;
        [LocalizedDisplayName("ImageProcessors_ImageRGBToMono_RedComponent_Title")]
        [LocalizedDescription("ImageProcessors_ImageRGBToMono_RedComponent_Description")]
        [Editor(typeof(DoubleDecimalEditor), typeof(DoubleDecimalEditor))]
        [PropertyOrder(1)]
        public double RedComponent
        {
            get { return _redComponent; }
            set
            {
                // With no container assigned, any value, including zero or negatives, is stored
                // without checks.
                if (ErrorContainer != null)
                {
                    // Zero counts as invalid: 0.0 fails here, 1.0 passes both tests, 1.0001 fails
                    // the next test.
                    if (value <= 0)
                    {
                        var errorMessage = Localization.GetString("ImageProcessors_ValueMustBePositive");
                        ErrorContainer.SetErrors(() => RedComponent, new[] { errorMessage });
                        // Throwing after SetErrors means the grid shows the message and the
                        // backing field keeps its previous value.
                        throw new ArgumentOutOfRangeException(errorMessage);
                    }
                    else if (value > 1)
                    {
                        var errorMessage = Localization.GetString("ImageProcessors_ValueMustBeSmaller");
                        ErrorContainer.SetErrors(() => RedComponent, new[] { errorMessage });
                        throw new ArgumentOutOfRangeException(errorMessage);
                    }
                    else
                    {
                        // A valid value clears any message left by an earlier rejected entry.
                        ErrorContainer.ClearErrors(() => RedComponent);
                    }
                }
                // OnPropertyChanged is raised only when SetProperty reports true.
                if (SetProperty(ref _redComponent, value))
                    OnPropertyChanged(() => RedComponent);
            }
        }

        [DataMember(Name = "GreenComponent", IsRequired = true)]
        private double _greenComponent;
        [LocalizedDisplayName("ImageProcessors_ImageRGBToMono_GreenComponent_Title")]
        [LocalizedDescription("ImageProcessors_ImageRGBToMono_GreenComponent_Description")]
        [Editor(typeof(DoubleDecimalEditor), typeof(DoubleDecimalEditor))]
        [PropertyOrder(2)]
        public double GreenComponent
        {
            get { return _greenComponent; }
            set
            {
                if (ErrorContainer != null)
                {
                    // Same (0, 1] rule as RedComponent, e.g. 0.5 is accepted and -0.1 is rejected.
                    if (value <= 0)
                    {
                        var errorMessage = Localization.GetString("ImageProcessors_ValueMustBePositive");
                        ErrorContainer.SetErrors(() => GreenComponent, new[] { errorMessage });
                        throw new ArgumentOutOfRangeException(errorMessage);
                    }
                    else if (value > 1)
                    {
                        var errorMessage = Localization.GetString("ImageProcessors_ValueMustBeSmaller");
                        ErrorContainer.SetErrors(() => GreenComponent, new[] { errorMessage });
                        throw new ArgumentOutOfRangeException(errorMessage);
                    }
                    else
                    {
                        ErrorContainer.ClearErrors(() => GreenComponent);
                    }
                }
                if (SetProperty(ref _greenComponent, value))
                    OnPropertyChanged(() => GreenComponent);
            }
        }

        [DataMember(Name = "BlueComponent", IsRequired = true)]
        private double _blueComponent;
        [LocalizedDisplayName("ImageProcessors_ImageRGBToMono_BlueComponent_Title")]
        [LocalizedDescription("ImageProcessors_ImageRGBToMono_BlueComponent_Description")]
        [Editor(typeof(DoubleDecimalEditor), typeof(DoubleDecimalEditor))]
        [PropertyOrder(3)]
        public double BlueComponent
        {
            get { return _blueComponent; }
            set
            {
                if (ErrorContainer != null)
                {
                    // Same (0, 1] rule as the other two channels.
                    if (value <= 0)
                    {
                        var errorMessage = Localization.GetString("ImageProcessors_ValueMustBePositive");
                        ErrorContainer.SetErrors(() => BlueComponent, new[] { errorMessage });
                        throw new ArgumentOutOfRangeException(errorMessage);
                    }
                    else if (value > 1)
                    {
                        var errorMessage = Localization.GetString("ImageProcessors_ValueMustBeSmaller");
                        ErrorContainer.SetErrors(() => BlueComponent, new[] { errorMessage });
                        throw new ArgumentOutOfRangeException(errorMessage);
                    }
                    else
                    {
                        ErrorContainer.ClearErrors(() => BlueComponent);
                    }
                }
                if (SetProperty(ref _blueComponent, value))
                    OnPropertyChanged(() => BlueComponent);
            }
        }

        #region IImageRGBToMonoProcessor
        /// <summary>
        /// Hidden from the property grid; the processor reports a licence unconditionally.
        /// </summary>
        [Browsable(false)]
        public bool HasLicense => true;

        [Browsable(false)]
        public string Name => ProcessorName;

        public Image Convert(Image image)
        {
            // The three weights are passed in red, green, blue order to match the ToMono
            // parameters.
            return ConvertColorSpace.ToMono(image, RedComponent, GreenComponent, BlueComponent);
        }
        #endregion

        /// <summary>
        /// Only the class reads the container, and only in the setters; assigning it turns
        /// validation on.
        /// </summary>
        public ErrorsContainer<string> ErrorContainer { private get; set; }

        public override string ToString()
        {
            // Returns an empty string regardless of the weights.
            return string.Empty;
        }
    }
}
