// Stand-in for the imaging SDK: an area of interest given by three corners, P0 (the origin), P1 and P2;
// the area is the parallelogram spanned by P0→P1 and P0→P2.
namespace Cvb
{
  public static partial class Image
  {
    public struct TArea
    {
      public double X0, Y0, X1, Y1, X2, Y2;
    }
  }
}
