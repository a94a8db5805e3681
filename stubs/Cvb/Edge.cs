// Stand-in for the imaging SDK's edge tool: one-dimensional edge search and projection in an area of
// interest. The area's pixels are projected onto its P0→P2 axis (mean across P0→P1, bilinear sampling,
// one sample per pixel at density 1000), and edges are searched in that profile from P0 towards P2.
// A found edge lies on the area's centre line; an edge that is not found has quality -1.
using System;

namespace Cvb
{
  internal sealed class ProjectionData : CvbObject
  {
    internal int[] Values = new int[0];
  }

  public static partial class Edge
  {
    /// <summary>Positive: from dark to bright along the search direction; negative: from bright to dark.</summary>
    public enum TPolarity { epPositive, epNegative }

    public struct TEdgeResult
    {
      public double x;
      public double y;
      public double quality;
    }

    public struct TLongProjection
    {
      public int val;
    }

    /// <summary>Handle of a projection.</summary>
    public sealed class PROJECTIONEX
    {
      public IntPtr Handle;

      public PROJECTIONEX(IntPtr handle) { Handle = handle; }

      public static explicit operator PROJECTIONEX(IntPtr handle) { return new PROJECTIONEX(handle); }
      public static implicit operator IntPtr(PROJECTIONEX p) { return (object)p == null ? IntPtr.Zero : p.Handle; }
    }

    /// <summary>The mean grey profile of an area, and where its samples lie in the image.</summary>
    internal sealed class Profile
    {
      internal double[] Values;
      internal double X0, Y0, StepX, StepY, HalfWidthX, HalfWidthY;

      /// <summary>Image position of a (fractional) sample index, on the area's centre line.</summary>
      internal TEdgeResult At(double index, double quality)
      {
        return new TEdgeResult { x = X0 + index * StepX + HalfWidthX, y = Y0 + index * StepY + HalfWidthY, quality = quality };
      }
    }

    internal static Profile Project(Image.IMG img, int plane, int density, Image.TArea a)
    {
      var d = Image.Data(img);
      if (d == null || plane < 0 || plane >= d.Planes)
        return null;
      double ax = a.X2 - a.X0, ay = a.Y2 - a.Y0, bx = a.X1 - a.X0, by = a.Y1 - a.Y0;
      double len = Math.Sqrt(ax * ax + ay * ay), wid = Math.Sqrt(bx * bx + by * by);
      double step = 1000.0 / Math.Max(1, Math.Min(1000, density));
      int n = (int)Math.Floor(len / step) + 1, m = (int)Math.Floor(wid) + 1;
      double ux = len > 0 ? ax / len : 0, uy = len > 0 ? ay / len : 0;
      double vx = wid > 0 ? bx / wid : 0, vy = wid > 0 ? by / wid : 0;
      var p = new Profile { Values = new double[n], X0 = a.X0, Y0 = a.Y0, StepX = ux * step, StepY = uy * step, HalfWidthX = bx / 2, HalfWidthY = by / 2 };
      for (int i = 0; i < n; i++)
      {
        double sum = 0;
        for (int j = 0; j < m; j++)
          sum += Bilinear(d, plane, a.X0 + i * p.StepX + j * vx, a.Y0 + i * p.StepY + j * vy);
        p.Values[i] = sum / m;
      }
      return p;
    }

    internal static double Bilinear(ImageData d, int plane, double x, double y)
    {
      int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
      double fx = x - x0, fy = y - y0;
      double top = d.GetClamped(plane, x0, y0) * (1 - fx) + d.GetClamped(plane, x0 + 1, y0) * fx;
      double bottom = d.GetClamped(plane, x0, y0 + 1) * (1 - fx) + d.GetClamped(plane, x0 + 1, y0 + 1) * fx;
      return top * (1 - fy) + bottom * fy;
    }

    private static bool NotFound(out TEdgeResult result)
    {
      result = new TEdgeResult { quality = -1 };
      return false;
    }

