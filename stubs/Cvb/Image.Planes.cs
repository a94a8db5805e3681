// Stand-in for the imaging SDK: images made of some planes of others.
using System;

namespace Cvb
{
  public static partial class Image
  {
    /// <summary>A new image holding copies of <paramref name="count"/> planes from plane <paramref name="first"/> on; the caller owns it.</summary>
    public static bool CreateImageSubList(long img, int first, int count, bool copy, out IMG sub)
    {
      sub = null;
      var s = Handles.Get<ImageData>(img);
      if (s == null || first < 0 || count < 1 || first + count > s.Planes)
        return false;
      var d = new ImageData(count, s.Width, s.Height, s.DataType);
      for (int p = 0; p < count; p++)
        for (int y = 0; y < s.Height; y++)
          for (int x = 0; x < s.Width; x++)
            d.Set(p, x, y, s.Get(first + p, x, y));
      sub = new IMG(Handles.Add(d));
      return true;
    }

    /// <summary>A new image with the planes of all given images in turn (same size and data type); the caller owns it.</summary>
    public static bool CreateConcatenatedImage(SharedImg[] images, bool copy, ref SharedImg result)
    {
      if (images == null || images.Length == 0)
        return false;
      var parts = Array.ConvertAll(images, i => Data(i));
      int planes = 0;
      foreach (var d in parts)
      {
        if (d == null || d.Width != parts[0].Width || d.Height != parts[0].Height || d.DataType != parts[0].DataType)
          return false;
        planes += d.Planes;
      }
      var c = new ImageData(planes, parts[0].Width, parts[0].Height, parts[0].DataType);
      int plane = 0;
      foreach (var d in parts)
        for (int p = 0; p < d.Planes; p++, plane++)
          for (int y = 0; y < d.Height; y++)
            for (int x = 0; x < d.Width; x++)
              c.Set(plane, x, y, d.Get(p, x, y));
      result = NewImage(c);
      return true;
    }
  }
}
