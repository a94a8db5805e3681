/*
 * Helpers that answer the modal dialogs a form handler opens. `Ok` snapshots the open forms,
 * starts a 50 ms WinForms timer and then runs the action, so the ticks fire inside the modal
 * dialog's message loop. Each newly visible form is filled in by the test and confirmed by its
 * "OK" button, or closed with an OK result if it has none. `Find` searches the control tree depth
 * first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Tests.CSShapeFinderOne
{
  /// <summary>Answers the modal dialogs a handler opens with OK, after letting the test fill them in.</summary>
  public static class Answer
  {
    public static void Ok(Action action, Action<Form> fill)
    {
      var before = new HashSet<Form>();
      foreach (Form f in Application.OpenForms) before.Add(f);
      using (var timer = new Timer { Interval = 50 })
      {
        timer.Tick += (s, e) =>
        {
          // `OpenForms` is copied before the loop, because confirming a dialog closes it and
          // changes the live collection.
          var open = new List<Form>();
          foreach (Form f in Application.OpenForms) open.Add(f);
          foreach (var f in open)
            if (!before.Contains(f) && f.Visible)
            {
              // Marking the form as seen means later ticks never fill or confirm it a second time.
              before.Add(f);
              fill(f);
              var ok = Find(f, "OK");
              if (ok != null) ok.PerformClick();
              else { f.DialogResult = DialogResult.OK; f.Close(); }
            }
        };
        timer.Start();
        action();
      }
    }

    /// <summary>The control of the form with the given text or name (depth first).</summary>
    public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
    {
      foreach (Control c in parent.Controls)
      {
        // A parent is checked before its children, and siblings are checked in `Controls` order;
        // the first match wins.
        if (c is T t && match(t)) return t;
        var inner = Find(c, match);
        if (inner != null) return inner;
      }
      return null;
    }

    /// <summary>
    /// Matches the button text exactly, such as "OK".
    /// </summary>
    private static Button Find(Control parent, string text) => Find<Button>(parent, b => b.Text == text);

    /// <summary>
    /// Throws if no `NumericUpDown` with that name exists.
    /// </summary>
    public static void Set(Form dialog, string name, decimal value) => Find<NumericUpDown>(dialog, n => n.Name == name).Value = value;
  }
}
