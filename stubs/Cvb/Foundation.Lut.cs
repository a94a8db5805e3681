// Stand-in for the imaging SDK's Foundation look-up tables: grey ramps to show a table on, a table of
// 256 entries for 8-bit planes, a table given by linear pieces between levels, and scaling to 8 bits.
using System;

namespace Cvb
{
  public static partial class Foundation
  {
    /// <summary>
    /// An image whose pixels are start + step·x (along x), + step·y (along y), in every plane; data type
    /// of <paramref name="bits"/> bits, signed or floating point as asked.
    /// </summary>
    public static bool CreateGreyRamp(int width, int height, int planes, int bits, bool signed, bool floatingPoint,
      double start, double step, bool alongX, bool alongY, ref SharedImg img)
    {
      if (width < 1 || height < 1 || planes < 1 || bits < 1)
        return false;
      var d = new ImageData(planes, width, height, bits | (signed ? ImageData.Signed : 0) | (floatingPoint ? ImageData.Float : 0));
      for (int p = 0; p < planes; p++)
        for (int y = 0; y < height; y++)
          for (int x = 0; x < width; x++)
            d.Set(p, x, y, start + step * ((alongX ? x : 0) + (alongY ? y : 0)));
      img = Image.NewImage(d);
      return true;
    }

    /// <summary>Each plane scaled linearly from its own minimum..maximum to 0..255, as 8-bit unsigned.</summary>
    public static bool ScaleTo8BPPUnsigned(Image.IMG src, ref SharedImg dst)
    {
      var s = Image.Data(src);
      if (s == null)
        return false;
      dst = Image.NewImage(Image.To8Bit(s, true));
      return true;
    }

    /// <summary>One plane mapped through a table of 256 entries: a new one-plane 8-bit image. Negative on failure.</summary>
    public static int ApplyLUT8Bit(Image.IMG img, int plane, int[] lut, ref SharedImg result)
    {
      var s = Image.Data(img);
      if (s == null || plane < 0 || plane >= s.Planes || s.Bits != 8 || lut == null || lut.Length < 256)
        return -1;
      return MapPlane(s, plane, v => lut[(int)v], ref result);
    }

    /// <summary>
    /// One plane mapped through straight pieces between (levels[i], values[i]), levels rising; grey
    /// values outside the levels take the first or the last value. A new one-plane image of the source's
    /// data type. Negative on failure.
    /// </summary>
    public static int ApplyLUTLinear(Image.IMG img, int plane, int count, double[] levels, double[] values, ref SharedImg result)
    {
      var s = Image.Data(img);
      if (s == null || plane < 0 || plane >= s.Planes || count < 1 || levels == null || values == null || levels.Length < count || values.Length < count)
        return -1;
      return MapPlane(s, plane, v =>
      {
        if (v <= levels[0])
          return values[0];
        for (int i = 1; i < count; i++)
          if (v <= levels[i])
            return values[i - 1] + (values[i] - values[i - 1]) * (v - levels[i - 1]) / (levels[i] - levels[i - 1]);
        return values[count - 1];
      }, ref result);
    }

    private static int MapPlane(ImageData s, int plane, Func<double, double> map, ref SharedImg result)
    {
      var d = new ImageData(1, s.Width, s.Height, s.DataType);
      for (int y = 0; y < s.Height; y++)
        for (int x = 0; x < s.Width; x++)
          d.Set(0, x, y, map(s.Get(plane, x, y)));
      result = Image.NewImage(d);
      return 0;
    }
  }
}
