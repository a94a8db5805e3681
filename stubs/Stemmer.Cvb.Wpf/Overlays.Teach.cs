// Stand-in for the imaging SDK's WPF overlays that the teach modules place on displays: the pixels a
// rectangle overlay covers, labels at a point of the image, a draggable crosshair, the frame of the whole
// image, an area the user drew, and the adorner that shows the rectangle the mouse spans. A display's
// overlay canvas is scaled to the image, so an overlay's units are image pixels; what is sized in screen
// pixels (lines, labels other than in Image coordinates) is drawn at the canvas's inverse zoom.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Stemmer.Cvb.Wpf.Controls;

namespace Stemmer.Cvb.Wpf.Overlays
{
  /// <summary>How points relate to the image's pixels.</summary>
  public enum PixelCoordinateSystem { Relative, Display, PixelCenter, CenterAt1x1 }

  public abstract partial class OverlayBase
  {
    /// <summary>Image pixels per screen pixel on the canvas the overlay lies on (1 elsewhere).</summary>
    protected double ScreenPixel => VisualParent is DisplayCanvas canvas ? 1 / canvas.ActualZoomFactor : 1;
  }

  public partial class RectangleOverlay
  {
    /// <summary>The pixels the rectangle covers (inclusive).</summary>
    public Rect Selection => new Rect((int)Math.Round(OverlayX), (int)Math.Round(OverlayY),
      (int)Math.Round(OverlayX + OverlayWidth) - 1, (int)Math.Round(OverlayY + OverlayHeight) - 1);
  }

  /// <summary>A text on a background at a point of the image.</summary>
  public class LabelOverlay : OverlayBase
  {
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
      "Text", typeof(string), typeof(LabelOverlay), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty CoordinatesProperty = DependencyProperty.Register(
      "Coordinates", typeof(CoordinateMode), typeof(LabelOverlay), new FrameworkPropertyMetadata(CoordinateMode.Image, FrameworkPropertyMetadataOptions.AffectsRender));

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public CoordinateMode Coordinates { get => (CoordinateMode)GetValue(CoordinatesProperty); set => SetValue(CoordinatesProperty, value); }

    protected override void OnRender(DrawingContext dc)
    {
      double scale = Coordinates == CoordinateMode.Image ? 1 : ScreenPixel;
      var label = new FormattedText(Text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
        new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Foreground ?? Brushes.Black, 1.0);
      dc.PushTransform(new ScaleTransform(scale, scale));
      dc.DrawRectangle(Background ?? Brushes.Transparent, null, new System.Windows.Rect(0, 0, label.Width + 4, label.Height + 2));
      dc.DrawText(label, new Point(2, 1));
      dc.Pop();
    }
  }

  /// <summary>A cross at a point of the image that the user can drag; Left and Top are its position.</summary>
  public class CrosshairOverlay : OverlayBase
  {
    public double Left => OverlayX;
    public double Top => OverlayY;

    protected override void OnRender(DrawingContext dc)
    {
      double arm = 6 * ScreenPixel;
      var pen = new Pen(Stroke, StrokeThickness * ScreenPixel);
      dc.DrawRectangle(Brushes.Transparent, null, new System.Windows.Rect(-arm, -arm, 2 * arm, 2 * arm));
      dc.DrawLine(pen, new Point(-arm, 0), new Point(arm, 0));
      dc.DrawLine(pen, new Point(0, -arm), new Point(0, arm));
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);
      CaptureMouse();
      e.Handled = true;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (!IsMouseCaptured)
        return;
      var at = e.GetPosition(VisualParent as IInputElement ?? this);
      OverlayX = Math.Round(at.X);
      OverlayY = Math.Round(at.Y);
    }

    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
    {
      if (IsMouseCaptured)
        ReleaseMouseCapture();
      base.OnMouseLeftButtonUp(e);
    }
  }

  /// <summary>A frame around the whole image of the display.</summary>
  public class ExtentIndicator : OverlayBase
  {
    public ExtentIndicator()
    {
      IsHitTestVisible = false;
      Stroke = Brushes.Orange;
    }

    protected override void OnRender(DrawingContext dc)
    {
      var image = (VisualParent as DisplayCanvas)?.Display.Image;
      if (image == null || image.IsDisposed)
        return;
      var pen = new Pen(Stroke, StrokeThickness * ScreenPixel) { DashStyle = DashStyles.Dash };
      dc.DrawRectangle(null, pen, new System.Windows.Rect(0, 0, image.Width, image.Height));
    }
  }

  /// <summary>An area of the image (origin P0 and corners P1 and P2) the user drew; clicks inside reach it.</summary>
  public class Area2DOverlay : OverlayBase
  {
    public Area2DOverlay(Point p0, Point p1, Point p2)
    {
      Selection = new Area2D(p0.ToPointD(), p1.ToPointD(), p2.ToPointD());
    }

    /// <summary>The area in image pixels.</summary>
    public Area2D Selection { get; }

    protected override void OnRender(DrawingContext dc)
    {
      var a = Selection;
      var figure = new PathFigure { StartPoint = new Point(a.P0.X, a.P0.Y), IsClosed = true };
      figure.Segments.Add(new PolyLineSegment(new[] { new Point(a.P1.X, a.P1.Y), new Point(a.P3.X, a.P3.Y), new Point(a.P2.X, a.P2.Y) }, true));
      dc.DrawGeometry(Brushes.Transparent, new Pen(Stroke, StrokeThickness * ScreenPixel), new PathGeometry(new[] { figure }));
    }
  }
}

namespace Stemmer.Cvb.Wpf.Adorners
{
  /// <summary>
  /// Shows the rectangle the mouse spans on a display: setting P0 (image pixels) starts it and takes the
  /// mouse, moving sets P1, releasing the button lets the mouse go (LostMouseCapture).
  /// </summary>
  public class RectangleAdorner : Adorner
  {
    private Point _p0, _p1;

    public RectangleAdorner(UIElement adornedElement) : base(adornedElement)
    {
    }

    private Display Display => AdornedElement as Display;

    /// <summary>How P0 and P1 relate to the image's pixels (they are image coordinates).</summary>
    public Overlays.PixelCoordinateSystem PixelCoordinateSystem { get; set; }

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
