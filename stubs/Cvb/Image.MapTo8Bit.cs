// Stand-in for the imaging SDK: mapping an image of more than 8 bits per pixel to 8 bits.
using System;

namespace Cvb
{
  public static partial class Image
  {
    /// <summary>
    /// A new 8-bit image of the same size and planes; the caller owns it. With <paramref name="scale"/>
    /// each plane's range of values (its minimum to its maximum) is stretched to 0..255, else the values
    /// keep their place in the data type's range (the high bits are kept).
    /// </summary>
    public static bool MapTo8Bit(long img, bool scale, ref IMG img8Bit)
    {
      var s = Handles.Get<ImageData>(img);
      if (s == null)
        return false;
      img8Bit = new IMG(Handles.Add(To8Bit(s, scale)));
      return true;
    }

    internal static ImageData To8Bit(ImageData s, bool stretch)
    {
      var d = new ImageData(s.Planes, s.Width, s.Height, 8);
      for (int p = 0; p < s.Planes; p++)
      {
        double min = double.MaxValue, max = double.MinValue;
        for (int y = 0; y < s.Height; y++)
          for (int x = 0; x < s.Width; x++)
          {
            min = Math.Min(min, s.Get(p, x, y));
            max = Math.Max(max, s.Get(p, x, y));
          }
        for (int y = 0; y < s.Height; y++)
          for (int x = 0; x < s.Width; x++)
            d.Set(p, x, y, stretch ? (max > min ? (s.Get(p, x, y) - min) * 255 / (max - min) : 0) : s.ToByte(p, x, y));
      }
      return d;
    }
  }
}
