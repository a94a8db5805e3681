// Stand-in for the imaging SDK's contour ShapeFinder (SF2, pattern teach and search, not rebuilt). Teach
// takes up to featureCount edge points spread over the training window. The search compares the model's
// edge points, rotated and scaled over the caller's ranges, with the edges of the search area: a coarse
// pass on every second pixel and angle, a local climb to the best pose, and for a higher precision a
// parabola fit of the gradient response for sub-pixel position and angle. Quality is the share of model
// points that find an edge of the same direction (within one pixel) at their place.
using System;
using System.Collections.Generic;

namespace Cvb
{
  public static partial class ShapeFinder
  {
    public static partial class SF2
    {
      /// <summary>Contrast modes: NORMAL needs the trained polarity, UNSIGNED takes either.</summary>
      public static class TContrastMode
      {
        public const int NORMAL = 0;
        public const int UNSIGNED = 1;
      }

      /// <summary>Precision: LOW gives whole pixels, MEDIUM and HIGH refine to sub-pixel position and angle.</summary>
      public static class TPrecision
      {
        public const int LOW = 0;
        public const int MEDIUM = 1;
        public const int HIGH = 2;
      }

      /// <summary>Angle range A0..A1 (degrees), scale range R0..R1 and contrast mode a model is searched with.</summary>
      public struct TSymmetryParams
      {
        public double A0, A1, R0, R1;
        public int ContrastMode;

        public static class ContrastModeEnum
        {
          public const int Normal = TContrastMode.NORMAL;
          public const int Both = TContrastMode.UNSIGNED;
        }
      }

      /// <summary>Search parameters. MinimalThreshold: least edge strength; RelativeThreshold: least quality in
      /// percent; LocXY/LocA/LocR: hits nearer than these (pixels, degrees, percent scale) are one object.</summary>
      public struct TSearchAllParams
      {
        public int MaxNumSolutions, MinimalThreshold, RelativeThreshold, Precision, LocXY, LocA, LocR;

        public TSearchAllParams(int locXY, int locA, int locR, int maxNumSolutions, int minimalThreshold, int relativeThreshold, int precision)
        {
          LocXY = locXY; LocA = locA; LocR = locR; MaxNumSolutions = maxNumSolutions;
          MinimalThreshold = minimalThreshold; RelativeThreshold = relativeThreshold; Precision = precision;
        }

        public static TSearchAllParams Default
        {
          get { return new TSearchAllParams(10, int.MaxValue, int.MaxValue, 100, 20, 78, TPrecision.HIGH); }
        }
      }

      /// <summary>One hit: position X, Y, quality Z (0..1), angle A (degrees) and scale R.</summary>
      public struct TSFSolution
      {
        public double X, Y, Z, A, R;

        public double[] ToDoubleArray() { return new[] { X, Y, Z, A, R }; }

        public static TSFSolution FromDoubleArray(double[] v)
        {
          return new TSFSolution { X = v[0], Y = v[1], Z = v[2], A = v[3], R = v[4] };
        }
      }

      public static SF CreateSF2(Image.IMG img, int plane, int x, int y, double angle, double scale, int l, int t, int r, int b, int threshold, int featureCount, TSymmetryParams symmetry, Image.PIXELLIST dontCare)
      {
        return CreateSF2Ex(img, plane, x, y, angle, scale, l, t, r, b, threshold, featureCount, 5, symmetry, dontCare);
      }

