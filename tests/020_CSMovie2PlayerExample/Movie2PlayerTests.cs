/*
 * Drives the Movie2 player form on a generated three-frame video whose frames each hold one bright
 * column. The display pixel on row 5 at that column therefore tells which frame is shown. An
 * optional text file gives one metadata line per frame. Start writes the default video under
 * Tutorial/Movie2/Videos, sets CVB, shows the form and runs its load handler. One test skips the
 * video to see the form without it. Loading and saving answer the file dialog through
 * FileDialogs.Answer, and message boxes are closed through Dialogs.Dismiss.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using CSMovie2PlayerExample;
using Tests.Support;
using Xunit;

namespace Tests.CSMovie2PlayerExample
{
  public class Movie2PlayerTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly Form1 form = new Form1();

    public void Dispose() => form.Dispose();

    // A "video" of three frames (a bright bar at column 10, 20, 30) served from the image list beside it,
    // with one metadata line per frame when withMetaData.
    private string Video(string folder, string name, bool withMetaData)
    {
      Directory.CreateDirectory(folder);
      var frames = new string[3];
      for (int k = 0; k < 3; k++)
      {
        // Frames 0, 1 and 2 put value 250 at columns 10, 20 and 30, and 20 elsewhere.
        int column = 10 * (k + 1);
        frames[k] = TestImages.Grey(Path.Combine(folder, name + k + ".bmp"), 40, 30, (x, y) => x == column ? (byte)250 : (byte)20);
      }
      TestImages.Emu(Path.Combine(folder, name + ".emu"), frames);
      if (withMetaData)
        File.WriteAllLines(Path.Combine(folder, name + ".txt"), new[] { "t=0", "t=40", "t=80" });
      // The video file itself is not read.
      File.WriteAllBytes(Path.Combine(folder, name + ".avi"), new byte[0]);
      return Path.Combine(folder, name + ".avi");
    }

    private void Start()
    {
      Video(Path.Combine(dir, "Tutorial", "Movie2", "Videos"), "Movie2VideoWithTimestamp", true);
      Environment.SetEnvironmentVariable("CVB", dir);
      form.Show();
      Reflect.Call(form, "Form1_Load", form, EventArgs.Empty);
    }

    private AxCVimage Source => Reflect.Get<AxCVimage>(form, "m_cvImage");
    private AxCVdisplay Display => Reflect.Get<AxCVdisplay>(form, "m_cvDisplay");
    private TextBox MetaData => Reflect.Get<TextBox>(form, "_MetaDataTextBox");
    private bool Enabled(string control) => Reflect.Get<Control>(form, control).Enabled;
    private void Click(string handler) => Reflect.Call(form, handler, form, EventArgs.Empty);
    /// <summary>
    /// Row 5 lies inside the 30-row frame; any row would show the column.
    /// </summary>
    private bool BarAt(int column) => Pixels.At(Display.Image, column, 5) == 250;

    [Fact]
    public void StartPlaysTheDefaultVideo()
    {
      Start();

      Assert.Equal(Source.Image, Display.Image);
      Assert.True(BarAt(10));
      Assert.True(Enabled("m_btnSave") && Enabled("m_btnSnap") && Enabled("m_cbGrab") && Enabled("m_btnProperties"));
      // No metadata text before the first snap, even with the file present.
      Assert.Equal("", MetaData.Text);
    }

    [Fact]
    public void WithoutTheDefaultVideoOnlyLoadingIsOffered()
    {
      Environment.SetEnvironmentVariable("CVB", dir);
      form.Show();
      Reflect.Call(form, "Form1_Load", form, EventArgs.Empty);

      Assert.False(Enabled("m_btnSave") || Enabled("m_btnSnap") || Enabled("m_cbGrab") || Enabled("m_btnProperties"));
      Assert.True(Enabled("m_btnLoad"));
    }

    [Fact]
    public void SnapShowsTheNextFrameAndItsMetaData()
    {
      Start();
      Click("m_btnSnap_Click");

      Assert.True(BarAt(20));
      // Metadata may arrive after the frame, so the test pumps until it appears.
      Assert.True(TestImages.PumpUntil(() => MetaData.Text == "t=40"));
    }

    [Fact]
    public void GrabPlaysTheFramesInTurn()
    {
      Start();
      var grab = Reflect.Get<CheckBox>(form, "m_cbGrab");
      grab.Checked = true;
      Assert.True(TestImages.PumpUntil(() => MetaData.Text == "t=80" && BarAt(30)));
      // After the last frame (column 30) playing wraps to the first (column 10).
      Assert.True(TestImages.PumpUntil(() => MetaData.Text == "t=0" && BarAt(10)));

      // Snapping stops playing first.
      Click("m_btnSnap_Click");
      Assert.False(grab.Checked);
      Assert.False(Source.Grab);
    }

    [Fact]
    public void LoadingAnotherVideoDropsTheOldMetaDataCallback()
    {
      Start();
      string other = Video(Path.Combine(dir, "other"), "plain", false);
      // The other video has no metadata file; loading it must clear the callback cookie and still
      // allow snapping.
      FileDialogs.Answer(other, () => Click("m_btnLoad_Click"));

      Assert.Equal("No MetaData available", MetaData.Text);
      Assert.Equal(IntPtr.Zero, Reflect.Get<IntPtr>(form, "m_MetaDataCallbackCookie"));
      Click("m_btnSnap_Click");
      // Snapping from the new video's first frame shows its second frame, column 20.
      Assert.True(BarAt(20));
    }

    [Fact]
    public void SaveWritesTheFrameShown()
    {
      Start();
      Click("m_btnSnap_Click");
      string file = Path.Combine(dir, "frame.bmp");
      FileDialogs.Answer(file, () => Click("m_btnSave_Click"));

      Cvb.SharedImg saved = null;
      Assert.True(Cvb.Image.LoadImageFile(file, ref saved));
      // One snap from the start shows frame 1, so the saved image has its bar at column 20.
      Assert.Equal(250, Pixels.At(saved, 20, 5));
    }

    [Fact]
    public void PropertiesShowTheGrabbedImage()
    {
      Start();
      var shown = Dialogs.Dismiss(() => Click("m_btnProperties_Click"));

      Assert.Single(shown);
      // The dialog text reports the 40 x 30 single 8-bit plane of the generated frames.
      Assert.StartsWith("Grabber Properties|Image: 40 x 30, 1 plane(s) of 8 bits", shown[0]);
      Assert.Contains("Metadata: available", shown[0]);
    }
  }
}
