// Stand-in for the imaging SDK's WPF file dialogs: the forms that name the dialog's owner window and the
// extension a typed name gets.
using System;
using System.Windows;
using Microsoft.Win32;

namespace Stemmer.Cvb.Wpf
{
  public static partial class FileDialogs
  {
    public static T LoadByDialog<T>(LoadConstructor<T> load, Window owner, string title, string filter) => LoadByDialog(load, owner, title, filter, null);

    /// <summary>Asks for a file and loads it; the default of T (null) when the user cancels.</summary>
    public static T LoadByDialog<T>(LoadConstructor<T> load, Window owner, string title, string filter, string defaultExtension)
    {
      var dialog = new OpenFileDialog { Filter = filter, CheckFileExists = true, DefaultExt = defaultExtension ?? string.Empty };
      if (title != null)
        dialog.Title = title;
      return (owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog()) == true ? load(dialog.FileName) : default(T);
    }

    public static bool SaveByDialog<T>(T obj, Action<T, string> save, Window owner, string title, string filter) => SaveByDialog(obj, save, owner, title, filter, null);

    /// <summary>Asks for a file name and saves the object to it; false when the user cancels.</summary>
    public static bool SaveByDialog<T>(T obj, Action<T, string> save, Window owner, string title, string filter, string defaultExtension)
    {
      var dialog = new SaveFileDialog { Filter = filter, Title = title, DefaultExt = defaultExtension ?? string.Empty, AddExtension = defaultExtension != null };
      if ((owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog()) != true)
        return false;
      save(obj, dialog.FileName);
      return true;
    }
  }
}
