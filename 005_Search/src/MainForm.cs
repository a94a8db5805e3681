/*
 * Loads an image or acquisition device and a Minos classifier, then searches the first plane of
 * the displayed image inside the selected area and draws each hit as a clickable label.
 * GenericLoad tries the path as a device first and then as an image file, setting the display and
 * the stream handler. UpdateUserInterface enables the search menus only when both a classifier and
 * an image are present. New streamed images, snaps and dragged areas all go through OnProcessing,
 * which reruns whichever "on each image" search is checked.
 */
using Stemmer.Cvb;
using Stemmer.Cvb.Driver;
using Stemmer.Cvb.Extensions;
using Stemmer.Cvb.Forms;
using Stemmer.Cvb.Forms.Components;
using Stemmer.Cvb.Forms.Controls;
using Stemmer.Cvb.Forms.Overlays;
using Stemmer.Cvb.Minos;
using Stemmer.Cvb.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Image = Stemmer.Cvb.Image;

namespace Search
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Counts incoming images to derive frames per second; reset whenever grabbing starts.
        /// </summary>
        private readonly RateCounter fps = new RateCounter();

        /// <summary>
        /// Null when no classifier is loaded, which keeps the search menus disabled.
        /// </summary>
        private Classifier _clf;

        public MainForm()
        {
            InitializeComponent();

            // Acquisition errors only update the status bar text.
            streamHandler.Error += (s, e) => { toolStripStatusLabel.Text = $"Error during acquisition: {e.Error.Message}"; };
            streamHandler.NewImage += (s, e) => { OnNewImage(); };

            // If this fails, GenericLoad shows a message and the display keeps a null image, so
            // searching stays disabled.
            GenericLoad(@"%CVB%\Tutorial\Minos\Images\OCR\Test Images\_LoadMe.emu");
            try
            {
                _clf = new Classifier(@"%CVB%\Tutorial\Minos\Images\OCR\Training Set\Numbers.clf");
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Unable to open file. Hint: {0}.", ex.Message));
            }

            UpdateUserInterface();
        }

        private void LoadClassifierToolStripMenuItem__Click(object sender, EventArgs e)
        {
            var res = DialogResult.None;
            try
            {
                // res reports whether the dialog was confirmed; on cancel the method returns
                // before the current classifier is touched.
                var classifier = FileDialogs.LoadByDialog<Classifier>(s => new Classifier(s),
                    "Load Minos Classifier", "Minos Classifier (*.clf)|*.clf|All Files (*.*)|*.*", ref res);
                if (res != DialogResult.OK)
                    return;

                // The old classifier is disposed only after a new one has been loaded.
                _clf?.Dispose();

                _clf = classifier;
                UpdateUserInterface();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Unable to open file. Hint: {0}.", ex.Message));
            }
        }

        private void SearchAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Created right before the search, so the time read afterwards covers just the search
            // call. Density comes from a 0 to 1 box in steps of 0.1, and separation defaults to 6.
            var stopwatch = new StopWatch(StopWatchMode.HighPrecision);

            // Searching using the classifier
            var results = _clf.SearchAll(mainDisplay.Image.Planes[0], mainDisplay.SelectedArea2D, (double)nudDensity.Value, (int)nudSeparation.Value);

            DisplayResults(results, stopwatch.TimeSpan.TotalMilliseconds);
        }

        private void SearchBestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var stopwatch = new StopWatch(StopWatchMode.HighPrecision);

            // Searching using the classifier
            var result = _clf.Search(mainDisplay.Image.Planes[0], SearchMode.AcceptOlap, mainDisplay.SelectedArea2D, (double)nudDensity.Value);
            // Search returns one best result; SearchResult.Empty is mapped to an empty array so
            // the status reads "Found 0 results".
            DisplayResults(result != SearchResult.Empty ? new[] { result } : new SearchResult[0], stopwatch.TimeSpan.TotalMilliseconds);
        }

        private void DisplayResults(IEnumerable<SearchResult> results, double milliseconds)
        {
            // Old labels and the selected result are cleared so no stale result stays shown.
            mainDisplay.Overlays.Clear();

            propertyResult_.SelectedObject = null;

            foreach (var res in results)
            {
                // The result is kept as the label's Tag so Display_LabelClicked can show it.
                mainDisplay.Overlays.Add(new DisplayLabel(res.Name, false, Color.Red, res.Position.ToPoint(), res));
            }

            // After the Clear above, the overlay count equals the number of results; for example,
            // 3 hits in 1.23456 ms gives "Found 3 results in 1.235 milliseconds."
            toolStripResultLabel.Text = $"Found {mainDisplay.Overlays.Count} results in {milliseconds.ToString("F3")} milliseconds.";
        }

        private void UpdateUserInterface()
        {
            propertyGridClassifier_.SelectedObject = _clf;

            // Both a classifier and an image are needed to search.
            searchBestToolStripMenuItem.Enabled = _clf != null && mainDisplay.Image != null;
            searchAllToolStripMenuItem.Enabled = _clf != null && mainDisplay.Image != null;

            // The automatic modes are enabled exactly when the manual searches are.
            searchBestOnEachImageToolStripMenuItem.Enabled = searchBestToolStripMenuItem.Enabled;
            searchAllOnEachImageToolStripMenuItem.Enabled = searchAllToolStripMenuItem.Enabled;
        }

        private void Display_LabelClicked(object sender, LabelEventArgs e)
        {
            // Every label added by DisplayResults carries a SearchResult in its Tag.
            propertyResult_.SelectedObject = (SearchResult)e.Label.Tag;

            // Setting all labels to normal color
            foreach (var overlay in mainDisplay.Overlays)
            {
                // Every label is reset to red first so that only the clicked one ends up
                // highlighted.
                var label = overlay as DisplayLabel;
                if (label != null)
                    label.Color = Color.Red;
            }

            // Setting the clicked label to highlight color
            e.Label.Color = Color.White;
        }

        private void SearchAllOnEachImageToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            // Keeps the two automatic modes mutually exclusive.
            if (searchAllOnEachImageToolStripMenuItem.Checked)
                searchBestOnEachImageToolStripMenuItem.Checked = false;

        }

        private void SearchBestOnEachImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same exclusivity as above, from the other item.
            if (searchBestOnEachImageToolStripMenuItem.Checked)
                searchAllOnEachImageToolStripMenuItem.Checked = false;
        }

        /// <summary>
        /// Passes null sender and arguments, which the search handlers do not use; if both modes
        /// were checked, search all would win.
        /// </summary>
        protected void OnProcessing()
        {
            // Are we automatically searching all on each image?
            if (searchAllOnEachImageToolStripMenuItem.Checked)
                SearchAllToolStripMenuItem_Click(null, null);

            // Are we automatically searching the best on each image?
            else if (searchBestOnEachImageToolStripMenuItem.Checked)
                SearchBestToolStripMenuItem_Click(null, null);
        }

        private void MainDisplay_Area2DAoiDragged(object sender, Area2DDragEventArgs e)
        {
            // Reruns the active automatic search on the newly dragged area.
            OnProcessing();
        }

        /// <summary>
        /// Each attempt swallows its own exception; if both fail, a message is shown and null is
        /// returned. The finally block replaces the displayed image only on success and refreshes
        /// the menus in every case.
        /// </summary>
        private Image GenericLoad(string s)
        {
            Image new_img = null;
            try
            {
                try
                {
                    var dev = DeviceFactory.Open(s, AcquisitionStack.PreferVin);
                    streamHandler.Stream = dev.Stream;
                    var img = dev.DeviceImage;
                    new_img = img;
                    return img;
                }
                catch
                {

                }

                try
                {
                    var img = Image.FromFile(s);
                    // A plain image file has no stream, which disables the Acquisition menu.
                    streamHandler.Stream = null;
                    new_img = img;
                    return img;
                }
                catch
                {

                }

                MessageBox.Show(@"Unable to open '" + s + "'");
                return null;
            }
            finally
            {
                if (new_img != null)
                    mainDisplay.Image = new_img;
                UpdateStreamingControls();
            }
        }
        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Stops any running acquisition before a new device or image replaces the stream.
            streamHandler.Stop();

            var filters = SystemInfo.DeviceFileLoadFormatFilter;
            filters += "|" + SystemInfo.ImageFileLoadFormatFilter;

            // The returned image is not needed because GenericLoad has already set the display.
            FileDialogs.LoadByDialog<Image>(s => GenericLoad(s), filters);
            UpdateUserInterface();
        }

        private void SaveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Errors thrown while writing the file are caught and shown below.
                FileDialogs.SaveByDialog(mainDisplay.Image, (i, s) => { i.Save(s); }, SystemInfo.ImageFileSaveFormatFilter);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to save the image to disc. Hint: " + ex.Message);
            }
        }

        private void UpdateStreamingControls()
        {
            saveToolStripMenuItem.Enabled = mainDisplay.Image != null;
            acquisitionToolStripMenuItem.Enabled = streamHandler.Stream != null;
        }

        private void GrabToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            // Without a stream there is nothing to start or stop.
            if (streamHandler.Stream == null)
                return;

            if (grabToolStripMenuItem.Checked)
            {
                toolStripStatusLabel.Text = @"Grab started.";
                // Reset before starting so the rate covers only this grab.
                fps.Reset();
                streamHandler.Start();
            }
            else
            {
                streamHandler.Stop();
                toolStripStatusLabel.Text = @"Grab stopped.";
                toolStripFpsLabel.Text = string.Empty;
            }
        }

        private void SnapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unchecking raises CheckStateChanged, which stops a running grab before the snapshot.
            grabToolStripMenuItem.Checked = false;
            // A missing stream or a failed snapshot skips processing.
            if (streamHandler.Stream?.GetTimedSnapshot(SystemInfo.DefaultTimeout) != null)
            {
                toolStripStatusLabel.Text = @"Snapped single image.";

                OnProcessing();
            }
        }

        protected virtual void OnNewImage()
        {
            fps.Step();

            // Updates the label every tenth image (steps 10, 20, ...); a NaN rate is skipped.
            if (fps.NumSteps % 10 == 0)
            {
                var val = fps.Rate;
                if (!double.IsNaN(val))
                {
                    toolStripFpsLabel.Text = $"{val.ToString("F3")} fps";
                }
            }

            // Do your image processing here
            OnProcessing();
        }
    }
}
