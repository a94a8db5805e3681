using System.Collections.ObjectModel;
using System.Windows;
using System;
using System.Linq;
using Stemmer.Cvb.Wpf;

namespace TeachBench.Base
{
  /// <summary>
  /// Provides a static helper that aids <see cref="IProjectInfo"/> implementation</summary>
  public static class ProjectInfoHelper
  {

    /// <summary>
    /// Retrieves a single string that serves as file filter in the standard open file dialog</summary>
    /// <param name="projectInfo">
    /// Instance to build the file filter string for</param>
    public static string GetFileOpenFilterString(IProjectInfo projectInfo)
    {
      return GetFilterString(projectInfo.FileOpenExtensions);
    }

    /// <summary>
    /// Retrieves a single string that serves as file filter in the standard save file dialog</summary>
    /// <param name="projectInfo">
    /// Instance to build the file filter string for</param>
    public static string GetFileSaveFilterString(IProjectInfo projectInfo)
    {
      return GetFilterString(projectInfo.FileSaveExtensions);
    }

    private static string GetFilterString(ReadOnlyCollection<FileNameExtensions> parentExtensions)
    {
      if (parentExtensions == null)
        return string.Empty;

      var filterString = string.Empty;
      foreach (var childExtensions in parentExtensions)
      {
        // The display list and the patterns list are built from the same values, e.g. "Project
        // (*.a, *.b)|*.a;*.b".
        string exts = string.Empty, desc = string.Empty;
        foreach (var str in childExtensions.Extensions)
        {
          if (exts.Length > 0)
            exts += ";";
          if (desc.Length > 0)
            desc += ", ";
          exts += BuildProperExtensionString(str);
          desc += BuildProperExtensionString(str);
        }
        if (filterString.Length > 0)
          filterString += "|";
        // Each group adds one "description|patterns" pair in a standard dialog filter.
        filterString = String.Format("{0}{1} ({2})|{3}", filterString,
        childExtensions.DisplayString, desc, exts);
      }
      return filterString;
    }

    private static string BuildProperExtensionString(string ext)
    {
      // Removes every dot and star, so ".Abc", "*.abc" and "abc" all give "*.abc".
      ext = ext.Replace(".", ""); ext = ext.Replace("*", "");
      return "*." + ext.ToLower();
    }

    /// <summary>
    /// Converts the project info to a string. 
    /// This <c>method</c> calls into the <see cref="ToString(IProjectInfo)"/> 
    /// <c>method</c> so as to provide a unified <c>method</c> for string conversion
    /// for <see cref="IProjectInfo"/> objects across the whole application.</summary>
    /// <returns>
    /// The name retrieved from the <see cref="IProjectInfo.Name"/> property.</returns>
    public static string ToString(IProjectInfo info)
    {
      return info.Name;
    }
  } // class ProjectInfoHelper
} // namespace TeachBench.Base
