// Stand-in for the imaging SDK's pattern classifier: normalised cross-correlation of feature windows, the
// plain computation the search and learning stand-ins rest on.
using System;

namespace Stemmer.Cvb.Minos
{
  internal static partial class Correlation
  {
    /// <summary>
    /// The feature window's pixels at a position, zero mean and unit length (all zero when flat); the
    /// don't-care pixels of an overlay-capable image (lowest bit set) are NaN and left out.
    /// </summary>
    internal static double[] Template(ImagePlane plane, Point2D at, Rect window)
    {
      var t = new double[window.Width * window.Height];
      bool masked = plane.Parent.HasOverlayMask;
      int i = 0, n = 0;
      for (int y = window.Top; y <= window.Bottom; y++)
        for (int x = window.Left; x <= window.Right; x++)
        {
          double v = plane.GetPixel(at.X + x, at.Y + y);
          t[i++] = masked && (((long)v) & 1) != 0 ? double.NaN : v;
        }
      double mean = 0, norm = 0;
      foreach (var v in t) if (!double.IsNaN(v)) { mean += v; n++; }
      mean /= Math.Max(1, n);
      for (i = 0; i < t.Length; i++) if (!double.IsNaN(t[i])) { t[i] -= mean; norm += t[i] * t[i]; }
      norm = Math.Sqrt(norm);
      for (i = 0; i < t.Length; i++) if (!double.IsNaN(t[i])) t[i] = norm > 0 ? t[i] / norm : 0;
      return t;
    }

    /// <summary>A plane's grey values with running sums for the window statistics.</summary>
    internal sealed partial class Plane
    {
      internal readonly int Width, Height;
      private readonly double[] _v;
      private readonly double[] _sum, _sumSq;

      internal Plane(ImagePlane plane)
      {
        Width = plane.Parent.Width;
        Height = plane.Parent.Height;
        _v = new double[Width * Height];
        _sum = new double[(Width + 1) * (Height + 1)];
        _sumSq = new double[(Width + 1) * (Height + 1)];
        for (int y = 0; y < Height; y++)
        {
          double row = 0, rowSq = 0;
          for (int x = 0; x < Width; x++)
          {
            double v = plane.GetPixel(x, y);
            _v[y * Width + x] = v;
            row += v; rowSq += v * v;
            _sum[(y + 1) * (Width + 1) + x + 1] = _sum[y * (Width + 1) + x + 1] + row;
            _sumSq[(y + 1) * (Width + 1) + x + 1] = _sumSq[y * (Width + 1) + x + 1] + rowSq;
          }
        }
      }

      /// <summary>True when the window placed at the position lies inside the plane.</summary>
      internal bool Fits(Point2D at, Rect window)
        => at.X + window.Left >= 0 && at.Y + window.Top >= 0 && at.X + window.Right < Width && at.Y + window.Bottom < Height;

      /// <summary>Correlation coefficient (-1..1) of the template with the window at the position; -1 outside.</summary>
      internal double Score(double[] template, Point2D at, Rect window)
      {
        if (!Fits(at, window))
          return -1;
        int l = at.X + window.Left, t = at.Y + window.Top, r = at.X + window.Right + 1, b = at.Y + window.Bottom + 1;
        int n = window.Width * window.Height, w1 = Width + 1;
        double s = _sum[b * w1 + r] - _sum[t * w1 + r] - _sum[b * w1 + l] + _sum[t * w1 + l];
        double sq = _sumSq[b * w1 + r] - _sumSq[t * w1 + r] - _sumSq[b * w1 + l] + _sumSq[t * w1 + l];
        double dot = 0;
        int i = 0;
        for (int y = t; y < b; y++)
        {
          int row = y * Width;
          for (int x = l; x < r; x++)
          {
            double tv = template[i++], v = _v[row + x];
            if (double.IsNaN(tv))
            {
              // A don't-care pixel of the template: out of the window's statistics too.
              s -= v; sq -= v * v; n--;
            }
            else
              dot += tv * v;
          }
        }
        double var = n > 0 ? sq - s * s / n : 0;
        if (var <= 1e-9)
          return 0;
        return dot / Math.Sqrt(var);
      }
    }
  }
}
