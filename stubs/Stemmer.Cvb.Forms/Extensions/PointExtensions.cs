// Stand-in for the imaging SDK's conversions between its points and System.Drawing's.
namespace Stemmer.Cvb.Extensions
{
  public static partial class PointExtensions
  {
    /// <summary>The nearest whole pixel as a System.Drawing.Point.</summary>
    public static System.Drawing.Point ToPoint(this Point2Dd p) => new System.Drawing.Point((int)System.Math.Round(p.X), (int)System.Math.Round(p.Y));

    public static System.Drawing.Point ToPoint(this Point2D p) => new System.Drawing.Point(p.X, p.Y);
  }
}
