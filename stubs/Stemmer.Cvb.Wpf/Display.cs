// Stand-in for the imaging SDK's WPF display controls. The display is a plain renderer: it shows
// the image (gray or RGB, scaled to 8 bits) at a zoom factor, the pixel raster at high zoom and the
// overlay bits of an overlay-capable image; the image editor hands mouse input to its tool.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Stemmer.Cvb.Wpf.BitOverlays;
using Stemmer.Cvb.Wpf.ImageEditorTools;

namespace Stemmer.Cvb.Wpf.Controls
{
  public partial class Display : Control
  {
    public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
      "Image", typeof(Image), typeof(Display), new FrameworkPropertyMetadata(null, OnImageChanged));
    public static readonly DependencyProperty PixelRasterVisibleProperty = DependencyProperty.Register(
      "PixelRasterVisible", typeof(bool), typeof(Display), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PixelRasterMinExtentProperty = DependencyProperty.Register(
      "PixelRasterMinExtent", typeof(double), typeof(Display), new FrameworkPropertyMetadata(8.0, FrameworkPropertyMetadataOptions.AffectsRender));
    private static readonly DependencyPropertyKey ActualZoomFactorKey = DependencyProperty.RegisterReadOnly(
      "ActualZoomFactor", typeof(double), typeof(Display), new PropertyMetadata(double.NaN));
    public static readonly DependencyProperty ActualZoomFactorProperty = ActualZoomFactorKey.DependencyProperty;

    public static readonly RoutedCommand ActualSizeZoom = new RoutedCommand("ActualSizeZoom", typeof(Display));
    public static readonly RoutedCommand StretchZoom = new RoutedCommand("StretchZoom", typeof(Display));
    public static readonly RoutedCommand IncreaseZoom = new RoutedCommand("IncreaseZoom", typeof(Display));
    public static readonly RoutedCommand DecreaseZoom = new RoutedCommand("DecreaseZoom", typeof(Display));

    private BitmapSource _bitmap;
    private double _zoom = double.NaN; // NaN: stretch to fit

    static Display()
    {
      FocusableProperty.OverrideMetadata(typeof(Display), new FrameworkPropertyMetadata(true));
      CanExecuteRoutedEventHandler hasImage = (s, e) => e.CanExecute = ((Display)s).Image != null;
      CommandManager.RegisterClassCommandBinding(typeof(Display), new CommandBinding(ActualSizeZoom, (s, e) => ((Display)s).SetZoom(1), hasImage));
      CommandManager.RegisterClassCommandBinding(typeof(Display), new CommandBinding(StretchZoom, (s, e) => ((Display)s).SetZoom(double.NaN), hasImage));
      CommandManager.RegisterClassCommandBinding(typeof(Display), new CommandBinding(IncreaseZoom, (s, e) => ((Display)s).SetZoom(((Display)s).ActualZoomFactor * 2), hasImage));
      CommandManager.RegisterClassCommandBinding(typeof(Display), new CommandBinding(DecreaseZoom, (s, e) => ((Display)s).SetZoom(((Display)s).ActualZoomFactor / 2), hasImage));
    }

    public Display()
    {
      Background = Brushes.Black;
      ClipToBounds = true;
    }

    public Image Image
    {
      get => (Image)GetValue(ImageProperty);
      set => SetValue(ImageProperty, value);
    }

    public bool PixelRasterVisible
    {
      get => (bool)GetValue(PixelRasterVisibleProperty);
      set => SetValue(PixelRasterVisibleProperty, value);
    }

    public double PixelRasterMinExtent
    {
      get => (double)GetValue(PixelRasterMinExtentProperty);
      set => SetValue(PixelRasterMinExtentProperty, value);
    }

    /// <summary>Screen pixels per image pixel.</summary>
    public double ActualZoomFactor => (double)GetValue(ActualZoomFactorProperty);

    private void SetZoom(double zoom)
    {
      _zoom = zoom;
      InvalidateVisual();
    }

    private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var display = (Display)d;
      if (e.OldValue is Image oldImage)
        oldImage.PixelContentChanged -= display.Image_PixelContentChanged;
      if (e.NewValue is Image newImage)
        newImage.PixelContentChanged += display.Image_PixelContentChanged;
      var oldBitmap = display._bitmap;
      display.Refresh();
      display.RaiseImageSourceChanged(oldBitmap);
    }

    private void Image_PixelContentChanged(object sender, EventArgs e)
    {
      if (Dispatcher.CheckAccess())
        Refresh();
      else
        Dispatcher.BeginInvoke(new Action(Refresh));
    }

