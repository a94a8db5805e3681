/*
 * Computes an output size by scaling a source size with a positive factor, stored as the
 * serialized Percentage member and set to 1 when constructed. The Percentage setter reports
 * through the assigned ErrorContainer: it records a localized error and throws on a non-positive
 * value, and clears the error otherwise. ErrorContainer must therefore be set before Percentage is
 * assigned.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using System.Windows;
using Microsoft.Practices.Prism.ViewModel;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;
using TeachBench.Base.ViewModels;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.ImageProcessors.Core.Models
{
    /// <summary>
    /// MEF gives each import its own instance, found either by the ICalcSize type or by the
    /// contract name that matches CalculatorName.
    /// </summary>
    [Export(typeof (ICalcSize))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("Percentage", typeof (ICalcSize))]
    [DataContract(Namespace = "ImageProcessors.Core.Model")]
    class CalcPercentageSize : ICalcSize
    {
        public const string CalculatorName = "Percentage";

        [DataMember(Name = "Percentage")]
        private double _percentage = 1;

        [LocalizedDisplayName("ImageProcessors_ImageResizer_Calculator_Percentage_Title")]
        [LocalizedDescription("ImageProcessors_ImageResizer_Calculator_Percentage_Description")]
        [Editor(typeof(PercentageEditor), typeof(PercentageEditor))]
        public double Percentage
        {
            get { return _percentage; }
            set
            {
                if (value <= 0)
                {
                    var message = Localization.GetString("ImageProcessors_ValueMustBePositive");
                    ErrorContainer.SetErrors(() => Percentage, new[] { message });
                    // The throw comes before the assignment, so a rejected value leaves the
                    // previous factor in place.
                    throw new ArgumentOutOfRangeException(message);
                }
                ErrorContainer.ClearErrors(() => Percentage);

                _percentage = value;
            }
        }

        public override string ToString()
        {
            return string.Empty;
        }

        [Browsable(false)]
        public string Name
        {
            get { return CalculatorName; }
        }

        [Browsable(false)]
        public Size HintSize { get; set; }

        public ErrorsContainer<string> ErrorContainer { private get; set; }

        public Size CalculateSize(Size source)
        {
            // Each dimension is floored at 1. For example, a 640x480 source at 0.5 gives 320x240,
            // while at 0.001 it gives 0.64 and 0.48, and both are raised to 1.
            return new Size(Math.Max(source.Width*Percentage, 1), Math.Max(source.Height*Percentage, 1));
        }
    }
}
