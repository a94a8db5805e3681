/*
 * Keeps a training set, a classifier factory and the last learned classifier, each shown in its
 * own property grid, with menu items enabled as these objects become available. A default training
 * set is loaded at construction; the user may load another, learn a classifier on a background
 * task, and save the result. While learning runs, each progress report from the factory goes to
 * the UI thread and into the progress form, which writes the user's cancel choice back into it.
 * UpdateUserInterface must follow any change to _mts or _clf to keep grids and menus in step.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Stemmer.Cvb;
using Stemmer.Cvb.Minos;
using Stemmer.Cvb.Forms;

namespace Learn
{
    public partial class MainForm : Form
    {
        private readonly ClassifierFactory _factory = new ClassifierFactory();
        /// <summary>
        /// Null when loading fails; Learn Classifier is enabled only while it is set.
        /// </summary>
        private TrainingSet _mts;
        /// <summary>
        /// Null until a learning run succeeds; Save Classifier is enabled only while it is set.
        /// </summary>
        private Classifier _clf;
        /// <summary>
        /// A single progress form serves every learning run and is reset before each one.
        /// </summary>
        private readonly ProgressForm _learnProgress;

        public MainForm()
        {
            InitializeComponent();
            _learnProgress = new ProgressForm();

            propertyGridLearner_.SelectedObject = _factory;
            // Each progress report goes through ShowProgress, which moves the work onto the UI
            // thread.
            _factory.LearnProgress += (s, e)=> ShowProgress(e);

            try
            {
                _mts = new TrainingSet(@"%CVB%\Tutorial\Minos\Images\OCR\Training Set\Numbers.mts");
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Training set loading failed. Hint: {ex.Message}");
            }
            // Runs even after a failed load, so the menus and grids show the null training set.
            UpdateUserInterface();
        }

        private void LoadTrainingSetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult res = DialogResult.None;
                TrainingSet mts = FileDialogs.LoadByDialog(s => new TrainingSet(s),
                  "Load Minos Training Set", "Minos Training Set (*.mts)|*.mts|All Files (*.*)|*.*", ref res);
                // On cancel the current training set stays in place and nothing is disposed.
                if (res != DialogResult.OK)
                    return;

                // The old set is disposed only after the new one has loaded, so a failed load
                // keeps the previous set.
                if (_mts != null)
                    _mts.Dispose();
                _mts = mts;

                UpdateUserInterface();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Training set loading failed. Hint: {ex.Message}");
            }
            
        }

        private void UpdateUserInterface()
        {
            propertyGridMTS_.SelectedObject = _mts;
            propertyGridClassifier_.SelectedObject = _clf;
            saveClassifierToolStripMenuItem_.Enabled = _clf != null;
            learnClassifierToolStripMenuItem_.Enabled = _mts != null;
        }

        private void LearnClassifierToolStripMenuItem__Click(object sender, EventArgs e)
        {
            // Disabling the form blocks loading another set or starting a second run while the
            // task uses _mts and _factory.
            Enabled = false;

            // Passing null clears the counters and the cancel flag left over from the previous
            // run.
            _learnProgress.ShowState(null);
            _learnProgress.Show(this);

            Task.Factory.StartNew(() =>
                {
                    Classifier _newClf = null;
                    try
                    {
                        // This runs on a thread-pool thread, so every later change to controls
                        // goes through Invoke.
                        _newClf = _factory.Learn(_mts);                        
                        this.Invoke(new MethodInvoker(() =>
                            {
                                _learnProgress.Hide();
                                MessageBox.Show("Learning finished!");
                            }));
                    }
                    catch (Exception ex)
                    {
                        this.Invoke(new MethodInvoker(() =>
                            {
                                _learnProgress.Hide();
                                MessageBox.Show($"Learning failed. Hint: {ex.Message}");
                            }));
                    }
                    finally
                    {
                        // This runs on both success and failure; the classifier is replaced only
                        // when learning returned one, so a failed run keeps the old classifier,
                        // and the old one is disposed only once replaced.
                        this.Invoke(new MethodInvoker(() =>
                            {
                                Enabled = true;

                                if (_newClf != null)
                                {
                                    _clf?.Dispose();
                                    _clf = _newClf;
                                }
                                UpdateUserInterface();
                            }));
                    }
                });            
        }

        private void ShowProgress(LearnProgressEventArgs e)
        {
            // Invoke waits until the progress form has shown the report and set e.Continue, so
            // the learner reads the user's cancel request when the handler returns.
            this.Invoke(new MethodInvoker(() =>
                {
                    _learnProgress.ShowState(e);
                }));
        }

        private void SaveClassifierToolStripMenuItem__Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult res = DialogResult.None;
                // The menu item is enabled only while _clf is set, so the save callback receives
                // the current classifier.
                FileDialogs.SaveByDialog(_clf, (c, s) => c.Save(s), 
                    "Save Minos Classifier", "Minos Classifier (*.clf)|*.clf|All Files (*.*)|*.*",
                    ref res);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Classifier saving failed. Hint: {ex.Message}");
            }
        }
    }
}
