// Stand-in for the imaging SDK: areas (parallelograms given by three corners), rectangles, coordinate
// systems, the bounding rectangle of an area and the copy of an image area into another image.
using System;

namespace Cvb
{
  public static partial class Image
  {
    /// <summary>A 2x2 matrix, row by row.</summary>
    public struct TMatrix
    {
      public double A11, A12, A21, A22;
    }

    /// <summary>A coordinate system: a point p maps to Org + Matrix·p.</summary>
    public struct TCoordinateMap
    {
      public double OrgX, OrgY;
      public TMatrix Matrix;
    }

    /// <summary>A parallelogram: P0 is its origin, P0→P1 and P0→P2 its sides (P1 below, P2 right of P0 when upright).</summary>
    public struct TArea
    {
      public double X0, Y0, X1, Y1, X2, Y2;
    }

    /// <summary>A rectangle with inclusive edges.</summary>
    public struct TDRect
    {
      public double Left, Top, Right, Bottom;
    }

    /// <summary>The axis-parallel rectangle around the four corners of an area mapped through a coordinate system.</summary>
    public static bool BoundingRectangle(TArea area, TCoordinateMap cs, ref TDRect rect)
    {
      double[] xs = { area.X0, area.X1, area.X2, area.X1 + area.X2 - area.X0 };
      double[] ys = { area.Y0, area.Y1, area.Y2, area.Y1 + area.Y2 - area.Y0 };
      rect.Left = rect.Top = double.MaxValue;
      rect.Right = rect.Bottom = double.MinValue;
      for (int i = 0; i < 4; i++)
      {
        double x = cs.OrgX + cs.Matrix.A11 * xs[i] + cs.Matrix.A12 * ys[i];
        double y = cs.OrgY + cs.Matrix.A21 * xs[i] + cs.Matrix.A22 * ys[i];
        rect.Left = Math.Min(rect.Left, x);
        rect.Right = Math.Max(rect.Right, x);
        rect.Top = Math.Min(rect.Top, y);
        rect.Bottom = Math.Max(rect.Bottom, y);
      }
      return true;
    }

    /// <summary>
    /// Copies the pixels of plane <paramref name="srcPlane"/> inside the bounding rectangle of the area
    /// (edges included) into plane <paramref name="dstPlane"/> of another image, the rectangle's top left
    /// landing on (x, y); what falls outside either image is skipped.
    /// </summary>
    public static bool CopyImageArea(IMG src, IMG dst, int srcPlane, int dstPlane, TArea area, int x, int y)
    {
      var s = Data(src);
      var d = Data(dst);
      if (s == null || d == null || srcPlane < 0 || srcPlane >= s.Planes || dstPlane < 0 || dstPlane >= d.Planes)
        return false;
      var r = new TDRect();
      BoundingRectangle(area, new TCoordinateMap { Matrix = new TMatrix { A11 = 1, A22 = 1 } }, ref r);
      int l = (int)Math.Round(r.Left), t = (int)Math.Round(r.Top);
      int w = (int)Math.Round(r.Right) - l + 1, h = (int)Math.Round(r.Bottom) - t + 1;
      for (int j = 0; j < h; j++)
        for (int i = 0; i < w; i++)
        {
          int sx = l + i, sy = t + j, dx = x + i, dy = y + j;
          if (sx >= 0 && sy >= 0 && sx < s.Width && sy < s.Height && dx >= 0 && dy >= 0 && dx < d.Width && dy < d.Height)
            d.Set(dstPlane, dx, dy, s.Get(srcPlane, sx, sy));
        }
      return true;
    }
  }
}
