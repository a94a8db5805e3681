// Stand-in for the imaging SDK: the pixels of an area of interest (see Image.Area.cs), and the area of a
// whole image.
using System;

namespace Cvb
{
  public static partial class Image
  {
    /// <summary>The whole image: P0 top left, P1 bottom left, P2 top right.</summary>
    public static bool MaxImageArea(IMG img, ref TArea area)
    {
      var d = Data(img);
      if (d == null)
        return false;
      return SetArea(0, 0, 0, d.Height - 1, d.Width - 1, 0, ref area);
    }

    /// <summary>Calls <paramref name="visit"/> for every pixel of the image inside the area, row by row.</summary>
    internal static void ForEachInArea(ImageData d, TArea a, Action<int, int> visit)
    {
      double ux = a.X1 - a.X0, uy = a.Y1 - a.Y0, vx = a.X2 - a.X0, vy = a.Y2 - a.Y0;
      double det = ux * vy - uy * vx;
      int left = (int)Math.Floor(Math.Min(Math.Min(a.X0, a.X1), Math.Min(a.X2, a.X1 + vx)));
      int right = (int)Math.Ceiling(Math.Max(Math.Max(a.X0, a.X1), Math.Max(a.X2, a.X1 + vx)));
      int top = (int)Math.Floor(Math.Min(Math.Min(a.Y0, a.Y1), Math.Min(a.Y2, a.Y1 + vy)));
      int bottom = (int)Math.Ceiling(Math.Max(Math.Max(a.Y0, a.Y1), Math.Max(a.Y2, a.Y1 + vy)));
      for (int y = Math.Max(0, top); y <= Math.Min(d.Height - 1, bottom); y++)
        for (int x = Math.Max(0, left); x <= Math.Min(d.Width - 1, right); x++)
        {
          if (Math.Abs(det) > 1e-9)
          {
            // Coordinates of the pixel along P0→P1 (s) and P0→P2 (t); inside means both in 0..1.
            double px = x - a.X0, py = y - a.Y0;
            double s = (px * vy - py * vx) / det, t = (ux * py - uy * px) / det;
            if (s < -1e-9 || s > 1 + 1e-9 || t < -1e-9 || t > 1 + 1e-9)
              continue;
          }
          visit(x, y);
        }
    }
  }
}