    /// <summary>Takes the pixels of the image anew.</summary>
    public void Refresh()
    {
      var image = Image;
      _bitmap = image == null || image.IsDisposed ? null : image.ToBitmapSource();
      InvalidateVisual();
      OnImageDataUpdated();
    }

    /// <summary>The offset of the image's top left corner in the control.</summary>
    private Point Origin(double zoom)
    {
      var image = Image;
      return image == null ? new Point() : new Point((ActualWidth - image.Width * zoom) / 2, (ActualHeight - image.Height * zoom) / 2);
    }

    /// <summary>The image coordinates of a point of the control.</summary>
    public Point ToImage(Point controlPoint)
    {
      double zoom = double.IsNaN(ActualZoomFactor) ? 1 : ActualZoomFactor;
      var origin = Origin(zoom);
      return new Point((controlPoint.X - origin.X) / zoom, (controlPoint.Y - origin.Y) / zoom);
    }

    protected override void OnRender(DrawingContext dc)
    {
      dc.DrawRectangle(Background, null, new System.Windows.Rect(RenderSize));
      var image = Image;
      if (_bitmap == null || image == null || image.IsDisposed)
        return;
      double zoom = double.IsNaN(_zoom) ? Math.Min(ActualWidth / image.Width, ActualHeight / image.Height) : _zoom;
      if (zoom <= 0 || double.IsInfinity(zoom))
        return;
      SetValue(ActualZoomFactorKey, zoom);
      var origin = Origin(zoom);
      dc.DrawImage(_bitmap, new System.Windows.Rect(origin.X, origin.Y, image.Width * zoom, image.Height * zoom));

      if (image.HasOverlayMask)
      {
        var mask = Brushes.Red;
        for (int y = 0; y < image.Height; y++)
          for (int x = 0; x < image.Width; x++)
            if (OverlayBitDrawer.GetBit(image, x, y))
              dc.DrawRectangle(mask, null, new System.Windows.Rect(origin.X + x * zoom, origin.Y + y * zoom, zoom, zoom));
      }

      if (PixelRasterVisible && zoom >= PixelRasterMinExtent)
      {
        var pen = new Pen(Brushes.Gray, 1);
        for (int x = 0; x <= image.Width; x++)
          dc.DrawLine(pen, new Point(origin.X + x * zoom, origin.Y), new Point(origin.X + x * zoom, origin.Y + image.Height * zoom));
        for (int y = 0; y <= image.Height; y++)
          dc.DrawLine(pen, new Point(origin.X, origin.Y + y * zoom), new Point(origin.X + image.Width * zoom, origin.Y + y * zoom));
      }
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      base.OnMouseDown(e);
      Focus();
    }
  }

  /// <summary>A display whose tool edits the image with the mouse.</summary>
  public class ImageEditor : Display
  {
    public static readonly DependencyProperty ToolProperty = DependencyProperty.Register(
      "Tool", typeof(ImageEditorToolBase), typeof(ImageEditor), new PropertyMetadata(null));

    public ImageEditorToolBase Tool
    {
      get => (ImageEditorToolBase)GetValue(ToolProperty);
      set => SetValue(ToolProperty, value);
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);
      if (Tool == null || Image == null)
        return;
      CaptureMouse();
      Tool.OnPress(ToImage(e.GetPosition(this)));
      Refresh();
      e.Handled = true;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (Tool == null || Image == null || !IsMouseCaptured)
        return;
      Tool.OnDrag(ToImage(e.GetPosition(this)));
      Refresh();
    }

    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonUp(e);
      if (!IsMouseCaptured)
        return;
      ReleaseMouseCapture();
      if (Tool == null || Image == null)
        return;
      Tool.OnRelease(ToImage(e.GetPosition(this)));
      Image.NotifyPixelContentChanged();
    }
  }
}

namespace Stemmer.Cvb.Wpf.ImageEditorTools
{
  using Stemmer.Cvb.Wpf.Controls;

  /// <summary>A tool of an image editor; it gets the presses, drags and releases in image coordinates.</summary>
  public abstract class ImageEditorToolBase
  {
    protected ImageEditorToolBase(ImageEditor editor)
    {
      Editor = editor ?? throw new ArgumentNullException(nameof(editor));
    }

    public ImageEditor Editor { get; }

    protected internal virtual void OnPress(Point imagePoint) { }
    protected internal virtual void OnDrag(Point imagePoint) { }
    protected internal virtual void OnRelease(Point imagePoint) { }
  }
}
