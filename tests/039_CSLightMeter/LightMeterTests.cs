/*
 * Tests the light meter form with both light meter controls replaced by FakeLightMeter. The double
 * keeps an area and a density per plane index and returns fixed statistics shifted by the plane
 * index. It also counts Execute calls and reports its List value as its graph list, so a test can
 * tell which meter the form set up, executed or connected to the graph. The form is allocated
 * without construction, and its constructor then runs on it until the expected AxHost failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using AxCVCDRAWGRAPHLib;
using AxCVCLIGHTMETERLib;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using Cvb;
using CSLightMeter;
using Tests.Support;
using Xunit;

namespace Tests.CSLightMeter
{
  /// <summary>
  /// The light meters are AxHost wrappers whose control Mono cannot create: Mono's AxHost throws already
  /// when InitializeComponent hides the second light meter. The form is therefore built by running its own
  /// constructor on an allocated instance up to that point (every control made and wired by the form), and
  /// the two light meters are replaced by this measuring double.
  /// </summary>
  public class FakeLightMeter : AxCVCLightMeter
  {
    private SharedImg image;
    /// <summary>
    /// The current plane index, which selects the entry of Areas and Densities that the area and
    /// density properties use.
    /// </summary>
    private int plane;
    public readonly Dictionary<int, double[]> Areas = new Dictionary<int, double[]>();
    public readonly Dictionary<int, int> Densities = new Dictionary<int, int>();
    public int Executed;
    public long List;

    /// <summary>
    /// The first access for a plane adds six zeros, in the order X0, Y0, X1, Y1, X2, Y2.
    /// </summary>
    private double[] Area => Areas.ContainsKey(plane) ? Areas[plane] : (Areas[plane] = new double[6]);

    public override long Image
    {
      get { return image; }
      set { image = value == 0 ? null : new SharedImg(value); }
    }
    public override int ImageDimension => Cvb.Image.ImageDimension(image);
    /// <summary>
    /// Keeps the low byte of plane 0's data type, which the tests compare with 8 for an 8-bit
    /// image.
    /// </summary>
    public override int DataType => Cvb.Image.ImageDatatype(image, 0) & 0xFF;
    public override int PlaneIndex { get { return plane; } set { plane = value; } }
    public override double AreaX0 { get { return Area[0]; } set { Area[0] = value; } }
    public override double AreaY0 { get { return Area[1]; } set { Area[1] = value; } }
    public override double AreaX1 { get { return Area[2]; } set { Area[2] = value; } }
    public override double AreaY1 { get { return Area[3]; } set { Area[3] = value; } }
    public override double AreaX2 { get { return Area[4]; } set { Area[4] = value; } }
    public override double AreaY2 { get { return Area[5]; } set { Area[5] = value; } }
    /// <summary>
    /// Reading the density of a plane that was never set throws KeyNotFoundException.
    /// </summary>
    public override int Density { get { return Densities[plane]; } set { Densities[plane] = value; } }
    /// <summary>
    /// Total and mean grow with the plane index, so each plane's block in the results is distinct:
    /// 3072, 3073 and 3074 for planes 0 to 2.
    /// </summary>
    public override double SVTotal => 3072 + plane;
    public override double SVMean => 123.456 + plane;
    public override double SVMode => 120;
    public override double SVMin => 3;
    public override double SVMax => 250;
    public override double SVVariance => 17.125;
    public override double SVStdDev => 4.138;
    public override long DGSList => List;
    public override int Execute() { Executed++; return 0; }
  }

  public class LightMeterTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly MainForm form;
    /// <summary>
    /// Distinct list values let GraphLists show which meter was connected.
    /// </summary>
    private readonly FakeLightMeter meter = new FakeLightMeter { List = 0x1001 };
    private readonly FakeLightMeter meter2 = new FakeLightMeter { List = 0x1002 };

    public LightMeterTests()
    {
      // Allocates the form without running any constructor, so the constructor can then run on
      // this instance and leave it half built when it fails.
      form = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
      try
      {
        typeof(MainForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
      }
      catch (TargetInvocationException e) when (e.InnerException is NotImplementedException && e.InnerException.StackTrace.Contains("AxHost"))
      {
      }
      // The doubles go into the meter fields that the handlers use.
      Reflect.Set(form, "m_cvcLightMeter", meter);
      Reflect.Set(form, "m_cvcLightMeter2", meter2);
    }

    public void Dispose() => form.Dispose();

    private AxCVimage Source => Reflect.Get<AxCVimage>(form, "m_cvImage");
    private AxCVdisplay Display => Reflect.Get<AxCVdisplay>(form, "m_cvDisplay");
    private List<long> GraphLists => Reflect.Get<List<long>>(Reflect.Get<AxCVCDrawGraph>(form, "m_cvcDrawGraph"), "lists");
    private string Results => Reflect.Get<TextBox>(form, "m_tbLightMeter").Text;

    /// <summary>
    /// A 40×30 grey image whose columns 0 to 9 are 20 and whose other columns take the background
    /// value.
    /// </summary>
    private string Grey(string name, byte background) =>
      TestImages.Grey(Path.Combine(dir, name), 40, 30, (x, y) => x < 10 ? (byte)20 : background);

    /// <summary>A one-plane 16-bit image whose pixel (x, y) is 1000·x.</summary>
    private static SharedImg Image16(int width, int height)
    {
      SharedImg img = null;
      Assert.True(Cvb.Image.CreateGenericImageDT(1, width, height, 16, ref img));
      Cvb.Image.GetImageVPA(img, 0, out IntPtr address, out IntPtr vpa);
      for (int y = 0; y < height; y++)
        for (int x = 0; x < width; x++)
        {
          // Each VPA entry is a pair of pointer-sized values: entry x's first value is the column
          // offset and entry y's second is the row offset. For example, pixel (2, 1) sits at
          // XEntry[2] + YEntry[1] bytes from address.
          long offset = Marshal.ReadIntPtr(vpa, x * 2 * IntPtr.Size).ToInt64() + Marshal.ReadIntPtr(vpa, (y * 2 + 1) * IntPtr.Size).ToInt64();
          // 1000·x fits a 16-bit value only up to x = 32.
          Marshal.WriteInt16(new IntPtr(address.ToInt64() + offset), (short)(1000 * x));
        }
      return img;
    }

    [Fact]
    public void StartLoadsClaraConnectsTheGraphAndMeasures()
    {
      Environment.SetEnvironmentVariable("CVB", dir);
      Directory.CreateDirectory(Path.Combine(dir, "Tutorial"));
      // Writes the default image under Tutorial in the CVB folder, where the load handler opens
      // it.
      Grey(Path.Combine("Tutorial", "clara.bmp"), 200);

      Reflect.Call(form, "MainForm_Load", form, EventArgs.Empty);

      Assert.NotEqual(0, Source.Image);
      Assert.Equal(Source.Image, Display.Image);
      Assert.Equal(Source.Image, meter.Image);
      Assert.Equal(new List<long> { meter.List }, GraphLists);
      Assert.Equal(1000, meter.Densities[0]);
      Assert.Equal("1000", Reflect.Get<TextBox>(form, "m_tbDensity").Text);
      Assert.StartsWith("PlaneIndex\t= 0\r\nDatatype\t\t= 8\r\n", Results);
    }

    [Fact]
    public void DensityAppliesToEveryPlaneAndRefillsTheResults()
    {
      SharedImg rgb = null;
      Cvb.Image.CreateGenericImage(3, 8, 8, false, ref rgb);
      meter.Image = rgb;
      var trackBar = Reflect.Get<TrackBar>(form, "m_tbarDensity");
      trackBar.Value = 250;

      Reflect.Call(form, "m_tbarDensity_Scroll", form, EventArgs.Empty);
      // Two scrolls give two executions of the first meter; for an 8-bit image the second meter is
      // left alone.
      Reflect.Call(form, "m_tbarDensity_Scroll", form, EventArgs.Empty);

      Assert.Equal(new Dictionary<int, int> { { 0, 250 }, { 1, 250 }, { 2, 250 } }, meter.Densities);
      Assert.Equal(2, meter.Executed);
      Assert.Equal(0, meter2.Executed);
      // One block per plane, written once (the second pass replaced the first).
      string block = "PlaneIndex\t= {0}\r\nDatatype\t\t= 8\r\nTotal\t\t= {1}\r\nMean\t\t= {2}\r\nMode\t\t= 120\r\nMin\t\t= 3\r\n" +
        "Max\t\t= 250\r\nVariance\t\t= 17.13\r\nStdDev\t\t= 4.14\r\n\r\n";
      // Values are printed with two decimals: 123.456 becomes 123.46, 17.125 becomes 17.13 and
      // 4.138 becomes 4.14.
      Assert.Equal(string.Format(block, 0, 3072, "123.46") + string.Format(block, 1, 3073, "124.46") + string.Format(block, 2, 3074, "125.46"), Results);
    }

    [Theory]
    [InlineData(8)]
    [InlineData(16)]
    public void DraggedRectangleBecomesTheAreaOfEveryPlane(int bits)
    {
      SharedImg img = null;
      Cvb.Image.CreateGenericImageDT(2, 50, 40, bits, ref img);
      meter.Image = img;
      meter2.Image = img;
      // The corners (5,6), (5,30) and (45,6) become the six area values in the same order.
      Display.SetSelectedArea(5, 6, 5, 30, 45, 6);

      Reflect.Call(form, "m_cvDisplay_RectDraged", form, EventArgs.Empty);

      var expected = new[] { 5.0, 6, 5, 30, 45, 6 };
      Assert.Equal(expected, meter.Areas[0]);
      Assert.Equal(expected, meter.Areas[1]);
      // For 16 bits, the second meter also gets the area for both planes and runs once; for 8 bits
      // it is untouched.
      Assert.Equal(bits == 16 ? 2 : 0, meter2.Areas.Count);
      Assert.Equal(bits == 16 ? 1 : 0, meter2.Executed);
      Assert.Equal(1, meter.Executed);
    }

    [Fact]
    public void A16BitImageFeedsTheSecondMeterAn8BitCopy()
    {
      using (var img = Image16(6, 2))
        Source.Image = img;

      Assert.Equal(Source.Image, Display.Image);
      Assert.Equal(Source.Image, meter.Image);
      Assert.Equal(8, meter2.DataType);
      // 0..5000 stretched to 0..255.
      Assert.Equal(0, Pixels.At(meter2.Image, 0, 1));
      // Pixel 2 holds 2000, and 2000 · 255 / 5000 = 102.
      Assert.Equal(102, Pixels.At(meter2.Image, 2, 1));
      Assert.Equal(255, Pixels.At(meter2.Image, 5, 1));
      Assert.Equal(1, meter.Executed);
      Assert.Equal(1, meter2.Executed);
      // A single image is not a grabber, so the grab checkbox stays disabled.
      Assert.False(Reflect.Get<CheckBox>(form, "m_cbGrab").Enabled);
    }

    [Theory]
    [InlineData(8)]
    [InlineData(16)]
    public void TheConnectionBoxConnectsTheGraphToTheMeterItShows(int bits)
    {
      SharedImg img = null;
      Cvb.Image.CreateGenericImageDT(1, 8, 8, bits, ref img);
      meter.Image = img;
      var box = Reflect.Get<CheckBox>(form, "m_cbConnectionLightmeter");

      // Clearing and then setting the box makes it connect even if it was already checked; a
      // 16-bit image connects the second meter's list.
      box.Checked = false;
      box.Checked = true;
      Assert.Equal(new List<long> { bits == 16 ? meter2.List : meter.List }, GraphLists);

      box.Checked = false;
      Assert.Empty(GraphLists);
    }

    [Fact]
    public void LoadMeasuresTheWholeNewImage()
    {
      Assert.True(Source.LoadImage(Grey("a.bmp", 90)));
      // The graph is connected first, so the test can check that loading keeps the first meter's
      // list.
      Reflect.Call(form, "connectGraph");

      // The file dialog is cancelled: the loaded image stays and the area becomes all of it.
      Dialogs.Dismiss(() => Reflect.Call(form, "m_btnLoad_Click", form, EventArgs.Empty));

      // The area spans the 40×30 image: origin (0,0), X1 at 40 along the top edge and Y2 at 30
      // down the left edge.
      Assert.Equal(new[] { 0.0, 0, 40, 0, 0, 30 }, meter.Areas[0]);
      Assert.Equal(new List<long> { meter.List }, GraphLists);
      Assert.Equal(1000, meter.Densities[0]);
    }

    [Fact]
    public void SnapAndGrabMeasureEachNewFrame()
    {
      string list = TestImages.Emu(Path.Combine(dir, "l.emu"), Grey("a.bmp", 90), Grey("b.bmp", 160));
      Assert.True(Source.LoadImage(list));
      int before = meter.Executed;
      Assert.True(Reflect.Get<Button>(form, "m_btnSnap").Enabled);

      // A snap advances to the second frame, whose background at (20, 5) is 160.
      Reflect.Call(form, "m_btnSnap_Click", form, EventArgs.Empty);
      Assert.Equal(160, Pixels.At(meter.Image, 20, 5));
      Assert.True(meter.Executed > before);

      Reflect.Get<CheckBox>(form, "m_cbGrab").Checked = true;
      // At least four more executions while grabbing show that new frames keep being measured.
      Assert.True(TestImages.PumpUntil(() => meter.Executed >= before + 4));
      Reflect.Get<CheckBox>(form, "m_cbGrab").Checked = false;
      Assert.False(Source.Grab);
    }
  }
}
