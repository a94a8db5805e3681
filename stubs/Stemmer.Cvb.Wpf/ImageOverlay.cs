// Stand-in for the imaging SDK's WPF image overlays: elements a display hosts in its Items, drawn in the
// image's pixel coordinates. The display tells each overlay the zoom it shows the image at, so that an
// overlay can keep its lines a constant width on the screen. A rectangle overlay is an area of interest
// the user can move and resize; a rectangle adorner draws the rectangle the mouse spans on a display.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Stemmer.Cvb.Wpf.Controls;

namespace Stemmer.Cvb.Wpf.Overlays
{
  /// <summary>How an overlay's coordinates relate to the image's pixels.</summary>
  public enum PixelCoordinateSystem { Relative, Display, PixelCenter, CenterAt1x1 }

  public abstract class ImageOverlay : ContentControl
  {
    public static readonly DependencyProperty PixelCoordinateSystemProperty = DependencyProperty.Register(
      "PixelCoordinateSystem", typeof(PixelCoordinateSystem), typeof(ImageOverlay), new FrameworkPropertyMetadata(PixelCoordinateSystem.Relative));

    protected static readonly DependencyPropertyKey ActualZoomFactorKey = DependencyProperty.RegisterReadOnly(
      "ActualZoomFactor", typeof(double), typeof(ImageOverlay), new PropertyMetadata(double.NaN, OnActualZoomFactorChanged));
    public static readonly DependencyProperty ActualZoomFactorProperty = ActualZoomFactorKey.DependencyProperty;

    private static readonly DependencyPropertyKey InverseActualZoomFactorKey = DependencyProperty.RegisterReadOnly(
      "InverseActualZoomFactor", typeof(double), typeof(ImageOverlay), new PropertyMetadata(1.0));
    public static readonly DependencyProperty InverseActualZoomFactorProperty = InverseActualZoomFactorKey.DependencyProperty;

    private DisplayCanvas _canvas;

    public PixelCoordinateSystem PixelCoordinateSystem
    {
      get => (PixelCoordinateSystem)GetValue(PixelCoordinateSystemProperty);
      set => SetValue(PixelCoordinateSystemProperty, value);
    }

    /// <summary>Screen pixels per image pixel.</summary>
    public double ActualZoomFactor => (double)GetValue(ActualZoomFactorProperty);

    /// <summary>Image pixels per screen pixel.</summary>
    public double InverseActualZoomFactor => (double)GetValue(InverseActualZoomFactorProperty);

    /// <summary>The canvas of the display that shows this overlay.</summary>
    public DisplayCanvas ParentDisplayCanvas => _canvas;

    internal void SetActualZoomFactor(double zoom)
    {
      if (!zoom.Equals(ActualZoomFactor))
        SetValue(ActualZoomFactorKey, zoom);
    }

    internal void SetParentCanvas(DisplayCanvas canvas)
    {
      var old = _canvas;
      _canvas = canvas;
      if (old != canvas)
        OnParentDisplayCanvasChanged(old, canvas);
    }

    protected virtual void OnParentDisplayCanvasChanged(DisplayCanvas oldCanvas, DisplayCanvas newCanvas)
    {
    }

    protected static void OnActualZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      double zoom = (double)e.NewValue;
      d.SetValue(InverseActualZoomFactorKey, zoom > 0 && !double.IsNaN(zoom) ? 1 / zoom : 1.0);
    }

