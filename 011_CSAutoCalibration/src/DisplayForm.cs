/*
 * A window whose whole client area is a display control showing the image given to the
 * constructor.
 */
using System.Windows.Forms;

namespace CSAutoCalibration {
  /// <summary>
  /// Shows one image.
  /// </summary>
  public class DisplayForm : Form {
    private AxCVDISPLAYLib.AxCVdisplay axCVdisplay;

    public DisplayForm(Cvb.Image.IMG image) {
      axCVdisplay = new AxCVDISPLAYLib.AxCVdisplay();
      axCVdisplay.Dock = DockStyle.Fill;
      Controls.Add(axCVdisplay);
      // The docked display resizes with this 640 by 480 area.
      ClientSize = new System.Drawing.Size(640, 480);
      Text = "Transformed Image";
      axCVdisplay.Image = image;
    }
  }
}
