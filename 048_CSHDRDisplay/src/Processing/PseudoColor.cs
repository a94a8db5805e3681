/*
 * Holds an RGB colour as three doubles in 0..1 and maps a value onto a blue, cyan, green, yellow,
 * red scale.
 */
namespace CSHDRDisplay.Processing
{
  public struct PseudoColor
  {
    public double Red;
    public double Green;
    public double Blue;

    public PseudoColor(double r, double g, double b)
    {
      Red = r;
      Green = g;
      Blue = b;
    }

    /// <summary>
    /// Clamps v, then splits the range into four equal bands, each ramping one channel; e.g. vmin
    /// 0, vmax 100, v 60 falls in the third band, giving red 0.4, green 1, blue 0.
    /// </summary>
    public static PseudoColor HotColdColorMap(double v, double vmin, double vmax)
    {
      PseudoColor color = new PseudoColor(1.0, 1.0, 1.0);

      if (v < vmin)
        v = vmin;
      if (v > vmax)
        v = vmax;

      double dv = vmax - vmin;

      if (v < (vmin + 0.25 * dv))
      {
        color.Red = 0;
        color.Green = 4 * (v - vmin) / dv;
      }
      else if (v < (vmin + 0.5 * dv))
      {
        color.Red = 0;
        color.Blue = 1.0 + 4.0 * (vmin + 0.25 * dv - v) / dv;
      }
      else if (v < (vmin + 0.75 * dv))
      {
        color.Red = 4 * (v - vmin - 0.5 * dv) / dv;
        color.Blue = 0;
      }
      else
      {
        color.Green = 1.0 + 4.0 * (vmin + 0.75 * dv - v) / dv;
        color.Blue = 0;
      }

      return color;
    }
  }
}
