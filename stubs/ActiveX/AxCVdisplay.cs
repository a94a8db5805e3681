// Stand-in for the SDK's display ActiveX control (a renderer, not rebuilt): it paints the image it is
// given, fitted to the control, with its labels, overlay objects and selection frame over it and a
// status line below, and raises the mouse events the programs listen to.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Cvb;
using CVDISPLAYLib;

namespace AxCVDISPLAYLib
{
  public class _DCVdisplayEvents_MouseMoveEvent
  {
    public short button;
    public short shift;
    public int x;
    public int y;
    public _DCVdisplayEvents_MouseMoveEvent(short button, short shift, int x, int y)
    {
      this.button = button; this.shift = shift; this.x = x; this.y = y;
    }
  }

  public class _DCVdisplayEvents_CVCErrorEvent
  {
    public int errorCode;
    public string errorString;
    public _DCVdisplayEvents_CVCErrorEvent(int errorCode, string errorString)
    {
      this.errorCode = errorCode; this.errorString = errorString;
    }
  }

  public class _DCVdisplayEvents_LabelClickedEvent
  {
    public int iD;
    public _DCVdisplayEvents_LabelClickedEvent(int iD) { this.iD = iD; }
  }

  public class _DCVdisplayEvents_OverlayObjectClickEvent
  {
    public int iD;
    public _DCVdisplayEvents_OverlayObjectClickEvent(int iD) { this.iD = iD; }
  }

  public class _DCVdisplayEvents_OverlayObjectDragEvent
  {
    public int iD;
    public _DCVdisplayEvents_OverlayObjectDragEvent(int iD) { this.iD = iD; }
  }

  public delegate void _DCVdisplayEvents_MouseMoveEventHandler(object sender, _DCVdisplayEvents_MouseMoveEvent e);
  public delegate void _DCVdisplayEvents_CVCErrorEventHandler(object sender, _DCVdisplayEvents_CVCErrorEvent e);
  public delegate void _DCVdisplayEvents_LabelClickedEventHandler(object sender, _DCVdisplayEvents_LabelClickedEvent e);
  public delegate void _DCVdisplayEvents_OverlayObjectClickEventHandler(object sender, _DCVdisplayEvents_OverlayObjectClickEvent e);
  public delegate void _DCVdisplayEvents_OverlayObjectDragEventHandler(object sender, _DCVdisplayEvents_OverlayObjectDragEvent e);

  public partial class AxCVdisplay : Control, ISupportInitialize
  {
    private sealed class Label
    {
      internal string Text;
      internal bool Dragable, Highlight;
      internal int Color, Id;
      internal double X, Y;
    }

    private sealed class Overlay
    {
      internal string Type, Name;
      internal bool Dragable, Highlight;
      internal int Color, Id;
      internal double[][] Points;
      internal object Data;
    }

    private SharedImg image;
    private Bitmap picture;
    private string statusUserText = "";
    private const int StatusHeight = 18;
    /// <summary>A display too low for both (a colour bar, say) shows only its image.</summary>
    private int StatusLine => ClientSize.Height >= 3 * StatusHeight ? StatusHeight : 0;
    private readonly List<Label> labels = new List<Label>();
    private readonly List<Overlay> overlays = new List<Overlay>();
    private readonly double[] area = new double[6];
    private bool hasArea;
    private Point? dragStart;
    private Overlay dragged;
    private double[] draggedPoint;
    private PointF dragFrom;
    private Point mouse;

    public AxCVdisplay()
    {
      DoubleBuffered = true;
      BackColor = Color.Gray;
      StatusImageSize = StatusCurrentPos = StatusGrayValue = true;
    }

    /// <summary>
    /// The saved state is only stored in this stub and changes nothing, unlike an AxHost wrapper,
    /// where setting OcxState restores the control's persisted properties.
    /// </summary>
    public AxHost.State OcxState { get; set; }
    /// <summary>
    /// BeginInit and EndInit do nothing in this stub, unlike AxHost, whose EndInit goes on to
    /// create the hosted control once it has a parent.
    /// </summary>
    public void BeginInit() { }
    public void EndInit() { }

    public event EventHandler ImageUpdated;
    public event EventHandler RectDrag;
    public event EventHandler RectDraged;
    public event EventHandler AreaDrag;
    public event EventHandler AreaDraged;
    public event EventHandler DblClick;
    public event _DCVdisplayEvents_MouseMoveEventHandler MouseMoveEvent;
    public event _DCVdisplayEvents_CVCErrorEventHandler CVCError;
    public event _DCVdisplayEvents_LabelClickedEventHandler LabelClicked;
    public event _DCVdisplayEvents_OverlayObjectClickEventHandler OverlayObjectClick;
    public event _DCVdisplayEvents_OverlayObjectDragEventHandler OverlayObjectDrag;

