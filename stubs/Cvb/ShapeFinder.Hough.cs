// Stand-in for the imaging SDK's accumulating ShapeFinder (SFSearch and the model operations, pattern
// search not rebuilt): every edge pixel of the search area votes, for each model feature of about the same
// gradient direction, for the origin the feature would put the object at (a generalised Hough transform).
// Rotation-invariant models hold rotated copies of the features in several accumulators; the hit is the
// accumulator cell with the most votes.
using System;
using System.Collections.Generic;

namespace Cvb
{
  public static partial class ShapeFinder
  {
    /// <summary>Gradient operator of a model; the stand-in computes one gradient (Sobel) for every type.</summary>
    public enum TSFGradientType { }

    private const int DirectionBins = 64;

    private static int DirBin(double degrees)
    {
      int b = (int)Math.Round(degrees * DirectionBins / 360.0) % DirectionBins;
      return b < 0 ? b + DirectionBins : b;
    }

    private static SharedSF Derived(SF sf, Func<SFModel, SFModel> make)
    {
      var m = Model(sf);
      if (m == null)
        return null;
      return NewSharedSF(make(m.Clone()));
    }

    private static SFModel Transformed(SFModel m, double a11, double a12, double a21, double a22, double dx, double dy)
    {
      // directions are normals: they transform with the inverse transposed matrix
      double det = a11 * a22 - a12 * a21;
      if (Math.Abs(det) < 1e-12)
        return null;
      var list = new List<SFFeature>();
      foreach (var f in m.Features)
      {
        double nx = Math.Cos(f.Dir * Math.PI / 180), ny = Math.Sin(f.Dir * Math.PI / 180);
        double tx = (a22 * nx - a21 * ny) / det, ty = (-a12 * nx + a11 * ny) / det;
        list.Add(new SFFeature { X = a11 * f.X + a12 * f.Y + dx, Y = a21 * f.X + a22 * f.Y + dy, Dir = Math.Atan2(ty, tx) * 180 / Math.PI, Acc = f.Acc });
      }
      m.Features = list;
      return m;
    }

    public static int GetSFThreshold(SF sf)
    {
      var m = Model(sf);
      return m == null ? 0 : m.Threshold;
    }

    /// <summary>How many direction steps (of 360/64 degrees) an edge may differ from a feature and still vote.</summary>
    public static int GetSFAngularTolerance(SF sf)
    {
      var m = Model(sf);
      return m == null ? 0 : m.AngularTolerance;
    }

    public static bool SetSFAngularTolerance(SF sf, int tolerance)
    {
      var m = Model(sf);
      if (m == null || tolerance < 0) return false;
      m.AngularTolerance = tolerance;
      return true;
    }

    /// <summary>A picture of the model: its features white on black around the origin (grey cross); the
    /// caller releases it.</summary>
    public static Image.IMG GetSFImage(int kind, SF sf)
    {
      var m = Model(sf);
      if (m == null || m.Features.Count == 0)
        return null;
      double minX = 0, minY = 0, maxX = 0, maxY = 0;
      foreach (var f in m.Features)
      {
        minX = Math.Min(minX, f.X); minY = Math.Min(minY, f.Y);
        maxX = Math.Max(maxX, f.X); maxY = Math.Max(maxY, f.Y);
      }
      int ox = (int)Math.Ceiling(-minX) + 3, oy = (int)Math.Ceiling(-minY) + 3;
      var d = new ImageData(1, ox + (int)Math.Ceiling(maxX) + 4, oy + (int)Math.Ceiling(maxY) + 4, 8);
      for (int i = -2; i <= 2; i++)
      {
        d.Set(0, ox + i, oy, 128);
        d.Set(0, ox, oy + i, 128);
      }
      foreach (var f in m.Features)
        d.Set(0, ox + (int)Math.Round(f.X), oy + (int)Math.Round(f.Y), 255);
      return new Image.IMG(Handles.Add(d));
    }

    public static SharedSF CreateDuplicateSharedSF(SF sf)
    {
      return Derived(sf, m => m);
    }

