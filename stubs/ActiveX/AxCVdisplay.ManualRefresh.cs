// Stand-in for the SDK's display control: the manual refresh switch. The stand-in paints whenever Windows
// Forms asks it to; the switch is kept for the programs that set it around a batch of label changes.
namespace AxCVDISPLAYLib
{
  public partial class AxCVdisplay
  {
    public bool ManualDisplayRefresh { get; set; }
  }
}
