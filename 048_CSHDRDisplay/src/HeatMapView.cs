/*
 * Lets the user pick the grey value range of the heat map and shows its colour scale. Both
 * spinners accept 0 to 65535. GenerateHeatMapView writes the range into the spinners and then
 * draws one colour per bitmap column with PseudoColor.HotColdColorMap. When the user edits Min or
 * Max, MinMax_ValueChanged redraws the scale and then raises MinMaxChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CSHDRDisplay.Processing;

namespace CSHDRDisplay
{
  /// <summary>Lets the user choose the grey value range of the heat map and shows its colour scale.</summary>
  public class HeatMapView : Form
  {
    private NumericUpDown nudMin;
    private NumericUpDown nudMax;
    private PictureBox picScale;
    /// <summary>
    /// Stays true while GenerateHeatMapView writes the spinners, so their ValueChanged events do
    /// not redraw again or raise MinMaxChanged for changes the code made itself.
    /// </summary>
    private bool _bUpdating = false;

    /// <summary>Raised when the user changes Min or Max.</summary>
    public event EventHandler MinMaxChanged;

    public HeatMapView()
    {
      nudMin = new NumericUpDown { Maximum = 65535, Location = new Point(50, 10), Width = 80 };
      nudMax = new NumericUpDown { Maximum = 65535, Location = new Point(190, 10), Width = 80 };
      picScale = new PictureBox { Location = new Point(10, 45), Size = new Size(260, 24), BorderStyle = BorderStyle.FixedSingle };
      nudMin.ValueChanged += new EventHandler(MinMax_ValueChanged);
      nudMax.ValueChanged += new EventHandler(MinMax_ValueChanged);
      Controls.Add(new Label { Text = "Min", Location = new Point(10, 12), AutoSize = true });
      Controls.Add(new Label { Text = "Max", Location = new Point(150, 12), AutoSize = true });
      Controls.Add(nudMin);
      Controls.Add(nudMax);
      Controls.Add(picScale);
      ClientSize = new Size(280, 80);
      FormBorderStyle = FormBorderStyle.FixedToolWindow;
      Text = "Heat Map";
    }

    public int Min { get { return (int)nudMin.Value; } }

    public int Max { get { return (int)nudMax.Value; } }

    /// <summary>Sets the range and draws its colour scale, from Min on the left to Max on the right.</summary>
    public void GenerateHeatMapView(int min, int max)
    {
      _bUpdating = true;
      // NumericUpDown throws if a value lies outside 0..65535, so callers must pass values in that
      // range.
      nudMin.Value = min;
      nudMax.Value = max;
      _bUpdating = false;

      Bitmap scale = new Bitmap(picScale.ClientSize.Width, picScale.ClientSize.Height);
      for (int x = 0; x < scale.Width; x++)
      {
        // Column x maps linearly from min to max, and the double division keeps fractions: with
        // min 0, max 1000 and a width of 5, column 2 gets 500.
        PseudoColor color = PseudoColor.HotColdColorMap(min + (max - min) * x / (double)(scale.Width - 1), min, max);
        // Color.FromArgb accepts only 0 to 255, so each channel must lie between 0 and 1 before it
        // is scaled by 255.
        Color c = Color.FromArgb((int)Math.Round(color.Red * 255), (int)Math.Round(color.Green * 255), (int)Math.Round(color.Blue * 255));
        for (int y = 0; y < scale.Height; y++)
          scale.SetPixel(x, y, c);
      }
      // Disposes the previous scale bitmap, since nothing else releases it once it is replaced.
      if (picScale.Image != null)
        picScale.Image.Dispose();
      picScale.Image = scale;
    }

    private void MinMax_ValueChanged(object sender, EventArgs e)
    {
      // Ignores the events that GenerateHeatMapView itself causes.
      if (_bUpdating)
        return;
      GenerateHeatMapView(Min, Max);
      if (MinMaxChanged != null)
        MinMaxChanged(this, EventArgs.Empty);
    }
  }
}
