// Stand-in for the SDK's display control: drawing into the overlay bit (the lowest bit) of the image shown
// with the draw modes of the left button, showing the marked pixels of an overlay image, and reading the
// positions of labels and overlay points as whole pixels.
using System;
using System.Collections.Generic;
using System.Drawing;
using Cvb;
using CVDISPLAYLib;

namespace AxCVDISPLAYLib
{
  public partial class AxCVdisplay
  {
    private Point drawFrom;

    /// <summary>When set, drawing clears the overlay bit instead of setting it.</summary>
    public bool DrawErase { get; set; }

    /// <summary>Draws at an image point in the LB_DRAW* modes (on press and while the button is held): a point,
    /// a free-hand line, a rectangle from the pressed corner, or a fill of the pressed pixel's region.
    /// False in the other modes.</summary>
    private bool Draw(PointF at, bool start)
    {
      var mode = LeftButtonMode;
      if (mode != LeftButtonMode.LB_DRAWPOINT && mode != LeftButtonMode.LB_DRAWLINE && mode != LeftButtonMode.LB_DRAWRECT && mode != LeftButtonMode.LB_DRAWFILL)
        return false;
      var d = image == null ? null : Cvb.Image.Data(image);
      if (d == null)
        return false;
      var p = new Point((int)Math.Floor(at.X), (int)Math.Floor(at.Y));
      if (start)
        drawFrom = p;
      switch (mode)
      {
        case LeftButtonMode.LB_DRAWPOINT:
          Mark(d, p.X, p.Y);
          break;
        case LeftButtonMode.LB_DRAWLINE:
          int n = Math.Max(Math.Abs(p.X - drawFrom.X), Math.Abs(p.Y - drawFrom.Y));
          for (int i = 0; i <= n; i++)
            Mark(d, drawFrom.X + (int)Math.Round((p.X - drawFrom.X) * (n == 0 ? 0 : i / (double)n)), drawFrom.Y + (int)Math.Round((p.Y - drawFrom.Y) * (n == 0 ? 0 : i / (double)n)));
          drawFrom = p;
          break;
        case LeftButtonMode.LB_DRAWRECT:
          for (int y = Math.Min(p.Y, drawFrom.Y); y <= Math.Max(p.Y, drawFrom.Y); y++)
            for (int x = Math.Min(p.X, drawFrom.X); x <= Math.Max(p.X, drawFrom.X); x++)
              Mark(d, x, y);
          break;
        case LeftButtonMode.LB_DRAWFILL:
          if (start)
            Fill(d, p.X, p.Y);
          break;
      }
      Refresh();
      return true;
    }

    private void Mark(ImageData d, int x, int y)
    {
      if (x < 0 || y < 0 || x >= d.Width || y >= d.Height)
        return;
      long v = (long)d.Get(0, x, y);
      d.Set(0, x, y, DrawErase ? v & ~1L : v | 1L);
    }

    /// <summary>Marks the 4-connected pixels of the same grey value (overlay bit aside) as the pressed one.</summary>
    private void Fill(ImageData d, int x0, int y0)
    {
      if (x0 < 0 || y0 < 0 || x0 >= d.Width || y0 >= d.Height)
        return;
      long grey = (long)d.Get(0, x0, y0) >> 1;
      var seen = new bool[d.Width * d.Height];
      var todo = new Stack<Point>();
      todo.Push(new Point(x0, y0));
      while (todo.Count > 0)
      {
        var q = todo.Pop();
        if (q.X < 0 || q.Y < 0 || q.X >= d.Width || q.Y >= d.Height || seen[q.Y * d.Width + q.X] || ((long)d.Get(0, q.X, q.Y) >> 1) != grey)
          continue;
        seen[q.Y * d.Width + q.X] = true;
        Mark(d, q.X, q.Y);
        todo.Push(new Point(q.X + 1, q.Y)); todo.Push(new Point(q.X - 1, q.Y));
        todo.Push(new Point(q.X, q.Y + 1)); todo.Push(new Point(q.X, q.Y - 1));
      }
    }

    /// <summary>Shows the pixels of an overlay image whose overlay bit is set in red.</summary>
    private void MarkOverlayBits(ImageData d, Bitmap bmp)
    {
      if (d == null || !Cvb.Image.IsOverlayImage(image))
        return;
      for (int y = 0; y < d.Height; y++)
        for (int x = 0; x < d.Width; x++)
          if (((long)d.Get(0, x, y) & 1) != 0)
            bmp.SetPixel(x, y, Color.Red);
    }

    public bool GetLabelPosition(int id, ref int x, ref int y)
    {
      var l = labels.Find(label => label.Id == id);
      if (l == null)
        return false;
      x = (int)Math.Round(l.X);
      y = (int)Math.Round(l.Y);
      return true;
    }

    public bool GetOverlayObjectPosition(int id, int index, ref int x, ref int y)
    {
      double dx = 0, dy = 0;
      if (!GetOverlayObjectPosition(id, index, ref dx, ref dy))
        return false;
      x = (int)Math.Round(dx);
      y = (int)Math.Round(dy);
      return true;
    }
  }
}