      /// <summary>Teaches a model from the window (l, t, r, b) around the origin (x, y); null when the window
      /// holds fewer than four edge points. Points of <paramref name="dontCare"/> (relative to the origin) are left out.</summary>
      public static SF CreateSF2Ex(Image.IMG img, int plane, int x, int y, double angle, double scale, int l, int t, int r, int b, int threshold, int featureCount, int maxCoarseLayer, TSymmetryParams symmetry, Image.PIXELLIST dontCare)
      {
        var d = Image.Data(img);
        if (d == null || plane < 0 || plane >= d.Planes || x < 0 || y < 0 || x >= d.Width || y >= d.Height)
          return null;
        var skip = new HashSet<long>();
        var dc = Image.List(dontCare);
        if (dc != null)
          foreach (var p in dc.Points)
            skip.Add(Key((int)Math.Round(p[0]), (int)Math.Round(p[1])));
        var edges = LearnEdges(d, plane, x, y, ref l, ref t, ref r, ref b, threshold, (px, py) => skip.Contains(Key(px, py)));
        var features = Spread(edges, featureCount);
        if (features.Count < 4)
          return null;
        var m = new SFModel
        {
          Kind = 2, Features = features, Threshold = threshold, FeatureCount = featureCount, MaxCoarseLayer = maxCoarseLayer,
          L = l, T = t, R = r, B = b, Angle = angle, Scale = scale, Symmetry = symmetry,
        };
        m.Coarse = features;
        // the coarsest layer (up to maxCoarseLayer halvings) that still shows enough edges
        for (int s = 1; s <= maxCoarseLayer; s++)
        {
          int f = 1 << s, w = (r - l + 1) / f, h = (b - t + 1) / f;
          if (w < 4 || h < 4)
            break;
          var small = new ImageData(1, w, h, 8);
          for (int j = 0; j < h; j++)
            for (int i = 0; i < w; i++)
            {
              double sum = 0;
              for (int v = 0; v < f; v++)
                for (int u = 0; u < f; u++)
                  sum += d.Get(plane, x + l + i * f + u, y + t + j * f + v);
              small.Set(0, i, j, sum / (f * f));
            }
          var coarse = EdgeField.Compute(small, 0, 0, 0, w - 1, h - 1).Edges(Math.Max(1, threshold), 0, 0, null);
          small.Free();
          if (coarse.Count < 4)
            break;
          m.CoarseScale = s;
          m.Coarse = Spread(coarse, featureCount).ConvertAll(c => new SFFeature { X = l + (c.X + 0.5) * f - 0.5, Y = t + (c.Y + 0.5) * f - 0.5, Dir = c.Dir });
        }
        return NewSF(m);
      }

      private static long Key(int x, int y) { return ((long)x << 32) ^ (uint)y; }

      public static bool SetSFComment(SF sf, string comment)
      {
        var m = Model(sf);
        if (m == null) return false;
        m.Comment = comment ?? "";
        return true;
      }

      public static string GetSFComment(SF sf)
      {
        var m = Model(sf);
        return m == null ? "" : m.Comment;
      }

      /// <summary>New lists (the caller owns them) of the fine and coarse features: x, y relative to the origin and direction.</summary>
      public static bool GetSF2Features(SF sf, ref Image.PIXELLIST fine, ref Image.PIXELLIST coarse, ref int coarseScale)
      {
        var m = Model(sf);
        if (m == null) return false;
        fine = ToList(m.Features);
        coarse = ToList(m.Coarse);
        coarseScale = m.CoarseScale;
        return true;
      }

      private static Image.PIXELLIST ToList(List<SFFeature> features)
      {
        var list = Image.CreatePixelList(3);
        foreach (var f in features)
          Image.AddPixel(list, new[] { f.X, f.Y, f.Dir });
        return list;
      }

      /// <summary>The training window actually used, relative to the origin.</summary>
      public static bool GetSF2TrainingWindow(SF sf, ref int l, ref int t, ref int r, ref int b)
      {
        var m = Model(sf);
        if (m == null) return false;
        l = m.L; t = m.T; r = m.R; b = m.B;
        return true;
      }

      public static bool GetSF2Symmetries(SF sf, ref TSymmetryParams symmetry)
      {
        var m = Model(sf);
        if (m == null) return false;
        symmetry = m.Symmetry;
        return true;
      }

      public static bool GetSF2SearchAllPars(SF sf, ref TSearchAllParams p)
      {
        var m = Model(sf);
        if (m == null) return false;
        p = m.Search;
        return true;
      }

      public static bool SetSF2SearchAllPars(SF sf, TSearchAllParams p)
      {
        var m = Model(sf);
        if (m == null) return false;
        m.Search = p;
        return true;
      }

