// Stand-in for the imaging SDK: testing, copying and shortening pixel lists.
using System;

namespace Cvb
{
  public static partial class Image
  {
    public static bool IsPixels(OBJ obj)
    {
      return Handles.Get<PixelListData>(OBJ.HandleOf(obj).ToInt64()) != null;
    }

    public static bool RemovePixel(PIXELLIST list, int index)
    {
      var l = List(list);
      if (l == null) return false;
      lock (l)
      {
        if (index < 0 || index >= l.Points.Count) return false;
        l.Points.RemoveAt(index);
      }
      return true;
    }

    /// <summary>A new list (the caller owns it) with the points of the source.</summary>
    public static bool CopyPixelList(PIXELLIST list, ref PIXELLIST copy)
    {
      var l = List(list);
      if (l == null) return false;
      var c = new PixelListData(l.Dimension);
      lock (l)
        foreach (var p in l.Points)
          c.Points.Add((double[])p.Clone());
      copy = new PIXELLIST(Handles.Add(c));
      return true;
    }
  }
}