    /// <summary>Both models' features in one model; feature i of either model votes into its own accumulator index.</summary>
    public static SharedSF MergeSharedSF(SF a, SF b)
    {
      var mb = Model(b);
      if (mb == null) return null;
      return Derived(a, m =>
      {
        m.Features.AddRange(mb.Features);
        m.Accumulators = Math.Max(m.Accumulators, mb.Accumulators);
        return m;
      });
    }

    /// <summary>Both models in one: the second model's accumulators follow the first one's, so the hit index tells which was found.</summary>
    public static SharedSF ConcatenateSharedSF(SF a, SF b)
    {
      var mb = Model(b);
      if (mb == null) return null;
      return Derived(a, m =>
      {
        foreach (var f in mb.Features)
          m.Features.Add(new SFFeature { X = f.X, Y = f.Y, Dir = f.Dir, Acc = f.Acc + m.Accumulators });
        m.Accumulators += mb.Accumulators;
        return m;
      });
    }

    /// <summary>The model for the opposite contrast: every feature direction reversed.</summary>
    public static SharedSF CreateContrastReversedSharedSF(SF sf)
    {
      return Derived(sf, m =>
      {
        m.Features = m.Features.ConvertAll(f => new SFFeature { X = f.X, Y = f.Y, Dir = f.Dir + 180, Acc = f.Acc });
        return m;
      });
    }

    /// <summary>Rotated copies of the model from a0 to a1 degrees: nAcc accumulators of rotPerAcc rotations
    /// each, so the hit index tells the rotation range.</summary>
    public static SharedSF CreateRSymmetricSharedSF(SF sf, double a0, double a1, int nAcc, int rotPerAcc)
    {
      if (nAcc < 1 || rotPerAcc < 1)
        return null;
      return Derived(sf, m =>
      {
        int n = nAcc * rotPerAcc;
        var all = new List<SFFeature>();
        for (int k = 0; k < n; k++)
        {
          double a = (a0 + k * (a1 - a0) / n) * Math.PI / 180;
          var turned = Transformed(m.Clone(), Math.Cos(a), -Math.Sin(a), Math.Sin(a), Math.Cos(a), 0, 0);
          foreach (var f in turned.Features)
            all.Add(new SFFeature { X = f.X, Y = f.Y, Dir = f.Dir, Acc = k / rotPerAcc });
        }
        m.Features = all;
        m.Accumulators = nAcc;
        return m;
      });
    }

    public static SharedSF CreateTransformedSharedSF(SF sf, Image.TMatrix matrix)
    {
      return Derived(sf, m => Transformed(m, matrix.A11, matrix.A12, matrix.A21, matrix.A22, 0, 0));
    }

    public static SharedSF CreateTranslatedSharedSF(SF sf, int dx, int dy)
    {
      return Derived(sf, m => Transformed(m, 1, 0, 0, 1, dx, dy));
    }

    /// <summary>A model from the edges of the window (l, t, r, b) around the origin (x, y); null when it holds
    /// fewer than four edge points.</summary>
    public static SharedSF CreateSharedSFFromImage(long img, int plane, int x, int y, int l, int t, int r, int b, int threshold, TSFGradientType gradient)
    {
      var d = Handles.Get<ImageData>(img);
      if (d == null || plane < 0 || plane >= d.Planes || x < 0 || y < 0 || x >= d.Width || y >= d.Height)
        return null;
      var features = Spread(LearnEdges(d, plane, x, y, ref l, ref t, ref r, ref b, threshold, null), 300);
      if (features.Count < 4)
        return null;
      return NewSharedSF(new SFModel { Features = features, Threshold = threshold, L = l, T = t, R = r, B = b });
    }

    /// <summary>A bright disc of the given radius on a dark ground, origin at its centre.</summary>
    public static SharedSF CreateSharedSFCircle(double radius, int threshold, TSFGradientType gradient)
    {
      if (radius < 1)
        return null;
      var m = new SFModel { Threshold = threshold };
      int n = (int)Math.Ceiling(2 * Math.PI * radius);
      for (int i = 0; i < n; i++)
      {
        double a = 2 * Math.PI * i / n;
        m.Features.Add(new SFFeature { X = radius * Math.Cos(a), Y = radius * Math.Sin(a), Dir = a * 180 / Math.PI + 180 });
      }
      return NewSharedSF(m);
    }

