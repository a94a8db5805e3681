/*
 * Drives the Morphology form by reflection on a generated 24 x 16 grey scene. The constructor
 * writes the scene as the default image under the folder that the CVB variable names, then runs
 * the form's load handler. Tests set radio buttons, combo boxes and track bars, call the click
 * handlers and read single pixels of the result display. The scene's blocks, gap and dot are
 * placed so that each operator and mask shape can be told apart at a few pixels.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using CSMorphology;
using Tests.Support;
using Xunit;

namespace Tests.CSMorphology
{
  public class MorphologyTests : IDisposable
  {
    /// <summary>
    /// Each test gets its own folder, because xUnit creates a new instance for every test.
    /// </summary>
    private readonly string dir = TestImages.NewFolder();
    private readonly Form1 form = new Form1();

    // Bright on dark: block A (x 2..7, y 3..6), block B (x 13..20, y 3..8) with a dark pixel at
    // (16, 5), a dot at (9, 12).
    private static byte Scene(int x, int y)
    {
      bool a = x >= 2 && x <= 7 && y >= 3 && y <= 6;
      // Block B has a hole: (16, 5) lies inside its bounds but stays dark.
      bool b = x >= 13 && x <= 20 && y >= 3 && y <= 8 && !(x == 16 && y == 5);
      return a || b || x == 9 && y == 12 ? (byte)255 : (byte)0;
    }

    public MorphologyTests()
    {
      string images = Path.Combine(dir, "Tutorial", "Foundation", "Images", "Morphology");
      Directory.CreateDirectory(images);
      TestImages.Grey(Path.Combine(images, "Clara.bmp"), 24, 16, Scene);
      Environment.SetEnvironmentVariable("CVB", dir);
      // Runs after the image exists and CVB is set, so the default image loads at start.
      Reflect.Call(form, "Form_Load", form, EventArgs.Empty);
    }

    public void Dispose()
    {
      // Stops any grab that the grab test left running before the form goes away.
      Source.Grab = false;
      form.Dispose();
    }

    private AxCVimage Source => Reflect.Get<AxCVimage>(form, "cvImgSrc");
    private AxCVimage Mask => Reflect.Get<AxCVimage>(form, "cvImgMask");
    private AxCVdisplay Result => Reflect.Get<AxCVdisplay>(form, "cvDisplay2");
    private T Control<T>(string name) => Reflect.Get<T>(form, name);

    [Fact]
    public void StartErodesTheDefaultImageWithA3x3Square()
    {
      Assert.Equal(Source.Image, Reflect.Get<AxCVdisplay>(form, "cvDisplay1").Image);
      Assert.True(Control<Button>("bExecute").Enabled);
      // The anchor is the mask's top left: the eroded block keeps its top left corner.
      Assert.Equal(255, Pixels.At(Result.Image, 2, 3));
      Assert.Equal(0, Pixels.At(Result.Image, 6, 3));
      Assert.Equal(0, Pixels.At(Result.Image, 9, 12));
      Assert.Equal(" Destination image", Result.StatusUserText);
    }

    [Theory]
    [InlineData("rbErosion", new[] { 2, 3, 255, 6, 3, 0, 9, 12, 0 })]
    [InlineData("rbDilation", new[] { 0, 1, 255, 8, 6, 0, 7, 10, 255 })]
    [InlineData("rbOpening", new[] { 2, 3, 255, 7, 6, 255, 1, 3, 0, 8, 6, 0, 9, 12, 0 })] // block A stays, the dot goes
    [InlineData("rbClosing", new[] { 16, 5, 255, 7, 6, 255, 8, 6, 0 })]                   // the gap in B fills
    public void EachOperatorWorksOnTheSource(string button, int[] checks)
    {
      Control<RadioButton>(button).Checked = true;
      // The checked radio button alone does not run the operator; its click handler does.
      Reflect.Call(form, button + "_Click", form, EventArgs.Empty);

      // Each check is a triple of x, y and the expected grey value. For example, dilation at (7,
      // 10) looks at x 7..9 and y 10..12, reaches the dot at (9, 12) and gives 255.
      for (int i = 0; i < checks.Length; i += 3)
        Assert.Equal(checks[i + 2], Pixels.At(Result.Image, checks[i], checks[i + 1]));
    }

    [Theory]
    [InlineData(1, 255)] // MM_Square
    [InlineData(2, 255)] // MM_Rect
    [InlineData(3, 0)]   // MM_Cross
    [InlineData(4, 0)]   // MM_Circle
    [InlineData(5, 0)]   // MM_Ellipse
    public void EachNamedMaskShapesTheDilation(int mask, byte corner)
    {
      // Index 0 is the custom mask, so the named shapes start at 1.
      Control<ComboBox>("cbMorphMask").SelectedIndex = mask;
      Control<TrackBar>("tbMaskWidth").Value = 5;
      Control<TrackBar>("tbMaskHeight").Value = 5;
      Control<TrackBar>("tbMaskOffsetX").Value = 2;
      // Offset 2 in a 5 x 5 mask centres it, so the dot grows over x 7..11 and y 12..16.
      Control<TrackBar>("tbMaskOffsetY").Value = 2;
      Control<RadioButton>("rbDilation").Checked = true;
      Reflect.Call(form, "bExecute_Click", form, EventArgs.Empty);

      // The dot at (9, 12) grows into the mask around it: (7, 14) is the mask's corner.
      Assert.Equal(255, Pixels.At(Result.Image, 9, 14));
      // Of the named shapes, only the square and the rectangle cover their corners.
      Assert.Equal(corner, Pixels.At(Result.Image, 7, 14));
    }

    [Fact]
    public void MaskOffsetRangeFollowsTheMaskSize()
    {
      Control<TrackBar>("tbMaskWidth").Value = 7;
      Control<TrackBar>("tbMaskHeight").Value = 4;

      // The largest offset is the mask size minus one: width 7 gives 6 and height 4 gives 3.
      Assert.Equal(6, Control<TrackBar>("tbMaskOffsetX").Maximum);
      Assert.Equal(3, Control<TrackBar>("tbMaskOffsetY").Maximum);
      Assert.Equal("7", Control<TextBox>("txtbMaskWidth").Text);
    }

    private void UseCustomMask()
    {
      // Choosing the custom mask opens a dialog, which is closed here.
      Dialogs.Dismiss(() => Control<ComboBox>("cbMorphMask").SelectedIndex = 0);
      Control<RadioButton>("rbDilation").Checked = true;
    }

    [Fact]
    public void CustomMaskImageShapesTheOperation()
    {
      UseCustomMask();
      // A vertical bar one pixel wide, three high, anchored at its top: the dot grows upwards.
      Assert.True(Mask.LoadImage(TestImages.Grey(Path.Combine(dir, "bar.bmp"), 1, 3, (x, y) => 255)));
      // No dismissed message may start with Error.
      Assert.Empty(Dialogs.Dismiss(() => Reflect.Call(form, "bLoadMaskImg_Click", form, EventArgs.Empty)).FindAll(m => m.StartsWith("Error")));
      Assert.Equal(Mask.Image, Reflect.Get<AxCVdisplay>(form, "cvDisplay3").Image);
      Reflect.Call(form, "bExecute_Click", form, EventArgs.Empty);

      // The dilation window covers y..y+2 in column x. So (9, 10) reaches the dot, while (9, 13)
      // is below it and (8, 12) lies beside it.
      Assert.Equal(new byte[] { 255, 255, 0, 0 }, new[] { Pixels.At(Result.Image, 9, 10), Pixels.At(Result.Image, 9, 12), Pixels.At(Result.Image, 9, 13), Pixels.At(Result.Image, 8, 12) });
    }

    [Theory]
    [InlineData(16, 4, 4)]   // not 8 bits deep
    [InlineData(8, 300, 4)]  // wider than 256
    public void RejectedMaskImageIsNeitherShownNorUsed(int bits, int width, int height)
    {
      UseCustomMask();
      Cvb.SharedImg img = null;
      // One plane; either 16 bits deep or 300 pixels wide, one limit broken per case.
      Assert.True(Cvb.Image.CreateGenericImageDT(1, width, height, bits, ref img));
      Mask.Image = img;
      img.Dispose();

      var shown = Dialogs.Dismiss(() => Reflect.Call(form, "bLoadMaskImg_Click", form, EventArgs.Empty));
      Assert.Contains("Error|OK ", shown);
      Assert.Equal(0, Mask.Image);
      Assert.Equal(0, Reflect.Get<AxCVdisplay>(form, "cvDisplay3").Image);

      // Without a mask image the custom operation gives no image.
      Reflect.Call(form, "bExecute_Click", form, EventArgs.Empty);
      // Zero stands for no image handle.
      Assert.Equal(0, Result.Image);
    }

    [Fact]
    public void SnapAndGrabProcessEachFrameAndClosingWaitsForTheGrab()
    {
      string a = TestImages.Grey(Path.Combine(dir, "a.bmp"), 24, 16, Scene);
      string b = TestImages.Grey(Path.Combine(dir, "b.bmp"), 24, 16, (x, y) => 255);
      // An emulator image list alternating the scene and an all-white frame.
      Assert.True(Source.LoadImage(TestImages.Emu(Path.Combine(dir, "frames.emu"), a, b)));
      // Re-reads the source so the snap and grab controls follow the new, grabbable image.
      Reflect.Call(form, "SetupUI");
      Assert.True(Control<Button>("bSnap").Enabled);

      Reflect.Call(form, "bSnap_Click", form, EventArgs.Empty);
      // Pixel (23, 15) is 0 in the processed scene and 255 in the white frame.
      Assert.Equal(255, Pixels.At(Result.Image, 23, 15));

      var seen = new System.Collections.Generic.HashSet<byte>();
      Source.ImageSnaped += (s, e) => seen.Add(Pixels.At(Result.Image, 23, 15));
      Control<CheckBox>("cbGrab").Checked = true;
      // Two distinct values at that pixel prove that both frames went through the operator.
      Assert.True(TestImages.PumpUntil(() => seen.Count == 2));
      var closing = new CancelEventArgs();
      Assert.Single(Dialogs.Dismiss(() => Reflect.Call(form, "Form1_Closing", form, closing)));
      // Closing while grabbing shows one message and keeps the form open.
      Assert.True(closing.Cancel);
    }
  }
}
