// Stand-in for the imaging SDK's WPF display: the canvas its overlays lie on (scaled to the image, so its
// units are image pixels), the translation between display and image points, the event a display
// raises when it has taken new pixels, and removing the overlays of a type.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Stemmer.Cvb.Wpf.Overlays;

namespace Stemmer.Cvb.Wpf.Controls
{
  public partial class Display
  {
    public static readonly RoutedEvent ImageDataUpdatedEvent = EventManager.RegisterRoutedEvent(
      "ImageDataUpdated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Display));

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

    /// <summary>The element the overlays lie on.</summary>
    public DisplayCanvas OverlayCanvas
    {
      get
      {
        _ = Items;
        return _layer;
      }
    }

    /// <summary>Screen pixels per image pixel as the image is shown now (1 without an image).</summary>
    internal double Zoom
    {
      get
      {
        var image = Image;
        if (image == null || image.IsDisposed || ActualWidth <= 0)
          return 1;
        double zoom = double.IsNaN(_zoom) ? Math.Min(ActualWidth / image.Width, ActualHeight / image.Height) : _zoom;
        return zoom > 0 && !double.IsInfinity(zoom) ? zoom : 1;
      }
    }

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

  /// <summary>The canvas of a display's overlays: its units are the image's pixels.</summary>
  public class DisplayCanvas : Canvas
  {
    private double _shownZoom = double.NaN;

    internal DisplayCanvas(Display display)
    {
      Display = display;
    }

    public Display Display { get; }

    /// <summary>Screen pixels per image pixel.</summary>
    public double ActualZoomFactor => Display.Zoom;

    /// <summary>A point of the canvas is a point of the image.</summary>
    public Point TranslatePointToImage(Point canvasPoint) => canvasPoint;

    /// <summary>A point of the canvas in the given pixel coordinates (PixelCenter: the centre of the pixel it lies in).</summary>
    public Point TranslatePointToImage(Point canvasPoint, PixelCoordinateSystem system)
      => system == PixelCoordinateSystem.PixelCenter ? new Point(Math.Floor(canvasPoint.X) + 0.5, Math.Floor(canvasPoint.Y) + 0.5) : canvasPoint;

    /// <summary>A point of the image as the distance from the image's corner in screen pixels.</summary>
    public Point TranslatePointFromImage(Point imagePoint) => new Point(imagePoint.X * ActualZoomFactor, imagePoint.Y * ActualZoomFactor);

    /// <summary>The overlays drawn in screen sizes are drawn anew when the zoom changes.</summary>
    protected override Size ArrangeOverride(Size arrangeSize)
    {
      var size = base.ArrangeOverride(arrangeSize);
      double zoom = ActualZoomFactor;
      if (!zoom.Equals(_shownZoom))
      {
        _shownZoom = zoom;
        foreach (UIElement child in Children)
          child.InvalidateVisual();
      }
      return size;
    }

    /// <summary>Takes the mouse over the image (transparent), so that clicks on the image reach the canvas.</summary>
    protected override void OnRender(DrawingContext dc)
    {
      var image = Display.Image;
      if (image != null && !image.IsDisposed)
        dc.DrawRectangle(Brushes.Transparent, null, new System.Windows.Rect(0, 0, image.Width, image.Height));
    }
  }

  public static class DisplayItemsExtensions
  {
    /// <summary>Removes every item of the type T.</summary>
    public static void RemoveAll<T>(this ObservableCollection<object> items)
    {
      foreach (var item in items.OfType<T>().Cast<object>().ToList())
        items.Remove(item);
    }
  }
}
