// Stand-in for the imaging SDK's object API: point clouds. A dense point cloud is a grid of points, kept
// as an image of 32-bit float planes X, Y, Z and, where measured, a fourth plane with each point's
// confidence. Files: TIFFs with three or four float samples per pixel.
using System;
using System.Collections.Generic;

namespace Stemmer.Cvb
{
  /// <summary>Where the components of a cloud's points lie; a component the cloud lacks is null.</summary>
  public partial struct PointCloudComponents
  {
    public LinearAccessData? Confidence { get; internal set; }
  }

  public partial class PointCloud : IDisposable
  {
    internal Image Points;

    internal PointCloud(Image points)
    {
      Points = points;
    }

    /// <summary>Loads a point cloud file.</summary>
    public static PointCloud FromFile(string fileName)
    {
      var image = Image.FromFile(fileName);
      if (image.Planes.Count < 3 || image.Planes.Count > 4 || image.Planes[0].DataType != DataTypes.Float32Bpp)
      {
        image.Dispose();
        throw new CvbException($"{fileName} holds no point cloud (three or four 32-bit float planes).");
      }
      return new DensePointCloud(image);
    }

    public PointCloudComponents PointComponents
      => new PointCloudComponents { Confidence = Points.Check().Planes.Count > 3 ? Points.Planes[3].GetLinearAccess() : (LinearAccessData?)null };

    /// <summary>The points as Point3Df or Point3Dcf (the latter only where the cloud has confidences); else none.</summary>
    public IEnumerable<T> TryEnumeratePointsAs<T>() where T : struct
    {
      var b = Points.Check().Buffers;
      bool withC = typeof(T) == typeof(Point3Dcf);
      if (!(withC && b.Length > 3) && typeof(T) != typeof(Point3Df))
        yield break;
      for (int y = 0; y < b[0].Height; y++)
        for (int x = 0; x < b[0].Width; x++)
        {
          float px = (float)b[0].Get(x, y), py = (float)b[1].Get(x, y), pz = (float)b[2].Get(x, y);
          yield return withC ? (T)(object)new Point3Dcf(px, py, pz, (float)b[3].Get(x, y)) : (T)(object)new Point3Df(px, py, pz);
        }
    }

    public void Dispose() => Points.Dispose();
  }

  /// <summary>A point cloud with the grid layout of the sensor's image.</summary>
  public partial class DensePointCloud : PointCloud
  {
    internal DensePointCloud(Image points) : base(points) { }
  }
}
