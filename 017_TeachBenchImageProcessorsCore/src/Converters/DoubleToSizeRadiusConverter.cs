/*
 * Combines two bound numbers into a Size, the first as width and the second as height, and splits
 * a Size back into those two values.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace TeachBench.ImageProcessors.Core.Converters
{
    public class DoubleToSizeRadiusConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double width = 0;
            double height = 0;

            // Inputs that are not IConvertible count as 0; a negative number makes the Size
            // constructor throw an ArgumentException.
            if (values[0] is IConvertible)
            {
                width = ((IConvertible)values[0]).ToDouble(null);
            }

            if (values[1] is IConvertible)
            {
                height = ((IConvertible)values[1]).ToDouble(null);
            }

            return new Size(width, height);
        }

        public object[] ConvertBack(object values, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Size s = (Size)values;

            return new object[] { s.Width, s.Height};
        }
    }
}
