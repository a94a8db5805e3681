// Stand-in for the imaging SDK: areas (parallelograms given by three corners), rectangles, coordinate
// systems, the bounding rectangle of an area, the copy of an image area into another image, and the
// images made from areas.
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

    public static bool SetArea(double x0, double y0, double x1, double y1, double x2, double y2, ref TArea area)
    {
      area.X0 = x0; area.Y0 = y0; area.X1 = x1; area.Y1 = y1; area.X2 = x2; area.Y2 = y2;
      return true;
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

    /// <summary>The axis-parallel bounds of an area: left, top, right and bottom (exclusive).</summary>
    private static void Bounds(TArea a, out int l, out int t, out int r, out int b)
    {
      double x3 = a.X1 + a.X2 - a.X0, y3 = a.Y1 + a.Y2 - a.Y0;
      l = (int)Math.Round(Math.Min(Math.Min(a.X0, a.X1), Math.Min(a.X2, x3)));
      t = (int)Math.Round(Math.Min(Math.Min(a.Y0, a.Y1), Math.Min(a.Y2, y3)));
      r = (int)Math.Round(Math.Max(Math.Max(a.X0, a.X1), Math.Max(a.X2, x3)));
      b = (int)Math.Round(Math.Max(Math.Max(a.Y0, a.Y1), Math.Max(a.Y2, y3)));
    }

    /// <summary>Sets the pixels of one plane inside the area to a value.</summary>
    public static bool InitializeImageArea(IMG img, int plane, TArea area, double value)
    {
      var d = Data(img);
      if (d == null || plane < 0 || plane >= d.Planes) return false;
      int l, t, r, b;
      Bounds(area, out l, out t, out r, out b);
      for (int y = Math.Max(0, t); y <= Math.Min(d.Height - 1, b); y++)
        for (int x = Math.Max(0, l); x <= Math.Min(d.Width - 1, r); x++)
          d.Set(plane, x, y, value);
      return true;
    }

    /// <summary>A copy of the area's pixels (the rectangle from P0 to P1 and P2, right and bottom
    /// exclusive, clipped to the image); the caller owns it.</summary>
    public static bool CreateSubImage(IMG img, TArea area, ref IMG sub)
    {
      var d = Data(img);
      if (d == null) return false;
      int l, t, r, b;
      Bounds(area, out l, out t, out r, out b);
      l = Math.Max(0, l); t = Math.Max(0, t); r = Math.Min(d.Width, r); b = Math.Min(d.Height, b);
      if (r <= l || b <= t) return false;
      var s = new ImageData(d.Planes, r - l, b - t, d.DataType);
      for (int p = 0; p < d.Planes; p++)
        for (int y = t; y < b; y++)
          for (int x = l; x < r; x++)
            s.Set(p, x - l, y - t, d.Get(p, x, y));
      sub = new IMG(Handles.Add(s));
      return true;
    }
  }
}
