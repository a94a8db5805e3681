// Stand-in for the imaging SDK's ShapeFinder (pattern teach and search, not rebuilt): a model is a set
// of edge features (position relative to the model origin and gradient direction) taken from the pixels
// of an image area or from a drawn shape. The search stand-ins (ShapeFinder.SF2.cs and
// ShapeFinder.Hough.cs) compute their hits from the image's edges in the plainest honest way.
// Models are stored as text files of this stand-in's own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Cvb
{
  /// <summary>One edge feature of a model: position relative to the origin, gradient direction in degrees
  /// (image coordinates, y down) and the accumulator it votes into.</summary>
  internal struct SFFeature
  {
    internal double X, Y, Dir;
    internal int Acc;
  }

  internal sealed class SFModel : CvbObject
  {
    /// <summary>1: voting model with accumulators (SFSearch); 2: contour model (SF2Search).</summary>
    internal int Kind = 1;
    internal List<SFFeature> Features = new List<SFFeature>();
    internal int Threshold = 20;
    internal int AngularTolerance = 2;
    internal int Accumulators = 1;
    internal string Comment = "";
    // contour model
    internal int L, T, R, B;
    internal double Angle, Scale = 1;
    internal int FeatureCount = 100, MaxCoarseLayer = 5, CoarseScale;
    internal List<SFFeature> Coarse = new List<SFFeature>();
    internal ShapeFinder.SF2.TSymmetryParams Symmetry;
    internal ShapeFinder.SF2.TSearchAllParams Search = ShapeFinder.SF2.TSearchAllParams.Default;

    internal SFModel Clone()
    {
      var m = (SFModel)MemberwiseClone();
      m.RefCount = 1;
      m.Features = new List<SFFeature>(Features);
      m.Coarse = new List<SFFeature>(Coarse);
      return m;
    }

    internal double Radius()
    {
      double r = 1;
      foreach (var f in Features)
        r = Math.Max(r, Math.Sqrt(f.X * f.X + f.Y * f.Y));
      return r;
    }
  }

  /// <summary>Gradient of an image region (Sobel, magnitude scaled so that a step of height h gives h).</summary>
  internal sealed class EdgeField
  {
    internal int X0, Y0, W, H;
    internal float[] Gx, Gy, Mag;

    internal static EdgeField Compute(ImageData d, int plane, int x0, int y0, int x1, int y1)
    {
      x0 = Math.Max(0, x0); y0 = Math.Max(0, y0);
      x1 = Math.Min(d.Width - 1, x1); y1 = Math.Min(d.Height - 1, y1);
      var f = new EdgeField { X0 = x0, Y0 = y0, W = Math.Max(0, x1 - x0 + 1), H = Math.Max(0, y1 - y0 + 1) };
      int n = f.W * f.H;
      f.Gx = new float[n]; f.Gy = new float[n]; f.Mag = new float[n];
      for (int y = 0; y < f.H; y++)
        for (int x = 0; x < f.W; x++)
        {
          int ix = x + x0, iy = y + y0;
          double a = d.GetClamped(plane, ix - 1, iy - 1), b = d.GetClamped(plane, ix, iy - 1), c = d.GetClamped(plane, ix + 1, iy - 1);
          double l = d.GetClamped(plane, ix - 1, iy), r = d.GetClamped(plane, ix + 1, iy);
          double g = d.GetClamped(plane, ix - 1, iy + 1), h = d.GetClamped(plane, ix, iy + 1), k = d.GetClamped(plane, ix + 1, iy + 1);
          double gx = (c + 2 * r + k - a - 2 * l - g) / 4, gy = (g + 2 * h + k - a - 2 * b - c) / 4;
          int i = y * f.W + x;
          f.Gx[i] = (float)gx; f.Gy[i] = (float)gy; f.Mag[i] = (float)Math.Sqrt(gx * gx + gy * gy);
        }
      return f;
    }

    /// <summary>Edge points: magnitude at least the threshold and not below its neighbours across the edge.</summary>
    internal List<SFFeature> Edges(double threshold, int originX, int originY, Func<int, int, bool> skip)
    {
      var list = new List<SFFeature>();
      var mags = new List<float>();
      for (int y = 0; y < H; y++)
        for (int x = 0; x < W; x++)
        {
          int i = y * W + x;
          float m = Mag[i];
          if (m < threshold || m == 0)
            continue;
          double dir = Math.Atan2(Gy[i], Gx[i]);
          int dx = (int)Math.Round(Math.Cos(dir)), dy = (int)Math.Round(Math.Sin(dir));
          if (MagAt(x + dx, y + dy) > m || MagAt(x - dx, y - dy) > m)
            continue;
          int rx = x + X0 - originX, ry = y + Y0 - originY;
          if (skip != null && skip(rx, ry))
            continue;
          list.Add(new SFFeature { X = rx, Y = ry, Dir = dir * 180 / Math.PI });
          mags.Add(m);
        }
      // strongest first, so that a spread selection starts at the clearest edge
      var order = new int[list.Count];
      for (int i = 0; i < order.Length; i++) order[i] = i;
      Array.Sort(order, (p, q) => mags[q].CompareTo(mags[p]));
      return new List<SFFeature>(Array.ConvertAll(order, i => list[i]));
    }

    private float MagAt(int x, int y)
    {
      return x < 0 || y < 0 || x >= W || y >= H ? 0 : Mag[y * W + x];
    }
  }

  public static partial class ShapeFinder
  {
    /// <summary>Handle of a ShapeFinder model.</summary>
    public sealed class SF
    {
      public IntPtr Handle;

      public SF() { }
      public SF(IntPtr handle) { Handle = handle; }

      public static explicit operator SF(IntPtr handle) { return new SF(handle); }
      public static explicit operator SF(long handle) { return new SF(new IntPtr(handle)); }
      public static implicit operator IntPtr(SF sf) { return HandleOf(sf); }
      public static implicit operator long(SF sf) { return HandleOf(sf).ToInt64(); }
      public static bool operator ==(SF a, SF b) { return HandleOf(a) == HandleOf(b); }
      public static bool operator !=(SF a, SF b) { return HandleOf(a) != HandleOf(b); }
      public override bool Equals(object o) { return o is SF && this == (SF)o; }
      public override int GetHashCode() { return Handle.GetHashCode(); }
      internal static IntPtr HandleOf(SF sf) { return (object)sf == null ? IntPtr.Zero : sf.Handle; }
    }

    internal static SFModel Model(SF sf)
    {
      return Handles.Get<SFModel>(SF.HandleOf(sf).ToInt64());
    }

    internal static SF NewSF(SFModel model)
    {
      return model == null ? null : new SF(Handles.Add(model));
    }

    internal static SharedSF NewSharedSF(SFModel model)
    {
      return model == null ? null : new SharedSF(Handles.Add(model), false);
    }

    /// <summary>Picks up to <paramref name="count"/> features spread over the shape: each next one is the
    /// candidate farthest from those already taken.</summary>
    internal static List<SFFeature> Spread(List<SFFeature> candidates, int count)
    {
      if (count <= 0 || candidates.Count <= count)
        return new List<SFFeature>(candidates);
      var taken = new List<SFFeature>();
      var dist = new double[candidates.Count];
      for (int i = 0; i < dist.Length; i++) dist[i] = double.MaxValue;
      int next = 0;
      while (taken.Count < count)
      {
        var f = candidates[next];
        taken.Add(f);
        dist[next] = -1;
        int best = -1;
        for (int i = 0; i < dist.Length; i++)
        {
          if (dist[i] < 0) continue;
          double dx = candidates[i].X - f.X, dy = candidates[i].Y - f.Y;
          dist[i] = Math.Min(dist[i], dx * dx + dy * dy);
          if (best < 0 || dist[i] > dist[best]) best = i;
        }
        if (best < 0) break;
        next = best;
      }
      return taken;
    }

    /// <summary>Edge features of an image area given relative to the origin (x, y), clipped to the image.</summary>
    internal static List<SFFeature> LearnEdges(ImageData d, int plane, int x, int y, ref int l, ref int t, ref int r, ref int b, int threshold, Func<int, int, bool> skip)
    {
      l = Math.Max(l, -x); t = Math.Max(t, -y);
      r = Math.Min(r, d.Width - 1 - x); b = Math.Min(b, d.Height - 1 - y);
      if (r < l || b < t)
        return new List<SFFeature>();
      var field = EdgeField.Compute(d, plane, x + l, y + t, x + r, y + b);
      return field.Edges(Math.Max(1, threshold), x, y, skip);
    }

    public static bool ReleaseSF(ref SF sf)
    {
      bool done = Handles.Release(SF.HandleOf(sf).ToInt64());
      sf = null;
      return done;
    }

    public static bool LoadSF(ref SF sf, string fileName)
    {
      var m = Read(Image.ResolvePath(fileName));
      if (m == null)
        return false;
      sf = NewSF(m);
      return true;
    }

    public static bool LoadSF(ref SharedSF sf, string fileName)
    {
      var m = Read(Image.ResolvePath(fileName));
      if (m == null)
        return false;
      sf = NewSharedSF(m);
      return true;
    }

    public static bool StoreSF(SF sf, string fileName)
    {
      var m = Model(sf);
      if (m == null || string.IsNullOrEmpty(fileName))
        return false;
      try
      {
        File.WriteAllText(Image.ResolvePath(fileName), Write(m));
        return true;
      }
      catch (IOException) { return false; }
      catch (UnauthorizedAccessException) { return false; }
    }

    public static bool StoreSF(SharedSF sf, string fileName)
    {
      return StoreSF((SF)sf, fileName);
    }

    private const string FileTag = "ShapeFinderModel 1";

    private static string Write(SFModel m)
    {
      var c = CultureInfo.InvariantCulture;
      var s = new StringBuilder(FileTag + "\n");
      Action<string, object> kv = (k, v) => s.Append(k).Append('=').Append(Convert.ToString(v, c)).Append('\n');
      kv("Kind", m.Kind); kv("Threshold", m.Threshold); kv("AngularTolerance", m.AngularTolerance);
      kv("Accumulators", m.Accumulators); kv("Comment", Uri.EscapeDataString(m.Comment ?? ""));
      kv("Window", string.Join(" ", m.L, m.T, m.R, m.B)); kv("Angle", m.Angle); kv("Scale", m.Scale);
      kv("FeatureCount", m.FeatureCount); kv("MaxCoarseLayer", m.MaxCoarseLayer); kv("CoarseScale", m.CoarseScale);
      var y = m.Symmetry;
      kv("Symmetry", string.Format(c, "{0} {1} {2} {3} {4}", y.A0, y.A1, y.R0, y.R1, y.ContrastMode));
      var p = m.Search;
      kv("Search", string.Join(" ", p.LocXY, p.LocA, p.LocR, p.MaxNumSolutions, p.MinimalThreshold, p.RelativeThreshold, p.Precision));
      foreach (var f in m.Features)
        s.Append(string.Format(c, "F {0} {1} {2} {3}\n", f.X, f.Y, f.Dir, f.Acc));
      foreach (var f in m.Coarse)
        s.Append(string.Format(c, "C {0} {1} {2} {3}\n", f.X, f.Y, f.Dir, f.Acc));
      return s.ToString();
    }

    private static SFModel Read(string path)
    {
      if (string.IsNullOrEmpty(path) || !File.Exists(path))
        return null;
      var lines = File.ReadAllLines(path);
      if (lines.Length == 0 || lines[0].Trim() != FileTag)
        return null;
      var c = CultureInfo.InvariantCulture;
      var m = new SFModel();
      try
      {
        foreach (var raw in lines)
        {
          string line = raw.Trim();
          if (line.StartsWith("F ") || line.StartsWith("C "))
          {
            var v = line.Substring(2).Split(' ');
            var f = new SFFeature { X = double.Parse(v[0], c), Y = double.Parse(v[1], c), Dir = double.Parse(v[2], c), Acc = int.Parse(v[3], c) };
            (line[0] == 'F' ? m.Features : m.Coarse).Add(f);
            continue;
          }
          int eq = line.IndexOf('=');
          if (eq < 0)
            continue;
          string key = line.Substring(0, eq), value = line.Substring(eq + 1);
          var n = value.Split(' ');
          switch (key)
          {
            case "Kind": m.Kind = int.Parse(value, c); break;
            case "Threshold": m.Threshold = int.Parse(value, c); break;
            case "AngularTolerance": m.AngularTolerance = int.Parse(value, c); break;
            case "Accumulators": m.Accumulators = int.Parse(value, c); break;
            case "Comment": m.Comment = Uri.UnescapeDataString(value); break;
            case "Window": m.L = int.Parse(n[0], c); m.T = int.Parse(n[1], c); m.R = int.Parse(n[2], c); m.B = int.Parse(n[3], c); break;
            case "Angle": m.Angle = double.Parse(value, c); break;
            case "Scale": m.Scale = double.Parse(value, c); break;
            case "FeatureCount": m.FeatureCount = int.Parse(value, c); break;
            case "MaxCoarseLayer": m.MaxCoarseLayer = int.Parse(value, c); break;
            case "CoarseScale": m.CoarseScale = int.Parse(value, c); break;
            case "Symmetry":
              m.Symmetry = new SF2.TSymmetryParams { A0 = double.Parse(n[0], c), A1 = double.Parse(n[1], c), R0 = double.Parse(n[2], c), R1 = double.Parse(n[3], c), ContrastMode = int.Parse(n[4], c) };
              break;
            case "Search":
              m.Search = new SF2.TSearchAllParams(int.Parse(n[0], c), int.Parse(n[1], c), int.Parse(n[2], c), int.Parse(n[3], c), int.Parse(n[4], c), int.Parse(n[5], c), int.Parse(n[6], c));
              break;
          }
        }
      }
      catch (FormatException) { return null; }
      catch (IndexOutOfRangeException) { return null; }
      return m.Features.Count > 0 ? m : null;
    }
  }

  public class SharedSF : SharedObj
  {
    public SharedSF(IntPtr handle) : base(handle) { }
    internal SharedSF(IntPtr handle, bool share) : base(handle, share) { }

    public static implicit operator ShapeFinder.SF(SharedSF sf) { return new ShapeFinder.SF(HandleOf(sf)); }
  }
}
