// Stand-in for the imaging SDK: areas of interest. A TArea is a parallelogram given by its origin P0 and
// the two corners P1 and P2 next to it (the fourth corner is P1 + P2 - P0); a TDRect is an upright
// rectangle.
namespace Cvb
{
  public static partial class Image
  {
    public struct TArea
    {
      public double X0, Y0, X1, Y1, X2, Y2;
    }

    public struct TDRect
    {
      public double Left, Top, Right, Bottom;
    }

    public static bool SetArea(double x0, double y0, double x1, double y1, double x2, double y2, ref TArea area)
    {
      area.X0 = x0; area.Y0 = y0; area.X1 = x1; area.Y1 = y1; area.X2 = x2; area.Y2 = y2;
      return true;
    }
  }
}
