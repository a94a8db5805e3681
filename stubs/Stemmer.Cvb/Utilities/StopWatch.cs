// Stand-in for the imaging SDK's object API: time measurement.
using System;
using System.Diagnostics;

namespace Stemmer.Cvb.Utilities
{
  public enum StopWatchMode
  {
    Automatic,
    HighPrecision,
    LowLatency,
    Global,
    Event,
  }

  /// <summary>A stopwatch that runs from its creation (or the last Start).</summary>
  public partial class StopWatch : IDisposable
  {
    private readonly Stopwatch _watch = Stopwatch.StartNew();

    public StopWatch() : this(StopWatchMode.Automatic) { }

    public StopWatch(StopWatchMode mode) { Mode = mode; }

    public StopWatchMode Mode { get; }

    /// <summary>Time since creation or the last Start.</summary>
    public TimeSpan TimeSpan => _watch.Elapsed;

    /// <summary>Restarts the measurement.</summary>
    public void Start() => _watch.Restart();

    public void Stop() => _watch.Stop();

    public void Dispose() => _watch.Stop();
  }

  /// <summary>Counts steps and gives their rate per second.</summary>
  public partial class RateCounter
  {
    private readonly Stopwatch _watch = new Stopwatch();

    /// <summary>Number of steps since the last reset.</summary>
    public int NumSteps { get; private set; }

    /// <summary>Steps per second since the first step after a reset (NaN before two steps).</summary>
    public double Rate => NumSteps < 2 || _watch.Elapsed.TotalSeconds <= 0 ? double.NaN : (NumSteps - 1) / _watch.Elapsed.TotalSeconds;

    public void Step()
    {
      if (NumSteps++ == 0)
        _watch.Restart();
    }

    public void Reset()
    {
      NumSteps = 0;
      _watch.Reset();
    }
  }
}
