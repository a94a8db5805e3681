// Stand-in for the imaging SDK's PixelList overlay plug-in data: every point of the overlay's pixel list
// drawn as a dot of the pen's width; a circle overlay drawn through its centre and edge point.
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
        if (view.Type == "Circle" && view.Points.Length > 1)
        {
          // A circle overlay: the first point is the centre, the second lies on the circle.
          var c0 = view.ToClient(view.Points[0][0], view.Points[0][1]);
          var c1 = view.ToClient(view.Points[1][0], view.Points[1][1]);
          float r = (float)Math.Sqrt((c1.X - c0.X) * (c1.X - c0.X) + (c1.Y - c0.Y) * (c1.Y - c0.Y));
          using (var pen = new Pen(view.Color, Math.Max(1, PenWidth)) { DashStyle = Dash(PenStyle) })
            view.Graphics.DrawEllipse(pen, c0.X - r, c0.Y - r, 2 * r, 2 * r);
          return;
        }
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
