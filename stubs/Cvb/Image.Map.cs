// Stand-in for the imaging SDK: image maps (a rectangle of an image resampled to a new size) and copies
// handed out as plain image handles; the caller owns the one share of the new image.
using System;

namespace Cvb
{
  public static partial class Image
  {
    /// <summary>Maps the rectangle from (x0, y0) to (x1, y1), both corners included, onto a new image of
    /// width × height pixels (nearest pixel); rectangle points outside the image repeat its border.</summary>
    private static ImageData MapData(IMG img, int x0, int y0, int x1, int y1, int width, int height)
    {
      var s = Data(img);
      if (s == null || width < 1 || height < 1 || x1 < x0 || y1 < y0)
        return null;
      var d = new ImageData(s.Planes, width, height, s.DataType);
      double sx = (x1 - x0 + 1) / (double)width, sy = (y1 - y0 + 1) / (double)height;
      for (int p = 0; p < s.Planes; p++)
        for (int y = 0; y < height; y++)
          for (int x = 0; x < width; x++)
            d.Set(p, x, y, s.GetClamped(p, x0 + (int)Math.Floor((x + 0.5) * sx), y0 + (int)Math.Floor((y + 0.5) * sy)));
      return d;
    }

    public static bool CreateImageMap(IMG img, int left, int top, int right, int bottom, int width, int height, ref SharedImg map)
    {
      var d = MapData(img, left, top, right, bottom, width, height);
      if (d == null)
        return false;
      map = NewImage(d);
      return true;
    }

    public static bool CreateImageMap(IMG img, int x0, int y0, int x1, int y1, int width, int height, ref IMG map)
    {
      var d = MapData(img, x0, y0, x1, y1, width, height);
      if (d == null)
        return false;
      map = new IMG(Handles.Add(d));
      return true;
    }

    public static bool CreateDuplicateImage(IMG img, out IMG copy)
    {
      var d = Data(img);
      copy = d == null ? null : new IMG(Handles.Add(d.Duplicate()));
      return d != null;
    }
  }
}