    /// <summary>The image coordinates of a point of this overlay.</summary>
    public Point TranslatePointToImage(Point point, PixelCoordinateSystem system)
      => system == PixelCoordinateSystem.PixelCenter ? new Point(Math.Floor(point.X) + 0.5, Math.Floor(point.Y) + 0.5) : point;
  }

  /// <summary>An overlay over the whole image whose content may reach beyond the image.</summary>
  public class NonClippingImageOverlay : ImageOverlay
  {
    public NonClippingImageOverlay()
    {
      ClipToBounds = false;
    }
  }

  /// <summary>A rectangle in image pixels that the user can move (drag inside) and resize (drag its bottom right corner).</summary>
  public class RectangleOverlay : ImageOverlay
  {
    public static readonly DependencyProperty OverlayXProperty = RegisterPlacement("OverlayX");
    public static readonly DependencyProperty OverlayYProperty = RegisterPlacement("OverlayY");
    public static readonly DependencyProperty OverlayWidthProperty = RegisterPlacement("OverlayWidth");
    public static readonly DependencyProperty OverlayHeightProperty = RegisterPlacement("OverlayHeight");
    public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
      "Stroke", typeof(Brush), typeof(RectangleOverlay), new FrameworkPropertyMetadata(Brushes.Red, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
      "StrokeThickness", typeof(double), typeof(RectangleOverlay), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

    private Point _start;
    private double _x, _y, _w, _h;
    private bool _resizing;

    private static DependencyProperty RegisterPlacement(string name) => DependencyProperty.Register(name, typeof(double), typeof(RectangleOverlay),
      new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RectangleOverlay)d).Place()));

    public double OverlayX { get => (double)GetValue(OverlayXProperty); set => SetValue(OverlayXProperty, value); }
    public double OverlayY { get => (double)GetValue(OverlayYProperty); set => SetValue(OverlayYProperty, value); }
    public double OverlayWidth { get => (double)GetValue(OverlayWidthProperty); set => SetValue(OverlayWidthProperty, value); }
    public double OverlayHeight { get => (double)GetValue(OverlayHeightProperty); set => SetValue(OverlayHeightProperty, value); }
    public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
    public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
    public bool Movable { get; set; } = true;
    public bool Resizable { get; set; } = true;
    /// <summary>Whether a drag inside the frame (not only on its edge) moves it.</summary>
    public bool CanCenterDrag { get; set; } = true;

    /// <summary>The pixels the rectangle covers (inclusive).</summary>
    public Rect Selection => new Rect((int)Math.Round(OverlayX), (int)Math.Round(OverlayY),
      (int)Math.Round(OverlayX + OverlayWidth) - 1, (int)Math.Round(OverlayY + OverlayHeight) - 1);

    private void Place()
    {
      Canvas.SetLeft(this, OverlayX);
      Canvas.SetTop(this, OverlayY);
      Width = Math.Max(0, OverlayWidth);
      Height = Math.Max(0, OverlayHeight);
    }

    protected override void OnRender(DrawingContext dc)
    {
      double thickness = StrokeThickness * (double.IsNaN(InverseActualZoomFactor) ? 1 : InverseActualZoomFactor);
      dc.DrawRectangle(CanCenterDrag ? Brushes.Transparent : null, new Pen(Stroke, thickness), new System.Windows.Rect(0, 0, ActualWidth, ActualHeight));
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      var at = e.GetPosition(this);
      double grip = 4 * InverseActualZoomFactor;
      _resizing = Resizable && at.X >= ActualWidth - grip && at.Y >= ActualHeight - grip;
      if (!_resizing && !Movable)
        return;
      _start = e.GetPosition((IInputElement)VisualParent);
      _x = OverlayX; _y = OverlayY; _w = OverlayWidth; _h = OverlayHeight;
      CaptureMouse();
      e.Handled = true;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (!IsMouseCaptured)
        return;
      var now = e.GetPosition((IInputElement)VisualParent);
      double dx = Math.Round(now.X - _start.X), dy = Math.Round(now.Y - _start.Y);
      if (_resizing)
      {
        OverlayWidth = Math.Max(1, _w + dx);
        OverlayHeight = Math.Max(1, _h + dy);
      }
      else
      {
        OverlayX = _x + dx;
        OverlayY = _y + dy;
      }
    }

    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
    {
      if (IsMouseCaptured)
        ReleaseMouseCapture();
    }
  }

  /// <summary>An area (a parallelogram of origin and two corner vectors) drawn on the image.</summary>
  public class Area2DOverlay : ImageOverlay
  {
    public Area2D Area { get; set; }

    public Brush Stroke { get; set; } = Brushes.Red;

    protected override void OnRender(DrawingContext dc)
    {
      var a = Area;
      var o = new Point(a.P0.X, a.P0.Y);
      var p1 = new Point(a.P1.X, a.P1.Y);
      var p2 = new Point(a.P2.X, a.P2.Y);
      var p3 = new Point(p1.X + p2.X - o.X, p1.Y + p2.Y - o.Y);
      var pen = new Pen(Stroke, InverseActualZoomFactor);
      dc.DrawLine(pen, o, p1);
      dc.DrawLine(pen, p1, p3);
      dc.DrawLine(pen, p3, p2);
      dc.DrawLine(pen, p2, o);
    }
  }
}

namespace Stemmer.Cvb.Wpf.Adorners
{
  /// <summary>
  /// Draws the rectangle the mouse spans on a display: setting P0 (image pixels) starts it and takes the
  /// mouse, moving sets P1, releasing the button lets the mouse go (LostMouseCapture).
  /// </summary>
  public class RectangleAdorner : Adorner
  {
    private Point _p0, _p1;

    public RectangleAdorner(UIElement adornedElement) : base(adornedElement)
    {
      IsHitTestVisible = true;
    }

    private Display Display => AdornedElement as Display;

    public Point P0
    {
      get => _p0;
      set
      {
        _p0 = _p1 = value;
        CaptureMouse();
        InvalidateVisual();
      }
    }

    public Point P1
    {
      get => _p1;
      set { _p1 = value; InvalidateVisual(); }
    }

    private Point ToImage(MouseEventArgs e) => Display != null ? Display.TranslatePointToImage(e.GetPosition(Display)) : e.GetPosition(AdornedElement);

    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (IsMouseCaptured)
        P1 = ToImage(e);
    }

    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
    {
      if (IsMouseCaptured)
      {
        P1 = ToImage(e);
        ReleaseMouseCapture();
        InvalidateVisual();
      }
    }

    protected override void OnRender(DrawingContext dc)
    {
      if (!IsMouseCaptured)
        return;
      Point a = Display != null ? Display.TranslatePointFromImage(_p0) : _p0, b = Display != null ? Display.TranslatePointFromImage(_p1) : _p1;
      dc.DrawRectangle(null, new Pen(Brushes.Orange, 1) { DashStyle = DashStyles.Dash }, new System.Windows.Rect(a, b));
    }
  }
}
