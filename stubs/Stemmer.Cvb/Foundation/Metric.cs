// Stand-in for the imaging SDK's metric calibration with the AQS12 calibration piece. Heavy in the real
// product; here the plainest honest form: the segmentor keeps the cloud's valid points whose whole
// WindowSize x WindowSize lattice neighbourhood is valid, and splits them by k-means into twelve clusters,
// whose centres are the measured reference points. These are matched to the piece's points by trying the
// piece triples that fit three far-apart measured points and keeping the match of least squared error; the
// transformation is the least-squares rigid fit (Horn's quaternion method) of the measured points onto the
// piece's points.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Stemmer.Cvb.Foundation
{
  public enum SegmentationMethod
  {
    KmeansClustering,
  }

  /// <summary>The calibration piece: its twelve reference points in the world frame.</summary>
  public partial class AQS12Piece
  {
    /// <param name="points">The twelve reference points.</param>
    /// <param name="zOffset">Added to every point's z (a base the piece stands on).</param>
    public AQS12Piece(Point3Dd[] points, double zOffset)
    {
      if (points == null || points.Length != 12)
        throw new ArgumentException("The AQS12 piece has twelve reference points.", nameof(points));
      Points = points.Select(p => new Point3Dd(p.X, p.Y, p.Z + zOffset)).ToArray();
    }

    public Point3Dd[] Points { get; }
  }

  /// <summary>Finds the piece's twelve reference points in a dense point cloud.</summary>
  public partial class AQS12DensePointCloudSegmentor
  {
    public AQS12DensePointCloudSegmentor(SegmentationMethod method)
    {
      Method = method;
    }

    public SegmentationMethod Method { get; }

    /// <summary>Side of the lattice neighbourhood that must be valid around a point for it to be used.</summary>
    public int WindowSize { get; set; } = 3;

    /// <summary>The centres of the twelve clusters of the usable points.</summary>
    internal Point3Dd[] Segment(DensePointCloud cloud)
    {
      var size = cloud.LatticeSize;
      var all = cloud.Check().Points;
      Func<int, int, bool> valid = (x, y) => x >= 0 && y >= 0 && x < size.Width && y < size.Height
        && !float.IsNaN(all[y * size.Width + x].X) && !float.IsNaN(all[y * size.Width + x].Y) && !float.IsNaN(all[y * size.Width + x].Z);
      int h = Math.Max(0, WindowSize / 2);
      var points = new List<Point3Dd>();
      for (int y = 0; y < size.Height; y++)
        for (int x = 0; x < size.Width; x++)
        {
          bool whole = true;
          for (int dy = -h; dy <= h && whole; dy++)
            for (int dx = -h; dx <= h && whole; dx++)
              whole = valid(x + dx, y + dy);
          if (whole)
          {
            var p = all[y * size.Width + x];
            points.Add(new Point3Dd(p.X, p.Y, p.Z));
          }
        }
      if (points.Count < 12)
        throw new CvbException($"Only {points.Count} usable points in the cloud; the piece needs at least twelve.");
      return KMeans(points, 12);
    }

    /// <summary>Lloyd's k-means, seeded with points far apart from each other.</summary>
    private static Point3Dd[] KMeans(List<Point3Dd> points, int k)
    {
      var centres = new List<Point3Dd> { points[0] };
      while (centres.Count < k)
        centres.Add(points.OrderByDescending(p => centres.Min(c => (p - c).Length)).First());
      var label = new int[points.Count];
      for (int iteration = 0; iteration < 100; iteration++)
      {
        bool changed = false;
        for (int i = 0; i < points.Count; i++)
        {
          int best = 0;
          for (int c = 1; c < k; c++)
            if ((points[i] - centres[c]).Length < (points[i] - centres[best]).Length)
              best = c;
          changed |= best != label[i];
          label[i] = best;
        }
        for (int c = 0; c < k; c++)
        {
          var members = points.Where((p, i) => label[i] == c).ToList();
          if (members.Count > 0)
            centres[c] = new Point3Dd(members.Average(p => p.X), members.Average(p => p.Y), members.Average(p => p.Z));
        }
        if (!changed && iteration > 0)
          break;
      }
      return centres.ToArray();
    }
  }

  public static partial class Metric
  {
    /// <summary>
    /// The rigid transformation that moves the cloud's frame onto the piece's (world) frame.
    /// <paramref name="idealPointCloud"/> gets the measured reference points moved by it, in the order
    /// of the piece's points.
    /// </summary>
    public static AffineMatrix3D CalculateRigidBodyTransformationFromAqs12Piece(DensePointCloud cloud,
      AQS12DensePointCloudSegmentor segmentor, AQS12Piece piece, out Point3Dd[] idealPointCloud)
    {
      if (cloud == null)
        throw new ArgumentNullException(nameof(cloud));
      var measured = segmentor.Segment(cloud);
      var target = piece.Points;

      // Three far-apart measured points anchor the match.
      int a = 0;
      int b = Enumerable.Range(0, 12).OrderByDescending(i => (measured[i] - measured[a]).Length).First();
      int c = Enumerable.Range(0, 12).OrderByDescending(i => Math.Min((measured[i] - measured[a]).Length, (measured[i] - measured[b]).Length)).First();
      AffineMatrix3D best = null;
      int[] bestMatch = null;
      double bestError = double.MaxValue;
      for (int i = 0; i < 12; i++)
        for (int j = 0; j < 12; j++)
          for (int k = 0; k < 12; k++)
          {
            if (i == j || j == k || i == k)
              continue;
            var trafo = Fit(new[] { measured[a], measured[b], measured[c] }, new[] { target[i], target[j], target[k] });
            var match = measured.Select(m => Nearest(target, trafo.Transform(m))).ToArray();
            if (match.Distinct().Count() != 12)
              continue;
            double error = measured.Select((m, n) => Square(trafo.Transform(m) - target[match[n]])).Sum();
            if (error < bestError)
            {
              bestError = error; best = trafo; bestMatch = match;
            }
          }
      if (best == null)
        throw new CvbException("The segmented points do not match the piece.");
      var ordered = new Point3Dd[12];
      for (int n = 0; n < 12; n++)
        ordered[bestMatch[n]] = measured[n];
      best = Fit(ordered, target);
      idealPointCloud = ordered.Select(best.Transform).ToArray();
      return best;
    }

    private static double Square(Point3Dd d) => d.X * d.X + d.Y * d.Y + d.Z * d.Z;

    private static int Nearest(Point3Dd[] points, Point3Dd p)
    {
      int best = 0;
      for (int i = 1; i < points.Length; i++)
        if (Square(points[i] - p) < Square(points[best] - p))
          best = i;
      return best;
    }

    /// <summary>Least-squares rigid transformation moving <paramref name="from"/>[i] onto <paramref name="to"/>[i] (Horn 1987).</summary>
    internal static AffineMatrix3D Fit(Point3Dd[] from, Point3Dd[] to)
    {
      int n = from.Length;
      var cf = new Point3Dd(from.Average(p => p.X), from.Average(p => p.Y), from.Average(p => p.Z));
      var ct = new Point3Dd(to.Average(p => p.X), to.Average(p => p.Y), to.Average(p => p.Z));
      double sxx = 0, sxy = 0, sxz = 0, syx = 0, syy = 0, syz = 0, szx = 0, szy = 0, szz = 0;
      for (int i = 0; i < n; i++)
      {
        var p = from[i] - cf;
        var q = to[i] - ct;
        sxx += p.X * q.X; sxy += p.X * q.Y; sxz += p.X * q.Z;
        syx += p.Y * q.X; syy += p.Y * q.Y; syz += p.Y * q.Z;
        szx += p.Z * q.X; szy += p.Z * q.Y; szz += p.Z * q.Z;
      }
      var nm = new double[,]
      {
        { sxx + syy + szz, syz - szy, szx - sxz, sxy - syx },
        { syz - szy, sxx - syy - szz, sxy + syx, szx + sxz },
        { szx - sxz, sxy + syx, -sxx + syy - szz, syz + szy },
        { sxy - syx, szx + sxz, syz + szy, -sxx - syy + szz },
      };
      var q4 = LargestEigenvector(nm);
      double w = q4[0], x = q4[1], y = q4[2], z = q4[3];
      var r = new Matrix3x3(new double[,]
      {
        { w * w + x * x - y * y - z * z, 2 * (x * y - w * z), 2 * (x * z + w * y) },
        { 2 * (x * y + w * z), w * w - x * x + y * y - z * z, 2 * (y * z - w * x) },
        { 2 * (x * z - w * y), 2 * (y * z + w * x), w * w - x * x - y * y + z * z },
      });
      return new AffineMatrix3D(r, ct - r.Transform(cf));
    }

    /// <summary>The unit eigenvector of the largest eigenvalue of a symmetric 4x4 matrix (Jacobi rotations).</summary>
    private static double[] LargestEigenvector(double[,] m)
    {
      var a = (double[,])m.Clone();
      var v = new double[4, 4];
      for (int i = 0; i < 4; i++) v[i, i] = 1;
      for (int sweep = 0; sweep < 50; sweep++)
      {
        double off = 0;
        for (int p = 0; p < 4; p++)
          for (int q = p + 1; q < 4; q++)
            off += a[p, q] * a[p, q];
        if (off < 1e-24)
          break;
        for (int p = 0; p < 4; p++)
          for (int q = p + 1; q < 4; q++)
          {
            if (Math.Abs(a[p, q]) < 1e-30)
              continue;
            double theta = (a[q, q] - a[p, p]) / (2 * a[p, q]);
            double t = Math.Sign(theta == 0 ? 1 : theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
            double cos = 1 / Math.Sqrt(t * t + 1), sin = t * cos;
            for (int k = 0; k < 4; k++)
            {
              double akp = a[k, p], akq = a[k, q];
              a[k, p] = cos * akp - sin * akq;
              a[k, q] = sin * akp + cos * akq;
            }
            for (int k = 0; k < 4; k++)
            {
              double apk = a[p, k], aqk = a[q, k];
              a[p, k] = cos * apk - sin * aqk;
              a[q, k] = sin * apk + cos * aqk;
            }
            for (int k = 0; k < 4; k++)
            {
              double vkp = v[k, p], vkq = v[k, q];
              v[k, p] = cos * vkp - sin * vkq;
              v[k, q] = sin * vkp + cos * vkq;
            }
          }
      }
      int best = 0;
      for (int i = 1; i < 4; i++)
        if (a[i, i] > a[best, best])
          best = i;
      var e = new[] { v[0, best], v[1, best], v[2, best], v[3, best] };
      double norm = Math.Sqrt(e.Sum(d => d * d));
      return e.Select(d => d / norm).ToArray();
    }
  }
}
