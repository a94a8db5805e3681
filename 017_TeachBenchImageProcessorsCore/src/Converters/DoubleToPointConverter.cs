/*
 * Combines two bound numbers into a Point, the first as X and the second as Y, and splits a Point
 * back into those two coordinates.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace TeachBench.ImageProcessors.Core.Converters
{
    public class DoubleToPointConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double width = 0;
            double height = 0;

            // Any value that is not IConvertible, such as null or DependencyProperty.UnsetValue,
            // falls back to 0.
            if (values[0] is IConvertible)
            {
                width = ((IConvertible)values[0]).ToDouble(null);
            }

            if (values[1] is IConvertible)
            {
                height = ((IConvertible)values[1]).ToDouble(null);
            }

            return new Point(width, height);
        }

        public object[] ConvertBack(object values, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Point p = (Point)values;
            return new object[] { p.X, p.Y };
        }
    }
}
