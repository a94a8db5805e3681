// Stand-in for the imaging SDK's 3D calibration of range maps. Its calibration file is this stand-in's own
// JSON form of the plainest model, linear in each axis: a range map value r at pixel (u, v) is the point
// (OffsetX + ScaleX u, OffsetY + ScaleY v, OffsetZ + ScaleZ r); pixels holding InvalidValue give no point.
// The extrinsic matrix then moves the points into the world frame.
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Stemmer.Cvb
{
  /// <summary>Options for creating point clouds.</summary>
  [Flags]
  public enum PointCloudFlags
  {
    None = 0,
  }

  public partial class Calibrator3D
  {
    [DataContract]
    private sealed class Model
    {
      [DataMember] public double ScaleX = 1, ScaleY = 1, ScaleZ = 1;
      [DataMember] public double OffsetX, OffsetY, OffsetZ;
      [DataMember] public double InvalidValue;
    }

    private readonly Model _model;

    private Calibrator3D(Model model)
    {
      _model = model;
    }

    /// <summary>Loads a calibration file (see the head of this file for its format).</summary>
    public static Calibrator3D FromFile(string fileName)
    {
      string path = Image.ResolvePath(fileName);
      if (!File.Exists(path))
        throw new CvbException($"File not found: {fileName}", new FileNotFoundException(null, path));
      try
      {
        using (var s = File.OpenRead(path))
          return new Calibrator3D((Model)new DataContractJsonSerializer(typeof(Model)).ReadObject(s));
      }
      catch (Exception ex)
      {
        throw new CvbException($"Unable to load {fileName}: {ex.Message}", ex);
      }
    }

    /// <summary>Moves the calibrated points into the world frame (identity after loading).</summary>
    public AffineMatrix3D ExtrinsicMatrix { get; set; } = AffineMatrix3D.Identity;

    /// <summary>The dense cloud of plane 0 of a range map: one point per pixel, NaN where the map is invalid.</summary>
    public PointCloud CreatePointCloud(Image rangeMap, PointCloudFlags flags)
    {
      var r = rangeMap.Planes[0];
      var m = _model;
      var points = new Point3Dcf[rangeMap.Width * rangeMap.Height];
      for (int v = 0; v < rangeMap.Height; v++)
        for (int u = 0; u < rangeMap.Width; u++)
        {
          double value = r.GetPixel(u, v);
          var p = value == m.InvalidValue
            ? new Point3Dd(double.NaN, double.NaN, double.NaN)
            : ExtrinsicMatrix.Transform(new Point3Dd(m.OffsetX + m.ScaleX * u, m.OffsetY + m.ScaleY * v, m.OffsetZ + m.ScaleZ * value));
          points[v * rangeMap.Width + u] = new Point3Dcf((float)p.X, (float)p.Y, (float)p.Z, 1);
        }
      return new DensePointCloud(points, rangeMap.Size, false);
    }
  }
}