      /// <summary>The gradient magnitude of one plane as an 8-bit image (clipped at 255).</summary>
      public static bool GetSF2EdgeImage(Image.IMG img, int plane, ref Image.IMG edges)
      {
        var d = Image.Data(img);
        if (d == null || plane < 0 || plane >= d.Planes) return false;
        var f = EdgeField.Compute(d, plane, 0, 0, d.Width - 1, d.Height - 1);
        var e = new ImageData(1, d.Width, d.Height, 8);
        for (int y = 0; y < d.Height; y++)
          for (int x = 0; x < d.Width; x++)
            e.Set(0, x, y, f.Mag[y * d.Width + x]);
        edges = new Image.IMG(Handles.Add(e));
        return true;
      }

      /// <summary>Half the size: each pixel is the mean of a 2x2 block.</summary>
      public static bool PyramidFilter(Image.IMG img, ref Image.IMG half)
      {
        var d = Image.Data(img);
        if (d == null || d.Width < 2 || d.Height < 2) return false;
        var h = new ImageData(d.Planes, d.Width / 2, d.Height / 2, d.DataType);
        for (int p = 0; p < d.Planes; p++)
          for (int y = 0; y < h.Height; y++)
            for (int x = 0; x < h.Width; x++)
              h.Set(p, x, y, (d.Get(p, 2 * x, 2 * y) + d.Get(p, 2 * x + 1, 2 * y) + d.Get(p, 2 * x, 2 * y + 1) + d.Get(p, 2 * x + 1, 2 * y + 1)) / 4);
        half = new Image.IMG(Handles.Add(h));
        return true;
      }

      public static bool SF2Search(SF sf, Image.IMG img, int plane, int l, int t, int r, int b, ref SharedPixelList hits)
      {
        Image.PIXELLIST list = null;
        if (!SF2Search(sf, img, plane, l, t, r, b, ref list))
          return false;
        hits = new SharedPixelList(list);
        return true;
      }

      /// <summary>Searches the model's origin in the area (l, t, r, b); the new list (the caller owns it) holds
      /// one TSFSolution per hit, best first. False when the model or image is missing.</summary>
      public static bool SF2Search(SF sf, Image.IMG img, int plane, int l, int t, int r, int b, ref Image.PIXELLIST hits)
      {
        var m = Model(sf);
        var d = Image.Data(img);
        if (m == null || m.Kind != 2 || d == null || plane < 0 || plane >= d.Planes)
          return false;
        hits = Image.CreatePixelList(5);
        foreach (var s in new ContourSearch(m, d, plane).Run(l, t, r, b))
          Image.AddPixel(hits, s.ToDoubleArray());
        return true;
      }
    }
  }

  internal sealed class ContourSearch
  {
    private readonly SFModel m;
    private readonly ImageData d;
    private readonly int plane;
    private readonly bool either;
    private readonly double threshold;
    private readonly double[] angles, scales;
    private readonly bool fullCircle;
    private EdgeField f;
    private ushort[] mask;

    internal ContourSearch(SFModel model, ImageData data, int plane)
    {
      m = model; d = data; this.plane = plane;
      var y = m.Symmetry;
      either = y.ContrastMode != ShapeFinder.SF2.TContrastMode.NORMAL;
      threshold = Math.Max(1, m.Search.MinimalThreshold);
      double radius = m.Radius();
      // one step moves the outermost point by about one pixel
      double da = Math.Max(0.25, Math.Min(10, 180 / Math.PI / radius));
      fullCircle = Math.Abs(y.A1 - y.A0) >= 360;
      angles = fullCircle ? Range(y.A0, y.A0 + 360, da, true) : Range(Math.Min(y.A0, y.A1), Math.Max(y.A0, y.A1), da, false);
      double r0 = Math.Max(0.05, Math.Min(y.R0, y.R1)), r1 = Math.Max(0.05, Math.Max(y.R0, y.R1));
      if (y.R0 <= 0 && y.R1 <= 0) r0 = r1 = 1;
      scales = Range(r0, r1, 1 / radius, false);
    }

    private static double[] Range(double a, double b, double step, bool openEnd)
    {
      int n = Math.Max(1, (int)Math.Ceiling((b - a) / step - 1e-9));
      if (b - a < 1e-9) return new[] { a };
      var v = new double[openEnd ? n : n + 1];
      for (int i = 0; i < v.Length; i++) v[i] = a + i * (b - a) / n;
      return v;
    }

