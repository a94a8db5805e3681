// Stand-in for the imaging SDK's overlay plug-in data: each data object handed to a display (through
// ToIntPtr) is kept behind a handle, and says itself how it is drawn over the image.
using System;
using System.Drawing;

namespace Cvb
{
  /// <summary>What an overlay painter needs: where to draw, how image points map to the control, the
  /// overlay's points and colour.</summary>
  internal sealed class OverlayView
  {
    internal Graphics Graphics;
    internal Func<double, double, PointF> ToClient;
    internal float Scale;
    internal Color Color;
    internal string Name;
    internal string Type;
    internal double[][] Points;
  }

  internal interface IOverlayPainter
  {
    void Paint(OverlayView view);
  }

  internal sealed class PlugInDataObject : CvbObject
  {
    internal object Data;
  }

  public static partial class Plugin
  {
    public enum TPenStyle
    {
      Solid = 0, psSolid = 0, SOLID = 0,
      Dash = 1, psDash = 1, DASH = 1,
      Dot = 2, psDot = 2, DOT = 2,
      DashDot = 3, psDashDot = 3, DASHDOT = 3,
      DashDotDot = 4, psDashDotDot = 4, DASHDOTDOT = 4,
    }

    /// <summary>A colour as the display takes it: red in the low byte, then green, then blue.</summary>
    public static int ColorToInt32(Color color)
    {
      return color.R | (color.G << 8) | (color.B << 16);
    }

    internal static Color ToColor(int color)
    {
      return Color.FromArgb(color & 0xFF, (color >> 8) & 0xFF, (color >> 16) & 0xFF);
    }

    /// <summary>Keeps plug-in data for a display and gives its handle.</summary>
    internal static IntPtr Register(object data)
    {
      return Handles.Add(new PlugInDataObject { Data = data });
    }

    internal static object DataOf(long handle)
    {
      var o = Handles.Get<PlugInDataObject>(handle);
      return o == null ? null : o.Data;
    }

    internal static System.Drawing.Drawing2D.DashStyle Dash(TPenStyle style)
    {
      return (System.Drawing.Drawing2D.DashStyle)Math.Min((int)style, 4);
    }
  }
}
