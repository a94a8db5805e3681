// Stand-in for the SDK's display ActiveX control: the share of the control the image may fill. The image
// is always fitted to the control; the value is kept for the caller.
namespace AxCVDISPLAYLib
{
  public partial class AxCVdisplay
  {
    public int DisplayRectPercentage { get; set; } = 100;
  }
}
