// Stand-in for the imaging SDK's WinForms display overlays: a text label at an image position.
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Stemmer.Cvb.Forms.Overlays
{
  /// <summary>Something the display draws over its image.</summary>
  public abstract partial class Overlay
  {
    /// <summary>Raised when the overlay's look changes, so the display repaints.</summary>
    public event EventHandler Changed;

    protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

    /// <summary>Draws the overlay; <paramref name="toClient"/> maps image to client coordinates.</summary>
    internal abstract void Paint(Graphics g, Func<PointF, PointF> toClient, Font font);

    /// <summary>The client area the overlay takes (for clicks), as last painted.</summary>
    internal RectangleF Bounds { get; set; }
  }

  /// <summary>A text label whose centre lies at an image position.</summary>
  public partial class DisplayLabel : Overlay
  {
    private Color _color;
    private string _text;

    public DisplayLabel(string text, bool dragable, Color color, Point position, object tag = null)
    {
      _text = text; Dragable = dragable; _color = color; Position = position; Tag = tag;
    }

    public string Text { get => _text; set { _text = value; OnChanged(); } }
    public Color Color { get => _color; set { _color = value; OnChanged(); } }
    public Point Position { get; set; }
    public bool Dragable { get; set; }
    public object Tag { get; set; }

    internal override void Paint(Graphics g, Func<PointF, PointF> toClient, Font font)
    {
      var at = toClient(new PointF(Position.X + 0.5f, Position.Y + 0.5f));
      var size = g.MeasureString(Text ?? "", font);
      Bounds = new RectangleF(at.X - size.Width / 2, at.Y - size.Height / 2, Math.Max(size.Width, 6), Math.Max(size.Height, 6));
      using (var brush = new SolidBrush(Color))
        g.DrawString(Text ?? "", font, brush, Bounds.Location);
    }
  }

  /// <summary>The overlays of a display.</summary>
  public partial class OverlayCollection : Collection<Overlay>
  {
    internal event EventHandler Changed;

    protected override void InsertItem(int index, Overlay item)
    {
      base.InsertItem(index, item);
      item.Changed += OnItemChanged;
      OnItemChanged(item, EventArgs.Empty);
    }

    protected override void SetItem(int index, Overlay item)
    {
      this[index].Changed -= OnItemChanged;
      base.SetItem(index, item);
      item.Changed += OnItemChanged;
      OnItemChanged(item, EventArgs.Empty);
    }

    protected override void RemoveItem(int index)
    {
      this[index].Changed -= OnItemChanged;
      base.RemoveItem(index);
      OnItemChanged(this, EventArgs.Empty);
    }

    protected override void ClearItems()
    {
      foreach (var o in this) o.Changed -= OnItemChanged;
      base.ClearItems();
      OnItemChanged(this, EventArgs.Empty);
    }

    private void OnItemChanged(object sender, EventArgs e) => Changed?.Invoke(this, e);
  }
}
