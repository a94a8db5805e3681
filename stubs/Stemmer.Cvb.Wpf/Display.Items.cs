// Stand-in for the imaging SDK's WPF display: its items (overlays) shown over the image. They lie on a
// canvas in the image's pixel coordinates, which the display scales and moves with the image.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Stemmer.Cvb.Wpf.Controls
{
  [ContentProperty("Items")]
  public partial class Display
  {
    private ObservableCollection<object> _items;
    private DisplayCanvas _layer;

    /// <summary>The elements shown over the image, placed in its pixel coordinates (Canvas.Left/Top).</summary>
    public ObservableCollection<object> Items
    {
      get
      {
        if (_items == null)
        {
          _items = new ObservableCollection<object>();
          _layer = new DisplayCanvas(this);
          AddVisualChild(_layer);
          _items.CollectionChanged += Items_CollectionChanged;
        }
        return _items;
      }
    }

    private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      _layer.Children.Clear();
      foreach (var item in _items)
        if (item is UIElement element)
          _layer.Children.Add(element);
      InvalidateArrange();
    }

    protected override int VisualChildrenCount => base.VisualChildrenCount + (_layer == null ? 0 : 1);

    protected override Visual GetVisualChild(int index) => index < base.VisualChildrenCount ? base.GetVisualChild(index) : _layer;

    protected override Size MeasureOverride(Size constraint)
    {
      _layer?.Measure(constraint);
      return base.MeasureOverride(constraint);
    }

    protected override Size ArrangeOverride(Size arrangeBounds)
    {
      var size = base.ArrangeOverride(arrangeBounds);
      if (_layer == null)
        return size;
      _layer.Arrange(new System.Windows.Rect(arrangeBounds));
      var image = Image;
      if (image == null || image.IsDisposed)
        return size;
      double zoom = double.IsNaN(_zoom) ? System.Math.Min(arrangeBounds.Width / image.Width, arrangeBounds.Height / image.Height) : _zoom;
      _layer.RenderTransform = new MatrixTransform(zoom, 0, 0, zoom,
        (arrangeBounds.Width - image.Width * zoom) / 2, (arrangeBounds.Height - image.Height * zoom) / 2);
      return size;
    }
  }
}
