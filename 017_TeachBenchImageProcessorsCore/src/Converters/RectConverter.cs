/*
 * Builds a Rect at the origin from two bound numbers, width then height, and returns only its
 * width and height on the way back.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace TeachBench.ImageProcessors.Core.Converters
{
    public class RectConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double width = 0;
            double height = 0;

            if (values[0] is IConvertible)
            {
                width = ((IConvertible)values[0]).ToDouble(null);
            }

            if (values[1] is IConvertible)
            {
                height = ((IConvertible)values[1]).ToDouble(null);
            }

            // The position is always 0,0 and ConvertBack drops X and Y, so only the size
            // round-trips. A negative size makes the Rect constructor throw.
            return new Rect(0, 0, width, height);
        }

        public object[] ConvertBack(object values, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Rect rect = (Rect)values;

            return new object[] { rect.Width, rect.Height};
        }
    }
}