    private struct Pose { internal int X, Y, A, S; internal double Score; }

    internal List<ShapeFinder.SF2.TSFSolution> Run(int l, int t, int r, int b)
    {
      var result = new List<ShapeFinder.SF2.TSFSolution>();
      l = Math.Max(0, l); t = Math.Max(0, t); r = Math.Min(d.Width - 1, r); b = Math.Min(d.Height - 1, b);
      if (r < l || b < t || m.Features.Count == 0)
        return result;
      int margin = (int)Math.Ceiling(m.Radius() * scales[scales.Length - 1]) + 3;
      f = EdgeField.Compute(d, plane, l - margin, t - margin, r + margin, b + margin);
      BuildMask();
      var p = m.Search;
      double relative = Math.Max(0, Math.Min(100, p.RelativeThreshold)) / 100.0;

      // coarse pass: every second position, angle and scale, a subset of the points, tolerant mask
      int step = Math.Max(1, (int)Math.Ceiling(m.Features.Count / 40.0));
      var subset = new List<SFFeature>();
      for (int i = 0; i < m.Features.Count; i += step) subset.Add(m.Features[i]);
      int needed = Math.Max(1, (int)Math.Ceiling(subset.Count * relative * 0.8));
      int cw = (r - l) / 2 + 1, ch = (b - t) / 2 + 1;
      var best = new Pose[cw * ch];
      var ox = new int[subset.Count]; var oy = new int[subset.Count]; var bit = new ushort[subset.Count];
      for (int ai = 0; ai < angles.Length; ai += 2)
        for (int si = 0; si < scales.Length; si += 2)
        {
          for (int j = 0; j < subset.Count; j++)
          {
            double x, y, dir;
            Place(subset[j], angles[ai], scales[si], out x, out y, out dir);
            ox[j] = (int)Math.Round(x); oy[j] = (int)Math.Round(y); bit[j] = (ushort)(1 << Bin(dir));
          }
          for (int cy = 0; cy < ch; cy++)
            for (int cx = 0; cx < cw; cx++)
            {
              int x0 = l + 2 * cx - f.X0, y0 = t + 2 * cy - f.Y0, count = 0, misses = 0, allowed = subset.Count - needed;
              for (int j = 0; j < subset.Count && misses <= allowed; j++)
              {
                int x = x0 + ox[j], y = y0 + oy[j];
                if (x >= 0 && y >= 0 && x < f.W && y < f.H && (mask[y * f.W + x] & bit[j]) != 0) count++;
                else misses++;
              }
              if (misses > allowed || count <= best[cy * cw + cx].Score)
                continue;
              best[cy * cw + cx] = new Pose { X = l + 2 * cx, Y = t + 2 * cy, A = ai, S = si, Score = count };
            }
        }

      var candidates = new List<Pose>();
      foreach (var c in best)
        if (c.Score > 0)
          candidates.Add(c);
      candidates.Sort((u, v) => v.Score.CompareTo(u.Score));
      int limit = Math.Max(20, 4 * Math.Max(1, p.MaxNumSolutions));
      var found = new List<Pose>();
      var climbed = new List<Pose>();
      foreach (var c in candidates)
      {
        if (climbed.Count >= limit) break;
        if (climbed.Exists(o => Math.Abs(o.X - c.X) <= 3 && Math.Abs(o.Y - c.Y) <= 3))
          continue;
        climbed.Add(c);
        var pose = Climb(c, l, t, r, b);
        if (pose.Score >= relative - 1e-9)
          found.Add(pose);
      }
      found.Sort((u, v) => v.Score.CompareTo(u.Score));

      double locXY = Math.Max(2, p.LocXY);
      foreach (var pose in found)
      {
        if (result.Count >= p.MaxNumSolutions) break;
        var s = Refine(pose, p.Precision);
        bool same = result.Exists(o =>
          Math.Sqrt((o.X - s.X) * (o.X - s.X) + (o.Y - s.Y) * (o.Y - s.Y)) < locXY &&
          Math.Abs(AngleDiff(o.A, s.A)) <= (double)p.LocA && Math.Abs(o.R - s.R) * 100 <= (double)p.LocR);
        if (!same)
          result.Add(s);
      }
      return result;
    }

