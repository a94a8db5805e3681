// Stand-in for the imaging SDK: pixel lists, lists of points with 2 or 3 coordinates behind a handle.
using System;
using System.Collections.Generic;

namespace Cvb
{
  internal sealed class PixelListData : CvbObject
  {
    internal readonly int Dimension;
    internal readonly List<double[]> Points = new List<double[]>();

    internal PixelListData(int dimension) { Dimension = dimension; }
  }

  public static partial class Image
  {
    /// <summary>Handle of a pixel list.</summary>
    public sealed class PIXELLIST
    {
      public IntPtr Handle;

      public PIXELLIST() { }
      public PIXELLIST(IntPtr handle) { Handle = handle; }

      public static explicit operator PIXELLIST(IntPtr handle) { return new PIXELLIST(handle); }
      public static explicit operator PIXELLIST(long handle) { return new PIXELLIST(new IntPtr(handle)); }
      public static explicit operator PIXELLIST(OBJ obj) { return new PIXELLIST(OBJ.HandleOf(obj)); }
      public static implicit operator OBJ(PIXELLIST list) { return new OBJ(HandleOf(list)); }
      public static implicit operator IntPtr(PIXELLIST list) { return HandleOf(list); }
      public static implicit operator long(PIXELLIST list) { return HandleOf(list).ToInt64(); }
      internal static IntPtr HandleOf(PIXELLIST list) { return (object)list == null ? IntPtr.Zero : list.Handle; }
    }

    internal static PixelListData List(PIXELLIST list)
    {
      return Handles.Get<PixelListData>(PIXELLIST.HandleOf(list).ToInt64());
    }

    /// <summary>A new empty list of points with the given number of coordinates; the caller owns it.</summary>
    public static PIXELLIST CreatePixelList(int dimension)
    {
      return new PIXELLIST(Handles.Add(new PixelListData(dimension)));
    }

    public static bool CreatePixelList(int dimension, out SharedPixelList list)
    {
      list = new SharedPixelList(Handles.Add(new PixelListData(dimension)), false);
      return true;
    }

    /// <summary>Appends a point; coordinates beyond the list's dimension are dropped, missing ones are 0.</summary>
    public static bool AddPixel(PIXELLIST list, double[] point)
    {
      var l = List(list);
      if (l == null || point == null)
        return false;
      var p = new double[l.Dimension];
      Array.Copy(point, p, Math.Min(point.Length, p.Length));
      lock (l)
        l.Points.Add(p);
      return true;
    }

    public static int PixelListCount(PIXELLIST list)
    {
      var l = List(list);
      return l == null ? 0 : l.Points.Count;
    }

    public static int PixelListDimension(PIXELLIST list)
    {
      var l = List(list);
      return l == null ? 0 : l.Dimension;
    }

    /// <summary>Copies point <paramref name="index"/> into the caller's array (allocated when null).</summary>
    public static bool ListPixelEx(PIXELLIST list, int index, ref double[] point)
    {
      var l = List(list);
      if (l == null || index < 0 || index >= l.Points.Count)
        return false;
      if (point == null || point.Length < l.Dimension)
        point = new double[l.Dimension];
      Array.Copy(l.Points[index], point, l.Dimension);
      return true;
    }
  }

  public class SharedPixelList : SharedObj
  {
    public SharedPixelList(IntPtr handle) : base(handle) { }
    /// <summary>Takes over the list just created by the caller (no extra share).</summary>
    public SharedPixelList(Image.PIXELLIST list) : base(Image.PIXELLIST.HandleOf(list), false) { }
    internal SharedPixelList(IntPtr handle, bool share) : base(handle, share) { }

    public static implicit operator Image.PIXELLIST(SharedPixelList list) { return new Image.PIXELLIST(HandleOf(list)); }
  }
}
