// Stand-in for the imaging SDK's object API: point clouds. The points lie in float planes (x, y, z and
// optionally a confidence c) of an image: a dense cloud keeps the lattice of the range map it came from
// (points with NaN coordinates are invalid), a sparse cloud is a list. Clouds are read from and written to
// TIFF files of 3 or 4 float samples per pixel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Stemmer.Cvb
{
  /// <summary>Options for creating point clouds.</summary>
  [Flags]
  public enum PointCloudFlags
  {
    None = 0,
  }

  /// <summary>Which planes of a point cloud hold which component.</summary>
  public partial struct PointComponents
  {
    /// <summary>The plane of the confidence values, if the cloud has one.</summary>
    public int? Confidence { get; internal set; }
  }

  /// <summary>An axis-aligned box.</summary>
  public partial struct Cuboid
  {
    public ValueRange<double> X { get; set; }
    public ValueRange<double> Y { get; set; }
    public ValueRange<double> Z { get; set; }

    public override string ToString() => $"X {X}, Y {Y}, Z {Z}";
  }

  public abstract partial class PointCloud : IDisposable
  {
    internal readonly Image Data;

    internal PointCloud(Image data)
    {
      Data = data;
    }

    /// <summary>Number of points, valid or not.</summary>
    public long NumPoints => (long)Data.Width * Data.Height;

    public DataType DataType => Data.Planes[0].DataType;

    public PointComponents PointComponents => new PointComponents { Confidence = Data.Planes.Count > 3 ? (int?)3 : null };

    public bool IsDisposed => Data.IsDisposed;

    /// <summary>A new cloud of the given points (NaN coordinates mark invalid points).</summary>
    internal static Image NewData(int width, int height, bool confidence)
      => new Image(width, height, confidence ? 4 : 3, DataTypes.Float32Bpp);

    internal Point3Dd this[int x, int y] => new Point3Dd(Data.Planes[0].GetPixel(x, y), Data.Planes[1].GetPixel(x, y), Data.Planes[2].GetPixel(x, y));

    /// <summary>The valid points, each with its lattice position.</summary>
    internal IEnumerable<(Point3Dd Point, int X, int Y)> ValidPoints()
    {
      for (int y = 0; y < Data.Height; y++)
        for (int x = 0; x < Data.Width; x++)
        {
          var p = this[x, y];
          if (!double.IsNaN(p.X) && !double.IsNaN(p.Y) && !double.IsNaN(p.Z))
            yield return (p, x, y);
        }
    }

    /// <summary>The points as Point3Df, Point3Dcf or Point3Dd; empty for any other type.</summary>
    public IEnumerable<T> TryEnumeratePointsAs<T>()
    {
      var x = Data.Planes[0].GetLinearAccess<float>();
      var y = Data.Planes[1].GetLinearAccess<float>();
      var z = Data.Planes[2].GetLinearAccess<float>();
      bool c = Data.Planes.Count > 3;
      var conf = c ? Data.Planes[3].GetLinearAccess<float>() : default(LinearAccessData<float>);
      var list = new List<T>();
      for (int j = 0; j < Data.Height; j++)
        for (int i = 0; i < Data.Width; i++)
        {
          object p;
          if (typeof(T) == typeof(Point3Df)) p = new Point3Df(x[i, j], y[i, j], z[i, j]);
          else if (typeof(T) == typeof(Point3Dcf)) p = new Point3Dcf(x[i, j], y[i, j], z[i, j], c ? conf[i, j] : 1f);
          else if (typeof(T) == typeof(Point3Dd)) p = new Point3Dd(x[i, j], y[i, j], z[i, j]);
          else return Enumerable.Empty<T>();
          list.Add((T)p);
        }
      return list;
    }

    /// <summary>The smallest box holding the valid points.</summary>
    public Cuboid CalculateBoundingBox()
    {
      var pts = ValidPoints().Select(v => v.Point).ToList();
      if (pts.Count == 0)
        return new Cuboid();
      return new Cuboid
      {
        X = new ValueRange<double>(pts.Min(p => p.X), pts.Max(p => p.X)),
        Y = new ValueRange<double>(pts.Min(p => p.Y), pts.Max(p => p.Y)),
        Z = new ValueRange<double>(pts.Min(p => p.Z), pts.Max(p => p.Z)),
      };
    }

    /// <summary>Loads a cloud from a TIFF of 3 (x, y, z) or 4 (x, y, z, c) float samples: a dense cloud, or a sparse one for a single row.</summary>
    public static PointCloud FromFile(string fileName)
    {
      using (var image = Image.FromFile(fileName))
      {
        if (image.Planes.Count < 3 || !image.Planes[0].DataType.IsFloat)
          throw new CvbException($"{fileName} holds no point cloud.");
        var data = NewData(image.Width, image.Height, image.Planes.Count > 3);
        for (int i = 0; i < data.Planes.Count; i++)
          image.Planes[i].CopyTo(data.Planes[i]);
        return image.Height == 1 ? (PointCloud)new SparsePointCloud(data) : new DensePointCloud(data);
      }
    }

    public void Save(string fileName)
    {
      if (!Path.GetExtension(fileName).StartsWith(".tif", StringComparison.OrdinalIgnoreCase))
        throw new CvbException("Point clouds are saved as TIFF files.");
      Data.Save(fileName);
    }

    public abstract PointCloud Clone();

    public void Dispose() => Data.Dispose();

    public override string ToString() => $"{GetType().Name} of {NumPoints} points";
  }

  /// <summary>A cloud whose points lie on the lattice of the range map they came from.</summary>
  public partial class DensePointCloud : PointCloud
  {
    internal DensePointCloud(Image data) : base(data) { }

    public Size2D LatticeSize => Data.Size;

    public override PointCloud Clone() => new DensePointCloud(Data.Clone());
  }

  /// <summary>A cloud as a plain list of points.</summary>
  public partial class SparsePointCloud : PointCloud
  {
    internal SparsePointCloud(Image data) : base(data) { }

    public override PointCloud Clone() => new SparsePointCloud(Data.Clone());
  }
}
