// Stand-in for the imaging SDK's dot-grid calibration (the solver is not rebuilt; this computes it in the
// plainest way):
// - GetCalibrationLists finds the dots of a calibration pattern inside an area (the whole image when the
//   area is empty): pixels darker (black on white) or brighter (white on black) than the middle of the
//   area's grey range form dots; dots touching the area's border, of fewer than 4 pixels or with a
//   bounding box more elongated than the maximum ratio are dropped. The origin dot is the one nearest the
//   dots' centre (uniform pattern) or the largest dot (asymmetric pattern: its marker). Grid indices are
//   handed on from neighbour to neighbour, starting with the next neighbours of the origin closest to the
//   x and y directions. The ideal position of dot (i, j) is (i, j) · grid spacing.
// - CreateNLTransform fits polynomials of the given order by least squares: ideal = P(image position)
//   and the inverse image position = Q(ideal). Terms are ordered by degree d = 0..order, and within a
//   degree as x^d, x^(d-1)·y, ..., y^d. The quality is the RMS distance between the ideal positions and
//   the fitted ones.
// - CreateNLTransformedImage warps the image into the ideal coordinates; WriteNLTransformFile writes the
//   polynomials as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Cvb
{
  internal sealed class NlTransformationData : CvbObject
  {
    internal int Order;
    internal double[] X, Y, XI, YI;

    internal static double[] Terms(int order, double x, double y)
    {
      var t = new double[(order + 1) * (order + 2) / 2];
      int k = 0;
      for (int d = 0; d <= order; d++)
        for (int i = d; i >= 0; i--)
          t[k++] = Math.Pow(x, i) * Math.Pow(y, d - i);
      return t;
    }

    internal static double Apply(double[] c, double[] terms)
    {
      double s = 0;
      for (int k = 0; k < c.Length; k++) s += c[k] * terms[k];
      return s;
    }
  }

  public class SharedNlTransformation : SharedObj
  {
    public SharedNlTransformation(IntPtr handle) : base(handle) { }
    internal SharedNlTransformation(IntPtr handle, bool share) : base(handle, share) { }
  }

  public static partial class Foundation
  {
    public enum TCalibrationPatternStyle { CPS_Uniform, CPS_Asymmetric }

    public enum TCalibrationPatternContrast { CPC_BlackOnWhite, CPC_WhiteOnBlack }

    /// <summary>Reports progress; returning false cancels the calculation.</summary>
    public delegate bool TProgressCallback(IntPtr privateData, int stepsTotal, int stepsDone);

    private sealed class Dot
    {
      internal double X, Y;
      internal int Pixels;
      internal bool Assigned;
      internal int I, J;
      internal double Ux, Uy, Vx, Vy;
    }

    /// <summary>Image positions of the pattern's dots and their ideal grid positions; the number of dots, or
    /// -1 (no image), -2 (contrast below the minimum), -3 (no grid of at least four dots).</summary>
    public static int GetCalibrationLists(Image.IMG img, int plane, TCalibrationPatternStyle style, TCalibrationPatternContrast contrast, Image.TArea area,
      int gridSpacing, int minContrast, double maxRatio, ref SharedPixelList original, ref SharedPixelList transformed)
    {
      var d = Image.Data(img);
      if (d == null || plane < 0 || plane >= d.Planes)
        return -1;
      double[] xs = { area.X0, area.X1, area.X2, area.X1 + area.X2 - area.X0 };
      double[] ys = { area.Y0, area.Y1, area.Y2, area.Y1 + area.Y2 - area.Y0 };
      int left = Math.Max(0, (int)Math.Floor(Min(xs))), top = Math.Max(0, (int)Math.Floor(Min(ys)));
      int right = Math.Min(d.Width - 1, (int)Math.Ceiling(Max(xs))), bottom = Math.Min(d.Height - 1, (int)Math.Ceiling(Max(ys)));
      if (right - left < 2 || bottom - top < 2)
      {
        left = top = 0;
        right = d.Width - 1;
        bottom = d.Height - 1;
      }
      double lo = double.MaxValue, hi = double.MinValue;
      for (int y = top; y <= bottom; y++)
        for (int x = left; x <= right; x++)
        {
          double v = d.Get(plane, x, y);
          lo = Math.Min(lo, v);
          hi = Math.Max(hi, v);
        }
      if (hi - lo < minContrast)
        return -2;
      double threshold = (lo + hi) / 2;
      bool darkDots = contrast == TCalibrationPatternContrast.CPC_BlackOnWhite;
      var dots = FindDots(d, plane, left, top, right, bottom, v => darkDots ? v < threshold : v > threshold, maxRatio);
      if (dots.Count < 4 || !AssignGrid(dots, style))
        return -3;
      Image.CreatePixelList(2, out original);
      Image.CreatePixelList(2, out transformed);
      int count = 0;
      foreach (var dot in dots)
        if (dot.Assigned)
        {
          Image.AddPixel(original, new[] { dot.X, dot.Y });
          Image.AddPixel(transformed, new[] { (double)dot.I * gridSpacing, (double)dot.J * gridSpacing });
          count++;
        }
      return count;
    }

    private static double Min(double[] v) { return Math.Min(Math.Min(v[0], v[1]), Math.Min(v[2], v[3])); }
    private static double Max(double[] v) { return Math.Max(Math.Max(v[0], v[1]), Math.Max(v[2], v[3])); }

    /// <summary>8-connected regions of dot pixels with their centres of gravity.</summary>
    private static List<Dot> FindDots(ImageData d, int plane, int left, int top, int right, int bottom, Func<double, bool> isDot, double maxRatio)
    {
      int w = right - left + 1, h = bottom - top + 1;
      var seen = new bool[w, h];
      var dots = new List<Dot>();
      var stack = new Stack<int>();
      for (int y0 = 0; y0 < h; y0++)
        for (int x0 = 0; x0 < w; x0++)
        {
          if (seen[x0, y0] || !isDot(d.Get(plane, left + x0, top + y0)))
            continue;
          seen[x0, y0] = true;
          stack.Push(y0 * w + x0);
          double sx = 0, sy = 0;
          int n = 0, minX = x0, maxX = x0, minY = y0, maxY = y0;
          while (stack.Count > 0)
          {
            int k = stack.Pop(), x = k % w, y = k / w;
            sx += x; sy += y; n++;
            minX = Math.Min(minX, x); maxX = Math.Max(maxX, x); minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
            for (int j = -1; j <= 1; j++)
              for (int i = -1; i <= 1; i++)
              {
                int nx = x + i, ny = y + j;
                if (nx < 0 || ny < 0 || nx >= w || ny >= h || seen[nx, ny] || !isDot(d.Get(plane, left + nx, top + ny)))
                  continue;
                seen[nx, ny] = true;
                stack.Push(ny * w + nx);
              }
          }
          bool border = minX == 0 || minY == 0 || maxX == w - 1 || maxY == h - 1;
          double bw = maxX - minX + 1, bh = maxY - minY + 1;
          if (!border && n >= 4 && Math.Max(bw, bh) / Math.Min(bw, bh) <= maxRatio)
            dots.Add(new Dot { X = left + sx / n, Y = top + sy / n, Pixels = n });
        }
      return dots;
    }

    /// <summary>Gives the dots grid indices, from the origin dot outwards.</summary>
    private static bool AssignGrid(List<Dot> dots, TCalibrationPatternStyle style)
    {
      double mx = 0, my = 0;
      foreach (var dot in dots) { mx += dot.X; my += dot.Y; }
      mx /= dots.Count; my /= dots.Count;
      Dot origin = dots[0];
      foreach (var dot in dots)
        if (style == TCalibrationPatternStyle.CPS_Asymmetric ? dot.Pixels > origin.Pixels : Dist(dot.X, dot.Y, mx, my) < Dist(origin.X, origin.Y, mx, my))
          origin = dot;
      double nearest = double.MaxValue;
      foreach (var dot in dots)
        if (dot != origin)
          nearest = Math.Min(nearest, Dist(dot.X, dot.Y, origin.X, origin.Y));
      Dot u = null, v = null;
      foreach (var dot in dots)
      {
        if (dot == origin || Dist(dot.X, dot.Y, origin.X, origin.Y) > 1.25 * nearest)
          continue;
        if (u == null || Math.Abs(Cos(dot.X - origin.X, dot, origin)) > Math.Abs(Cos(u.X - origin.X, u, origin))) u = dot;
        if (v == null || Math.Abs(Cos(dot.Y - origin.Y, dot, origin)) > Math.Abs(Cos(v.Y - origin.Y, v, origin))) v = dot;
      }
      if (u == null || v == null)
        return false;
      // A neighbour on the left or above gives the step turned round.
      double su = Math.Sign(u.X - origin.X), sv = Math.Sign(v.Y - origin.Y);
      origin.Ux = su * (u.X - origin.X); origin.Uy = su * (u.Y - origin.Y);
      origin.Vx = sv * (v.X - origin.X); origin.Vy = sv * (v.Y - origin.Y);
      double cross = origin.Ux * origin.Vy - origin.Uy * origin.Vx;
      if (Math.Abs(cross) < 0.5 * nearest * nearest)
        return false;
      origin.Assigned = true;
      var queue = new Queue<Dot>();
      queue.Enqueue(origin);
      while (queue.Count > 0)
      {
        var p = queue.Dequeue();
        for (int s = 0; s < 4; s++)
        {
          int di = s == 0 ? 1 : s == 1 ? -1 : 0, dj = s == 2 ? 1 : s == 3 ? -1 : 0;
          double ex = di * p.Ux + dj * p.Vx, ey = di * p.Uy + dj * p.Vy;
          double px = p.X + ex, py = p.Y + ey, tolerance = 0.3 * Math.Sqrt(ex * ex + ey * ey);
          Dot next = null;
          foreach (var dot in dots)
            if (!dot.Assigned && Dist(dot.X, dot.Y, px, py) < tolerance && (next == null || Dist(dot.X, dot.Y, px, py) < Dist(next.X, next.Y, px, py)))
              next = dot;
          if (next == null)
            continue;
          next.Assigned = true;
          next.I = p.I + di;
          next.J = p.J + dj;
          next.Ux = di != 0 ? (next.X - p.X) * di : p.Ux; next.Uy = di != 0 ? (next.Y - p.Y) * di : p.Uy;
          next.Vx = dj != 0 ? (next.X - p.X) * dj : p.Vx; next.Vy = dj != 0 ? (next.Y - p.Y) * dj : p.Vy;
          queue.Enqueue(next);
        }
      }
      return true;
    }

    /// <summary>Cosine of the angle between the step from origin to dot and an axis, given the step's component along it.</summary>
    private static double Cos(double component, Dot dot, Dot origin)
    {
      return component / Dist(dot.X, dot.Y, origin.X, origin.Y);
    }

    private static double Dist(double x0, double y0, double x1, double y1)
    {
      return Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0));
    }

    /// <summary>Fits the forward and inverse polynomials; 0 on success, -1 (bad lists or too few points for
    /// the order), -2 (no solution), -3 (cancelled).</summary>
    public static int CreateNLTransform(SharedPixelList original, SharedPixelList transformed, int order, TProgressCallback progress, IntPtr privateData,
      ref SharedNlTransformation transformation, ref double quality)
    {
      var from = PointsOf(original);
      var to = PointsOf(transformed);
      int n = (order + 1) * (order + 2) / 2;
      if (order < 0 || from.Count != to.Count || from.Count < n)
        return -1;
      var forward = from.ConvertAll(p => NlTransformationData.Terms(order, p[0], p[1])).ToArray();
      var inverse = to.ConvertAll(p => NlTransformationData.Terms(order, p[0], p[1])).ToArray();
      var fits = new double[4][];
      var targets = new[]
      {
        to.ConvertAll(p => p[0]).ToArray(), to.ConvertAll(p => p[1]).ToArray(),
        from.ConvertAll(p => p[0]).ToArray(), from.ConvertAll(p => p[1]).ToArray(),
      };
      for (int k = 0; k < 4; k++)
      {
        if (progress != null && !progress(privateData, 4, k))
          return -3;
        fits[k] = LeastSquares.Solve(k < 2 ? forward : inverse, targets[k]);
        if (fits[k] == null)
          return -2;
      }
      if (progress != null && !progress(privateData, 4, 4))
        return -3;
      double sum = 0;
      for (int i = 0; i < from.Count; i++)
      {
        double dx = NlTransformationData.Apply(fits[0], forward[i]) - to[i][0], dy = NlTransformationData.Apply(fits[1], forward[i]) - to[i][1];
        sum += dx * dx + dy * dy;
      }
      quality = Math.Sqrt(sum / from.Count);
      var data = new NlTransformationData { Order = order, X = fits[0], Y = fits[1], XI = fits[2], YI = fits[3] };
      transformation = new SharedNlTransformation(Handles.Add(data), false);
      return 0;
    }

    private static NlTransformationData Transformation(SharedNlTransformation t)
    {
      return Handles.Get<NlTransformationData>(SharedObj.HandleOf(t).ToInt64());
    }

    public static int NLTransformOrder(SharedNlTransformation t)
    {
      var data = Transformation(t);
      return data == null ? -1 : data.Order;
    }

    public static int NLTransformNumCoefficients(SharedNlTransformation t)
    {
      var data = Transformation(t);
      return data == null ? 0 : data.X.Length;
    }

    /// <summary>Copies of the coefficients of the x, y, inverse x and inverse y polynomials.</summary>
    public static bool NLTransformCoefficients(SharedNlTransformation t, ref double[] x, ref double[] y, ref double[] xInverse, ref double[] yInverse)
    {
      var data = Transformation(t);
      if (data == null)
        return false;
      x = (double[])data.X.Clone();
      y = (double[])data.Y.Clone();
      xInverse = (double[])data.XI.Clone();
      yInverse = (double[])data.YI.Clone();
      return true;
    }

    /// <summary>Writes the order and the four coefficient lists as text lines.</summary>
    public static bool WriteNLTransformFile(SharedNlTransformation t, string fileName)
    {
      var data = Transformation(t);
      if (data == null)
        return false;
      Func<double[], string> line = c => string.Join(";", Array.ConvertAll(c, v => v.ToString("R", CultureInfo.InvariantCulture)));
      try
      {
        File.WriteAllLines(Image.ResolvePath(fileName), new[]
        {
          "NonLinearTransformation", "Order=" + data.Order, "Coefficients=" + data.X.Length,
          "X=" + line(data.X), "Y=" + line(data.Y), "XInverse=" + line(data.XI), "YInverse=" + line(data.YI),
        });
        return true;
      }
      catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
      {
        return false;
      }
    }

    /// <summary>The part of the ideal plane between the two corners (x1, y1) and (x2, y2), one pixel per unit:
    /// each pixel takes the source pixel at its inverse-transformed position (bilinear, 0 outside).</summary>
    public static bool CreateNLTransformedImage(Image.IMG img, SharedNlTransformation t, int x1, int y1, int x2, int y2, ref SharedImg result)
    {
      var d = Image.Data(img);
      var data = Transformation(t);
      long left = Math.Min(x1, x2), top = Math.Min(y1, y2), w = Math.Abs((long)x2 - x1) + 1, h = Math.Abs((long)y2 - y1) + 1;
      if (d == null || data == null || w * h > int.MaxValue)
        return false;
      var o = new ImageData(d.Planes, (int)w, (int)h, d.DataType);
      for (int v = 0; v < h; v++)
        for (int u = 0; u < w; u++)
        {
          var terms = NlTransformationData.Terms(data.Order, left + u, top + v);
          double sx = NlTransformationData.Apply(data.XI, terms), sy = NlTransformationData.Apply(data.YI, terms);
          if (sx < 0 || sy < 0 || sx > d.Width - 1 || sy > d.Height - 1)
            continue;
          for (int p = 0; p < d.Planes; p++)
            o.Set(p, u, v, Edge.Bilinear(d, p, sx, sy));
        }
      result = Image.NewImage(o);
      return true;
    }
  }
}
