/*
 * Tests for the dynamic-threshold blob form. The form's blob control is swapped by reflection for
 * `FakeFBlob`, which keeps the image it is given, counts executions and reports two fixed bounding
 * boxes. `Start` writes two frames and an emulator list into the tutorial folder under `CVB`, then
 * runs the form's private `Form1_Load`. The tests check the values passed to the thresholding and
 * blob controls, the thresholded image, the overlays and status text, grabbing, and whether
 * closing is refused.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using AxFBLOBLib;
using AxThresholdingLib;
using Cvb;
using CSDynThreshBlob;
using Tests.Support;
using Xunit;

namespace Tests.CSDynThreshBlob
{
  /// <summary>
  /// The blob control is an AxHost wrapper whose control Mono cannot create, so the form's one is replaced
  /// by this double: it keeps the image it is given and reports two fixed blobs.
  /// </summary>
  public class FakeFBlob : AxFBlob
  {
    private SharedImg image;
    private int index;
    public int Executed;
    /// <summary>
    /// Boxes are stored as x0, y0, x1, y1, and `BlobIndex` picks one of them.
    /// </summary>
    private static readonly double[][] Boxes = { new double[] { 2, 3, 8, 9 }, new double[] { 30, 12, 41, 20 } };

    public override long Image
    {
      get { return image; }
      // A handle of 0 clears the stored image; any other handle is wrapped in a `SharedImg`.
      set { image = value == 0 ? null : new SharedImg(value); }
    }
    /// <summary>
    /// `Executed` counts the passes; each call counts one and succeeds.
    /// </summary>
    public override bool Execute() { Executed++; return true; }
    public override int BlobCount => Boxes.Length;
    public override int BlobIndex { get { return index; } set { index = value; } }
    public override double BlobBoundingBoxX0 => Boxes[index][0];
    public override double BlobBoundingBoxY0 => Boxes[index][1];
    public override double BlobBoundingBoxX1 => Boxes[index][2];
    public override double BlobBoundingBoxY1 => Boxes[index][3];
    /// <summary>
    /// This value appears in the status as "FBlob only: 0.500 ms".
    /// </summary>
    public override double ExecutionTime => 0.0005;
    public override int FilterBlobSizeMin { get; set; }
    public override int FilterBlobSizeMax { get; set; }
  }

  public class DynThreshBlobTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly Form1 form = new Form1();
    private readonly FakeFBlob blob = new FakeFBlob();

    public DynThreshBlobTests()
    {
      // The fake blob control must be in place before `Start` runs the load handler.
      Reflect.Set(form, "axFBlob1", blob);
    }

    public void Dispose()
    {
      // Grabbing is stopped before the form is disposed.
      Reflect.Get<CheckBox>(form, "cbGrab").Checked = false;
      form.Dispose();
    }

    private AxCVimage Source => Reflect.Get<AxCVimage>(form, "axCVimage1");
    private AxCVdisplay Result => Reflect.Get<AxCVdisplay>(form, "axCVdisplay2");
    private AxThresholding Thresholding => Reflect.Get<AxThresholding>(form, "axThresholding1");

    // Grey 150 with a dark square around (22, 12) and a bright one around (42, 22).
    private string Frame(string name, byte dark) =>
      TestImages.Grey(Path.Combine(dir, name), 60, 40, (x, y) =>
        x >= 20 && x < 26 && y >= 10 && y < 16 ? dark : x >= 40 && x < 46 && y >= 20 && y < 26 ? (byte)240 : (byte)150);

    private void Start()
    {
      string images = Path.Combine(dir, "Tutorial", "Foundation", "Images", "DynamicThreshold");
      Directory.CreateDirectory(images);
      // Frame a has dark square 30 and frame b has 60; the list refers to both by relative name.
      Frame(Path.Combine(images, "a.bmp"), 30);
      Frame(Path.Combine(images, "b.bmp"), 60);
      TestImages.Emu(Path.Combine(images, "_LoadMe.emu"), "a.bmp", "b.bmp");
      Environment.SetEnvironmentVariable("CVB", dir);
      Reflect.Call(form, "Form1_Load", form, EventArgs.Empty);
    }

    [Theory]
    [InlineData("optBlack", 255, 0)]
    [InlineData("optWhite", 0, 255)]
    public void APassThresholdsFindsBlobsAndFramesThem(string objects, int darkSquare, int brightSquareAndBackground)
    {
      Start();
      Reflect.Get<RadioButton>(form, objects).Checked = true;

      // The controls work with the values the form shows.
      Assert.Equal(13, Thresholding.MaskSize);
      Assert.Equal(10, Thresholding.Threshold);
      Assert.Equal(10, blob.FilterBlobSizeMin);
      Assert.Equal(150, blob.FilterBlobSizeMax);
      // The blob step got the thresholded image, negated for black objects.
      Assert.Equal(darkSquare, Pixels.At(blob.Image, 22, 12));
      Assert.Equal(brightSquareAndBackground, Pixels.At(blob.Image, 42, 22));
      Assert.Equal(brightSquareAndBackground, Pixels.At(blob.Image, 5, 35));
      Assert.Equal(blob.Image, Result.Image);
      // One rectangle a blob, from its bounding box.
      Assert.Equal(2, Reflect.Get<IList>(Result, "overlays").Count);
      double x = 0, y = 0;
      // The second overlay's point 1 is the far corner (41, 20) of the second box.
      Assert.True(Result.GetOverlayObjectPosition(1, 1, ref x, ref y));
      Assert.Equal(new[] { 41.0, 20 }, new[] { x, y });
      Assert.Matches(@"^Composite Processing took \d+\.\d{3} ms \(FBlob only: 0\.500 ms\)$", Result.StatusUserText);
    }

    [Theory]
    [InlineData("nudWindowSize", 21, "axThresholding1", "MaskSize")]
    [InlineData("nudThreshold", -5, "axThresholding1", "Threshold")]
    [InlineData("nudMinBlobSize", 4, "axFBlob1", "FilterBlobSizeMin")]
    [InlineData("nudMaxBlobSize", 400, "axFBlob1", "FilterBlobSizeMax")]
    public void ChangingASettingPassesItOnAndRunsAPass(string field, int value, string control, string property)
    {
      Start();
      int before = blob.Executed;

      Reflect.Get<NumericUpDown>(form, field).Value = value;

      // The value reaches the named property of the thresholding or blob control.
      Assert.Equal(value, Reflect.Get<int>(Reflect.Get<object>(form, control), property));
      // Exactly one extra pass runs after the change.
      Assert.Equal(before + 1, blob.Executed);
    }

    [Fact]
    public void GrabbingRunsAPassOnEveryFrame()
    {
      Start();
      // `Start` leaves the source grabbing.
      Assert.True(Source.Grab);
      int before = blob.Executed;

      // Waits until at least three more passes have run.
      Assert.True(TestImages.PumpUntil(() => blob.Executed >= before + 3));
      Assert.Equal(Source.Image, Reflect.Get<AxCVdisplay>(form, "axCVdisplay1").Image);
    }

    [Fact]
    public void ClosingIsRefusedWhileGrabbing()
    {
      Start();
      var closing = new CancelEventArgs();
      var shown = Dialogs.Dismiss(() => Reflect.Call(form, "Form1_Closing", form, closing));
      // While grabbing, closing is cancelled and exactly one dialog is shown.
      Assert.True(closing.Cancel);
      Assert.Single(shown);

      // Loading stops the grab before its dialog opens.
      Dialogs.Dismiss(() => Reflect.Call(form, "bLoad_Click", form, EventArgs.Empty));
      // Calling the load handler leaves grabbing off, so a close afterwards is not cancelled.
      Assert.False(Source.Grab);
      closing = new CancelEventArgs();
      Reflect.Call(form, "Form1_Closing", form, closing);
      Assert.False(closing.Cancel);
    }
  }
}
