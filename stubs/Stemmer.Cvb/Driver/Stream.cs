// Stand-in for the imaging SDK's object API: a device's acquisition stream. Each wait delivers the next
// image of the device's list into the device image, paced by the list's frame delay.
using System;
using System.Diagnostics;
using System.Threading;

namespace Stemmer.Cvb.Driver
{
  /// <summary>Which driver stack DeviceFactory.Open uses.</summary>
  public enum AcquisitionStack
  {
    Vin = 0,
    PreferVin = 1,
    GenTL = 2,
    PreferGenTL = 3,
  }

  /// <summary>A device of the video interface stack.</summary>
  public partial class VinDevice : Device
  {
    internal VinDevice(string resourceLocator, System.Collections.Generic.List<string> frames, int frameDelay)
      : base(resourceLocator, frames, frameDelay)
    {
    }
  }

  /// <summary>The image of a device; new frames update it in place.</summary>
  public partial class DeviceImage : Image
  {
    internal DeviceImage(Device parent, Image first) : base(first.Buffers, true)
    {
      Parent = parent;
      first.Dispose();
    }

    public Device Parent { get; }
  }

  /// <summary>A frame delivered by a stream: a view of the device image at that time.</summary>
  public partial class StreamImage : Image
  {
    internal StreamImage(DeviceImage source) : base(source.Buffers, true)
    {
      Source = source;
    }

    internal DeviceImage Source { get; }
  }

  public partial class Stream
  {
    private readonly Device _parent;
    private readonly Stopwatch _clock = new Stopwatch();
    private long _nextDue;
    private readonly object _sync = new object();

    internal Stream(Device parent)
    {
      _parent = parent;
    }

    /// <summary>The longest timeout a wait accepts.</summary>
    public static TimeSpan MaxTimeoutValue => TimeSpan.FromMilliseconds(int.MaxValue);

    public Device Parent => _parent;

    public bool IsRunning { get; private set; }

    /// <summary>Number of images the device serves in turn.</summary>
    public int ImageCount => _parent.Frames.Count;

    public void Start()
    {
      if (IsRunning)
        return;
      _clock.Restart();
      _nextDue = 0;
      IsRunning = true;
    }

    /// <summary>Stops the acquisition; no frame is delivered once it returns.</summary>
    public void Stop()
    {
      lock (_sync)
        IsRunning = false;
    }

    public void Abort() => Stop();

    /// <summary>Waits for the next frame of the running stream.</summary>
    public StreamImage Wait() => WaitFor(MaxTimeoutValue);

    /// <summary>Waits for the next frame; throws TimeoutException when it is not due within the timeout.</summary>
    public StreamImage WaitFor(TimeSpan timeout)
    {
      if (!IsRunning)
        throw new InvalidOperationException("The stream is not running.");
      long wait = _nextDue - _clock.ElapsedMilliseconds;
      if (wait > timeout.TotalMilliseconds)
      {
        Thread.Sleep(timeout);
        throw new TimeoutException("No frame within the timeout.");
      }
      if (wait > 0)
        Thread.Sleep((int)wait);
      lock (_sync)
      {
        if (!IsRunning)
          throw new InvalidOperationException("The stream was stopped.");
        _nextDue = Math.Max(_nextDue, _clock.ElapsedMilliseconds - _parent.FrameDelay) + _parent.FrameDelay;
        return Deliver();
      }
    }

    public StreamImage WaitFor(UsTimeSpan timeout) => WaitFor((TimeSpan)timeout);

    /// <summary>Acquires one frame from a stopped stream.</summary>
    public StreamImage GetSnapshot() => GetTimedSnapshot(MaxTimeoutValue);

    /// <summary>Acquires one frame from a stopped stream; null when none came within the timeout.</summary>
    public StreamImage GetTimedSnapshot(TimeSpan timeout)
    {
      if (IsRunning)
        throw new InvalidOperationException("A snapshot needs a stopped stream.");
      if (timeout < TimeSpan.FromMilliseconds(_parent.FrameDelay))
        return null;
      Thread.Sleep(_parent.FrameDelay);
      lock (_sync)
        return Deliver();
    }

    public StreamImage GetTimedSnapshot(UsTimeSpan timeout) => GetTimedSnapshot((TimeSpan)timeout);

    private StreamImage Deliver()
    {
      _parent.AdvanceFrame();
      var image = _parent.DeviceImage;
      image.NotifyPixelContentChanged();
      return new StreamImage(image);
    }
  }

  /// <summary>A stream whose images can be addressed by index (a video or image list file).</summary>
  public partial class IndexedStream : Stream
  {
    internal IndexedStream(Device parent) : base(parent) { }
  }
}
