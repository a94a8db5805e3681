// Stand-in for the imaging SDK's WPF file dialogs: open or save a file chosen by the user and hand its
// name to the caller's load or save function.
using System;
using Microsoft.Win32;

namespace Stemmer.Cvb.Wpf
{
  /// <summary>Makes an object from a file.</summary>
  public delegate T LoadConstructor<T>(string fileName);

  public static partial class FileDialogs
  {
    public static T LoadByDialog<T>(LoadConstructor<T> load, string filter) => LoadByDialog(load, null, filter);

    /// <summary>Asks for a file and loads it; the default of T (null) when the user cancels.</summary>
    public static T LoadByDialog<T>(LoadConstructor<T> load, string title, string filter)
    {
      var dialog = new OpenFileDialog { Filter = filter, CheckFileExists = true };
      if (title != null)
        dialog.Title = title;
      return dialog.ShowDialog() == true ? load(dialog.FileName) : default(T);
    }

    /// <summary>Asks for a file name and saves the object to it; false when the user cancels.</summary>
    public static bool SaveByDialog<T>(T obj, Action<T, string> save, string title, string filter)
    {
      var dialog = new SaveFileDialog { Filter = filter, Title = title };
      if (dialog.ShowDialog() != true)
        return false;
      save(obj, dialog.FileName);
      return true;
    }
  }
}
