// Stand-in for the imaging SDK's PixelList overlay plug-in data: every point of the overlay's pixel list
// drawn as a dot of the pen's width.
using System;
using System.Drawing;

namespace Cvb
{
  public static partial class Plugin
  {
    public class TPixelListPlugInData : IOverlayPainter
    {
      public IntPtr PixelList;
      public TPenStyle PenStyle;
      public int PenWidth = 1;

      public TPixelListPlugInData() { }

      public TPixelListPlugInData(Image.PIXELLIST pixelList, TPenStyle penStyle, int penWidth)
      {
        PixelList = pixelList; PenStyle = penStyle; PenWidth = penWidth;
      }

      public IntPtr ToIntPtr() { return Register(this); }

      void IOverlayPainter.Paint(OverlayView view)
      {
        float size = Math.Max(1, Math.Max(1, PenWidth) * view.Scale);
        using (var brush = new SolidBrush(view.Color))
          foreach (var p in view.Points)
          {
            var c = view.ToClient(p[0] + 0.5, p[1] + 0.5);
            view.Graphics.FillRectangle(brush, c.X - size / 2, c.Y - size / 2, size, size);
          }
      }
    }
  }
}
