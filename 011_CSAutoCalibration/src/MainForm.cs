/*
 * Loads an image of a calibration dot pattern, extracts the dots inside the display's selected
 * area, fits a polynomial non-linear transformation to them, and lets the user inspect, copy, save
 * or preview it. Data moves from the image control to the display; Recalculate fills the paired
 * pixel lists plOriginal_ and plTransformed_ and labels the dots; the Calculate button turns those
 * lists into transformation_, which save, show, copy and preview then read. UpdateUI enables each
 * action only when its inputs exist, so it runs after every change to these three fields.
 */
using System;
using System.Windows.Forms;

using Cvb;

namespace CSAutoCalibration {
  /// <summary>
  /// Auto Calibration main form.
  /// </summary>
  public partial class MainForm : Form {
    /// <summary> Used to block recalculation requests while setting UI stuff.</summary>
    public bool blockCalculations_ = false;

    /// <summary>
    /// Null until a fit succeeds; reset at the start of each Calculate click, but kept when a new
    /// image is opened.
    /// </summary>
    Cvb.SharedNlTransformation transformation_;
    /// <summary>
    /// Index-matched lists: entry i of plOriginal_ is a dot's image position and entry i of
    /// plTransformed_ is the target position for that dot. Both are null whenever there is no
    /// extraction result.
    /// </summary>
    Cvb.SharedPixelList plOriginal_, plTransformed_;

    /// <summary>
    /// A new MainForm instance.
    /// </summary>
    public MainForm() {
      InitializeComponent();
      // Called with null arguments, which the handler ignores, so the display holds the image
      // control's current image before UpdateUI tests axCVdisplay.Image.
      axCVimage_ImageUpdated(null, null);
      UpdateUI();
    }

    /// <summary>
    /// Makes the two contrast items act like radio buttons. Setting Checked raises CheckedChanged
    /// again; the flag makes those nested calls return at once, so only one Recalculate runs.
    /// Clicking the item that is already checked unchecks it through CheckOnClick, and this handler
    /// checks it again because it is the sender, so one item always stays checked.
    /// </summary>
    private void patternContrastChanged(object sender, EventArgs e) {
      if (blockCalculations_) return;
      blockCalculations_ = true;
      whiteOnBlackToolStripMenuItem.Checked = (sender == whiteOnBlackToolStripMenuItem);
      blackOnWhiteToolStripMenuItem.Checked = (sender == blackOnWhiteToolStripMenuItem);
      blockCalculations_ = false;
      Recalculate();
    }

    /// <summary>
    /// Same radio-button handling as patternContrastChanged, for the uniform and asymmetric style
    /// items.
    /// </summary>
    private void patternStyleChanged(object sender, EventArgs e) {
      if (blockCalculations_) return;
      blockCalculations_ = true;
      uniformToolStripMenuItem.Checked = (sender == uniformToolStripMenuItem);
      asymmetricToolStripMenuItem.Checked = (sender == asymmetricToolStripMenuItem);
      blockCalculations_ = false;
      Recalculate();
    }

    private void parameterChanged(object sender, EventArgs e) {
      Recalculate();
    }

    private void openToolStripMenuItem_Click(object sender, EventArgs e) {
      if (axCVimage.LoadImageByDialog()) {
        axCVdisplay.RemoveAllLabels();
        // A new image makes the extracted dots invalid, but transformation_ is kept, so saving stays
        // enabled for the previous fit.
        plOriginal_ = null;
        plTransformed_ = null;
        UpdateUI();
      }
    }

    /// <summary>
    /// Enable rules: saving and coefficient output need a fit, Calculate needs both lists, and
    /// Recalculate needs a loaded image (a handle of 0 means none).
    /// </summary>
    private void UpdateUI() {
      saveCalibrationToolStripMenuItem.Enabled = (transformation_ != null);
      btnRecalc.Enabled = axCVdisplay.Image != 0;
      btnCalculate.Enabled = plOriginal_ != null && plTransformed_ != null;
      btnShowCoefficients.Enabled = (transformation_ != null);
      btnCoefficientsToClipboard.Enabled = btnShowCoefficients.Enabled;
      // Preview also needs plTransformed_, because the output image is sized from the extent of
      // those points.
      btnShowTransformation.Enabled = btnShowCoefficients.Enabled && plTransformed_ != null;
    }

