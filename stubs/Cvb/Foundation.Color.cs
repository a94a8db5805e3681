// Stand-in for the imaging SDK's Foundation colour conversions between RGB and HSV on 8-bit images:
// hue runs once round the circle over 0..255 (so hue + 256 is the same hue), saturation and value over
// 0..255 (value is the largest of R, G, B).
using System;

namespace Cvb
{
  public static partial class Foundation
  {
    public static bool ConvertRGBToHSV(Image.IMG rgb, ref SharedImg hsv)
    {
      return ConvertColor(rgb, (r, g, b) =>
      {
        double max = Math.Max(r, Math.Max(g, b)), delta = max - Math.Min(r, Math.Min(g, b)), h = 0;
        if (delta > 0)
          h = max == r ? (g - b) / delta : max == g ? 2 + (b - r) / delta : 4 + (r - g) / delta;
        h = (h * 256 / 6 + 256) % 256;
        return new[] { Math.Round(h) % 256, max == 0 ? 0 : 255 * delta / max, max };
      }, ref hsv);
    }

    public static bool ConvertHSVToRGB(Image.IMG hsv, ref SharedImg rgb)
    {
      return ConvertColor(hsv, (h, s, v) =>
      {
        double sector = h * 6 / 256, f = sector - Math.Floor(sector), c = s / 255;
        double p = v * (1 - c), q = v * (1 - c * f), t = v * (1 - c * (1 - f));
        switch ((int)Math.Floor(sector) % 6)
        {
          case 0: return new[] { v, t, p };
          case 1: return new[] { q, v, p };
          case 2: return new[] { p, v, t };
          case 3: return new[] { p, q, v };
          case 4: return new[] { t, p, v };
          default: return new[] { v, p, q };
        }
      }, ref rgb);
    }

    private static bool ConvertColor(Image.IMG src, Func<double, double, double, double[]> convert, ref SharedImg dst)
    {
      var s = Image.Data(src);
      if (s == null || s.Planes < 3 || s.Bits != 8)
        return false;
      var d = new ImageData(3, s.Width, s.Height, s.DataType);
      for (int y = 0; y < s.Height; y++)
        for (int x = 0; x < s.Width; x++)
        {
          var c = convert(s.Get(0, x, y), s.Get(1, x, y), s.Get(2, x, y));
          for (int p = 0; p < 3; p++)
            d.Set(p, x, y, c[p]);
        }
      dst = Image.NewImage(d);
      return true;
    }
  }
}
