/*
 * Loads a Polimago search classifier and an image or video source, searches the current image for
 * objects and draws each found pose as lines over the display. Form1_Load creates the millisecond
 * stopwatch, opens the sample classifier and video, starts grabbing and runs one search. After
 * that, executeSearch runs on every snapped frame while grabbing, on the Search button, and on a
 * click over the display when grabbing is off. It hands the shared searchResults list by ref
 * through the PolimagoSearchManager singleton: grid search, 2D and 3D pose, paint preparation,
 * then selection from clickPos. It then draws overlays, fills the labels and empties the list
 * again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Cvb;

namespace CSPoseEstimation
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The UI controls hold these settings. The designer limits both grid deltas to 0.1–1.0
        /// (default 0.6) and the threshold to 0–1.0 (default 0.5), and NumericUpDown throws
        /// ArgumentOutOfRangeException when a setter gets a value outside that range.
        /// </summary>
        public double searchGridDeltaX { get { return (double)numericUpDown_GridX.Value; } set { numericUpDown_GridX.Value = Convert.ToDecimal(value); } }
        public double searchGridDeltaY { get { return (double)numericUpDown_GridY.Value; } set { numericUpDown_GridY.Value = Convert.ToDecimal(value); } }
        public double searchThreshold { get { return (double)numericUpDown_Threshold.Value; } set { numericUpDown_Threshold.Value = Convert.ToDecimal(value); } }
        /// <summary>
        /// Reads back the label text, which is "n.a." until a classifier loads. It is a bare file
        /// name after Form1_Load and a full path after button_LoadClassifier_Click.
        /// </summary>
        public string pathToSearchClassifier { get { return label_PathClassifier.Text; } set { label_PathClassifier.Text = value; } }
        public string pathToImage {get { return label_PathImageSource.Text; } set { label_PathImageSource.Text = value; } }
        /// <summary>
        /// Trackbar range is 0–100. Setting it from code does not raise Scroll, so label_VizHeight
        /// is not updated by this setter.
        /// </summary>
        public int vizHeight { get { return trackBar_VizHeight.Value; } set { trackBar_VizHeight.Value = value; } }

        /// <summary>
        /// Null whenever no classifier is loaded, and every search entry point checks for that. It
        /// is disposed only when replaced by a newly opened classifier.
        /// </summary>
        SharedPolimagoSearchClf searchClassifier;
        /// <summary>
        /// Image coordinates of the last click, x in [0] and y in [1], starting at (0, 0).
        /// checkSelected reads them on each search, so a click made while grabbing takes effect on
        /// the next snapped frame.
        /// </summary>
        int[] clickPos = new int[2];
        /// <summary>
        /// The same list instance is reused by every search and is filled and cleared within one
        /// executeSearch call.
        /// </summary>
        List<TSearchResult> searchResults;
        Cvb.Utilities.TIMEWATCH tw;
        /// <summary>
        /// Milliseconds of the last grid search, rounded to an integer.
        /// </summary>
        Int32 timeProcessing;

        public Form1()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            Cvb.Utilities.TWCreate(out tw);
            // Setting milliseconds here is what makes Time in executeSearch, and the FPS figure
            // derived from it, come out in ms.
            Cvb.Utilities.TWSetUnit(tw, Cvb.Utilities.TTWUNIT.UMs);
            searchResults = new List<TSearchResult>();

            vizHeight = 50;

            // Load sample search classifier and image source

            string pathSearchClf = @"%CVB%Tutorial\Polimago\Images\Chips\classifier-4-8-6000-affine.psc";
            pathSearchClf = System.Environment.ExpandEnvironmentVariables(pathSearchClf);
            // OpenSearchClf returns null on failure, which leaves the app usable with no
            // classifier loaded.
            searchClassifier = Polimago.OpenSearchClf(pathSearchClf);
            if (searchClassifier == null)
            {
                MessageBox.Show("Could not load classifier.", "Polimago Classifier Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else
            {
                pathToSearchClassifier = System.IO.Path.GetFileName(pathSearchClf);
            }

            bool loadImageOK = axCVimage1.LoadImage(@"%CVB%Tutorial\Polimago\Images\Chips\video-capture.AVI");
            if (!loadImageOK)
            {
                MessageBox.Show("Could not load file.", "Loading File Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else
            {
                pathToImage = System.IO.Path.GetFileName(axCVimage1.Filename);
                // Starting the grab makes each new frame raise ImageSnaped, which drives the
                // continuous search loop.
                axCVimage1.Grab = true;
                axCVdisplay1.Image = axCVimage1.Image;
            }

            // Perform search once if a Search Classifier is available

            if (searchClassifier != null)
            {
                // One initial search so results show without waiting for user input.
                executeSearch();
            }
        }

        private void executeSearch()
        {
            if (searchClassifier == null)
            {
                MessageBox.Show("Could not load classifier.", "Polimago Classifier Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Search, measure time and process results

            double searchGridDelta;
            // performGridSearch takes a single delta, so the finer of the two is used: X 0.6 and Y
            // 0.4 give 0.4. Equal values take the else branch, which gives the same number.
            if (searchGridDeltaX > searchGridDeltaY)
            {
                searchGridDelta = searchGridDeltaY;
            }
            else
            {
                searchGridDelta = searchGridDeltaX;
            }

            double Time = 0;
            // Stopwatch slot 0 times only the grid search. The pose calculation and drawing that
            // follow are not included in timeProcessing.
            Cvb.Utilities.TWStartStopWatch(tw, 0);
            PolimagoSearchManager.getInstance().performGridSearch(ref axCVimage1, searchClassifier, searchGridDelta, searchThreshold, ref searchResults);
            Cvb.Utilities.TWReadStopWatch(tw, 0, out Time);
            // Convert.ToInt32 rounds to the nearest even integer on a tie, so 12.5 ms becomes 12.
            timeProcessing = Convert.ToInt32(Time);

            // calculate different outputs

            PolimagoSearchManager.getInstance().calcPose2D(searchClassifier, ref searchResults);
            // Both calls update the entries of the list filled by the grid search in place.
            PolimagoSearchManager.getInstance().calcPose3D(ref searchResults);

            // Suppresses a repaint for each overlay added below. The single Refresh at the end
            // shows them all at once.
            axCVdisplay1.ManualDisplayRefresh = true;
            axCVdisplay1.RemoveAllOverlayObjects();


            // Add graphics on top of the image matching the elements as returned for the search
            Cvb.Plugin.TPolyLinePlugInData polyLineData = new Cvb.Plugin.TPolyLinePlugInData(Cvb.Plugin.TPenStyle.Solid, 2, 2);
            Cvb.Plugin.TPenStylePlugInData penStyle = new Cvb.Plugin.TPenStylePlugInData();


            // prepareForPaint2D fills each result's pixel lists using the current visualization
            // height. checkSelected then marks results against clickPos, which sets the colours
            // chosen below.
            PolimagoSearchManager.getInstance().prepareForPaint2D(searchClassifier, ref searchResults, vizHeight);
            PolimagoSearchManager.getInstance().checkSelected(ref clickPos, ref searchResults);

            Int32 overlayIndex = 0;
            Int32 COLOR_BLACK_GREEN = 0;
            Int32 COLOR_BLACK_BLUE = 0;

            foreach (TSearchResult res in searchResults)
            {
                // A selected result is drawn in greens and every other result in orange and red.
                if (res.selected)
                {
                    COLOR_BLACK_GREEN = Cvb.Plugin.ColorToInt32(Color.LawnGreen);
                    COLOR_BLACK_BLUE = Cvb.Plugin.ColorToInt32(Color.Green);
                }
                else
                {
                    COLOR_BLACK_GREEN = Cvb.Plugin.ColorToInt32(Color.Orange);
                    COLOR_BLACK_BLUE = Cvb.Plugin.ColorToInt32(Color.Red);
                }

                // Display results of polimago search
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_BLUE, COLOR_BLACK_BLUE, false, overlayIndex, (long)res.pixelListR11, polyLineData.ToIntPtr().ToInt64());
                // Each result gets sixteen line overlays: four R1 lines, four base lines, four R2
                // lines and four connecting lines. Each uses the polyline pen data.
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_BLUE, COLOR_BLACK_BLUE, false, overlayIndex + 1, (long)res.pixelListR12, polyLineData.ToIntPtr().ToInt64());
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_BLUE, COLOR_BLACK_BLUE, false, overlayIndex + 2, (long)res.pixelListR13, polyLineData.ToIntPtr().ToInt64());
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_BLUE, COLOR_BLACK_BLUE, false, overlayIndex + 3, (long)res.pixelListR14, polyLineData.ToIntPtr().ToInt64());
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_GREEN, COLOR_BLACK_GREEN, false, overlayIndex + 4, (long)res.pixelListBase1, polyLineData.ToIntPtr().ToInt64());
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_GREEN, COLOR_BLACK_GREEN, false, overlayIndex + 5, (long)res.pixelListBase2, polyLineData.ToIntPtr().ToInt64());
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_GREEN, COLOR_BLACK_GREEN, false, overlayIndex + 6, (long)res.pixelListBase3, polyLineData.ToIntPtr().ToInt64());
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_GREEN, COLOR_BLACK_GREEN, false, overlayIndex + 7, (long)res.pixelListBase4, polyLineData.ToIntPtr().ToInt64());

                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_BLUE, COLOR_BLACK_BLUE, false, overlayIndex, (long)res.pixelListR21, polyLineData.ToIntPtr().ToInt64());
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_BLUE, COLOR_BLACK_BLUE, false, overlayIndex + 1, (long)res.pixelListR22, polyLineData.ToIntPtr().ToInt64());
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_BLUE, COLOR_BLACK_BLUE, false, overlayIndex + 2, (long)res.pixelListR23, polyLineData.ToIntPtr().ToInt64());
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_BLUE, COLOR_BLACK_BLUE, false, overlayIndex + 3, (long)res.pixelListR24, polyLineData.ToIntPtr().ToInt64());

                // Show tracking result on display

                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_BLUE, COLOR_BLACK_BLUE, false, overlayIndex, (long)res.pixelListConnect1, polyLineData.ToIntPtr().ToInt64());
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_BLUE, COLOR_BLACK_BLUE, false, overlayIndex + 1, (long)res.pixelListConnect2, polyLineData.ToIntPtr().ToInt64());
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_BLUE, COLOR_BLACK_BLUE, false, overlayIndex + 2, (long)res.pixelListConnect3, polyLineData.ToIntPtr().ToInt64());
                axCVdisplay1.AddOverlayObjectNET2("Line", "", false, false, COLOR_BLACK_BLUE, COLOR_BLACK_BLUE, false, overlayIndex + 3, (long)res.pixelListConnect4, polyLineData.ToIntPtr().ToInt64());

                // Example: 25 ms gives 40 and is shown as "30", 50 ms gives 20. A zero time avoids
                // division by zero and is also capped to "30". This runs per result, so an empty
                // result list leaves the label to the empty-count branch below.
                Int32 fps = timeProcessing > 0 ? 1000 / timeProcessing : Int32.MaxValue;
                if (fps > 30)
                {
                    label_FPS.Text = "30";
                }
                else
                {
                    label_FPS.Text = Convert.ToString(fps);
                }

                // Only selected results write the detail labels. If several are selected the last
                // one wins; if none is selected the labels keep their previous values.
                if (res.selected)
                {
                    label_posX.Text = res.posX.ToString("0.0");
                    label_posY.Text = res.posY.ToString("0.0");
                    label_Orientation.Text = res.angle.ToString("0.0");
                    label_Scale.Text = res.scale.ToString("0.0");
                    label_PoseAlpha.Text = res.alpha1.ToString("0.0");
                    label_PoseBeta.Text = res.beta1.ToString("0.0");
                    label_PoseGamma.Text = res.gamma1.ToString("0.0");

                    Cvb.Image.IMG imgNew = default(Cvb.Image.IMG);
                    Cvb.Image.TArea fourPointsArea = default(Cvb.Image.TArea);
                    // The top-left, bottom-left and top-right base corners span a parallelogram.
                    // CreateAreaSubImage cuts that region from the current frame, and the cut-out
                    // is shown in the small second display.
                    Cvb.Image.SetArea(res.pixelTL_base[0], res.pixelTL_base[1], res.pixelBL_base[0], res.pixelBL_base[1], res.pixelTR_base[0], res.pixelTR_base[1], ref fourPointsArea);
                    Cvb.Image.CreateAreaSubImage((Cvb.Image.IMG)axCVimage1.Image, fourPointsArea, ref imgNew);
                    axCVdisplay2.Image = (long)(Cvb.Image.OBJ)imgNew;
                    axCVdisplay2.Refresh();
                    // Releases the reference that CreateAreaSubImage gave to this method once the
                    // image has been handed to the display.
                    Cvb.Image.ReleaseObj((Cvb.Image.OBJ)imgNew);
                }

                // Advances the index base by eight for the next result.
                overlayIndex += 8;
            }

            // additional user output

            label_ClassificationStatus.Text = "Classification successfull";
            // Success is written first and overwritten below when nothing was found.
            label_ClassificationStatus.ForeColor = System.Drawing.Color.Green;
            label_ProcessingTime.Text = Convert.ToString(timeProcessing);
            label_NumObjects.Text = Convert.ToString(searchResults.Count);
            if (searchResults.Count == 0)
            {
                label_ClassificationStatus.Text = "No classification result";
                label_ClassificationStatus.ForeColor = Color.Red;
                label_ProcessingTime.Text = Convert.ToString(timeProcessing);
                label_FPS.Text = "";
                label_NumObjects.Text = "0";
            }

            // Results are not kept after drawing, so the list is empty between searches.
            searchResults.Clear();
            axCVdisplay1.Refresh();
            // Restores automatic repainting for image updates outside this method.
            axCVdisplay1.ManualDisplayRefresh = false;
        }

        private void transparentPanel1_MouseUp(object sender, MouseEventArgs e)
        {
            // Perform search when visual display is clicked and there is a classifier loaded in the app

            axCVdisplay1.ClientToImage(e.X, e.Y, ref this.clickPos[0], ref this.clickPos[1]);

            // While grabbing, no search runs here; the next snapped frame picks up the new click
            // position instead.
            if (!axCVimage1.Grab && searchClassifier != null)
            {
                executeSearch();
            }
        }

        private void checkBox_Grab_CheckedChanged_1(object sender, EventArgs e)
        {
            axCVimage1.Grab = checkBox_Grab.Checked;
        }

        /// <summary>
        /// Runs for every frame acquired while Grab is on, so a search follows each acquisition on
        /// the UI thread.
        /// </summary>
        private void axCVdisplay1_ImageSnaped(object sender, EventArgs e)
        {
            //Synchronize Search and Acquisition in a single-thread configuration when Grab automatically stopped
            if (searchClassifier != null)
            {
                executeSearch();
                // Lets pending UI messages such as clicks, checkbox changes and repaints be
                // handled between frames.
                System.Windows.Forms.Application.DoEvents();
            }
        }

        private void button_ManualSearch_Click(object sender, EventArgs e)
        {
            if (searchClassifier != null)
            {
                executeSearch();
            }
        }

        private void button_LoadClassifier_Click(object sender, EventArgs e)
        {
            // Load button for both separated and unified search classifiers

            OpenFileDialog dialog = new OpenFileDialog();
            // Accepts both separated and unified classifier file types.
            dialog.Filter = "Polimago Search Classifier|*.psc|Search Classifier Files |*.sc";
            dialog.Title = "Open a Search Classifier from disk.";
            if (dialog.ShowDialog() == DialogResult.OK && dialog.FileName != "")
            {
                SharedPolimagoSearchClf newSearchClassifier = Polimago.OpenSearchClf(dialog.FileName);

                // The current classifier is kept when the new file fails to open, because the
                // replacement happens only after this check.
                if (newSearchClassifier == null)
                {
                    MessageBox.Show("The specified search classifier is corrupt - Aborting.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Release shared object of search classifier which has been created during application execution 
                if (searchClassifier != null)
                {
                    searchClassifier.Dispose();
                }
                searchClassifier = newSearchClassifier;

                pathToSearchClassifier = dialog.FileName;
                
                // Unchecking raises CheckedChanged, which also stops the grab. The explicit
                // assignment covers the case where the box was already unchecked. Stopping the
                // grab leaves a still frame for a manual or click-driven search.
                checkBox_Grab.Checked = false;
                axCVimage1.Grab = false;
                axCVimage1.Refresh();
            }
        }

        private void button_LoadImage_Click(object sender, EventArgs e)
        {
            bool success = axCVimage1.LoadImageByDialog();
            if (!success)
            {
                MessageBox.Show("The specified image failed to load - Aborting.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Unlike Form1_Load, this stores the full path rather than the file name.
            pathToImage = axCVimage1.Filename;

            checkBox_Grab.Checked = false;
            axCVimage1.Grab = false;
            axCVdisplay1.Image = axCVimage1.Image;
            // Overlays from the previous image are dropped, since they no longer match the new
            // one.
            axCVdisplay1.RemoveAllOverlayObjects();
            axCVdisplay1.Refresh();
        }

        private void trackBar_VizHeight_Scroll(object sender, EventArgs e)
        {
            // The new height takes effect at the next executeSearch, through prepareForPaint2D.
            label_VizHeight.Text = vizHeight.ToString();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Ends the process at once with exit code 0, without the normal form shutdown.
            Environment.Exit(0);
        }
    }
}
