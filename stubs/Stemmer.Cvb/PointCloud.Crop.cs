// Stand-in for the imaging SDK's object API: cropping point clouds to a box. A sparse cloud keeps the
// points inside; a dense cloud keeps its lattice, the points outside becoming invalid (NaN, confidence 0).
using System;
using System.Linq;

namespace Stemmer.Cvb
{
  public abstract partial class PointCloud
  {
    /// <summary>The points inside the box (bounds included).</summary>
    public PointCloud Crop(Cuboid box) => Keep(p => box.X.Contains(p.X) && box.Y.Contains(p.Y) && box.Z.Contains(p.Z));

    /// <summary>
    /// The points inside the box leant over by theta from the z axis: a point at height z belongs when
    /// (x - a·z, y - b·z) lies in the box's X and Y ranges, with a = sin(phi)·tan(theta) and
    /// b = -cos(phi)·tan(theta), and z in its Z range.
    /// </summary>
    public PointCloud FrustumCrop(Cuboid box, Angle theta, Angle phi)
    {
      double tan = Math.Tan(theta.Rad), a = Math.Sin(phi.Rad) * tan, b = -Math.Cos(phi.Rad) * tan;
      return Keep(p => box.Z.Contains(p.Z) && box.X.Contains(p.X - a * p.Z) && box.Y.Contains(p.Y - b * p.Z));
    }

    private PointCloud Keep(Func<Point3Dcf, bool> inside)
    {
      var points = Check().Points;
      if (this is DensePointCloud dense)
      {
        var kept = points.Select(p => inside(p) ? p : new Point3Dcf(float.NaN, float.NaN, float.NaN, 0)).ToArray();
        return new DensePointCloud(kept, dense.LatticeSize, PointComponents.Confidence.HasValue);
      }
      return new SparsePointCloud(points.Where(inside).ToArray(), PointComponents.Confidence.HasValue);
    }
  }
}
