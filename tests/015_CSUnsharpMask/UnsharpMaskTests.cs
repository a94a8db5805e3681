/*
 * Drives the unsharp mask program's Form1 through its own handlers on synthetic grey images. Each
 * test gets a fresh folder and form; Start points the CVB variable at that folder and runs the
 * load handler, so it has to come first, and SetupUI follows each image load before any
 * processing. The checks read result pixels, the status text, the grab check box and the count of
 * live image handles.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using CSUnsharpMask;
using Tests.Support;
using Xunit;

namespace Tests.CSUnsharpMask
{
  public class UnsharpMaskTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly Form1 form = new Form1();

    // A dark frame with a bright square: flat areas far from the edges and sharp edges.
    private string Square(string name, byte inside) =>
      TestImages.Grey(Path.Combine(dir, name), 64, 48, (x, y) => x >= 16 && x < 48 && y >= 12 && y < 36 ? inside : (byte)40);

    private AxCVimage Source => Reflect.Get<AxCVimage>(form, "axCVimage");
    private AxCVdisplay Result => Reflect.Get<AxCVdisplay>(form, "axCVdisplay2");

    private void Start()
    {
      // Start reads CVB; the first test puts Tutorial/Clara.bmp under this folder and expects it
      // to load, while the second, without it, expects empty displays.
      Environment.SetEnvironmentVariable("CVB", dir);
      Directory.CreateDirectory(Path.Combine(dir, "Tutorial"));
      Reflect.Call(form, "Form1_Load", form, EventArgs.Empty);
    }

    public void Dispose() => form.Dispose();

    [Fact]
    public void StartLoadsTheDefaultImageAndShowsTheSharpenedResult()
    {
      // Made here so the copy below has a target; Start's own call then finds the folder already
      // there.
      Directory.CreateDirectory(Path.Combine(dir, "Tutorial"));
      File.Copy(Square("s.bmp", 200), Path.Combine(dir, "Tutorial", "Clara.bmp"));
      Start();

      Assert.Equal(Source.Image, Reflect.Get<AxCVdisplay>(form, "axCVdisplay1").Image);
      Assert.NotEqual(0, Result.Image);
      // Two decimals are required, e.g. "Processing took 3.25 ms".
      Assert.Matches(@"^Processing took \d+\.\d\d ms$", Result.StatusUserText);
    }

    [Fact]
    public void StartWithoutTheDefaultImageOpensEmpty()
    {
      Start();

      // A handle of 0 stands for no image.
      Assert.Equal(0, Source.Image);
      Assert.Equal(0, Result.Image);
      Assert.False(Reflect.Get<CheckBox>(form, "cbGrab").Enabled);
    }

    [Fact]
    public void ExecuteKeepsFlatAreasAndSharpensAtEdges()
    {
      Start();
      Assert.True(Source.LoadImage(Square("a.bmp", 200)));
      Reflect.Call(form, "SetupUI");
      Reflect.Call(form, "bExecute_Click", form, EventArgs.Empty);

      // Far from any edge the mask is empty, so the original pixels stay.
      Assert.Equal(40, Pixels.At(Result.Image, 2, 2));
      // In Square, 200 fills x 16..47 and y 12..35 and 40 fills the rest: (2,2) lies deep in the
      // frame and (32,24) at the square's centre, while (16,24) and (15,24) straddle its left
      // edge.
      Assert.Equal(200, Pixels.At(Result.Image, 32, 24));
      // On the edge the sharpened image takes over: the bright side overshoots, the dark side undershoots.
      Assert.True(Pixels.At(Result.Image, 16, 24) > 200);
      Assert.True(Pixels.At(Result.Image, 15, 24) < 40);
    }

    [Fact]
    public void ChangingTheDilationSizeReprocesses()
    {
      Start();
      // Inside 70 against 40 gives an edge of only 30 grey levels.
      Source.LoadImage(Square("a.bmp", 70));
      Reflect.Call(form, "SetupUI");
      var size = Reflect.Get<NumericUpDown>(form, "nudDilationMask");

      // Changing the value by itself reruns the processing, so the result is read between the two
      // settings.
      size.Value = 1;
      var first = All(Result.Image);
      size.Value = 9;

      // On a weak edge the gradient does not saturate the mask: dilating and smoothing it changes how
      // much of the sharpened image is taken.
      Assert.NotEqual(first, All(Result.Image));
    }

    [Fact]
    public void RunsWithoutDilationLeaveNoImageBehind()
    {
      Start();
      Source.LoadImage(Square("a.bmp", 200));
      Reflect.Call(form, "SetupUI");
      Reflect.Get<NumericUpDown>(form, "nudDilationMask").Value = 1;
      // Taken after the setup, so only what the three runs leave alive would raise the count.
      int live = LiveObjects();

      for (int i = 0; i < 3; i++)
        Reflect.Call(form, "bExecute_Click", form, EventArgs.Empty);

      // Every run's intermediate images are released once their wrappers are gone.
      Assert.Equal(live, LiveObjects());
    }

    private static int LiveObjects()
    {
      // Collecting and running finalizers first leaves only handles whose wrappers are still
      // reachable.
      GC.Collect();
      GC.WaitForPendingFinalizers();
      // Reads the private static table that Cvb.Handles keeps and counts it while holding the
      // table's lock.
      var table = (System.Collections.ICollection)typeof(Cvb.Image).Assembly.GetType("Cvb.Handles")
        .GetField("table", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
      lock (table) return table.Count;
    }

    private static byte[] All(long image)
    {
      var all = new byte[64 * 48];
      // Row-major over 64x48: index 130 reads (130 % 64, 130 / 64) = (2, 2).
      for (int i = 0; i < all.Length; i++) all[i] = Pixels.At(image, i % 64, i / 64);
      return all;
    }

    [Fact]
    public void GrabProcessesEveryFrameAndRefusesToCloseMeanwhile()
    {
      Start();
      var list = TestImages.Emu(Path.Combine(dir, "frames.emu"), Square("f1.bmp", 200), Square("f2.bmp", 120));
      Assert.True(Source.LoadImage(list));
      Reflect.Call(form, "SetupUI");
      var grab = Reflect.Get<CheckBox>(form, "cbGrab");
      Assert.True(grab.Enabled);
      var seen = new System.Collections.Generic.HashSet<byte>();
      // Each snapped frame adds the centre pixel of its result; 200 and 120 are both kept at the
      // centre, so two distinct values show that both frames were processed.
      Source.ImageSnaped += (s, e) => seen.Add(Pixels.At(Result.Image, 32, 24));

      grab.Checked = true;
      Assert.True(TestImages.PumpUntil(() => seen.Count == 2));
      var closing = new CancelEventArgs();
      // Closing while grabbing is cancelled and shows exactly one message, which Dismiss closes.
      var shown = Dialogs.Dismiss(() => Reflect.Call(form, "Form1_Closing", form, closing));
      Assert.True(closing.Cancel);
      Assert.Single(shown);

      // Once grabbing stops, the same close goes through.
      grab.Checked = false;
      closing = new CancelEventArgs();
      Reflect.Call(form, "Form1_Closing", form, closing);
      Assert.False(closing.Cancel);
    }
  }
}
