// Stand-in for the imaging SDK's polarization functions. A polarization sensor carries a polarizer over
// each pixel; in the standard pattern each 2x2 block holds 90° (top left), 45° (top right), 135° (bottom
// left) and 0° (bottom right). An RGB source is read by the mean of its three planes. From the four
// angle planes the Stokes parameters follow (S0 = (I0 + I45 + I90 + I135) / 2, S1 = I0 - I90,
// S2 = I45 - I135), from those the degree (DoLP = |(S1, S2)| / S0) and angle (AoP = atan2(S2, S1) / 2)
// of linear polarization, which Colorize shows as colours.
using System;

namespace Stemmer.Cvb.Foundation
{
  public static partial class Polarization
  {
    public enum Pattern { Standard, RGB }

    public enum ImageResolution { Reduced, PreserveResolution }

    /// <summary>
    /// Mode1: hue AoP, saturation DoLP, value S0; Mode2: hue AoP, value DoLP; AoPLinear: hue AoP;
    /// AoP: AoP as grey; Dolp: DoLP as grey.
    /// </summary>
    public enum PseudoColorMode { Mode1, Mode2, AoPLinear, AoP, Dolp }

    // Offsets of the 0°, 45°, 90° and 135° pixels in a 2x2 block of the standard pattern.
    private static readonly int[] BlockX = { 1, 1, 0, 0 }, BlockY = { 1, 0, 0, 1 };

    /// <summary>
    /// The four angle planes (0°, 45°, 90°, 135°) of a raw sensor image: half the size, or the full size
    /// with each pixel taking the values of its 2x2 block.
    /// </summary>
    public static Image ConvertToPlanes(this Image image, Pattern pattern, ImageResolution resolution)
    {
      var src = image.Check().Buffers;
      if (pattern == Pattern.RGB && src.Length < 3)
        throw new ArgumentException("The RGB pattern needs an image of three planes.");
      bool full = resolution == ImageResolution.PreserveResolution;
      int w = full ? image.Width & ~1 : image.Width / 2, h = full ? image.Height & ~1 : image.Height / 2;
      if (w < 1 || h < 1)
        throw new ArgumentException("The image is too small for the polarization pattern.");
      var planes = new Image(w, h, 4, src[0].DataType);
      for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
        {
          int bx = full ? x & ~1 : 2 * x, by = full ? y & ~1 : 2 * y;
          for (int a = 0; a < 4; a++)
          {
            int sx = bx + BlockX[a], sy = by + BlockY[a];
            double v = pattern == Pattern.RGB ? (src[0].Get(sx, sy) + src[1].Get(sx, sy) + src[2].Get(sx, sy)) / 3 : src[0].Get(sx, sy);
            planes.Buffers[a].Set(x, y, v);
          }
        }
      return planes;
    }

    /// <summary>The Stokes parameters S0, S1, S2 (32-bit float planes) of the four angle planes.</summary>
    public static Image CalculateStokesImage(this Image planes)
    {
      var p = planes.Check().Buffers;
      var stokes = new Image(planes.Width, planes.Height, 3, DataTypes.Float32Bpp);
      for (int y = 0; y < planes.Height; y++)
        for (int x = 0; x < planes.Width; x++)
        {
          double i0 = p[0].Get(x, y), i45 = p[1].Get(x, y), i90 = p[2].Get(x, y), i135 = p[3].Get(x, y);
          stokes.Buffers[0].Set(x, y, (i0 + i45 + i90 + i135) / 2);
          stokes.Buffers[1].Set(x, y, i0 - i90);
          stokes.Buffers[2].Set(x, y, i45 - i135);
        }
      return stokes;
    }

    /// <summary>The intensity with the polarized part removed: (S0 - |(S1, S2)|) / 2, in the planes' data type.</summary>
    public static Image CalculateMinReflectionImage(this Image planes)
    {
      var p = planes.Check().Buffers;
      var result = new Image(planes.Width, planes.Height, 1, p[0].DataType);
      for (int y = 0; y < planes.Height; y++)
        for (int x = 0; x < planes.Width; x++)
        {
          double i0 = p[0].Get(x, y), i45 = p[1].Get(x, y), i90 = p[2].Get(x, y), i135 = p[3].Get(x, y);
          double s0 = (i0 + i45 + i90 + i135) / 2, s1 = i0 - i90, s2 = i45 - i135;
          result.Buffers[0].Set(x, y, (s0 - Math.Sqrt(s1 * s1 + s2 * s2)) / 2);
        }
      return result;
    }

    /// <summary>An 8-bit image of the Stokes image: RGB for the colour modes, one plane for AoP and Dolp.</summary>
    public static Image Colorize(this Image stokes, PseudoColorMode mode)
    {
      var s = stokes.Check().Buffers;
      int w = stokes.Width, h = stokes.Height;
      bool grey = mode == PseudoColorMode.AoP || mode == PseudoColorMode.Dolp;
      var result = new Image(w, h, grey ? 1 : 3, DataTypes.Int8BppUnsigned);
      double maxS0 = 0;
      for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
          maxS0 = Math.Max(maxS0, s[0].Get(x, y));
      for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
        {
          double s0 = s[0].Get(x, y), s1 = s[1].Get(x, y), s2 = s[2].Get(x, y);
          double dolp = s0 > 0 ? Math.Min(1, Math.Sqrt(s1 * s1 + s2 * s2) / s0) : 0;
          double aop = (Math.Atan2(s2, s1) / 2 + Math.PI / 2) / Math.PI;
          if (grey)
          {
            result.Buffers[0].Set(x, y, 255 * (mode == PseudoColorMode.AoP ? aop : dolp));
            continue;
          }
          double sat = mode == PseudoColorMode.Mode1 ? dolp : 1;
          double val = mode == PseudoColorMode.Mode1 ? (maxS0 > 0 ? s0 / maxS0 : 0) : mode == PseudoColorMode.Mode2 ? dolp : 1;
          var rgb = Hsv(aop, sat, val);
          for (int c = 0; c < 3; c++)
            result.Buffers[c].Set(x, y, 255 * rgb[c]);
        }
      return result;
    }

    /// <summary>RGB (0..1) of a hue (0..1 around the circle), saturation and value.</summary>
    private static double[] Hsv(double hue, double sat, double val)
    {
      double h6 = (hue - Math.Floor(hue)) * 6;
      int sector = (int)h6 % 6;
      double f = h6 - Math.Floor(h6), p = val * (1 - sat), q = val * (1 - sat * f), t = val * (1 - sat * (1 - f));
      switch (sector)
      {
        case 0: return new[] { val, t, p };
        case 1: return new[] { q, val, p };
        case 2: return new[] { p, val, t };
        case 3: return new[] { p, q, val };
        case 4: return new[] { t, p, val };
        default: return new[] { val, p, q };
      }
    }
  }
}
