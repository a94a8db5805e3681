/*
 * Tests for the HDR display form, run against 16-bit grey TIFFs written by hand. `Start` places
 * one TIFF where the form looks under the folder that the `CVB` environment variable names,
 * pointed at the test folder, then builds and shows `MainForm`. The tests call the form's private
 * event handlers by reflection and read its private controls, the heat-map dialog, the
 * pseudo-colour image and the area projection, then check the displayed image, colours, status
 * text, graph and clipboard. The last tests call `Conversion.CreateHeatmapImage` directly.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using CSHDRDisplay;
using CSHDRDisplay.Processing;
using Tests.Support;
using Xunit;

namespace Tests.CSHDRDisplay
{
  public class HDRDisplayTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private MainForm form;

    public void Dispose()
    {
      if (form != null)
        form.Dispose();
    }

    // An uncompressed 16-bit grey TIFF whose pixels come from pixel(x, y).
    private string Tiff16(string name, int width, int height, Func<int, int, int> pixel)
    {
      // The layout is a little-endian TIFF: an 8-byte header, the pixel data right after it, then
      // one image file directory (IFD) at offset 8 + width * height * 2. For 100 x 60, that offset
      // is 12008.
      string path = Path.Combine(dir, name);
      using (var w = new BinaryWriter(File.Create(path)))
      {
        // "II" marks little-endian; 42 is the TIFF magic number, followed by the offset of the
        // IFD.
        w.Write((byte)'I'); w.Write((byte)'I'); w.Write((short)42); w.Write(8 + width * height * 2);
        for (int y = 0; y < height; y++)
          for (int x = 0; x < width; x++)
            w.Write((ushort)pixel(x, y));
        // The TIFF tags, in the ascending order TIFF requires, are width, height, bits per sample,
        // compression, strip offsets, samples per pixel and rows per strip. Type 3 is SHORT and
        // type 4 is LONG.
        short[,] entries = { { 256, 3 }, { 257, 3 }, { 258, 3 }, { 259, 3 }, { 273, 4 }, { 277, 3 }, { 278, 3 } };
        // The values give 16 bits, no compression (1), a single strip at offset 8, one sample per
        // pixel, and all rows in one strip.
        int[] values = { width, height, 16, 1, 8, 1, height };
        w.Write((short)values.Length);
        for (int i = 0; i < values.Length; i++)
        {
          // Each entry has a count of 1.
          w.Write(entries[i, 0]); w.Write(entries[i, 1]); w.Write(1);
          // A SHORT value fills only half of the 4-byte value field, so a zero short pads it.
          if (entries[i, 1] == 3) { w.Write((short)values[i]); w.Write((short)0); } else w.Write(values[i]);
        }
        // A next-IFD offset of 0 ends the chain after this one directory.
        w.Write(0);
      }
      return path;
    }

    // 100 x 60: grey values rising by 30 a column from 25000 (26000 at column 33, 29000 at column 133).
    private string Ramp(string name, int offset = 0) => Tiff16(name, 100, 60, (x, y) => 25000 + 30 * x + offset);

    private void Start()
    {
      string folder = Path.Combine(dir, "Tutorial", "Foundation", "CSharp", "CSHDRDisplay");
      Directory.CreateDirectory(folder);
      // The ramp is copied to the tutorial path inside the test folder.
      File.Copy(Ramp("start.tif"), Path.Combine(folder, "16bit.tif"));
      // `CVB` points at the test folder, so the form's %CVB%-based start path resolves to the copy
      // made above.
      Environment.SetEnvironmentVariable("CVB", dir);
      form = new MainForm();
      form.Show();
    }

    private AxCVimage Source => Reflect.Get<AxCVimage>(form, "axCVImage");
    private AxCVdisplay Display => Reflect.Get<AxCVdisplay>(form, "axCVDisplay");
    private HeatMapView Dialog => Reflect.Get<HeatMapView>(form, "_dlg");
    private long Pseudo => Reflect.Get<Cvb.SharedImg>(form, "_imgPseudo");
    private void Click(string handler) => Reflect.Call(form, handler, form, EventArgs.Empty);

    private int[] Profile()
    {
      Cvb.Edge.TLongProjection[] line = null;
      // Copies the private projection buffer into an array and keeps only each entry's value.
      Cvb.Edge.CopyLongBuffer(Reflect.Get<Cvb.Edge.PROJECTIONEX>(form, "_projection"), ref line);
      return Array.ConvertAll(line, l => l.val);
    }

    [Fact]
    public void StartShowsTheImageOfTheLastSession()
    {
      Start();

      // The file name keeps its unexpanded %CVB% form.
      Assert.Equal(@"%CVB%\Tutorial\Foundation\CSharp\CSHDRDisplay\16bit.tif", Source.Filename);
      Assert.Equal(Source.Image, Display.Image);
      Assert.Equal(16, Cvb.Image.ImageDatatype(Source.Image, 0));
      Assert.True(Reflect.Get<Button>(form, "btnHeatMap").Enabled);
      Assert.EndsWith("16bit.tif", Reflect.Get<Label>(form, "lblFilename").Text);
    }

    [Fact]
    public void OpenAndSaveGoThroughTheFileDialogs()
    {
      Start();
      string other = Ramp("other.tif", 100);
      FileDialogs.Answer(other, () => Click("btnOpenImage_Click"));
      Assert.Equal(other, Source.Filename);
      Assert.EndsWith("other.tif", Reflect.Get<Label>(form, "lblFilename").Text);
      // Offset 100 moves column 0 from 25000 to 25100, which proves the newly opened image is on
      // display.
      Assert.Equal(25100, Pixels16(Display.Image, 0, 0));

      string saved = Path.Combine(dir, "saved.bmp");
      FileDialogs.Answer(saved, () => Click("btnSaveImage_Click"));
      Assert.True(File.Exists(saved));
    }

    private static int Pixels16(long image, int x, int y)
    {
      int v = 0;
      Cvb.Image.GetPixel(image, 0, x, y, ref v);
      return v;
    }

    [Fact]
    public void TheHeatMapColoursTheRangeChosenInItsDialog()
    {
      Start();
      Click("btnHeatMap_Click");

      Assert.True(Dialog.Visible);
      Assert.Equal(Pseudo, Display.Image);
      Assert.Equal(new byte[] { 0, 0, 0 }, Rgb(Display.Image, 10));     // 25300: below the range
      Assert.Equal(new byte[] { 0, 7, 255 }, Rgb(Display.Image, 34));   // 26020: cold

      // Lowering the range minimum to 25000 makes column 0 the bottom of the range, which maps to
      // pure blue.
      Reflect.Get<NumericUpDown>(Dialog, "nudMin").Value = 25000;
      Assert.Equal(new byte[] { 0, 0, 255 }, Rgb(Display.Image, 0));
      Dialog.Close();
    }

    /// <summary>
    /// Returns the bytes of planes 0, 1 and 2 at one pixel.
    /// </summary>
    private static byte[] Rgb(long image, int x, int y = 0) =>
      new[] { Pixels.At(image, x, y, 0), Pixels.At(image, x, y, 1), Pixels.At(image, x, y, 2) };

    [Fact]
    public void DoubleClickingTheImageTogglesRawAndHeatMap()
    {
      Start();
      Click("axCVDisplay_DblClick");
      Assert.Equal(Pseudo, Display.Image);
      Click("axCVDisplay_DblClick");
      Assert.Equal(Source.Image, Display.Image);
      Click("axCVDisplay_DblClick");
      Assert.Equal(Pseudo, Display.Image);
      Dialog.Close();
    }

    [Fact]
    public void TheStatusShowsTheRawGreyValueUnderTheMouse()
    {
      Start();
      Click("btnHeatMap_Click");
      int x = 0, y = 0;
      // Maps the same client point the mouse event uses to image coordinates; the ramp depends
      // only on the column, so y is not needed for the expected value.
      Display.ClientToImage(150, 40, ref x, ref y);

      Reflect.Call(form, "cvDisp_MouseMoveEvent", Display, new _DCVdisplayEvents_MouseMoveEvent(0, 0, 150, 40));

      Assert.Equal(" Pixel value " + (25000 + 30 * x), Display.StatusUserText);
      Dialog.Close();
    }

    [Fact]
    public void TheAreaProjectionIsGraphedAndItsValueCopied()
    {
      Start();
      // Origin (10, 5), bottom left (10, 50) and top right (40, 5) span columns 10 to 40, which
      // gives 31 projection values.
      Display.SetSelectedArea(10, 5, 10, 50, 40, 5);
      Click("axCVDisplay_AreaDraged");

      var profile = Profile();
      Assert.Equal(31, profile.Length);
      // Column 10 is 25000 + 300 = 25300, and column 40 is 26200.
      Assert.Equal(25300, profile[0]);
      Assert.Equal(26200, profile[30]);
      var graph = Reflect.Get<Panel>(form, "panelGraph");
      // Moving to the panel's right edge and double-clicking there copies the last value, 26200,
      // to the clipboard.
      Reflect.Call(form, "panelGraph_MouseMove", graph, new MouseEventArgs(MouseButtons.None, 0, graph.Width, 5, 0));
      Reflect.Call(form, "panelGraph_MouseDoubleClick", graph, new MouseEventArgs(MouseButtons.Left, 2, graph.Width, 5, 0));
      Assert.Equal("26200", Clipboard.GetText());
    }

    [Fact]
    public void AFlatAreaShowsNoGraphToPointAt()
    {
      Start();
      Display.SetSelectedArea(10, 5, 10, 50, 40, 5);
      Click("axCVDisplay_AreaDraged");
      // One column: a single value, nothing to draw.
      Display.SetSelectedArea(20, 5, 20, 50, 20, 5);
      Click("axCVDisplay_AreaDraged");
      var graph = Reflect.Get<Panel>(form, "panelGraph");

      // The test passes as long as these handler calls raise no exception with a one-value
      // projection.
      Reflect.Call(form, "panelGraph_MouseMove", graph, new MouseEventArgs(MouseButtons.None, 0, graph.Width - 1, 5, 0));
      Reflect.Call(form, "panelGraph_MouseDoubleClick", graph, new MouseEventArgs(MouseButtons.Left, 2, graph.Width - 1, 5, 0));
    }

    [Fact]
    public void GrabRebuildsTheShownHeatMapAndTheProfileForEachFrame()
    {
      Start();
      // The emulated list alternates between a plain ramp and one raised by 1000.
      Assert.True(Source.LoadImage(TestImages.Emu(Path.Combine(dir, "live.emu"), Ramp("f1.tif"), Ramp("f2.tif", 1000))));
      Click("btnHeatMap_Click");
      // Selects the whole 100 x 60 image.
      Display.SetSelectedArea(0, 0, 0, 59, 99, 0);
      Click("axCVDisplay_AreaDraged");
      var grab = Reflect.Get<CheckBox>(form, "chkGrab");
      Assert.True(grab.Enabled);

      grab.Checked = true;
      Click("chkGrab_Click");
      // Column 0 of the second frame is 25000 + 1000 = 26000, so this waits until a frame of the
      // second file has been projected.
      Assert.True(TestImages.PumpUntil(() => Profile()[0] == 26000));
      Assert.Equal(Pseudo, Display.Image);
      // Even while the source frame changes, column 0 of the rebuilt heat map is blue.
      Assert.Equal(new byte[] { 0, 0, 255 }, Rgb(Display.Image, 0));
      grab.Checked = false;
      Click("chkGrab_Click");
      Dialog.Close();
    }

    [Theory]
    [InlineData(8, 1)]
    [InlineData(16, 3)]
    public void TheHeatMapTakesOnlyMonochromeImagesOfMoreThan8Bits(int bits, int planes)
    {
      Cvb.SharedImg img = null;
      Cvb.Image.CreateGenericImageDT(planes, 4, 4, bits, ref img);
      Assert.Throws<ArgumentException>(() => Conversion.CreateHeatmapImage(img, 0, 100));
    }

    [Fact]
    public void TheHeatMapRunsFromBlueOverGreenToRedAndBlacksOutTheRest()
    {
      // The six columns hold 99, 100, 150, 200, 300 and 301 against a range of 100 to 300.
      string file = Tiff16("q.tif", 6, 1, (x, y) => new[] { 99, 100, 150, 200, 300, 301 }[x]);
      Cvb.SharedImg img = null;
      Assert.True(Cvb.Image.LoadImageFile(file, ref img));

      var heat = Conversion.CreateHeatmapImage(img, 100, 300);

      // Values just outside the range (99 and 301) are black, both ends of the range are included,
      // and the colour goes blue, cyan, green, red as values rise.
      Assert.Equal(new byte[] { 0, 0, 0 }, Rgb(heat, 0));
      Assert.Equal(new byte[] { 0, 0, 255 }, Rgb(heat, 1));
      Assert.Equal(new byte[] { 0, 255, 255 }, Rgb(heat, 2));
      Assert.Equal(new byte[] { 0, 255, 0 }, Rgb(heat, 3));
      Assert.Equal(new byte[] { 255, 0, 0 }, Rgb(heat, 4));
      Assert.Equal(new byte[] { 0, 0, 0 }, Rgb(heat, 5));
    }
  }
}
