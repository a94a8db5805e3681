// Stand-in for the imaging SDK's WinForms stream handler: while started, a worker thread waits for the
// stream's frames and raises NewImage for each on the thread that started it (the UI thread), also for
// the last frame that arrived before a Stop; errors of the acquisition are raised as Error the same way.
using System;
using System.ComponentModel;
using System.Threading;
using Stemmer.Cvb.Driver;

namespace Stemmer.Cvb.Forms.Components
{
  public partial class StreamImageEventArgs : EventArgs
  {
    public StreamImageEventArgs(Image image) { Image = image; }
    public Image Image { get; }
  }

  public partial class StreamErrorEventArgs : EventArgs
  {
    public StreamErrorEventArgs(Exception error) { Error = error; }
    public Exception Error { get; }
  }

  public partial class StreamHandler : Component
  {
    private Driver.Stream _stream;
    private int _run;

    public StreamHandler() { }

    public StreamHandler(IContainer container) { container.Add(this); }

    /// <summary>The stream handled; setting another one stops the running acquisition.</summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Driver.Stream Stream
    {
      get => _stream;
      set { Stop(); _stream = value; }
    }

    public bool IsRunning { get; private set; }

    /// <summary>A new frame has arrived (raised on the thread that called Start).</summary>
    public event EventHandler<StreamImageEventArgs> NewImage;

    /// <summary>The acquisition failed (raised on the thread that called Start).</summary>
    public event EventHandler<StreamErrorEventArgs> Error;

    public void Start()
    {
      if (_stream == null || IsRunning)
        return;
      var stream = _stream;
      var context = SynchronizationContext.Current ?? new SynchronizationContext();
      int run = Interlocked.Increment(ref _run);
      stream.Start();
      IsRunning = true;
      new Thread(() => Acquire(stream, context, run)) { IsBackground = true, Name = "StreamHandler" }.Start();
    }

    public void Stop()
    {
      Interlocked.Increment(ref _run);
      IsRunning = false;
      _stream?.Stop();
    }

    private void Acquire(Driver.Stream stream, SynchronizationContext context, int run)
    {
      while (run == _run)
      {
        try
        {
          using (var image = stream.Wait())
            context.Send(_ => NewImage?.Invoke(this, new StreamImageEventArgs(image)), null);
        }
        catch (Exception ex)
        {
          if (run != _run)
            return;
          context.Send(_ => Error?.Invoke(this, new StreamErrorEventArgs(ex)), null);
          Thread.Sleep(100);
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        Stop();
      base.Dispose(disposing);
    }
  }
}
