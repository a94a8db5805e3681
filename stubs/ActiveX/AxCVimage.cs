// Stand-in for the SDK's image ActiveX control (a device, not rebuilt): it loads bitmap files, and an
// .emu list file (entries "FileN = @LISTDIR\name" under [Files], frame delay under [General]) makes it a
// grabber that serves the listed images in turn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Cvb;

namespace AxCVIMAGELib
{
  public class _DCVimageEvents_CVCErrorEvent
  {
    public int errorCode;
    public string errorString;
    public _DCVimageEvents_CVCErrorEvent(int errorCode, string errorString)
    {
      this.errorCode = errorCode; this.errorString = errorString;
    }
  }

  public delegate void _DCVimageEvents_CVCErrorEventHandler(object sender, _DCVimageEvents_CVCErrorEvent e);

  public partial class AxCVimage : Control, ISupportInitialize
  {
    private SharedImg image;
    private List<string> frames = new List<string>();
    private int frameIndex;
    private readonly Timer grabTimer = new Timer();
    private bool delivering;
    private bool grabbing;

    public AxCVimage()
    {
      Visible = false;
      grabTimer.Interval = 40;
      grabTimer.Tick += (s, e) => NextFrame();
    }

    public AxHost.State OcxState { get; set; }
    public void BeginInit() { }
    public void EndInit() { }

    public event EventHandler ImageSnaped;
    public event EventHandler ImageUpdated;
    public event _DCVimageEvents_CVCErrorEventHandler CVCError;

    /// <summary>Handle of the current image, 0 when none is loaded.</summary>
    public long Image
    {
      get { return image; }
      set { if (value != Image) SetImage(value, new List<string>()); }
    }

    private void SetImage(long handle, List<string> list, string name = "")
    {
      Grab = false;
      var old = image;
      image = handle == 0 ? null : new SharedImg(handle);
      frames = list;
      frameIndex = 0;
      filename = name;
      if (old != null)
        old.Dispose();
      ImageUpdated?.Invoke(this, EventArgs.Empty);
    }

    public bool IsGrabber { get { return frames.Count > 0; } }
    public int ImageWidth { get { return Cvb.Image.ImageWidth(image); } }
    public int ImageHeight { get { return Cvb.Image.ImageHeight(image); } }

    /// <summary>Loads a bitmap, or an .emu list whose first image becomes the current one.</summary>
    public bool LoadImage(string fileName)
    {
      string path = VideoFrames(Cvb.Image.ResolvePath(fileName));
      if (string.IsNullOrEmpty(path) || !File.Exists(path))
        return false;
      List<string> list = new List<string>();
      int delay = 40;
      if (Path.GetExtension(path).Equals(".emu", StringComparison.OrdinalIgnoreCase))
      {
        list = ReadEmu(path, out delay);
        if (list.Count == 0)
          return false;
      }
      SharedImg loaded = null;
      if (!Cvb.Image.LoadImageFile(list.Count > 0 ? list[0] : path, ref loaded))
        return false;
      grabTimer.Interval = Math.Max(1, delay);
      OpenVideo(fileName, loaded);
      SetImage(loaded, list, fileName);
      loaded.Dispose();
      return true;
    }

    internal static List<string> ReadEmu(string path, out int delay)
    {
      var files = new List<string>();
      delay = 40;
      string dir = Path.GetDirectoryName(Path.GetFullPath(path));
      bool inFiles = false;
      foreach (string raw in File.ReadAllLines(path))
      {
        string line = raw.Trim();
        if (line.StartsWith("["))
        {
          inFiles = line.Equals("[Files]", StringComparison.OrdinalIgnoreCase);
          continue;
        }
        int eq = line.IndexOf('=');
        if (eq < 0)
          continue;
        string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
        if (!inFiles && key.Equals("Delay", StringComparison.OrdinalIgnoreCase))
          int.TryParse(value, out delay);
        else if (inFiles && key.StartsWith("File", StringComparison.OrdinalIgnoreCase))
        {
          value = value.Replace("@LISTDIR", dir);
          files.Add(Cvb.Image.ResolvePath(value));
        }
      }
      return files;
    }

    public bool LoadImageByDialog()
    {
      using (var dlg = new OpenFileDialog())
      {
        dlg.Filter = "Images and image lists|*.bmp;*.png;*.jpg;*.jpeg;*.tif;*.tiff;*.gif;*.emu|All files|*.*";
        return dlg.ShowDialog() == DialogResult.OK && LoadImage(dlg.FileName);
      }
    }

    public bool SaveImageByDialog()
    {
      if (image == null)
        return false;
      using (var dlg = new SaveFileDialog { Filter = "Bitmap|*.bmp|All files|*.*" })
        return dlg.ShowDialog() == DialogResult.OK && Cvb.Image.WriteImageFile(image, dlg.FileName);
    }

    /// <summary>Live acquisition: while on, each listed image in turn becomes the current one.</summary>
    public bool Grab
    {
      get { return grabbing; }
      set { grabbing = value && IsGrabber; grabTimer.Enabled = grabbing; }
    }

    // A camera delivers its next frame after the handlers of the last one have returned, so the
    // delay counts from then and what they posted to the message loop comes first.
    private void NextFrame()
    {
      grabTimer.Stop();
      SnapNext();
      grabTimer.Enabled = grabbing;
    }

    /// <summary>Acquires the next image of the list into the current image.</summary>
    public bool Snap()
    {
      if (!IsGrabber)
        return false;
      SnapNext();
      return true;
    }

    private void SnapNext()
    {
      if (delivering || frames.Count == 0)
        return;
      delivering = true;
      try
      {
        frameIndex = (frameIndex + 1) % frames.Count;
        SharedImg next = null;
        if (Cvb.Image.LoadImageFile(frames[frameIndex], ref next))
        {
          Cvb.Image.Data(image).TakeContentOf(Cvb.Image.Data(next));
          next.Dispose();
          NotifyFrame(frameIndex);
        }
        ImageSnaped?.Invoke(this, EventArgs.Empty);
      }
      finally
      {
        delivering = false;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        grabbing = false;
        grabTimer.Dispose();
        if (image != null)
          image.Dispose();
        image = null;
      }
      base.Dispose(disposing);
    }
  }
}
