// Stand-in for the imaging SDK's object API: the polar unrolling of a ring of an image into a strip.
using System;

namespace Stemmer.Cvb
{
  public static partial class Process
  {
    /// <summary>
    /// Unrolls the ring between the radii around the centre, from the start angle over the total angle
    /// (clockwise on the screen, 0° pointing right), into a strip: a column per step of arc length at
    /// the mid radius, a row per pixel of radius from the inner radius outwards. Each pixel takes the
    /// bilinear interpolation of the source; points outside the image are 0. Planes and data type stay.
    /// </summary>
    public static Image PolarTransform(Image image, Point2Dd center, double innerRadius, double outerRadius, Angle startAngle, Angle totalAngle)
    {
      image.Check();
      if (innerRadius < 0 || outerRadius < innerRadius)
        throw new ArgumentOutOfRangeException(nameof(outerRadius), "The radii must satisfy 0 <= inner <= outer.");
      int width = (int)Math.Round((outerRadius + innerRadius) * Math.Abs(totalAngle.Rad) / 2);
      int height = (int)Math.Round(outerRadius - innerRadius + 1.5);
      if (width < 1 || height < 1)
        throw new ArgumentException("The ring gives an empty strip.");
      var src = image.Buffers;
      var result = new Image(width, height, src.Length, src[0].DataType);
      for (int u = 0; u < width; u++)
      {
        double a = startAngle.Rad + totalAngle.Rad * (u + 0.5) / width;
        double cos = Math.Cos(a), sin = Math.Sin(a);
        for (int v = 0; v < height; v++)
        {
          double r = innerRadius + v;
          double sx = center.X + r * cos, sy = center.Y + r * sin;
          for (int p = 0; p < src.Length; p++)
            result.Buffers[p].Set(u, v, Bilinear(src[p], sx, sy));
        }
      }
      return result;
    }

    /// <summary>The value at a position of pixel coordinates (pixel x covers x..x+1); 0 outside the plane.</summary>
    internal static double Bilinear(PixelBuffer b, double x, double y)
    {
      double fx = x - 0.5, fy = y - 0.5;
      if (fx < -0.5 || fy < -0.5 || fx > b.Width - 0.5 || fy > b.Height - 0.5)
        return 0;
      fx = Math.Max(0, Math.Min(b.Width - 1, fx));
      fy = Math.Max(0, Math.Min(b.Height - 1, fy));
      int x0 = (int)fx, y0 = (int)fy, x1 = Math.Min(x0 + 1, b.Width - 1), y1 = Math.Min(y0 + 1, b.Height - 1);
      double dx = fx - x0, dy = fy - y0;
      double top = b.Get(x0, y0) * (1 - dx) + b.Get(x1, y0) * dx;
      double bottom = b.Get(x0, y1) * (1 - dx) + b.Get(x1, y1) * dx;
      return top * (1 - dy) + bottom * dy;
    }
  }
}
