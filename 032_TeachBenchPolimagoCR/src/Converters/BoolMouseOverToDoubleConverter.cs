using System;
using System.Globalization;
using System.Windows.Data;

namespace TeachBench.PolimagoCR.Converters
{
    /// <summary>
    /// Maps a mouse-over flag to an opacity: true gives full opacity 1.0, false dims to 0.4.
    /// </summary>
    internal class BoolMouseOverToDoubleConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null source or an unusable target type yields 0.0, which renders the element fully
            // transparent rather than dimmed.
            if (value == null) return 0.0;

	        if (targetType == null) return 0.0;

	        if (targetType == typeof(object) || targetType == typeof(double))
            {
                // The cast assumes the bound value is a bool; any other non-null type throws here.
                return (bool) value? 1.0 : 0.4;
            }
	        return 0.0;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
