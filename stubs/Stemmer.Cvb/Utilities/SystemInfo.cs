// Stand-in for the imaging SDK's object API: system information, file filters and the licence queries.
// The licence queries answer "not licensed": no licence and no tool entry is ever reported.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Stemmer.Cvb.Utilities
{
  public static partial class SystemInfo
  {
    /// <summary>Open-dialog filter for the image files Image.FromFile reads.</summary>
    public static string ImageFileLoadFormatFilter =>
      "All Image Files (*.bmp;*.png;*.jpg;*.jpeg;*.gif;*.tif;*.tiff;*.mio)|*.bmp;*.png;*.jpg;*.jpeg;*.gif;*.tif;*.tiff;*.mio|All Files (*.*)|*.*";

    /// <summary>Save-dialog filter for the formats Image.Save writes.</summary>
    public static string ImageFileSaveFormatFilter =>
      "Bitmap (*.bmp)|*.bmp|PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|TIFF (*.tif)|*.tif|Raw image (*.mio)|*.mio";

    /// <summary>Open-dialog filter for the device files DeviceFactory.Open accepts.</summary>
    public static string DeviceFileLoadFormatFilter => "Image Lists (*.emu)|*.emu";

    /// <summary>Timeout for a single acquisition.</summary>
    public static TimeSpan DefaultTimeout => TimeSpan.FromSeconds(10);

    public static LicenseInfo GetLicenseInfo() => new LicenseInfo();

    public static IEnumerable<MagicNumberEntry> GetMagicNumberEntries() => Enumerable.Empty<MagicNumberEntry>();

    /// <summary>Throws the last error of a native call; this stand-in keeps none.</summary>
    public static void ThrowLastError(bool throwIfNone = false)
    {
    }
  }

  /// <summary>The licences found on this system (none).</summary>
  public partial class LicenseInfo : IEnumerable<LicenseEntry>
  {
    private readonly List<LicenseEntry> _entries = new List<LicenseEntry>();

    public bool IsFoundationLicenseAvailable() => _entries.Count > 0;

    public IEnumerator<LicenseEntry> GetEnumerator() => _entries.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  public partial class LicenseEntry
  {
    public int SerialNumber { get; internal set; }
  }

  public partial class MagicNumberEntry
  {
    public string ToolID { get; internal set; }
    public int SerialNumber { get; internal set; }
  }
}
