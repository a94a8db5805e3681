/*
 * Keeps a true/false license flag for each tool ID and refreshes it on a one-shot timer that
 * re-arms itself after each check. The constructor sets every flag to false and schedules the
 * first check one interval later. Each check rewrites every flag, raises LicenseStatusUpdated on
 * the timer thread, then schedules the next check. Dispose releases the timer, so no further
 * checks are scheduled.
 */
using Stemmer.Cvb.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;



namespace TeachBench.Base
{
  /// <summary>
  /// Tool that periodically checks if the license status has changed</summary>
  public class LicenseChecker : IDisposable
  {
    public LicenseChecker(string toolID, TimeSpan interval) :
      this(new[] { toolID }, interval)
    { }

    public LicenseChecker(IEnumerable<string> toolIDs, TimeSpan interval)
    {
      if (toolIDs == null)
        throw new ArgumentNullException(nameof(toolIDs));

      _licenseStatus = new Dictionary<string, bool>();
      // Dictionary.Add throws ArgumentException if the same tool ID appears twice.
      foreach (var toolID in toolIDs)
        _licenseStatus.Add(toolID, false);

      _interval = interval;
      // A period of -1 makes the timer fire only once; the finally block re-arms it, so a new
      // check starts only after the previous one has finished.
      _timer = new Timer(UpdateLicenseInfo, null, (int)_interval.TotalMilliseconds, -1);
    }
    #region Methods
    private void UpdateLicenseInfo(object state)
    {
      try
      {
        var activeLics = SystemInfo.GetLicenseInfo();
        var activeToolLics = SystemInfo.GetMagicNumberEntries();

        if (activeLics.Any(i => i.SerialNumber == 999))
        {
          // Keys is copied with ToList because writing to the dictionary while enumerating its
          // live key collection would throw.
          foreach (var toolID in _licenseStatus.Keys.ToList())
            _licenseStatus[toolID] = true;
        }
        else if (activeLics.Count() > 0)
        {
          // A tool counts as licensed only when two or more magic number entries carry its ID.
          foreach (var toolID in _licenseStatus.Keys.ToList())
            _licenseStatus[toolID] = activeToolLics.Where(i => i.ToolID == toolID).Count() >= 2;
        }
        else
        {
          foreach (var toolID in _licenseStatus.Keys.ToList())
            _licenseStatus[toolID] = false;
        }
      }
      catch
      {
        // Any failure while reading license data marks every tool unlicensed.
        foreach (var toolID in _licenseStatus.Keys.ToList())
          _licenseStatus[toolID] = false;
      }
      finally
      {
        try
        {
          LicenseStatusUpdated?.Invoke(this, EventArgs.Empty);
        }
        finally
        {
          // The null check skips re-arming once Dispose has cleared the timer.
          _timer?.Change((int)_interval.TotalMilliseconds, -1);
        }
      }
    }
    #endregion
    #region Types, Events
    public IReadOnlyDictionary<string, bool> LicenseStatus => (IReadOnlyDictionary<string, bool>)_licenseStatus;
    public event EventHandler LicenseStatusUpdated;
    #endregion
    #region Disposable
    private bool _isDisposed;
    protected virtual void Dispose(bool disposing)
    {
      if (!_isDisposed)
      {
        if (disposing)
        {
          _timer.Dispose();
          _timer = null;
        }
        _isDisposed = true;
      }
    }

    ~LicenseChecker()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion

    #region Members
    readonly IDictionary<string, bool> _licenseStatus;
    Timer _timer;
    TimeSpan _interval;
    #endregion
  } // class LicenseChecker
} // namespace TeachBench.Base