    /// <summary>First place where the profile crosses the threshold in the given direction; quality is the step's contrast.</summary>
    public static bool TSFindFirstEdge(Image.IMG img, int plane, int density, Image.TArea area, int threshold, bool positive, out TEdgeResult result)
    {
      var p = Project(img, plane, density, area);
      if (p == null)
        return NotFound(out result);
      var v = p.Values;
      for (int i = 1; i < v.Length; i++)
        if (positive ? v[i - 1] < threshold && v[i] >= threshold : v[i - 1] >= threshold && v[i] < threshold)
        {
          result = p.At(i - 1 + (threshold - v[i - 1]) / (v[i] - v[i - 1]), Math.Abs(v[i] - v[i - 1]));
          return true;
        }
      return NotFound(out result);
    }

    /// <summary>Signed gradient between neighbouring samples: g[i] lies between sample i and i + 1.</summary>
    private static double[] Gradient(Profile p, bool positive)
    {
      var g = new double[Math.Max(0, p.Values.Length - 1)];
      for (int i = 0; i < g.Length; i++)
        g[i] = (p.Values[i + 1] - p.Values[i]) * (positive ? 1 : -1);
      return g;
    }

    /// <summary>Sub-sample position of a gradient peak (parabola through its neighbours).</summary>
    private static TEdgeResult Peak(Profile p, double[] g, int k)
    {
      double offset = 0;
      if (k > 0 && k < g.Length - 1)
      {
        double den = g[k - 1] - 2 * g[k] + g[k + 1];
        if (den < 0)
          offset = 0.5 * (g[k - 1] - g[k + 1]) / den;
      }
      return p.At(k + 0.5 + offset, g[k]);
    }

    /// <summary>First gradient peak of the given polarity that reaches the contrast; quality is the peak's contrast.</summary>
    public static bool CSFindFirstEdge(Image.IMG img, int plane, int density, Image.TArea area, int contrast, bool positive, out TEdgeResult result)
    {
      var p = Project(img, plane, density, area);
      if (p == null)
        return NotFound(out result);
      var g = Gradient(p, positive);
      for (int k = 0; k < g.Length; k++)
        if (g[k] >= contrast)
        {
          while (k + 1 < g.Length && g[k + 1] > g[k])
            k++;
          result = Peak(p, g, k);
          return true;
        }
      return NotFound(out result);
    }

    /// <summary>The strongest gradient of the given polarity in the whole area.</summary>
    public static bool OSFindBestEdge(Image.IMG img, int plane, int density, Image.TArea area, TPolarity polarity, out TEdgeResult result)
    {
      var p = Project(img, plane, density, area);
      if (p == null)
        return NotFound(out result);
      var g = Gradient(p, polarity == TPolarity.epPositive);
      int best = -1;
      for (int k = 0; k < g.Length; k++)
        if (g[k] > 0 && (best < 0 || g[k] > g[best]))
          best = k;
      if (best < 0)
        return NotFound(out result);
      result = Peak(p, g, best);
      return true;
    }

    /// <summary>The mean grey value of the area across P0→P1 at each sample along P0→P2, rounded; an existing projection is refilled.</summary>
    public static bool GetNormProjectionEx(Image.IMG img, int plane, int density, Image.TArea area, ref PROJECTIONEX projection)
    {
      var p = Project(img, plane, density, area);
      if (p == null)
        return false;
      var data = projection == null ? null : Handles.Get<ProjectionData>(projection.Handle.ToInt64());
      if (data == null)
      {
        data = new ProjectionData();
        projection = new PROJECTIONEX(Handles.Add(data));
      }
      data.Values = Array.ConvertAll(p.Values, v => (int)Math.Round(v));
      return true;
    }

    public static bool CopyLongBuffer(PROJECTIONEX projection, ref TLongProjection[] buffer)
    {
      var data = projection == null ? null : Handles.Get<ProjectionData>(projection.Handle.ToInt64());
      if (data == null)
        return false;
      buffer = Array.ConvertAll(data.Values, v => new TLongProjection { val = v });
      return true;
    }
  }
}