    public LeftButtonMode LeftButtonMode { get; set; } = LeftButtonMode.LB_FRAME;
    public RightButtonMode RightButtonMode { get; set; }
    public bool DirectDrawEnabled { get; set; }
    public bool StatusImageSize { get; set; }
    public bool StatusCurrentPos { get; set; }
    public bool StatusGrayValue { get; set; }
    public bool StatusScale { get; set; }
    public bool StatusEmpty { get; set; }

    private double displayGain = 1;
    private int displayOffset;

    /// <summary>Shown grey value = (pixel - offset) · gain; a new value is shown at once.</summary>
    public double DisplayGain
    {
      get { return displayGain; }
      set { displayGain = value; RemapPicture(); }
    }

    public int DisplayOffset
    {
      get { return displayOffset; }
      set { displayOffset = value; RemapPicture(); }
    }

    /// <summary>The next paint takes the picture again (as for a new frame), so a gain and an offset set together map it once.</summary>
    private void RemapPicture()
    {
      shownFrame = -1;
      Invalidate();
    }

    /// <summary>Handle of the image shown; the display holds a share of it.</summary>
    public long Image
    {
      get { return image; }
      set
      {
        var old = image;
        bool changed = value != old;
        image = value == 0 ? null : new SharedImg(value);
        if (old != null)
          old.Dispose();
        Refresh();
        // Raised for another image only, so a handler that assigns the same image again ends there.
        if (changed)
          ImageUpdated?.Invoke(this, EventArgs.Empty);
      }
    }

    public string StatusUserText
    {
      get { return statusUserText; }
      set { statusUserText = value ?? ""; Invalidate(); }
    }

    /// <summary>Redraws from the image's current pixels; from another thread (an acquisition thread) the drawing is left to the control's own.</summary>
    public override void Refresh()
    {
      lock (paintLock)
        TakePicture();
      if (InvokeRequired)
        BeginInvoke((Action)(() => base.Refresh()));
      else
        base.Refresh();
    }

    private int shownFrame;

    private void TakePicture()
    {
      if (picture != null)
        picture.Dispose();
      var data = image == null ? null : Cvb.Image.Data(image);
      picture = data == null ? null : data.ToBitmap();
      shownFrame = data == null ? 0 : data.Frame;
      if (picture != null && (DisplayGain != 1 || DisplayOffset != 0))
        ApplyGainOffset(picture);
      if (picture != null)
        MarkOverlayBits(data, picture);
    }

    private readonly object paintLock = new object();

    private void ApplyGainOffset(Bitmap bmp)
    {
      var lut = new byte[256];
      for (int i = 0; i < 256; i++)
        lut[i] = (byte)Math.Max(0, Math.Min(255, Math.Round((i - DisplayOffset) * DisplayGain)));
      var bits = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
      var bytes = new byte[bits.Stride * bmp.Height];
      System.Runtime.InteropServices.Marshal.Copy(bits.Scan0, bytes, 0, bytes.Length);
      for (int i = 0; i < bytes.Length; i++)
        bytes[i] = lut[bytes[i]];
      System.Runtime.InteropServices.Marshal.Copy(bytes, 0, bits.Scan0, bytes.Length);
      bmp.UnlockBits(bits);
    }

    public bool SaveImageByDialog()
    {
      if (image == null)
        return false;
      using (var dlg = new SaveFileDialog { Filter = "Bitmap|*.bmp|All files|*.*" })
        return dlg.ShowDialog() == DialogResult.OK && Cvb.Image.WriteImageFile(image, dlg.FileName);
    }

    #region Labels
    public void AddLabel(string text, bool dragable, int color, int id, int x, int y)
    {
      labels.Add(new Label { Text = text, Dragable = dragable, Color = color, Id = id, X = x, Y = y });
      Invalidate();
    }

    public void RemoveAllLabels()
    {
      labels.Clear();
      Invalidate();
    }

    public void RemoveLabel(int id)
    {
      labels.RemoveAll(l => l.Id == id);
      Invalidate();
    }

    public void HighLightLabel(int id, bool highlight)
    {
      foreach (var l in labels)
        if (l.Id == id)
          l.Highlight = highlight;
      Invalidate();
    }
    #endregion

