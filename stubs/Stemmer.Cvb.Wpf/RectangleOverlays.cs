// Stand-in for the imaging SDK's WPF display overlays: elements placed on a display in the image's pixel
// coordinates (OverlayX/Y/Width/Height, bound both ways by default so that a dragged overlay updates its
// source). A rectangle overlay can be moved (drag inside) and resized (drag its bottom right corner);
// a model rectangle shows a found object's frame, its anchor and a text.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Stemmer.Cvb.Wpf.Overlays
{
  public abstract partial class OverlayBase : Control
  {
    public static readonly DependencyProperty OverlayXProperty = Register("OverlayX");
    public static readonly DependencyProperty OverlayYProperty = Register("OverlayY");
    public static readonly DependencyProperty OverlayWidthProperty = Register("OverlayWidth");
    public static readonly DependencyProperty OverlayHeightProperty = Register("OverlayHeight");

    public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
      "Stroke", typeof(Brush), typeof(OverlayBase), new FrameworkPropertyMetadata(Brushes.Red, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
      "StrokeThickness", typeof(double), typeof(OverlayBase), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

    private static DependencyProperty Register(string name) => DependencyProperty.Register(name, typeof(double), typeof(OverlayBase),
      new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((OverlayBase)d).Place()));

    protected OverlayBase()
    {
      Place();
    }

    public double OverlayX { get => (double)GetValue(OverlayXProperty); set => SetValue(OverlayXProperty, value); }
    public double OverlayY { get => (double)GetValue(OverlayYProperty); set => SetValue(OverlayYProperty, value); }
    public double OverlayWidth { get => (double)GetValue(OverlayWidthProperty); set => SetValue(OverlayWidthProperty, value); }
    public double OverlayHeight { get => (double)GetValue(OverlayHeightProperty); set => SetValue(OverlayHeightProperty, value); }
    public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
    public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }

    private void Place()
    {
      Canvas.SetLeft(this, OverlayX);
      Canvas.SetTop(this, OverlayY);
      Width = Math.Max(0, OverlayWidth);
      Height = Math.Max(0, OverlayHeight);
    }

    protected void DrawFrame(DrawingContext dc, Brush fill)
    {
      dc.DrawRectangle(fill, new Pen(Stroke, StrokeThickness), new System.Windows.Rect(0, 0, ActualWidth, ActualHeight));
    }
  }

  public partial class RectangleOverlay : OverlayBase
  {
    public static readonly DependencyProperty MovableProperty = DependencyProperty.Register("Movable", typeof(bool), typeof(RectangleOverlay), new PropertyMetadata(true));
    public static readonly DependencyProperty ResizableProperty = DependencyProperty.Register("Resizable", typeof(bool), typeof(RectangleOverlay), new PropertyMetadata(true));
    public static readonly DependencyProperty CanCenterDragProperty = DependencyProperty.Register("CanCenterDrag", typeof(bool), typeof(RectangleOverlay), new PropertyMetadata(true));

    private Point _start;
    private double _x, _y, _w, _h;
    private bool _resizing;

    public bool Movable { get => (bool)GetValue(MovableProperty); set => SetValue(MovableProperty, value); }
    public bool Resizable { get => (bool)GetValue(ResizableProperty); set => SetValue(ResizableProperty, value); }
    /// <summary>Whether a drag inside the frame (not only on its edge) moves it.</summary>
    public bool CanCenterDrag { get => (bool)GetValue(CanCenterDragProperty); set => SetValue(CanCenterDragProperty, value); }

    protected override void OnRender(DrawingContext dc) => DrawFrame(dc, CanCenterDrag ? Brushes.Transparent : null);

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      var at = e.GetPosition(this);
      double grip = Math.Max(4, StrokeThickness * 2);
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

  public partial class ModelRectOverlay : OverlayBase
  {
    public static readonly DependencyProperty AnchorXProperty = DependencyProperty.Register("AnchorX", typeof(double), typeof(ModelRectOverlay), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty AnchorYProperty = DependencyProperty.Register("AnchorY", typeof(double), typeof(ModelRectOverlay), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ModelRectOverlay), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

    public ModelRectOverlay()
    {
      IsHitTestVisible = false;
    }

    /// <summary>The model's reference point relative to the frame's top left corner.</summary>
    public double AnchorX { get => (double)GetValue(AnchorXProperty); set => SetValue(AnchorXProperty, value); }
    public double AnchorY { get => (double)GetValue(AnchorYProperty); set => SetValue(AnchorYProperty, value); }
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

    protected override void OnRender(DrawingContext dc)
    {
      DrawFrame(dc, null);
      var pen = new Pen(Stroke, StrokeThickness);
      dc.DrawLine(pen, new Point(AnchorX - 3, AnchorY), new Point(AnchorX + 3, AnchorY));
      dc.DrawLine(pen, new Point(AnchorX, AnchorY - 3), new Point(AnchorX, AnchorY + 3));
      if (!string.IsNullOrEmpty(Text))
        dc.DrawText(new FormattedText(Text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 10, Foreground ?? Stroke, 1.0), new Point(0, -14));
    }
  }
}
