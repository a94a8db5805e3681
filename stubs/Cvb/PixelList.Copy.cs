// Stand-in for the imaging SDK: copying pixel lists and reading their points into new arrays.
using System;

namespace Cvb
{
  public static partial class Image
  {
    /// <summary>A new list holding copies of the points of another; the caller owns it.</summary>
    public static bool CopyPixelList(PIXELLIST list, out SharedPixelList copy)
    {
      copy = null;
      var l = List(list);
      if (l == null)
        return false;
      var c = new PixelListData(l.Dimension);
      lock (l)
        foreach (var p in l.Points)
          c.Points.Add((double[])p.Clone());
      copy = new SharedPixelList(Handles.Add(c), false);
      return true;
    }

    /// <summary>Point <paramref name="index"/> of a list in a new array (null when there is no such point).</summary>
    public static bool ListPixelEx(SharedPixelList list, int index, out double[] point)
    {
      point = null;
      return ListPixelEx((PIXELLIST)list, index, ref point);
    }
  }
}
