using System.Collections.Generic;
using System.Linq;
using System.IO;

using Stemmer.Cvb.Utilities;

using TeachBench.Base.Extensions;



namespace TeachBench.Base
{

  /// <summary>
  /// Provides SDK extension for image files sources readily usable for Drag&Drop</summary>
  public static class CVBImageSources
  {
    #region Construction
    /// <summary>
    /// Initializes <see cref="CVBImageSources"/> instance</summary>
    static CVBImageSources()
    {
      // Filled once per process, and only from the formats the SDK reports it can load, so the set
      // does not follow later changes to the installed formats.
      _imageExtensions = new HashSet<string>();
      
      // enumerate all known image extensions (except for *.vin and *.emu)
      var filters = SystemInfo.ImageFileLoadFormatFilter;
      // The filter alternates description and pattern, so only the second item of each pair holds
      // the semicolon separated patterns.
      foreach (var filter in filters.Split('|').Tupelize())
        foreach (var sub in filter.Item2.Split(';'))
        {
          var ext = GetExtension(sub);
          if (ext.Length > 0)
            _imageExtensions.Add(ext);
        }
      // A "*.*" pattern leaves "*" as its extension, which would let every file pass the image
      // check.
      _imageExtensions.Remove("*");
      // The vin and emu list files are left out so that dropping one is not taken for a single
      // image.
      _imageExtensions.Remove("vin");
      _imageExtensions.Remove("emu");
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Determines whether the path points to an image file or not</summary>
    /// <param name="path">
    /// The full path to check</param>
    public static bool IsImageFile(string path)
    {
      // Only the lowercased extension is compared, so a file without an extension never matches
      // and the file need not exist.
      return _imageExtensions.Contains(GetExtension(path));
    }

    /// <summary>
    /// Retreives a string compliant to standard format filter strings</summary>
    /// <returns>
    /// The image formats</returns>
    public static string GetImageFilterString()
    {
      // The result is a single description and pattern entry, with the patterns as description.
      var patterns = string.Join(";", _imageExtensions.Select(x => "*." + x).ToArray());
      return patterns + "|" + patterns;
    }
    #endregion

    #region Private methods
    private static string GetExtension(string path)
    {
      // Gives null for a null path and an empty string when there is no extension; the leading dot
      // is cut off after this.
      var ext = Path.GetExtension(path);
      if (ext != null && ext.Length > 0)
        return ext.Substring(1).ToLower();
      return string.Empty;
    }
    #endregion

    #region Fields
    private static readonly HashSet<string> _imageExtensions;
    #endregion
   
  } // class CVBImageSources
} // namespace TeachBench.Base
