// Stand-in for the SDK's display control: the manual refresh switch.
namespace AxCVDISPLAYLib
{
  public partial class AxCVdisplay
  {
    /// <summary>While set, the caller redraws with Refresh; the stand-in paints only when the window asks anyway.</summary>
    public bool ManualDisplayRefresh { get; set; }
  }
}
