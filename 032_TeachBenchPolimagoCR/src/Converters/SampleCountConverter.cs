using System;
using System.Globalization;
using System.Windows.Data;
using Stemmer.Cvb.SampleDatabase;

namespace TeachBench.PolimagoCR.Converters
{
    /// <summary>
    /// Formats a sample count with singular or plural wording, e.g. 1 gives "1 sample", 0 or 5 give
    /// "0 samples" or "5 samples".
    /// </summary>
    public class SampleCountConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null returns null, while a non-int value or an unsupported target type returns
            // Binding.DoNothing and leaves the target unchanged.
            if (value == null) return null;

	        if (targetType == null) return null;

	        if (targetType == typeof(object) || targetType == typeof(string))
            {
                if (value is int)
                {
                    int val = (int)value;
                    return string.Format("{0} {1}", val, (val == 1) ? "sample" : "samples");
                }
            }

            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion
    }
}
