// Stand-in for the imaging SDK: reading one pixel.
namespace Cvb
{
  public static partial class Image
  {
    /// <summary>The pixel's value, rounded; false (value unchanged) outside the image.</summary>
    public static bool GetPixel(IMG img, int plane, int x, int y, ref int value)
    {
      var d = Data(img);
      if (d == null || plane < 0 || plane >= d.Planes || x < 0 || y < 0 || x >= d.Width || y >= d.Height)
        return false;
      value = (int)System.Math.Round(d.Get(plane, x, y));
      return true;
    }
  }
}
