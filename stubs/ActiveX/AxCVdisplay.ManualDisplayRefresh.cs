// Stand-in for the SDK's display control: manual refresh. The stand-in redraws only when the window
// handles its paint message, so the changes made while this is on (overlays, labels) show together;
// turning it off asks for that redraw.
namespace AxCVDISPLAYLib
{
  public partial class AxCVdisplay
  {
    private bool manualDisplayRefresh;

    public bool ManualDisplayRefresh
    {
      get { return manualDisplayRefresh; }
      set
      {
        manualDisplayRefresh = value;
        if (!value)
          Invalidate();
      }
    }
  }
}
