/*
 * Tests for the auto-calibration MainForm on synthetic dot grids. A grid image is opened through
 * an answered file dialog. Recalculating (via the button, an area drag or a menu change) finds the
 * dots and gives each an ideal position in the parallel lists plOriginal_ and plTransformed_.
 * Calculate then fits a polynomial transformation, after which the coefficients can be shown,
 * copied and saved, and the warped image can be shown. Buttons enable in that order: recalculate
 * after opening, calculate after a successful recalculation, and the show buttons after a
 * successful calculation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using CSAutoCalibration;
using Tests.Support;
using Xunit;

namespace Tests.CSAutoCalibration
{
  public class AutoCalibrationTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly MainForm form = new MainForm();

    public void Dispose() => form.Dispose();

    // A 9 x 7 grid of dots 30 pixels apart about (160, 120), pushed outwards (barrel distortion); the dot
    // at grid (bigI, bigJ) from the centre is larger.
    private string Grid(string name, bool darkDots = true, int bigI = 99, int bigJ = 99)
    {
      var dots = new List<double[]>();
      for (int j = -3; j <= 3; j++)
        for (int i = -4; i <= 4; i++)
        {
          // Each offset from the centre is scaled by d = 1 + 2e-6 r². The corner dot (4, 3) has x
          // = 120 and y = 90, so r² = 22500 and d = 1.045, placing it at about (285.4, 214.1).
          double x = i * 30, y = j * 30, d = 1 + 2e-6 * (x * x + y * y);
          // The marker dot has radius 8, the rest radius 5; the default 99 matches no dot, so the
          // grid is uniform.
          dots.Add(new[] { 160 + x * d, 120 + y * d, i == bigI && j == bigJ ? 8 : 5 });
        }
      return TestImages.Grey(Path.Combine(dir, name), 320, 240, (x, y) =>
      {
        foreach (var c in dots)
          if ((x - c[0]) * (x - c[0]) + (y - c[1]) * (y - c[1]) <= c[2] * c[2])
            return darkDots ? (byte)30 : (byte)230;
        // Dots are 30 on a 230 ground, or the reverse when darkDots is false.
        return darkDots ? (byte)230 : (byte)30;
      });
    }

    private string Status => Reflect.Get<ToolStripStatusLabel>(form, "toolStripStatusLabel").Text;
    private bool Enabled(string button) => Reflect.Get<Button>(form, button).Enabled;
    private AxCVdisplay Display => Reflect.Get<AxCVdisplay>(form, "axCVdisplay");
    private void Click(string handler) => Reflect.Call(form, handler, form, EventArgs.Empty);
    private void Menu(string item) => Reflect.Get<ToolStripMenuItem>(form, item).PerformClick();

    private void Open(string image) => FileDialogs.Answer(image, () => Click("openToolStripMenuItem_Click"));

    // The ideal position given to the dot nearest the image position (x, y).
    private double[] IdealAt(double x, double y)
    {
      var original = Reflect.Get<Cvb.SharedPixelList>(form, "plOriginal_");
      var ideal = Reflect.Get<Cvb.SharedPixelList>(form, "plTransformed_");
      double[] p = null, q = null, best = null;
      double nearest = double.MaxValue;
      // The two lists are read in step, so entry i of plTransformed_ is the ideal position of
      // entry i of plOriginal_.
      for (int i = 0; i < Cvb.Image.PixelListCount(original); i++)
      {
        Cvb.Image.ListPixelEx(original, i, ref p);
        Cvb.Image.ListPixelEx(ideal, i, ref q);
        double d = Math.Abs(p[0] - x) + Math.Abs(p[1] - y);
        // The nearest dot is found by L1 distance; its ideal point is cloned so later calls
        // writing into q cannot change it.
        if (d < nearest) { nearest = d; best = (double[])q.Clone(); }
      }
      return best;
    }

    [Fact]
    public void OpeningAnImageShowsItAndRecalculateFindsTheDotGrid()
    {
      Assert.False(Enabled("btnRecalc"));
      Open(Grid("grid.bmp"));
      Assert.NotEqual(0, Display.Image);
      Assert.True(Enabled("btnRecalc"));
      Assert.False(Enabled("btnCalculate"));

      Click("btnRecalc_Click");

      Assert.StartsWith("Calibration pattern with 63 dots calculated.", Status);
      Assert.True(Enabled("btnCalculate"));
      Assert.Equal(new double[] { 0, 0 }, IdealAt(160, 120));
      // Dot (1, -2) sits at about (190.3, 59.5) after distortion; grid steps become 100 in ideal
      // units, giving (100, -200).
      Assert.Equal(new double[] { 100, -200 }, IdealAt(190, 59));
    }

    [Fact]
    public void DraggingAnAreaRecalculatesWithTheDotsInside()
    {
      Open(Grid("grid.bmp"));
      Display.SetSelectedArea(85, 75, 85, 165, 235, 75);
      // The drag handler recalculates with only the dots inside the selected area.
      Click("axCVdisplay_AreaDraged");

      // Inside x 85..235 and y 75..165 are columns i = -2..2 (i = ±3 lies near 68.5 and 251.5) and
      // rows j = -1..1 (j = ±2 lies near 59.6 and 180.4): 5 * 3 = 15 dots.
      Assert.StartsWith("Calibration pattern with 15 dots calculated.", Status);
    }

    [Fact]
    public void ThePatternContrastAndStyleMenusActAsRadioGroupsAndRecalculate()
    {
      Open(Grid("grid.bmp", darkDots: false, bigI: 2, bigJ: 1));
      Click("btnRecalc_Click");
      // White dots are not found under the default black-on-white setting, and Calculate stays
      // disabled.
      Assert.StartsWith("Calculation failed with error code", Status);
      Assert.False(Enabled("btnCalculate"));

      Menu("whiteOnBlackToolStripMenuItem");
      Assert.False(Reflect.Get<ToolStripMenuItem>(form, "blackOnWhiteToolStripMenuItem").Checked);
      Assert.StartsWith("Calibration pattern with 63 dots calculated.", Status);
      // Dot (2, 1) lies at about (220.5, 150.3), so its ideal point is (200, 100), counted from
      // the centre dot.
      Assert.Equal(new double[] { 200, 100 }, IdealAt(220, 150));

      // The asymmetric pattern counts from its marker, the largest dot.
      Menu("asymmetricToolStripMenuItem");
      Assert.False(Reflect.Get<ToolStripMenuItem>(form, "uniformToolStripMenuItem").Checked);
      Assert.Equal(new double[] { 0, 0 }, IdealAt(220, 150));
      // The marker at grid (2, 1) becomes the origin, so the centre dot moves to (-200, -100).
      Assert.Equal(new double[] { -200, -100 }, IdealAt(160, 120));
    }

    [Fact]
    public void TheAsymmetricMarkerMayBeInTheLastRowAndColumn()
    {
      Open(Grid("grid.bmp", bigI: 4, bigJ: 3));
      Menu("asymmetricToolStripMenuItem");

      Assert.StartsWith("Calibration pattern with 63 dots calculated.", Status);
      // With the marker at the last column and row, every other dot gets negative ideal
      // coordinates, down to the centre at (-400, -300).
      Assert.Equal(new double[] { -400, -300 }, IdealAt(160, 120));
    }

    [Fact]
    public void CalculateFitsThePolynomialsAndReportsProgressAndQuality()
    {
      Open(Grid("grid.bmp"));
      Click("btnRecalc_Click");
      Click("btnCalculate_Click");

      var q = System.Text.RegularExpressions.Regex.Match(Status, @"^Non linear calibration calculated successfully, q = (\d+\.\d{8})$");
      Assert.True(q.Success, Status);
      // q is parsed with the invariant culture because the status prints it with a dot and eight
      // decimals.
      Assert.InRange(double.Parse(q.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), 0, 1);
      var progress = Reflect.Get<ToolStripProgressBar>(form, "toolStripProgressBar");
      Assert.Equal(progress.Maximum, progress.Value);
      Assert.False(progress.Visible);
      Assert.True(Enabled("btnShowCoefficients") && Enabled("btnShowTransformation"));
      Assert.True(Reflect.Get<ToolStripMenuItem>(form, "saveCalibrationToolStripMenuItem").Enabled);
    }

    [Fact]
    public void TooFewDotsForTheOrderFailTheCalculation()
    {
      Open(Grid("grid.bmp"));
      Display.SetSelectedArea(100, 60, 100, 180, 220, 60);
      // The area 100..220 x 60..180 holds only columns -1..1 and rows -1..1: nine dots.
      Click("axCVdisplay_AreaDraged");
      // A full two-dimensional polynomial of order 5 has 21 terms, more than the nine dots.
      Reflect.Get<NumericUpDown>(form, "nudPolynomOrder").Value = 5;
      Click("btnCalculate_Click");

      Assert.StartsWith("Calculation failed with error code", Status);
      Assert.False(Enabled("btnShowCoefficients"));
    }

    [Fact]
    public void CoefficientsAreShownCopiedAndSaved()
    {
      Open(Grid("grid.bmp"));
      Click("btnRecalc_Click");
      Click("btnCalculate_Click");

      var shown = Dialogs.Dismiss(() => Click("btnShowCoefficients_Click"));
      Assert.Single(shown);
      // The single message shown starts with this text.
      Assert.StartsWith("Transformation definition|", shown[0]);

      Click("btnCoefficientsToClipboard_Click");
      string copied = Clipboard.GetText();
      Assert.StartsWith("Transformation polynom order: 3" + Environment.NewLine + "Coefficients per polynom: 10", copied);
      Assert.Equal(10, copied.Split(new[] { Environment.NewLine }, StringSplitOptions.None)[3].Split(';').Length);

      string file = Path.Combine(dir, "cal.nlt");
      FileDialogs.Answer(file, () => Click("saveCalibrationToolStripMenuItem_Click"));
      Assert.Equal("Saved non linear transformation to file '" + file + "'", Status);
      Assert.Contains("Order=3", File.ReadAllLines(file));
    }

    [Fact]
    public void ShowTransformationShowsTheImageWarpedOntoTheIdealGrid()
    {
      Open(Grid("grid.bmp"));
      Click("btnRecalc_Click");
      Click("btnCalculate_Click");
      long shown = 0;
      using (var timer = new Timer { Interval = 50 })
      {
        timer.Tick += (s, e) =>
        {
          // OpenForms is copied to a list first because closing a form changes the collection
          // being walked.
          foreach (Form f in new List<Form>(System.Linq.Enumerable.OfType<Form>(Application.OpenForms)))
            if (f is DisplayForm && f.Visible)
            {
              var display = Reflect.Get<AxCVdisplay>(f, "axCVdisplay");
              shown = display.Image;
              // The image is shared before the form closes so its handle stays valid for the
              // checks; it is released at the end.
              Cvb.Image.ShareImage(display.Image);
              f.Close();
            }
        };
        timer.Start();
        // The timer keeps ticking while the handler runs, so it can close the display form the
        // handler shows.
        Click("btnShowTransformation_Click");
      }

      // Ideal positions from -400 to 400 and -300 to 300: dot (i, j) sits at (400 + 100 i, 300 + 100 j).
      Assert.Equal(801, Cvb.Image.ImageWidth(shown));
      Assert.Equal(601, Cvb.Image.ImageHeight(shown));
      // (800, 600) is corner dot (4, 3) and (100, 500) is dot (-3, 2), both dark; (50, 550) falls
      // between dots on the bright ground.
      Assert.Equal(30, Pixels.At(shown, 400 + 400, 300 + 300));
      Assert.Equal(30, Pixels.At(shown, 400 - 300, 300 + 200));
      Assert.Equal(230, Pixels.At(shown, 400 - 350, 300 + 250));
      Cvb.Image.ReleaseObj(new Cvb.Image.OBJ(shown));
    }

    [Fact]
    public void AFailedRecalculationLeavesNoTransformationToShow()
    {
      Open(Grid("grid.bmp"));
      Click("btnRecalc_Click");
      Click("btnCalculate_Click");
      Assert.True(Enabled("btnShowTransformation"));

      // The transformation stays, but the dots its output area is taken from are gone.
      Menu("whiteOnBlackToolStripMenuItem");
      // Switching to white-on-black finds no dark dots, so the recalculation fails.
      Assert.StartsWith("Calculation failed with error code", Status);
      Assert.True(Enabled("btnShowCoefficients"));
      Assert.False(Enabled("btnShowTransformation"));
    }
  }
}
