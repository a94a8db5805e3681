/*
 * Tests for the model-training dialog fModel. Each test starts from a dialog built in the
 * constructor out of a 120 x 100 grey image with an L at (40, 50). It then drives the dialog's
 * private handlers and controls through Reflect and checks the model display, the learned feature
 * lists, and what a stored model or serialized workspace keeps. The constructor's steps run in
 * order: load the image, name the model, CreateModel, raise the activation handler, Show. Dispose
 * releases the dialog and the shared image.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using Cvb;
using SF2TeachNET;
using Tests.Support;
using Xunit;
using L = Tests.VBNetSchapefinder2.ShapeFinder2Tests;

namespace Tests.SF2TeachNET
{
  public class SF2ModelTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly fModel model = new fModel();
    /// <summary>
    /// Filled through the ref argument of LoadImageFile in the constructor and released in Dispose.
    /// </summary>
    private SharedImg image;

    /// <summary>The model dialog as Add New Model makes it: an L at (40, 50), feature window -20..20 x -17..17.</summary>
    public SF2ModelTests()
    {
      // The window offsets passed to CreateModel set the areas checked later: 40 - 20 = 20 and 50
      // - 17 = 33 give the selected area's corner, and 20 - (-20) = 40 gives the model image
      // width.
      Assert.True(Image.LoadImageFile(TestImages.Grey(Path.Combine(dir, "a.bmp"), 120, 100, L.L(40, 50, 0)), ref image));
      model.ModelName = "Ell";
      model.CreateModel(image, 40, 50, 0, -20, -17, 20, 17);
      // The activation handler is invoked with the dialog as sender; the first test checks the
      // training display and caption it leaves.
      Reflect.Call(model, "fModel_Activated", model, EventArgs.Empty);
      model.Show();
    }

    public void Dispose()
    {
      model.Dispose();
      image.Dispose();
    }

    /// <summary>
    /// Expression-bodied, so each access reads m_sf2 again and sees the object as it stands after
    /// an Apply or Reset.
    /// </summary>
    private cSF2 Sf2 => Reflect.Get<cSF2>(model, "m_sf2");
    private AxCVdisplay ModelDisplay => Reflect.Get<AxCVdisplay>(model, "cvDispModel");
    private T Get<T>(string name) => Reflect.Get<T>(model, name);
    private void Click(string handler) => Reflect.Call(model, handler, model, EventArgs.Empty);

    /// <summary>
    /// Reads the display's private overlay list; each entry exposes Type and Points, which are also
    /// read by reflection.
    /// </summary>
    private static IList Overlays(AxCVdisplay d) => Reflect.Get<IList>(d, "overlays");

    private static double[][] FinePoints(cSF2 sf2)
    {
      // Sized from the list count, so an empty feature list gives an empty array; ListPixelEx
      // fills each entry through its ref argument, and entry [0] is the x used by the tests.
      var list = new double[Image.PixelListCount(sf2.pFineFeatures)][];
      for (int i = 0; i < list.Length; i++)
        Image.ListPixelEx(sf2.pFineFeatures, i, ref list[i]);
      return list;
    }

    [Fact]
    public void ActivationShowsTheTrainingImageWithItsFeatureWindow()
    {
      var disp = Get<AxCVdisplay>("cvDisp");
      Assert.Equal((long)image, disp.Image);
      double x0 = 0, y0 = 0, x1 = 0, y1 = 0, x2 = 0, y2 = 0;
      disp.GetSelectedArea(ref x0, ref y0, ref x1, ref y1, ref x2, ref y2);
      // Corners come back as origin, then the bottom-left and top-right corners: (40-20, 50-17),
      // (20, 50+17), (40+20, 33).
      Assert.Equal(new double[] { 20, 33, 20, 67, 60, 33 }, new[] { x0, y0, x1, y1, x2, y2 });
      Assert.Equal("Train Model: Ell", model.Text);
      Assert.Equal(40, Image.ImageWidth(new Image.IMG(ModelDisplay.Image)));
      // Apply starts disabled; the threshold theory shows a property change enables it.
      Assert.False(Get<Button>("btnEditPropertiesApply").Enabled);
    }

    /// <summary>The grey value the display draws over the middle of image pixel (x, y).</summary>
    private static int Drawn(AxCVdisplay display, int x, int y)
    {
      // ClientToImage(100, 100) gives the image x under client x 100, so 100 / ix is client pixels
      // per image pixel. For example, at zoom 2 ix is 50, and pixel (5, 20) is sampled at client
      // (11, 41). The same scale is used for y, and the image origin is taken to sit at client (0,
      // 0).
      double ix = 0, iy = 0;
      display.ClientToImage(100, 100, ref ix, ref iy);
      double scale = 100 / ix;
      using (var bmp = new System.Drawing.Bitmap(display.Width, display.Height))
      {
        display.DrawToBitmap(bmp, display.ClientRectangle);
        // The green channel stands for the grey value the display draws.
        return bmp.GetPixel((int)((x + 0.5) * scale), (int)((y + 0.5) * scale)).G;
      }
    }

    [Fact]
    public void EdgeViewShowsTheGradientAroundTheThreshold()
    {
      Get<CheckBox>("cbViewEdges").Checked = true;

      Assert.Equal((long)Sf2.ModelImageEdged, ModelDisplay.Image);
      Assert.Equal(255, ModelDisplay.DisplayGain);
      // With gain 255 and offset 20, the edge step of 170 checked next lies above the offset and
      // is drawn at full white (255).
      Assert.Equal(20, ModelDisplay.DisplayOffset);
      // the left edge of the L (x = 5 in the model image) is a step of 170 grey values
      Assert.Equal(170, Pixels.At(ModelDisplay.Image, 5, 20));
      Assert.Equal(255, Drawn(ModelDisplay, 5, 20));
      Get<CheckBox>("cbViewEdges").Checked = false;
      Assert.Equal((long)Sf2.ModelImage, ModelDisplay.Image);
      // Leaving edge view restores the plain model image and gain 1.
      Assert.Equal(1, ModelDisplay.DisplayGain);
    }

    [Theory]
    [InlineData(22, 21)]
    [InlineData(21, 21)]
    public void ThresholdInEdgeViewSetsAnOddDisplayOffset(int threshold, int offset)
    {
      Get<CheckBox>("cbViewEdges").Checked = true;
      Get<NumericUpDown>("nudThreshold").Value = threshold;

      Assert.Equal(offset, ModelDisplay.DisplayOffset);
      Assert.True(Get<Button>("btnEditPropertiesApply").Enabled);
    }

    [Fact]
    public void FineAndCoarseFeaturesAreDrawnOverTheModelImage()
    {
      Get<CheckBox>("cbDisplayFine").Checked = true;
      Get<CheckBox>("cbDisplayCoarse").Checked = true;

      var overlays = Overlays(ModelDisplay);
      // Overlay 0 holds every fine feature as one pixel list; each coarse feature adds one more
      // overlay, hence the count of 1 + coarse count.
      Assert.Equal("PixelList", Reflect.Get<string>(overlays[0], "Type"));
      Assert.Equal(Image.PixelListCount(Sf2.pFineFeatures), Reflect.Get<double[][]>(overlays[0], "Points").Length);
      Assert.Equal(1 + Image.PixelListCount(Sf2.pCoarseFeatures), overlays.Count);
      // The zoom is 2 to the power of the coarse scale; a scale of 3 would read as a zoom of 8.
      Assert.StartsWith("Current Coarse Layer is " + Sf2.pCoarseScale + " which is a coarse image zoom of " + (1 << Sf2.pCoarseScale), Get<Label>("lblCurrentCoarseLayer").Text);
      int x = 0, y = 0;
      Assert.True(ModelDisplay.GetLabelPosition(0, ref x, ref y));
      // Label 0 sits at the model origin inside the 40 x 34 model image: x = 0 - FWL = 20, y = 0 -
      // FWT = 17.
      Assert.Equal(new[] { 20, 17 }, new[] { x, y });
    }

    [Fact]
    public void ApplyRelearnsWithTheEditedPropertiesAndResetRestoresDefaults()
    {
      Get<NumericUpDown>("nudFeatureCount").Value = 30;
      Get<TextBox>("txtComment").Text = "thirty";
      Click("btnEditPropertiesApply_Click");

      Assert.Equal(30, Image.PixelListCount(Sf2.pFineFeatures));
      string file = Path.Combine(dir, "m.sf2");
      Assert.True(Sf2.StoreSF2(file));
      var loaded = new fModel();
      string path = file;
      // A fresh dialog reads the stored file back: the comment and the feature window survive, and
      // the threshold control stays disabled for a loaded model.
      Assert.True(loaded.LoadModelFromFile(ref path));
      Assert.Equal("thirty", Reflect.Get<TextBox>(loaded, "txtComment").Text);
      Assert.Equal(new[] { -20, -17, 20, 17 }, new[] { loaded.FWL, loaded.FWT, loaded.FWR, loaded.FWB });
      Assert.False(Reflect.Get<NumericUpDown>(loaded, "nudThreshold").Enabled);

      Click("btnEditpropertiesReset_Click");
      // Reset restores 100 features and a maximum coarse layer of 8, undoing the 30 set above.
      Assert.Equal(100, Sf2.lpFeatureCount);
      Assert.Equal(8, Sf2.lpMaxCoarseLayer);
    }

    private void DrawRectangle(double x0, double y0, double x1, double y1)
    {
      // Adding 0.5 targets pixel centres, so both corner pixels fall inside the drawn rectangle;
      // the press, drag and release are then replayed as left-button mouse events.
      var a = (System.Drawing.PointF)Reflect.Call(ModelDisplay, "ToClient", x0 + 0.5, y0 + 0.5);
      var b = (System.Drawing.PointF)Reflect.Call(ModelDisplay, "ToClient", x1 + 0.5, y1 + 0.5);
      Reflect.Call(ModelDisplay, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)a.X, (int)a.Y, 0));
      Reflect.Call(ModelDisplay, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, (int)b.X, (int)b.Y, 0));
      Reflect.Call(ModelDisplay, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, (int)b.X, (int)b.Y, 0));
    }

    [Fact]
    public void MarkedPixelsAreLeftOutOfTheRelearnedModelAndKeptInTheWorkspace()
    {
      Click("btnEditFeatures_Click");
      // Editing switches the display to the don't-care image, where bit 0 of a pixel marks it as
      // left out.
      Assert.Equal((long)Sf2.ModelImageDontCare, ModelDisplay.Image);
      Assert.Equal(CVDISPLAYLib.LeftButtonMode.LB_DRAWPOINT, ModelDisplay.LeftButtonMode);
      Get<RadioButton>("rbDrawRectangle").Checked = true;
      // the right end of the L's bar: model image x 25..39, relative to the origin 5..19
      DrawRectangle(25, 0, 39, 33);
      Assert.Equal(1, Pixels.At(ModelDisplay.Image, 30, 5) & 1);
      // Apply relearns without the marked pixels and returns the display to frame mode with the
      // properties panel.
      Click("btnEditFeatureApply_Click");

      Assert.True(Get<Panel>("panelSFProperties").Visible);
      Assert.Equal(CVDISPLAYLib.LeftButtonMode.LB_FRAME, ModelDisplay.LeftButtonMode);
      Assert.DoesNotContain(FinePoints(Sf2), p => p[0] >= 5);
      // The rectangle covers x 25..39 (15 columns) and y 0..33 (34 rows), so 15 * 34 pixels are
      // marked.
      Assert.Equal(15 * 34, Image.PixelListCount(Sf2.lpDontCareList));

      // a workspace keeps the marks: the model read back learns the same features
      Stream s = new MemoryStream();
      var bf = new BinaryFormatter();
      // DeSerialize is given the same argument 2 below.
      model.Serialize(ref s, ref bf, 2);
      // Rewound so DeSerialize reads from the start of what Serialize wrote.
      s.Position = 0;
      using (var copy = new fModel())
      {
        copy.DeSerialize(ref s, ref bf, 2);
        var sf2 = Reflect.Get<cSF2>(copy, "m_sf2");
        Assert.Equal(15 * 34, Image.PixelListCount(sf2.lpDontCareList));
        Assert.Equal(FinePoints(Sf2), FinePoints(sf2));
        Assert.Equal("Ell", copy.ModelName);
      }
    }

    [Fact]
    public void ResetClearsTheMarksAndCancelLeavesTheModel()
    {
      int before = Image.PixelListCount(Sf2.pFineFeatures);
      Click("btnEditFeatures_Click");
      // With erase off, drawing sets marks, as the bit check after the flood fill shows.
      Get<CheckBox>("chbDrawErase").Checked = false;
      Get<RadioButton>("rbFloodFill").Checked = true;
      // A flood fill from (2, 2) also marks pixel (0, 0) of the same region.
      DrawRectangle(2, 2, 2, 2);
      Assert.Equal(1, Pixels.At(ModelDisplay.Image, 0, 0) & 1);
      Click("btnEditFeatureReset_Click");
      Assert.Equal(0, Pixels.At(ModelDisplay.Image, 0, 0) & 1);

      Click("btnEditFeatureCancel_Click");
      Assert.False(Get<Panel>("panelEditFeatures").Visible);
      Assert.Equal((long)Sf2.ModelImage, ModelDisplay.Image);
      // Cancel leaves the learned model as it was before editing began.
      Assert.Equal(before, Image.PixelListCount(Sf2.pFineFeatures));
    }
  }
}
