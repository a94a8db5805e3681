// Stand-in for the imaging SDK's DNC object finder in dense point clouds. The finder holds a height model:
// a grid of z values of the object as the sensor sees it. Find correlates the model with the cloud's z
// values (normalised cross-correlation over the points valid in both, so that the object's height above
// the ground does not matter), climbs from grid points to the correlation's peaks and reports the cloud
// point at the model's centre. Only the position is found: the rotation of every hit is 0 about the z axis.
// Finder file (.dnc, text, invariant culture):
//   DNC
//   Resolution <r>
//   Fringe <f>
//   Model <width> <height>
//   then <height> lines of <width> z values ("NaN" where the model has no point)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Stemmer.Cvb.Dnc.Search;

namespace Stemmer.Cvb.Dnc
{
  /// <summary>The parameters a finder was taught with.</summary>
  public partial struct TeachParameters
  {
  }

  public partial class Finder : IDisposable
  {
    private readonly double _resolution, _fringe;
    private readonly double[,] _model;

    private Finder(double resolution, double fringe, double[,] model)
    {
      _resolution = resolution;
      _fringe = fringe;
      _model = model;
    }

    /// <summary>Loads a finder file.</summary>
    public static Finder FromFile(string fileName)
    {
      string path = Image.ResolvePath(fileName);
      if (!File.Exists(path))
        throw new CvbException($"File not found: {fileName}", new FileNotFoundException(null, path));
      var inv = CultureInfo.InvariantCulture;
      var lines = File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
      try
      {
        if (lines[0] != "DNC")
          throw new FormatException();
        double resolution = 0, fringe = 0;
        int at = 1;
        for (; !lines[at].StartsWith("Model"); at++)
        {
          var kv = lines[at].Split(' ');
          if (kv[0] == "Resolution") resolution = double.Parse(kv[1], inv);
          if (kv[0] == "Fringe") fringe = double.Parse(kv[1], inv);
        }
        var size = lines[at].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int w = int.Parse(size[1], inv), h = int.Parse(size[2], inv);
        var model = new double[h, w];
        for (int y = 0; y < h; y++)
        {
          var row = lines[at + 1 + y].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
          for (int x = 0; x < w; x++)
            model[y, x] = double.Parse(row[x], inv);
        }
        return new Finder(resolution, fringe, model);
      }
      catch (Exception ex) when (ex is FormatException || ex is ArgumentOutOfRangeException || ex is IndexOutOfRangeException || ex is OverflowException)
      {
        throw new CvbException($"{fileName} is not a DNC finder file.", ex);
      }
    }

    /// <summary>The teach parameters, with the model's resolution and fringe.</summary>
    public TeachParameters GetTeachParameters(out double resolution, out double fringe)
    {
      resolution = _resolution;
      fringe = _fringe;
      return new TeachParameters();
    }

    /// <summary>
    /// Finds the object: hits with a score (correlation) of at least MinScore where at least MinCoverage of
    /// the model's points are measured, best first, at most PartsToFind (all when 0), none closer to a
    /// better one than half the model's size.
    /// </summary>
    public SearchResult[] Find(DensePointCloud cloud, SearchParameters parameters)
    {
      var b = cloud.Check().Points;
      int mh = _model.GetLength(0), mw = _model.GetLength(1), cw = cloud.LatticeSize.Width, ch = cloud.LatticeSize.Height;
      if (mw > cw || mh > ch)
        return new SearchResult[0];
      var z = new double[ch, cw];
      for (int y = 0; y < ch; y++)
        for (int x = 0; x < cw; x++)
          z[y, x] = b[y * cw + x].C > 0 ? b[y * cw + x].Z : double.NaN;
      int modelPoints = _model.Cast<double>().Count(v => !double.IsNaN(v));

      double Score(int u, int v)
      {
        var pairs = new List<Tuple<double, double>>();
        for (int y = 0; y < mh; y++)
          for (int x = 0; x < mw; x++)
            if (!double.IsNaN(_model[y, x]) && !double.IsNaN(z[v + y, u + x]))
              pairs.Add(Tuple.Create(_model[y, x], z[v + y, u + x]));
        if (pairs.Count < 2 || pairs.Count < parameters.MinCoverage * modelPoints)
          return 0;
        double ma = pairs.Average(p => p.Item1), mb = pairs.Average(p => p.Item2);
        double sab = pairs.Sum(p => (p.Item1 - ma) * (p.Item2 - mb)), saa = pairs.Sum(p => (p.Item1 - ma) * (p.Item1 - ma)), sbb = pairs.Sum(p => (p.Item2 - mb) * (p.Item2 - mb));
        return saa > 1e-12 && sbb > 1e-12 ? Math.Max(0, sab / Math.Sqrt(saa * sbb)) : 0;
      }

      int pitch = Math.Max(1, Math.Min(mw, mh) / 4);
      var hits = new List<Tuple<int, int, double>>();
      for (int gv = 0; gv <= ch - mh; gv += pitch)
        for (int gu = 0; gu <= cw - mw; gu += pitch)
        {
          int u = gu, v = gv;
          double s = Score(u, v);
          while (true)
          {
            int bu = u, bv = v;
            double bs = s;
            for (int dv = -1; dv <= 1; dv++)
              for (int du = -1; du <= 1; du++)
                if (u + du >= 0 && v + dv >= 0 && u + du <= cw - mw && v + dv <= ch - mh && (du != 0 || dv != 0))
                {
                  double t = Score(u + du, v + dv);
                  if (t > bs) { bu = u + du; bv = v + dv; bs = t; }
                }
            if (bu == u && bv == v)
              break;
            u = bu; v = bv; s = bs;
          }
          if (s >= parameters.MinScore)
            hits.Add(Tuple.Create(u, v, s));
        }

      double minDistance = Math.Max(mw, mh) / 2.0;
      var kept = new List<Tuple<int, int, double>>();
      foreach (var h in hits.OrderByDescending(h => h.Item3))
        if ((parameters.PartsToFind <= 0 || kept.Count < parameters.PartsToFind)
          && kept.All(k => Math.Sqrt((k.Item1 - h.Item1) * (k.Item1 - h.Item1) + (k.Item2 - h.Item2) * (k.Item2 - h.Item2)) >= minDistance))
          kept.Add(h);

      return kept.Select(h => new SearchResult(h.Item3, Centre(b, cw, z, h.Item1, h.Item2, mw, mh), new Point3Dd(0, 0, 1), Angle.FromDegrees(0))).ToArray();
    }

    /// <summary>The cloud point at the model's centre, else the mean of the measured points under the model.</summary>
    private static Point3Dd Centre(Point3Dcf[] b, int cw, double[,] z, int u, int v, int mw, int mh)
    {
      int cx = u + mw / 2, cy = v + mh / 2;
      if (!double.IsNaN(z[cy, cx]))
        return new Point3Dd(b[cy * cw + cx].X, b[cy * cw + cx].Y, b[cy * cw + cx].Z);
      var points = new List<Point3Dd>();
      for (int y = v; y < v + mh; y++)
        for (int x = u; x < u + mw; x++)
          if (!double.IsNaN(z[y, x]))
            points.Add(new Point3Dd(b[y * cw + x].X, b[y * cw + x].Y, b[y * cw + x].Z));
      return new Point3Dd(points.Average(p => p.X), points.Average(p => p.Y), points.Average(p => p.Z));
    }

    public void Dispose() { }
  }
}
