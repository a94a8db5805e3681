// Stand-in for the imaging SDK's Foundation functions: scaling to 8 bits and linear look-up tables.
using System;

namespace Cvb
{
  public static partial class Foundation
  {
    /// <summary>Each plane scaled linearly from its own minimum..maximum to 0..255, as 8-bit unsigned.</summary>
    public static bool ScaleTo8BPPUnsigned(Image.IMG src, ref SharedImg dst)
    {
      var s = Image.Data(src);
      if (s == null)
        return false;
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
        double scale = max > min ? 255.0 / (max - min) : 0;
        for (int y = 0; y < s.Height; y++)
          for (int x = 0; x < s.Width; x++)
            d.Set(p, x, y, (s.Get(p, x, y) - min) * scale);
      }
      dst = Image.NewImage(d);
      return true;
    }

    /// <summary>
    /// One plane mapped through a table given by <paramref name="count"/> breakpoints: values between two
    /// breakpoints x[k], x[k+1] are interpolated linearly between y[k], y[k+1]; values outside take the
    /// end values. The result is a one-plane image of the source's data type. Returns 0, or -1 on bad input.
    /// </summary>
    public static int ApplyLUTLinear(Image.IMG src, int plane, int count, double[] x, double[] y, ref SharedImg dst)
    {
      var s = Image.Data(src);
      if (s == null || plane < 0 || plane >= s.Planes || count < 1 || x == null || y == null || x.Length < count || y.Length < count)
        return -1;
      var d = new ImageData(1, s.Width, s.Height, s.DataType);
      for (int j = 0; j < s.Height; j++)
        for (int i = 0; i < s.Width; i++)
        {
          double v = s.Get(plane, i, j), r = v <= x[0] ? y[0] : y[count - 1];
          for (int k = 0; k + 1 < count; k++)
            if (v >= x[k] && v <= x[k + 1])
            {
              r = x[k + 1] > x[k] ? y[k] + (v - x[k]) * (y[k + 1] - y[k]) / (x[k + 1] - x[k]) : y[k];
              break;
            }
          d.Set(0, i, j, r);
        }
      dst = Image.NewImage(d);
      return 0;
    }
  }
}
