// Stand-in for the imaging SDK's regression functions: circle and ellipse fitted to the points of a pixel
// list by linear least squares on the conic's algebraic equation (Householder QR in LeastSquares).
using System;
using System.Collections.Generic;

namespace Cvb
{
  /// <summary>Least squares solution of an over-determined linear system by Householder QR, with the
  /// columns scaled to unit length first.</summary>
  internal static class LeastSquares
  {
    internal static double[] Solve(double[][] rows, double[] rhs)
    {
      int m = rows.Length, n = m == 0 ? 0 : rows[0].Length;
      if (m < n || n == 0)
        return null;
      var a = new double[m, n];
      var b = (double[])rhs.Clone();
      var scale = new double[n];
      for (int j = 0; j < n; j++)
      {
        double s = 0;
        for (int i = 0; i < m; i++) s += rows[i][j] * rows[i][j];
        scale[j] = s > 0 ? Math.Sqrt(s) : 1;
        for (int i = 0; i < m; i++) a[i, j] = rows[i][j] / scale[j];
      }
      for (int k = 0; k < n; k++)
      {
        double norm = 0;
        for (int i = k; i < m; i++) norm += a[i, k] * a[i, k];
        norm = Math.Sqrt(norm);
        if (norm < 1e-12)
          return null;
        double alpha = a[k, k] > 0 ? -norm : norm;
        var v = new double[m];
        v[k] = a[k, k] - alpha;
        for (int i = k + 1; i < m; i++) v[i] = a[i, k];
        double vv = 0;
        for (int i = k; i < m; i++) vv += v[i] * v[i];
        for (int j = k; j < n; j++)
        {
          double dot = 0;
          for (int i = k; i < m; i++) dot += v[i] * a[i, j];
          for (int i = k; i < m; i++) a[i, j] -= 2 * dot / vv * v[i];
        }
        double db = 0;
        for (int i = k; i < m; i++) db += v[i] * b[i];
        for (int i = k; i < m; i++) b[i] -= 2 * db / vv * v[i];
      }
      var x = new double[n];
      for (int k = n - 1; k >= 0; k--)
      {
        double s = b[k];
        for (int j = k + 1; j < n; j++) s -= a[k, j] * x[j];
        x[k] = s / a[k, k];
      }
      for (int j = 0; j < n; j++) x[j] /= scale[j];
      return x;
    }
  }

  public static partial class Foundation
  {
    private static List<double[]> PointsOf(Image.PIXELLIST list)
    {
      var l = Image.List(list);
      if (l == null)
        return new List<double[]>();
      lock (l)
        return new List<double[]>(l.Points);
    }

    /// <summary>Circle x² + y² + Dx + Ey + F = 0 through the points; gives its centre and diameter. 0 on success.</summary>
    public static int CalculateCircleRegression(Image.PIXELLIST list, out double centerX, out double centerY, out double diameter)
    {
      centerX = centerY = diameter = 0;
      var pts = PointsOf(list);
      if (pts.Count < 3)
        return -1;
      var rows = pts.ConvertAll(p => new[] { p[0], p[1], 1.0 }).ToArray();
      var rhs = pts.ConvertAll(p => -(p[0] * p[0] + p[1] * p[1])).ToArray();
      var c = LeastSquares.Solve(rows, rhs);
      if (c == null)
        return -2;
      centerX = -c[0] / 2;
      centerY = -c[1] / 2;
      double r2 = centerX * centerX + centerY * centerY - c[2];
      if (r2 <= 0)
        return -2;
      diameter = 2 * Math.Sqrt(r2);
      return 0;
    }

    /// <summary>Ellipse through the points: its centre, the semi-axes (major first) and the angle of the
    /// major axis in degrees, measured from the x axis towards y. 0 on success.</summary>
    public static int CalculateEllipseRegression(Image.PIXELLIST list, out double centerX, out double centerY, out double major, out double minor, out double angle)
    {
      centerX = centerY = major = minor = angle = 0;
      var pts = PointsOf(list);
      if (pts.Count < 5)
        return -1;
      // Conic Au² + Buv + Cv² + Du + Ev = 1 in coordinates centred on the points' mean, which lies inside.
      double mx = 0, my = 0;
      foreach (var p in pts) { mx += p[0]; my += p[1]; }
      mx /= pts.Count; my /= pts.Count;
      var rows = pts.ConvertAll(p => { double u = p[0] - mx, v = p[1] - my; return new[] { u * u, u * v, v * v, u, v }; }).ToArray();
      var rhs = pts.ConvertAll(p => 1.0).ToArray();
      var k = LeastSquares.Solve(rows, rhs);
      if (k == null)
        return -2;
      double a = k[0], b = k[1] / 2, c = k[2];
      double det = a * c - b * b;
      if (det <= 0)
        return -3; // not an ellipse
      // Centre where the gradient vanishes: [2a 2b; 2b 2c]·x = -[D; E].
      double x0 = (-k[3] * c + k[4] * b) / (2 * det), y0 = (-k[4] * a + k[3] * b) / (2 * det);
      double level = 1 + a * x0 * x0 + 2 * b * x0 * y0 + c * y0 * y0;
      // Eigenvalues of [a b; b c]: the smaller one belongs to the longer axis.
      double mean = (a + c) / 2, diff = Math.Sqrt((a - c) * (a - c) / 4 + b * b);
      double small = mean - diff, large = mean + diff;
      if (small <= 0 || level <= 0)
        return -3;
      major = Math.Sqrt(level / small);
      minor = Math.Sqrt(level / large);
      angle = Math.Atan2(small - a, b) * 180 / Math.PI;
      if (b == 0)
        angle = a <= c ? 0 : 90;
      if (angle > 90) angle -= 180;
      if (angle <= -90) angle += 180;
      centerX = x0 + mx;
      centerY = y0 + my;
      return 0;
    }
  }
}