    private static double AngleDiff(double a, double b)
    {
      double x = (a - b) % 360;
      if (x > 180) x -= 360;
      if (x < -180) x += 360;
      return x;
    }

    private void Place(SFFeature ft, double angle, double scale, out double x, out double y, out double dir)
    {
      double a = angle * Math.PI / 180, c = Math.Cos(a) * scale, s = Math.Sin(a) * scale;
      x = c * ft.X - s * ft.Y;
      y = s * ft.X + c * ft.Y;
      dir = ft.Dir + angle;
    }

    private static int Bin(double degrees)
    {
      int b = (int)Math.Round(degrees / 22.5) % 16;
      return b < 0 ? b + 16 : b;
    }

    /// <summary>Per pixel the direction bins (±1 bin, either polarity if asked) of the edges within two pixels.</summary>
    private void BuildMask()
    {
      var own = new ushort[f.W * f.H];
      for (int i = 0; i < own.Length; i++)
      {
        if (f.Mag[i] < threshold || f.Mag[i] == 0) continue;
        int b = Bin(Math.Atan2(f.Gy[i], f.Gx[i]) * 180 / Math.PI);
        int bits = (1 << b) | (1 << ((b + 1) % 16)) | (1 << ((b + 15) % 16));
        if (either) bits |= ((bits << 8) | (bits >> 8)) & 0xFFFF;
        own[i] = (ushort)bits;
      }
      var row = new ushort[own.Length];
      for (int y = 0; y < f.H; y++)
        for (int x = 0; x < f.W; x++)
        {
          int v = 0;
          for (int u = Math.Max(0, x - 2); u <= Math.Min(f.W - 1, x + 2); u++) v |= own[y * f.W + u];
          row[y * f.W + x] = (ushort)v;
        }
      mask = new ushort[own.Length];
      for (int y = 0; y < f.H; y++)
        for (int x = 0; x < f.W; x++)
        {
          int v = 0;
          for (int w = Math.Max(0, y - 2); w <= Math.Min(f.H - 1, y + 2); w++) v |= row[w * f.W + x];
          mask[y * f.W + x] = (ushort)v;
        }
    }

    /// <summary>Share of model points with an edge of the expected direction within one pixel, weighted by how
    /// well the directions agree.</summary>
    private double Quality(int px, int py, double angle, double scale)
    {
      double sum = 0;
      foreach (var ft in m.Features)
      {
        double x, y, dir;
        Place(ft, angle, scale, out x, out y, out dir);
        double ex = Math.Cos(dir * Math.PI / 180), ey = Math.Sin(dir * Math.PI / 180), bestDot = 0;
        int cx = (int)Math.Round(px + x) - f.X0, cy = (int)Math.Round(py + y) - f.Y0;
        for (int v = cy - 1; v <= cy + 1; v++)
          for (int u = cx - 1; u <= cx + 1; u++)
          {
            if (u < 0 || v < 0 || u >= f.W || v >= f.H) continue;
            int i = v * f.W + u;
            if (f.Mag[i] < threshold || f.Mag[i] == 0) continue;
            double dot = (f.Gx[i] * ex + f.Gy[i] * ey) / f.Mag[i];
            if (either) dot = Math.Abs(dot);
            bestDot = Math.Max(bestDot, dot);
          }
        sum += bestDot;
      }
      return sum / m.Features.Count;
    }

    private int Wrap(int ai)
    {
      if (!fullCircle) return ai;
      return (ai % angles.Length + angles.Length) % angles.Length;
    }

    /// <summary>Moves a coarse pose one step at a time (position, angle, scale) while its quality grows.</summary>
    private Pose Climb(Pose c, int l, int t, int r, int b)
    {
      c.Score = Quality(c.X, c.Y, angles[c.A], scales[c.S]);
      for (int iteration = 0; iteration < 30; iteration++)
      {
        var next = c;
        foreach (var move in Moves)
        {
          var q = new Pose { X = c.X + move[0], Y = c.Y + move[1], A = Wrap(c.A + move[2]), S = c.S + move[3] };
          if (q.X < l || q.Y < t || q.X > r || q.Y > b || q.A < 0 || q.A >= angles.Length || q.S < 0 || q.S >= scales.Length)
            continue;
          q.Score = Quality(q.X, q.Y, angles[q.A], scales[q.S]);
          if (q.Score > next.Score + 1e-12)
            next = q;
        }
        if (next.X == c.X && next.Y == c.Y && next.A == c.A && next.S == c.S)
          break;
        c = next;
      }
      return c;
    }

