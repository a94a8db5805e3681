// Stand-in for the imaging SDK's WinForms display control (a renderer): paints the image fitted into the
// control with its overlays and the selected area, optionally a status line (image size, cursor position,
// grey value). In DragAoi2d mode a left drag selects a rectangular area and raises Area2DAoiDragged; a
// left click on a label raises LabelClicked. A new frame in the image (PixelContentChanged) repaints.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Stemmer.Cvb.Forms.Overlays;

namespace Stemmer.Cvb.Forms.Controls
{
  public enum LeftMouseButtonMode
  {
    None,
    DragAoi2d,
  }

  public enum StatusLineStyle
  {
    Hidden,
    Visible,
  }

  public partial class Area2DDragEventArgs : EventArgs
  {
    public Area2DDragEventArgs(Area2D area) { Area = area; }
    public Area2D Area { get; }
  }

  public partial class LabelEventArgs : EventArgs
  {
    public LabelEventArgs(DisplayLabel label) { Label = label; }
    public DisplayLabel Label { get; }
  }

  public partial class Display : Control
  {
    private const int StatusHeight = 18;
    private Image _image;
    private Bitmap _bitmap;
    private bool _dirty;
    private Area2D _area;
    private bool _areaSet;
    private Point2Dd? _dragStart;
    private Point _mouse;

    public Display()
    {
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
      BackColor = Color.Black;
      Overlays = new OverlayCollection();
      Overlays.Changed += (s, e) => Invalidate();
    }

