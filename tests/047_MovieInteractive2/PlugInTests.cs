/*
 * Tests for the MovieInteractive plug-ins, each loaded by file path through a fresh
 * `PlugInServices` host and then driven as the host would drive it: `Initialize`, then the
 * configuration dialog, then `Execute`. Inputs are grey bitmaps written into a per-test folder and
 * loaded as CVB images. They are kept in a list so `Dispose` can release them after the plug-ins
 * are closed. Dialogs are answered by a WinForms timer that spots the newly opened form and calls
 * its private handlers by reflection. Private plug-in state is read the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using MovieInteractive2PlugIn;
using Tests.Support;
using Xunit;
using IMG = Cvb.Image.IMG;

namespace Tests.MovieInteractive2
{
  /// <summary>Each plug-in as the host loads it from its plug-in folder, configured in its own dialog.</summary>
  public class PlugInTests : IDisposable
  {
    /// <summary>
    /// xUnit builds a new instance for each test, so each test writes its bitmaps into a folder of
    /// its own.
    /// </summary>
    private readonly string dir = TestImages.NewFolder();
    private readonly PlugInServices host = new PlugInServices();
    /// <summary>
    /// Every image loaded by `Grey` is added here and released in `Dispose`.
    /// </summary>
    private readonly List<IMG> images = new List<IMG>();

    /// <summary>
    /// The static constructor runs once, before the first test instance is built, so
    /// `PlugInFolder.Provide` runs once per test run of this class.
    /// </summary>
    static PlugInTests()
    {
      PlugInFolder.Provide();
    }

    public void Dispose()
    {
      // The plug-ins are closed before the images they were given are released.
      host.ClosePlugins();
      foreach (var img in images)
        Cvb.Image.ReleaseObj(img);
    }

    private IMovieInteractive2PlugIn Load(string name)
    {
      // The path is built from the base directory and the plug-in name; for example, "MIAPresize"
      // gives "<base>MovieInteractive PlugIns/MIAPresize.dll". A null from `AddPlugin`, as for a
      // file that is no assembly, would throw on `.Instance` here.
      return host.AddPlugin(AppDomain.CurrentDomain.BaseDirectory + "MovieInteractive PlugIns" + Path.DirectorySeparatorChar + name + ".dll").Instance;
    }

    private IMG Grey(int width, int height, Func<int, int, byte> pixel)
    {
      IMG img;
      // The file name is the current image count, so the images of one test land in "0.bmp",
      // "1.bmp" and so on and never overwrite each other.
      Assert.True(Cvb.Image.LoadImageFile(TestImages.Grey(Path.Combine(dir, images.Count + ".bmp"), width, height, pixel), out img));
      images.Add(img);
      return img;
    }

    /// <summary>Opens the plug-in's dialog; once shown, the answer acts on it.</summary>
    private static void Configure(IMovieInteractive2PlugIn plugIn, IMG image, Action<Form> answer)
    {
      bool done = false;
      // Forms already open are snapshotted, so only a form that appears after this point counts as
      // the dialog.
      var before = Application.OpenForms.Cast<Form>().ToList();
      using (var timer = new Timer { Interval = 50 })
      {
        // WinForms timer ticks run on this thread, so they can fire only while the dialog's own
        // message loop is running inside `ShowConfigurationDialog`.
        timer.Tick += (s, e) =>
        {
          var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !before.Contains(f));
          // `done` makes the answer run once, even though ticks keep arriving until the dialog is
          // gone.
          if (dialog != null && !done)
          {
            done = true;
            answer(dialog);
          }
        };
        timer.Start();
        Assert.True(plugIn.ShowConfigurationDialog(image));
      }
      // Fails the test if the dialog never became visible and so was never answered.
      Assert.True(done);
    }

    /// <summary>
    /// Calls the dialog's private OK handler directly instead of clicking a button.
    /// </summary>
    private static void Apply(Form dialog) { Reflect.Call(dialog, "usOkay_Clicked", dialog, EventArgs.Empty); }

    private static IMG Run(IMovieInteractive2PlugIn plugIn, IMG image)
    {
      IMG output;
      // The input is passed as both image arguments.
      Assert.True(plugIn.Execute(image, image, out output));
      return output;
    }

    /// <summary>
    /// Encodes both dimensions in one number: width * 1000 + height, so 8 x 6 gives 8006 and 4 x 3
    /// gives 4003.
    /// </summary>
    private static double Size(IMG img) { return Cvb.Image.ImageWidth(img) * 1000 + Cvb.Image.ImageHeight(img); }

    [Fact]
    public void ResizeScalesByThePercentageSetInItsDialog()
    {
      var resize = Load("MIAPresize");
      var input = Grey(8, 6, (x, y) => (byte)(x * 10 + y));
      Assert.True(resize.Initialize(input, out IMG first));
      Assert.Equal(8006, Size(first));

      // Only the X scaling field is set to 50; the assertions below expect both dimensions to be
      // halved.
      Configure(resize, input, dialog => { Reflect.Get<NumericUpDown>(dialog, "nudScalingX").Value = 50; Apply(dialog); });
      var output = Run(resize, input);

      Assert.Equal(4003, Size(output));
      // Input pixels are x * 10 + y, so output (1, 1) must equal input (3, 3), which is 33.
      Assert.Equal(Cvb.Image.PixVal(input, 0, 3, 3), Cvb.Image.PixVal(output, 0, 1, 1));
    }

    [Fact]
    public void AoiCutKeepsItsAreaAcrossTheDialogAndCropsToTheDraggedOne()
    {
      var cut = Load("MIAPaoiCut");
      var input = Grey(8, 6, (x, y) => (byte)(x * 10 + y));
      Assert.True(cut.Initialize(input, out IMG first));
      // Opening and applying the dialog twice with no selection must leave the full 8 x 6 area in
      // place.
      Configure(cut, input, Apply);
      Configure(cut, input, Apply);
      Assert.Equal(8006, Size(Run(cut, input)));

      // A drag from (2, 1) to (5, 3), as the display reports it: origin, bottom left, top right.
      Configure(cut, input, dialog => { Reflect.Get<AxCVdisplay>(dialog, "cvDisp").SetSelectedArea(2, 1, 2, 3, 5, 1); Apply(dialog); });
      var output = Run(cut, input);

      // Columns 2 to 5 and rows 1 to 3 give 4 x 3; output (0, 0) is input (2, 1) = 21, and output
      // (3, 2) is input (5, 3) = 53.
      Assert.Equal(4003, Size(output));
      Assert.Equal(21, Cvb.Image.PixVal(output, 0, 0, 0));
      Assert.Equal(53, Cvb.Image.PixVal(output, 0, 3, 2));
    }

    [Fact]
    public void HistogramTriggerKeepsFramesBrightInItsAreaAndHoldsOnlyForItsTime()
    {
      var trigger = Load("MIAPhistoTrigger");
      var bright = Grey(8, 6, (x, y) => 200);
      // Only columns 0 and 1 are bright (250); the rest is 20.
      var dark = Grey(8, 6, (x, y) => (byte)(x < 2 ? 250 : 20));
      Assert.True(trigger.Initialize(bright, out IMG same));
      Configure(trigger, bright, Apply);
      // After applying defaults, the trigger area is the whole 8 x 6 image.
      Assert.Equal(new System.Drawing.Rectangle(0, 0, 8, 6), Reflect.Get<System.Drawing.Rectangle>(Reflect.Get<object>(trigger, "m_Data"), "Rect"));

      Assert.True(trigger.Execute(bright, bright, out same));
      Assert.False(trigger.Execute(dark, dark, out same));

      // The dialog's preview has its own hold time, counted from the construction when nothing triggered.
      object data = Reflect.Get<object>(trigger, "m_Data");
      Reflect.Set(data, "uiProceed", 50u);
      System.Threading.Thread.Sleep(100);
      // `ExecutionCaller` is a type in the plug-in's own assembly, so its value 1 is built by
      // reflection.
      var caller = Enum.ToObject(trigger.GetType().Assembly.GetType("MIAPhistoTrigger.ExecutionCaller"), 1);
      var args = new object[] { caller, dark, data, 0u, 0u };
      // The first public `Execute` with five parameters is chosen, which sets it apart from the
      // three-parameter interface method. Its arguments go in an array so the value written into
      // the fourth one can be read back.
      Assert.False((bool)trigger.GetType().GetMethods().First(m => m.Name == "Execute" && m.GetParameters().Length == 5).Invoke(trigger, args));
      Assert.Equal(78u, args[3]);
    }

    [Fact]
    public void NormalizationGivesTheTargetMeanAndVarianceAndPreviewsAStillImage()
    {
      var normalization = Load("MIAPnormalization");
      // Each row runs from 50 to 110 in steps of 4.
      var input = Grey(16, 16, (x, y) => (byte)(50 + x * 4));
      Assert.True(normalization.Initialize(input, out IMG first));
      long preview = 0;
      Configure(normalization, input, dialog => { preview = Reflect.Get<AxCVdisplay>(dialog, "cvDisp").Image; Apply(dialog); });
      // The dialog's display must hold a non-zero image handle.
      Assert.NotEqual(0, preview);

      var output = Run(normalization, input);

      // `i % 16` is the column and `i / 16` the row, covering all 256 pixels.
      var values = Enumerable.Range(0, 256).Select(i => (double)Cvb.Image.PixVal(output, 0, i % 16, i / 16)).ToList();
      double mean = values.Average(), variance = values.Select(v => (v - mean) * (v - mean)).Average();
      Assert.InRange(mean, 127.5, 128.5);
      // A variance between 60 and 68 is a standard deviation of about 8.
      Assert.InRange(variance, 60, 68);
    }

    [Fact]
    public void BayerConversionDemosaicsAndItsHalfModeGivesHalfTheSize()
    {
      var bayer = Load("MIAPBayerConversion");
      // Green/red rows above blue/green rows: red 200, green 100, blue 50.
      var raw = Grey(8, 6, (x, y) => (byte)((x + y) % 2 == 0 ? 100 : y % 2 == 0 ? 200 : 50));
      Assert.True(bayer.Initialize(raw, out IMG first));
      var rgb = Run(bayer, raw);
      Assert.Equal(8006, Size(rgb));
      // Pixel (3, 3) sits on an odd row and odd column, a green site of the blue/green rows, yet
      // all three planes must come out as the full colour.
      Assert.Equal(new[] { 200, 100, 50 }, Enumerable.Range(0, 3).Select(p => Cvb.Image.PixVal(rgb, p, 3, 3)));

      // The private handler of the half-size option is called directly.
      Configure(bayer, raw, dialog => { Reflect.Call(dialog, "rbHalf_Click", dialog, EventArgs.Empty); Apply(dialog); });
      var half = Run(bayer, raw);

      Assert.Equal(4003, Size(half));
      Assert.Equal(new[] { 200, 100, 50 }, Enumerable.Range(0, 3).Select(p => Cvb.Image.PixVal(half, p, 1, 1)));
    }

    [Fact]
    public void FrameSkippingKeepsOneFrameThenDropsTheNumberSetInItsDialog()
    {
      var skipping = Load("MIAPFrameSkipping");
      var input = Grey(4, 4, (x, y) => 1);
      Assert.True(skipping.Initialize(input, out IMG same));
      Configure(skipping, input, dialog => { Reflect.Set(dialog, "FramesToSkip", 2); Apply(dialog); });
      // The parameterless `Initialize` is called after configuring and before frames are counted.
      skipping.Initialize();

      // Seven frames are pushed through, and each `Execute` result records whether that frame is
      // kept.
      var kept = Enumerable.Range(0, 7).Select(i => skipping.Execute(input, input, out same)).ToArray();

      Assert.Equal(new[] { true, false, false, true, false, false, true }, kept);

      // A number set below the running count takes over at once.
      skipping.Execute(input, input, out same);
      // After these two calls, two frames have been dropped since the last kept one, so the new
      // value 1 is already reached.
      skipping.Execute(input, input, out same);
      Configure(skipping, input, dialog => { Reflect.Set(dialog, "FramesToSkip", 1); Apply(dialog); });
      Assert.Equal(new[] { true, false, true }, Enumerable.Range(0, 3).Select(i => skipping.Execute(input, input, out same)));
    }

    [Fact]
    public void AFileThatIsNoAssemblyIsReportedAndLoadsNoPlugIn()
    {
      string junk = Path.Combine(dir, "native.dll");
      // Writes a five-byte file that is not a valid assembly.
      File.WriteAllBytes(junk, new byte[] { 0x4d, 0x5a, 1, 2, 3 });
      AvailablePlugin loaded = null;

      // `Dismiss` returns the dialogs it closed; `loaded` keeps its null unless `AddPlugin`
      // returns.
      var shown = Dialogs.Dismiss(() => loaded = host.AddPlugin(junk));

      Assert.Single(shown);
      Assert.Null(loaded);
    }
  }
}
