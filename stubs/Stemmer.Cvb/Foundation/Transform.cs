// Stand-in for the imaging SDK's Foundation geometric transforms: resizing and rotation with the named
// interpolations (nearest neighbour, bilinear, bicubic, Lanczos with a 2-pixel window, and
// supersampling, which averages the source area each result pixel covers). Planes and data type stay.
using System;

namespace Stemmer.Cvb.Foundation
{
  public enum Interpolation
  {
    NearestNeighbor,
    Linear,
    Cubic,
    Lanczos2x2,
    Supersample
  }

  public static partial class Transform2D
  {
    public static Image Resize(Image image, Size2D targetSize, Interpolation interpolation)
    {
      if (image == null)
        throw new ArgumentNullException(nameof(image));
      var src = image.Check().Buffers;
      int w = image.Width, h = image.Height;
      double sx = (double)w / targetSize.Width, sy = (double)h / targetSize.Height;
      var result = new Image(targetSize.Width, targetSize.Height, src.Length, src[0].DataType);
      for (int p = 0; p < src.Length; p++)
        for (int y = 0; y < targetSize.Height; y++)
          for (int x = 0; x < targetSize.Width; x++)
            result.Buffers[p].Set(x, y, interpolation == Interpolation.Supersample
              ? AreaMean(src[p], x * sx, y * sy, (x + 1) * sx, (y + 1) * sy)
              : Sample(src[p], (x + 0.5) * sx, (y + 0.5) * sy, interpolation));
      return result;
    }

    /// <summary>
    /// The image rotated about its centre by the angle (as Matrix2D(angle) turns it), in a result just
    /// large enough to hold it; uncovered pixels are 0.
    /// </summary>
    public static Image Rotate(Image image, Angle angle, Interpolation interpolation)
    {
      if (image == null)
        throw new ArgumentNullException(nameof(image));
      var src = image.Check().Buffers;
      int w = image.Width, h = image.Height;
      double cos = Math.Cos(angle.Rad), sin = Math.Sin(angle.Rad);
      int rw = Math.Max(1, (int)Math.Round(Math.Abs(cos) * w + Math.Abs(sin) * h));
      int rh = Math.Max(1, (int)Math.Round(Math.Abs(sin) * w + Math.Abs(cos) * h));
      var result = new Image(rw, rh, src.Length, src[0].DataType);
      for (int y = 0; y < rh; y++)
        for (int x = 0; x < rw; x++)
        {
          // Inverse of [cos -sin; sin cos] about the centres.
          double dx = x + 0.5 - rw / 2.0, dy = y + 0.5 - rh / 2.0;
          double px = cos * dx + sin * dy + w / 2.0, py = -sin * dx + cos * dy + h / 2.0;
          if (px < 0 || py < 0 || px > w || py > h)
            continue;
          for (int p = 0; p < src.Length; p++)
            result.Buffers[p].Set(x, y, Sample(src[p], px, py, interpolation));
        }
      return result;
    }

    /// <summary>The value at a position of pixel coordinates (pixel x covers x..x+1); the border repeats.</summary>
    private static double Sample(PixelBuffer b, double x, double y, Interpolation interpolation)
    {
      double fx = x - 0.5, fy = y - 0.5;
      if (interpolation == Interpolation.NearestNeighbor)
        return b.Get(Clamp((int)Math.Floor(x), b.Width), Clamp((int)Math.Floor(y), b.Height));
      int radius = interpolation == Interpolation.Linear ? 1 : 2;
      int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
      double sum = 0, weights = 0;
      for (int j = y0 - radius + 1; j <= y0 + radius; j++)
      {
        double wy = Kernel(fy - j, interpolation);
        if (wy == 0)
          continue;
        for (int i = x0 - radius + 1; i <= x0 + radius; i++)
        {
          double wxy = Kernel(fx - i, interpolation) * wy;
          sum += wxy * b.Get(Clamp(i, b.Width), Clamp(j, b.Height));
          weights += wxy;
        }
      }
      return weights != 0 ? sum / weights : 0;
    }

    private static double Kernel(double d, Interpolation interpolation)
    {
      d = Math.Abs(d);
      switch (interpolation)
      {
        case Interpolation.Linear:
          return Math.Max(0, 1 - d);
        case Interpolation.Cubic:
          // Keys' cubic convolution, a = -0.5.
          return d <= 1 ? 1.5 * d * d * d - 2.5 * d * d + 1 : d < 2 ? -0.5 * d * d * d + 2.5 * d * d - 4 * d + 2 : 0;
        default:
          // Lanczos, window of 2 pixels.
          if (d < 1e-9) return 1;
          return d < 2 ? 2 * Math.Sin(Math.PI * d) * Math.Sin(Math.PI * d / 2) / (Math.PI * Math.PI * d * d) : 0;
      }
    }

    /// <summary>The mean of the source over the rectangle, each pixel weighted by the part it covers.</summary>
    private static double AreaMean(PixelBuffer b, double left, double top, double right, double bottom)
    {
      double sum = 0, area = 0;
      for (int j = (int)Math.Floor(top); j < Math.Ceiling(bottom) && j < b.Height; j++)
      {
        double wy = Math.Min(bottom, j + 1) - Math.Max(top, j);
        for (int i = (int)Math.Floor(left); i < Math.Ceiling(right) && i < b.Width; i++)
        {
          double wxy = (Math.Min(right, i + 1) - Math.Max(left, i)) * wy;
          sum += wxy * b.Get(i, j);
          area += wxy;
        }
      }
      return area > 0 ? sum / area : 0;
    }

    private static int Clamp(int v, int size) => Math.Max(0, Math.Min(size - 1, v));
  }
}
