// Stand-in for the imaging SDK's Foundation blob functions (FBlob*): the same labelling engine as the
// Blob stand-in (stubs/Cvb/Blob.cs) behind an FBLOB handle.
using System;

namespace Cvb
{
  public static partial class Foundation
  {
    /// <summary>Handle of a Foundation blob tool.</summary>
    public sealed class FBLOB
    {
      public IntPtr Handle;

      public FBLOB() { }
      public FBLOB(IntPtr handle) { Handle = handle; }

      public static explicit operator FBLOB(IntPtr handle) { return new FBLOB(handle); }
      public static implicit operator IntPtr(FBLOB blob) { return HandleOf(blob); }
      internal static IntPtr HandleOf(FBLOB blob) { return (object)blob == null ? IntPtr.Zero : blob.Handle; }
    }

    /// <summary>Borders of the search area that a blob must not touch; btbDisableAll checks none.</summary>
    [Flags]
    public enum BlobTouchBorderFilter { btbDisableAll = 0, Left = 1, Right = 2, Upper = 4, Lower = 8 }

    /// <summary>None keeps the order in which the blobs were found (line by line).</summary>
    public enum BlobSortMode { None, Size, CenterX, CenterY, Distance }

    public enum BlobSortDirection { Ascending, Descending }

    private static BlobTool Tool(FBLOB blob) { return Handles.Get<BlobTool>(FBLOB.HandleOf(blob).ToInt64()); }

    private static BlobRegion Region(FBLOB blob, int index) { var t = Tool(blob); return t == null ? null : t[index]; }

    /// <summary>A blob tool on one plane of an image, searching the whole image; the caller owns it.</summary>
    public static FBLOB FBlobCreate(Image.IMG img, int plane)
    {
      var d = Image.Data(img);
      if (d == null || plane < 0 || plane >= d.Planes)
        return new FBLOB();
      return new FBLOB(Handles.Add(new BlobTool(Image.IMG.HandleOf(img).ToInt64(), plane)));
    }

    public static bool IsFBlob(FBLOB blob) { return Tool(blob) != null; }

    public static bool FBlobSetObjectTouchBorder(FBLOB blob, BlobTouchBorderFilter filter)
    {
      var t = Tool(blob);
      if (t != null)
        t.TouchBorder = (int)filter;
      return t != null;
    }

    public static bool FBlobGetObjectTouchBorder(FBLOB blob, ref BlobTouchBorderFilter filter)
    {
      var t = Tool(blob);
      filter = t == null ? 0 : (BlobTouchBorderFilter)t.TouchBorder;
      return t != null;
    }

    /// <summary>Sort key, the point (x, y) that Distance measures from, and the direction.</summary>
    public static bool FBlobSetSortParameter(FBLOB blob, BlobSortMode mode, int x, int y, BlobSortDirection direction)
    {
      var t = Tool(blob);
      if (t == null)
        return false;
      t.SortMode = (int)mode;
      t.SortX = x;
      t.SortY = y;
      t.Descending = direction == BlobSortDirection.Descending;
      return true;
    }

    // Limits on area (pixels), height and width; a negative max means no upper limit.
    public static bool FBlobSetLimitArea(FBLOB blob, int min, int max) { return Blob.SetLimit(Tool(blob), t => t.AreaLimit, min, max); }
    public static bool FBlobGetLimitArea(FBLOB blob, ref int min, ref int max) { return Blob.GetLimit(Tool(blob), t => t.AreaLimit, ref min, ref max); }
    public static bool FBlobSetLimitHeight(FBLOB blob, int min, int max) { return Blob.SetLimit(Tool(blob), t => t.HeightLimit, min, max); }
    public static bool FBlobGetLimitHeight(FBLOB blob, ref int min, ref int max) { return Blob.GetLimit(Tool(blob), t => t.HeightLimit, ref min, ref max); }
    public static bool FBlobSetLimitWidth(FBLOB blob, int min, int max) { return Blob.SetLimit(Tool(blob), t => t.WidthLimit, min, max); }
    public static bool FBlobGetLimitWidth(FBLOB blob, ref int min, ref int max) { return Blob.GetLimit(Tool(blob), t => t.WidthLimit, ref min, ref max); }

