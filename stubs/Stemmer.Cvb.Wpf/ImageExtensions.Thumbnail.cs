// Stand-in for the imaging SDK's WPF image conversion: an image as a bitmap source fitted into a
// thumbnail of the given size.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Stemmer.Cvb.Wpf
{
  public static class ThumbnailExtensions
  {
    /// <summary>The image scaled (keeping its aspect) to fit width x height pixels.</summary>
    public static BitmapSource ToBitmapSource(this Image image, int width, int height)
    {
      var source = image.ToBitmapSource();
      double scale = Math.Min((double)width / source.PixelWidth, (double)height / source.PixelHeight);
      var thumbnail = new TransformedBitmap(source, new ScaleTransform(scale, scale));
      thumbnail.Freeze();
      return thumbnail;
    }
  }
}
