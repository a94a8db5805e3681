// Stand-in for the SDK's grabber ActiveX control (a device's settings, not rebuilt): it is given the image
// of a device (an image control's grabbed image), raises ImageUpdated when that image changes, and shows
// what it knows of the image and its device on its property page. The control is invisible at run time.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cvb;

namespace AxCVGRABBERLib
{
  public class _DCVgrabberEvents_CVCErrorEvent
  {
    public int errorCode;
    public string errorString;
    public _DCVgrabberEvents_CVCErrorEvent(int errorCode, string errorString)
    {
      this.errorCode = errorCode; this.errorString = errorString;
    }
  }

  public delegate void _DCVgrabberEvents_CVCErrorEventHandler(object sender, _DCVgrabberEvents_CVCErrorEvent e);

  public partial class AxCVgrabber : Control, ISupportInitialize
  {
    private SharedImg image;

    public AxCVgrabber()
    {
      Visible = false;
    }

    public AxHost.State OcxState { get; set; }
    public void BeginInit() { }
    public void EndInit() { }

    public event EventHandler ImageUpdated;
    public event _DCVgrabberEvents_CVCErrorEventHandler CVCError;

    /// <summary>Handle of the device's image; the control holds a share of it.</summary>
    public long Image
    {
      get { return image; }
      set
      {
        if (value == Image)
          return;
        var old = image;
        image = value == 0 ? null : new SharedImg(value);
        if (old != null)
          old.Dispose();
        ImageUpdated?.Invoke(this, EventArgs.Empty);
      }
    }

    /// <summary>Shows the image's size and pixel format and whether its device delivers metadata.</summary>
    public void ShowPropertyPages()
    {
      long metaData = 0;
      bool notifies = Cvb.Driver.INotify.CanNotify(Image) &&
        Cvb.Driver.INotify.NOGetStatus(Image, Cvb.Driver.INotify.CVNotifyEventID.WBUFNEF_MetaDataChanged, Cvb.Driver.INotify.CVNotifyInfoCmd.WBUFNIC_MetaDataAvail, ref metaData) == 0;
      Cvb.Image.IMG img = image;
      string text = image == null ? "No image." : string.Format(
        "Image: {0} x {1}, {2} plane(s) of {3} bits\r\nMetadata: {4}",
        Cvb.Image.ImageWidth(img), Cvb.Image.ImageHeight(img), Cvb.Image.ImageDimension(img),
        Cvb.Image.ImageDatatype(img, 0) & 0xFF, notifies && metaData == 1 ? "available" : "none");
      using (var page = new Form { Text = "Grabber Properties", ClientSize = new Size(320, 110), FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false })
      using (var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(235, 75) })
      {
        page.Controls.Add(new Label { Text = text, Location = new Point(10, 10), Size = new Size(300, 60) });
        page.Controls.Add(ok);
        page.AcceptButton = ok;
        page.ShowDialog();
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && image != null)
      {
        image.Dispose();
        image = null;
      }
      base.Dispose(disposing);
    }
  }
}
