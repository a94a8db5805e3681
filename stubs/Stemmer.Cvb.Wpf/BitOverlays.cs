// Stand-in for the imaging SDK's WPF bit overlays: an overlay-capable image keeps its mask in the
// lowest bit of the first plane; the tools draw into it (brush, line, flood fill).
using System;
using System.Collections.Generic;
using System.Windows;
using Stemmer.Cvb.Wpf.Controls;
using Stemmer.Cvb.Wpf.ImageEditorTools;

namespace Stemmer.Cvb.Wpf.BitOverlays
{
  public enum OverlayBitDrawMode { BitDispDrawFg, BitDispDrawBg, Clear }

  public enum BitBrushShape { Rectangle, Ellipse }

  public static class OverlayBitDrawer
  {
    internal static bool GetBit(Image image, int x, int y) => (((long)image.Planes[0].GetPixel(x, y)) & 1) != 0;

    internal static void SetBit(Image image, int x, int y, OverlayBitDrawMode mode)
    {
      if (x < 0 || y < 0 || x >= image.Width || y >= image.Height)
        return;
      long v = (long)image.Planes[0].GetPixel(x, y);
      image.Planes[0].SetPixel(x, y, mode == OverlayBitDrawMode.BitDispDrawFg ? v | 1 : v & ~1L);
    }

    /// <summary>Sets (foreground) or clears (background, clear) the overlay bits in the rectangle.</summary>
    public static void FillRectangle(Image image, OverlayBitDrawMode mode, Rect rect)
    {
      if (image == null)
        throw new ArgumentNullException(nameof(image));
      if (!image.HasOverlayMask)
        throw new ArgumentException("The image has no overlay mask.", nameof(image));
      for (int y = rect.Top; y <= rect.Bottom; y++)
        for (int x = rect.Left; x <= rect.Right; x++)
          SetBit(image, x, y, mode);
      image.NotifyPixelContentChanged();
    }
  }

  public abstract class BitOverlayBase : ImageEditorToolBase
  {
    protected BitOverlayBase(ImageEditor editor) : base(editor) { }

    public OverlayBitDrawMode DrawMode { get; set; }

    protected Image Target => Editor.Image != null && Editor.Image.HasOverlayMask ? Editor.Image : null;

    protected void Set(int x, int y)
    {
      if (Target != null)
        OverlayBitDrawer.SetBit(Target, x, y, DrawMode);
    }
  }

  /// <summary>Stamps a rectangle or ellipse of PixelWidth x PixelHeight around each point of the drag.</summary>
  public class BrushBitOverlay : BitOverlayBase
  {
    public BrushBitOverlay(ImageEditor editor) : base(editor) { }

    public BitBrushShape Shape { get; set; }
    public int PixelWidth { get; set; } = 1;
    public int PixelHeight { get; set; } = 1;

    private void Stamp(Point p)
    {
      int cx = (int)Math.Floor(p.X), cy = (int)Math.Floor(p.Y);
      double rx = PixelWidth / 2.0, ry = PixelHeight / 2.0;
      for (int dy = -PixelHeight / 2; dy < PixelHeight - PixelHeight / 2; dy++)
        for (int dx = -PixelWidth / 2; dx < PixelWidth - PixelWidth / 2; dx++)
        {
          if (Shape == BitBrushShape.Ellipse)
          {
            double nx = (dx + 0.5 - (PixelWidth % 2) * 0.5) / rx, ny = (dy + 0.5 - (PixelHeight % 2) * 0.5) / ry;
            if (nx * nx + ny * ny > 1.0)
              continue;
          }
          Set(cx + dx, cy + dy);
        }
    }

    protected internal override void OnPress(Point imagePoint) => Stamp(imagePoint);
    protected internal override void OnDrag(Point imagePoint) => Stamp(imagePoint);
  }

  /// <summary>Draws a straight line of Thickness from the press to the release.</summary>
  public class LineBitOverlay : BitOverlayBase
  {
    private Point _start;

    public LineBitOverlay(ImageEditor editor) : base(editor) { }

    public int Thickness { get; set; } = 1;

    protected internal override void OnPress(Point imagePoint) => _start = imagePoint;

    protected internal override void OnRelease(Point imagePoint)
    {
      if (Target == null)
        return;
      int r = Math.Max(1, Thickness) / 2;
      double length = Math.Max(Math.Abs(imagePoint.X - _start.X), Math.Abs(imagePoint.Y - _start.Y));
      int steps = Math.Max(1, (int)Math.Ceiling(length));
      for (int s = 0; s <= steps; s++)
      {
        int x = (int)Math.Floor(_start.X + (imagePoint.X - _start.X) * s / steps);
        int y = (int)Math.Floor(_start.Y + (imagePoint.Y - _start.Y) * s / steps);
        for (int dy = -r; dy <= r; dy++)
          for (int dx = -r; dx <= r; dx++)
            Set(x + dx, y + dy);
      }
    }
  }

  /// <summary>Fills the 4-connected area of equal overlay bits around the pressed pixel.</summary>
  public class FillBitOverlay : BitOverlayBase
  {
    public FillBitOverlay(ImageEditor editor) : base(editor) { }

    protected internal override void OnPress(Point imagePoint)
    {
      var image = Target;
      int x0 = (int)Math.Floor(imagePoint.X), y0 = (int)Math.Floor(imagePoint.Y);
      if (image == null || x0 < 0 || y0 < 0 || x0 >= image.Width || y0 >= image.Height)
        return;
      bool from = OverlayBitDrawer.GetBit(image, x0, y0);
      if (from == (DrawMode == OverlayBitDrawMode.BitDispDrawFg))
        return;
      var pending = new Stack<(int, int)>();
      pending.Push((x0, y0));
      while (pending.Count > 0)
      {
        var (x, y) = pending.Pop();
        if (x < 0 || y < 0 || x >= image.Width || y >= image.Height || OverlayBitDrawer.GetBit(image, x, y) != from)
          continue;
        Set(x, y);
        pending.Push((x + 1, y));
        pending.Push((x - 1, y));
        pending.Push((x, y + 1));
        pending.Push((x, y - 1));
      }
    }
  }
}
