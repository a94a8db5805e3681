/*
 * Turns a point cloud into a Helix point geometry and adds it to the view model's Items as a
 * light-gray point model for 3D display. Points treated as invalid are dropped before display.
 */
using HelixToolkit.Wpf.SharpDX;
using Stemmer.Cvb;
using System;
using System.Linq;
using TeachBench.Base.ViewModels;
using SharpDXData = SharpDX;

namespace TeachBench.DNC.ViewModels {
  public class HelixPointCloudViewModel : HelixViewModelBase, IDisposable {
    private bool _disposedValue = false;

    public PointGeometry3D Points { get; private set; }

    public HelixPointCloudViewModel(PointCloud cloud) {
      if (cloud == null) {
        throw new ArgumentNullException(nameof(cloud));
      }

      // The geometry is built once, at construction, from the cloud's current points.
      Points = GeneratePoints(cloud);
      // Shown by the base library's point-cloud view, which draws the view model's Items.
      Items.Add(new PointGeometryModel3D { Geometry = Points, Color = System.Windows.Media.Colors.LightGray });
    }

    private PointGeometry3D GeneratePoints(PointCloud cloud) {
      if (cloud == null) {
        throw new ArgumentNullException(nameof(cloud));
      }

      PointGeometry3D result;
      // When the cloud has a confidence component, only points with C greater than 0 are kept. For
      // example, points with C = 0 never reach the geometry.
      if (cloud.PointComponents.Confidence.HasValue) {
        var points = new Vector3Collection(cloud.TryEnumeratePointsAs<Point3Dcf>()
              .Where(p => p.C > 0)
              .Select(p => new SharpDXData.Vector3(p.X, p.Y, p.Z)));
        result = new PointGeometry3D {
          Positions = points,
          Colors = new Color4Collection(Enumerable.Repeat(new SharpDXData.Color4(0.65f, 0.65f, 0.65f, 1), points.Count))
        };
      } else {
        // With no confidence available, points whose Z is exactly 0 are dropped instead.
        var points = new Vector3Collection(cloud.TryEnumeratePointsAs<Point3Df>()
            .Select(p => new SharpDXData.Vector3(p.X, p.Y, p.Z))
            .Where(p => p.Z != 0));
        result = new PointGeometry3D {
          Positions = points,
          Colors = new Color4Collection(Enumerable.Repeat(new SharpDXData.Color4(0.65f, 0.65f, 0.65f, 1), points.Count))
        };
      }
      // Gives one index per position in order, so three points give indices 0, 1 and 2.
      result.Indices = new IntCollection(Enumerable.Range(0, result.Positions.Count));
      return result;
    }

    /// <summary>
    /// The base disposal runs on every call. The flag only makes clearing Points happen once.
    /// </summary>
    protected override void Dispose(bool disposing) {
      base.Dispose(disposing);
      if (!_disposedValue) {
        Points = null;

        _disposedValue = true;
      }
    }

    ~HelixPointCloudViewModel() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