    [DefaultValue(null), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Image Image
    {
      get => _image;
      set
      {
        if (_image != null)
          _image.PixelContentChanged -= OnPixelContentChanged;
        var oldSize = _image != null && !_image.IsDisposed ? _image.Size : default(Size2D);
        _image = value;
        if (_image != null)
        {
          _image.PixelContentChanged += OnPixelContentChanged;
          if (_image.Size != oldSize)
            _areaSet = false;
        }
        _dirty = true;
        Invalidate();
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public OverlayCollection Overlays { get; }

    /// <summary>The selected area; the whole image until an area is dragged or set.</summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Area2D SelectedArea2D
    {
      get => _areaSet || _image == null || _image.IsDisposed ? _area : new Area2D(_image.Bounds);
      set { _area = value; _areaSet = true; Invalidate(); }
    }

    [DefaultValue(LeftMouseButtonMode.None)]
    public LeftMouseButtonMode LeftMouseButtonBehaviour { get; set; }

    [DefaultValue(false)] public bool ShowCursorPosition { get; set; }
    [DefaultValue(false)] public bool ShowGrayValue { get; set; }
    [DefaultValue(false)] public bool ShowImageSize { get; set; }

    private StatusLineStyle _statusLine;
    [DefaultValue(StatusLineStyle.Hidden)]
    public StatusLineStyle StatusLine { get => _statusLine; set { _statusLine = value; Invalidate(); } }

    /// <summary>While set, the display does not repaint.</summary>
    [DefaultValue(false)]
    public bool SuppressPaint { get; set; }

    public event EventHandler<Area2DDragEventArgs> Area2DAoiDragged;
    public event EventHandler<LabelEventArgs> LabelClicked;

    /// <summary>
    /// Marks the picture for renewal on the UI thread: a paint that comes before that keeps showing the
    /// previous frame, so the picture and the overlays made for it stay together.
    /// </summary>
    private void OnPixelContentChanged(object sender, EventArgs e)
    {
      if (InvokeRequired)
      {
        if (IsHandleCreated && !IsDisposed)
          BeginInvoke(new MethodInvoker(() => OnPixelContentChanged(sender, e)));
        return;
      }
      _dirty = true;
      Invalidate();
    }

    /// <summary>Scale and offset that fit the image into the client area (keeping its aspect).</summary>
    private void Fit(out float scale, out float dx, out float dy)
    {
      var c = ClientSize;
      int h = c.Height - (StatusLine == StatusLineStyle.Visible ? StatusHeight : 0);
      scale = Math.Min(c.Width / (float)_image.Width, Math.Max(1, h) / (float)_image.Height);
      dx = (c.Width - _image.Width * scale) / 2;
      dy = (h - _image.Height * scale) / 2;
    }

    private PointF ToClient(PointF p)
    {
      Fit(out float s, out float dx, out float dy);
      return new PointF(dx + p.X * s, dy + p.Y * s);
    }

    private Point2Dd ToImage(Point p)
    {
      Fit(out float s, out float dx, out float dy);
      return new Point2Dd((p.X - dx) / s, (p.Y - dy) / s);
    }

    private bool HasImage => _image != null && !_image.IsDisposed;

    protected override void OnPaint(PaintEventArgs e)
    {
      if (SuppressPaint)
        return;
      var g = e.Graphics;
      g.Clear(BackColor);
      if (HasImage)
      {
        if (_dirty || _bitmap == null)
        {
          _bitmap?.Dispose();
          _bitmap = _image.ToBitmap();
          _dirty = false;
        }
        Fit(out float s, out float dx, out float dy);
        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
        g.DrawImage(_bitmap, dx, dy, _bitmap.Width * s, _bitmap.Height * s);
        foreach (var o in Overlays)
          o.Paint(g, ToClient, Font);
        if (_areaSet)
        {
          var a = _area;
          var pts = new[] { a.P0, a.P1, a.P3, a.P2 }.Select(p => ToClient(new PointF((float)p.X + 0.5f, (float)p.Y + 0.5f))).ToArray();
          using (var pen = new Pen(Color.Lime))
            g.DrawPolygon(pen, pts);
        }
      }
      if (StatusLine == StatusLineStyle.Visible)
        using (var brush = new SolidBrush(ForeColor == Color.Black ? Color.White : ForeColor))
          g.DrawString(StatusText(), Font, brush, 2, ClientSize.Height - StatusHeight + 2);
      base.OnPaint(e);
    }

    /// <summary>The status line's text: size, cursor position and grey values as switched on.</summary>
    private string StatusText()
    {
      if (!HasImage)
        return "";
      var parts = new System.Collections.Generic.List<string>();
      if (ShowImageSize)
        parts.Add($"{_image.Width} x {_image.Height}");
      var p = ToImage(_mouse);
      int x = (int)Math.Floor(p.X), y = (int)Math.Floor(p.Y);
      bool inside = x >= 0 && y >= 0 && x < _image.Width && y < _image.Height;
      if (ShowCursorPosition && inside)
        parts.Add($"({x}, {y})");
      if (ShowGrayValue && inside)
        parts.Add(string.Join(" ", _image.Planes.Select(pl => pl.GetPixel(x, y).ToString("0.##"))));
      return string.Join("   ", parts);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      if (e.Button == MouseButtons.Left && HasImage)
        _dragStart = ToImage(e.Location);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      _mouse = e.Location;
      if (_dragStart.HasValue && LeftMouseButtonBehaviour == LeftMouseButtonMode.DragAoi2d && Moved(e.Location))
      {
        _area = DraggedArea(_dragStart.Value, ToImage(e.Location));
        _areaSet = true;
        Invalidate();
      }
      else if (StatusLine == StatusLineStyle.Visible)
        Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (!_dragStart.HasValue || e.Button != MouseButtons.Left)
        return;
      var start = _dragStart.Value;
      bool moved = Moved(e.Location);
      _dragStart = null;
      if (moved && LeftMouseButtonBehaviour == LeftMouseButtonMode.DragAoi2d)
      {
        SelectedArea2D = DraggedArea(start, ToImage(e.Location));
        Area2DAoiDragged?.Invoke(this, new Area2DDragEventArgs(_area));
        return;
      }
      var label = Overlays.OfType<DisplayLabel>().LastOrDefault(l => l.Bounds.Contains(e.Location));
      if (label != null)
        LabelClicked?.Invoke(this, new LabelEventArgs(label));
    }

    private bool Moved(Point client)
    {
      var p = ToImage(client);
      return _dragStart.HasValue && (Math.Abs(p.X - _dragStart.Value.X) >= 2 || Math.Abs(p.Y - _dragStart.Value.Y) >= 2);
    }

    /// <summary>The rectangle between two image points, clipped to the image: P0 top left, P1 top right, P2 bottom left.</summary>
    private Area2D DraggedArea(Point2Dd a, Point2Dd b)
    {
      var r = Rect.Intersect(new Rect((int)Math.Floor(Math.Min(a.X, b.X)), (int)Math.Floor(Math.Min(a.Y, b.Y)),
        (int)Math.Floor(Math.Max(a.X, b.X)), (int)Math.Floor(Math.Max(a.Y, b.Y))), _image.Bounds);
      return new Area2D(r);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_image != null)
          _image.PixelContentChanged -= OnPixelContentChanged;
        _bitmap?.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
