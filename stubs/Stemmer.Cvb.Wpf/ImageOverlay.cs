// Stand-in for the imaging SDK's WPF image overlays: content a display hosts in its Items, drawn in the
// image's pixel coordinates on the display's overlay canvas. An overlay knows the zoom the image is shown
// at (taken from the canvas whenever it is drawn), so that it can keep its lines a constant width on the
// screen.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Stemmer.Cvb.Wpf.Controls;

namespace Stemmer.Cvb.Wpf.Overlays
{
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

    private void TakeZoom()
    {
      double zoom = _canvas?.ActualZoomFactor ?? double.NaN;
      if (!zoom.Equals(ActualZoomFactor))
        SetValue(ActualZoomFactorKey, zoom);
    }

    protected override void OnVisualParentChanged(DependencyObject oldParent)
    {
      base.OnVisualParentChanged(oldParent);
      var old = _canvas;
      _canvas = VisualParent as DisplayCanvas;
      if (old != _canvas)
        OnParentDisplayCanvasChanged(old, _canvas);
      TakeZoom();
    }

    /// <summary>The canvas draws its overlays anew when the zoom changes.</summary>
    protected override void OnRender(DrawingContext drawingContext)
    {
      TakeZoom();
      base.OnRender(drawingContext);
    }

    protected virtual void OnParentDisplayCanvasChanged(DisplayCanvas oldCanvas, DisplayCanvas newCanvas)
    {
    }

    protected static void OnActualZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      double zoom = (double)e.NewValue;
      d.SetValue(InverseActualZoomFactorKey, zoom > 0 && !double.IsNaN(zoom) ? 1 / zoom : 1.0);
    }

  }

  /// <summary>An overlay over the whole image whose content may reach beyond the image.</summary>
  public class NonClippingImageOverlay : ImageOverlay
  {
    public NonClippingImageOverlay()
    {
      ClipToBounds = false;
    }
  }
}
