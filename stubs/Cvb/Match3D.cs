// Stand-in for the imaging SDK's Match3D function: aligning a part's point cloud to a model's. A full
// matcher would outgrow its caller; this one is plain iterative closest point: each (down-sampled) part
// point is paired with its nearest model point, and the rigid transformation that best fits the pairs in
// the least-squares sense is found in closed form (Horn's unit quaternion: the eigenvector of the largest
// eigenvalue of a symmetric 4x4 matrix, found by Jacobi rotations); repeat until the parameters say stop.
using System;
using System.Collections.Generic;

namespace Cvb
{
  public static partial class Match3D
  {
    /// <summary>
    /// Stop after <c>MaxIterations</c>, or once the standard deviation of the pair distances is below
    /// <c>MaxStdDevDistance</c>, or once the RMS of the distances changes by less than <c>DeltaRmsThreshold</c>.
    /// </summary>
    public struct MatchParameters
    {
      public int MaxIterations;
      public double MaxStdDevDistance;
      public double DeltaRmsThreshold;
    }

    /// <summary>
    /// Finds the rigid transformation that moves the part onto the model, using at most the given numbers
    /// of points of each (every n-th point; 0 means all). Gives the RMS distance of the pairs and the
    /// iterations run. Returns 0, or -1 when a cloud is missing or empty (the transformation is then the identity).
    /// </summary>
    public static int MatchDownsampledPointClouds(SharedComposite model, long maxModelPoints, SharedComposite part, long maxPartPoints, MatchParameters parameters, ref double rmsDistance, ref int iterations, ref Core3D.Transformation transformation)
    {
      transformation = Core3D.Transformation.Identity();
      iterations = 0;
      var m = Core3D.Cloud(model);
      var p = Core3D.Cloud(part);
      if (m == null || p == null || m.Points.Count == 0 || p.Points.Count == 0)
        return -1;
      var targets = Sample(m.Points, maxModelPoints);
      var sources = Sample(p.Points, maxPartPoints);
      var matched = new double[sources.Count][];
      double rms = Pair(transformation, sources, targets, matched), std = Spread(transformation, sources, matched, rms);
      while (iterations < parameters.MaxIterations && std >= parameters.MaxStdDevDistance)
      {
        transformation = Fit(sources, matched);
        iterations++;
        double previous = rms;
        rms = Pair(transformation, sources, targets, matched);
        std = Spread(transformation, sources, matched, rms);
        if (Math.Abs(previous - rms) < parameters.DeltaRmsThreshold)
          break;
      }
      rmsDistance = rms;
      return 0;
    }

    private static List<double[]> Sample(List<double[]> points, long max)
    {
      if (max <= 0 || points.Count <= max)
        return points;
      var sample = new List<double[]>();
      double step = (double)points.Count / max;
      for (long i = 0; i < max; i++)
        sample.Add(points[(int)(i * step)]);
      return sample;
    }

    private static double Distance2(double[] a, double[] b)
    {
      double dx = a[0] - b[0], dy = a[1] - b[1], dz = a[2] - b[2];
      return dx * dx + dy * dy + dz * dz;
    }

    /// <summary>Pairs each moved source point with its nearest target; gives the RMS of the distances.</summary>
    private static double Pair(Core3D.Transformation t, List<double[]> sources, List<double[]> targets, double[][] matched)
    {
      double sum = 0;
      for (int i = 0; i < sources.Count; i++)
      {
        var q = Core3D.Apply(t, sources[i]);
        double best = double.MaxValue;
        foreach (var target in targets)
        {
          double d = Distance2(q, target);
          if (d < best) { best = d; matched[i] = target; }
        }
        sum += best;
      }
      return Math.Sqrt(sum / sources.Count);
    }

    /// <summary>Standard deviation of the pair distances.</summary>
    private static double Spread(Core3D.Transformation t, List<double[]> sources, double[][] matched, double rms)
    {
      double mean = 0;
      for (int i = 0; i < sources.Count; i++)
        mean += Math.Sqrt(Distance2(Core3D.Apply(t, sources[i]), matched[i]));
      mean /= sources.Count;
      return Math.Sqrt(Math.Max(0, rms * rms - mean * mean));
    }

