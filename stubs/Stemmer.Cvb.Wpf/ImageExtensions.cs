// Stand-in for the imaging SDK's WPF image conversion: an image as a frozen bitmap source (three or more
// planes as RGB, else the first plane as grey; float planes scaled from their smallest to their largest
// value, deeper integer planes by their range).
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Stemmer.Cvb.Wpf
{
  public static partial class ImageExtensions
  {
    public static BitmapSource ToBitmapSource(this Image image)
    {
      var planes = image.Check().Buffers;
      int w = image.Width, h = image.Height, n = planes.Length >= 3 ? 3 : 1;
      var pixels = new byte[w * h * n];
      for (int p = 0; p < n; p++)
      {
        var b = planes[p];
        double min = 0, scale = 0;
        if (b.DataType.IsFloat)
        {
          double lo = double.MaxValue, hi = double.MinValue;
          for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
            {
              double v = b.Get(x, y);
              if (double.IsNaN(v) || double.IsInfinity(v)) continue;
              lo = Math.Min(lo, v); hi = Math.Max(hi, v);
            }
          min = lo;
          scale = hi > lo ? 255 / (hi - lo) : 0;
        }
        for (int y = 0; y < h; y++)
          for (int x = 0; x < w; x++)
          {
            double v = b.DataType.IsFloat ? (b.Get(x, y) - min) * scale : b.ToByte(x, y);
            pixels[(y * w + x) * n + p] = double.IsNaN(v) ? (byte)0 : (byte)Math.Max(0, Math.Min(255, Math.Round(v)));
          }
      }
      var source = BitmapSource.Create(w, h, 96, 96, n == 3 ? PixelFormats.Rgb24 : PixelFormats.Gray8, null, pixels, w * n);
      source.Freeze();
      return source;
    }
  }
}
