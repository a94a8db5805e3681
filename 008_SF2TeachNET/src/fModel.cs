/*
 * A form that trains a shape-finder model from an image and shows the result. CreateModel,
 * LoadModelFromFile or DeSerialize fill m_sf2 with an image, a feature window and teach
 * properties. UpdateSF2TeachProperties copies those properties between m_sf2 and the controls, in
 * either direction. LearnModel pushes the control values into m_sf2, learns the model, then
 * redraws the fine and coarse model images and their feature overlays. The edit-features mode lets
 * the user mark pixels in the model image by setting bit 0; Apply turns the marks into a
 * don't-care list and relearns. Search parameters set through the sp properties reach m_sf2 only
 * when SFSearch runs.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
#pragma warning disable IDE1006 // Naming Styles
namespace SF2TeachNET
{
	public partial class fModel : Form
	{
		/// <summary>
		/// Owns the image, model, teach properties and feature lists shown by this form; the
		/// Dispose override in the designer part disposes it.
		/// </summary>
		private cSF2 m_sf2;
		/// <summary>
		/// Lets fModel_Activated run its display setup only once, because Activated fires every
		/// time the form regains focus.
		/// </summary>
		private bool m_bActivated;
		/// <summary>
		/// Kept apart from m_sf2 and copied into it only at the start of SFSearch, so changing an
		/// sp property between searches does not touch the model object.
		/// </summary>
		private Cvb.ShapeFinder.SF2.TSearchAllParams m_SearchAllParams;
		/// <summary>
		/// Copied into m_sf2 together with the search parameters in SFSearch.
		/// </summary>
		private double m_BoosterMinQuality;

		private const int DISPLAYIMAGE_LABEL_ID = 0;
		private const int MODEL_LABEL_ID = 0;
		private const int FINE_PLUGIN_ID = 1;
		private const int COARSE_PLUGIN_ID = 2;
		private const double INITIAL_SCALE = 1d;

		public fModel()
		{
			// Subscribed before InitializeComponent; the control event handlers are attached by
			// the designer property setters as each control is assigned.
			this.Activated += this.fModel_Activated;

			m_sf2 = new cSF2();
			m_SearchAllParams = new Cvb.ShapeFinder.SF2.TSearchAllParams();

			InitializeComponent();

			//use the default search parameters
			m_SearchAllParams = Cvb.ShapeFinder.SF2.TSearchAllParams.Default;
		}

		#region Properties

		// new added to be able to set it outside of this class .NET
		public int spMinimalThreshold {
			get { return m_SearchAllParams.MinimalThreshold; }
			set { m_SearchAllParams.MinimalThreshold = value; }
		}

		public int spRelativeThreshold {
			get { return m_SearchAllParams.RelativeThreshold; }
			set { m_SearchAllParams.RelativeThreshold = value; }
		}

		public int spPrecision {
			get { return m_SearchAllParams.Precision; }
			set { m_SearchAllParams.Precision = value; }
		}

		public int spMaxNumSolutions {
			get { return m_SearchAllParams.MaxNumSolutions; }
			set { m_SearchAllParams.MaxNumSolutions = value; }
		}

		public double spBoosterMinQuality {
			get { return m_BoosterMinQuality; }
			set { m_BoosterMinQuality = value; }
		}

		public int spLocality {
			get { return m_SearchAllParams.LocXY; }
			set { m_SearchAllParams.LocXY = value; }
		}

		/// <summary>
		/// Passes straight through to m_sf2; it sets the form caption in fModel_Activated and the
		/// model label text in the displays.
		/// </summary>
		public string ModelName {
			get { return m_sf2.lpModelName; }
			set { m_sf2.lpModelName = value; }
		}

		/// <summary>
		/// The properties below are read-only views of the values set by CreateModel or restored by
		/// loading.
		/// </summary>
		public Cvb.Image.IMG Image {
			get { return m_sf2.Image; }
		}

		public Cvb.ShapeFinder.SF SF {
			get { return m_sf2.SF; }
		}

		public int PosX {
			get { return m_sf2.lpPosX; }
		}

		public int PosY {
			get { return m_sf2.lpPosY; }
		}

		public int FWL {
			get { return m_sf2.lpFWL; }
		}

		public int FWT {
			get { return m_sf2.lpFWT; }
		}

		public int FWR {
			get { return m_sf2.lpFWR; }
		}

		public int FWB {
			get { return m_sf2.lpFWB; }
		}

		public double InitialAngle {
			get { return m_sf2.lpInitialAngle; }
		}

		#endregion
		#region Event Handler

		#region Form Level

		/// <summary>
		/// Apply is disabled on every activation. Everything after the guard runs once, so m_sf2
		/// must already hold an image and feature window before the form is first shown.
		/// </summary>
		private void fModel_Activated(object sender, EventArgs e)
		{
			btnEditPropertiesApply.Enabled = false;

			if (m_bActivated)
				return;

			m_bActivated = true;

			// by default don't use direct draw
			this.cvDisp.DirectDrawEnabled = false;
			this.cvDisp.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.LB_FRAME;
			this.cvDisp.RightButtonMode = CVDISPLAYLib.RightButtonMode.RB_MENU;

			// by default don't use direct draw
			this.cvDispModel.DirectDrawEnabled = false;
			this.cvDispModel.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.LB_FRAME;
			this.cvDispModel.RightButtonMode = CVDISPLAYLib.RightButtonMode.RB_MENU;

			// get the feature window and select the area in the cvdisplay
			Cvb.Image.TArea ToArea = default(Cvb.Image.TArea);
			m_sf2.FeatureWindowToArea(ref ToArea);
			// Marks the feature window as the selected frame on the full image in cvDisp.
			this.cvDisp.SetSelectedArea(ToArea.X0, ToArea.Y0, ToArea.X1, ToArea.Y1, ToArea.X2, ToArea.Y2);

			// display..
			this.cvDisp.Image = (long)(Cvb.Image.OBJ)m_sf2.Image;

			// set the form caption...
			this.Text = "Train Model: " + m_sf2.lpModelName;

			// update..
			UpdateSF2TeachProperties(false);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion

		#region General Controls Event Handler

		/// <summary>
		/// The feature-overlay checkboxes and Edit Features work only on the Model Image tab (index
		/// 0), and only once a coarse image has been shown (a nonzero handle). Any other tab, or no
		/// coarse image, disables all three. Exceptions, for example while controls are still being
		/// built, are ignored.
		/// </summary>
		private void TabControl2_SelectedIndexChanged(object sender, EventArgs e)
		{
			try {
				if (TabControl2.SelectedIndex == 0 && !(cvDispModelCoarse.Image == 0)) {
					cbDisplayCoarse.Enabled = true;
					cbDisplayFine.Enabled = true;
					btnEditFeatures.Enabled = true;
				} else {
					cbDisplayCoarse.Enabled = false;
					cbDisplayFine.Enabled = false;
					btnEditFeatures.Enabled = false;
				}
			} catch (Exception) {
			}
		}

		#endregion

		#region Model Image Controls Event Hanlder

		private void cbDisplayCoarse_CheckedChanged(object sender, EventArgs e)
		{
			DisplaySFModelFeature();
		}

		private void cbDisplayFine_CheckedChanged(object sender, EventArgs e)
		{
			DisplaySFModelFeature();
		}

		/// <summary>
		/// Unchecking resets gain to 1 and offset to 0 so the plain images display unscaled. The
		/// checked case gets its gain and offset from DisplaySFModelImage.
		/// </summary>
		private void cbViewEdges_CheckedChanged(object sender, EventArgs e)
		{
			if (!cbViewEdges.Checked) {
				cvDispModel.DisplayGain = 1;
				cvDispModel.DisplayOffset = 0;
				cvDispModelCoarse.DisplayGain = 1;
				cvDispModelCoarse.DisplayOffset = 0;
			}
			DisplaySFModelImage();
		}

		#region SF Properties Edit Event Handler

		/// <summary>
		/// Shared by every NumericUpDown. With edge view on, it makes the edge display show
		/// strength against the threshold live. The offset is forced to an odd number: a threshold
		/// of 21 gives 21, and 20 gives 19.
		/// </summary>
		private void nud_ValueChanged(object sender, EventArgs e)
		{
			btnEditPropertiesApply.Enabled = true;
			if (cbViewEdges.Checked) {
				cvDispModel.DisplayGain = 255;
				cvDispModelCoarse.DisplayGain = 255;
				long ThresholdOffset;
				if (!(decimal.Remainder(nudThreshold.Value, 2) == 0)) {
					ThresholdOffset = Convert.ToInt64(nudThreshold.Value);
				} else {
					ThresholdOffset = Convert.ToInt64(decimal.Subtract(nudThreshold.Value, decimal.One));
				}
				cvDispModel.DisplayOffset = checked((int)ThresholdOffset);
				cvDispModelCoarse.DisplayOffset = checked((int)ThresholdOffset);
			}
		}

		private void nud_TextChanged(object sender, EventArgs e)
		{
			btnEditPropertiesApply.Enabled = true;
		}

		private void txtComment_TextChanged(object sender, EventArgs e)
		{
			btnEditPropertiesApply.Enabled = true;
		}

		/// <summary>
		/// These match the designer defaults. Setting them raises nud_ValueChanged, which enables
		/// Apply. The values are written into m_sf2, but the model is not relearned until Apply.
		/// </summary>
		private void btnEditpropertiesReset_Click(object sender, EventArgs e)
		{
			// reset to default values
			nudMinRotation.Value = -180;
			nudMaxRotation.Value = 180;
			nudMinScaling.Value = 100;
			nudMaxScaling.Value = 100;
			nudThreshold.Value = 20;
			nudMaxCoarseLayer.Value = 8;
			nudFeatureCount.Value = 100;

			// update sf2 teach properties
			UpdateSF2TeachProperties(true);
		}

		/// <summary>
		/// LearnModel also calls UpdateSF2TeachProperties(true) itself, so the properties are
		/// written before learning either way.
		/// </summary>
		private void btnEditPropertiesApply_Click(object sender, EventArgs e)
		{
			//  update sf2 properties
			UpdateSF2TeachProperties(true);

			// learn changes..
			LearnModel();
		}

		#endregion

		#region Edit Features Event Handler

		/// <summary>
		/// Hides the properties panel and puts the edit panel in its place. Close stays disabled
		/// until Apply or Cancel ends the edit mode.
		/// </summary>
		private void btnEditFeatures_Click(object sender, EventArgs e)
		{
			// switch to model page
			TabControl2.SelectedIndex = 0;

			// disable edit button
			btnEditFeatures.Enabled = false;

			// disable edit sf properties
			panelSFProperties.Visible = false;

			// enable edit features
			panelEditFeatures.Left = panelSFProperties.Left;
			panelEditFeatures.Top = panelSFProperties.Top;
			panelEditFeatures.Visible = true;

			//set left mousebutton mode in display
			rbDrawLine.Checked = true;
			// rbDrawPoint is checked by default, and CheckedChanged fires only on a change.
			// Checking rbDrawLine first forces rbDrawPoint's handler to run, so the display really
			// is put in point-drawing mode.
			rbDrawPoint.Checked = true;

			// disable close
			btnClose.Enabled = false;

			// select display'd model image
			if (cbViewEdges.Checked) {
				// The don't-care variants are the images the marks are drawn into; the reset and
				// apply handlers read them back from cvDispModel.Image.
				cvDispModel.Image = (long)(Cvb.Image.OBJ)m_sf2.ModelImageEdgedDontCare;
			} else {
				cvDispModel.Image = (long)(Cvb.Image.OBJ)m_sf2.ModelImageDontCare;
			}
		}

		/// <summary>
		/// Bit 0 of plane 0 is the mark bit. Every pixel is cleared in place, keeping the other
		/// bits: 0x37 becomes 0x36, and 0x36 is unchanged.
		/// </summary>
		private void btnEditFeatureReset_Click(object sender, EventArgs e)
		{
			// remove all don't care pixels
			int pixelValue = 0;
			Cvb.Image.IMG image = Cvb.Image.ToCvbIMG((Cvb.Image.IMG)cvDispModel.Image);
			for (int x = 0, loopTo = Cvb.Image.ImageWidth(image) - 1; x <= loopTo; x++) {
				for (int y = 0, loopTo1 = Cvb.Image.ImageHeight(image) - 1; y <= loopTo1; y++) {
					Cvb.Image.GetPixel(image, 0, x, y, ref pixelValue);
					int newValue = pixelValue & 0xFE;
					Cvb.Image.SetPixel(image, 0, x, y, ref newValue);
				}
			}

			// refresh display
			btnEditFeatures.Enabled = true;
			cvDispModel.Refresh();
		}

		private void btnEditFeatureCancel_Click(object sender, EventArgs e)
		{
			// cancel edit features
			panelEditFeatures.Visible = false;
			panelSFProperties.Visible = true;
			cvDispModel.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.LB_FRAME;
			btnClose.Enabled = true;
			DisplaySFModelImage();

			// reenable editfeature button
			btnEditFeatures.Enabled = true;
		}

		/// <summary>
		/// Every pixel with bit 0 set becomes a don't-care entry. Its coordinates are made relative
		/// to label 0 in the model display; for example, x=50 with LabelX=-10 gives 60. Only the
		/// first two of the four pos values are set, so the rest stay 0 for the three-dimensional
		/// list.
		/// </summary>
		private void btnEditFeatureApply_Click(object sender, EventArgs e)
		{
			// apply changes made

			// get the don't care features
			Cvb.Image.PIXELLIST DontCareFeatures;
			int pixelValue = 0;
			int LabelX = 0, LabelY = 0;
			double[] pos = new double[4];
			cvDispModel.GetLabelPosition(0, ref LabelX, ref LabelY);
			DontCareFeatures = Cvb.Image.CreatePixelList(3);

			Cvb.Image.IMG image = Cvb.Image.ToCvbIMG((Cvb.Image.IMG)cvDispModel.Image);
			for (int x = 0, loopTo = Cvb.Image.ImageWidth(image) - 1; x <= loopTo; x++) {
				for (int y = 0, loopTo1 = Cvb.Image.ImageHeight(image) - 1; y <= loopTo1; y++) {
					Cvb.Image.GetPixel(image, 0, x, y, ref pixelValue);

					if ((pixelValue & 1) != 0) {
						pos[0] = x - LabelX;
						pos[1] = y - LabelY;
						Cvb.Image.AddPixel(DontCareFeatures, pos);
					}
				}
			}

			// disable edit features
			panelEditFeatures.Visible = false;
			panelSFProperties.Visible = true;
			cvDispModel.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.LB_FRAME;
			btnClose.Enabled = true;
			Refresh();

			// and set the new don't care features and relearn the model
			m_sf2.lpDontCareList = DontCareFeatures;
			Cvb.Image.ReleaseObj((Cvb.Image.OBJ)DontCareFeatures);
			LearnModel();

			// and reenable edit buttons
			btnEditFeatures.Enabled = true;
		}

		/// <summary>
		/// Each radio button maps to one left-button drawing mode of the model display. Only the
		/// button that becomes checked acts, because the one being unchecked raises CheckedChanged
		/// as well.
		/// </summary>
		private void rbDrawPoint_CheckedChanged(object sender, EventArgs e)
		{
			try {
				if (rbDrawPoint.Checked) {
					cvDispModel.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.LB_DRAWPOINT;
				}
			} catch {
			}
		}

		private void rbDrawLine_CheckedChanged(object sender, EventArgs e)
		{
			try {
				if (rbDrawLine.Checked) {
					cvDispModel.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.LB_DRAWLINE;
				}
			} catch {
			}
		}

		private void rbDrawRectangle_CheckedChanged(object sender, EventArgs e)
		{
			try {
				if (rbDrawRectangle.Checked) {
					cvDispModel.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.LB_DRAWRECT;
				}
			} catch {
			}
		}

		private void rbFloodFill_CheckedChanged(object sender, EventArgs e)
		{
			try {
				if (rbFloodFill.Checked) {
					cvDispModel.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.LB_DRAWFILL;
				}
			} catch {
			}
		}

		private void chbDrawErase_CheckedChanged(object sender, EventArgs e)
		{
			// switch draw erase..
			cvDispModel.DrawErase = chbDrawErase.Checked;
		}

		#endregion
		#endregion
		#endregion

		#region Functions

		/// <summary>
		/// Stores the source image, model position, initial angle and feature-window edges in
		/// m_sf2, then learns. The edges are later subtracted from feature positions to get
		/// model-image coordinates.
		/// </summary>
		public bool CreateModel(Cvb.Image.IMG img, int PosX, int PosY, double InitialAngle, int FWL, int FWT, int FWR, int FWB)
		{
			// get the image..
			m_sf2.Image = img;

			// set everything..
			m_sf2.lpPosX = PosX;
			m_sf2.lpPosY = PosY;
			m_sf2.lpInitialAngle = InitialAngle;
			m_sf2.lpFWL = FWL;
			m_sf2.lpFWT = FWT;
			m_sf2.lpFWR = FWR;
			m_sf2.lpFWB = FWB;

			// learn the model
			LearnModel();

			// just reenable the edit button..
			btnEditFeatures.Enabled = true;
			return false;
		}

		/// <summary>
		/// Shows a waiting caption and cursor while LearnSF2Model runs. On failure it shows a
		/// message and returns before any display is updated. On success both model displays and
		/// the overlays are redrawn, and Apply is disabled because the controls and the model now
		/// agree.
		/// </summary>
		private void LearnModel()
		{
			// give some user feedback...
			string LastFormCaption = Text;
			Text = Text + ". Please wait while learning....";
			this.Cursor = Cursors.WaitCursor;

			// make sure we update everything
			UpdateSF2TeachProperties(true);

			// do it..
			if (!m_sf2.LearnSF2Model()) {
				Interaction.MsgBox("Error learning object. Maybe not enough features or Threshold to high!");
				this.Cursor = Cursors.Default;
				return;
			}

			// display image frabbing image..
			cvDisp.Image = (long)(Cvb.Image.OBJ)m_sf2.Image;

			// display model stuff
			DisplaySFModelImage();
			DisplaySFModelFeature();

			this.Cursor = Cursors.Default;
			Text = LastFormCaption;
			btnEditPropertiesApply.Enabled = false;
		}

		/// <summary>
		/// The true path writes the controls into m_sf2: rotation in degrees, and scaling from
		/// percent to a ratio, so 150 becomes 1.5; ContrastMode is always 0. The false path reads
		/// back and rounds: R1 of 1.5 becomes 150. The max coarse layer is clamped to the control
		/// maximum (a stored 10 shows as 8). A threshold or feature count outside its control's
		/// range makes NumericUpDown throw.
		/// </summary>
		private void UpdateSF2TeachProperties(bool WriteToProperties)
		{
			if (WriteToProperties == true) {
				// set the properties..
				Cvb.ShapeFinder.SF2.TSymmetryParams TSym = new Cvb.ShapeFinder.SF2.TSymmetryParams();
				TSym.A0 = Convert.ToDouble(nudMinRotation.Value);
				TSym.A1 = Convert.ToDouble(nudMaxRotation.Value);
				TSym.R0 = Convert.ToDouble(decimal.Divide(nudMinScaling.Value, 100));
				TSym.R1 = Convert.ToDouble(decimal.Divide(nudMaxScaling.Value, 100));
				TSym.ContrastMode = 0;
				m_sf2.lpSymmetries = TSym;
				m_sf2.lpThreshold = Convert.ToInt32(nudThreshold.Value);
				m_sf2.lpFeatureCount = Convert.ToInt32(nudFeatureCount.Value);
				m_sf2.lpMaxCoarseLayer = Convert.ToInt32(nudMaxCoarseLayer.Value);
				m_sf2.pComment = txtComment.Text;
			} else {
				// read from properties and set controls..
				Cvb.ShapeFinder.SF2.TSymmetryParams TSym = m_sf2.lpSymmetries;
				nudMinRotation.Value = checked((int)Math.Round(Math.Round(TSym.A0)));
				nudMaxRotation.Value = checked((int)Math.Round(Math.Round(TSym.A1)));
				nudMinScaling.Value = checked((int)Math.Round(Math.Round(TSym.R0 * 100d)));
				nudMaxScaling.Value = checked((int)Math.Round(Math.Round(TSym.R1 * 100d)));

				nudThreshold.Value = m_sf2.lpThreshold;
				nudFeatureCount.Value = m_sf2.lpFeatureCount;
				nudMaxCoarseLayer.Value = Math.Min(m_sf2.lpMaxCoarseLayer, nudMaxCoarseLayer.Maximum);
				txtComment.Text = m_sf2.pComment;
			}
		}

		private void DisplaySFModelImage()
		{
			// select based on coarse features..
			if (cbViewEdges.Checked) {
				// Edge images are shown with gain 255 and the threshold as offset, so weaker edges
				// show dark. Unlike nud_ValueChanged, the offset here is not made odd.
				cvDispModel.Image = (long)(Cvb.Image.OBJ)m_sf2.ModelImageEdged;
				cvDispModelCoarse.Image = (long)(Cvb.Image.OBJ)m_sf2.ModelImageCoarseEdged;
				cvDispModel.DisplayGain = 255;
				cvDispModel.DisplayOffset = Convert.ToInt32(nudThreshold.Value);
				cvDispModelCoarse.DisplayGain = 255;
				cvDispModelCoarse.DisplayOffset = Convert.ToInt32(nudThreshold.Value);
			} else {
				try {
					cvDispModel.Image = (long)(Cvb.Image.OBJ)m_sf2.ModelImage;
					cvDispModelCoarse.Image = (long)(Cvb.Image.OBJ)m_sf2.ModelImageCoarse;
				} catch {
				} // for some reason some smoothed or coarse images 
				  //cause a crash (bug)..
			}
		}

		/// <summary>
		/// The caption shows the zoom as 2 to the power of the coarse scale, so scale 3 gives 8.
		/// Overlays are cleared on both displays first, so toggling the checkboxes does not stack
		/// copies. Fine features are shifted by the feature window's left and top into model-image
		/// coordinates and drawn in red as one pixel-list overlay.
		/// </summary>
		private void DisplaySFModelFeature()
		{
			double[] pos = new double[4];
			// get the model features..
			Cvb.Plugin.TPixelListPlugInData plpd = new Cvb.Plugin.TPixelListPlugInData();

			// update labels
			lblCurrentCoarseLayer.Text = "Current Coarse Layer is " + m_sf2.pCoarseScale;
			double CoarseLayerZoom = Math.Pow(2, m_sf2.pCoarseScale);
			lblCurrentCoarseLayer.Text += " which is a coarse image zoom of " + checked((int)Math.Round(CoarseLayerZoom));

			// clear and redisplay..
			cvDispModel.RemoveAllOverlays();
			cvDisp.RemoveAllOverlays();
			// fine features..
			if (cbDisplayFine.Checked) {
				// allocate..
				Cvb.Image.PIXELLIST fineList = Cvb.Image.CreatePixelList(Cvb.Image.PixelListDimension(m_sf2.pFineFeatures));
				for (long i = 0, loopTo = Cvb.Image.PixelListCount(m_sf2.pFineFeatures) - 1L; i <= loopTo; i++) {
					Cvb.Image.ListPixelEx(m_sf2.pFineFeatures, (int)i, ref pos);
					pos[0] -= m_sf2.lpFWL;
					pos[1] -= m_sf2.lpFWT;
					Cvb.Image.AddPixel(fineList, pos);
				}
				// and create the overlay
				plpd.PixelList = (IntPtr)(Cvb.Image.OBJ)fineList;
				plpd.PenStyle = Cvb.Plugin.TPenStyle.psSolid;
				plpd.PenWidth = 1;
				cvDispModel.AddOverlayObjectNET2("PixelList", "Fine Feature", false, false, Information.RGB(255, 0, 0), Information.RGB(255, 0, 0), false, 1, plpd.PixelList.ToInt64(), plpd.ToIntPtr().ToInt64());
				Cvb.Image.ReleaseObj((Cvb.Image.OBJ)fineList);

			}
			// and coarse features..
			if (cbDisplayCoarse.Checked) {
				double[] rectPos = new double[4];
				Cvb.Image.PIXELLIST coarseList = Cvb.Image.CreatePixelList(Cvb.Image.PixelListDimension(m_sf2.pCoarseFeatures));
				for (long i = 0, loopTo1 = Cvb.Image.PixelListCount(m_sf2.pCoarseFeatures) - 1L; i <= loopTo1; i++) {
					Cvb.Image.ListPixelEx(m_sf2.pCoarseFeatures, (int)i, ref pos);
					// Half the coarse cell size, negated. With scale 3 this is -4, so a feature at
					// (100,60) and FWL=FWT=0 gives corners (96,56) and (104,64), an 8-pixel
					// square.
					int y = checked((int)Math.Round(-1d * Math.Pow(2, m_sf2.pCoarseScale - 1)));
					rectPos[0] = pos[0] - m_sf2.lpFWL + y;
					rectPos[1] = pos[1] - m_sf2.lpFWT + y;
					Cvb.Image.AddPixel(coarseList, rectPos);
					rectPos[0] = pos[0] - m_sf2.lpFWL - y;
					rectPos[1] = pos[1] - m_sf2.lpFWT - y;
					Cvb.Image.AddPixel(coarseList, rectPos);

					// and create the overlay
					cvDispModel.AddOverlayObjectNET2("Rectangle", "Coarse Feature " + i, false, false, Information.RGB(0, 0, 255), Information.RGB(0, 0, 255), false, checked((int)(2L + i)), (long)(Cvb.Image.OBJ)coarseList, 0L);
					// Removing index 1 before index 0 keeps both indexes valid and empties the
					// list, so it can be reused for the next feature's rectangle.
					Cvb.Image.RemovePixel(coarseList, 1);
					Cvb.Image.RemovePixel(coarseList, 0);
				}
				Cvb.Image.ReleaseObj((Cvb.Image.OBJ)coarseList);
			}
			// place the label..
			cvDispModel.AddLabel(m_sf2.lpModelName, false, 255, 0, 0 - m_sf2.lpFWL, 0 - m_sf2.lpFWT);
			cvDispModel.Refresh();
			cvDisp.AddLabel(m_sf2.lpModelName, false, 255, 0, m_sf2.lpPosX, m_sf2.lpPosY);
		}

		/// <summary>
		/// A model loaded from file can only be viewed: every teach and edit control is disabled.
		/// Checking the two boxes raises their CheckedChanged handlers, which draw the overlays,
		/// but only if they were not already checked.
		/// </summary>
		public bool LoadModelFromFile(ref string filename)
		{
			// do it..
			if (!m_sf2.LoadSF2(filename)) {
				return false;
			}

			// disable all controls..
			btnEditFeatures.Enabled = false;
			btnEditpropertiesReset.Enabled = false;
			btnEditPropertiesApply.Enabled = false;
			nudFeatureCount.Enabled = false;
			nudThreshold.Enabled = false;
			nudMaxCoarseLayer.Enabled = false;
			nudMaxScaling.Enabled = false;
			nudMinScaling.Enabled = false;
			nudMaxRotation.Enabled = false;
			nudMinRotation.Enabled = false;
			cbViewEdges.Enabled = false;
			txtComment.Enabled = false;
			txtComment.Text = m_sf2.pComment;

			// get the image..
			cvDispModel.Image = (long)(Cvb.Image.OBJ)m_sf2.ModelImage;

			// update sf properties..
			UpdateSF2TeachProperties(false);

			// check feature buttons..
			cbDisplayCoarse.Checked = true;
			cbDisplayFine.Checked = true;

			return true;
		}

		/// <summary>
		/// The file is written only when the user confirms the dialog; Cancel leaves nothing
		/// stored.
		/// </summary>
		public void SaveModelByDialog()
		{
			// we got a save as request, do it..
			sfdModel.FileName = m_sf2.lpModelName + ".sf2";
			sfdModel.DefaultExt = ".sf2";
			sfdModel.Filter = "ShapeFinder 2 Model's (*.sf2)|*.sf2";
			if (sfdModel.ShowDialog() == DialogResult.OK) {
				m_sf2.StoreSF2(sfdModel.FileName);
			}
		}

		public void Serialize(ref System.IO.Stream s, ref System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf, int version)
		{
			m_sf2.Serialize(ref s, ref bf, version);
		}

		/// <summary>
		/// Refreshes the controls and images from the restored model. Edit Features is enabled only
		/// when a valid source image was restored. The labels and coarse-layer caption are set the
		/// same way DisplaySFModelFeature sets them, but no feature overlays are drawn.
		/// </summary>
		public void DeSerialize(ref System.IO.Stream s, ref System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf, int version)
		{
			m_sf2.DeSerialize(ref s, ref bf, version);

			// update sf parameters..
			UpdateSF2TeachProperties(false);

			// and display..
			if (Cvb.Image.IsImage(Cvb.Image.ToCvbOBJ(m_sf2.Image))) {
				btnEditFeatures.Enabled = true;
				cvDisp.Image = (long)(Cvb.Image.OBJ)m_sf2.Image;
			}

			DisplaySFModelImage();

			// labels
			cvDispModel.AddLabel(m_sf2.lpModelName, false, 255, 0, 0 - m_sf2.lpFWL, 0 - m_sf2.lpFWT);
			cvDisp.AddLabel(m_sf2.lpModelName, false, 255, 0, m_sf2.lpPosX, m_sf2.lpPosY);

			// update labels
			lblCurrentCoarseLayer.Text = "Current Coarse Layer is " + m_sf2.pCoarseScale;
			double CoarseLayerZoom = Math.Pow(2, m_sf2.pCoarseScale);
			lblCurrentCoarseLayer.Text += " which is a coarse image zoom of " + checked((int)Math.Round(CoarseLayerZoom));
		}

		/// <summary>
		/// Returns true only if the search succeeded and found at least one result; a successful
		/// search with an empty ResultList returns false.
		/// </summary>
		public bool SFSearch(Cvb.Image.IMG Img, System.Drawing.Rectangle rc, ref ArrayList ResultList)
		{
			// set the fine search parameters..
			m_sf2.spSearchAllParams = m_SearchAllParams;
			m_sf2.spBoosterMinQuality = m_BoosterMinQuality;

			// do it..
			if (!m_sf2.SF2Search(Img, rc, ref ResultList)) {
				return false;
			}

			if (ResultList.Count > 0) {
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// The caller receives a new list holding the fine features shifted into model-image
		/// coordinates, as in DisplaySFModelFeature.
		/// </summary>
		private bool GetFinePixelListFromSearchResult(ref Cvb.Image.PIXELLIST pixelListFineTrans, cSF2.SearchResult Result)
		{
			double[] pos = new double[4];
			pixelListFineTrans = Cvb.Image.CreatePixelList(Cvb.Image.PixelListDimension(m_sf2.pFineFeatures));
			for (int i = 0, loopTo = Cvb.Image.PixelListCount(m_sf2.pFineFeatures) - 1; i <= loopTo; i++) {
				Cvb.Image.ListPixelEx(m_sf2.pFineFeatures, i, ref pos);
				pos[0] = pos[0] - m_sf2.lpFWL;
				pos[1] = pos[1] - m_sf2.lpFWT;
				Cvb.Image.AddPixel(pixelListFineTrans, pos);
			}
			return true;
		}

		#endregion
	}
}
#pragma warning restore IDE1006 // Naming Styles
