// Stand-in for the imaging SDK: areas given by three corners (P0 origin, P1, P2) and the images made from them.
using System;

namespace Cvb
{
  public static partial class Image
  {
    /// <summary>An area spanned from P0 (X0, Y0) towards P1 (X1, Y1) and P2 (X2, Y2).</summary>
    public struct TArea
    {
      public double X0, Y0, X1, Y1, X2, Y2;
    }

    /// <summary>The whole image: P0 top left, P1 bottom left, P2 top right.</summary>
    public static bool MaxImageArea(IMG img, ref TArea area)
    {
      var d = Data(img);
      if (d == null) return false;
      area.X0 = 0; area.Y0 = 0; area.X1 = 0; area.Y1 = d.Height - 1; area.X2 = d.Width - 1; area.Y2 = 0;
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
