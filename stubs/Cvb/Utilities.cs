// Stand-in for the imaging SDK's utility functions: stopwatches and the message-queue pump.
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Cvb
{
  public static partial class Utilities
  {
    /// <summary>Units a stopwatch reads in; the programs spell milliseconds in several ways.</summary>
    public enum TTWUNIT
    {
      Ms = 0, TWU_MS = 0, tw_ms = 0, UMs = 0, TW_UNIT_MS = 0,
      TTW_TICK = 1,
    }

    public sealed class TIMEWATCH
    {
      internal readonly Stopwatch[] Watches = { new Stopwatch(), new Stopwatch(), new Stopwatch(), new Stopwatch() };
      internal TTWUNIT Unit = TTWUNIT.Ms;

      /// <summary>Only the null handle converts: stopwatches are made by TWCreate.</summary>
      public static explicit operator TIMEWATCH(IntPtr handle)
      {
        if (handle != IntPtr.Zero)
          throw new InvalidCastException("Stopwatches are made by TWCreate.");
        return null;
      }
    }

    public static bool TWCreate(out TIMEWATCH watch)
    {
      watch = new TIMEWATCH();
      return true;
    }

    public static bool TWDestroy(TIMEWATCH watch)
    {
      return watch != null;
    }

    public static bool TWSetUnit(TIMEWATCH watch, TTWUNIT unit)
    {
      if (watch == null)
        return false;
      watch.Unit = unit;
      return true;
    }

    public static bool TWStartStopWatch(TIMEWATCH watch, int index)
    {
      if (watch == null || index < 0 || index >= watch.Watches.Length)
        return false;
      watch.Watches[index].Restart();
      return true;
    }

    /// <summary>Time since the stopwatch's start, in milliseconds or in ticks of one microsecond.</summary>
    public static bool TWReadStopWatch(TIMEWATCH watch, int index, out double time)
    {
      time = 0;
      if (watch == null || index < 0 || index >= watch.Watches.Length)
        return false;
      var w = watch.Watches[index];
      time = watch.Unit == TTWUNIT.TTW_TICK ? w.Elapsed.TotalMilliseconds * 1000.0 : w.Elapsed.TotalMilliseconds;
      return true;
    }

    /// <summary>Handles the messages waiting in the window's queue.</summary>
    public static void ProcessQueue(IntPtr window)
    {
      Application.DoEvents();
    }
  }
}
