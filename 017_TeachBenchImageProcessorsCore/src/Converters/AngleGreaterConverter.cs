/*
 * Returns true only when the bound value is strictly greater than 180, so 180.5 gives true and 180
 * gives false. Values that are not IConvertible count as 0, and ConvertBack throws, so the
 * converter works one way only.
 */
using System;
using System.Windows.Data;

namespace TeachBench.ImageProcessors.Core.Converters
{
    public class AngleGreaterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double angle = 0;
            if (value is IConvertible)
            {
                angle = ((IConvertible)value).ToDouble(null);
            }

            if (angle > 180)
            {
                return true;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