    #region Overlay objects
    /// <summary>Adds an overlay of the given type over the points of a pixel list, drawn by its plug-in data where that can draw itself.</summary>
    public void AddOverlayObjectNET2(string type, string name, bool dragable, bool xor, int color, int color2, bool filled, int id, long pixelList, long plugInData)
    {
      var points = new List<double[]>();
      var list = Cvb.Image.List(new Cvb.Image.PIXELLIST(new IntPtr(pixelList)));
      if (list != null)
        lock (list)
          foreach (var p in list.Points)
            points.Add((double[])p.Clone());
      var data = Plugin.DataOf(plugInData);
      var shape = data as IOverlayShape;
      overlays.Add(new Overlay { Type = type, Name = name, Dragable = dragable, Color = color, Id = id, Points = shape != null ? shape.Shape(points.ToArray()) : points.ToArray(), Data = data });
      Invalidate();
    }

    public void RemoveAllOverlayObjects()
    {
      overlays.Clear();
      Invalidate();
    }

    public void RemoveOverlayObject(int id)
    {
      overlays.RemoveAll(o => o.Id == id);
      Invalidate();
    }

    /// <summary>Removes every overlay object and label.</summary>
    public void RemoveAllOverlays()
    {
      overlays.Clear();
      labels.Clear();
      Invalidate();
    }

    public void HighLightOverlayObject(int id, bool highlight)
    {
      foreach (var o in overlays)
        if (o.Id == id)
          o.Highlight = highlight;
      Invalidate();
    }

    /// <summary>Current position of one point of an overlay object (it moves when the object is dragged).</summary>
    public bool GetOverlayObjectPosition(int id, int index, ref double x, ref double y)
    {
      var o = overlays.Find(ov => ov.Id == id);
      if (o == null || index < 0 || index >= o.Points.Length)
        return false;
      x = o.Points[index][0];
      y = o.Points[index][1];
      return true;
    }
    #endregion

    #region Selected area
    /// <summary>The selection as three corners: P0 (origin), P1 and P2, the area spanned by P0→P1 and P0→P2.</summary>
    public void SetSelectedArea(double x0, double y0, double x1, double y1, double x2, double y2)
    {
      area[0] = x0; area[1] = y0; area[2] = x1; area[3] = y1; area[4] = x2; area[5] = y2;
      hasArea = true;
      Invalidate();
    }

    public void GetSelectedArea(ref double x0, ref double y0, ref double x1, ref double y1, ref double x2, ref double y2)
    {
      x0 = area[0]; y0 = area[1]; x1 = area[2]; y1 = area[3]; x2 = area[4]; y2 = area[5];
    }
    #endregion

    #region Coordinates and zoom
    /// <summary>Client rectangle that shows the image: the area above the status line, fitted keeping the aspect.</summary>
    internal RectangleF ImageRectangle
    {
      get
      {
        if (picture == null)
          return RectangleF.Empty;
        float w = ClientSize.Width, h = Math.Max(1, ClientSize.Height - StatusLine);
        float scale = Math.Min(w / picture.Width, h / picture.Height);
        return new RectangleF(0, 0, picture.Width * scale, picture.Height * scale);
      }
    }

    private float Scale => picture == null ? 1 : ImageRectangle.Width / picture.Width;

    internal PointF ToImage(PointF client) => new PointF(client.X / Scale, client.Y / Scale);

    internal PointF ToClient(double x, double y) => new PointF((float)(x * Scale), (float)(y * Scale));

    public void ClientToImage(int x, int y, ref int imageX, ref int imageY)
    {
      var p = ToImage(new PointF(x, y));
      imageX = (int)Math.Floor(p.X);
      imageY = (int)Math.Floor(p.Y);
    }

    public void ClientToImage(int x, int y, ref double imageX, ref double imageY)
    {
      var p = ToImage(new PointF(x, y));
      imageX = p.X;
      imageY = p.Y;
    }

    /// <summary>The image is always fitted to the control; the zoom values are kept for the caller.</summary>
    public void GetDisplayZoom(ref int x, ref int y, ref double zoom)
    {
      x = zoomX; y = zoomY; zoom = Scale;
    }

    public void SetDisplayZoom(int x, int y, double zoom)
    {
      zoomX = x; zoomY = y;
    }

    private int zoomX, zoomY;
    #endregion

