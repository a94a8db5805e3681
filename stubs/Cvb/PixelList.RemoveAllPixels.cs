// Stand-in for the imaging SDK: emptying a pixel list.
namespace Cvb
{
  public static partial class Image
  {
    public static bool RemoveAllPixels(PIXELLIST list)
    {
      var l = List(list);
      if (l == null)
        return false;
      lock (l)
        l.Points.Clear();
      return true;
    }
  }
}
