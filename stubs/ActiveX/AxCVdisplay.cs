// Stand-in for the SDK's display ActiveX control (a renderer, not rebuilt): it paints the image it is
// given, scaled to fit, with a status line below.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cvb;

namespace AxCVDISPLAYLib
{
  public partial class AxCVdisplay : Control, ISupportInitialize
  {
    private SharedImg image;
    private Bitmap picture;
    private string statusUserText = "";
    private const int StatusHeight = 18;

    public AxCVdisplay()
    {
      DoubleBuffered = true;
      BackColor = Color.Gray;
    }

    public AxHost.State OcxState { get; set; }
    public void BeginInit() { }
    public void EndInit() { }

    /// <summary>Handle of the image shown; the display holds a share of it.</summary>
    public long Image
    {
      get { return image; }
      set
      {
        var old = image;
        image = value == 0 ? null : new SharedImg(value);
        if (old != null)
          old.Dispose();
        Refresh();
      }
    }

    public string StatusUserText
    {
      get { return statusUserText; }
      set { statusUserText = value ?? ""; Invalidate(); }
    }

    /// <summary>Redraws from the image's current pixels.</summary>
    public override void Refresh()
    {
      if (picture != null)
        picture.Dispose();
      var data = image == null ? null : Cvb.Image.Data(image);
      picture = data == null ? null : data.ToBitmap();
      base.Refresh();
    }

    /// <summary>Client rectangle that shows the image: the area above the status line, fitted keeping the aspect.</summary>
    internal RectangleF ImageRectangle
    {
      get
      {
        if (picture == null)
          return RectangleF.Empty;
        float w = ClientSize.Width, h = Math.Max(1, ClientSize.Height - StatusHeight);
        float scale = Math.Min(w / picture.Width, h / picture.Height);
        return new RectangleF(0, 0, picture.Width * scale, picture.Height * scale);
      }
    }

    /// <summary>Image coordinates of a client point.</summary>
    internal PointF ToImage(PointF client)
    {
      var r = ImageRectangle;
      if (picture == null || r.Width <= 0)
        return PointF.Empty;
      return new PointF(client.X * picture.Width / r.Width, client.Y * picture.Height / r.Height);
    }

    /// <summary>Client coordinates of an image point.</summary>
    internal PointF ToClient(PointF imagePoint)
    {
      var r = ImageRectangle;
      if (picture == null)
        return PointF.Empty;
      return new PointF(imagePoint.X * r.Width / picture.Width, imagePoint.Y * r.Height / picture.Height);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      if (picture != null)
      {
        e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
        e.Graphics.DrawImage(picture, ImageRectangle);
      }
      PaintOverlays(e.Graphics);
      var status = new Rectangle(0, ClientSize.Height - StatusHeight, ClientSize.Width, StatusHeight);
      e.Graphics.FillRectangle(SystemBrushes.Control, status);
      TextRenderer.DrawText(e.Graphics, StatusText(), Font, status, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
    }

    /// <summary>Draws what lies over the image (labels, overlays, selection).</summary>
    partial void PaintOverlays(Graphics g);

    private string StatusText()
    {
      return statusUserText;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (picture != null)
          picture.Dispose();
        if (image != null)
          image.Dispose();
        image = null;
      }
      base.Dispose(disposing);
    }
  }
}
