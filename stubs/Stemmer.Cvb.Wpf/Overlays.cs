// Stand-in for the imaging SDK's WPF overlays and adorners: a feature overlay marks a rectangle of
// the image (its feature extent, relative to its feature point) with the feature point, and can be
// dragged (the point moves) and resized (the extent changes) with the mouse.
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Stemmer.Cvb.Wpf.Overlays
{
  /// <summary>Where on a feature overlay a point lies.</summary>
  public enum RectPos { None, Body, Left, Top, Right, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }

  public partial class FeatureOverlay : LabeledRectOverlay
  {
    public static readonly DependencyProperty FeatureExtentLeftProperty = DependencyProperty.Register(
      "FeatureExtentLeft", typeof(double), typeof(FeatureOverlay), new FrameworkPropertyMetadata(double.NaN));
    public static readonly DependencyProperty FeatureExtentTopProperty = DependencyProperty.Register(
      "FeatureExtentTop", typeof(double), typeof(FeatureOverlay), new FrameworkPropertyMetadata(double.NaN));
    public static readonly DependencyProperty FeatureExtentRightProperty = DependencyProperty.Register(
      "FeatureExtentRight", typeof(double), typeof(FeatureOverlay), new FrameworkPropertyMetadata(double.NaN));
    public static readonly DependencyProperty FeatureExtentBottomProperty = DependencyProperty.Register(
      "FeatureExtentBottom", typeof(double), typeof(FeatureOverlay), new FrameworkPropertyMetadata(double.NaN));
    public static readonly DependencyProperty RelativeFeatureXProperty = DependencyProperty.Register(
      "RelativeFeatureX", typeof(double), typeof(FeatureOverlay), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty RelativeFeatureYProperty = DependencyProperty.Register(
      "RelativeFeatureY", typeof(double), typeof(FeatureOverlay), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
      "Stroke", typeof(Brush), typeof(FeatureOverlay), new FrameworkPropertyMetadata(Brushes.Yellow, FrameworkPropertyMetadataOptions.AffectsRender, OnPenPropsChanged));
    public static readonly DependencyProperty ActualZoomFactorProperty = DependencyProperty.Register(
      "ActualZoomFactor", typeof(double), typeof(FeatureOverlay), new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure));
    public static readonly DependencyProperty CanCenterDragProperty = DependencyProperty.Register(
      "CanCenterDrag", typeof(bool), typeof(FeatureOverlay), new FrameworkPropertyMetadata(true));
    public static readonly DependencyPropertyKey IsDraggingKey = DependencyProperty.RegisterReadOnly(
      "IsDragging", typeof(bool), typeof(FeatureOverlay), new FrameworkPropertyMetadata(false));
    public static readonly DependencyPropertyKey IsResizingKey = DependencyProperty.RegisterReadOnly(
      "IsResizing", typeof(bool), typeof(FeatureOverlay), new FrameworkPropertyMetadata(false));

    private RectPos _operation;
    private Point _last;

    public double FeatureExtentLeft { get => (double)GetValue(FeatureExtentLeftProperty); set => SetValue(FeatureExtentLeftProperty, value); }
    public double FeatureExtentTop { get => (double)GetValue(FeatureExtentTopProperty); set => SetValue(FeatureExtentTopProperty, value); }
    public double FeatureExtentRight { get => (double)GetValue(FeatureExtentRightProperty); set => SetValue(FeatureExtentRightProperty, value); }
    public double FeatureExtentBottom { get => (double)GetValue(FeatureExtentBottomProperty); set => SetValue(FeatureExtentBottomProperty, value); }
    public double RelativeFeatureX { get => (double)GetValue(RelativeFeatureXProperty); set => SetValue(RelativeFeatureXProperty, value); }
    public double RelativeFeatureY { get => (double)GetValue(RelativeFeatureYProperty); set => SetValue(RelativeFeatureYProperty, value); }
    public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
    public double ActualZoomFactor { get => (double)GetValue(ActualZoomFactorProperty); set => SetValue(ActualZoomFactorProperty, value); }
    public bool CanCenterDrag { get => (bool)GetValue(CanCenterDragProperty); set => SetValue(CanCenterDragProperty, value); }
    public bool IsDragging => (bool)GetValue(IsDraggingKey.DependencyProperty);
    public bool IsResizing => (bool)GetValue(IsResizingKey.DependencyProperty);

    /// <summary>What a press inside the overlay, away from its borders, does.</summary>
    public RectPos DefaultNonBorderOperation { get; set; } = RectPos.Body;

    /// <summary>The feature extent relative to the feature point.</summary>
    public System.Windows.Rect RectExtent => double.IsNaN(FeatureExtentLeft) ? System.Windows.Rect.Empty
      : new System.Windows.Rect(new Point(FeatureExtentLeft, FeatureExtentTop), new Point(FeatureExtentRight, FeatureExtentBottom));

    protected static void OnPenPropsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as UIElement)?.InvalidateVisual();
    }

    /// <summary>Lets a derived overlay change what a press at a point does.</summary>
    protected virtual RectPos TranslateBorderRectPos(Point pt, RectPos rectPos) => rectPos;

    private RectPos HitTest(Point pt)
    {
      const double border = 4;
      bool left = Math.Abs(pt.X) <= border, right = Math.Abs(pt.X - ActualWidth) <= border;
      bool top = Math.Abs(pt.Y) <= border, bottom = Math.Abs(pt.Y - ActualHeight) <= border;
      if (top && left) return RectPos.TopLeft;
      if (top && right) return RectPos.TopRight;
      if (bottom && left) return RectPos.BottomLeft;
      if (bottom && right) return RectPos.BottomRight;
      if (left) return RectPos.Left;
      if (right) return RectPos.Right;
      if (top) return RectPos.Top;
      if (bottom) return RectPos.Bottom;
      bool inside = pt.X > 0 && pt.Y > 0 && pt.X < ActualWidth && pt.Y < ActualHeight;
      return inside ? (DefaultNonBorderOperation == RectPos.None ? RectPos.Body : DefaultNonBorderOperation) : RectPos.None;
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);
      var pt = e.GetPosition(this);
      _operation = TranslateBorderRectPos(pt, HitTest(pt));
      if (_operation == RectPos.None)
        return;
      _last = e.GetPosition(VisualParent as IInputElement ?? this);
      CaptureMouse();
      SetValue(_operation == RectPos.Body ? IsDraggingKey : IsResizingKey, true);
      e.Handled = true;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (!IsMouseCaptured || _operation == RectPos.None)
        return;
      var pt = e.GetPosition(VisualParent as IInputElement ?? this);
      double zoom = double.IsNaN(ActualZoomFactor) || ActualZoomFactor <= 0 ? 1 : ActualZoomFactor;
      double dx = (pt.X - _last.X) / zoom, dy = (pt.Y - _last.Y) / zoom;
      _last = pt;
      if (_operation == RectPos.Body)
      {
        FeatureX += dx;
        FeatureY += dy;
        return;
      }
      if (_operation == RectPos.Left || _operation == RectPos.TopLeft || _operation == RectPos.BottomLeft)
        FeatureExtentLeft += dx;
      if (_operation == RectPos.Right || _operation == RectPos.TopRight || _operation == RectPos.BottomRight)
        FeatureExtentRight += dx;
      if (_operation == RectPos.Top || _operation == RectPos.TopLeft || _operation == RectPos.TopRight)
        FeatureExtentTop += dy;
      if (_operation == RectPos.Bottom || _operation == RectPos.BottomLeft || _operation == RectPos.BottomRight)
        FeatureExtentBottom += dy;
    }

    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonUp(e);
      if (!IsMouseCaptured)
        return;
      ReleaseMouseCapture();
      SetValue(IsDraggingKey, false);
      SetValue(IsResizingKey, false);
      _operation = RectPos.None;
    }
  }
}

namespace Stemmer.Cvb.Wpf.Adorners
{
  /// <summary>Shows content over an element, at X from the element's left edge.</summary>
  public class ContentAdorner : Adorner
  {
    private readonly FrameworkElement _content;
    private double _x;

    public ContentAdorner(FrameworkElement content, UIElement adornedElement) : base(adornedElement)
    {
      _content = content ?? throw new ArgumentNullException(nameof(content));
      AddVisualChild(_content);
    }

    public double X
    {
      get => _x;
      set
      {
        _x = value;
        InvalidateArrange();
      }
    }

    protected override int VisualChildrenCount => 1;

    protected override Visual GetVisualChild(int index) => _content;

    protected override Size MeasureOverride(Size constraint)
    {
      _content.Measure(constraint);
      return _content.DesiredSize;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
      _content.Arrange(new System.Windows.Rect(new Point(_x, 0), _content.DesiredSize));
      return finalSize;
    }
  }
}