    private void Recalculate() {
      if (blockCalculations_) return;
      // Cleared first so that a failed extraction leaves no stale lists behind.
      plOriginal_ = plTransformed_ = null;
      axCVdisplay.RemoveAllLabels();
      // Defaults to uniform and black-on-white unless the other menu item is checked.
      Foundation.TCalibrationPatternStyle patternStyle = Foundation.TCalibrationPatternStyle.CPS_Uniform;
      if (asymmetricToolStripMenuItem.Checked)
        patternStyle = Foundation.TCalibrationPatternStyle.CPS_Asymmetric;
      Foundation.TCalibrationPatternContrast patternContrast = Foundation.TCalibrationPatternContrast.CPC_BlackOnWhite;
      if (whiteOnBlackToolStripMenuItem.Checked)
        patternContrast = Foundation.TCalibrationPatternContrast.CPC_WhiteOnBlack;
      Image.TArea selectedArea = new Image.TArea();
      // The area is returned as three corner points, X0/Y0 through X2/Y2.
      axCVdisplay.GetSelectedArea(
          ref selectedArea.X0, ref selectedArea.Y0, ref selectedArea.X1, ref selectedArea.Y1, ref selectedArea.X2, ref selectedArea.Y2);
      // Fills both pixel lists from the current image using the grid spacing, minimum contrast and
      // maximum ratio from the controls.
      int error = Foundation.GetCalibrationLists(
          new Image.IMG(axCVdisplay.Image), 0, patternStyle, patternContrast, selectedArea, (int)nudGridSpacing.Value,
          (int)nudMinContrast.Value, (double)nudMaxRatio.Value, ref plOriginal_, ref plTransformed_);
      if (error >= 0) {
        PixelListsToLabels();
	toolStripStatusLabel.Text = string.Format(
	    "Calibration pattern with {0} dots calculated. " +
	    "You can now generate a transformation based on this result.",
	    Image.PixelListCount(plOriginal_));
      }
      else {
	// Masking clears the sign bit of the negative error, e.g. 0x80000003 (-2147483645) is shown as
	// 3.
	toolStripStatusLabel.Text = string.Format(
	    "Calculation failed with error code {0}", error & 0x7fffffff);
        plOriginal_ = null;
        plTransformed_ = null;
      }
      UpdateUI();
    }

    /// <summary>
    /// Labels each dot at its truncated image position with the text of its target coordinates.
    /// </summary>
    private void PixelListsToLabels() {
      axCVdisplay.RemoveAllLabels();
      if (plOriginal_ == null || plTransformed_ == null)
        return;
      // Taking the smaller count keeps both list reads in range if the lists differ in length.
      int count = Math.Min(Image.PixelListCount(plOriginal_), Image.PixelListCount(plTransformed_));
      double[] transformed = new double[2], original = new double[2];
      for (int iX = 0; iX < count; iX++) {
        Image.ListPixelEx(plOriginal_, iX, ref original);
        Image.ListPixelEx(plTransformed_, iX, ref transformed);
	string label = string.Format("{0},{1}", transformed[0], transformed[1]);
	axCVdisplay.AddLabel(label, false, 255, iX, (int)original[0], (int)original[1]);
      }
    }

    private void axCVdisplay_CVCError(object sender, AxCVDISPLAYLib._DCVdisplayEvents_CVCErrorEvent e) {
      MessageBox.Show(string.Format("Display control error: {0} (code {1})", e.errorString, e.errorCode));
    }

    private void axCVdisplay_AreaDraged(object sender, EventArgs e) { Recalculate(); }

    private void btnRecalc_Click(object sender, EventArgs e) { Recalculate(); }

    private void axCVimage_CVCError(object sender, AxCVIMAGELib._DCVimageEvents_CVCErrorEvent e) {
      MessageBox.Show(string.Format("Image Control error: {0} (code {1})", e.errorString, e.errorCode));
    }

    private void axCVimage_ImageUpdated(object sender, EventArgs e) {
      axCVdisplay.Image = new Cvb.Image.IMG(axCVimage.Image);
    }

    private void btnCalculate_Click(object sender, EventArgs e) {
      // Cleared first so that a failed fit leaves nothing to save or show.
      transformation_ = null;
      double q = 0;
      // Disabling the form blocks input during the blocking fit; DoEvents lets the status text
      // paint before it starts.
      this.Enabled = false;
      toolStripStatusLabel.Text = "Calculating...";
      Application.DoEvents();
      toolStripProgressBar.Visible = true;
      // ProgressCallback is called during the fit; q is filled by the call and shown with eight
      // decimals.
      int error = Foundation.CreateNLTransform(plOriginal_, plTransformed_, (int)nudPolynomOrder.Value, ProgressCallback, System.IntPtr.Zero, ref transformation_, ref q);
      toolStripProgressBar.Visible = false;
      this.Enabled = true;
      if (error >= 0)
	toolStripStatusLabel.Text =
	    string.Format("Non linear calibration calculated successfully, q = {0}", q.ToString("F8"));
      else
	toolStripStatusLabel.Text = string.Format("Calculation failed with error code {0}", error & 0x7fffffff);
      UpdateUI();
    }

    private void saveCalibrationToolStripMenuItem_Click(object sender, EventArgs e) {
      DialogResult result = saveFileDialog.ShowDialog(this);
      if (result != DialogResult.OK)
        return;
      // Uses the file name the dialog returned; the outcome is only reported in the status bar.
      bool success = Foundation.WriteNLTransformFile(transformation_, saveFileDialog.FileName);
      if (success)
        toolStripStatusLabel.Text = string.Format("Saved non linear transformation to file '{0}'", saveFileDialog.FileName);
      else
        toolStripStatusLabel.Text = string.Format("Error saving non linear transformation to file '{0}'", saveFileDialog.FileName);
    }

