// Stand-in for the imaging SDK's overlay plug-in data for poly-lines: the display draws the overlay's
// points joined by lines in the pen style and width given.
using System;
using System.Drawing;

namespace Cvb
{
  public static partial class Plugin
  {
    /// <summary>A poly-line through the first <c>NumVertices</c> points of the overlay's pixel list.</summary>
    public class TPolyLinePlugInData : IOverlayPainter
    {
      public TPenStyle PenStyle;
      public int PenWidth;
      public int NumVertices;

      public TPolyLinePlugInData(TPenStyle penStyle, int penWidth, int numVertices)
      {
        PenStyle = penStyle;
        PenWidth = penWidth;
        NumVertices = numVertices;
      }

      public IntPtr ToIntPtr() { return Register(this); }

      void IOverlayPainter.Paint(OverlayView view)
      {
        int n = Math.Min(NumVertices, view.Points.Length);
        if (n < 2)
          return;
        var pts = new PointF[n];
        for (int i = 0; i < n; i++)
          pts[i] = view.ToClient(view.Points[i][0], view.Points[i][1]);
        using (var pen = new Pen(view.Color, Math.Max(1, PenWidth)) { DashStyle = Dash(PenStyle) })
          view.Graphics.DrawLines(pen, pts);
      }
    }

    /// <summary>A line through all the overlay's points in a pen style (solid, width 1, unless set).</summary>
    public class TPenStylePlugInData : IOverlayPainter
    {
      public TPenStyle PenStyle;
      public int PenWidth = 1;

      public IntPtr ToIntPtr() { return Register(this); }

      void IOverlayPainter.Paint(OverlayView view)
      {
        if (view.Points.Length < 2)
          return;
        var pts = Array.ConvertAll(view.Points, p => view.ToClient(p[0], p[1]));
        using (var pen = new Pen(view.Color, Math.Max(1, PenWidth)) { DashStyle = Dash(PenStyle) })
          view.Graphics.DrawLines(pen, pts);
      }
    }
  }
}
