// Stand-in for the imaging SDK: 2x2 matrices, the argument of a vector, and pixel lists moved by a matrix.
using System;

namespace Cvb
{
  public static partial class Image
  {
    /// <summary>The matrix turning by angle degrees (clockwise on screen, as y points down).</summary>
    public static bool RotationMatrix(double angle, ref TMatrix matrix)
    {
      double a = angle * Math.PI / 180;
      matrix.A11 = Math.Cos(a); matrix.A12 = -Math.Sin(a);
      matrix.A21 = Math.Sin(a); matrix.A22 = Math.Cos(a);
      return true;
    }

    /// <summary>The direction of the vector (dx, dy) in degrees, -180..180.</summary>
    public static double Argument(double dx, double dy)
    {
      return Math.Atan2(dy, dx) * 180 / Math.PI;
    }

    /// <summary>Moves every point p of the list to matrix · p + (dx, dy).</summary>
    public static bool TransformPixelListMatrix(PIXELLIST list, TMatrix matrix, double dx, double dy)
    {
      var l = List(list);
      if (l == null || l.Dimension < 2)
        return false;
      lock (l)
        foreach (var p in l.Points)
        {
          double x = p[0], y = p[1];
          p[0] = matrix.A11 * x + matrix.A12 * y + dx;
          p[1] = matrix.A21 * x + matrix.A22 * y + dy;
        }
      return true;
    }
  }
}