    /// <summary>The rotation and translation that best move the sources onto their pairs (least squares).</summary>
    private static Core3D.Transformation Fit(List<double[]> sources, double[][] matched)
    {
      int n = sources.Count;
      var cs = new double[3];
      var cm = new double[3];
      for (int i = 0; i < n; i++)
        for (int k = 0; k < 3; k++) { cs[k] += sources[i][k] / n; cm[k] += matched[i][k] / n; }
      var s = new double[3, 3];
      for (int i = 0; i < n; i++)
        for (int a = 0; a < 3; a++)
          for (int b = 0; b < 3; b++)
            s[a, b] += (sources[i][a] - cs[a]) * (matched[i][b] - cm[b]);
      var nm = new double[,]
      {
        { s[0, 0] + s[1, 1] + s[2, 2], s[1, 2] - s[2, 1], s[2, 0] - s[0, 2], s[0, 1] - s[1, 0] },
        { s[1, 2] - s[2, 1], s[0, 0] - s[1, 1] - s[2, 2], s[0, 1] + s[1, 0], s[2, 0] + s[0, 2] },
        { s[2, 0] - s[0, 2], s[0, 1] + s[1, 0], -s[0, 0] + s[1, 1] - s[2, 2], s[1, 2] + s[2, 1] },
        { s[0, 1] - s[1, 0], s[2, 0] + s[0, 2], s[1, 2] + s[2, 1], -s[0, 0] - s[1, 1] + s[2, 2] },
      };
      var q = LargestEigenvector(nm);
      double w = q[0], x = q[1], y = q[2], z = q[3];
      var t = Core3D.Transformation.Identity();
      t.Matrix = new double[,]
      {
        { 1 - 2 * (y * y + z * z), 2 * (x * y - w * z), 2 * (x * z + w * y) },
        { 2 * (x * y + w * z), 1 - 2 * (x * x + z * z), 2 * (y * z - w * x) },
        { 2 * (x * z - w * y), 2 * (y * z + w * x), 1 - 2 * (x * x + y * y) },
      };
      var rc = Core3D.Apply(new Core3D.Transformation { Matrix = t.Matrix, Translation = new double[3] }, cs);
      for (int k = 0; k < 3; k++)
        t.Translation[k] = cm[k] - rc[k];
      return t;
    }

    /// <summary>Unit eigenvector of the largest eigenvalue of a symmetric 4x4 matrix (cyclic Jacobi rotations).</summary>
    private static double[] LargestEigenvector(double[,] a)
    {
      const int n = 4;
      var v = new double[n, n];
      for (int i = 0; i < n; i++) v[i, i] = 1;
      for (int sweep = 0; sweep < 50; sweep++)
      {
        double off = 0;
        for (int p = 0; p < n; p++)
          for (int q = p + 1; q < n; q++) off += a[p, q] * a[p, q];
        if (off < 1e-22)
          break;
        for (int p = 0; p < n; p++)
          for (int q = p + 1; q < n; q++)
          {
            if (Math.Abs(a[p, q]) < 1e-300)
              continue;
            double theta = (a[q, q] - a[p, p]) / (2 * a[p, q]);
            double t = Math.Sign(theta == 0 ? 1 : theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
            double c = 1 / Math.Sqrt(t * t + 1), s = t * c;
            for (int k = 0; k < n; k++)
            {
              double akp = a[k, p], akq = a[k, q];
              a[k, p] = c * akp - s * akq;
              a[k, q] = s * akp + c * akq;
            }
            for (int k = 0; k < n; k++)
            {
              double apk = a[p, k], aqk = a[q, k];
              a[p, k] = c * apk - s * aqk;
              a[q, k] = s * apk + c * aqk;
            }
            for (int k = 0; k < n; k++)
            {
              double vkp = v[k, p], vkq = v[k, q];
              v[k, p] = c * vkp - s * vkq;
              v[k, q] = s * vkp + c * vkq;
            }
          }
      }
      int best = 0;
      for (int i = 1; i < n; i++)
        if (a[i, i] > a[best, best]) best = i;
      var e = new double[n];
      double norm = 0;
      for (int k = 0; k < n; k++) { e[k] = v[k, best]; norm += e[k] * e[k]; }
      norm = Math.Sqrt(norm);
      for (int k = 0; k < n; k++) e[k] /= norm;
      return e;
    }
  }
}
