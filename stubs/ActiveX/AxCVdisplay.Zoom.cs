// Stand-in for the SDK's display ActiveX control: the zoom read as a whole number.
namespace AxCVDISPLAYLib
{
  public partial class AxCVdisplay
  {
    public void GetDisplayZoom(ref int x, ref int y, ref int zoom)
    {
      double z = 0;
      GetDisplayZoom(ref x, ref y, ref z);
      zoom = (int)System.Math.Round(z);
    }
  }
}
