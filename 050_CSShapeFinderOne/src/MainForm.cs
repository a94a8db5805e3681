/*
 * Keeps two ShapeFinder models: model1_ is learned, loaded or generated and used for search, and
 * model2_ receives models derived from model1_ or a duplicate of it. Merge and concatenate combine
 * the two into model1_. Events from the axCVimage control drive SetupUI, which turns controls on
 * or off depending on whether an image handle is non-zero and which models exist; a snap also runs
 * a search when model1_ is set. Handlers that replace a model dispose the one they drop only after
 * the new one was created, and redraw it through ShowShapeFinderModel. Search results appear as
 * labels on the input display, and the accumulator image appears in the second display.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Cvb;

namespace CSShapeFinderOne
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Model used by Search and as the source for every derived model; null while no model
        /// exists, which SetupUI uses to disable the dependent controls.
        /// </summary>
        private SharedSF model1_;
        /// <summary>
        /// Target of the derive operations and second operand of swap, merge and concatenate; null
        /// until one of them fills it.
        /// </summary>
        private SharedSF model2_;
        /// <summary>
        /// This form never assigns it, so every model creation call receives the enum's default
        /// value.
        /// </summary>
        private ShapeFinder.TSFGradientType gradient_;
        /// <summary>
        /// Stopwatch handle created in the constructor and destroyed in Dispose; only slot 0 is
        /// used, for timing learning and searching.
        /// </summary>
        private Utilities.TIMEWATCH timer_;
        /// <summary>
        /// The dialog forms are created once and reused, so values entered in one ShowDialog call
        /// are still there when the dialog opens again.
        /// </summary>
        private CreateCircle circleForm_;
        private CreateLineSegment lineForm_;
        private RotateModel rotateForm_;
        private MakeRotationInvariant rotInvForm_;

        public MainForm()
        {
            // Must run first, because the display controls assigned below are created there.
            InitializeComponent();
            axCVdisplayAcc.DirectDrawEnabled = true;
            axCVdisplayInput.DirectDrawEnabled = true;
            circleForm_ = new CreateCircle();
            lineForm_ = new CreateLineSegment();
            rotateForm_ = new RotateModel();
            rotInvForm_ = new MakeRotationInvariant();

            // Creates the stopwatch before any handler can start it.
            Utilities.TWCreate(out timer_);

            // Loads a default model from a path built from the CVB environment variable; LoadSF
            // writes the result into model1_ through ref.
            ShapeFinder.LoadSF(ref model1_, Environment.ExpandEnvironmentVariables(@"%CVB%\Tutorial\ShapeFinder\Images\PCB\PCB.sfm"));
            ShowShapeFinderModel(model1_, axCVdisplayModel1);
            // Runs last so the enabled states and numeric values match the model that was just
            // loaded.
            SetupUI();
        }

        public virtual void Dispose()
        {
            // Releases the stopwatch and both models before the base form is disposed.
            Utilities.TWDestroy(timer_);
            if (model1_ != null) model1_.Dispose();
            if (model2_ != null) model2_.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// The ShapeFinder Visualization function of SFM is used to create
        /// a graphical representation of the model. This visualization is
        /// returned as an image which is displayed in the given CVdisplay.
        /// </summary>
        private void ShowShapeFinderModel(SharedSF sf, AxCVDISPLAYLib.AxCVdisplay display)
        {
            // Renders the model into a new image; the local reference is released once the display
            // has been given the image.
            Cvb.Image.IMG visualization = ShapeFinder.GetSFImage(0, sf);
            display.Image = visualization;
            Cvb.Image.ReleaseObj(visualization);
        }

        /// <summary>
        /// SetupUI enables / disables UI components depending on the current settings.
        /// </summary>
        private void SetupUI()
        {
            // Mirrors the current acquisition image into the input display, and clears both
            // displays' labels so results from an earlier search do not stay over a new image.
            axCVdisplayInput.Image = axCVimage.Image;
            axCVdisplayInput.RemoveAllLabels();
            axCVdisplayAcc.RemoveAllLabels();
            // A handle value of 0 means no image is loaded, so save, copy and learn stay disabled.
            saveImageToolStripMenuItem.Enabled = (axCVimage.Image != 0);
            copyToolStripMenuItem.Enabled = (axCVimage.Image != 0);
            saveModelToolStripMenuItem.Enabled = model1_ != null;
            copyModel1ToModel2ToolStripMenuItem.Enabled = model1_ != null;
            // Swap, merge and concatenate need both models, and their handlers rely on this to
            // avoid working on a null model.
            swap12ToolStripMenuItem.Enabled = (model1_ != null && model2_ != null);
            merge1With2ToolStripMenuItem.Enabled = (model1_ != null && model2_ != null);
            concatenate1And2ToolStripMenuItem.Enabled = (model1_ != null && model2_ != null);
            chkGrab.Enabled = axCVimage.IsGrabber;
            btnSnap.Enabled = axCVimage.IsGrabber;
            btnLearn.Enabled = (axCVimage.Image != 0);
            btnSearch.Enabled = ((axCVimage.Image != 0) && (model1_ != null));
            btnTranslate.Enabled = (model1_ != null);
            btnRotate.Enabled = (model1_ != null);
            btnInvert.Enabled = (model1_ != null);
            btnRotSymm.Enabled = (model1_ != null);
            if (model1_ != null)
            {

                // Copies the model's stored parameters into the controls; NumericUpDown throws
                // ArgumentOutOfRangeException for values outside its range (0 to 10 for tolerance,
                // 0 to 255 for threshold).
                nudAngleTolerance.Value = ShapeFinder.GetSFAngularTolerance(model1_);
                nudThreshold.Value = ShapeFinder.GetSFThreshold(model1_);
            }
        }

        #region Event handlers

        private void axCVimage_ImageUpdated(object sender, EventArgs e)
        {
            // Every new image from the acquisition control refreshes the displays and the enabled
            // states.
            SetupUI();
        }

        private void axCVimage_ImageSnaped(object sender, EventArgs e)
        {
            // Manual refresh batches the label removal and the search, so each display repaints
            // only once, at the explicit Refresh calls below.
            axCVdisplayAcc.ManualDisplayRefresh = true;
            axCVdisplayInput.ManualDisplayRefresh = true;
            axCVdisplayAcc.RemoveAllLabels();
            axCVdisplayInput.RemoveAllLabels();
            if (model1_ != null)
            {
                // A new image is searched automatically only when a model exists.
                btnSearch_Click(sender, e);
            }
            axCVdisplayAcc.Refresh();
            axCVdisplayInput.Refresh();
            // Turned off again so later updates repaint on their own.
            axCVdisplayAcc.ManualDisplayRefresh = false;
            axCVdisplayInput.ManualDisplayRefresh = false;
        }

        private void axCVimage_CVCError(object sender, AxCVIMAGELib._DCVimageEvents_CVCErrorEvent e)
        {
            // Writes the control's error text and code into one message for the box and the status
            // bar.
            string msg = string.Format("An error occurred: '{0}' (error code {1})", e.errorString, e.errorCode);
            ShowErrorMessage(msg);
        }

        #endregion

        #region Menu Items

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The status changes only when the dialog load succeeds; a cancelled dialog leaves it
            // as it was.
            if (axCVimage.LoadImageByDialog()) statusLabel.Text = "Input image loaded from disk.";
        }

        private void saveImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (axCVimage.SaveImageByDialog()) statusLabel.Text = "Input image saved to disk.";
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            axCVimage.CopyImageToClipboard();
            statusLabel.Text = "Input image copied to clipboard.";
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (axCVimage.PasteImageFromClipboard())
            {
                statusLabel.Text = "New input image pasted from clipboard.";
            }
            else
            {
                statusLabel.Text = "Clipboard does not contain an image.";
            }
        }

       
        private void openToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // A cancelled dialog leaves model1_ untouched.
            DialogResult result = openFileDialog.ShowDialog(this);
            if (result != DialogResult.OK) return;

            SharedSF sf = null;
            ShapeFinder.LoadSF(ref sf, openFileDialog.FileName);
            // When loading fails, the current model1_ is kept, because it is disposed only after a
            // new model has loaded.
            if (sf == null)
            {
                ShowErrorMessage("Unable to load ShapeFinder classifier from " +
                    "file " + openFileDialog.FileName);
                return;
            }

            if (model1_ != null) model1_.Dispose();
            model1_ = sf;
            ShowShapeFinderModel(model1_, axCVdisplayModel1);
            SetupUI();
            statusLabel.Text = "New ShapeFinder classifier loaded.";
        }

        private void saveModelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = saveFileDialog.ShowDialog(this);
            if (result != DialogResult.OK) return;
            // StoreSF reports failure through its return value, and only success updates the
            // status text.
            if (!ShapeFinder.StoreSF(model1_, saveFileDialog.FileName))
            {
                ShowErrorMessage("Writing Model 1 to the file '" + saveFileDialog.FileName + "' failed.");
                return;
            }
            statusLabel.Text = "Saved model 1 to disk.";
        }

        private void ShowErrorMessage(string message)
        {
            // The modal box blocks until confirmed; the same text then stays in the status bar.
            MessageBox.Show(this, message, "Error");
            statusLabel.Text = message;
        }

        private void copyModel1ToModel2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Model 2 gets its own duplicate, so later changes to either model do not affect the
            // other.
            SharedSF copy = ShapeFinder.CreateDuplicateSharedSF(model1_);
            if (copy == null)
            {
                ShowErrorMessage("Duplication of model 1 failed.");
                return;
            }
            if (model2_ != null) model2_.Dispose();
            model2_ = copy;
            ShowShapeFinderModel(model2_, axCVdisplayModel2);
            SetupUI();
            statusLabel.Text = "Copied model 1 to model 2.";
        }

        private void swap12ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the references are exchanged; both models stay owned, so nothing is disposed.
            SharedSF temp = model1_;
            model1_ = model2_;
            model2_ = temp;
            ShowShapeFinderModel(model1_, axCVdisplayModel1);
            ShowShapeFinderModel(model2_, axCVdisplayModel2);
            statusLabel.Text = "Swapped model 1 and model 2.";
        }

        private void merge1With2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The merged result replaces model1_ and model2_ is kept; the old model1_ is disposed
            // only after merging succeeded.
            SharedSF merged = ShapeFinder.MergeSharedSF(model1_, model2_);
            if (merged == null)
            {
                ShowErrorMessage("Merging model 1 and model 2 failed.");
                return;
            }
            model1_.Dispose();
            model1_ = merged;
            ShowShapeFinderModel(model1_, axCVdisplayModel1);
            statusLabel.Text = "Merged model 1 and model 2.";
		}

        private void concatenate1And2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same ownership pattern as merge: the old model1_ is dropped only after a non-null
            // result, and model2_ stays.
            SharedSF concatenated = ShapeFinder.ConcatenateSharedSF(model1_, model2_);
            if (concatenated == null)
            {
                ShowErrorMessage("Concatenation of model 1 and model 2 failed.");
                return;
            }
            model1_.Dispose();
            model1_ = concatenated;
            ShowShapeFinderModel(model1_, axCVdisplayModel1);
            statusLabel.Text = "Concatenated model 1 and model 2.";		
        }

        #endregion

        #region Controls

        private void chkGrab_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox state switches live acquisition on and off directly.
            axCVimage.Grab = chkGrab.Checked;
        }

        private void btnSnap_Click(object sender, EventArgs e)
        {
            axCVimage.Snap();
            // Calls the snap handler directly, so a single snapped image gets the same
            // clear-and-search treatment.
            axCVimage_ImageSnaped(sender, e);
        }

        private void btnLearn_Click(object sender, EventArgs e)
        {
            // The template region is the rectangle the user dragged on the input display.
            Rectangle AOI = GetSelectedAOI();

            // Timing starts here so it covers only model creation. The call below passes the AOI
            // center and half extents: left 100, top 50, width 40, height 20 gives center 120|60
            // and extents -20|-10 to 20|10. Integer division makes width 41 give 20.
            Utilities.TWStartStopWatch(timer_, 0);

            /// Create the model using the SelectedAOI as a template and the
            /// model settings as parameters.
            SharedSF model = ShapeFinder.CreateSharedSFFromImage(
                axCVdisplayInput.Image, 0,
                AOI.Left + AOI.Width / 2, AOI.Top + AOI.Height / 2,
                -AOI.Width / 2, -AOI.Height / 2,
                AOI.Width / 2, AOI.Height / 2,
                (int) nudThreshold.Value, gradient_);

            /// Did it work?
            if (model == null)
            {
                ShowErrorMessage("ShapeFinder model creation failed.");
                return;
            }

            /// All right-> dispose Old Model and display New Model
            if (model1_ != null) model1_.Dispose();
            // The new model becomes model1_ only after it was created successfully, so a failed
            // learn keeps the previous model.
            model1_ = model;

            double durationMilliSec = 0;
            // Reads slot 0 in milliseconds; the value is formatted with three decimals.
            Utilities.TWReadStopWatch(timer_, 0, out durationMilliSec);
            ShowShapeFinderModel(model1_, axCVdisplayModel1);
            statusLabel.Text = "Created new ShapeFinder model. Model creation took " +
                durationMilliSec.ToString("F3") + " ms.";
            // Refreshes the controls, including the threshold and tolerance read back from the new
            // model.
            SetupUI();
        }

        private Rectangle GetSelectedAOI()
        {
            double left = 0, top = 0, x1 = 0, bottom = 0, right = 0, y2 = 0;
            // Only left, top, right and bottom feed the rectangle; x1 and y2 are read but not
            // used.
            axCVdisplayInput.GetSelectedArea(ref left, ref top, ref x1, ref bottom, ref right, ref y2);
            // Coordinates are truncated to int: left 10.7 and right 50.2 give x 10 and width
            // (int)39.5 = 39.
            return new Rectangle((int) left, (int) top, (int) (right - left), (int) (bottom - top));
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Needed because this handler also runs from AreaDraged and from snaps, not only from
            // the enabled button.
            if (model1_ == null) return;

            // The search area is the same dragged rectangle, so dragging a new area searches again
            // right away.
            Rectangle AOI = GetSelectedAOI();

			/// Set the angular accuracy of search(to speed up for given accuracy)
			ShapeFinder.SetSFAngularTolerance(model1_, (int) nudAngleTolerance.Value);

            // The stopwatch starts after the tolerance is applied, so the time covers only
            // SFSearch.
            Utilities.TWStartStopWatch(timer_, 0);
            // SFSearch writes the best hit's position, model index, score and an accumulator image
            // into these through ref.
            int x = 0, y = 0, score = 0, index = 0;
            SharedImg accImage = null;
            if (ShapeFinder.SFSearch(
                model1_, axCVdisplayInput.Image, 0,
                AOI.Left, AOI.Top, AOI.Right, AOI.Bottom,
                (int) nudPitch.Value,
                ref x, ref y, ref index, ref score, ref accImage))
            {
                double durationMilliSec;
                Utilities.TWReadStopWatch(timer_, 0, out durationMilliSec);
                axCVdisplayAcc.Image = accImage;
                // The image was handed to the display first, and the local handle is disposed
                // afterwards.
                accImage.Dispose();

                axCVdisplayInput.RemoveAllLabels();
                axCVdisplayAcc.RemoveAllLabels();
                // Both displays get the same "index score" label at the hit position, so the input
                // image and the accumulator image can be compared.
                axCVdisplayInput.AddLabel(index.ToString() + " " + score.ToString(), false, 255, 0, x, y);
                axCVdisplayAcc.AddLabel(index.ToString() + " " + score.ToString(), false, 255, 0, x, y);
                statusLabel.Text = string.Format("Found object index {0} with correspondence value {1} at position {2}|{3}. Search took {4} ms.",
                    index, score, x, y, durationMilliSec.ToString("F3"));
            }
            else
            {
                // Failure changes only the status; the displays keep their current content.
                statusLabel.Text = "Search failed.";
            }
        }

        private void btnCircle_Click(object sender, EventArgs e)
        {
            DialogResult result = circleForm_.ShowDialog(this);
            if (result != DialogResult.OK) return;

            // Builds a model from the dialog's radius and the current edge threshold, without
            // needing an input image.
            SharedSF model = ShapeFinder.CreateSharedSFCircle(
                (double) circleForm_.Radius,
                (int) nudThreshold.Value, gradient_);

            if (model == null)
            {
                ShowErrorMessage("Creation of circle model failed.");
                return;
            }

            if (model1_ != null) model1_.Dispose();
            model1_ = model;
            ShowShapeFinderModel(model1_, axCVdisplayModel1);
            statusLabel.Text = "Created new ShapeFinder model.";
            SetupUI();
        }

        private void btnLine_Click(object sender, EventArgs e)
        {
            DialogResult result = lineForm_.ShowDialog(this);
            if (result != DialogResult.OK) return;

            // Angle and length come from the dialog, and the threshold comes from the settings
            // control shared with Learn.
            SharedSF model = ShapeFinder.CreateSharedSFSegment(
                (double) lineForm_.Angle,
                lineForm_.Length,
                (int)nudThreshold.Value, gradient_);

            if (model == null)
            {
                ShowErrorMessage("Creation of line model failed.");
                return;
            }

            if (model1_ != null) model1_.Dispose();
            model1_ = model;
            ShowShapeFinderModel(model1_, axCVdisplayModel1);
            statusLabel.Text = "Created new ShapeFinder model.";
            SetupUI();
        }

        private void btnInvert_Click(object sender, EventArgs e)
        {
            // The contrast-reversed result goes to model2_, and model1_ stays unchanged; merging
            // afterwards can combine both polarities.
            SharedSF result = ShapeFinder.CreateContrastReversedSharedSF(model1_);
            if (result == null)
            {
                ShowErrorMessage("Creation of contrast reversed model failed.");
                return;
            }

            if (model2_ != null) model2_.Dispose();
            model2_ = result;
            ShowShapeFinderModel(model2_, axCVdisplayModel2);
            statusLabel.Text = "Created new ShapeFinder model.";
            SetupUI();
        }

        private void btnRotSymm_Click(object sender, EventArgs e)
        {
            DialogResult result = rotInvForm_.ShowDialog(this);
            if (result != DialogResult.OK) return;

            // Uses the dialog's angle range from Alpha0 to Alpha1, the accumulator count and
            // rotations per accumulator to build a rotation-covering model from model1_.
            SharedSF rs = ShapeFinder.CreateRSymmetricSharedSF(
                model1_,
                (double) rotInvForm_.Alpha0, (double) rotInvForm_.Alpha1,
                rotInvForm_.NumAccumulators, rotInvForm_.RotationsPerAccumulator);

            if (rs == null)
            {
                ShowErrorMessage("Creation of rotation invariant model failed.");
                return;
            }

            if (model2_ != null) model2_.Dispose();
            model2_ = rs;
            ShowShapeFinderModel(model2_, axCVdisplayModel2);
            statusLabel.Text = "Created new ShapeFinder model.";
            SetupUI();
        }

        private void btnRotate_Click(object sender, EventArgs e)
        {
            DialogResult result = rotateForm_.ShowDialog(this);
            if (result != DialogResult.OK) return;

            // The matrix starts at its default value and is filled by RotationMatrix from the
            // dialog angle before the transform.
            Cvb.Image.TMatrix transform = default(Cvb.Image.TMatrix);
            Cvb.Image.RotationMatrix((double) rotateForm_.Angle, ref transform);
            SharedSF rotated = ShapeFinder.CreateTransformedSharedSF(model1_, transform);
            if (rotated == null)
            {
                ShowErrorMessage("Creation of rotated model failed.");
                return;
            }

            if (model2_ != null) model2_.Dispose();
            model2_  = rotated;
            ShowShapeFinderModel(model2_, axCVdisplayModel2);
            statusLabel.Text = "Created new ShapeFinder model.";
            SetupUI();
        }

        private void btnTranslate_Click(object sender, EventArgs e)
        {
            // Shifts model1_ by a fixed 15 in x and 15 in y; the offset is not configurable in the
            // UI.
            SharedSF model2 = ShapeFinder.CreateTranslatedSharedSF(model1_, 15, 15);
            if (model2 == null)
            {
                ShowErrorMessage("Creation of translated model failed.");
                return;
            }

            if (model2_ != null) model2_.Dispose();
            model2_ = model2;
            ShowShapeFinderModel(model2_, axCVdisplayModel2);
            statusLabel.Text = "Created new ShapeFinder model.";
            SetupUI();            
        }
        #endregion
	}
}
