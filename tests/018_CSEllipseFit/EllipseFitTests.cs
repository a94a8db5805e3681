/*
 * Drives the ellipse-fit form on generated 800 x 600 grey images. Each test writes a bitmap,
 * copies it to where the form looks for its default image under the folder named by the CVB
 * variable, and runs the form's load handler, which fits the ellipse of that image. The test then
 * changes combo boxes, numeric fields or check boxes and reads the results back from the form's
 * text boxes, status label and display overlays. The form is built with each test class instance
 * and disposed after the test.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using CSEllipseFit;
using Tests.Support;
using Xunit;

namespace Tests.CSEllipseFit
{
  public class EllipseFitTests : IDisposable
  {
    /// <summary>
    /// Holds this test's generated images and the tutorial folder tree that Start builds for the
    /// form.
    /// </summary>
    private readonly string dir = TestImages.NewFolder();
    private readonly MainForm form = new MainForm();

    public void Dispose() => form.Dispose();

    // An 800 x 600 image (the form's default centre and radius fit it) with an ellipse of semi-axes a and b
    // turned by the angle (degrees) about (cx, cy), grey value inside and outside.
    private string Ellipse(string name, double cx, double cy, double a, double b, double angle, byte inside = 40, byte outside = 220)
    {
      // Degrees to radians for Math.Cos and Math.Sin; for example, 30 degrees becomes about
      // 0.5236.
      double r = angle * Math.PI / 180;
      return TestImages.Grey(Path.Combine(dir, name), 800, 600, (x, y) =>
      {
        // Rotates the offset from the centre into the ellipse's own axes, u along a and v along b,
        // so the test (u/a)² + (v/b)² ≤ 1 decides inside. Example: centre (400, 290), a 200, angle
        // 0, pixel (600, 290) gives u 200 and v 0, a sum of exactly 1, so the pixel is inside.
        double u = (x - cx) * Math.Cos(r) + (y - cy) * Math.Sin(r), v = -(x - cx) * Math.Sin(r) + (y - cy) * Math.Cos(r);
        return u * u / (a * a) + v * v / (b * b) <= 1 ? inside : outside;
      });
    }

    /// <summary>
    /// Places the image as Tutorial/Foundation/Images/Ellipse/ellipse.bmp under dir, so the load
    /// handler finds it through CVB; the variable must be set before that handler runs.
    /// </summary>
    private void Start(string defaultImage)
    {
      string folder = Path.Combine(dir, "Tutorial", "Foundation", "Images", "Ellipse");
      Directory.CreateDirectory(folder);
      File.Copy(defaultImage, Path.Combine(folder, "ellipse.bmp"));
      // The trailing separator lets a relative path appended directly to CVB land inside dir.
      Environment.SetEnvironmentVariable("CVB", dir + Path.DirectorySeparatorChar);
      Reflect.Call(form, "MainForm_Load", form, EventArgs.Empty);
    }

    /// <summary>
    /// The rotation box ends in a degree sign, so it is trimmed before parsing.
    /// </summary>
    private double Result(string box) => double.Parse(Reflect.Get<TextBox>(form, box).Text.TrimEnd('°'));
    private string Status => Reflect.Get<ToolStripStatusLabel>(form, "toolStripStatusLabel").Text;
    private AxCVdisplay Display => Reflect.Get<AxCVdisplay>(form, "_display");
    private AxCVimage Source => Reflect.Get<AxCVimage>(form, "_image");

    private void Choose(string combo, string item) => Reflect.Get<ComboBox>(form, combo).SelectedItem = item;
    private void Fit() => Reflect.Call(form, "btnFitConicSection_Click", form, EventArgs.Empty);

    [Fact]
    public void StartFitsTheEllipseOfTheDefaultImage()
    {
      Start(Ellipse("e.bmp", 400, 290, 200, 120, 30));

      // A precision of 0 compares after rounding to whole pixels.
      Assert.Equal(400, Result("tbEllipseCenterX"), 0);
      Assert.Equal(290, Result("tbEllipseCenterY"), 0);
      Assert.InRange(Result("tbMajorAxis"), 199, 201.5);
      Assert.InRange(Result("tbMinorAxis"), 119, 121.5);
      // 200 / 120 gives about 1.667, inside this range.
      Assert.InRange(Result("tbOvality"), 1.64, 1.69);
      Assert.InRange(Result("tbRot"), 29, 31);
      // The range brackets 320, twice the mean of the semi-axes 200 and 120.
      Assert.InRange(Result("tbDiameter"), 318, 323);
    }

    [Theory]
    [InlineData("Threshold", "Positive")]
    [InlineData("Contrast", "Positive")]
    [InlineData("Best Edge", "Positive")]
    [InlineData("Threshold", "Negative")]
    [InlineData("Contrast", "Negative")]
    [InlineData("Best Edge", "Negative")]
    public void EveryEdgeMethodFitsTheCircleWhoseEdgeHasTheChosenPolarity(string method, string polarity)
    {
      // Searched from the centre outwards: a dark disc gives a positive edge, a bright one a negative edge.
      bool dark = polarity == "Positive";
      // Swaps the inside and outside greys so that the disc's edge has the chosen polarity.
      Start(Ellipse("c.bmp", 390, 300, 170, 170, 0, dark ? (byte)40 : (byte)220, dark ? (byte)220 : (byte)40));
      Choose("cbCircleEllipse", "Circle");
      Choose("cbEdgeMethod", method);
      Choose("cbEdgePolarity", polarity);
      Fit();

      Assert.Equal(390, Result("tbEllipseCenterX"), 0);
      Assert.Equal(300, Result("tbEllipseCenterY"), 0);
      // Brackets 340, twice the radius 170.
      Assert.InRange(Result("tbDiameter"), 338, 343);
      // The red circle is drawn through the centre and a point one radius to its right.
      double cx = 0, cy = 0, ex = 0, ey = 0;
      // The counter minus one is taken as the index of the circle overlay added last.
      int circle = Reflect.Get<int>(form, "_ovlID") - 1;
      Assert.True(Display.GetOverlayObjectPosition(circle, 0, ref cx, ref cy));
      Assert.True(Display.GetOverlayObjectPosition(circle, 1, ref ex, ref ey));
      // The x distance from point 0 to point 1 is the radius, 170 here.
      Assert.InRange(ex - cx, 169, 171.5);
    }

    [Fact]
    public void AnEdgeOfTheOtherPolarityIsNotFound()
    {
      // Default greys: a dark disc, so only a positive edge exists and the negative search finds
      // none.
      Start(Ellipse("c.bmp", 400, 290, 170, 170, 0));
      Choose("cbEdgeMethod", "Best Edge");
      Choose("cbEdgePolarity", "Negative");
      Fit();

      Assert.Equal("Not enough edge points!", Status);
      Assert.False(Reflect.Get<NumericUpDown>(form, "nudEdgeThresh").Enabled);
    }

    [Fact]
    public void ChangingARectangleParameterRefits()
    {
      Start(Ellipse("e.bmp", 400, 290, 200, 120, 30));
      var length = Reflect.Get<NumericUpDown>(form, "nudRectLength");

      // Rectangles from radius 203 to 212 miss every edge of the ellipse.
      length.Value = 10;
      Assert.Equal("Not enough edge points!", Status);
      // A length of 136 reaches the ellipse's edges again, so the fit succeeds and the status is
      // cleared.
      length.Value = 136;
      Assert.Equal("", Status);
      Assert.Equal(400, Result("tbEllipseCenterX"), 0);
    }

    [Fact]
    public void TheThresholdViewShowsWhereTheImageReachesTheThreshold()
    {
      // Background 150: at the start threshold the view shows 0 there, at 100 it shows 255, while
      // the interior (40) stays 0.
      Start(Ellipse("e.bmp", 400, 290, 200, 120, 30, 40, 150));
      var view = Reflect.Get<CheckBox>(form, "cbEdgeThresh");
      var threshold = Reflect.Get<NumericUpDown>(form, "nudEdgeThresh");

      view.Checked = true;
      Assert.NotEqual(Source.Image, Display.Image);
      Assert.Equal(0, Pixels.At(Display.Image, 10, 10));
      threshold.Value = 100;
      Assert.Equal(255, Pixels.At(Display.Image, 10, 10));
      Assert.Equal(0, Pixels.At(Display.Image, 400, 290));
      view.Checked = false;
      Assert.Equal(Source.Image, Display.Image);
    }

    [Fact]
    public void OpeningAColourImageTurnsItGrey()
    {
      string colour = Path.Combine(dir, "colour.bmp");
      using (var bmp = new System.Drawing.Bitmap(800, 600))
      {
        using (var g = System.Drawing.Graphics.FromImage(bmp))
          g.Clear(System.Drawing.Color.FromArgb(200, 100, 50));
        bmp.Save(colour, System.Drawing.Imaging.ImageFormat.Bmp);
      }
      Start(colour);
      // Three planes before opening.
      Assert.Equal(3, Cvb.Image.ImageDimension(Source.Image));

      // The file dialog is closed unanswered; the image shown is converted all the same.
      Dialogs.Dismiss(() => Reflect.Call(form, "btnOpen_Click", form, EventArgs.Empty));

      // The weighted sum 59.8 + 58.7 + 5.7 = 124.2 rounds to 124.
      Assert.Equal(1, Cvb.Image.ImageDimension(Source.Image));
      Assert.Equal(Math.Round(0.299 * 200 + 0.587 * 100 + 0.114 * 50), Pixels.At(Source.Image, 5, 5));
    }

    [Fact]
    public void GrabRefitsEveryFrame()
    {
      Start(Ellipse("e.bmp", 400, 290, 200, 120, 30));
      // Two frames whose centres differ in x, 400 and 410, so the handler can tell them apart.
      Assert.True(Source.LoadImage(TestImages.Emu(Path.Combine(dir, "live.emu"),
        Ellipse("f1.bmp", 400, 290, 200, 120, 30), Ellipse("f2.bmp", 410, 280, 200, 120, 30))));
      var grab = Reflect.Get<CheckBox>(form, "checkBoxGrab");
      Assert.True(grab.Enabled);
      var centres = new System.Collections.Generic.HashSet<string>();
      // Records the rounded centre X after each snap; two distinct entries mean both frames were
      // fitted.
      Source.ImageSnaped += (s, e) => centres.Add(Math.Round(Result("tbEllipseCenterX")).ToString());

      grab.Checked = true;
      Assert.True(TestImages.PumpUntil(() => centres.Count == 2));
      grab.Checked = false;
      Assert.Contains("410", centres);
    }
  }
}
