using HelixToolkit.Wpf.SharpDX;
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using SharpDXMedia = SharpDX;



namespace TeachBench.Base
{
  /// <summary>
  /// Extends the CVB SDK point cloud with support for SDXMedia and HelixToolkit.Wpf.SharpDX</summary>
  public static class PointCloudExtensions
  {
    /// <summary>
    /// Converts the point cloud into a point geometry object</summary>
    /// <param name="cloud">
    /// The cloud object to convert</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="cloud"/> is <see langword="null"/>.</exception>
    public static PointGeometry3D ToPointGeometry3D(this PointCloud cloud)
    {
      if (cloud == null)
        throw new ArgumentNullException("cloud");

      // With confidence, only points with a confidence above zero are kept; without it, points
      // with Z equal to zero count as invalid.
      if (cloud.PointComponents.Confidence.HasValue) // if confidence is valid, consider for final cloud, else skip
      {
        var vec3collection = new Vector3Collection(
          cloud.TryEnumeratePointsAs<Point3Dcf>()
          .Where(p => p.C > 0)
          .Select(p => new SharpDXMedia.Vector3(p.X, p.Y, p.Z)));

        // Every point gets the same opaque grey, and the indices are simply 0 to n-1, so the
        // colour and index counts match the position count.
        var geoModel = new PointGeometry3D()
        {
          Positions = vec3collection,
          Colors = new Color4Collection(
            Enumerable.Repeat(new SharpDXMedia.Color4(.65f, .65f, .65f, 1f),
            vec3collection.Count)),
          Indices = new IntCollection(
            Enumerable.Range(0, vec3collection.Count)),
        };
        return geoModel;
      }
      else
      {
        // This branch filters after the conversion to Vector3, so a point at Z equal to zero is
        // dropped even when X and Y are set.
        var vec3collection = new Vector3Collection(
          cloud.TryEnumeratePointsAs<Point3Df>()
          .Select(p => new SharpDXMedia.Vector3(p.X, p.Y, p.Z))
          .Where(p => p.Z != 0));

        var geoModel = new PointGeometry3D()
        {
          Positions = vec3collection,
          Colors = new Color4Collection(
            Enumerable.Repeat(new SharpDXMedia.Color4(.65f, .65f, .65f, 1f),
            vec3collection.Count)),
          Indices = new IntCollection(
            Enumerable.Range(0, vec3collection.Count)),
        };
        return geoModel;
      }
    }

    /// <summary>
    /// Converts the point cloud into a standard model for drawing on the outer view canvas</summary>
    /// <param name="cloud">
    /// The cloud object to convert</param>
    /// <param name="pointSize">
    /// The size to draw the point</param>
    /// <param name="pointColor">
    /// The color to draw the point</param>
    /// <param name="isHitTestVisible">
    /// Determines whether the point model is regarded in the standard hit test.
    /// </param>
    /// <returns>
    /// The new model object</returns>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="cloud"/> is <see langword="null"/>.</exception>
    public static PointGeometryModel3D ToPointGeometryModel3D(this PointCloud cloud, 
      Size pointSize, Color pointColor, bool isHitTestVisible = false)
    {
      // This builds a new geometry on every call, so its cost is the full conversion.
      return new PointGeometryModel3D()
      {
        Geometry = ToPointGeometry3D(cloud),
        Size = pointSize,
        IsHitTestVisible = isHitTestVisible,
        Color = pointColor,
      };
    }
  } // classPointCloudExtensions 
} // namespace TeachBench.Base
