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
  }
}