    #region Mouse
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      var at = ToImage(e.Location);
      int label = LabelAt(e.Location);
      if (label != int.MinValue)
      {
        LabelClicked?.Invoke(this, new _DCVdisplayEvents_LabelClickedEvent(label));
        return;
      }
      int index;
      var overlay = OverlayAt(e.Location, out index);
      if (overlay != null)
      {
        OverlayObjectClick?.Invoke(this, new _DCVdisplayEvents_OverlayObjectClickEvent(overlay.Id));
        if (overlay.Dragable && e.Button == MouseButtons.Left)
        {
          dragged = overlay;
          dragFrom = at;
          var shape = overlay.Data as IOverlayShape;
          draggedPoint = shape != null && shape.MovesAlone(index) ? overlay.Points[index] : null;
        }
        return;
      }
      if (e.Button == MouseButtons.Left && Draw(at, true))
        return;
      if (e.Button == MouseButtons.Left && LeftButtonMode == LeftButtonMode.LB_FRAME && picture != null)
        dragStart = e.Location;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      mouse = e.Location;
      var at = ToImage(e.Location);
      if (dragged != null)
      {
        foreach (var p in draggedPoint != null ? new[] { draggedPoint } : dragged.Points)
        {
          p[0] += at.X - dragFrom.X;
          p[1] += at.Y - dragFrom.Y;
        }
        dragFrom = at;
        OverlayObjectDrag?.Invoke(this, new _DCVdisplayEvents_OverlayObjectDragEvent(dragged.Id));
      }
      else if (dragStart.HasValue)
      {
        SetFrame(dragStart.Value, e.Location);
        RectDrag?.Invoke(this, EventArgs.Empty);
        AreaDrag?.Invoke(this, EventArgs.Empty);
      }
      else if (e.Button == MouseButtons.Left)
        Draw(at, false);
      MouseMoveEvent?.Invoke(this, new _DCVdisplayEvents_MouseMoveEvent((short)ButtonCode(e.Button), (short)ModifierCode(), e.X, e.Y));
      Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (dragStart.HasValue && dragStart.Value != e.Location)
      {
        SetFrame(dragStart.Value, e.Location);
        RectDraged?.Invoke(this, EventArgs.Empty);
        AreaDraged?.Invoke(this, EventArgs.Empty);
      }
      dragStart = null;
      dragged = null;
    }

    protected override void OnDoubleClick(EventArgs e)
    {
      base.OnDoubleClick(e);
      DblClick?.Invoke(this, e);
    }

    /// <summary>The dragged frame as P0 top left, P1 bottom left, P2 top right, inside the image.</summary>
    private void SetFrame(Point a, Point b)
    {
      var p = ToImage(a);
      var q = ToImage(b);
      double l = Clip(Math.Min(p.X, q.X), picture.Width - 1), r = Clip(Math.Max(p.X, q.X), picture.Width - 1);
      double t = Clip(Math.Min(p.Y, q.Y), picture.Height - 1), bo = Clip(Math.Max(p.Y, q.Y), picture.Height - 1);
      SetSelectedArea(Math.Round(l), Math.Round(t), Math.Round(l), Math.Round(bo), Math.Round(r), Math.Round(t));
    }

    private static double Clip(double v, double max) => Math.Max(0, Math.Min(max, v));

    private static int ButtonCode(MouseButtons b) => (b & MouseButtons.Left) != 0 ? 1 : (b & MouseButtons.Right) != 0 ? 2 : (b & MouseButtons.Middle) != 0 ? 4 : 0;

    private static int ModifierCode() => ((ModifierKeys & Keys.Shift) != 0 ? 1 : 0) | ((ModifierKeys & Keys.Control) != 0 ? 2 : 0) | ((ModifierKeys & Keys.Alt) != 0 ? 4 : 0);

    private int LabelAt(Point client)
    {
      foreach (var l in labels)
      {
        var p = ToClient(l.X, l.Y);
        if (Math.Abs(p.X - client.X) <= 6 && Math.Abs(p.Y - client.Y) <= 6)
          return l.Id;
      }
      return int.MinValue;
    }

    private Overlay OverlayAt(Point client, out int index)
    {
      foreach (var o in overlays)
        for (index = 0; index < o.Points.Length; index++)
        {
          var p = ToClient(o.Points[index][0], o.Points[index][1]);
          if (Math.Abs(p.X - client.X) <= 4 && Math.Abs(p.Y - client.Y) <= 4)
            return o;
        }
      index = -1;
      return null;
    }
    #endregion

    #region Painting
    protected override void OnPaint(PaintEventArgs e)
    {
      lock (paintLock)
        PaintContent(e);
    }

