/*
 * Drives the pose estimation program's Form1 through its handlers on synthetic chip scenes. The
 * constructor writes three scenes and a classifier file into a Tutorial/Polimago/Images/Chips tree
 * under a fresh folder, then points CVB at that folder; StartOn runs the load handler and shows
 * one scene. The tests then read the form's labels, overlay list and preview display, and call
 * PolimagoSearchManager directly to turn affine matrices into spatial rotation angles.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using CSPoseEstimation;
using Tests.Support;
using Xunit;

namespace Tests.CSPoseEstimation
{
  public class PoseEstimationTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly string chips;
    private readonly Form1 form = new Form1();

    // Chip poses: upright, turned by 30 degrees, tilted about the x axis so that its height looks 0.7 times as high.
    private static readonly double[] Upright = { 1, 0, 0, 1 };
    /// <summary>
    /// cos 30° ≈ 0.866025 and sin 30° = 0.5.
    /// </summary>
    private static readonly double[] Turned = { 0.866025, -0.5, 0.5, 0.866025 };
    private static readonly double[] Tilted = { 1, 0, 0, 0.7 };

    public PoseEstimationTests()
    {
      chips = Path.Combine(dir, "Tutorial", "Polimago", "Images", "Chips");
      Directory.CreateDirectory(chips);
      Scene("samples.bmp", 240, 80, Tuple.Create(40, 40, Upright), Tuple.Create(120, 40, Turned), Tuple.Create(200, 40, Tilted));
      // One window line and three sample lines naming samples.bmp with each chip's centre; the
      // turned and tilted samples also carry their matrices.
      File.WriteAllText(Path.Combine(chips, "classifier-4-8-6000-affine.psc"), "window -28 -28 28 28\n" +
        "sample chip samples.bmp 40 40\nsample chip samples.bmp 120 40 0.866025 -0.5 0.5 0.866025\nsample chip samples.bmp 200 40 1 0 0 0.7\n");
      Scene("f1.bmp", 320, 240, Tuple.Create(70, 60, Turned), Tuple.Create(210, 70, Upright), Tuple.Create(120, 170, Tilted));
      Scene("f2.bmp", 320, 240, Tuple.Create(100, 80, Upright), Tuple.Create(240, 160, Turned));
      // The folder is given with a trailing separator.
      Environment.SetEnvironmentVariable("CVB", dir + Path.DirectorySeparatorChar);
    }

    // The form does not dispose its file watcher, whose reader would hold a pool thread for the rest of the run.
    public void Dispose()
    {
      Reflect.Get<System.IO.FileSystemWatcher>(form, "fileSystemWatcher1").Dispose();
      form.Dispose();
    }

    /// <summary>Bright 40x24 chips with a dark corner mark on grey, each centred at (x, y) and posed by its matrix.</summary>
    private string Scene(string name, int width, int height, params Tuple<int, int, double[]>[] items)
    {
      // Each pixel is mapped back through the inverse of a chip's matrix; the first chip whose
      // 40x24 box holds it sets its value, and grey 90 fills the rest.
      return TestImages.Grey(Path.Combine(chips, name), width, height, (x, y) =>
      {
        foreach (var c in items)
        {
          double[] a = c.Item3;
          // For Tilted, det = 0.7, so dy = -8 gives v ≈ -11.4, still inside ±12: the chip covers
          // only about ±8.4 rows.
          double det = a[0] * a[3] - a[1] * a[2], dx = x - c.Item1, dy = y - c.Item2;
          double u = (a[3] * dx - a[1] * dy) / det, v = (-a[2] * dx + a[0] * dy) / det;
          if (Math.Abs(u) <= 20 && Math.Abs(v) <= 12)
            return u >= 6 && v <= 0 ? (byte)60 : (byte)210;
        }
        return (byte)90;
      });
    }

    private AxCVimage Source => Reflect.Get<AxCVimage>(form, "axCVimage1");
    private AxCVdisplay Display => Reflect.Get<AxCVdisplay>(form, "axCVdisplay1");
    private string Text(string label) => Reflect.Get<Label>(form, label).Text;

    /// <summary>Starts the program (the sample video is not there, its message is closed) and shows an image.</summary>
    private void StartOn(string image)
    {
      // The sample video is absent, so the load handler shows one message, which is closed here.
      Dialogs.Dismiss(() => Reflect.Call(form, "Form1_Load", form, EventArgs.Empty));
      Assert.True(Source.LoadImage(Path.Combine(chips, image)));
      Display.Image = Source.Image;
    }

    [Fact]
    public void StartOpensTheClassifierAndSaysWhenTheVideoIsMissing()
    {
      var shown = Dialogs.Dismiss(() => Reflect.Call(form, "Form1_Load", form, EventArgs.Empty));

      // Dismiss reports each window as its caption, "|" and its controls' text.
      Assert.StartsWith("Loading File Error|", Assert.Single(shown));
      Assert.EndsWith("classifier-4-8-6000-affine.psc", Text("label_PathClassifier"));
      Assert.Equal("No classification result", Text("label_ClassificationStatus"));
    }

    [Fact]
    public void SearchFindsEveryChipAndDrawsItsOutlines()
    {
      StartOn("f1.bmp");
      Reflect.Call(form, "button_ManualSearch_Click", form, EventArgs.Empty);

      // f1.bmp holds three chips.
      Assert.Equal("3", Text("label_NumObjects"));
      Assert.Equal("Classification successfull", Text("label_ClassificationStatus"));
      // Per chip: its outline, the two tilted copies and the four lines joining them, one line each.
      Assert.Equal(3 * 16, Reflect.Get<IList>(Display, "overlays").Count);
    }

    [Theory]
    [InlineData(120, 170, "120.0", "0.0", "0.8", "-45.6", "0.0")]
    [InlineData(70, 60, "70.0", "30.0", "1.0", "0.0", "0.0")]
    public void ClickingAChipShowsItsPoseAndCutsItOut(int x, int y, string posX, string angle, string scale, string alpha, string beta)
    {
      StartOn("f1.bmp");
      // The click has to arrive in the display's client coordinates, so the image point is
      // converted first.
      var at = (PointF)Reflect.Call(Display, "ToClient", (double)x, (double)y);
      Reflect.Call(form, "transparentPanel1_MouseUp", form, new MouseEventArgs(MouseButtons.Left, 1, (int)at.X, (int)at.Y, 0));

      // The tilted chip gives alpha -45.6, and arccos 0.7 ≈ 45.6°, just as a22 = 0.5 gives 60 in
      // the rows below.
      Assert.Equal(new[] { posX, angle, scale, alpha, beta }, new[] { "label_posX", "label_Orientation", "label_Scale", "label_PoseAlpha", "label_PoseBeta" }.Select(Text));
      var preview = Reflect.Get<AxCVdisplay>(form, "axCVdisplay2").Image;
      // 56 is the width of the classifier's window, -28..28.
      Assert.Equal(56, Cvb.Image.ImageWidth(new Cvb.Image.IMG(preview)));
    }

    [Fact]
    public void GrabSearchesEveryFrame()
    {
      File.WriteAllText(Path.Combine(chips, "chips.emu"), File.ReadAllText(TestImages.Emu(Path.Combine(chips, "x.emu"), "f1.bmp", "f2.bmp")));
      StartOn("chips.emu");
      var grab = Reflect.Get<CheckBox>(form, "checkBox_Grab");
      // Setting Checked to the value it already has raises no change, so it is cleared first to
      // make sure switching it on starts the grab.
      grab.Checked = false;
      grab.Checked = true;

      Assert.True(Source.Grab);
      // f1 and f2 hold three and two chips, so both counts show that each frame was searched.
      Assert.True(TestImages.PumpUntil(() => Text("label_NumObjects") == "2"));
      Assert.True(TestImages.PumpUntil(() => Text("label_NumObjects") == "3"));
    }

    [Fact]
    public void VisualisationHeightIsShown()
    {
      Reflect.Get<TrackBar>(form, "trackBar_VizHeight").Value = 80;
      // Setting Value raises no Scroll event, so the handler is called directly.
      Reflect.Call(form, "trackBar_VizHeight_Scroll", form, EventArgs.Empty);
      Assert.Equal("80", Text("label_VizHeight"));
    }

    [Theory]
    [InlineData(1, 0, 0, 1, 0, 0, 0)]
    [InlineData(1, 0, 0, 0.5, -60, 0, 0)]
    [InlineData(0.5, 0, 0, 1, 0, 60, 0)]
    [InlineData(0, -2, 2, 0, 0, 0, 90)]
    public void AffinePoseLiftsToASpatialRotation(double a11, double a12, double a21, double a22, double alpha, double beta, double gamma)
    {
      // The last row is a 90° turn scaled by 2, so only gamma is non-zero.
      var m = new Cvb.Image.TMatrix { A11 = a11, A12 = a12, A21 = a21, A22 = a22 };
      TMatrix3X3 r1 = new TMatrix3X3(), r2 = new TMatrix3X3();
      double s, a, b, g;
      var manager = PolimagoSearchManager.getInstance();
      manager.extendToSpatialRotation(ref m, ref r1, ref r2, out s);
      manager.extractAngles(ref r1, out a, out b, out g);

      // Adding 0.0 turns a rounded -0 into +0, so it compares equal to an expected 0.
      Assert.Equal(new[] { alpha, beta, gamma }, new[] { a, b, g }.Select(v => Math.Round(v, 6) + 0.0));
      // The second solution is the mirror tilt.
      manager.extractAngles(ref r2, out a, out b, out g);
      Assert.Equal(new[] { -alpha, -beta, gamma }, new[] { a, b, g }.Select(v => Math.Round(v, 6) + 0.0));
    }
  }
}