    /// <summary>Sets the search area (edges included); the tool has one area, index 0.</summary>
    public static bool FBlobSetArea(FBLOB blob, int index, int left, int top, int right, int bottom)
    {
      var t = Tool(blob);
      if (t == null || index != 0)
        return false;
      t.AreaLeft = Math.Min(left, right); t.AreaRight = Math.Max(left, right);
      t.AreaTop = Math.Min(top, bottom); t.AreaBottom = Math.Max(top, bottom);
      return true;
    }

    /// <summary>Grey values in [low, high] belong to blobs.</summary>
    public static bool FBlobSetObjectFeatureRange(FBLOB blob, int low, int high)
    {
      var t = Tool(blob);
      if (t == null)
        return false;
      t.Low = low;
      t.High = high;
      return true;
    }

    public static bool FBlobExec(FBLOB blob) { var t = Tool(blob); return t != null && t.Exec(); }

    public static bool FBlobGetNumBlobs(FBLOB blob, ref int count)
    {
      var t = Tool(blob);
      count = t == null ? 0 : t.Blobs.Count;
      return t != null;
    }

    public static bool FBlobSort(FBLOB blob)
    {
      var t = Tool(blob);
      if (t != null)
        t.Sort();
      return t != null;
    }

    /// <summary>Duration of the last FBlobExec in seconds.</summary>
    public static bool FBlobGetExecTime(FBLOB blob, ref double seconds)
    {
      var t = Tool(blob);
      seconds = t == null ? 0 : t.ExecSeconds;
      return t != null;
    }

    /// <summary>The pixel that holds the centre of gravity.</summary>
    public static bool FBlobGetCenter(FBLOB blob, int index, ref int x, ref int y)
    {
      var b = Region(blob, index);
      if (b == null)
        return false;
      x = (int)Math.Floor(b.Cx);
      y = (int)Math.Floor(b.Cy);
      return true;
    }

    public static bool FBlobGetCenterEx(FBLOB blob, int index, ref double x, ref double y)
    {
      var b = Region(blob, index);
      if (b == null)
        return false;
      x = b.Cx;
      y = b.Cy;
      return true;
    }

    public static bool FBlobGetSize(FBLOB blob, int index, ref int size)
    {
      var b = Region(blob, index);
      size = b == null ? 0 : b.Size;
      return b != null;
    }

    /// <summary>The ends of the blob's long axis (the axis of least inertia) through its centre.</summary>
    public static bool FBlobGetMinMomentPoints(FBLOB blob, int index, ref int x1, ref int y1, ref int x2, ref int y2)
    {
      return Blob.MinMomentPoints(Region(blob, index), ref x1, ref y1, ref x2, ref y2);
    }

    /// <summary>Least and greatest moment of inertia about axes through the centre, the least axis's distance from the origin and its angle (radians).</summary>
    public static bool FBlobGetMoments(FBLOB blob, int index, ref double min, ref double max, ref double position, ref double angle)
    {
      return Blob.Moments(Region(blob, index), ref min, ref max, ref position, ref angle);
    }

    public static bool FBlobGetBoundingBox(FBLOB blob, int index, ref int left, ref int top, ref int width, ref int height)
    {
      var b = Region(blob, index);
      if (b == null)
        return false;
      left = b.Left;
      top = b.Top;
      width = b.Right - b.Left + 1;
      height = b.Bottom - b.Top + 1;
      return true;
    }

    /// <summary>Grey values in [low, high] of the rectangle (clipped to the image) give 255, others 0, written from the target's (0, 0).</summary>
    public static bool FBlobBinariseImage(Image.IMG src, ref Image.TDRect rect, int plane, int low, int high, Image.IMG dst)
    {
      return BlobTool.Binarise(src, ref rect, plane, low, high, dst);
    }
  }

  public class SharedFBlob : SharedObj
  {
    /// <summary>Takes over the blob tool just created by the caller (no extra share).</summary>
    public SharedFBlob(Foundation.FBLOB blob) : base(Foundation.FBLOB.HandleOf(blob), false) { }

    public static implicit operator Foundation.FBLOB(SharedFBlob blob) { return new Foundation.FBLOB(HandleOf(blob)); }
  }
}
