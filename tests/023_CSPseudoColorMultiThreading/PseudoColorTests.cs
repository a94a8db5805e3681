/*
 * Drives the pseudo-colour form through its private handlers and fields and checks the colours its
 * two tables give a grey ramp. The constructor points CVB at a fresh, empty folder, builds the
 * form while collecting the dialogs it raises, and then shows it. Process calls the process
 * button's handler, and Idle then pumps messages until all three background workers are free, so
 * each assertion reads a finished result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using CSPseudoColorMultiThreading;
using Tests.Support;
using Xunit;

namespace Tests.CSPseudoColorMultiThreading
{
  public class PseudoColorTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly List<string> startMessages;
    private MainForm form;

    public PseudoColorTests()
    {
      Environment.SetEnvironmentVariable("CVB", dir + "/");
      // form is assigned inside the lambda, so the dialogs raised during construction end up in
      // startMessages and the form is still available afterwards.
      startMessages = Dialogs.Dismiss(() => form = new MainForm());
      form.Show();
    }

    public void Dispose()
    {
      Source.Grab = false;
      form.Dispose();
    }

    private AxCVimage Source => Reflect.Get<AxCVimage>(form, "axCVimage");
    private AxCVdisplay Result => Reflect.Get<AxCVdisplay>(form, "axCVdisplay");

    // A ramp: column x has grey value x.
    private string Ramp(string name, int offset = 0) => TestImages.Grey(Path.Combine(dir, name), 256, 4, (x, y) => (byte)((x + offset) % 256));

    /// <summary>
    /// Reads planes 0, 1 and 2 at row 0 of column x. On a ramp, column 64 holds grey 64, so
    /// Rgb(image, 64) gives the colour the table maps grey 64 to.
    /// </summary>
    private static int[] Rgb(long image, int x) => Enumerable.Range(0, 3).Select(p => (int)Pixels.At(image, x, 0, p)).ToArray();

    private List<string> Process()
    {
      var shown = Dialogs.Dismiss(() => Reflect.Call(form, "buttonProcess_Click", form, EventArgs.Empty));
      Idle();
      return shown;
    }

    // The workers count as busy until their completions, posted to the message loop, are handled.
    private void Idle() => TestImages.PumpUntil(() => !new[] { "backgroundWorker1", "backgroundWorker2", "backgroundWorker3" }.Any(w => Reflect.Get<BackgroundWorker>(form, w).IsBusy));

    [Fact]
    public void StartShowsBothTablesOnRampsAndReportsTheMissingVideo()
    {
      Assert.Equal(new[] { "Error|OK " }, startMessages);
      // Grey 64 lies halfway between the levels 42 and 86.
      Assert.Equal(new[] { 198, 35, 125 }, Rgb(Reflect.Get<AxCVdisplay>(form, "axCVdisplayLUT1").Image, 64));
      Assert.Equal(new[] { 0, 110, 195 }, Rgb(Reflect.Get<AxCVdisplay>(form, "axCVdisplayLUT2").Image, 64));
    }

    [Fact]
    public void ProcessColoursTheImageWithTheTableChosen()
    {
      Assert.True(Source.LoadImage(Ramp("ramp.bmp")));
      Assert.Equal(Source.Image, Result.Image);
      Process();
      Assert.Equal(new[] { 198, 35, 125 }, Rgb(Result.Image, 64));
      // Matches text such as 12.3456 ms: digits, a point, exactly four decimals.
      Assert.Matches(@"^\d+\.\d{4} ms$", Reflect.Get<Label>(form, "labelProcTime").Text);

      // With the second radio button checked, the next Process maps the same grey 64 through the
      // second table.
      Reflect.Get<RadioButton>(form, "radioButtonLUT2").Checked = true;
      Process();
      Assert.Equal(new[] { 0, 110, 195 }, Rgb(Result.Image, 64));
    }

    [Fact]
    public void ProcessWithoutAnImageReportsTheFailure()
    {
      Assert.Equal(new[] { "Error|OK " }, Process());
    }

    [Fact]
    public void CancelledLoadAndSaveAreReported()
    {
      // With the file dialogs dismissed, a load is reported as a warning and a save as an error.
      Assert.Contains(Dialogs.Dismiss(() => Reflect.Call(form, "buttonLoadImage_Click", form, EventArgs.Empty)), m => m.StartsWith("Warning|"));
      Assert.Contains(Dialogs.Dismiss(() => Reflect.Call(form, "buttonSaveImage_Click", form, EventArgs.Empty)), m => m.StartsWith("Error|"));
    }

    [Fact]
    public void GrabColoursEveryFrameAndTheStillImageWhenStopped()
    {
      // The second frame is offset by 100, so column 64 holds grey 64 in the first frame and grey
      // 164 in the second.
      var list = TestImages.Emu(Path.Combine(dir, "frames.emu"), Ramp("a.bmp"), Ramp("b.bmp", 100));
      // Frames far enough apart for the workers' completions to come in between (Mono may run a due
      // timer before them).
      File.WriteAllText(list, File.ReadAllText(list).Replace("Delay = 10", "Delay = 100"));
      Assert.True(Source.LoadImage(list));
      var grab = Reflect.Get<CheckBox>(form, "checkBoxGrab");
      Assert.True(grab.Enabled);
      var seen = new HashSet<int>();
      Source.ImageSnaped += (s, e) => seen.Add(Pixels.At(Result.Image, 64, 0));

      grab.Checked = true;
      // Grey 64 and grey 164 (the second frame) in red.
      Assert.True(TestImages.PumpUntil(() => seen.SetEquals(new[] { 198, 255 })));
      // Grabbing is stopped and the workers are drained both before and after the checkbox is
      // cleared, so the final result comes from the still image the source stopped on.
      Source.Grab = false;
      Idle();
      grab.Checked = false;
      Idle();
      // The expected red depends on the frame the source stopped on: grey 64 gives 198, and
      // otherwise the pixel is grey 164 and gives 255.
      Assert.Equal(Pixels.At(Source.Image, 64, 0) == 64 ? 198 : 255, Pixels.At(Result.Image, 64, 0));
    }
  }
}
