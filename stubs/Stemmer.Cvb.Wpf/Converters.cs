// Stand-in for the imaging SDK's WPF assembly: a converter that computes an arithmetic expression of
// the bound value v, e.g. the parameter "v-19".
using System;
using System.Data;
using System.Globalization;
using System.Windows.Data;

namespace Stemmer.Cvb.Wpf.Converters
{
  public class MathConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      double v = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
      string expression = (parameter as string ?? "v").Replace("v", v.ToString("R", CultureInfo.InvariantCulture));
      double result = System.Convert.ToDouble(new DataTable().Compute(expression, null), CultureInfo.InvariantCulture);
      return System.Convert.ChangeType(result, targetType == typeof(object) ? typeof(double) : targetType, CultureInfo.InvariantCulture);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