    /// <summary>An edge segment of the given length centred on the origin, at the given angle (degrees), brighter
    /// towards angle + 90 degrees (below it for angle 0).</summary>
    public static SharedSF CreateSharedSFSegment(double angle, double length, int threshold, TSFGradientType gradient)
    {
      if (length < 1)
        return null;
      var m = new SFModel { Threshold = threshold };
      double a = angle * Math.PI / 180;
      for (int i = 0; i <= (int)length; i++)
      {
        double s = i - length / 2;
        m.Features.Add(new SFFeature { X = s * Math.Cos(a), Y = s * Math.Sin(a), Dir = angle + 90 });
      }
      return NewSharedSF(m);
    }

    /// <summary>Lets the edges of the area (l, t, r, b) vote for the model's origin in cells of pitch x pitch
    /// pixels. Gives the best cell (its centre, accumulator index and votes) and the votes of that
    /// accumulator as an image of the input's size. False when the model or image is missing.</summary>
    public static bool SFSearch(SF sf, long img, int plane, int l, int t, int r, int b, int pitch, ref int x, ref int y, ref int index, ref int score, ref SharedImg accumulator)
    {
      var m = Model(sf);
      var d = Handles.Get<ImageData>(img);
      if (m == null || d == null || plane < 0 || plane >= d.Planes || pitch < 1)
        return false;
      l = Math.Max(0, l); t = Math.Max(0, t); r = Math.Min(d.Width - 1, r); b = Math.Min(d.Height - 1, b);
      if (r < l || b < t)
        return false;
      var byBin = new List<SFFeature>[DirectionBins];
      for (int i = 0; i < DirectionBins; i++) byBin[i] = new List<SFFeature>();
      foreach (var f in m.Features)
        byBin[DirBin(f.Dir)].Add(f);
      int cw = (d.Width + pitch - 1) / pitch, ch = (d.Height + pitch - 1) / pitch;
      var votes = new int[m.Accumulators, cw * ch];
      var field = EdgeField.Compute(d, plane, l, t, r, b);
      int tol = Math.Min(m.AngularTolerance, DirectionBins / 2 - 1);
      for (int j = 0; j < field.H; j++)
        for (int i = 0; i < field.W; i++)
        {
          int k = j * field.W + i;
          if (field.Mag[k] < Math.Max(1, m.Threshold) || field.Mag[k] == 0)
            continue;
          int bin = DirBin(Math.Atan2(field.Gy[k], field.Gx[k]) * 180 / Math.PI);
          for (int dt = -tol; dt <= tol; dt++)
            foreach (var f in byBin[(bin + dt + DirectionBins) % DirectionBins])
            {
              int ox = (int)Math.Round(i + field.X0 - f.X), oy = (int)Math.Round(j + field.Y0 - f.Y);
              if (ox >= 0 && oy >= 0 && ox < d.Width && oy < d.Height)
                votes[f.Acc, oy / pitch * cw + ox / pitch]++;
            }
        }
      int bestAcc = 0, bestCell = -1, best = -1;
      for (int a = 0; a < m.Accumulators; a++)
        for (int c = 0; c < cw * ch; c++)
        {
          int cx = c % cw * pitch + (pitch - 1) / 2, cy = c / cw * pitch + (pitch - 1) / 2;
          if (votes[a, c] > best && cx >= l && cx <= r && cy >= t && cy <= b)
          {
            best = votes[a, c]; bestAcc = a; bestCell = c;
          }
        }
      if (bestCell < 0)
        return false;
      x = bestCell % cw * pitch + (pitch - 1) / 2;
      y = bestCell / cw * pitch + (pitch - 1) / 2;
      index = bestAcc;
      score = best;
      var acc = new ImageData(1, d.Width, d.Height, 8);
      for (int v = 0; v < d.Height; v++)
        for (int u = 0; u < d.Width; u++)
          acc.Set(0, u, v, best == 0 ? 0 : 255.0 * votes[bestAcc, v / pitch * cw + u / pitch] / best);
      accumulator = Image.NewImage(acc);
      return true;
    }
  }
}