    private static readonly int[][] Moves =
    {
      new[] { 1, 0, 0, 0 }, new[] { -1, 0, 0, 0 }, new[] { 0, 1, 0, 0 }, new[] { 0, -1, 0, 0 },
      new[] { 1, 1, 0, 0 }, new[] { -1, -1, 0, 0 }, new[] { 1, -1, 0, 0 }, new[] { -1, 1, 0, 0 },
      new[] { 0, 0, 1, 0 }, new[] { 0, 0, -1, 0 }, new[] { 0, 0, 0, 1 }, new[] { 0, 0, 0, -1 },
    };

    /// <summary>Gradient response along the expected directions at sub-pixel places (bilinear).</summary>
    private double Response(double px, double py, double angle, double scale)
    {
      double sum = 0;
      foreach (var ft in m.Features)
      {
        double x, y, dir;
        Place(ft, angle, scale, out x, out y, out dir);
        double gx = Sample(f.Gx, px + x - f.X0, py + y - f.Y0), gy = Sample(f.Gy, px + x - f.X0, py + y - f.Y0);
        double dot = gx * Math.Cos(dir * Math.PI / 180) + gy * Math.Sin(dir * Math.PI / 180);
        sum += either ? Math.Abs(dot) : Math.Max(0, dot);
      }
      return sum;
    }

    private double Sample(float[] g, double x, double y)
    {
      int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
      if (x0 < 0 || y0 < 0 || x0 + 1 >= f.W || y0 + 1 >= f.H) return 0;
      double u = x - x0, v = y - y0;
      int i = y0 * f.W + x0;
      return (1 - v) * ((1 - u) * g[i] + u * g[i + 1]) + v * ((1 - u) * g[i + f.W] + u * g[i + f.W + 1]);
    }

    private static double Vertex(double minus, double mid, double plus, double h)
    {
      double den = minus - 2 * mid + plus;
      if (den >= 0) return 0;
      return Math.Max(-h, Math.Min(h, h * (minus - plus) / (2 * den)));
    }

    /// <summary>The solution of a pose, refined to sub-pixel position and angle unless the precision is LOW.</summary>
    private ShapeFinder.SF2.TSFSolution Refine(Pose pose, int precision)
    {
      double x = pose.X, y = pose.Y, a = angles[pose.A], s = scales[pose.S];
      double da = angles.Length > 1 ? Math.Abs(angles[1] - angles[0]) : 0;
      // where several whole-pixel places have the same quality, take the one with the strongest response
      for (int step = 0; step < 3 && precision > 0; step++)
      {
        double bx = x, by = y, best = Response(x, y, a, s);
        for (int v = -1; v <= 1; v++)
          for (int u = -1; u <= 1; u++)
          {
            double r = Response(x + u, y + v, a, s);
            if (r > best + 1e-9) { best = r; bx = x + u; by = y + v; }
          }
        if (bx == x && by == y) break;
        x = bx; y = by;
      }
      for (int round = 0; round < precision && round < 2; round++)
      {
        double h = round == 0 ? 1 : 0.5;
        double mid = Response(x, y, a, s);
        x += Vertex(Response(x - h, y, a, s), mid, Response(x + h, y, a, s), h);
        mid = Response(x, y, a, s);
        y += Vertex(Response(x, y - h, a, s), mid, Response(x, y + h, a, s), h);
        if (da > 0)
        {
          double ha = da * h;
          mid = Response(x, y, a, s);
          a += Vertex(Response(x, y, a - ha, s), mid, Response(x, y, a + ha, s), ha);
        }
      }
      return new ShapeFinder.SF2.TSFSolution { X = x, Y = y, Z = pose.Score, A = m.Angle + a, R = m.Scale * s };
    }
  }
}
