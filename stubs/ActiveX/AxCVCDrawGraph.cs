// Stand-in for the SDK's draw-graph ActiveX control (a renderer, not rebuilt): it keeps the DGS lists
// (data lists of other controls, such as a light meter's) connected to it and shows their number; it
// cannot read the lists' contents, so it draws no curves.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AxCVCDRAWGRAPHLib
{
  public class _DCVCDrawGraphEvents_CVCErrorEvent
  {
    public int errorCode;
    public string errorString;
    public _DCVCDrawGraphEvents_CVCErrorEvent(int errorCode, string errorString)
    {
      this.errorCode = errorCode; this.errorString = errorString;
    }
  }

  public delegate void _DCVCDrawGraphEvents_CVCErrorEventHandler(object sender, _DCVCDrawGraphEvents_CVCErrorEvent e);

  public class AxCVCDrawGraph : Control, ISupportInitialize
  {
    private const int Ok = 0, Error = 1;
    private readonly List<long> lists = new List<long>();

    public AxCVCDrawGraph()
    {
      BackColor = Color.White;
    }

    public AxHost.State OcxState { get; set; }
    public void BeginInit() { }
    public void EndInit() { }

    public event _DCVCDrawGraphEvents_CVCErrorEventHandler CVCError;

    /// <summary>Connects a DGS list; 0 when done, 1 when the handle is 0 or already connected.</summary>
    public int ConnectDGSList(long list)
    {
      if (list == 0 || lists.Contains(list))
        return Error;
      lists.Add(list);
      return Ok;
    }

    /// <summary>Disconnects a DGS list; 0 when done, 1 when it was not connected.</summary>
    public int DisconnectDGSList(long list)
    {
      return lists.Remove(list) ? Ok : Error;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      e.Graphics.DrawString(lists.Count + " DGS list(s) connected", Font, Brushes.Black, 4, 4);
    }

    /// <summary>Shows the control's properties in a dialog, as the control's property pages do.</summary>
    public void ShowPropertyPages()
    {
      using (var dlg = new Form { Text = Name + " Properties", Size = new Size(400, 500), StartPosition = FormStartPosition.CenterParent })
      {
        dlg.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = this });
        dlg.ShowDialog(this);
      }
    }
  }
}
