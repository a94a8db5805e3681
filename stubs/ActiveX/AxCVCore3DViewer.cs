// Stand-in for the SDK's 3D viewer ActiveX control (a renderer, not rebuilt): it keeps a copy of each
// point cloud it is given, in numbered slots, and paints them as dots in a fixed oblique view; ResetCamera
// fits all clouds into the control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cvb;

namespace AxCVCore3DViewerLib
{
  public class AxCVCore3DViewer : Control, ISupportInitialize
  {
    private sealed class Cloud
    {
      internal double[][] Points;
      internal Color Color;
      internal int Size;
    }

    private readonly SortedDictionary<int, Cloud> clouds = new SortedDictionary<int, Cloud>();
    private readonly double[] centre = new double[3];
    private double scale = 1;
    private const double Azimuth = Math.PI / 6, Elevation = Math.PI / 5;

    public AxCVCore3DViewer()
    {
      DoubleBuffered = true;
      BackColor = Color.Black;
    }

    public AxHost.State OcxState { get; set; }
    public void BeginInit() { }
    public void EndInit() { }

    /// <summary>
    /// Shows a copy of the cloud's points in slot <paramref name="index"/> (replacing what the slot held),
    /// in the colour 0xRRGGBB, as dots of <paramref name="pointSize"/> pixels; the other two values are kept by the
    /// control and not used by this stand-in.
    /// </summary>
    public void AddPointCloudSolid(SharedComposite cloud, uint color, int pointSize, int style2, int style3, int index)
    {
      var data = Handles.Get<PointCloudData>(cloud == null ? 0 : cloud.Handle.ToInt64());
      if (data == null)
        return;
      clouds[index] = new Cloud
      {
        Points = data.Points.ConvertAll(p => (double[])p.Clone()).ToArray(),
        Color = Color.FromArgb((int)(color >> 16) & 0xFF, (int)(color >> 8) & 0xFF, (int)color & 0xFF),
        Size = Math.Max(1, pointSize),
      };
      Invalidate();
    }

    public void RemovePointCloud(int index)
    {
      clouds.Remove(index);
      Invalidate();
    }

    /// <summary>Centres the view on the clouds' bounding box and fits it into the control.</summary>
    public void ResetCamera()
    {
      var min = new[] { double.MaxValue, double.MaxValue, double.MaxValue };
      var max = new[] { double.MinValue, double.MinValue, double.MinValue };
      foreach (var c in clouds.Values)
        foreach (var p in c.Points)
          for (int k = 0; k < 3; k++) { min[k] = Math.Min(min[k], p[k]); max[k] = Math.Max(max[k], p[k]); }
      if (min[0] > max[0])
        return;
      double extent = 0;
      for (int k = 0; k < 3; k++)
      {
        centre[k] = (min[k] + max[k]) / 2;
        extent = Math.Max(extent, max[k] - min[k]);
      }
      scale = extent > 0 ? 0.8 * Math.Min(ClientSize.Width, ClientSize.Height) / extent : 1;
      Invalidate();
    }

    /// <summary>Client position of a point: turned by the azimuth about z, tilted by the elevation, z up.</summary>
    internal PointF Project(double[] p)
    {
      double x = p[0] - centre[0], y = p[1] - centre[1], z = p[2] - centre[2];
      double u = x * Math.Cos(Azimuth) - y * Math.Sin(Azimuth);
      double depth = x * Math.Sin(Azimuth) + y * Math.Cos(Azimuth);
      double v = z * Math.Cos(Elevation) + depth * Math.Sin(Elevation);
      return new PointF((float)(ClientSize.Width / 2.0 + u * scale), (float)(ClientSize.Height / 2.0 - v * scale));
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      foreach (var c in clouds.Values)
        using (var brush = new SolidBrush(c.Color))
          foreach (var p in c.Points)
          {
            var at = Project(p);
            e.Graphics.FillRectangle(brush, at.X - c.Size / 2f, at.Y - c.Size / 2f, c.Size, c.Size);
          }
    }
  }
}
