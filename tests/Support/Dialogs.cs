using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Tests.Support
{
  /// <summary>Answers the modal dialogs (message boxes) a handler opens, as a user would by closing them.</summary>
  public static class Dialogs
  {
    /// <summary>Runs the action; every window it opens meanwhile is closed, and their captions are returned.</summary>
    public static List<string> Dismiss(Action action)
    {
      var before = new HashSet<Form>();
      foreach (Form f in Application.OpenForms) before.Add(f);
      var seen = new List<string>();
      var opened = new Dictionary<Form, DateTime>();
      using (var timer = new Timer { Interval = 50 })
      {
        timer.Tick += (s, e) =>
        {
          foreach (Form f in new List<Form>(ToList(Application.OpenForms)))
            if (!before.Contains(f) && f.Visible && !Busy(f, opened))
            {
              seen.Add(f.Text + "|" + TextOf(f));
              f.DialogResult = DialogResult.Cancel;
              f.Close();
            }
        };
        timer.Start();
        action();
      }
      return seen;
    }

    /// <summary>
    /// Mono's file dialogs draw thumbnails on a thread that calls back into the dialog; closing one
    /// meanwhile deadlocks. They are answered once open for half a second, as a user would.
    /// </summary>
    private static bool Busy(Form f, Dictionary<Form, DateTime> opened)
    {
      if (f.GetType().DeclaringType != typeof(CommonDialog))
        return false;
      if (!opened.ContainsKey(f))
        opened[f] = DateTime.Now;
      return DateTime.Now - opened[f] < TimeSpan.FromMilliseconds(500);
    }

    private static IEnumerable<Form> ToList(FormCollection forms)
    {
      foreach (Form f in forms) yield return f;
    }

    private static string TextOf(Control c)
    {
      string s = "";
      foreach (Control child in c.Controls) s += child.Text + " " + TextOf(child);
      return s;
    }
  }
}