    private void PaintContent(PaintEventArgs e)
    {
      base.OnPaint(e);
      var g = e.Graphics;
      var shown = image == null ? null : Cvb.Image.Data(image);
      if (shown != null && shown.Frame != shownFrame)
        TakePicture();
      if (picture != null)
      {
        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
        g.DrawImage(picture, ImageRectangle);
        foreach (var o in overlays)
          PaintOverlay(g, o);
        foreach (var l in labels)
        {
          var p = ToClient(l.X, l.Y);
          using (var font = new Font(Font, l.Highlight ? FontStyle.Bold : FontStyle.Regular))
          using (var brush = new SolidBrush(Plugin.ToColor(l.Color)))
            g.DrawString(l.Text, font, brush, p);
        }
        if (hasArea)
          using (var pen = new Pen(Color.Yellow) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
            g.DrawPolygon(pen, AreaCorners());
      }
      if (StatusLine == 0)
        return;
      var status = new Rectangle(0, ClientSize.Height - StatusHeight, ClientSize.Width, StatusHeight);
      g.FillRectangle(SystemBrushes.Control, status);
      TextRenderer.DrawText(g, StatusText(), Font, status, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
    }

    private PointF[] AreaCorners()
    {
      return new[]
      {
        ToClient(area[0], area[1]), ToClient(area[2], area[3]),
        ToClient(area[2] + area[4] - area[0], area[3] + area[5] - area[1]), ToClient(area[4], area[5]),
      };
    }

    private void PaintOverlay(Graphics g, Overlay o)
    {
      var color = Plugin.ToColor(o.Color);
      var painter = o.Data as IOverlayPainter;
      if (painter != null)
      {
        painter.Paint(new OverlayView { Graphics = g, ToClient = ToClient, Scale = Scale, Color = color, Name = o.Name, Type = o.Type, Points = o.Points });
        return;
      }
      var pts = Array.ConvertAll(o.Points, p => ToClient(p[0], p[1]));
      using (var pen = new Pen(color, o.Highlight ? 3 : 1))
      {
        switch (o.Type)
        {
          case "Line":
          case "PolyLine":
            if (pts.Length > 1) g.DrawLines(pen, pts);
            break;
          case "Area":
            if (pts.Length > 2)
              g.DrawPolygon(pen, new[] { pts[0], pts[1], new PointF(pts[1].X + pts[2].X - pts[0].X, pts[1].Y + pts[2].Y - pts[0].Y), pts[2] });
            break;
          case "Rectangle":
            if (pts.Length > 1)
              g.DrawRectangle(pen, Math.Min(pts[0].X, pts[1].X), Math.Min(pts[0].Y, pts[1].Y), Math.Abs(pts[1].X - pts[0].X), Math.Abs(pts[1].Y - pts[0].Y));
            else
              foreach (var p in pts) g.DrawRectangle(pen, p.X - 3, p.Y - 3, 6, 6);
            break;
          case "Circle":
            if (pts.Length > 1)
            {
              float r = (float)Math.Sqrt(Math.Pow(pts[1].X - pts[0].X, 2) + Math.Pow(pts[1].Y - pts[0].Y, 2));
              g.DrawEllipse(pen, pts[0].X - r, pts[0].Y - r, 2 * r, 2 * r);
            }
            break;
          default:
            foreach (var p in pts)
            {
              g.DrawLine(pen, p.X - 3, p.Y, p.X + 3, p.Y);
              g.DrawLine(pen, p.X, p.Y - 3, p.X, p.Y + 3);
            }
            if (!string.IsNullOrEmpty(o.Name) && pts.Length > 0)
              using (var brush = new SolidBrush(color))
                g.DrawString(o.Name, Font, brush, pts[0].X + 4, pts[0].Y + 4);
            break;
        }
      }
    }

    private string StatusText()
    {
      var parts = new List<string>();
      if (picture != null)
      {
        if (StatusImageSize)
          parts.Add(picture.Width + " x " + picture.Height);
        var at = ToImage(mouse);
        int x = (int)at.X, y = (int)at.Y;
        bool inside = x >= 0 && y >= 0 && x < picture.Width && y < picture.Height;
        if (StatusCurrentPos && inside)
          parts.Add("(" + x + ", " + y + ")");
        if (StatusGrayValue && inside)
        {
          var data = Cvb.Image.Data(image);
          var values = new List<string>();
          for (int p = 0; data != null && p < data.Planes; p++)
            values.Add(data.Get(p, x, y).ToString());
          parts.Add(string.Join("/", values));
        }
        if (StatusScale)
          parts.Add(Math.Round(Scale * 100) + " %");
      }
      parts.Add(statusUserText);
      return string.Join("   ", parts);
    }
    #endregion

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
