// Stand-in for the imaging SDK's Core3D functions: point clouds behind handles, read from and written to
// plain text files, their bounding box, rigid transformation, range maps and difference maps.
// Point-cloud files:
//   .ply  ASCII PLY ("ply", "format ascii 1.0", "element vertex N" with properties x, y, z, "end_header",
//         then one vertex a line); written with the x, y, z properties only;
//   .obj  the "v x y z" lines (other lines are skipped);
//   other extensions (.asc, .pts, .txt, .xyz, ...): one point a line, its first three numbers; lines that
//         do not start with three numbers are skipped.
// Numbers use '.' as decimal point. Binary files are not read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Cvb
{
  internal sealed class PointCloudData : CvbObject
  {
    internal List<double[]> Points = new List<double[]>();
  }

  public class SharedComposite : SharedObj
  {
    public SharedComposite(IntPtr handle) : base(handle) { }
    internal SharedComposite(IntPtr handle, bool share) : base(handle, share) { }
  }

  public static partial class Core3D
  {
    public struct Range
    {
      public double Min, Max;
    }

    public struct Cuboid
    {
      public Range X, Y, Z;
    }

    /// <summary>A rigid transformation: p' = Matrix·p + Translation.</summary>
    public struct Transformation
    {
      public double[] Translation;
      public double[,] Matrix;

      internal static Transformation Identity()
      {
        return new Transformation { Translation = new double[3], Matrix = new double[,] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } } };
      }
    }

    internal static PointCloudData Cloud(SharedComposite cloud)
    {
      return Handles.Get<PointCloudData>(HandleOf(cloud));
    }

    private static long HandleOf(SharedObj obj) { return obj == null ? 0 : obj.Handle.ToInt64(); }

    private static SharedComposite NewCloud(List<double[]> points)
    {
      return new SharedComposite(Handles.Add(new PointCloudData { Points = points }), false);
    }

    /// <summary>Reads a point cloud file (see the formats above). Returns 0, or -1 when it holds no point or cannot be read.</summary>
    public static int LoadFile(string fileName, ref SharedComposite cloud)
    {
      string path = Image.ResolvePath(fileName);
      if (string.IsNullOrEmpty(path) || !File.Exists(path))
        return -1;
      var points = new List<double[]>();
      string ext = Path.GetExtension(path).ToLowerInvariant();
      using (var reader = new StreamReader(path, Encoding.ASCII))
      {
        int vertices = -1, skip = 0, px = -1, py = -1, pz = -1, properties = 0;
        if (ext == ".ply")
        {
          bool ascii = false, inVertex = false;
          string line;
          while ((line = reader.ReadLine()) != null && line.Trim() != "end_header")
          {
            string[] f = Fields(line);
            if (f.Length == 3 && f[0] == "format")
              ascii = f[1] == "ascii";
            else if (f.Length == 3 && f[0] == "element")
            {
              inVertex = f[1] == "vertex";
              int n = int.Parse(f[2], CultureInfo.InvariantCulture);
              if (inVertex)
                vertices = n;
              else if (vertices < 0)
                skip += n;
            }
            else if (f.Length >= 3 && f[0] == "property" && inVertex)
            {
              string name = f[f.Length - 1];
              if (name == "x") px = properties;
              if (name == "y") py = properties;
              if (name == "z") pz = properties;
              properties++;
            }
          }
          if (line == null || !ascii || vertices < 0 || px < 0 || py < 0 || pz < 0)
            return -1;
          for (int i = 0; i < skip; i++)
            reader.ReadLine();
        }
        string text;
        while ((text = reader.ReadLine()) != null && (vertices < 0 || points.Count < vertices))
        {
          string[] f = Fields(text);
          if (ext == ".obj")
          {
            if (f.Length < 4 || f[0] != "v")
              continue;
            f = new[] { f[1], f[2], f[3] };
          }
          var p = new double[3];
          int[] at = ext == ".ply" ? new[] { px, py, pz } : new[] { 0, 1, 2 };
          bool ok = true;
          for (int k = 0; k < 3 && ok; k++)
            ok = at[k] < f.Length && double.TryParse(f[at[k]], NumberStyles.Float, CultureInfo.InvariantCulture, out p[k]);
          if (ok)
            points.Add(p);
          else if (ext == ".ply")
            return -1;
        }
      }
      if (points.Count == 0)
        return -1;
      cloud = NewCloud(points);
      return 0;
    }

    private static string[] Fields(string line)
    {
      return line.Trim().Split(new[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>Writes a point cloud in the format its file name's extension names (see above). Returns 0, or -1.</summary>
    public static int WriteFile(SharedComposite cloud, string fileName)
    {
      var c = Cloud(cloud);
      string path = Image.ResolvePath(fileName);
      if (c == null || string.IsNullOrEmpty(path))
        return -1;
      string ext = Path.GetExtension(path).ToLowerInvariant();
      using (var w = new StreamWriter(path, false, Encoding.ASCII))
      {
        if (ext == ".ply")
          w.Write("ply\nformat ascii 1.0\nelement vertex " + c.Points.Count + "\nproperty float x\nproperty float y\nproperty float z\nend_header\n");
        foreach (var p in c.Points)
          w.Write(string.Format(CultureInfo.InvariantCulture, ext == ".obj" ? "v {0:R} {1:R} {2:R}\n" : "{0:R} {1:R} {2:R}\n", p[0], p[1], p[2]));
      }
      return 0;
    }

    public static int PointCloudGetNumPoints(SharedComposite cloud, ref long count)
    {
      var c = Cloud(cloud);
      if (c == null)
        return -1;
      count = c.Points.Count;
      return 0;
    }

    /// <summary>Smallest and largest x, y and z of the points.</summary>
    public static int PointCloudCalculateBoundingBox(SharedComposite cloud, ref Cuboid box)
    {
      var c = Cloud(cloud);
      if (c == null || c.Points.Count == 0)
        return -1;
      var min = new[] { double.MaxValue, double.MaxValue, double.MaxValue };
      var max = new[] { double.MinValue, double.MinValue, double.MinValue };
      foreach (var p in c.Points)
        for (int k = 0; k < 3; k++)
        {
          min[k] = Math.Min(min[k], p[k]);
          max[k] = Math.Max(max[k], p[k]);
        }
      box.X = new Range { Min = min[0], Max = max[0] };
      box.Y = new Range { Min = min[1], Max = max[1] };
      box.Z = new Range { Min = min[2], Max = max[2] };
      return 0;
    }

    /// <summary>Puts the transformed points of <paramref name="source"/> into <paramref name="destination"/> (which may be the same cloud).</summary>
    public static int TransformPointCloud(SharedComposite source, Transformation t, SharedComposite destination)
    {
      var s = Cloud(source);
      var d = Cloud(destination);
      if (s == null || d == null || t.Matrix == null || t.Translation == null)
        return -1;
      var moved = new List<double[]>(s.Points.Count);
      foreach (var p in s.Points)
        moved.Add(Apply(t, p));
      d.Points = moved;
      return 0;
    }

    internal static double[] Apply(Transformation t, double[] p)
    {
      var q = new double[3];
      for (int i = 0; i < 3; i++)
        q[i] = t.Matrix[i, 0] * p[0] + t.Matrix[i, 1] * p[1] + t.Matrix[i, 2] * p[2] + t.Translation[i];
      return q;
    }

    /// <summary>
    /// A 32-bit float image of the cloud seen from above: the x range spread over the columns, the y range
    /// over the lines (y.Min on line 0); each pixel holds the highest z of the points that fall in it, or
    /// <paramref name="background"/> where none does.
    /// </summary>
    public static int CreateRangeMapFromPointCloud(SharedComposite cloud, Range x, Range y, int width, int height, double background, ref SharedImg map)
    {
      var c = Cloud(cloud);
      if (c == null || width < 1 || height < 1 || !(x.Max > x.Min) || !(y.Max > y.Min))
        return -1;
      var top = new double[width, height];
      var hit = new bool[width, height];
      foreach (var p in c.Points)
      {
        if (p[0] < x.Min || p[0] > x.Max || p[1] < y.Min || p[1] > y.Max)
          continue;
        int i = Math.Min(width - 1, (int)((p[0] - x.Min) / (x.Max - x.Min) * width));
        int j = Math.Min(height - 1, (int)((p[1] - y.Min) / (y.Max - y.Min) * height));
        if (!hit[i, j] || p[2] > top[i, j])
          top[i, j] = p[2];
        hit[i, j] = true;
      }
      var d = new ImageData(1, width, height, ImageData.Float | 32);
      for (int j = 0; j < height; j++)
        for (int i = 0; i < width; i++)
          d.Set(0, i, j, hit[i, j] ? top[i, j] : background);
      map = Image.NewImage(d);
      return 0;
    }

    /// <summary>A 32-bit float image of <paramref name="a"/> minus <paramref name="b"/>, pixel by pixel (same size).</summary>
    public static int CreateDifferenceMap(Image.IMG a, Image.IMG b, ref SharedImg difference)
    {
      var da = Image.Data(a);
      var db = Image.Data(b);
      if (da == null || db == null || da.Width != db.Width || da.Height != db.Height)
        return -1;
      var d = new ImageData(1, da.Width, da.Height, ImageData.Float | 32);
      for (int j = 0; j < da.Height; j++)
        for (int i = 0; i < da.Width; i++)
          d.Set(0, i, j, da.Get(0, i, j) - db.Get(0, i, j));
      difference = Image.NewImage(d);
      return 0;
    }
  }
}
