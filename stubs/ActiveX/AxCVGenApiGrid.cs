// Stand-in for the SDK's GenICam feature grid ActiveX control: lists the features of the node map it is
// given (name and value), read-only.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cvb;

namespace AxCVGenApiGridLib
{
  public class AxCVGenApiGrid : Control, ISupportInitialize
  {
    private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
    private long nodeMap;

    public AxCVGenApiGrid()
    {
      list.Columns.Add("Feature", 140);
      list.Columns.Add("Value", 120);
      Controls.Add(list);
    }

    public AxHost.State OcxState { get; set; }
    public void BeginInit() { }
    public void EndInit() { }

    /// <summary>Handle of the node map shown, 0 for none.</summary>
    public long NodeMap
    {
      get { return nodeMap; }
      set
      {
        nodeMap = value;
        list.Items.Clear();
        var map = Handles.Get<GenApi.NodeMapData>(value);
        if (map != null)
          foreach (var feature in map.Features)
            list.Items.Add(new ListViewItem(new[] { feature.Key, feature.Value }));
      }
    }
  }
}
