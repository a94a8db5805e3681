using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Tests.Support
{
  /// <summary>Answers the file dialogs (Mono's managed ones) a handler opens, as a user would by typing a file name.</summary>
  public static class FileDialogs
  {
    /// <summary>Runs the action; the first file dialog it opens gets the file name and is confirmed.</summary>
    public static void Answer(string fileName, Action action)
    {
      bool done = false;
      using (var timer = new Timer { Interval = 50 })
      {
        timer.Tick += (s, e) =>
        {
          foreach (Form f in Application.OpenForms)
          {
            var name = Find<ComboBox>(f, c => c.DropDownStyle == ComboBoxStyle.DropDown && c.GetType() == typeof(ComboBox));
            var ok = Find<Button>(f, b => b.Text == "Open" || b.Text == "Save");
            if (done || !f.Visible || name == null || ok == null)
              continue;
            done = true;
            name.Text = fileName;
            f.BeginInvoke((Action)(() => ok.PerformClick()));
            return;
          }
        };
        timer.Start();
        action();
      }
    }

    private static T Find<T>(Control parent, Func<T, bool> match) where T : Control
    {
      foreach (Control c in parent.Controls)
      {
        if (c is T t && match(t))
          return t;
        var inner = Find(c, match);
        if (inner != null)
          return inner;
      }
      return null;
    }
  }
}
