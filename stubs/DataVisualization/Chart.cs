// Stand-in for the WPF Toolkit's charting: a chart holds series of (independent, dependent) value pairs
// read from their items through the value paths, and draws them on shared axes (columns side by side
// per category, lines, dots).
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls.DataVisualization.Charting
{
  [ContentProperty("Series")]
  public class Chart : Control
  {
    public static readonly DependencyProperty TitleProperty =
      DependencyProperty.Register("Title", typeof(object), typeof(Chart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

    public Chart()
    {
      Series.CollectionChanged += (s, e) =>
      {
        foreach (var series in Series.Where(x => x.Owner != this))
        {
          series.Owner = this;
          AddLogicalChild(series);
        }
        InvalidateVisual();
      };
    }

    public object Title
    {
      get { return GetValue(TitleProperty); }
      set { SetValue(TitleProperty, value); }
    }

    public ObservableCollection<DataPointSeries> Series { get; } = new ObservableCollection<DataPointSeries>();

    protected override IEnumerator LogicalChildren => Series.GetEnumerator();

    protected override void OnRender(DrawingContext dc)
    {
      dc.DrawRectangle(Brushes.White, null, new Rect(RenderSize));
      var all = Series.Select(s => s.Points()).ToList();
      var points = all.SelectMany(p => p).ToList();
      if (points.Count == 0 || ActualWidth < 20 || ActualHeight < 20)
        return;
      // Columns stand on categories (their independent values in order); the other series on numbers.
      var categories = Series.OfType<ColumnSeries>().SelectMany(s => s.Points()).Select(p => p.Key).Distinct().ToList();
      double minX = 0, maxX = categories.Count, minY = Math.Min(0, points.Min(p => p.Value)), maxY = points.Max(p => p.Value);
      var numeric = Series.Where(s => !(s is ColumnSeries)).SelectMany(s => s.Points()).Select(p => ToDouble(p.Key)).Where(v => !double.IsNaN(v)).ToList();
      if (categories.Count == 0 && numeric.Count > 0)
      {
        minX = numeric.Min();
        maxX = numeric.Max();
        minY = points.Min(p => p.Value);
      }
      if (maxX <= minX) maxX = minX + 1;
      if (maxY <= minY) maxY = minY + 1;
      var area = new Rect(30, 10, ActualWidth - 40, ActualHeight - 30);
      Func<double, double> sx = x => area.Left + (x - minX) / (maxX - minX) * area.Width;
      Func<double, double> sy = y => area.Bottom - (y - minY) / (maxY - minY) * area.Height;
      var axis = new Pen(Brushes.Black, 1);
      dc.DrawLine(axis, area.BottomLeft, area.BottomRight);
      dc.DrawLine(axis, area.BottomLeft, area.TopLeft);
      var columns = Series.OfType<ColumnSeries>().ToList();
      for (int i = 0; i < Series.Count; i++)
      {
        var brush = Series[i].Background as Brush ?? Palette[i % Palette.Length];
        var pen = new Pen(brush, 1.5);
        var data = all[i];
        if (Series[i] is ColumnSeries)
        {
          double width = 1.0 / Math.Max(1, columns.Count);
          int slot = columns.IndexOf((ColumnSeries)Series[i]);
          foreach (var p in data)
          {
            double left = categories.IndexOf(p.Key) + slot * width;
            dc.DrawRectangle(brush, null, new Rect(new Point(sx(left), sy(p.Value)), new Point(sx(left + width), sy(0))));
          }
        }
        else
        {
          var xy = data.Select(p => new Point(sx(ToDouble(p.Key)), sy(p.Value))).Where(p => !double.IsNaN(p.X)).ToList();
          if (Series[i] is LineSeries)
            for (int k = 1; k < xy.Count; k++)
              dc.DrawLine(pen, xy[k - 1], xy[k]);
          else
            foreach (var p in xy)
              dc.DrawEllipse(brush, null, p, 2, 2);
        }
      }
    }

    private static readonly Brush[] Palette = { Brushes.SteelBlue, Brushes.IndianRed, Brushes.SeaGreen, Brushes.DarkOrange, Brushes.MediumPurple, Brushes.Gray };

    private static double ToDouble(object value)
    {
      try { return Convert.ToDouble(value, CultureInfo.InvariantCulture); }
      catch (Exception) { return double.NaN; }
    }
  }

  /// <summary>A series of data points read from ItemsSource.</summary>
  public abstract class DataPointSeries : FrameworkElement
  {
    public static readonly DependencyProperty ItemsSourceProperty =
      DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(DataPointSeries), new PropertyMetadata(null, OnItemsSourceChanged));
    public static readonly DependencyProperty TitleProperty =
      DependencyProperty.Register("Title", typeof(object), typeof(DataPointSeries), new PropertyMetadata(null));
    public static readonly DependencyProperty BackgroundProperty =
      DependencyProperty.Register("Background", typeof(Brush), typeof(DataPointSeries), new PropertyMetadata(null, (d, e) => ((DataPointSeries)d).Owner?.InvalidateVisual()));

    internal Chart Owner;

    public IEnumerable ItemsSource
    {
      get { return (IEnumerable)GetValue(ItemsSourceProperty); }
      set { SetValue(ItemsSourceProperty, value); }
    }

    public object Title
    {
      get { return GetValue(TitleProperty); }
      set { SetValue(TitleProperty, value); }
    }

    public Brush Background
    {
      get { return (Brush)GetValue(BackgroundProperty); }
      set { SetValue(BackgroundProperty, value); }
    }

    public string DependentValuePath { get; set; }
    public string IndependentValuePath { get; set; }

    private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var series = (DataPointSeries)d;
      if (e.OldValue is INotifyCollectionChanged oldItems)
        oldItems.CollectionChanged -= series.ItemsChanged;
      if (e.NewValue is INotifyCollectionChanged newItems)
        newItems.CollectionChanged += series.ItemsChanged;
      series.Owner?.InvalidateVisual();
    }

    private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Owner?.InvalidateVisual();

    /// <summary>The (independent, dependent) pairs of the items; items without a numeric dependent value are left out.</summary>
    internal List<KeyValuePair<object, double>> Points()
    {
      var result = new List<KeyValuePair<object, double>>();
      if (ItemsSource == null)
        return result;
      foreach (var item in ItemsSource)
      {
        double y;
        try { y = Convert.ToDouble(Read(item, DependentValuePath), CultureInfo.InvariantCulture); }
        catch (Exception) { continue; }
        result.Add(new KeyValuePair<object, double>(Read(item, IndependentValuePath), y));
      }
      return result;
    }

    private static object Read(object item, string path)
    {
      if (string.IsNullOrEmpty(path) || item == null)
        return item;
      foreach (var name in path.Split('.'))
        item = item?.GetType().GetProperty(name)?.GetValue(item);
      return item;
    }
  }

  public class ColumnSeries : DataPointSeries { }

  public class LineSeries : DataPointSeries { }

  public class ScatterSeries : DataPointSeries { }
}
