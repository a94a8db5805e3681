// Stand-in for the imaging SDK's WPF measure line: a dimension line with the measured value.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Stemmer.Cvb.Wpf.Controls
{
  public class MeasureLine : Control
  {
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
      "Value", typeof(double), typeof(MeasureLine), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

    public double Value
    {
      get => (double)GetValue(ValueProperty);
      set => SetValue(ValueProperty, value);
    }

    private FormattedText Label() => new FormattedText(Value.ToString("0.##", CultureInfo.CurrentCulture), CultureInfo.CurrentCulture,
      FlowDirection.LeftToRight, new Typeface("Segoe UI"), 11, Foreground ?? Brushes.Black, 1.0);

    protected override Size MeasureOverride(Size constraint)
    {
      var label = Label();
      return new Size(label.Width + 8, label.Height + 6);
    }

    protected override void OnRender(DrawingContext dc)
    {
      var label = Label();
      var pen = new Pen(Foreground ?? Brushes.Black, 1);
      double y = ActualHeight - 2;
      dc.DrawLine(pen, new Point(1, y), new Point(ActualWidth - 1, y));
      dc.DrawLine(pen, new Point(1, y - 3), new Point(1, y));
      dc.DrawLine(pen, new Point(ActualWidth - 1, y - 3), new Point(ActualWidth - 1, y));
      dc.DrawText(label, new Point((ActualWidth - label.Width) / 2, 0));
    }
  }
}
