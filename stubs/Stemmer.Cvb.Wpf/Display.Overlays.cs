// Stand-in for the imaging SDK's WPF display: the overlays a display hosts. Its Items are drawn on the
// overlay canvas over the image, in the image's pixel coordinates (the canvas is scaled by the zoom and
// moved to the image's corner); they are logical children of the display.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Stemmer.Cvb.Wpf.Overlays;

namespace Stemmer.Cvb.Wpf.Controls
{
  /// <summary>The overlays of a display.</summary>
  public class OverlayCollection : ObservableCollection<UIElement>
  {
    /// <summary>Removes every overlay of the type T.</summary>
    public void RemoveAll<T>()
    {
      foreach (var item in this.OfType<T>().Cast<UIElement>().ToList())
        Remove(item);
    }
  }

  public partial class Display
  {
    public static readonly RoutedEvent ImageDataUpdatedEvent = EventManager.RegisterRoutedEvent(
      "ImageDataUpdated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Display));

    private OverlayCollection _items;
    private DisplayCanvas _canvas;

    /// <summary>Raised when the display has taken the pixels of a new or changed image.</summary>
    public event RoutedEventHandler ImageDataUpdated
    {
      add => AddHandler(ImageDataUpdatedEvent, value);
      remove => RemoveHandler(ImageDataUpdatedEvent, value);
    }

    private void OnImageDataUpdated()
    {
      RaiseEvent(new RoutedEventArgs(ImageDataUpdatedEvent, this));
      InvalidateArrange();
    }

    /// <summary>The overlays shown over the image.</summary>
    public OverlayCollection Items
    {
      get
      {
        if (_items == null)
        {
          _items = new OverlayCollection();
          _items.CollectionChanged += Items_CollectionChanged;
        }
        return _items;
      }
    }

    /// <summary>The element the overlays are drawn on.</summary>
    public DisplayCanvas OverlayCanvas
    {
      get
      {
        if (_canvas == null)
        {
          _canvas = new DisplayCanvas(this);
          AddVisualChild(_canvas);
        }
        return _canvas;
      }
    }

    private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.OldItems != null)
        foreach (UIElement item in e.OldItems)
        {
          OverlayCanvas.Remove(item);
          RemoveLogicalChild(item);
        }
      if (e.Action == NotifyCollectionChangedAction.Reset)
        foreach (var item in OverlayCanvas.Children.ToList())
        {
          OverlayCanvas.Remove(item);
          RemoveLogicalChild(item);
        }
      if (e.NewItems != null)
        foreach (UIElement item in e.NewItems)
        {
          AddLogicalChild(item);
          OverlayCanvas.Add(item);
        }
      InvalidateArrange();
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      if (e.Property == ActualZoomFactorProperty)
        InvalidateArrange();
    }

    protected override System.Collections.IEnumerator LogicalChildren => Items.GetEnumerator();

    protected override int VisualChildrenCount => 1;

    protected override Visual GetVisualChild(int index) => OverlayCanvas;

    protected override Size MeasureOverride(Size constraint)
    {
      OverlayCanvas.Measure(constraint);
      return base.MeasureOverride(constraint);
    }

    protected override Size ArrangeOverride(Size arrangeBounds)
    {
      OverlayCanvas.Arrange(new System.Windows.Rect(arrangeBounds));
      return arrangeBounds;
    }

    /// <summary>The zoom the image is shown at (1 before it is shown).</summary>
    internal double Zoom
    {
      get
      {
        var image = Image;
        if (image == null || ActualWidth <= 0)
          return 1;
        double zoom = double.IsNaN(_zoom) ? Math.Min(ActualWidth / image.Width, ActualHeight / image.Height) : _zoom;
        return zoom > 0 && !double.IsInfinity(zoom) ? zoom : 1;
      }
    }

    internal Point ImageOrigin => Origin(Zoom);

    /// <summary>The image coordinates of a point of the display.</summary>
    public Point TranslatePointToImage(Point displayPoint)
    {
      double zoom = Zoom;
      var origin = Origin(zoom);
      return new Point((displayPoint.X - origin.X) / zoom, (displayPoint.Y - origin.Y) / zoom);
    }

    /// <summary>The display coordinates of a point of the image.</summary>
    public Point TranslatePointFromImage(Point imagePoint)
    {
      double zoom = Zoom;
      var origin = Origin(zoom);
      return new Point(imagePoint.X * zoom + origin.X, imagePoint.Y * zoom + origin.Y);
    }
  }

  /// <summary>
  /// Hosts a display's overlays: each is placed at its Canvas.Left/Top (image pixels) with its own size;
  /// overlays over the whole image (NonClippingImageOverlay) get the image's size.
  /// </summary>
  public class DisplayCanvas : FrameworkElement
  {
    private readonly Display _display;
    private readonly VisualCollection _children;

    internal DisplayCanvas(Display display)
    {
      _display = display;
      _children = new VisualCollection(this);
      Background = Brushes.Transparent;
    }

    /// <summary>Transparent, so that the canvas takes the mouse over the image.</summary>
    public Brush Background { get; set; }

    internal void Add(UIElement item)
    {
      _children.Add(item);
      if (item is ImageOverlay overlay)
        overlay.SetParentCanvas(this);
      InvalidateArrange();
    }

    internal void Remove(UIElement item)
    {
      _children.Remove(item);
      if (item is ImageOverlay overlay)
        overlay.SetParentCanvas(null);
    }

    internal System.Collections.Generic.IEnumerable<UIElement> Children => _children.OfType<UIElement>();

    /// <summary>The display this canvas belongs to.</summary>
    public Display Display => _display;

    /// <summary>Screen pixels per image pixel.</summary>
    public double ActualZoomFactor => _display.Zoom;

    /// <summary>A point in image pixels as the distance from the image's corner in screen pixels.</summary>
    public Point TranslatePointFromImage(Point imagePoint) => new Point(imagePoint.X * ActualZoomFactor, imagePoint.Y * ActualZoomFactor);

    public Point TranslatePointToImage(Point canvasPoint) => _display.TranslatePointToImage(canvasPoint);

    protected override int VisualChildrenCount => _children.Count;

    protected override Visual GetVisualChild(int index) => _children[index];

    protected override Size MeasureOverride(Size availableSize)
    {
      foreach (UIElement child in _children)
        child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
      return new Size();
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
      double zoom = _display.Zoom;
      var origin = _display.ImageOrigin;
      var image = _display.Image;
      foreach (UIElement child in _children)
      {
        if (child is ImageOverlay overlay)
          overlay.SetActualZoomFactor(zoom);
        double x = System.Windows.Controls.Canvas.GetLeft(child), y = System.Windows.Controls.Canvas.GetTop(child);
        var size = child.DesiredSize;
        if (child is NonClippingImageOverlay && image != null)
          size = new Size(image.Width, image.Height);
        child.Arrange(new System.Windows.Rect(double.IsNaN(x) ? 0 : x, double.IsNaN(y) ? 0 : y, size.Width, size.Height));
      }
      RenderTransform = new MatrixTransform(zoom, 0, 0, zoom, origin.X, origin.Y);
      return finalSize;
    }

    protected override void OnRender(DrawingContext dc)
    {
      var image = _display.Image;
      if (image != null)
        dc.DrawRectangle(Background, null, new System.Windows.Rect(0, 0, image.Width, image.Height));
    }
  }

}

namespace Stemmer.Cvb.Wpf
{
  public static class PointExtensions
  {
    /// <summary>The distance of the point from (0, 0).</summary>
    public static double Length(this Point p) => Math.Sqrt(p.X * p.X + p.Y * p.Y);
  }
}
