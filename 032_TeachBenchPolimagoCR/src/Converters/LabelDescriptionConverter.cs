using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Stemmer.Cvb.SampleDatabase;
using TeachBench.PolimagoCR.ViewModels;

namespace TeachBench.PolimagoCR.Converters
{
    /// <summary>
    /// Builds a label-type description from a MultiBinding: values[0] is the label type, values[1]
    /// the optional component count for vectors.
    /// </summary>
    public class LabelDescriptionConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty"/>.<see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding"/>.<see cref="F:System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Every failure path returns an empty string so the text target shows nothing instead
            // of a binding error.
            if (values == null || values.Length < 1) return string.Empty;

	        if (targetType == null) return string.Empty;

	        if (targetType == typeof(object) || targetType == typeof(string))
            {
                string retVal = string.Empty;
                // An unset binding arrives as DependencyProperty.UnsetValue, not SilLabelType, so
                // the type test leaves the result empty in that case.
                if (values[0] is SilLabelType)
                    switch ((SilLabelType)values[0])
                    {
                        case SilLabelType.Strings:
                            retVal += "Strings";
                            break;
                        case SilLabelType.Vectors:
                            retVal += "Vectors";
                            // The component count is appended only when a second value exists and
                            // is an int, e.g. Vectors with 12 gives "Vectors (12 components)".
                            if (values.Length > 1 && values[1] is int) retVal += string.Format(" ({0} components)", values[1]);
                            break;
                        default:
                            break;
                    }
                return retVal;
            }
	        return string.Empty;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