    /// <summary>
    /// Builds a text report: the order, the coefficient count N, then four lines of N values
    /// separated by "; ", e.g. N = 3 gives "a; b; c". Returns a fixed message instead if N &lt;= 0.
    /// </summary>
    private static string CoefficientsToString(Cvb.SharedNlTransformation transformation) {
      System.Text.StringBuilder result = new System.Text.StringBuilder();
      result.Append(string.Format("Transformation polynom order: {0}", Foundation.NLTransformOrder(transformation)));
      result.Append(Environment.NewLine);
      int N = Foundation.NLTransformNumCoefficients(transformation);
      if (N <= 0)
        return "Unable to extract coefficients.";
      double[] px = null, py = null, pxi = null, pyi = null;
      Foundation.NLTransformCoefficients(transformation, ref px, ref py, ref pxi, ref pyi);
      result.Append(string.Format("Coefficients per polynom: {0}", N));
      result.Append(Environment.NewLine);

      result.Append("Coefficients for x transformation polynom:");
      result.Append(Environment.NewLine);
      for (int iCoefficient = 0; iCoefficient < N; iCoefficient++) {
        // Invariant culture keeps the decimal point '.' whatever the user's locale.
        result.Append(px[iCoefficient].ToString(System.Globalization.CultureInfo.InvariantCulture));
        if (iCoefficient < N - 1)
          result.Append("; ");
        else
          result.Append(Environment.NewLine);
      }

      result.Append("Coefficients for y transformation polynom:");
      result.Append(Environment.NewLine);
      for (int iCoefficient = 0; iCoefficient < N; iCoefficient++) {
        result.Append(py[iCoefficient].ToString(System.Globalization.CultureInfo.InvariantCulture));
        if (iCoefficient < N - 1)
          result.Append("; ");
        else
          result.Append(Environment.NewLine);
      }

      result.Append("Coefficients for inverse x transformation polynom:");
      result.Append(Environment.NewLine);
      for (int iCoefficient = 0; iCoefficient < N; iCoefficient++) {
        result.Append(pxi[iCoefficient].ToString(System.Globalization.CultureInfo.InvariantCulture));
        if (iCoefficient < N - 1)
          result.Append("; ");
        else
          result.Append(Environment.NewLine);
      }

      result.Append("Coefficients for inverse y transformation polynom:");
      result.Append(Environment.NewLine);
      for (int iCoefficient = 0; iCoefficient < N; iCoefficient++) {
        result.Append(pyi[iCoefficient].ToString(System.Globalization.CultureInfo.InvariantCulture));
        if (iCoefficient < N - 1)
          result.Append("; ");
        else
          result.Append(Environment.NewLine);
      }
      return result.ToString();
    }

    private void btnShowCoefficients_Click(object sender, EventArgs e) {
      MessageBox.Show(CoefficientsToString(transformation_), "Transformation definition");
    }

    private void btnCoefficientsToClipboard_Click(object sender, EventArgs e) {
      Clipboard.SetText(CoefficientsToString(transformation_));
      toolStripStatusLabel.Text = "Transformation coefficients have been copied to the clipboard";
    }

    /// <summary>
    /// Sets Maximum before Value so the new Value stays within range; it always returns true.
    /// </summary>
    private bool ProgressCallback(System.IntPtr pPrivate, int stepsTotal, int stepsDone) {
      toolStripProgressBar.Maximum = stepsTotal;
      toolStripProgressBar.Value = stepsDone;
      return true;
    }

    private void btnShowTransformation_Click(object sender, EventArgs e) {
      // crop the transformed image to a suitable size
      int count = Image.PixelListCount(plTransformed_);
      // Starting at the opposite extremes makes the first point set all four bounds. For points
      // with x from 100.7 to 900.2 the call gets maxX 900 and minX 100 after truncation.
      double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
      double[] pt = null;
      for (int i = 0; i < count; ++i) {
        Image.ListPixelEx(plTransformed_, i, ref pt);
	if (pt[0] < minX) minX = pt[0];
	if (pt[1] < minY) minY = pt[1];
	if (pt[0] > maxX) maxX = pt[0];
	if (pt[1] > maxY) maxY = pt[1];
      }
      Cvb.SharedImg transformedImg = null;
      // The bounds are passed maximum first, then minimum.
      Foundation.CreateNLTransformedImage(new Cvb.Image.IMG(axCVdisplay.Image), transformation_, (int)maxX, (int)maxY, (int)minX, (int)minY, ref transformedImg);
      DisplayForm form = new DisplayForm((Cvb.Image.IMG)transformedImg);
      // Shown modally, so this handler returns only after the preview closes.
      form.ShowDialog();
    }
  }
}
