/*
 * Checks the LUT form on a 2×2 RGB image written as the tutorial image under CVB, with pure red in
 * column 0 and grey 100 in column 1. The form is never shown; its load and slider handlers are
 * called by reflection. Slide sets a track bar's value and then calls that bar's Scroll handler to
 * rebuild the table and run it, and Rgb reads the result display's three planes at row 0.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using CSLUTOperations;
using Tests.Support;
using Xunit;

namespace Tests.CSLUTOperations
{
  public class LutOperationsTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly Form1 form = new Form1();

    public LutOperationsTests()
    {
      // Pure red at x 0, grey 100 at x 1.
      Directory.CreateDirectory(Path.Combine(dir, "Tutorial"));
      using (var bmp = new Bitmap(2, 2, PixelFormat.Format24bppRgb))
      {
        for (int y = 0; y < 2; y++)
        {
          bmp.SetPixel(0, y, Color.FromArgb(255, 0, 0));
          bmp.SetPixel(1, y, Color.FromArgb(100, 100, 100));
        }
        bmp.Save(Path.Combine(dir, "Tutorial", "ClaraRGB.bmp"), ImageFormat.Bmp);
      }
      Environment.SetEnvironmentVariable("CVB", dir);
      // The handler is called directly because the form is never shown, so Load would not be
      // raised.
      Reflect.Call(form, "Form1_Load", form, EventArgs.Empty);
    }

    public void Dispose()
    {
      Source.Grab = false;
      form.Dispose();
    }

    private AxCVimage Source => Reflect.Get<AxCVimage>(form, "axCVimage");
    private AxCVdisplay Result => Reflect.Get<AxCVdisplay>(form, "axCVdisplay2");

    private int[] Rgb(int x) => Enumerable.Range(0, 3).Select(p => (int)Pixels.At(Result.Image, x, 0, p)).ToArray();

    private void Slide(string slider, int value)
    {
      Reflect.Get<TrackBar>(form, slider).Value = value;
      Reflect.Call(form, slider + "_Scroll", form, EventArgs.Empty);
    }

    [Fact]
    public void StartShowsTheImageAndItsResultWithTheMinimumSaturation()
    {
      Assert.Equal(Source.Image, Reflect.Get<AxCVdisplay>(form, "axCVdisplay1").Image);
      // Saturation 0..255 becomes 64..255: red stays red, grey takes on the hue 0 (red).
      Assert.Equal(new[] { 255, 0, 0 }, Rgb(0));
      // Grey 100 has saturation 0, which is raised to 64. The other channels drop to 100 · (1 −
      // 64/255) ≈ 75 while the largest stays at 100.
      Assert.Equal(new[] { 100, 75, 75 }, Rgb(1));
      Assert.Matches(@"^Processing took \d+\.\d{3} ms$", Result.StatusUserText);
    }

    [Theory]
    [InlineData("slHueShift", 128, 0, new[] { 0, 255, 255 })]        // half way round: red becomes cyan
    [InlineData("slSaturationMax", 128, 0, new[] { 255, 127, 127 })] // saturation 255 becomes 128
    [InlineData("slGamma", 200, 1, new[] { 39, 39, 39 })]            // 100 → (100/255)² · 255
    public void EachSliderRebuildsItsTableAndExecutes(string slider, int value, int x, int[] rgb)
    {
      // A minimum saturation of 0 leaves grey 100 unchanged, which gives the baseline each slider
      // is checked against.
      Slide("slSaturationMin", 0);
      Assert.Equal(new[] { 100, 100, 100 }, Rgb(1));

      Slide(slider, value);
      Assert.Equal(rgb, Rgb(x));
    }

    [Fact]
    public void GreyImagesAreTreatedAsThreeEqualPlanes()
    {
      Assert.True(Source.LoadImage(TestImages.Grey(Path.Combine(dir, "grey.bmp"), 2, 2, (px, py) => 100)));
      // With the dialog dismissed, opening processes the grey image already loaded in the source.
      // It gives the same 100, 75, 75 as the grey pixel of the colour image.
      Dialogs.Dismiss(() => Reflect.Call(form, "bOpen_Click", form, EventArgs.Empty));

      Assert.Equal(new[] { 100, 75, 75 }, Rgb(1));
    }

    [Fact]
    public void GrabExecutesEveryFrameAndClosingWaitsForItsEnd()
    {
      string a = TestImages.Grey(Path.Combine(dir, "a.bmp"), 2, 2, (px, py) => 100);
      string b = TestImages.Grey(Path.Combine(dir, "b.bmp"), 2, 2, (px, py) => 200);
      Assert.True(Source.LoadImage(TestImages.Emu(Path.Combine(dir, "frames.emu"), a, b)));
      Dialogs.Dismiss(() => Reflect.Call(form, "bOpen_Click", form, EventArgs.Empty));
      var grab = Reflect.Get<CheckBox>(form, "cbGrab");
      Assert.True(grab.Enabled);
      var seen = new System.Collections.Generic.HashSet<int>();
      // Records the red value of column 1 after each frame: 100 from the first frame, 200 from the
      // second.
      Source.ImageSnaped += (s, e) => seen.Add(Rgb(1)[0]);

      grab.Checked = true;
      Assert.True(TestImages.PumpUntil(() => seen.SetEquals(new[] { 100, 200 })));
      var closing = new CancelEventArgs();
      // While grabbing, a close shows one message and is cancelled.
      Assert.Single(Dialogs.Dismiss(() => Reflect.Call(form, "Form1_Closing", form, closing)));
      Assert.True(closing.Cancel);

      // Once grabbing is off, a close is no longer cancelled.
      grab.Checked = false;
      closing = new CancelEventArgs();
      Reflect.Call(form, "Form1_Closing", form, closing);
      Assert.False(closing.Cancel);
    }
  }
}
