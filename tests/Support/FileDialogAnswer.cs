using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Tests.Support
{
  /// <summary>Answers the open or save file dialog a handler shows, as a user would: types a path and confirms, or cancels.</summary>
  public static class FileDialogAnswer
  {
    /// <summary>Runs the action; its file dialog gets <paramref name="path"/> (null cancels it).</summary>
    public static void Run(Action action, string path)
    {
      var before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
      using (var timer = new Timer { Interval = 50 })
      {
        timer.Tick += (s, e) =>
        {
          var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
          if (dialog == null)
            return;
          timer.Stop();
          if (path == null)
          {
            dialog.DialogResult = DialogResult.Cancel;
            dialog.Close();
            return;
          }
          All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
          All(dialog).OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
        };
        timer.Start();
        action();
      }
    }

    private static IEnumerable<Control> All(Control c)
    {
      foreach (Control child in c.Controls)
      {
        yield return child;
        foreach (var grandChild in All(child)) yield return grandChild;
      }
    }
  }
}
