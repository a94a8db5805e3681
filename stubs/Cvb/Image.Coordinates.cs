// Stand-in for the imaging SDK: an image's coordinate system (origin and matrix).
namespace Cvb
{
  public static partial class Image
  {
    /// <summary>The identity: origin (0, 0) and the unit matrix.</summary>
    public static bool InitCoordinateMap(ref TCoordinateMap map)
    {
      map.OrgX = 0; map.OrgY = 0;
      map.Matrix = new TMatrix { A11 = 1, A22 = 1 };
      return true;
    }

    public static bool SetImageCoordinates(IMG img, TCoordinateMap map)
    {
      var d = Data(img);
      if (d == null) return false;
      d.OriginX = map.OrgX;
      d.OriginY = map.OrgY;
      return true;
    }
  }
}
