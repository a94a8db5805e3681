// Stand-in for the imaging SDK's blob tool: the static Blob API and the labelling engine that the
// Foundation FBlob functions share. A blob is a connected region of pixels whose grey value lies in the
// object range, inside the search area. Pixels are unit squares ([x, x+1) × [y, y+1)), so centres lie at
// x + 0.5 and the convex hull, Feret diameters and boxes enclose the pixels exactly.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Cvb
{
  /// <summary>One region found by a blob tool, with its features.</summary>
  internal sealed class BlobRegion
  {
    internal int Id, Size, Left, Top, Right, Bottom, Perimeter, Holes, AllHoles;
    internal double Cx, Cy, Mxx, Myy, Mxy;
    internal double[][] Hull;

    /// <summary>Width of the region's shadow across direction <paramref name="degrees"/>, with its lowest and highest projection.</summary>
    internal double Extent(double degrees, out double min, out double max)
    {
      double a = degrees * Math.PI / 180, ux = Math.Cos(a), uy = Math.Sin(a);
      min = double.MaxValue;
      max = double.MinValue;
      foreach (var p in Hull)
      {
        double s = p[0] * ux + p[1] * uy;
        min = Math.Min(min, s);
        max = Math.Max(max, s);
      }
      return max - min;
    }

    /// <summary>Direction (radians) of the axis about which the moment of inertia is smallest: the long axis.</summary>
    internal double AxisAngle => 0.5 * Math.Atan2(2 * Mxy, Mxx - Myy);
  }

  /// <summary>A blob tool: the image plane it searches, its settings and the regions of its last run.</summary>
  internal sealed class BlobTool : CvbObject
  {
    internal readonly long Image;
    internal readonly int Plane;
    internal int AreaLeft, AreaTop, AreaRight = int.MaxValue, AreaBottom = int.MaxValue;
    internal double Low = 128, High = 255;
    /// <summary>Borders of the area that a region must not touch: left 1, right 2, top 4, bottom 8.</summary>
    internal int TouchBorder;
    internal bool FourConnected;
    internal int MaxBlobs = -1, NumFeret = 16;
    internal int SortMode, SortX, SortY;
    internal bool Descending;
    /// <summary>Limits as {min, max}; a negative max means no upper limit.</summary>
    internal readonly int[] AreaLimit = { 0, -1 }, WidthLimit = { 0, -1 }, HeightLimit = { 0, -1 },
      HoleAreaLimit = { 0, -1 }, HoleWidthLimit = { 0, -1 }, HoleHeightLimit = { 0, -1 }, HoleCountLimit = { 0, -1 };
    internal List<BlobRegion> Blobs = new List<BlobRegion>();
    internal double ExecSeconds;
    private int rl, rt, rw, rh;
    private byte[] result = new byte[0];

    internal BlobTool(long image, int plane)
    {
      Image = image;
      Plane = plane;
      Handles.AddRef(image);
    }

    internal override void Free() { Handles.Release(Image); }

    internal static bool Within(int[] limit, int v) { return v >= limit[0] && (limit[1] < 0 || v <= limit[1]); }

    internal BlobRegion this[int index] { get { return index >= 0 && index < Blobs.Count ? Blobs[index] : null; } }

    /// <summary>Labels the area, measures and filters the regions, sorts them and keeps at most MaxBlobs.</summary>
    internal bool Exec()
    {
      var img = Handles.Get<ImageData>(Image);
      if (img == null || Plane < 0 || Plane >= img.Planes)
        return false;
      var watch = Stopwatch.StartNew();
      rl = Math.Max(0, AreaLeft);
      rt = Math.Max(0, AreaTop);
      rw = Math.Max(0, Math.Min(img.Width - 1, AreaRight) - rl + 1);
      rh = Math.Max(0, Math.Min(img.Height - 1, AreaBottom) - rt + 1);
      var inRange = new bool[rw * rh];
      lock (img)
        for (int y = 0; y < rh; y++)
          for (int x = 0; x < rw; x++)
          {
            double v = img.Get(Plane, rl + x, rt + y);
            inRange[y * rw + x] = v >= Low && v <= High;
          }
      var label = new int[rw * rh];
      var found = new List<BlobRegion>();
      var pixels = new List<int>();
      for (int start = 0; start < label.Length; start++)
      {
        if (!inRange[start] || label[start] != 0)
          continue;
        pixels.Clear();
        label[start] = found.Count + 1;
        pixels.Add(start);
        for (int k = 0; k < pixels.Count; k++)
          foreach (int n in Neighbours(pixels[k], rw, rh, !FourConnected))
            if (inRange[n] && label[n] == 0)
            {
              label[n] = found.Count + 1;
              pixels.Add(n);
            }
        found.Add(Measure(pixels, label, found.Count + 1));
      }
      var kept = found.Where(Accepts).ToList();
      Blobs = Sorted(kept);
      if (MaxBlobs >= 0 && Blobs.Count > MaxBlobs)
        Blobs.RemoveRange(MaxBlobs, Blobs.Count - MaxBlobs);
      result = new byte[rw * rh];
      var shown = new HashSet<int>(Blobs.Select(b => b.Id));
      for (int i = 0; i < label.Length; i++)
        if (shown.Contains(label[i]))
          result[i] = 255;
      ExecSeconds = watch.Elapsed.TotalSeconds;
      return true;
    }

    private bool Accepts(BlobRegion b)
    {
      if ((TouchBorder & 1) != 0 && b.Left == rl || (TouchBorder & 2) != 0 && b.Right == rl + rw - 1 ||
          (TouchBorder & 4) != 0 && b.Top == rt || (TouchBorder & 8) != 0 && b.Bottom == rt + rh - 1)
        return false;
      return Within(AreaLimit, b.Size) && Within(WidthLimit, b.Right - b.Left + 1) &&
             Within(HeightLimit, b.Bottom - b.Top + 1) && Within(HoleCountLimit, b.Holes);
    }

    internal void Sort() { Blobs = Sorted(Blobs); }

    private List<BlobRegion> Sorted(List<BlobRegion> blobs)
    {
      Func<BlobRegion, double> key;
      switch (SortMode)
      {
        case 1: key = b => b.Size; break;
        case 2: key = b => b.Cx; break;
        case 3: key = b => b.Cy; break;
        case 4: key = b => Math.Sqrt((b.Cx - SortX) * (b.Cx - SortX) + (b.Cy - SortY) * (b.Cy - SortY)); break;
        default: return blobs;
      }
      return (Descending ? blobs.OrderByDescending(key) : blobs.OrderBy(key)).ToList();
    }

    private static IEnumerable<int> Neighbours(int i, int w, int h, bool eight)
    {
      int x = i % w, y = i / w;
      for (int dy = -1; dy <= 1; dy++)
        for (int dx = -1; dx <= 1; dx++)
          if ((dx != 0 || dy != 0) && (eight || dx == 0 || dy == 0) && x + dx >= 0 && y + dy >= 0 && x + dx < w && y + dy < h)
            yield return (y + dy) * w + x + dx;
    }

    private BlobRegion Measure(List<int> pixels, int[] label, int id)
    {
      var b = new BlobRegion { Id = id, Size = pixels.Count, Left = int.MaxValue, Top = int.MaxValue, Right = -1, Bottom = -1 };
      double sx = 0, sy = 0;
      foreach (int i in pixels)
      {
        int x = i % rw, y = i / rw;
        b.Left = Math.Min(b.Left, x); b.Right = Math.Max(b.Right, x);
        b.Top = Math.Min(b.Top, y); b.Bottom = Math.Max(b.Bottom, y);
        sx += x + 0.5; sy += y + 0.5;
        if (x == 0 || label[i - 1] != id) b.Perimeter++;
        if (x == rw - 1 || label[i + 1] != id) b.Perimeter++;
        if (y == 0 || label[i - rw] != id) b.Perimeter++;
        if (y == rh - 1 || label[i + rw] != id) b.Perimeter++;
      }
      b.Cx = sx / b.Size;
      b.Cy = sy / b.Size;
      // Second moments of unit squares: each adds 1/12 of its own along both axes.
      b.Mxx = b.Myy = b.Size / 12.0;
      foreach (int i in pixels)
      {
        double dx = i % rw + 0.5 - b.Cx, dy = i / rw + 0.5 - b.Cy;
        b.Mxx += dx * dx; b.Myy += dy * dy; b.Mxy += dx * dy;
      }
      int bw = b.Right - b.Left + 1, bh = b.Bottom - b.Top + 1;
      var rowMin = Enumerable.Repeat(int.MaxValue, bh).ToArray();
      var rowMax = Enumerable.Repeat(-1, bh).ToArray();
      foreach (int i in pixels)
      {
        int x = i % rw, r = i / rw - b.Top;
        rowMin[r] = Math.Min(rowMin[r], x);
        rowMax[r] = Math.Max(rowMax[r], x);
      }
      var corners = new List<double[]>();
      for (int r = 0; r < bh; r++)
        if (rowMax[r] >= 0)
        {
          double y = b.Top + r + rt;
          corners.Add(new double[] { rowMin[r] + rl, y });
          corners.Add(new double[] { rowMin[r] + rl, y + 1 });
          corners.Add(new double[] { rowMax[r] + 1 + rl, y });
          corners.Add(new double[] { rowMax[r] + 1 + rl, y + 1 });
        }
      b.Hull = ConvexHull(corners);
      CountHoles(b, label, id, bw, bh);
      b.Left += rl; b.Right += rl; b.Top += rt; b.Bottom += rt;
      b.Cx += rl; b.Cy += rt;
      return b;
    }

    /// <summary>Holes are the background parts inside the region's box that the outside cannot reach.</summary>
    private void CountHoles(BlobRegion b, int[] label, int id, int bw, int bh)
    {
      int w = bw + 2, h = bh + 2;
      var state = new int[w * h]; // 1 region, 2 reached from outside or counted
      for (int y = 0; y < bh; y++)
        for (int x = 0; x < bw; x++)
          if (label[(b.Top + y) * rw + b.Left + x] == id)
            state[(y + 1) * w + x + 1] = 1;
      // The background is connected the other way round from the objects, so that a diagonal gap in
      // an 8-connected ring does not open its hole.
      bool eight = FourConnected;
      Fill(state, w, h, 0, eight);
      for (int i = 0; i < state.Length; i++)
        if (state[i] == 0)
        {
          var hole = Fill(state, w, h, i, eight);
          int l = hole.Min(p => p % w), r = hole.Max(p => p % w), t = hole.Min(p => p / w), bo = hole.Max(p => p / w);
          b.AllHoles++;
          if (Within(HoleAreaLimit, hole.Count) && Within(HoleWidthLimit, r - l + 1) && Within(HoleHeightLimit, bo - t + 1))
            b.Holes++;
        }
    }

    private static List<int> Fill(int[] state, int w, int h, int start, bool eight)
    {
      var list = new List<int> { start };
      state[start] = 2;
      for (int k = 0; k < list.Count; k++)
        foreach (int n in Neighbours(list[k], w, h, eight))
          if (state[n] == 0)
          {
            state[n] = 2;
            list.Add(n);
          }
      return list;
    }

    /// <summary>Convex hull (monotone chain), counter-clockwise in image coordinates, without collinear points.</summary>
    private static double[][] ConvexHull(List<double[]> points)
    {
      var p = points.OrderBy(q => q[0]).ThenBy(q => q[1]).ToList();
      if (p.Count < 3)
        return p.ToArray();
      var hull = new List<double[]>();
      for (int pass = 0; pass < 2; pass++)
      {
        int start = hull.Count;
        foreach (var q in p)
        {
          while (hull.Count >= start + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], q) <= 0)
            hull.RemoveAt(hull.Count - 1);
          hull.Add(q);
        }
        hull.RemoveAt(hull.Count - 1);
        p.Reverse();
      }
      return hull.ToArray();
    }

    private static double Cross(double[] o, double[] a, double[] b)
    {
      return (a[0] - o[0]) * (b[1] - o[1]) - (a[1] - o[1]) * (b[0] - o[0]);
    }

    /// <summary>Writes the regions kept by the last run as 255 (else 0), the area's top left at the image's (0, 0).</summary>
    internal bool WriteResult(ImageData dst, int plane)
    {
      if (dst == null || plane < 0 || plane >= dst.Planes)
        return false;
      for (int y = 0; y < Math.Min(rh, dst.Height); y++)
        for (int x = 0; x < Math.Min(rw, dst.Width); x++)
          dst.Set(plane, x, y, result[y * rw + x]);
      return true;
    }

    /// <summary>
    /// Binarises the rectangle (clipped to the image, edges included) of one plane: grey values in
    /// [lo, hi] give 255, others 0, written with the rectangle's top left at the target's (0, 0).
    /// </summary>
    internal static bool Binarise(Image.IMG src, ref Image.TDRect rect, int plane, int lo, int hi, Image.IMG dst)
    {
      var s = Cvb.Image.Data(src);
      var d = Cvb.Image.Data(dst);
      if (s == null || d == null || plane < 0 || plane >= s.Planes || d.Planes < 1)
        return false;
      rect.Left = Math.Max(0, Math.Round(rect.Left));
      rect.Top = Math.Max(0, Math.Round(rect.Top));
      rect.Right = Math.Min(s.Width - 1, Math.Round(rect.Right));
      rect.Bottom = Math.Min(s.Height - 1, Math.Round(rect.Bottom));
      for (int y = (int)rect.Top; y <= rect.Bottom; y++)
        for (int x = (int)rect.Left; x <= rect.Right; x++)
        {
          int tx = x - (int)rect.Left, ty = y - (int)rect.Top;
          if (tx < d.Width && ty < d.Height)
          {
            double v = s.Get(plane, x, y);
            d.Set(0, tx, ty, v >= lo && v <= hi ? 255 : 0);
          }
        }
      return true;
    }
  }

  public static partial class Blob
  {
    /// <summary>Handle of a blob tool.</summary>
    public sealed class BLOB
    {
      public IntPtr Handle;

      public BLOB() { }
      public BLOB(IntPtr handle) { Handle = handle; }

      public static explicit operator BLOB(IntPtr handle) { return new BLOB(handle); }
      public static implicit operator IntPtr(BLOB blob) { return HandleOf(blob); }
      internal static IntPtr HandleOf(BLOB blob) { return (object)blob == null ? IntPtr.Zero : blob.Handle; }
    }

    /// <summary>BLOB_BLACK with threshold t finds grey values 0..t, BLOB_WHITE finds t..255.</summary>
    public enum TObjectFeature { BLOB_BLACK, BLOB_WHITE }

    [Flags]
    public enum TBorderMask { BorderLeft = 1, BorderRight = 2, BorderTop = 4, BorderBottom = 8 }

    /// <summary>None keeps the order in which the regions were found (line by line).</summary>
    public enum TSortMode { None, Size, CenterX, CenterY, Distance }

    public enum TSortOrder { Ascending, Descending }

    /// <summary>Whether diagonal neighbours belong to the same region.</summary>
    public enum TExtractionMode { EightConnected, FourConnected }

    internal static BlobTool Tool(BLOB blob) { return Handles.Get<BlobTool>(BLOB.HandleOf(blob).ToInt64()); }

    private static BlobRegion Region(BLOB blob, int index) { var t = Tool(blob); return t == null ? null : t[index]; }

    /// <summary>A blob tool on one plane of an image; it searches the whole image until SetArea.</summary>
    public static bool Create(Image.IMG img, int plane, ref SharedBlob blob)
    {
      var d = Image.Data(img);
      if (d == null || plane < 0 || plane >= d.Planes)
        return false;
      blob = new SharedBlob(Handles.Add(new BlobTool(Image.IMG.HandleOf(img).ToInt64(), plane)), false);
      return true;
    }

    public static bool IsBlob(BLOB blob) { return Tool(blob) != null; }

    /// <summary>Sets the search area (edges included); the tool has one area, index 0.</summary>
    public static bool SetArea(BLOB blob, int index, int left, int top, int right, int bottom)
    {
      var t = Tool(blob);
      if (t == null || index != 0)
        return false;
      t.AreaLeft = Math.Min(left, right); t.AreaRight = Math.Max(left, right);
      t.AreaTop = Math.Min(top, bottom); t.AreaBottom = Math.Max(top, bottom);
      return true;
    }

    public static bool SetObjectFeature(BLOB blob, int threshold, TObjectFeature feature)
    {
      return feature == TObjectFeature.BLOB_BLACK ? SetObjectFeatureRange(blob, 0, threshold) : SetObjectFeatureRange(blob, threshold, 255);
    }

    public static bool SetObjectFeatureRange(BLOB blob, int low, int high)
    {
      var t = Tool(blob);
      if (t == null)
        return false;
      t.Low = low;
      t.High = high;
      return true;
    }

    public static bool Exec(BLOB blob) { var t = Tool(blob); return t != null && t.Exec(); }

    public static bool GetNumBlobs(BLOB blob, ref int count)
    {
      var t = Tool(blob);
      count = t == null ? 0 : t.Blobs.Count;
      return t != null;
    }

    public static bool Sort(BLOB blob)
    {
      var t = Tool(blob);
      if (t != null)
        t.Sort();
      return t != null;
    }

    /// <summary>Duration of the last Exec in seconds.</summary>
    public static bool GetExecTime(BLOB blob, ref double seconds)
    {
      var t = Tool(blob);
      seconds = t == null ? 0 : t.ExecSeconds;
      return t != null;
    }

    public static bool GetResultImage(BLOB blob, Image.IMG img, int plane)
    {
      var t = Tool(blob);
      return t != null && t.WriteResult(Image.Data(img), plane);
    }

    public static bool BinariseImage(Image.IMG src, ref Image.TDRect rect, int plane, int low, int high, Image.IMG dst)
    {
      return BlobTool.Binarise(src, ref rect, plane, low, high, dst);
    }

    /// <summary>The most regions the tool can hold (one per pixel of its image) and the number it holds now.</summary>
    public static bool GetMaxMemoryEx(BLOB blob, ref int max, ref int current)
    {
      var t = Tool(blob);
      var d = t == null ? null : Handles.Get<ImageData>(t.Image);
      if (d == null)
        return false;
      max = d.Width * d.Height;
      current = t.Blobs.Count;
      return true;
    }

    /// <summary>Keeps at most <paramref name="count"/> regions after sorting; -1 keeps all.</summary>
    public static bool SetNumBlobs(BLOB blob, int count) { return Set(blob, t => t.MaxBlobs = count); }

    public static bool SetObjectTouchBorder(BLOB blob, TBorderMask mask) { return Set(blob, t => t.TouchBorder = (int)mask); }

    public static bool GetObjectTouchBorder(BLOB blob, ref TBorderMask mask)
    {
      var t = Tool(blob);
      mask = t == null ? 0 : (TBorderMask)t.TouchBorder;
      return t != null;
    }

    /// <summary>Sort key, the point (x, y) that Distance measures from, and the order.</summary>
    public static bool SetSortParameter(BLOB blob, TSortMode mode, int x, int y, TSortOrder order)
    {
      return Set(blob, t => { t.SortMode = (int)mode; t.SortX = x; t.SortY = y; t.Descending = order == TSortOrder.Descending; });
    }

    /// <summary>Number of directions, spread evenly over 180°, in which Feret diameters are measured.</summary>
    public static bool SetNumFeret(BLOB blob, int count) { return count > 0 && Set(blob, t => t.NumFeret = count); }

    public static bool GetNumFeretEx(BLOB blob, ref int count)
    {
      var t = Tool(blob);
      count = t == null ? 0 : t.NumFeret;
      return t != null;
    }

    public static bool SetExtractionMode(BLOB blob, TExtractionMode mode) { return Set(blob, t => t.FourConnected = mode == TExtractionMode.FourConnected); }

    public static bool GetExtractionMode(BLOB blob, ref TExtractionMode mode)
    {
      var t = Tool(blob);
      mode = t != null && t.FourConnected ? TExtractionMode.FourConnected : TExtractionMode.EightConnected;
      return t != null;
    }

    // Limits on the regions (area in pixels, width, height, number of holes) and on what counts as a
    // hole; a negative max means no upper limit.
    public static bool SetLimitArea(BLOB blob, int min, int max) { return SetLimit(blob, t => t.AreaLimit, min, max); }
    public static bool GetLimitArea(BLOB blob, ref int min, ref int max) { return GetLimit(blob, t => t.AreaLimit, ref min, ref max); }
    public static bool SetHoleLimitArea(BLOB blob, int min, int max) { return SetLimit(blob, t => t.HoleAreaLimit, min, max); }
    public static bool GetHoleLimitArea(BLOB blob, ref int min, ref int max) { return GetLimit(blob, t => t.HoleAreaLimit, ref min, ref max); }
    public static bool SetLimitHeight(BLOB blob, int min, int max) { return SetLimit(blob, t => t.HeightLimit, min, max); }
    public static bool GetLimitHeight(BLOB blob, ref int min, ref int max) { return GetLimit(blob, t => t.HeightLimit, ref min, ref max); }
    public static bool SetHoleLimitHeight(BLOB blob, int min, int max) { return SetLimit(blob, t => t.HoleHeightLimit, min, max); }
    public static bool GetHoleLimitHeight(BLOB blob, ref int min, ref int max) { return GetLimit(blob, t => t.HoleHeightLimit, ref min, ref max); }
    public static bool SetLimitWidth(BLOB blob, int min, int max) { return SetLimit(blob, t => t.WidthLimit, min, max); }
    public static bool GetLimitWidth(BLOB blob, ref int min, ref int max) { return GetLimit(blob, t => t.WidthLimit, ref min, ref max); }
    public static bool SetHoleLimitWidth(BLOB blob, int min, int max) { return SetLimit(blob, t => t.HoleWidthLimit, min, max); }
    public static bool GetHoleLimitWidth(BLOB blob, ref int min, ref int max) { return GetLimit(blob, t => t.HoleWidthLimit, ref min, ref max); }
    public static bool SetLimitNoMeasHoles(BLOB blob, int min, int max) { return SetLimit(blob, t => t.HoleCountLimit, min, max); }
    public static bool GetLimitNoMeasHoles(BLOB blob, ref int min, ref int max) { return GetLimit(blob, t => t.HoleCountLimit, ref min, ref max); }

    private static bool Set(BLOB blob, Action<BlobTool> set)
    {
      var t = Tool(blob);
      if (t != null)
        set(t);
      return t != null;
    }

    internal static bool SetLimit(BlobTool t, Func<BlobTool, int[]> limit, int min, int max)
    {
      if (t == null)
        return false;
      limit(t)[0] = min;
      limit(t)[1] = max;
      return true;
    }

    internal static bool GetLimit(BlobTool t, Func<BlobTool, int[]> limit, ref int min, ref int max)
    {
      if (t == null)
        return false;
      min = limit(t)[0];
      max = limit(t)[1];
      return true;
    }

    private static bool SetLimit(BLOB blob, Func<BlobTool, int[]> limit, int min, int max) { return SetLimit(Tool(blob), limit, min, max); }
    private static bool GetLimit(BLOB blob, Func<BlobTool, int[]> limit, ref int min, ref int max) { return GetLimit(Tool(blob), limit, ref min, ref max); }

    #region Features of one region (index in the sorted order)
    /// <summary>The pixel that holds the centre of gravity.</summary>
    public static bool GetCenter(BLOB blob, int index, ref int x, ref int y)
    {
      var b = Region(blob, index);
      if (b == null)
        return false;
      x = (int)Math.Floor(b.Cx);
      y = (int)Math.Floor(b.Cy);
      return true;
    }

    public static bool GetCenterEx(BLOB blob, int index, ref double x, ref double y)
    {
      var b = Region(blob, index);
      if (b == null)
        return false;
      x = b.Cx;
      y = b.Cy;
      return true;
    }

    public static bool GetSize(BLOB blob, int index, ref int size)
    {
      var b = Region(blob, index);
      size = b == null ? 0 : b.Size;
      return b != null;
    }

    /// <summary>Length of the pixel edges between the region and the rest (outline and holes).</summary>
    public static bool GetPerimeter(BLOB blob, int index, ref double perimeter)
    {
      var b = Region(blob, index);
      perimeter = b == null ? 0 : b.Perimeter;
      return b != null;
    }

    /// <summary>Number of corners of the convex hull, its perimeter and its area.</summary>
    public static bool GetConvexHull(BLOB blob, int index, ref int count, ref double perimeter, ref double area)
    {
      var b = Region(blob, index);
      if (b == null)
        return false;
      count = b.Hull.Length;
      perimeter = area = 0;
      for (int i = 0; i < count; i++)
      {
        var p = b.Hull[i];
        var q = b.Hull[(i + 1) % count];
        perimeter += Math.Sqrt((q[0] - p[0]) * (q[0] - p[0]) + (q[1] - p[1]) * (q[1] - p[1]));
        area += p[0] * q[1] - q[0] * p[1];
      }
      area = Math.Abs(area) / 2;
      return true;
    }

    public static bool GetConvexPoint(BLOB blob, int index, int point, ref int x, ref int y)
    {
      var b = Region(blob, index);
      if (b == null || point < 0 || point >= b.Hull.Length)
        return false;
      x = (int)b.Hull[point][0];
      y = (int)b.Hull[point][1];
      return true;
    }

    /// <summary>Feret diameter number <paramref name="projection"/>: the region's width across the direction projection·180°/NumFeret.</summary>
    public static bool GetFeret(BLOB blob, int index, int projection, ref double diameter, ref double angle)
    {
      var t = Tool(blob);
      var b = Region(blob, index);
      if (b == null || projection < 0 || projection >= t.NumFeret)
        return false;
      angle = projection * 180.0 / t.NumFeret;
      double min, max;
      diameter = b.Extent(angle, out min, out max);
      return true;
    }

    /// <summary>The parallelogram bounded by the region's extents across the two directions (degrees): P0, P1 (along the second direction), P2 (along the first).</summary>
    public static bool GetBoundingArea(BLOB blob, int index, double angle1, double angle2, ref Image.TArea area)
    {
      var b = Region(blob, index);
      if (b == null)
        return false;
      double a = angle1 * Math.PI / 180, c = angle2 * Math.PI / 180;
      if (Math.Abs(Math.Sin(c - a)) < 1e-6)
        c = a + Math.PI / 2;
      double min1, max1, min2, max2;
      b.Extent(a * 180 / Math.PI, out min1, out max1);
      b.Extent(c * 180 / Math.PI, out min2, out max2);
      double ux = Math.Cos(a), uy = Math.Sin(a), vx = Math.Cos(c), vy = Math.Sin(c), det = ux * vy - uy * vx;
      Func<double, double, double[]> at = (s, r) => new[] { (s * vy - uy * r) / det, (ux * r - s * vx) / det };
      double[] p0 = at(min1, min2), p1 = at(min1, max2), p2 = at(max1, min2);
      area.X0 = p0[0]; area.Y0 = p0[1]; area.X1 = p1[0]; area.Y1 = p1[1]; area.X2 = p2[0]; area.Y2 = p2[1];
      return true;
    }

    /// <summary>The ends of the region's long axis (the axis of least inertia) through its centre.</summary>
    public static bool GetMinMomentPoints(BLOB blob, int index, ref int x1, ref int y1, ref int x2, ref int y2)
    {
      return MinMomentPoints(Region(blob, index), ref x1, ref y1, ref x2, ref y2);
    }

    /// <summary>Least and greatest moment of inertia about axes through the centre, the least axis's distance from the origin and its angle (radians).</summary>
    public static bool GetMoments(BLOB blob, int index, ref double min, ref double max, ref double position, ref double angle)
    {
      return Moments(Region(blob, index), ref min, ref max, ref position, ref angle);
    }

    /// <summary>Holes within the hole limits.</summary>
    public static bool GetNumHoles(BLOB blob, int index, ref int holes)
    {
      var b = Region(blob, index);
      holes = b == null ? 0 : b.Holes;
      return b != null;
    }

    /// <summary>Euler number of the region: 1 less the number of all its holes.</summary>
    public static bool GetEuler(BLOB blob, int index, ref int euler)
    {
      var b = Region(blob, index);
      euler = b == null ? 0 : 1 - b.AllHoles;
      return b != null;
    }

    internal static bool MinMomentPoints(BlobRegion b, ref int x1, ref int y1, ref int x2, ref int y2)
    {
      if (b == null)
        return false;
      double angle = b.AxisAngle, min, max;
      b.Extent(angle * 180 / Math.PI, out min, out max);
      double ux = Math.Cos(angle), uy = Math.Sin(angle), c = b.Cx * ux + b.Cy * uy;
      x1 = (int)Math.Round(b.Cx + (min - c) * ux); y1 = (int)Math.Round(b.Cy + (min - c) * uy);
      x2 = (int)Math.Round(b.Cx + (max - c) * ux); y2 = (int)Math.Round(b.Cy + (max - c) * uy);
      return true;
    }

    internal static bool Moments(BlobRegion b, ref double min, ref double max, ref double position, ref double angle)
    {
      if (b == null)
        return false;
      double mean = (b.Mxx + b.Myy) / 2, r = Math.Sqrt((b.Mxx - b.Myy) * (b.Mxx - b.Myy) / 4 + b.Mxy * b.Mxy);
      min = mean - r;
      max = mean + r;
      angle = b.AxisAngle;
      position = -b.Cx * Math.Sin(angle) + b.Cy * Math.Cos(angle);
      return true;
    }
    #endregion
  }

  public class SharedBlob : SharedObj
  {
    public SharedBlob(IntPtr handle) : base(handle) { }
    internal SharedBlob(IntPtr handle, bool share) : base(handle, share) { }

    public static implicit operator Blob.BLOB(SharedBlob blob) { return new Blob.BLOB(HandleOf(blob)); }
  }
}
