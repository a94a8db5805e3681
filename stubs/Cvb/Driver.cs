// Stand-in for the imaging SDK's driver interfaces (Cvb.Driver) and the devices behind its images. A
// device here is an image list (the .emu format: "[General] Delay = ms", "[Files] FileN = @LISTDIR\name").
// Image.LoadImageFile opens such a list as an emulator (.emu) or as a camera (.vin); a video file x.avi (or
// any other name) is served, as by the image control, from the list x.emu beside it, with line N of the
// text file x.txt beside it, if there, as the metadata of frame N (handed on through INotify). Every
// acquisition copies the next listed image into the device's image; grabbing paces the frames by Delay.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Cvb
{
  public static partial class Image
  {
    public static bool IsImage(IMG img)
    {
      return Data(img) != null;
    }

    /// <summary>Opens an image list as a device (see Driver) or loads a bitmap file. The caller owns the
    /// one share of the image.</summary>
    public static bool LoadImageFile(string fileName, out IMG img)
    {
      img = null;
      string path = ResolvePath(fileName);
      if (string.IsNullOrEmpty(path) || !File.Exists(path))
        return false;
      var device = Driver.Device.Open(path);
      try
      {
        var data = device != null ? device.FirstImage() : ImageData.Load(path);
        if (data == null)
          return false;
        img = new IMG(Handles.Add(data));
        if (device != null)
        {
          Driver.Devices.Add(data, device);
          device.Handle = img;
          if (device.Kind == Driver.DeviceKind.Video)
            Driver.INotify.Open(img, device.MetaData);
        }
        return true;
      }
      catch (Exception e) when (e is ArgumentException || e is OutOfMemoryException)
      {
        return false;
      }
    }
  }

  public static partial class Driver
  {
    private const int Ok = 0, NotSupported = -1;

    /// <summary>The "frame count" command of IDeviceControl.</summary>
    private const int FrameCountCommand = 259;

    internal enum DeviceKind { Camera, Emulator, Video }

    internal static readonly ConditionalWeakTable<ImageData, Device> Devices = new ConditionalWeakTable<ImageData, Device>();

    internal static Device DeviceOf(Image.IMG img, out ImageData data)
    {
      Device device = null;
      data = Image.Data(img);
      return data != null && Devices.TryGetValue(data, out device) ? device : null;
    }

    internal static Device DeviceOf(Image.IMG img)
    {
      ImageData data;
      return DeviceOf(img, out data);
    }

    internal sealed class Device
    {
      internal DeviceKind Kind;
      internal string Name;
      internal readonly List<string> Files = new List<string>();
      /// <summary>Metadata of each frame of a video file; null when it has none.</summary>
      internal string[] MetaData;
      internal IntPtr Handle;
      internal int Delay = 40;
      /// <summary>Index of the frame in the image.</summary>
      internal int Current;
      /// <summary>Set by a seek (and at the start): the next acquisition delivers Current itself.</summary>
      private bool stay = true;
      internal bool Grabbing, PingPongStarted;
      /// <summary>Time of the frame in the image, in microseconds since the device was opened.</summary>
      internal double Timestamp;
      private readonly Stopwatch clock = Stopwatch.StartNew();
      private double due;
      internal GenApi.NODEMAP NodeMap;

      internal bool Seekable { get { return Kind != DeviceKind.Camera; } }

      /// <summary>Reads the image list of a device; null when there is none.</summary>
      internal static Device Open(string path)
      {
        string ext = Path.GetExtension(path).ToLowerInvariant();
        if (Array.IndexOf(new[] { ".bmp", ".png", ".jpg", ".jpeg", ".gif", ".tif", ".tiff" }, ext) >= 0)
          return null;
        var device = new Device
        {
          Kind = ext == ".emu" ? DeviceKind.Emulator : ext == ".vin" ? DeviceKind.Camera : DeviceKind.Video,
          Name = Path.GetFileNameWithoutExtension(path),
        };
        if (device.Kind == DeviceKind.Video)
        {
          string text = Path.ChangeExtension(path, ".txt");
          device.MetaData = File.Exists(text) ? File.ReadAllLines(text) : null;
          path = Path.ChangeExtension(path, ".emu");
          if (!File.Exists(path))
            return null;
        }
        string dir = Path.GetDirectoryName(Path.GetFullPath(path)), section = "";
        foreach (string raw in File.ReadLines(path))
        {
          string line = raw.Trim();
          if (line.StartsWith("[") && line.EndsWith("]"))
          {
            section = line.ToLowerInvariant();
            continue;
          }
          int eq = line.IndexOf('=');
          if (eq < 0)
            continue;
          string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
          int n;
          if (section == "[general]" && key.Equals("Delay", StringComparison.OrdinalIgnoreCase) && int.TryParse(value, out n))
            device.Delay = Math.Max(1, n);
          else if (section == "[files]" && key.StartsWith("File", StringComparison.OrdinalIgnoreCase))
            device.Files.Add(Image.ResolvePath(value.Replace("@LISTDIR", dir)));
        }
        return device.Files.Count > 0 ? device : null;
      }

      internal ImageData FirstImage()
      {
        return ImageData.Load(Files[0]);
      }

      /// <summary>Copies the listed image into the device's image.</summary>
      private void Load(ImageData image, int index)
      {
        var next = ImageData.Load(Files[index]);
        image.TakeContentOf(next);
        next.Free();
        Timestamp = clock.Elapsed.TotalMilliseconds * 1000.0;
      }

      /// <summary>Acquires the next frame (after a seek: the frame sought) into the image and hands on its
      /// metadata.</summary>
      internal void Acquire(ImageData image)
      {
        int frame;
        lock (this)
        {
          if (!stay)
            Current = (Current + 1) % Files.Count;
          stay = false;
          Load(image, Current);
          frame = Current;
        }
        if (MetaData != null)
          INotify.Deliver(Handle, frame);
      }

      /// <summary>Waits until the next frame is due by the list's Delay, then acquires it.</summary>
      internal void AcquirePaced(ImageData image)
      {
        int wait = (int)Math.Ceiling(due - clock.Elapsed.TotalMilliseconds);
        if (wait > 0)
          Thread.Sleep(wait);
        due = clock.Elapsed.TotalMilliseconds + Delay;
        Acquire(image);
      }

      /// <summary>Moves to a frame and shows it; the next acquisition delivers it again.</summary>
      internal bool Seek(ImageData image, int index)
      {
        if (!Seekable || index < 0 || index >= Files.Count)
          return false;
        lock (this)
        {
          Current = index;
          stay = true;
          Load(image, index);
        }
        return true;
      }
    }

    public static class IGrab2
    {
      public enum TGrabInfoCMD { GRAB_INFO_TIMESTAMP }

      public static bool CanGrab2(Image.IMG img) { return DeviceOf(img) != null; }

      public static int G2Grab(Image.IMG img)
      {
        var device = DeviceOf(img);
        if (device == null)
          return NotSupported;
        device.Grabbing = true;
        return Ok;
      }

      /// <summary>Waits for the next frame of a running acquisition and puts it into the image.</summary>
      public static int G2Wait(Image.IMG img)
      {
        ImageData data;
        var device = DeviceOf(img, out data);
        if (device == null || !device.Grabbing)
          return NotSupported;
        device.AcquirePaced(data);
        return Ok;
      }

      public static int G2Freeze(Image.IMG img, bool kill)
      {
        var device = DeviceOf(img);
        if (device == null)
          return NotSupported;
        device.Grabbing = false;
        return Ok;
      }

      /// <summary>A camera gives the time of the frame in the image, in microseconds since it was opened;
      /// emulators and video files have no camera clock.</summary>
      public static int G2GetGrabStatus(Image.IMG img, TGrabInfoCMD cmd, out double value)
      {
        var device = DeviceOf(img);
        value = 0;
        if (device == null || device.Kind != DeviceKind.Camera)
          return NotSupported;
        value = Math.Round(device.Timestamp);
        return Ok;
      }
    }

    public static class IPingPong
    {
      public static bool CanPingPong(Image.IMG img) { return DeviceOf(img) != null; }

      public static int StartPingPong(Image.IMG img)
      {
        var device = DeviceOf(img);
        if (device == null)
          return NotSupported;
        device.PingPongStarted = true;
        return Ok;
      }

      /// <summary>Waits for the frame the last StartPingPong asked for; it lands directly in the image.</summary>
      public static int WaitPingPong(Image.IMG img, int timeout)
      {
        ImageData data;
        var device = DeviceOf(img, out data);
        if (device == null || !device.PingPongStarted)
          return NotSupported;
        device.PingPongStarted = false;
        device.AcquirePaced(data);
        return Ok;
      }

      public static int UpdatePingPong(Image.IMG img) { return DeviceOf(img) != null ? Ok : NotSupported; }
    }

    public static class IGrabber
    {
      public static bool CanGrabber(Image.IMG img) { return DeviceOf(img) != null; }

      /// <summary>Acquires one frame into the image at once.</summary>
      public static int Snap(Image.IMG img)
      {
        ImageData data;
        var device = DeviceOf(img, out data);
        if (device == null)
          return NotSupported;
        device.Acquire(data);
        return Ok;
      }

      /// <summary>The image list is the device's one module; the second value is its number of images.</summary>
      public static int GetModule(Image.IMG img, ref IntPtr moduleCount, ref IntPtr moduleNumber, ref IntPtr cookie)
      {
        var device = DeviceOf(img);
        if (device == null)
          return NotSupported;
        moduleCount = new IntPtr(1);
        moduleNumber = new IntPtr(device.Files.Count);
        cookie = IntPtr.Zero;
        return Ok;
      }
    }

    /// <summary>Port 1 of an emulator or a video file is its frame position: writing moves to that frame
    /// and shows it, reading gives the frame in the image.</summary>
    public static class IBasicDigIO
    {
      public static int BDIOSetOutDword(Image.IMG img, int port, int value, int mask)
      {
        ImageData data;
        var device = DeviceOf(img, out data);
        return device != null && port == 1 && device.Seek(data, value) ? Ok : NotSupported;
      }

      public static int BDIOGetOutDword(Image.IMG img, int port, ref int value)
      {
        var device = DeviceOf(img);
        if (device == null || port != 1 || !device.Seekable)
          return NotSupported;
        value = device.Current;
        return Ok;
      }

      public static int BDIOGetInDword(Image.IMG img, int port, ref int value)
      {
        return BDIOGetOutDword(img, port, ref value);
      }
    }

    public static class IDeviceControl
    {
      public enum DC_OPERATION { DC_GET = 1 }

      public static int DeviceCtrlCmd(int id, DC_OPERATION operation) { return (int)operation << 24 | id; }

      /// <summary>Knows one command: reading the frame count of an emulator or a video file.</summary>
      public static int DCStrCommand(Image.IMG img, int command, string argument, out string answer)
      {
        var device = DeviceOf(img);
        answer = "";
        if (device == null || !device.Seekable || command != DeviceCtrlCmd(FrameCountCommand, DC_OPERATION.DC_GET))
          return NotSupported;
        answer = device.Files.Count.ToString();
        return Ok;
      }
    }

    /// <summary>A camera has a feature node map (see GenApi).</summary>
    public static class INodeMapHandle
    {
      public static bool CanNodeMapHandle(Image.IMG img)
      {
        var device = DeviceOf(img);
        return device != null && device.Kind == DeviceKind.Camera;
      }

      public static int NMHGetNodeMap(Image.IMG img, out GenApi.NODEMAP nodeMap)
      {
        ImageData data;
        var device = DeviceOf(img, out data);
        nodeMap = null;
        if (device == null || device.Kind != DeviceKind.Camera)
          return NotSupported;
        lock (device)
        {
          if (device.NodeMap == null)
            device.NodeMap = GenApi.NewNodeMap(device, data);
        }
        nodeMap = device.NodeMap;
        return Ok;
      }
    }
  }
}
