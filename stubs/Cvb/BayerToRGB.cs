// Stand-in for the imaging SDK's Bayer conversion: demosaics a one-plane raw Bayer image into an RGB image
// (three planes R, G, B), with white balance factors and a gamma curve, computed on the pixels.
using System;

namespace Cvb
{
  public static class BayerToRGB
  {
    /// <summary>Colours of the first two pixels of the top row (the next row holds the other two).</summary>
    public enum PM { GREEN_BLUE = 0, BLUE_GREEN = 1, RED_GREEN = 2, GREEN_RED = 3 }

    /// <summary>Interpolate the missing colours from all neighbours, take them from the pixel's 2×2 cell,
    /// or give one pixel per cell (half width and height).</summary>
    public enum RGB { INTERPOLATE = 1, NEIGHBOUR = 2, HALF = 3 }

    public enum GAMMA { G1 = 1, G06 = 2, G045 = 3 }

    public enum WBM { AREAWB_GLOBAL }

    /// <summary>White balance: each colour is multiplied by its factor / 255 (255 leaves it as it is).</summary>
    public struct WB
    {
      public double ScaleFactorR, ScaleFactorG, ScaleFactorB;
    }

    private const int Ok = 0, Failed = -1;

    /// <summary>Colour (0 R, 1 G, 2 B) of the raw pixel at (x, y).</summary>
    private static int ColourAt(PM pm, int x, int y)
    {
      bool green = ((x + y) & 1) == (pm == PM.GREEN_BLUE || pm == PM.GREEN_RED ? 0 : 1);
      if (green)
        return 1;
      bool redRow = pm == PM.RED_GREEN || pm == PM.GREEN_RED;
      return ((y & 1) == 0) == redRow ? 0 : 2;
    }

    private static bool OutputFits(ImageData raw, ImageData rgb, RGB mode)
    {
      int w = mode == RGB.HALF ? raw.Width / 2 : raw.Width, h = mode == RGB.HALF ? raw.Height / 2 : raw.Height;
      return rgb != null && rgb.Planes == 3 && rgb.Width == w && rgb.Height == h;
    }

    /// <summary>Creates the RGB image a conversion in this mode writes into.</summary>
    public static int CreateOutputImage(Image.IMG raw, ref Image.IMG rgb, RGB mode)
    {
      var s = Image.Data(raw);
      if (s == null || s.Planes != 1 || (mode == RGB.HALF && (s.Width < 2 || s.Height < 2)))
        return Failed;
      int w = mode == RGB.HALF ? s.Width / 2 : s.Width, h = mode == RGB.HALF ? s.Height / 2 : s.Height;
      rgb = new Image.IMG(Handles.Add(new ImageData(3, w, h, s.DataType)));
      return Ok;
    }

    /// <summary>Converts into an image made by CreateOutputImage for the same mode.</summary>
    public static int Convert(Image.IMG raw, ref Image.IMG rgb, PM pm, RGB mode, GAMMA gamma, ref WB wb)
    {
      var s = Image.Data(raw);
      var d = Image.Data(rgb);
      if (s == null || s.Planes != 1 || !OutputFits(s, d, mode))
        return Failed;
      double max = s.MaxValue, exponent = gamma == GAMMA.G06 ? 0.6 : gamma == GAMMA.G045 ? 0.45 : 1.0;
      double[] factor = { Factor(wb.ScaleFactorR), Factor(wb.ScaleFactorG), Factor(wb.ScaleFactorB) };
      var rgbValue = new double[3];
      for (int y = 0; y < d.Height; y++)
        for (int x = 0; x < d.Width; x++)
        {
          if (mode == RGB.HALF)
            Cell(s, pm, 2 * x, 2 * y, -1, rgbValue);
          else if (mode == RGB.NEIGHBOUR)
            Cell(s, pm, Math.Min(x & ~1, s.Width - 2), Math.Min(y & ~1, s.Height - 2), ColourAt(pm, x, y) == 1 ? s.Get(0, x, y) : -1, rgbValue);
          else
            Interpolate(s, pm, x, y, rgbValue);
          for (int c = 0; c < 3; c++)
          {
            double v = Math.Max(0, Math.Min(max, rgbValue[c] * factor[c]));
            d.Set(c, x, y, max * Math.Pow(v / max, exponent));
          }
        }
      return Ok;
    }

    private static double Factor(double scale) { return scale > 0 ? scale / 255.0 : 1.0; }

    /// <summary>Colours of the 2×2 cell at (x, y): its red, its blue and the mean of its greens (or the
    /// given green).</summary>
    private static void Cell(ImageData s, PM pm, int x, int y, double green, double[] rgb)
    {
      double g = 0;
      for (int j = 0; j < 2; j++)
        for (int i = 0; i < 2; i++)
        {
          int c = ColourAt(pm, x + i, y + j);
          double v = s.GetClamped(0, x + i, y + j);
          if (c == 1) g += v / 2; else rgb[c] = v;
        }
      rgb[1] = green >= 0 ? green : g;
    }

    /// <summary>The pixel's own colour, the others as the mean of their pixels among the 3×3 neighbours.</summary>
    private static void Interpolate(ImageData s, PM pm, int x, int y, double[] rgb)
    {
      var sum = new double[3];
      var count = new int[3];
      for (int j = -1; j <= 1; j++)
        for (int i = -1; i <= 1; i++)
        {
          int xi = x + i, yj = y + j;
          if (xi < 0 || yj < 0 || xi >= s.Width || yj >= s.Height)
            continue;
          int c = ColourAt(pm, xi, yj);
          sum[c] += s.Get(0, xi, yj);
          count[c]++;
        }
      int own = ColourAt(pm, x, y);
      for (int c = 0; c < 3; c++)
        rgb[c] = c == own ? s.Get(0, x, y) : count[c] > 0 ? sum[c] / count[c] : 0;
    }

    /// <summary>Factors that make the mean red and blue of the area's raw pixels equal to its mean green.</summary>
    public static int WhiteBalance(Image.IMG raw, PM pm, WBM mode, Image.TArea area, ref WB wb)
    {
      var s = Image.Data(raw);
      if (s == null || s.Planes != 1)
        return Failed;
      var sum = new double[3];
      var count = new int[3];
      Image.ForEachInArea(s, area, (x, y) =>
      {
        int c = ColourAt(pm, x, y);
        sum[c] += s.Get(0, x, y);
        count[c]++;
      });
      for (int c = 0; c < 3; c++)
        if (count[c] == 0 || sum[c] <= 0)
          return Failed;
      double g = sum[1] / count[1];
      wb.ScaleFactorR = 255.0 * g / (sum[0] / count[0]);
      wb.ScaleFactorG = 255.0;
      wb.ScaleFactorB = 255.0 * g / (sum[2] / count[2]);
      return Ok;
    }
  }
}
