/*
 * Exercises the OCR learning form. Each test can first write a ten-instance training set of the
 * letters ILOTXOTLIX where the form looks for its default set under CVB; it then creates the form
 * and calls the menu handlers by reflection. Learn runs the learn handler while a 50 ms timer
 * closes every new visible window except the form and its progress form. It pumps messages until
 * the form is enabled again and at least one box has been closed. Assertions then read the private
 * fields the handlers filled.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Learn;
using Stemmer.Cvb.Minos;
using Tests.Support;
using Xunit;

namespace Tests.Learn
{
  public class LearnTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly string mts;
    private MainForm form;

    public LearnTests()
    {
      string set = Path.Combine(dir, "Tutorial", "Minos", "Images", "OCR", "Training Set");
      Directory.CreateDirectory(set);
      mts = Path.Combine(set, "Numbers.mts");
      Environment.SetEnvironmentVariable("CVB", dir);
    }

    /// <summary>
    /// form is only set by Start, so it may still be null.
    /// </summary>
    public void Dispose() => form?.Dispose();

    private T Get<T>(string name) => Reflect.Get<T>(form, name);
    private ProgressForm Progress => Get<ProgressForm>("_learnProgress");

    private void Start(bool trainingSet = true)
    {
      if (trainingSet)
        using (var set = Glyphs.TrainingSet(dir, "ILOTXOTLIX"))
          set.Save(mts);
      var seen = Dialogs.Dismiss(() => form = new MainForm());
      // A missing training set is reported by exactly one dialog at start; a present one by none.
      Assert.Equal(trainingSet ? 0 : 1, seen.Count);
      // Reading Handle creates the window handle without showing the form, which form.Invoke in
      // the cancel test needs.
      _ = form.Handle;
    }

    /// <summary>Runs Learn Classifier until the form is enabled again, closing the message box it shows; gives the number of those.</summary>
    private int Learn()
    {
      // A box being closed may still be visible at the next tick: each is counted once; windows other
      // tests left open are not counted.
      var boxes = new System.Collections.Generic.HashSet<Form>();
      var before = Application.OpenForms.Cast<Form>().ToList();
      using (var timer = new Timer { Interval = 50 })
      {
        timer.Tick += (s, e) =>
        {
          foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != form && !(f is ProgressForm) && !before.Contains(f)).ToList())
          {
            boxes.Add(box);
            box.Close();
          }
        };
        timer.Start();
        Reflect.Call(form, "LearnClassifierToolStripMenuItem__Click", null, null);
        // Both conditions are required, the form enabled again and a box closed, and the wait
        // lasts at most 20 s.
        Assert.True(TestImages.PumpUntil(() => form.Enabled && boxes.Count > 0, 20000));
      }
      return boxes.Count;
    }

    [Fact]
    public void StartLoadsTheDefaultTrainingSet()
    {
      Start();

      Assert.Equal(10, Get<TrainingSet>("_mts").InstancesTotal);
      Assert.True(Get<ToolStripMenuItem>("learnClassifierToolStripMenuItem_").Enabled);
      Assert.False(Get<ToolStripMenuItem>("saveClassifierToolStripMenuItem_").Enabled);
    }

    [Fact]
    public void StartWithoutTheTrainingSetOpensEmpty()
    {
      Start(trainingSet: false);

      Assert.Null(Get<TrainingSet>("_mts"));
      Assert.False(Get<ToolStripMenuItem>("learnClassifierToolStripMenuItem_").Enabled);
    }

    [Fact]
    public void LearnShowsTheProgressAndKeepsTheNewClassifier()
    {
      Start();

      Assert.Equal(1, Learn());

      // The classifier has one model per distinct letter, and the ten instances hold five.
      Assert.Equal(new[] { "I", "L", "O", "T", "X" }, Get<Classifier>("_clf").Models.Select(m => m.Name));
      // Both progress labels end at 10, the total number of instances.
      Assert.Equal("10", Reflect.Get<Label>(Progress, "totalInstances").Text);
      Assert.Equal("10", Reflect.Get<Label>(Progress, "currentInstance").Text);
      Assert.False(Progress.Visible);
      Assert.True(Get<ToolStripMenuItem>("saveClassifierToolStripMenuItem_").Enabled);
    }

    [Fact]
    public void CancelStopsTheLearnerHidesTheProgressAndKeepsTheClassifier()
    {
      Start();
      var factory = Get<ClassifierFactory>("_factory");
      factory.LearnProgress += (s, e) =>
      {
        // When the learner reports instance index 2, the cancel button is pressed through Invoke
        // on the form's thread.
        if (e.CurrentInstanceIndex == 2)
          form.Invoke(new MethodInvoker(() => Reflect.Get<Button>(Progress, "btnCancelDone").PerformClick()));
      };

      Assert.Equal(1, Learn());

      // Cancelling discards the classifier, and the progress shows 3 for index 2.
      Assert.Null(Get<Classifier>("_clf"));
      Assert.Equal("3", Reflect.Get<Label>(Progress, "currentInstance").Text);
      Assert.False(Progress.Visible);
    }

    [Fact]
    public void SaveClassifierWritesAClassifierThatLoadsBack()
    {
      Start();
      Learn();
      string path = Path.Combine(dir, "saved.clf");

      // The save dialog is answered with path; the load test below answers with null to cancel.
      FileDialogAnswer.Run(() => Reflect.Call(form, "SaveClassifierToolStripMenuItem__Click", null, null), path);

      using (var loaded = new Classifier(path))
        Assert.Equal(Get<Classifier>("_clf").Models.Select(m => m.Name), loaded.Models.Select(m => m.Name));
    }

    [Fact]
    public void LoadTrainingSetReplacesItAndACancelledDialogKeepsIt()
    {
      Start();
      var first = Get<TrainingSet>("_mts");
      string other = Path.Combine(dir, "other.mts");
      using (var set = Glyphs.TrainingSet(dir, "XO"))
        set.Save(other);

      FileDialogAnswer.Run(() => Reflect.Call(form, "LoadTrainingSetToolStripMenuItem_Click", null, null), null);
      // A cancelled dialog keeps the very same training set instance.
      Assert.Same(first, Get<TrainingSet>("_mts"));

      FileDialogAnswer.Run(() => Reflect.Call(form, "LoadTrainingSetToolStripMenuItem_Click", null, null), other);
      Assert.Equal(2, Get<TrainingSet>("_mts").InstancesTotal);
      // The loaded set replaces the field and is the object shown in the property grid.
      Assert.Same(Get<TrainingSet>("_mts"), Get<PropertyGrid>("propertyGridMTS_").SelectedObject);
    }
  }
}
