// Stand-in for the imaging SDK's overlay plug-in data: a pixel list (drawn by the display after its overlay
// type: marks, or a circle through centre and edge point) and a rotated rectangle (drawn by itself).
using System;
using System.Drawing;

namespace Cvb
{
  public static partial class Plugin
  {
    /// <summary>A rectangle of the given length and width whose corner is the overlay's point, turned by the
    /// angle (degrees) about that corner.</summary>
    public class TRotatedRectPlugInData : IOverlayPainter
    {
      public int Length, Width;
      public double Angle;

      public TRotatedRectPlugInData(int length, int width, double angle)
      {
        Length = length;
        Width = width;
        Angle = angle;
      }

      public IntPtr ToIntPtr() { return Register(this); }

      void IOverlayPainter.Paint(OverlayView view)
      {
        if (view.Points.Length == 0)
          return;
        double a = Angle * Math.PI / 180, x = view.Points[0][0], y = view.Points[0][1];
        double lx = Length * Math.Cos(a), ly = Length * Math.Sin(a), wx = -Width * Math.Sin(a), wy = Width * Math.Cos(a);
        var corners = new[] { view.ToClient(x, y), view.ToClient(x + lx, y + ly), view.ToClient(x + lx + wx, y + ly + wy), view.ToClient(x + wx, y + wy) };
        using (var pen = new Pen(view.Color))
          view.Graphics.DrawPolygon(pen, corners);
      }
    }
  }
}
