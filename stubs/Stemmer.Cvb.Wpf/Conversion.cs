// Stand-in for the imaging SDK's WPF assembly: conversions between SDK images and WPF bitmaps,
// the image clipboard, drawing into image planes and small WPF helpers.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Stemmer.Cvb.Wpf
{
  public static class ImageExtensions
  {
    public static Size ToWpfSize(this Size2D size) => new Size(size.Width, size.Height);

    /// <summary>
    /// The image as an 8-bit gray (one plane) or RGB (three planes) bitmap; values are scaled from
    /// the data type's range to 0..255.
    /// </summary>
    public static BitmapSource ToBitmapSource(this Image image)
    {
      if (image == null)
        throw new ArgumentNullException(nameof(image));
      int w = image.Width, h = image.Height;
      bool color = image.Planes.Count >= 3;
      int channels = color ? 3 : 1;
      var pixels = new byte[w * h * channels];
      for (int c = 0; c < channels; c++)
      {
        var plane = image.Planes[c];
        double max = plane.DataType.IsFloat ? 1.0 : plane.DataType.MaxVal;
        double scale = max <= 255 ? 1.0 : 255.0 / max;
        for (int y = 0; y < h; y++)
          for (int x = 0; x < w; x++)
            pixels[(y * w + x) * channels + c] = (byte)Math.Max(0, Math.Min(255, plane.GetPixel(x, y) * scale));
      }
      var source = BitmapSource.Create(w, h, 96, 96, color ? PixelFormats.Rgb24 : PixelFormats.Gray8, null, pixels, w * channels);
      source.Freeze();
      return source;
    }

    public static BitmapSource ToBitmapSource(this System.Drawing.Bitmap bitmap)
    {
      if (bitmap == null)
        throw new ArgumentNullException(nameof(bitmap));
      using (var stream = new System.IO.MemoryStream())
      {
        bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
        stream.Position = 0;
        var decoded = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
        decoded.Freeze();
        return decoded;
      }
    }

    /// <summary>An SDK image from a WPF bitmap: one plane for gray formats, else three (R, G, B).</summary>
    public static Image ToImage(this BitmapSource source)
    {
      bool gray = source.Format == PixelFormats.Gray8;
      var converted = new FormatConvertedBitmap(source, gray ? PixelFormats.Gray8 : PixelFormats.Rgb24, null, 0);
      int w = converted.PixelWidth, h = converted.PixelHeight, channels = gray ? 1 : 3;
      var pixels = new byte[w * h * channels];
      converted.CopyPixels(pixels, w * channels, 0);
      var image = new Image(w, h, channels);
      for (int c = 0; c < channels; c++)
        for (int y = 0; y < h; y++)
          for (int x = 0; x < w; x++)
            image.Planes[c].SetPixel(x, y, pixels[(y * w + x) * channels + c]);
      return image;
    }
  }

  public static class VisualTreeHelperExtensions
  {
    /// <summary>The nearest ancestor of type T in the visual tree, or null.</summary>
    public static T FindVisualParent<T>(this DependencyObject child) where T : DependencyObject
    {
      for (var parent = child == null ? null : VisualTreeHelper.GetParent(child); parent != null; parent = VisualTreeHelper.GetParent(parent))
        if (parent is T found)
          return found;
      return null;
    }
  }

  /// <summary>Puts images on and takes them from the system clipboard.</summary>
  public static class Clipboard
  {
    public static bool ContainsImage() => System.Windows.Clipboard.ContainsImage();

    public static Image GetImage()
    {
      var source = System.Windows.Clipboard.GetImage();
      if (source == null)
        throw new InvalidOperationException("The clipboard holds no image.");
      return source.ToImage();
    }

    public static void SetImage(Image image) => System.Windows.Clipboard.SetImage(image.ToBitmapSource());
  }

  public static class ImageDrawer
  {
    /// <summary>Draws the polyline through the points into the plane with the value, as thick as given.</summary>
    public static void DrawLines(ImagePlane plane, double value, int thickness, Point2D[] points)
    {
      int r = Math.Max(0, thickness) / 2;
      int w = plane.Parent.Width, h = plane.Parent.Height;
      for (int i = 0; i + 1 < points.Length; i++)
      {
        var a = points[i];
        var b = points[i + 1];
        int steps = Math.Max(Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y));
        for (int s = 0; s <= steps; s++)
        {
          int cx = steps == 0 ? a.X : a.X + (b.X - a.X) * s / steps;
          int cy = steps == 0 ? a.Y : a.Y + (b.Y - a.Y) * s / steps;
          for (int y = Math.Max(0, cy - r); y <= Math.Min(h - 1, cy + r); y++)
            for (int x = Math.Max(0, cx - r); x <= Math.Min(w - 1, cx + r); x++)
              plane.SetPixel(x, y, value);
        }
      }
    }
  }
}

namespace Stemmer.Cvb.Wpf.DataEntry
{
  internal static class NamespaceMarker { }
}

namespace Stemmer.Cvb.Wpf.MaskEditorTools
{
  internal static class NamespaceMarker { }
}
