// Stand-in for the imaging SDK's WinForms file dialogs: open or save through the common dialog and hand
// the chosen path to the caller's loader or saver. A cancelled dialog gives default(T) (null).
using System;
using System.Windows.Forms;

namespace Stemmer.Cvb.Forms
{
  public static partial class FileDialogs
  {
    public static T LoadByDialog<T>(Func<string, T> loader, string filter)
    {
      var result = DialogResult.None;
      return LoadByDialog(loader, null, filter, ref result);
    }

    public static T LoadByDialog<T>(Func<string, T> loader, string title, string filter, ref DialogResult result)
    {
      using (var dlg = new OpenFileDialog { Filter = filter, Title = title ?? "Open" })
      {
        result = dlg.ShowDialog();
        return result == DialogResult.OK ? loader(dlg.FileName) : default(T);
      }
    }

    public static void SaveByDialog<T>(T obj, Action<T, string> saver, string filter)
    {
      var result = DialogResult.None;
      SaveByDialog(obj, saver, null, filter, ref result);
    }

    public static void SaveByDialog<T>(T obj, Action<T, string> saver, string title, string filter, ref DialogResult result)
    {
      using (var dlg = new SaveFileDialog { Filter = filter, Title = title ?? "Save" })
      {
        result = dlg.ShowDialog();
        if (result == DialogResult.OK)
          saver(obj, dlg.FileName);
      }
    }
  }
}
