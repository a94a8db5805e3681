// Stand-in for the imaging SDK's NamedCompass overlay plug-in data: a cross at the object position, an
// arrow in the direction of the angle and a text. The overlay's second point is the arrow's tip; dragging
// it alone turns the compass, dragging the centre moves all of it.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Cvb
{
  /// <summary>Plug-in data that gives an overlay the points it is drawn and dragged by.</summary>
  internal interface IOverlayShape
  {
    /// <summary>The overlay's points made from those of the pixel list it was added with.</summary>
    double[][] Shape(double[][] points);

    /// <summary>True when point <paramref name="index"/> is dragged on its own, not with the whole object.</summary>
    bool MovesAlone(int index);
  }

  public static partial class Plugin
  {
    public class TNamedCompassPlugInData : IOverlayPainter, IOverlayShape
    {
      public int Radius, ArrowSize, CrossSize, PenWidth, TextSize;
      public double Angle;
      public bool ShowAngle, TextBackground, ShowText, ShowArrow;
      public string Text;

      /// <summary>Radius: arrow length in image pixels; angle in degrees (clockwise on screen).</summary>
      public TNamedCompassPlugInData(int radius, double angle, int arrowSize, int crossSize, int penWidth, int textSize, bool showAngle, string text, bool textBackground, bool showText, bool showArrow)
      {
        Radius = radius; Angle = angle; ArrowSize = arrowSize; CrossSize = crossSize; PenWidth = penWidth; TextSize = textSize;
        ShowAngle = showAngle; Text = text; TextBackground = textBackground; ShowText = showText; ShowArrow = showArrow;
      }

      public IntPtr ToIntPtr() { return Register(this); }

      double[][] IOverlayShape.Shape(double[][] points)
      {
        if (points.Length != 1)
          return points;
        double a = Angle * Math.PI / 180;
        var c = points[0];
        return new[] { c, new[] { c[0] + Radius * Math.Cos(a), c[1] + Radius * Math.Sin(a), 0 } };
      }

      bool IOverlayShape.MovesAlone(int index) { return index == 1; }

      void IOverlayPainter.Paint(OverlayView view)
      {
        if (view.Points.Length == 0)
          return;
        var c = view.ToClient(view.Points[0][0], view.Points[0][1]);
        float half = Math.Max(2, CrossSize * view.Scale / 2);
        using (var pen = new Pen(view.Color, Math.Max(1, PenWidth)))
        {
          view.Graphics.DrawLine(pen, c.X - half, c.Y, c.X + half, c.Y);
          view.Graphics.DrawLine(pen, c.X, c.Y - half, c.X, c.Y + half);
          double angle = Angle;
          if (view.Points.Length > 1)
          {
            var tip = view.ToClient(view.Points[1][0], view.Points[1][1]);
            angle = Image.Argument(view.Points[1][0] - view.Points[0][0], view.Points[1][1] - view.Points[0][1]);
            if (ShowArrow)
            {
              pen.CustomEndCap = new AdjustableArrowCap(Math.Max(2, ArrowSize * view.Scale / 3), Math.Max(2, ArrowSize * view.Scale / 3));
              view.Graphics.DrawLine(pen, c, tip);
            }
          }
          string label = (ShowText ? Text : "") + (ShowAngle ? " " + angle.ToString("0.0") + "°" : "");
          if (label.Trim().Length > 0)
            using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(6, TextSize * 0.6f), GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(view.Color))
            {
              var at = new PointF(c.X + half + 2, c.Y + 2);
              if (TextBackground)
                view.Graphics.FillRectangle(Brushes.White, new RectangleF(at, view.Graphics.MeasureString(label, font)));
              view.Graphics.DrawString(label, font, brush, at);
            }
        }
      }
    }
  }
}
