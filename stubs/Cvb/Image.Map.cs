// Stand-in for the imaging SDK: image maps, a rectangle of an image resampled to a new size.
using System;

namespace Cvb
{
  public static partial class Image
  {
    /// <summary>Maps the inclusive rectangle (left, top)..(right, bottom) onto a new image of width x height
    /// (nearest pixel), all planes.</summary>
    public static bool CreateImageMap(IMG img, int left, int top, int right, int bottom, int width, int height, ref SharedImg map)
    {
      var d = Data(img);
      if (d == null || width < 1 || height < 1 || right < left || bottom < top)
        return false;
      var m = new ImageData(d.Planes, width, height, d.DataType);
      double sx = (right - left + 1) / (double)width, sy = (bottom - top + 1) / (double)height;
      for (int p = 0; p < d.Planes; p++)
        for (int y = 0; y < height; y++)
          for (int x = 0; x < width; x++)
            m.Set(p, x, y, d.GetClamped(p, left + (int)Math.Floor((x + 0.5) * sx), top + (int)Math.Floor((y + 0.5) * sy)));
      map = NewImage(m);
      return true;
    }
  }
}
