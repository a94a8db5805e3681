// Stand-in for the imaging SDK's object API: 3D points, point clouds (dense on a lattice, or a
// sparse list) and triangle meshes, read from and written to plain files: ASCII PLY (x y z [c]),
// text XYZ, binary or ASCII STL, and 3- or 4-plane float TIFF (a dense cloud X, Y, Z, confidence).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace Stemmer.Cvb
{
  public partial struct Point3Df
  {
    public Point3Df(float x, float y, float z) { X = x; Y = y; Z = z; }
    public float X { get; set; }
    public float Y { get; set; }
    public float Z { get; set; }
  }

  public partial struct Point3Dd
  {
    public Point3Dd(double x, double y, double z) { X = x; Y = y; Z = z; }
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
  }

  /// <summary>A point with a confidence value.</summary>
  public partial struct Point3Dcf
  {
    public Point3Dcf(float x, float y, float z, float c) { X = x; Y = y; Z = z; C = c; }
    public float X { get; set; }
    public float Y { get; set; }
    public float Z { get; set; }
    public float C { get; set; }
  }

  /// <summary>An axis-aligned box: a range on each axis.</summary>
  public partial struct Cuboid
  {
    public Cuboid(ValueRange<double> x, ValueRange<double> y, ValueRange<double> z) { X = x; Y = y; Z = z; }
    public ValueRange<double> X { get; set; }
    public ValueRange<double> Y { get; set; }
    public ValueRange<double> Z { get; set; }
    public override string ToString() => $"X {X.Min}..{X.Max}, Y {Y.Min}..{Y.Max}, Z {Z.Min}..{Z.Max}";
  }

  public enum PointCloudLayout { Invalid, Dense, Sparse }

  public enum PlaneRole { Undefined, CoordX, CoordY, CoordZ, Confidence }

  public partial class PointCloudPlane
  {
    internal PointCloudPlane(PlaneRole role, DataType dataType) { Role = role; DataType = dataType; }
    public PlaneRole Role { get; }
    public DataType DataType { get; }
  }

  /// <summary>Which components the points have; Confidence is the index of the confidence plane, if any.</summary>
  public partial struct PointCloudComponents
  {
    public int? Confidence { get; internal set; }
  }

  /// <summary>Points of 32-bit float coordinates, each with an optional confidence.</summary>
  public abstract partial class PointCloud : INativeHandle, IDisposable, ICloneable
  {
    private static long _nextHandle;
    /// <summary>
    /// The handle here is only a number from a process-wide counter, with no native object behind
    /// it, unlike the SDK, whose handle refers to the point cloud held by its native library.
    /// </summary>
    private readonly IntPtr _handle = new IntPtr(Interlocked.Increment(ref _nextHandle));
    internal Point3Dcf[] Points;
    private readonly bool _hasConfidence;

    protected PointCloud(Point3Dcf[] points, bool hasConfidence)
    {
      Points = points ?? throw new ArgumentNullException(nameof(points));
      _hasConfidence = hasConfidence;
    }

    public IntPtr Handle => _handle;
    public bool IsDisposed => Points == null;
    public event NativeHandleEventDelegate ObjectDisposing;

    public long NumPoints => Check().Points.LongLength;
    public abstract PointCloudLayout Layout { get; }
    public DataType DataType => DataTypes.Float32Bpp;

    public PointCloudPlane[] Planes
    {
      get
      {
        var planes = new List<PointCloudPlane>
        {
          new PointCloudPlane(PlaneRole.CoordX, DataType),
          new PointCloudPlane(PlaneRole.CoordY, DataType),
          new PointCloudPlane(PlaneRole.CoordZ, DataType)
        };
        if (_hasConfidence)
          planes.Add(new PointCloudPlane(PlaneRole.Confidence, DataType));
        return planes.ToArray();
      }
    }

    public PointCloudComponents PointComponents => new PointCloudComponents { Confidence = _hasConfidence ? 3 : (int?)null };

    internal PointCloud Check()
    {
      if (Points == null)
        throw new ObjectDisposedException(GetType().Name);
      return this;
    }

    /// <summary>The bounds of the points with finite coordinates.</summary>
    public Cuboid CalculateBoundingBox()
    {
      var valid = Check().Points.Where(p => !float.IsNaN(p.X) && !float.IsNaN(p.Y) && !float.IsNaN(p.Z)).ToList();
      if (valid.Count == 0)
        return new Cuboid();
      return new Cuboid(
        new ValueRange<double>(valid.Min(p => p.X), valid.Max(p => p.X)),
        new ValueRange<double>(valid.Min(p => p.Y), valid.Max(p => p.Y)),
        new ValueRange<double>(valid.Min(p => p.Z), valid.Max(p => p.Z)));
    }

    /// <summary>The points as Point3Df, Point3Dcf or Point3Dd; another type gives an empty sequence.</summary>
    public IEnumerable<T> TryEnumeratePointsAs<T>() where T : struct
    {
      var points = Check().Points;
      if (typeof(T) == typeof(Point3Dcf))
        return points.Cast<object>().Cast<T>().ToArray();
      if (typeof(T) == typeof(Point3Df))
        return points.Select(p => (T)(object)new Point3Df(p.X, p.Y, p.Z)).ToArray();
      if (typeof(T) == typeof(Point3Dd))
        return points.Select(p => (T)(object)new Point3Dd(p.X, p.Y, p.Z)).ToArray();
      return Enumerable.Empty<T>();
    }

    public abstract PointCloud Clone();

    object ICloneable.Clone() => Clone();

    public static PointCloud FromFile(string fileName)
    {
      string path = Image.ResolvePath(fileName);
      switch (Path.GetExtension(path).ToLowerInvariant())
      {
        case ".tif":
        case ".tiff":
          using (var image = Image.FromFile(path))
          {
            if (image.Planes.Count < 3)
              throw new CvbException("A dense point cloud needs an image of three planes (X, Y, Z): " + fileName);
            // A fourth plane holds the points' confidences.
            bool confidence = image.Planes.Count > 3;
            var points = new Point3Dcf[image.Width * image.Height];
            for (int y = 0; y < image.Height; y++)
              for (int x = 0; x < image.Width; x++)
                points[y * image.Width + x] = new Point3Dcf(
                  (float)image.Planes[0].GetPixel(x, y), (float)image.Planes[1].GetPixel(x, y), (float)image.Planes[2].GetPixel(x, y),
                  confidence ? (float)image.Planes[3].GetPixel(x, y) : 1);
            return new DensePointCloud(points, image.Size, confidence);
          }
        case ".stl":
          return new SparsePointCloud(MeshFile.ReadStl(path).Item1.Select(p => new Point3Dcf(p.X, p.Y, p.Z, 1)).ToArray(), false);
        default:
          var read = MeshFile.ReadPointRows(path, out bool hasConfidence);
          return new SparsePointCloud(read, hasConfidence);
      }
    }

    /// <summary>Writes ASCII PLY, or "x y z" rows for any other extension.</summary>
    public void Save(string fileName)
    {
      var points = Check().Points;
      string path = Image.ResolvePath(fileName);
      using (var writer = new StreamWriter(path))
      {
        bool ply = Path.GetExtension(path).Equals(".ply", StringComparison.OrdinalIgnoreCase);
        if (ply)
        {
          writer.WriteLine("ply");
          writer.WriteLine("format ascii 1.0");
          writer.WriteLine("element vertex " + points.Length);
          writer.WriteLine("property float x");
          writer.WriteLine("property float y");
          writer.WriteLine("property float z");
          if (_hasConfidence)
            writer.WriteLine("property float confidence");
          writer.WriteLine("end_header");
        }
        foreach (var p in points)
          writer.WriteLine(string.Format(CultureInfo.InvariantCulture, _hasConfidence && ply ? "{0} {1} {2} {3}" : "{0} {1} {2}", p.X, p.Y, p.Z, p.C));
      }
    }

    /// <summary>
    /// Disposing here only raises ObjectDisposing and drops the managed point array, unlike the
    /// SDK, where disposing releases the native point cloud behind the handle.
    /// </summary>
    public void Dispose()
    {
      if (Points == null)
        return;
      ObjectDisposing?.Invoke(this);
      Points = null;
    }
  }

  /// <summary>Points on a lattice of LatticeSize, row by row.</summary>
  public partial class DensePointCloud : PointCloud
  {
    internal DensePointCloud(Point3Dcf[] points, Size2D latticeSize, bool hasConfidence) : base(points, hasConfidence)
    {
      LatticeSize = latticeSize;
    }

    public Size2D LatticeSize { get; }
    public override PointCloudLayout Layout => PointCloudLayout.Dense;
    public override PointCloud Clone() => new DensePointCloud((Point3Dcf[])Check().Points.Clone(), LatticeSize, PointComponents.Confidence.HasValue);
  }

  /// <summary>A list of points.</summary>
  public partial class SparsePointCloud : PointCloud
  {
    internal SparsePointCloud(Point3Dcf[] points, bool hasConfidence) : base(points, hasConfidence) { }

    public override PointCloudLayout Layout => PointCloudLayout.Sparse;
    public override PointCloud Clone() => new SparsePointCloud((Point3Dcf[])Check().Points.Clone(), PointComponents.Confidence.HasValue);
  }

  /// <summary>A triangle mesh: points and the point indices of each polygon.</summary>
  public partial class Mesh<T> : IDisposable where T : struct
  {
    private Point3Df[] _points;
    private int[][] _polygons;

    internal Mesh(Point3Df[] points, int[][] polygons)
    {
      _points = points;
      _polygons = polygons;
    }

    /// <summary>Reads an STL file (binary or ASCII).</summary>
    public static Mesh<T> FromFile(string fileName)
    {
      var read = MeshFile.ReadStl(Image.ResolvePath(fileName));
      return new Mesh<T>(read.Item1, read.Item2);
    }

    public IEnumerable<TPoint> TryGetPointsAs<TPoint>() where TPoint : struct
    {
      if (typeof(TPoint) == typeof(Point3Df))
        return _points.Cast<object>().Cast<TPoint>().ToArray();
      if (typeof(TPoint) == typeof(Point3Dd))
        return _points.Select(p => (TPoint)(object)new Point3Dd(p.X, p.Y, p.Z)).ToArray();
      return Enumerable.Empty<TPoint>();
    }

    public IEnumerable<IEnumerable<int>> GetPolygonIndices() => _polygons;

    public void Dispose()
    {
      _points = new Point3Df[0];
      _polygons = new int[0][];
    }
  }

  internal static class MeshFile
  {
    /// <summary>Rows of "x y z [c]" numbers, after a PLY header if there is one.</summary>
    internal static Point3Dcf[] ReadPointRows(string path, out bool hasConfidence)
    {
      var lines = File.ReadAllLines(path);
      int start = 0, vertexCount = -1, properties = 0;
      if (lines.Length > 0 && lines[0].Trim() == "ply")
      {
        for (int i = 1; i < lines.Length; i++)
        {
          var t = lines[i].Trim().Split(' ');
          if (t[0] == "format" && t.Length > 1 && t[1] != "ascii")
            throw new CvbException("Only ASCII PLY files are read: " + path);
          if (t[0] == "element" && t.Length > 2 && t[1] == "vertex")
            vertexCount = int.Parse(t[2], CultureInfo.InvariantCulture);
          if (t[0] == "property" && vertexCount >= 0)
            properties++;
          if (t[0] == "end_header")
          {
            start = i + 1;
            break;
          }
        }
      }
      hasConfidence = properties >= 4;
      var points = new List<Point3Dcf>();
      for (int i = start; i < lines.Length && (vertexCount < 0 || points.Count < vertexCount); i++)
      {
        var t = lines[i].Split(new[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
        if (t.Length < 3)
          continue;
        float F(int k) => float.Parse(t[k], CultureInfo.InvariantCulture);
        points.Add(new Point3Dcf(F(0), F(1), F(2), hasConfidence && t.Length > 3 ? F(3) : 1));
      }
      return points.ToArray();
    }

    /// <summary>The distinct corner points and triangles of an STL file.</summary>
    internal static Tuple<Point3Df[], int[][]> ReadStl(string path)
    {
      var corners = new List<Point3Df>();
      var bytes = File.ReadAllBytes(path);
      bool binary = bytes.Length >= 84 && 84 + 50L * BitConverter.ToUInt32(bytes, 80) == bytes.Length;
      if (binary)
      {
        uint count = BitConverter.ToUInt32(bytes, 80);
        for (int t = 0; t < count; t++)
          for (int v = 0; v < 3; v++)
          {
            int o = 84 + t * 50 + 12 + v * 12;
            corners.Add(new Point3Df(BitConverter.ToSingle(bytes, o), BitConverter.ToSingle(bytes, o + 4), BitConverter.ToSingle(bytes, o + 8)));
          }
      }
      else
      {
        foreach (var line in File.ReadAllLines(path))
        {
          var t = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
          if (t.Length == 4 && t[0] == "vertex")
            corners.Add(new Point3Df(float.Parse(t[1], CultureInfo.InvariantCulture), float.Parse(t[2], CultureInfo.InvariantCulture), float.Parse(t[3], CultureInfo.InvariantCulture)));
        }
      }
      var index = new Dictionary<Point3Df, int>();
      var points = new List<Point3Df>();
      var polygons = new List<int[]>();
      for (int i = 0; i + 2 < corners.Count; i += 3)
      {
        var polygon = new int[3];
        for (int k = 0; k < 3; k++)
        {
          if (!index.TryGetValue(corners[i + k], out int at))
          {
            at = points.Count;
            points.Add(corners[i + k]);
            index[corners[i + k]] = at;
          }
          polygon[k] = at;
        }
        polygons.Add(polygon);
      }
      return Tuple.Create(points.ToArray(), polygons.ToArray());
    }
  }
}
