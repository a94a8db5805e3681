/*
 * Runs the MovieInteractive2 host form through reflection. Sources are opened by handing an image
 * to an input tile, plug-ins are added through the form's list boxes, and outputs are chosen by
 * filename and checked. The plug-in folder is provided once by the static constructor before any
 * form is built. Recording runs through Answer, whose timer deals with the start, stop and message
 * dialogs that the modal flow opens. Settings written on closing are reset afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using MovieInteractive2;
using MovieInteractive2PlugIn;
using Tests.Support;
using Xunit;

namespace Tests.MovieInteractive2
{
  /// <summary>The host looks for its plug-ins in BaseDirectory + "MovieInteractive PlugIns"; the test runner's
  /// base directory has no closing separator, so the build's plug-in folder is copied to where the host looks.</summary>
  public static class PlugInFolder
  {
    /// <summary>
    /// Path.Combine adds the separator that the host's own concatenation leaves out.
    /// </summary>
    public static readonly string Built = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MovieInteractive PlugIns");

    public static void Provide()
    {
      string looked = AppDomain.CurrentDomain.BaseDirectory + "MovieInteractive PlugIns";
      // When both paths resolve to the same folder, nothing is copied.
      if (Path.GetFullPath(looked) == Path.GetFullPath(Built))
        return;
      Directory.CreateDirectory(looked);
      foreach (string dll in Directory.GetFiles(Built, "*.dll"))
        File.Copy(dll, Path.Combine(looked, Path.GetFileName(dll)), true);
    }
  }

  /// <summary>Runs the host as Main builds it: the tiles get their sources as their file dialogs hand them over.</summary>
  public class MovieInteractive2Tests : IDisposable
  {
    /// <summary>
    /// Runs once, before the first test instance creates a form.
    /// </summary>
    static MovieInteractive2Tests()
    {
      PlugInFolder.Provide();
    }

    private readonly string dir = TestImages.NewFolder();
    private readonly fMain form = new fMain();

    public MovieInteractive2Tests()
    {
      // Reading Handle forces the form's window handle to be created; the variable itself is not
      // used.
      var handle = form.Handle;
    }

    public void Dispose()
    {
      // Grabbing is switched off before the form is disposed.
      Reflect.Get<CheckBox>(form, "cbGrab").Checked = false;
      form.Dispose();
    }

    private AxCVdisplay Display => Reflect.Get<AxCVdisplay>(form, "cvDisplay");

    /// <summary>An image list of uniform grey frames with the given values, under the given name.</summary>
    private string List(string name, params byte[] values)
    {
      // Each value gives an 8 x 6 frame file named name0.bmp, name1.bmp and so on, listed in order
      // in the emulator file.
      var files = values.Select((v, i) => TestImages.Grey(Path.Combine(dir, name + i + ".bmp"), 8, 6, (x, y) => v)).ToArray();
      return TestImages.Emu(Path.Combine(dir, name), files);
    }

    /// <summary>Opens a source in a tile as its click handler does after the file dialog.</summary>
    private T Open<T>(string tile, string file) where T : IInputBase
    {
      var input = Reflect.Get<T>(form, tile);
      Cvb.Image.IMG img;
      Assert.True(Cvb.Image.LoadImageFile(file, out img));
      input.TheImage = img;
      // Only the test's own reference is released after the hand-over.
      Cvb.Image.ReleaseObj(img);
      return input;
    }

    /// <summary>Chooses an output as its click handler does after the file dialog.</summary>
    private IOutputBase Output(string tile, string file)
    {
      var output = Reflect.Get<usOutputBase>(form, tile);
      output.Filename = file;
      output.Checked = true;
      // The configured handler runs last, after filename and check state are set.
      Reflect.Call(form, tile + "_OnConfigured");
      return output;
    }

    /// <summary>Runs the action; the start and stop dialogs it opens get the given answers (null: wait for
    /// their own event), other windows (message boxes, plug-in dialogs) are closed with the given result and
    /// their captions returned.</summary>
    private static List<string> Answer(Action action, Action<Form> start, Action<Form> stop = null, DialogResult message = DialogResult.OK)
    {
      var seen = new List<string>();
      // Forms already open are marked handled, so only windows opened by the action are answered.
      var handled = new HashSet<Form>(Application.OpenForms.Cast<Form>());
      // A Windows Forms timer ticks on the UI thread, which the modal dialogs keep pumping, so it
      // can close them while the action is blocked.
      using (var timer = new Timer { Interval = 50 })
      {
        timer.Tick += (s, e) =>
        {
          foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
          {
            if (!f.Visible || f is fMain || handled.Contains(f))
              continue;
            handled.Add(f);
            // A stop dialog with no callback is left to close on its own event.
            if (f is fStartEvent) start(f);
            else if (f is fStopEvent) { if (stop != null) stop(f); }
            else
            {
              seen.Add(f.Text);
              // The result is set before closing, so the caller of ShowDialog receives it.
              f.DialogResult = message;
              f.Close();
            }
          }
        };
        timer.Start();
        action();
      }
      return seen;
    }

    private IMovieInteractive2PlugIn AddPlugIn(string name)
    {
      var available = Reflect.Get<ListBox>(form, "lbAvailablePlugIns");
      // A name that is not found gives index -1, which clears the selection.
      available.SelectedIndex = available.Items.Cast<IMovieInteractive2PlugIn>().ToList().FindIndex(p => p.Name == name);
      Reflect.Call(form, "pbPlugInAdd_Clicked", form, EventArgs.Empty);
      var used = Reflect.Get<ListBox>(form, "lbUsedPlugIns");
      // The newly added plug-in is the last item in the used list.
      return (IMovieInteractive2PlugIn)used.Items[used.Items.Count - 1];
    }

    [Fact]
    public void StartListsThePlugInsFoundBesideTheProgram()
    {
      var names = Reflect.Get<ListBox>(form, "lbAvailablePlugIns").Items.Cast<IMovieInteractive2PlugIn>().Select(p => p.Name).OrderBy(n => n);
      Assert.Equal(new[] { "AOIcut", "Bayer to RGB Conversion", "Frame skipping", "Image normalization", "Resize", "Software trigger using histogram data" }, names);
    }

    [Fact]
    public void AnEmulatorShowsItsFramesAndSeeks()
    {
      // Three frames of grey 10, 20 and 30.
      var emu = Open<usInputEMU>("usInputEMU", List("seq.emu", 10, 20, 30));

      Assert.Equal((long)emu.TheImage, Display.Image);
      var frames = Reflect.Get<TrackBar>(form, "tbFrames");
      // The track bar runs from frame 0 to the frame count minus one.
      Assert.Equal(2, frames.Maximum);
      frames.Value = 2;
      Reflect.Call(form, "tbFrames_Scroll", form, EventArgs.Empty);
      Assert.Equal(30, Pixels.At(Display.Image, 3, 3));
      Assert.Equal("Current frame number: 2", Reflect.Get<Label>(form, "lblFrameNumber").Text);
    }

    [Fact]
    public void AVideoFileTellsItsFrameCountAndSeeks()
    {
      // The video stand-in serves clip.avi from the image list clip.emu beside it.
      List("clip.emu", 10, 20, 30, 40);
      File.WriteAllText(Path.Combine(dir, "clip.avi"), "");
      var video = Open<usInputAVI>("usInputAVI", Path.Combine(dir, "clip.avi"));

      // Four frames listed in clip.emu.
      Assert.Equal(4, video.NumFrames);
      video.FrameNumber = 3;
      Assert.Equal(40, Pixels.At(Display.Image, 0, 0));
      Assert.Equal(3, video.FrameNumber);
    }

    [Fact]
    public void ACameraGrabsLiveWithItsTimestampWrittenInAndStopsItsWorker()
    {
      var camera = Open<usInputVIN>("usInputVIN", List("cam.vin", 200, 210));
      Assert.True(Reflect.Get<RadioButton>(form, "rbCameraTimestamp").Enabled);
      Reflect.Get<RadioButton>(form, "rbCameraTimestamp").Checked = true;

      var seen = new HashSet<byte>();
      Reflect.Get<CheckBox>(form, "cbGrab").Checked = true;
      // Each poll records the pixel at (7, 5); the condition holds once two different grey values
      // have been seen, which shows that live frames are arriving.
      Assert.True(TestImages.PumpUntil(() => seen.Add(Pixels.At(Display.Image, 7, 5)) && seen.Count >= 2 || seen.Count >= 2));
      // The acquisition thread inside the tile's grab object, read before grabbing stops.
      var worker = Reflect.Get<System.Threading.Thread>(Reflect.Get<object>(camera, "grab"), "m_ctAcquistion");
      // The text of the timestamp is written into the frame in grey value 0.
      Assert.True(TestImages.PumpUntil(() => Enumerable.Range(0, 48).Any(i => Pixels.At(Display.Image, i % 8, i / 8) == 0)));
      Reflect.Get<CheckBox>(form, "cbGrab").Checked = false;

      // Unchecking the box has ended the thread by the time it returns.
      Assert.False(worker.IsAlive);
    }

    [Fact]
    public void TheHintGivesTheDataRateOfAllPlanesOnce()
    {
      string rgb = Path.Combine(dir, "rgb.bmp");
      using (var bmp = new Bitmap(256, 256, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
        bmp.Save(rgb, System.Drawing.Imaging.ImageFormat.Bmp);
      Open<usInputEMU>("usInputEMU", TestImages.Emu(Path.Combine(dir, "rgb.emu"), rgb));
      form.Show();
      Cursor.Position = Display.PointToScreen(new Point(Display.Width / 2, Display.Height / 2));
      // The frame rate the data rate is computed from: 256 x 256 x 3 bytes = 196,608 per frame,
      // times 25 gives 4,915,200 bytes/s, which divided by 1,048,576 is about 4.7.
      Reflect.Set(form, "m_dFPS", 25.0);

      Reflect.Call(form, "OnUpdateImageHint");

      // 256 x 256 pixels of 24 bits at 25 FPS: 4.7 MByte/s.
      Assert.Contains("256x256 pixel, 3 planes, 24 bits per pixel", Reflect.Get<Label>(form, "lblHint").Text);
      Assert.Contains("Data rate is 4.7 MByte/s", Reflect.Get<Label>(form, "lblHint").Text);
    }

    [Fact]
    public void APlugInAddedBehindADroppingOneSeesTheImageTheChainGivesIt()
    {
      Open<usInputEMU>("usInputEMU", List("seq.emu", 10, 20));
      var skipping = AddPlugIn("Frame skipping");
      // One frame is skipped between each pair of kept frames.
      Reflect.Set(skipping, "m_nFramesToSkip", 1);
      var resize = AddPlugIn("Resize");
      Reflect.Set(resize, "m_uiScaleX", 50u);
      // Initialising Resize with the current 8 x 6 image sets its output size before the next
      // plug-in is added.
      resize.Initialize(Cvb.Image.ToCvbIMG(Display.Image), out Cvb.Image.IMG unused);
      // The next frame is one the skipping drops.
      Reflect.Set(skipping, "m_nCurrentFrame", 1);

      var cut = AddPlugIn("AOIcut");

      // Although the next frame is dropped, AOIcut is sized to the half-size 4 x 3 image that
      // Resize produces.
      Assert.Equal(new Rectangle(0, 0, 4, 3), Reflect.Get<Rectangle>(cut, "m_rect"));
    }

    [Fact]
    public void APlugInIsAddedConfiguredInItsDialogAndRemoved()
    {
      Open<usInputEMU>("usInputEMU", List("seq.emu", 10, 20));
      var resize = AddPlugIn("Resize");
      Assert.Equal(8, Cvb.Image.ImageWidth(Cvb.Image.ToCvbIMG(Display.Image)));
      Reflect.Set(resize, "m_uiScaleX", 50u);

      // No start dialog appears here, so the start callback is null; only the plug-in's own dialog
      // is closed and listed.
      var dialogs = Answer(() => Reflect.Call(form, "pbPlugInConfigure_Clicked", form, EventArgs.Empty), null);
      Assert.Equal(new[] { "Resize" }, dialogs);
      Assert.Equal(4, Cvb.Image.ImageWidth(Cvb.Image.ToCvbIMG(Display.Image)));

      Reflect.Call(form, "pbPlugInRemove_Clicked", form, EventArgs.Empty);

      Assert.Empty(Reflect.Get<ListBox>(form, "lbUsedPlugIns").Items);
      // Removing the plug-in brings back the source's full width of 8.
      Assert.Equal(8, Cvb.Image.ImageWidth(Cvb.Image.ToCvbIMG(Display.Image)));
    }

    [Fact]
    public void AnEmulatorRecordsEveryFrameTheChainKeepsAsSingleFiles()
    {
      Open<usInputEMU>("usInputEMU", List("seq.emu", 10, 20, 30, 40));
      // Every second frame passes.
      Reflect.Set(AddPlugIn("Frame skipping"), "m_nFramesToSkip", 1);
      var output = Output("usOutputSingleFiles", Path.Combine(dir, "shot.bmp"));

      // The start dialog is started by calling its Start method.
      var messages = Answer(() => Reflect.Call(form, "pbGetReady_Click", form, EventArgs.Empty), f => Reflect.Call(f, "Start"));

      Assert.Equal(new[] { "Recording ended" }, messages);
      Assert.Equal(2, output.NumFramesRecorded);
      Assert.Equal(10, Pixels.At(Load(Path.Combine(dir, "shot_000000.bmp")), 0, 0));
      Assert.Equal(30, Pixels.At(Load(Path.Combine(dir, "shot_000001.bmp")), 0, 0));
      // Files are numbered from 000000, one for each kept frame, so a third file must not exist.
      Assert.False(File.Exists(Path.Combine(dir, "shot_000002.bmp")));
    }

    [Fact]
    public void ACameraRecordsAVideoFileUntilTheStopFramesAndPostFramesAndItPlaysBack()
    {
      Open<usInputVIN>("usInputVIN", List("cam.vin", 50, 60, 70));
      Reflect.Get<CheckBox>(form, "cbGenerateMetadata").Checked = true;
      Reflect.Get<RadioButton>(form, "rbStopEventDurationFrames").Checked = true;
      // The stop event lasts 4 frames and is followed by 2 post frames, so at least 6 frames are
      // recorded.
      Reflect.Get<NumericUpDown>(form, "nudStopEventDurationFrames").Value = 4;
      Reflect.Get<NumericUpDown>(form, "nudStopEventPostFrames").Value = 2;
      string file = Path.Combine(dir, "rec.avi");
      var output = Output("usOutputVideoFile", file);

      var messages = Answer(() => Reflect.Call(form, "pbGetReady_Click", form, EventArgs.Empty), f => Reflect.Call(f, "Start"));

      Assert.Equal(new[] { "Recording ended" }, messages);
      Assert.True(output.NumFramesRecorded >= 6);
      // The metadata file has one line per recorded frame, of the form "N Ticks".
      string[] metaData = File.ReadAllLines(Path.ChangeExtension(file, ".txt"));
      Assert.Equal(output.NumFramesRecorded, metaData.Length);
      Assert.All(metaData, m => Assert.Matches(@"^\d+ Ticks$", m));
      var video = Open<usInputAVI>("usInputAVI", file);
      Assert.Equal(output.NumFramesRecorded, video.NumFrames);
      Assert.True(video.MetaDataAvailable);
      video.FrameNumber = 1;
      // Frame 1 of the playback carries the second metadata line.
      Assert.Equal(metaData[1], video.MetaData);
    }

    [Fact]
    public void CancellingALiveRecordingOffersToDeleteTheFile()
    {
      Open<usInputVIN>("usInputVIN", List("cam.vin", 50, 60));
      string file = Path.Combine(dir, "rec.avi");
      Output("usOutputVideoFile", file);

      // The stop dialog is cancelled, and the question that follows is answered Yes, which deletes
      // the file.
      var messages = Answer(() => Reflect.Call(form, "pbGetReady_Click", form, EventArgs.Empty), f => Reflect.Call(f, "Start"),
        f => Reflect.Call(f, "pbCancel_Clicked", f, EventArgs.Empty), DialogResult.Yes);

      Assert.Equal(new[] { "Recording" }, messages);
      Assert.False(File.Exists(file));
      // After the cancel, the ready button can start a new recording.
      Assert.True(Reflect.Get<usButton>(form, "pbGetReady").Enabled);
    }

    [Fact]
    public void ClosingKeepsTheDirectoriesAndTheColour()
    {
      // The application's settings object, fetched by reflection so it can be reset afterwards.
      var settings = Type.GetType("MovieInteractive2.Properties.Settings, MovieInteractive2").GetProperty("Default").GetValue(null);
      try
      {
        Reflect.Get<usInputEMU>(form, "usInputEMU").DefaultDirectory = dir;
        form.BackColor = Color.Navy;
        // The closing handler stores the tile's directory and the back colour; a new form reads
        // them back.
        Reflect.Call(form, "fMain_FormClosing", form, new FormClosingEventArgs(CloseReason.UserClosing, false));

        using (var next = new fMain())
        {
          Assert.Equal(dir, Reflect.Get<usInputEMU>(next, "usInputEMU").DefaultDirectory);
          Assert.Equal(Color.Navy.ToArgb(), next.BackColor.ToArgb());
        }
      }
      finally
      {
        // Resetting keeps the stored directory and colour from reaching other tests.
        Reflect.Call(settings, "Reset");
      }
    }

    private static long Load(string file)
    {
      Cvb.Image.IMG img;
      Assert.True(Cvb.Image.LoadImageFile(file, out img));
      // The image handle is returned as a long so Pixels.At can read from it.
      return img;
    }
  }
}
