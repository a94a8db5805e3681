// Stand-in for the imaging SDK: points with double coordinates, and (possibly rotated) areas cut out of
// images.
using System;

namespace Cvb
{
  public static partial class Image
  {
    /// <summary>
    /// Cuts an area out of an image: the result is |P0P2| wide and |P0P1| high, its pixel (i, j) is the
    /// source pixel nearest to P0 + i·(P2-P0)/|P0P2| + j·(P1-P0)/|P0P1|. The caller owns the new image.
    /// </summary>
    public static bool CreateAreaSubImage(IMG img, TArea area, ref IMG sub)
    {
      var s = Data(img);
      double ux = area.X2 - area.X0, uy = area.Y2 - area.Y0, vx = area.X1 - area.X0, vy = area.Y1 - area.Y0;
      double lu = Math.Sqrt(ux * ux + uy * uy), lv = Math.Sqrt(vx * vx + vy * vy);
      int w = (int)Math.Round(lu), h = (int)Math.Round(lv);
      if (s == null || w < 1 || h < 1)
        return false;
      ux /= lu; uy /= lu; vx /= lv; vy /= lv;
      var d = new ImageData(s.Planes, w, h, s.DataType);
      for (int p = 0; p < s.Planes; p++)
        for (int j = 0; j < h; j++)
          for (int i = 0; i < w; i++)
            d.Set(p, i, j, s.GetClamped(p, (int)Math.Round(area.X0 + i * ux + j * vx), (int)Math.Round(area.Y0 + i * uy + j * vy)));
      sub = new IMG(Handles.Add(d));
      return true;
    }
  }

  /// <summary>A point with double coordinates.</summary>
  public struct PointD
  {
    public double X, Y;

    public PointD(double x, double y) { X = x; Y = y; }

    public static PointD operator *(Image.TMatrix m, PointD p)
    {
      return new PointD(m.A11 * p.X + m.A12 * p.Y, m.A21 * p.X + m.A22 * p.Y);
    }

    public static PointD operator +(PointD a, PointD b) { return new PointD(a.X + b.X, a.Y + b.Y); }

    /// <summary>Whole pixels, truncated.</summary>
    public static explicit operator System.Drawing.Point(PointD p) { return new System.Drawing.Point((int)p.X, (int)p.Y); }
  }
}
