// Stand-in for the imaging SDK's object API: devices. A camera or frame grabber is a device; this stand-in
// opens image lists (.emu: "FileN = path" entries under [Files], "@LISTDIR" standing for the list's folder,
// a frame delay "Delay = ms" under [General]) as a device whose stream serves the list's images in turn.
// Any other file is refused, so that callers fall back to loading it as an image.
using System;
using System.Collections.Generic;
using System.IO;
using Stemmer.Cvb.Driver;

namespace Stemmer.Cvb
{
  /// <summary>An opened device: its image, which each new frame updates in place, and its stream.</summary>
  public partial class Device : IDisposable
  {
    internal readonly List<string> Frames;
    internal readonly int FrameDelay;
    internal int NextFrame;

    internal Device(string resourceLocator, List<string> frames, int frameDelay)
    {
      ResourceLocator = resourceLocator;
      Frames = frames;
      FrameDelay = frameDelay;
      DeviceImage = new DeviceImage(this, Image.FromFile(frames[0]));
      NextFrame = frames.Count > 1 ? 1 : 0;
      Stream = new Driver.Stream(this);
    }

    /// <summary>The path the device was opened from.</summary>
    public string ResourceLocator { get; }

    public DeviceImage DeviceImage { get; }

    public Driver.Stream Stream { get; }

    public bool IsDisposed { get; private set; }

    /// <summary>Loads the next image of the list into the device image.</summary>
    internal void AdvanceFrame()
    {
      string file;
      lock (Frames)
      {
        file = Frames[NextFrame];
        NextFrame = (NextFrame + 1) % Frames.Count;
      }
      using (var frame = Image.FromFile(file))
        DeviceImage.TakeContentOf(frame);
    }

    public void Dispose()
    {
      if (IsDisposed)
        return;
      IsDisposed = true;
      Stream.Abort();
      DeviceImage.Dispose();
    }
  }

  public static partial class DeviceFactory
  {
    /// <summary>Opens a device from a driver or image list file; throws CvbException for anything else.</summary>
    public static Device Open(string provider, AcquisitionStack acquisitionStack = AcquisitionStack.PreferVin)
    {
      string path = Image.ResolvePath(provider);
      if (!File.Exists(path))
        throw new CvbException($"No device at {provider}.");
      if (!Path.GetExtension(path).Equals(".emu", StringComparison.OrdinalIgnoreCase))
        throw new CvbException($"{provider} is not a driver this stand-in can open.");
      var frames = ReadImageList(path, out int delay);
      if (frames.Count == 0)
        throw new CvbException($"The image list {provider} holds no image.");
      return new VinDevice(path, frames, delay);
    }

    /// <summary>The images named in an .emu list and its frame delay in ms.</summary>
    internal static List<string> ReadImageList(string path, out int delay)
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
          files.Add(Image.ResolvePath(value.Replace("@LISTDIR", dir)));
      }
      return files;
    }
  }
}
