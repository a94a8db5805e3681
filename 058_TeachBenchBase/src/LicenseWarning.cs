/*
 * Shows a one-off warning for a tool through the presenter registered as "MainView", unless the
 * license data shows the tool is licensed.
 */
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb.Utilities;
using System;
using System.Linq;



namespace TeachBench.Base
{
  /// <summary>
  /// License-Warning using message presenter</summary>
  public static class LicenseWarning
  {
    public static void HeuristicToolCheck(string toolID, string toolName)
    {
      try
      {
        var activeLics = SystemInfo.GetLicenseInfo();
        if (activeLics.Where(x => x.SerialNumber == 999).Count() > 0)
          return;

        // Requires an active license with a nonzero serial and a magic number entry for this tool
        // whose serial is not 999.
        if (activeLics.Where(x => x.SerialNumber != 0).Count() > 0 &&
            SystemInfo.GetMagicNumberEntries().Where(x => x.ToolID == toolID && x.SerialNumber != 999).Count() > 0)
          return;
      }
      catch { }
      // A failed license query is ignored and reaches the warning.
      ServiceLocator.Current
        .GetInstance<IMessagePresenter>("MainView")
        .ShowMessage(Interactivity.NotificationIcon.Warning,
          Localization.GetString("Base_NoLicenseWarningHeader"),
          string.Format(Localization.GetString("Base_NoLicenseWarning"), toolName));
    }
  } // class LicenseWarning
} // namespace TeachBench.Base
