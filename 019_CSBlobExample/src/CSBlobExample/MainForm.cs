/*
 * A Windows Forms window that takes an image from a file or a camera through an image control,
 * shows it in a display control, and runs a blob search over a rectangle the user drags. Each
 * threshold, mode, checkbox or selection change runs the same sequence: ProcessBinary decides what
 * the display shows, then ProcessBlob sets the blob object's feature and searches, then the
 * display is refreshed. The blob object, the combined display image and the selected rectangle are
 * fields that these methods share. SearchBlob labels each found blob and decides whether the Data
 * button is enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Cvb;
using static Cvb.Image;
using static Cvb.Blob;

namespace CSBlobExample
{
	/// <summary>
	/// The application's main window.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		// Dialog for blob settings
		private BlobSettingForm settingsDialog = new BlobSettingForm();
		/// <summary>
		/// Copy of the source image with a processed image pasted over the selected rectangle; it
		/// is rebuilt on each CombineImage call and shown in Threshold Range binary mode.
		/// </summary>
		private SharedImg displayImage;
		/// <summary>
		/// Blob object bound to the current image by SetupBlob and handed to the settings and data
		/// dialogs.
		/// </summary>
		private SharedBlob blob;
		/// <summary>
		/// Axis-aligned bounding rectangle of the display selection in image coordinates; it bounds
		/// the blob area, the binarization and the paste in CombineImage.
		/// </summary>
		private TDRect selectedROI;

		private System.Windows.Forms.GroupBox binaryGroupBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox lowThreshTextBox;
		private System.Windows.Forms.HScrollBar lowThreshScrollBar;
		private System.Windows.Forms.CheckBox binaryCheckBox;
		private System.Windows.Forms.TextBox upThreshTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.HScrollBar upThreshScrollBar;
		private AxCVDISPLAYLib.AxCVdisplay cvDisp;
		private System.Windows.Forms.CheckBox grabCheckBox;
		private System.Windows.Forms.Button openButton;
		private System.Windows.Forms.Button snapButton;
		private AxCVIMAGELib.AxCVimage cvImg;
		private System.Windows.Forms.GroupBox blobGroupBox;
		private System.Windows.Forms.Button settingButton;
		private System.Windows.Forms.Button dataButton;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox threshTextBox;
		private System.Windows.Forms.HScrollBar threshScrollBar;
		private System.Windows.Forms.ComboBox objFeatureComboBox;
		private System.Windows.Forms.TextBox infoBox;
		private System.Windows.Forms.CheckBox processCheckBox;
		private System.ComponentModel.IContainer components;

		public MainForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			// Loads a startup image before SetupBlob runs, so that a valid image exists to bind
			// the blob object to.
			cvImg.Filename = "%CVB%\\TUTORIAL\\BRACKET.BMP";
			
			// The blob object comes first: SetupUI already processes through the combo box.
			SetupBlob();
			SetupUI();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainForm());
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.binaryGroupBox = new System.Windows.Forms.GroupBox();
			this.objFeatureComboBox = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.threshTextBox = new System.Windows.Forms.TextBox();
			this.threshScrollBar = new System.Windows.Forms.HScrollBar();
			this.label1 = new System.Windows.Forms.Label();
			this.lowThreshTextBox = new System.Windows.Forms.TextBox();
			this.lowThreshScrollBar = new System.Windows.Forms.HScrollBar();
			this.binaryCheckBox = new System.Windows.Forms.CheckBox();
			this.upThreshTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.upThreshScrollBar = new System.Windows.Forms.HScrollBar();
			this.grabCheckBox = new System.Windows.Forms.CheckBox();
			this.openButton = new System.Windows.Forms.Button();
			this.snapButton = new System.Windows.Forms.Button();
			this.blobGroupBox = new System.Windows.Forms.GroupBox();
			this.processCheckBox = new System.Windows.Forms.CheckBox();
			this.settingButton = new System.Windows.Forms.Button();
			this.dataButton = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.cvDisp = new AxCVDISPLAYLib.AxCVdisplay();
			this.infoBox = new System.Windows.Forms.TextBox();
			this.cvImg = new AxCVIMAGELib.AxCVimage();
			this.binaryGroupBox.SuspendLayout();
			this.blobGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cvDisp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cvImg)).BeginInit();
			this.SuspendLayout();
			// 
			// binaryGroupBox
			// 
			this.binaryGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.binaryGroupBox.Controls.Add(this.objFeatureComboBox);
			this.binaryGroupBox.Controls.Add(this.label3);
			this.binaryGroupBox.Controls.Add(this.threshTextBox);
			this.binaryGroupBox.Controls.Add(this.threshScrollBar);
			this.binaryGroupBox.Controls.Add(this.label1);
			this.binaryGroupBox.Controls.Add(this.lowThreshTextBox);
			this.binaryGroupBox.Controls.Add(this.lowThreshScrollBar);
			this.binaryGroupBox.Controls.Add(this.binaryCheckBox);
			this.binaryGroupBox.Controls.Add(this.upThreshTextBox);
			this.binaryGroupBox.Controls.Add(this.label2);
			this.binaryGroupBox.Controls.Add(this.upThreshScrollBar);
			this.binaryGroupBox.Location = new System.Drawing.Point(454, 69);
			this.binaryGroupBox.Name = "binaryGroupBox";
			this.binaryGroupBox.Size = new System.Drawing.Size(128, 214);
			this.binaryGroupBox.TabIndex = 7;
			this.binaryGroupBox.TabStop = false;
			this.binaryGroupBox.Text = "Binary Image";
			// 
			// objFeatureComboBox
			// 
			this.objFeatureComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.objFeatureComboBox.FormattingEnabled = true;
			this.objFeatureComboBox.Items.AddRange(new object[] {
            "BLOB_BLACK",
            "BLOB_WHITE",
            "Threshold Range"});
			this.objFeatureComboBox.Location = new System.Drawing.Point(7, 43);
			this.objFeatureComboBox.Name = "objFeatureComboBox";
			this.objFeatureComboBox.Size = new System.Drawing.Size(113, 21);
			this.objFeatureComboBox.TabIndex = 11;
			this.objFeatureComboBox.SelectedValueChanged += new System.EventHandler(this.thresholdFunction_IndexChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(6, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 16);
			this.label3.TabIndex = 10;
			this.label3.Text = "Threshold";
			// 
			// threshTextBox
			// 
			this.threshTextBox.Location = new System.Drawing.Point(22, 88);
			this.threshTextBox.MaxLength = 3;
			this.threshTextBox.Name = "threshTextBox";
			this.threshTextBox.ReadOnly = true;
			this.threshTextBox.Size = new System.Drawing.Size(80, 20);
			this.threshTextBox.TabIndex = 9;
			this.threshTextBox.Text = "94";
			this.threshTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolTip.SetToolTip(this.threshTextBox, "Pixels with grey value above this are considered as objects");
			this.threshTextBox.Leave += new System.EventHandler(this.threshTextBox_Leave);
			this.threshTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.threshTextBox_KeyPress);
			// 
			// threshScrollBar
			// 
			this.threshScrollBar.LargeChange = 1;
			this.threshScrollBar.Location = new System.Drawing.Point(6, 88);
			this.threshScrollBar.Maximum = 255;
			this.threshScrollBar.Name = "threshScrollBar";
			this.threshScrollBar.Size = new System.Drawing.Size(112, 24);
			this.threshScrollBar.TabIndex = 8;
			this.threshScrollBar.Value = 94;
			this.threshScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.threshScrollBar_Scroll);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(6, 121);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 16);
			this.label1.TabIndex = 7;
			this.label1.Text = "Min Gray Value";
			// 
			// lowThreshTextBox
			// 
			this.lowThreshTextBox.Location = new System.Drawing.Point(22, 137);
			this.lowThreshTextBox.MaxLength = 3;
			this.lowThreshTextBox.Name = "lowThreshTextBox";
			this.lowThreshTextBox.ReadOnly = true;
			this.lowThreshTextBox.Size = new System.Drawing.Size(80, 20);
			this.lowThreshTextBox.TabIndex = 6;
			this.lowThreshTextBox.Text = "128";
			this.lowThreshTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolTip.SetToolTip(this.lowThreshTextBox, "Pixels with grey value above this are considered as objects");
			this.lowThreshTextBox.Leave += new System.EventHandler(this.lowThreshTextBox_Leave);
			this.lowThreshTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lowThreshTextBox_KeyPress);
			// 
			// lowThreshScrollBar
			// 
			this.lowThreshScrollBar.LargeChange = 1;
			this.lowThreshScrollBar.Location = new System.Drawing.Point(6, 137);
			this.lowThreshScrollBar.Maximum = 255;
			this.lowThreshScrollBar.Name = "lowThreshScrollBar";
			this.lowThreshScrollBar.Size = new System.Drawing.Size(112, 24);
			this.lowThreshScrollBar.TabIndex = 5;
			this.lowThreshScrollBar.Value = 128;
			this.lowThreshScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.lowThreshScrollBar_Scroll);
			// 
			// binaryCheckBox
			// 
			this.binaryCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.binaryCheckBox.Location = new System.Drawing.Point(8, 17);
			this.binaryCheckBox.Name = "binaryCheckBox";
			this.binaryCheckBox.Size = new System.Drawing.Size(112, 27);
			this.binaryCheckBox.TabIndex = 4;
			this.binaryCheckBox.Text = "Show Image";
			this.toolTip.SetToolTip(this.binaryCheckBox, "Show binary image");
			this.binaryCheckBox.CheckedChanged += new System.EventHandler(this.binaryCheckBox_CheckedChanged);
			// 
			// upThreshTextBox
			// 
			this.upThreshTextBox.Location = new System.Drawing.Point(22, 179);
			this.upThreshTextBox.MaxLength = 3;
			this.upThreshTextBox.Name = "upThreshTextBox";
			this.upThreshTextBox.ReadOnly = true;
			this.upThreshTextBox.Size = new System.Drawing.Size(80, 20);
			this.upThreshTextBox.TabIndex = 6;
			this.upThreshTextBox.Text = "255";
			this.upThreshTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolTip.SetToolTip(this.upThreshTextBox, "Pixels with grey value below this are considered as objects");
			this.upThreshTextBox.Leave += new System.EventHandler(this.upThreshTextBox_Leave);
			this.upThreshTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upThreshTextBox_KeyPress);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(6, 163);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 16);
			this.label2.TabIndex = 7;
			this.label2.Text = "Max Gray Value";
			// 
			// upThreshScrollBar
			// 
			this.upThreshScrollBar.LargeChange = 1;
			this.upThreshScrollBar.Location = new System.Drawing.Point(6, 179);
			this.upThreshScrollBar.Maximum = 255;
			this.upThreshScrollBar.Name = "upThreshScrollBar";
			this.upThreshScrollBar.Size = new System.Drawing.Size(112, 24);
			this.upThreshScrollBar.TabIndex = 5;
			this.upThreshScrollBar.Value = 255;
			this.upThreshScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.upThreshScrollBar_Scroll);
			// 
			// grabCheckBox
			// 
			this.grabCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.grabCheckBox.Location = new System.Drawing.Point(454, 43);
			this.grabCheckBox.Name = "grabCheckBox";
			this.grabCheckBox.Size = new System.Drawing.Size(56, 24);
			this.grabCheckBox.TabIndex = 10;
			this.grabCheckBox.Text = "&Grab";
			this.toolTip.SetToolTip(this.grabCheckBox, "Toggle grab");
			this.grabCheckBox.CheckedChanged += new System.EventHandler(this.grabCheckBox_CheckedChanged);
			// 
			// openButton
			// 
			this.openButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.openButton.Location = new System.Drawing.Point(454, 8);
			this.openButton.Name = "openButton";
			this.openButton.Size = new System.Drawing.Size(128, 32);
			this.openButton.TabIndex = 9;
			this.openButton.Text = "&Open Image";
			this.toolTip.SetToolTip(this.openButton, "Opens image-file or vin-driver");
			this.openButton.Click += new System.EventHandler(this.openButton_Click);
			// 
			// snapButton
			// 
			this.snapButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.snapButton.Location = new System.Drawing.Point(510, 43);
			this.snapButton.Name = "snapButton";
			this.snapButton.Size = new System.Drawing.Size(72, 24);
			this.snapButton.TabIndex = 8;
			this.snapButton.Text = "&Snap";
			this.toolTip.SetToolTip(this.snapButton, "Acquire single image");
			this.snapButton.Click += new System.EventHandler(this.snapButton_Click);
			// 
			// blobGroupBox
			// 
			this.blobGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.blobGroupBox.Controls.Add(this.processCheckBox);
			this.blobGroupBox.Controls.Add(this.settingButton);
			this.blobGroupBox.Controls.Add(this.dataButton);
			this.blobGroupBox.Location = new System.Drawing.Point(454, 290);
			this.blobGroupBox.Name = "blobGroupBox";
			this.blobGroupBox.Size = new System.Drawing.Size(128, 136);
			this.blobGroupBox.TabIndex = 13;
			this.blobGroupBox.TabStop = false;
			this.blobGroupBox.Text = "Blob";
			// 
			// processCheckBox
			// 
			this.processCheckBox.AutoSize = true;
			this.processCheckBox.Location = new System.Drawing.Point(33, 24);
			this.processCheckBox.Name = "processCheckBox";
			this.processCheckBox.Size = new System.Drawing.Size(64, 17);
			this.processCheckBox.TabIndex = 14;
			this.processCheckBox.Text = "&Process";
			this.processCheckBox.UseVisualStyleBackColor = true;
			this.processCheckBox.CheckedChanged += new System.EventHandler(this.processCheckBox_CheckedChanged);
			// 
			// settingButton
			// 
			this.settingButton.Location = new System.Drawing.Point(8, 54);
			this.settingButton.Name = "settingButton";
			this.settingButton.Size = new System.Drawing.Size(112, 32);
			this.settingButton.TabIndex = 13;
			this.settingButton.Text = "S&ettings";
			this.toolTip.SetToolTip(this.settingButton, "Configure CVB Blob settings");
			this.settingButton.Click += new System.EventHandler(this.settingButton_Click);
			// 
			// dataButton
			// 
			this.dataButton.Enabled = false;
			this.dataButton.Location = new System.Drawing.Point(8, 92);
			this.dataButton.Name = "dataButton";
			this.dataButton.Size = new System.Drawing.Size(112, 32);
			this.dataButton.TabIndex = 13;
			this.dataButton.Text = "&Data";
			this.toolTip.SetToolTip(this.dataButton, "View Blob data");
			this.dataButton.Click += new System.EventHandler(this.dataButton_Click);
			// 
			// cvDisp
			// 
			this.cvDisp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cvDisp.Location = new System.Drawing.Point(8, 8);
			this.cvDisp.MinimumSize = new System.Drawing.Size(440, 376);
			this.cvDisp.Name = "cvDisp";
			this.cvDisp.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvDisp.OcxState")));
			this.cvDisp.Size = new System.Drawing.Size(440, 418);
			this.cvDisp.TabIndex = 6;
			this.toolTip.SetToolTip(this.cvDisp, "Click and drag with left button to define an AOI. Right-click for zoom.");
			this.cvDisp.RectDraged += new System.EventHandler(this.cvDisp_RectDraged);
			// 
			// infoBox
			// 
			this.infoBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.infoBox.Location = new System.Drawing.Point(8, 443);
			this.infoBox.Multiline = true;
			this.infoBox.Name = "infoBox";
			this.infoBox.ReadOnly = true;
			this.infoBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.infoBox.Size = new System.Drawing.Size(574, 102);
			this.infoBox.TabIndex = 14;
			// 
			// cvImg
			// 
			this.cvImg.Enabled = true;
			this.cvImg.Location = new System.Drawing.Point(416, 352);
			this.cvImg.Name = "cvImg";
			this.cvImg.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvImg.OcxState")));
			this.cvImg.Size = new System.Drawing.Size(32, 32);
			this.cvImg.TabIndex = 11;
			this.cvImg.ImageSnaped += new System.EventHandler(this.cvImg_ImageSnaped);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(590, 557);
			this.Controls.Add(this.infoBox);
			this.Controls.Add(this.blobGroupBox);
			this.Controls.Add(this.cvImg);
			this.Controls.Add(this.binaryGroupBox);
			this.Controls.Add(this.openButton);
			this.Controls.Add(this.snapButton);
			this.Controls.Add(this.grabCheckBox);
			this.Controls.Add(this.cvDisp);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(606, 553);
			this.Name = "MainForm";
			this.Text = "C#Tutorial for CVB Blob Tool - using Blob Dll";
			this.binaryGroupBox.ResumeLayout(false);
			this.binaryGroupBox.PerformLayout();
			this.blobGroupBox.ResumeLayout(false);
			this.blobGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cvDisp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cvImg)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Reuses one settings dialog shown without blocking the window; checking Visible avoids
		/// calling Show on a form that is already open.
		/// </summary>
		private void settingButton_Click(object sender, System.EventArgs e)
		{
			if (!settingsDialog.Visible)
			{
				settingsDialog.Show();
			}
		}

		/// <summary>
		/// Shows the blob data modally, sharing the display; afterwards processing runs again so
		/// that overlays and status on the shared display are rebuilt.
		/// </summary>
		private void dataButton_Click(object sender, System.EventArgs e)
		{
			BlobDataForm blobForm = new BlobDataForm();
			blobForm.Blob = (BLOB)blob;
			blobForm.Display = cvDisp;
			blobForm.ShowDialog(this);
			ProcessBinary();
			ProcessBlob();
			cvDisp.Refresh();
		}

		// helper fun to test for numerical input
		internal static bool IsNumeric(char ch)
		{
			// Codes 48 to 57 are the characters '0' to '9', so only decimal digits count.
			return (ch >= 48 && ch <= 57);
		}


		// binary image processing
		private void binaryCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			ProcessBinary();
			ProcessBlob();
			cvDisp.Refresh();
		}

		/// <summary>
		/// Modes 0 and 1 use the single threshold and mode 2 uses the min/max pair; only the text
		/// boxes are toggled, while the scroll bars stay usable.
		/// </summary>
		private void thresholdFunction_IndexChanged(object sender, System.EventArgs e)
		{
			int Index = objFeatureComboBox.SelectedIndex;
			switch (Index)
			{ 
				case 0: 
				case 1: 
					threshTextBox.Enabled = true;
					lowThreshTextBox.Enabled = false;
					upThreshTextBox.Enabled = false;
					break;
				case 2:
					threshTextBox.Enabled = false;
					lowThreshTextBox.Enabled = true;
					upThreshTextBox.Enabled = true;
					break;
			}
			ProcessBinary();
			ProcessBlob();
			cvDisp.Refresh();
		}
		
		/// <summary>
		/// Clamping NewValue stops the thumb itself; e.g. with the max at 100, dragging the min to
		/// 120 leaves it at 100 and shows "100".
		/// </summary>
		private void lowThreshScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// force low to be <= high
			if (e.NewValue > upThreshScrollBar.Value)
				e.NewValue = upThreshScrollBar.Value;
			lowThreshTextBox.Text = e.NewValue.ToString();
			ProcessBinary();
			ProcessBlob();
			cvDisp.Refresh();		
		}

		/// <summary>
		/// Enter commits through the Leave handler, which ignores its arguments; any other key
		/// except a digit or backspace is swallowed by setting Handled.
		/// </summary>
		private void lowThreshTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)13) // return
			{
				e.Handled = true;
				lowThreshTextBox_Leave(this, null);
			}
			else
				e.Handled = !IsNumeric(e.KeyChar) && (e.KeyChar != 8); // 8 == backspace
		}

		/// <summary>
		/// A parse failure on empty text, or a value above the scroll bar's Maximum of 255 (e.g.
		/// "300" makes the Value setter throw), is caught and the previous value is kept; the text
		/// is then rewritten to show the value actually applied.
		/// </summary>
		private void lowThreshTextBox_Leave(object sender, System.EventArgs e)
		{
			try {
				lowThreshScrollBar.Value = System.Int32.Parse(lowThreshTextBox.Text);
				// force low to be <= high
				if (lowThreshScrollBar.Value > upThreshScrollBar.Value) lowThreshScrollBar.Value = upThreshScrollBar.Value;
			}
			catch (System.Exception) 
			{
			}
			lowThreshTextBox.Text = lowThreshScrollBar.Value.ToString();
			ProcessBinary();
			ProcessBlob();
			cvDisp.Refresh();
		}

		private void upThreshScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// force low to be <= high
			if (e.NewValue < lowThreshScrollBar.Value)
				e.NewValue = lowThreshScrollBar.Value;
			upThreshTextBox.Text = e.NewValue.ToString();
			ProcessBinary();
			ProcessBlob();
			cvDisp.Refresh();		
		}

		private void upThreshTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)13) // return
			{
				e.Handled = true;
				upThreshTextBox_Leave(this, null);
			}
			else
				e.Handled = !IsNumeric(e.KeyChar) && (e.KeyChar != 8); // 8 == backspace
		}

		/// <summary>
		/// Mirrors the min handler: bad or out-of-range text keeps the old value, and the max is
		/// raised to the min if typed lower.
		/// </summary>
		private void upThreshTextBox_Leave(object sender, System.EventArgs e)
		{
			try {
				upThreshScrollBar.Value = System.Int32.Parse(upThreshTextBox.Text);
				// force high to be >= low
				if (upThreshScrollBar.Value < lowThreshScrollBar.Value) upThreshScrollBar.Value = lowThreshScrollBar.Value;
			}
			catch (System.Exception) 
			{
			}
			upThreshTextBox.Text = upThreshScrollBar.Value.ToString();
			ProcessBinary();
			ProcessBlob();
			cvDisp.Refresh();
		}

		private void threshScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			threshTextBox.Text = threshScrollBar.Value.ToString();
			ProcessBinary();
			ProcessBlob();
			cvDisp.Refresh();
		}

		/// <summary>
		/// A value that fails to parse leaves the scroll bar unchanged, and processing still runs
		/// with the old threshold.
		/// </summary>
		private void threshTextBox_Leave(object sender, System.EventArgs e)
		{
			try {
				threshScrollBar.Value = System.Int32.Parse(threshTextBox.Text);
			}
			catch (System.Exception) 
			{
			}
			ProcessBinary();
			ProcessBlob();
			cvDisp.Refresh();
		}

		private void threshTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)13) // return
			{
				e.Handled = true;
				threshTextBox_Leave(this, null);
			}
			else
				e.Handled = !IsNumeric(e.KeyChar) && (e.KeyChar != 8); // 8 == backspace
		}

		/// <summary>
		/// Unchecking does no work, so the display keeps whatever the last run left on it.
		/// </summary>
		private void processCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (processCheckBox.Checked)
			{
				ProcessBinary();
				ProcessBlob();
				cvDisp.Refresh();
			}
		}

		// Initialize UI
		protected void SetupUI()
		{
			// Initialization
			objFeatureComboBox.SelectedIndex = 0;

			cvDisp.Image = cvImg.Image;
			// Three points (origin, the end of the vertical edge, the end of the horizontal edge)
			// select the whole image; e.g. 640x480 gives (0,0), (0,479), (639,0).
			cvDisp.SetSelectedArea(0, 0, 0, cvImg.ImageHeight - 1, cvImg.ImageWidth - 1, 0);
			selectedROI = GetSelectedRect();
			
			// Snap and Grab are only offered when the loaded source is a grabber.
			snapButton.Enabled = grabCheckBox.Enabled = cvImg.IsGrabber;
			binaryGroupBox.Enabled = Cvb.Image.IsImage((OBJ)cvImg.Image);

			// ZoomWithSelection if right-button clicked
			cvDisp.RightButtonMode = CVDISPLAYLib.RightButtonMode.rbmZoom;
			
			// Adjust selection by mouse drawing
			cvDisp.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.lbmDrawAdjustRectSelection;

			// Info about threshold handling:
			infoBox.Text = "- BLOB_BLACK and BLOB_WHITE define the threshold range to be recognized as an object (blob)." + Environment.NewLine + 
				"- Threshold Range uses minimum and maximum gray value for binarizing." + Environment.NewLine + Environment.NewLine +
				"Example: Setting Threshold Range min gray value = 0 and max gray value to same threshold as with BLOB_BLACK you get the same result as BLOB_BLACK. "
				+ "Setting Threshold Range min gray value to same threshold as with BLOB_WHITE and max gray value = 255 in given example you get the same " +
				"result as BLOB_WHITE. ";
		}

		// Create the Blob OBJ for the current image
		protected void SetupBlob()
		{
			// Without a valid image no blob object is created and any previous one is kept.
			if (Cvb.Image.IsImage((OBJ)cvImg.Image))
			{
				Cvb.Blob.Create((IMG)cvImg.Image, 0, ref blob);
				// The settings dialog edits this same blob object, so its changes apply to the
				// next search.
				settingsDialog.Blob = (BLOB)blob;
			}
		}

		/// <summary>
		/// Raised for each acquired frame; the blob search runs only when Process is checked, but
		/// the display always refreshes.
		/// </summary>
		private void cvImg_ImageSnaped(object sender, System.EventArgs e)
		{
			if (processCheckBox.Checked)
			{
				ProcessBinary();
				ProcessBlob();
			}
			cvDisp.Refresh();
		}

		private void cvDisp_RectDraged(object sender, System.EventArgs e)
		{			
			// set up blob area to match selected
			selectedROI = GetSelectedRect();
			// Guards SetArea when no blob object exists yet; processing and refresh still follow.
			if (IsBlob((BLOB)blob))
				SetArea((BLOB)blob, 0, (int)selectedROI.Left, (int)selectedROI.Top, (int)selectedROI.Right, (int)selectedROI.Bottom);
			ProcessBinary();
			ProcessBlob();			
			cvDisp.Refresh();
		}

		private void openButton_Click(object sender, System.EventArgs e)
		{
			cvImg.LoadImageByDialog();
			// A new image needs a new blob object bound to it and a fresh selection.
			SetupBlob();
			SetupUI();
		}

		/// <summary>
		/// Switches continuous acquisition; while grabbing, SearchBlob keeps the Data button
		/// disabled.
		/// </summary>
		private void grabCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			cvImg.Grab = grabCheckBox.Checked;
		}

		/// <summary>
		/// Continuous grab is stopped first, and the frame is processed only if Snap reports
		/// success.
		/// </summary>
		private void snapButton_Click(object sender, System.EventArgs e)
		{
			grabCheckBox.Checked = false;
			if (cvImg.Snap())
			{
				if (processCheckBox.Checked)
				{
					ProcessBinary();
					ProcessBlob();
				}
				cvDisp.Refresh();
			}
		}

		/// <summary>
		/// Builds the image's coordinate system from the image control's origin and 2x2 matrix, so
		/// that BoundingRectangle maps the display area into image coordinates.
		/// </summary>
		private TCoordinateMap GetImageCS()
		{
			TCoordinateMap cs = new TCoordinateMap();
			cs.OrgX = cvImg.OriginX;
			cs.OrgY = cvImg.OriginY;
			cs.Matrix.A11 = cvImg.CSA11;
			cs.Matrix.A12 = cvImg.CSA12;
			cs.Matrix.A21 = cvImg.CSA21;
			cs.Matrix.A22 = cvImg.CSA22;			
			return cs;
		}

		/// <summary>
		/// Reads the display selection as three points, in the same order SetupUI and ProcessBinary
		/// use to set it.
		/// </summary>
		private TArea GetSelectedArea()
		{
			TArea area = new TArea();
			cvDisp.GetSelectedArea(ref area.X0, ref area.Y0, ref area.X1, ref area.Y1, ref area.X2, ref area.Y2);
			return area;
		}

		/// <summary>
		/// Reduces the three-point area, which may be rotated, to an axis-aligned rectangle.
		/// </summary>
		private TDRect GetSelectedRect()
		{
			TDRect rect = new TDRect();
			Cvb.Image.BoundingRectangle(GetSelectedArea(), GetImageCS(), ref rect);
			return rect;
		}
	

		private void ProcessBinary()
		{
			SharedImg img = null;
	
			// destroy existing image
			if ((int)displayImage != 0) displayImage.Dispose();				
			// With the binary view off, the source is shown unscaled (gain 1, offset 0).
			if (!binaryCheckBox.Checked) // binary image on?
			{
				// Display image
				cvDisp.DisplayGain = 1;
				cvDisp.DisplayOffset = 0;
				cvDisp.Image = cvImg.Image;
			}
			else
			{
				// Create a binarized image for selected area
				Cvb.Image.CreateGenericImage(1, cvImg.ImageWidth, cvImg.ImageHeight, false, ref img);  
				
				int Index = objFeatureComboBox.SelectedIndex;
				switch (Index)
				{ 
					// For the single-threshold modes no new image is made; the binary look comes
					// only from display gain and offset applied to the source image.
					case 0:  // BLOB_BLACK
					case 1:  // BLOB_WHITE
						cvDisp.DisplayGain = (double)255;
						cvDisp.DisplayOffset = threshScrollBar.Value - 1;
						cvDisp.StatusUserText = " ";
						cvDisp.Image = cvImg.Image;
						break;
					case 2:  // Range
						// Range mode binarizes the ROI and pastes it into a copy of the source.
						// Data is disabled here, and SearchBlob re-enables it when it finds blobs.
						Cvb.Blob.BinariseImage((IMG)cvImg.Image, ref selectedROI, 0, lowThreshScrollBar.Value, upThreshScrollBar.Value, (IMG)img);
						CombineImage(img);
						cvDisp.StatusUserText = " ";
						img.Dispose();
						dataButton.Enabled = false;
						cvDisp.Image = (long)displayImage;
						break;
				}
			}

			// Make sure zoomed images are selected correctly
			cvDisp.SetSelectedArea(selectedROI.Left, selectedROI.Top, selectedROI.Left, selectedROI.Bottom, selectedROI.Right, selectedROI.Top);
		}

		/// <summary>
		/// Returns without change if img is not an image; otherwise displayImage is recreated from
		/// the source before the paste.
		/// </summary>
		private void CombineImage(SharedImg img)
		{
			if (!Cvb.Image.IsImage((OBJ)img.Handle)) return;
			if ((int)displayImage != 0) displayImage.Dispose();
			Cvb.Image.CreateDuplicateImage((IMG)cvImg.Image, out displayImage);

			TArea area = new TArea();
			// Area points follow the origin, vertical-edge, horizontal-edge order; e.g. ROI left
			// 100, top 50, right 300, bottom 200 copies a 200x150 region from img's top-left to
			// (100,50).
			area.X0 = area.Y0 = area.X1 = area.Y2 = 0;
			area.X2 = selectedROI.Right - selectedROI.Left;
			area.Y1 = selectedROI.Bottom - selectedROI.Top;
			Cvb.Image.CopyImageArea((IMG)img, (IMG)displayImage, 0, 0, area, (int)selectedROI.Left, (int)selectedROI.Top);
		}


		/// <summary>
		/// Overlays are cleared first so labels from earlier runs do not pile up.
		/// </summary>
		private void ProcessBlob()
		{
			// Clear all the result overlays
			cvDisp.RemoveAllOverlays();

			// Set the selected object feature and threshold values
			int Index = objFeatureComboBox.SelectedIndex;
			switch (Index)
			{
				case 0: // BLOB_BLACK
					SetObjectFeature((BLOB)blob, threshScrollBar.Value, TObjectFeature.BLOB_BLACK);
					break;
				case 1: // BLOB_WHITE
					SetObjectFeature((BLOB)blob, threshScrollBar.Value, TObjectFeature.BLOB_WHITE);
					break;
				case 2: // Threshold range
					SetObjectFeatureRange((BLOB)blob, lowThreshScrollBar.Value, upThreshScrollBar.Value);
					break;
			}
			// Search blobs
			SearchBlob();
		}

		private bool SearchBlob()
		{
			// Without a blob object it returns false and leaves display and buttons untouched.
			if (!Cvb.Blob.IsBlob((BLOB)blob)) return false;

			int num = 0;
			Exec((BLOB)blob);
			GetNumBlobs((BLOB)blob, ref num);	
			Sort((BLOB)blob);
			double time = 0;
			GetExecTime((BLOB)blob, ref time);
			// Execution time is reported in milliseconds; e.g. 0.01234 s shows " 12.34ms".
			cvDisp.StatusUserText = String.Format(" {0:0.0#}ms", time*1000);
		
			SharedImg img = null;
			// The search result image is pasted over the ROI of a fresh source copy in
			// displayImage.
			Cvb.Image.CreateGenericImage(1, cvImg.ImageWidth, cvImg.ImageHeight, false, ref img); 
			GetResultImage((BLOB)blob, (IMG)img, 0);
			CombineImage(img);
			// The binary view of a threshold range shows the blobs found inside the ROI.
			if (binaryCheckBox.Checked && objFeatureComboBox.SelectedIndex == 2)
				cvDisp.Image = (long)displayImage;

			int x = 0, y = 0;
			// Each blob is labelled with its index after sorting, placed at its center.
			for (int i=0; i<num; i++)  
			{
				GetCenter((BLOB)blob, i, ref x, ref y);
				cvDisp.AddLabel(i.ToString(), false, 255, i, x, y);
			}
			// Data is offered only when at least one blob was found and no continuous grab is
			// running.
			dataButton.Enabled = (num > 0) && !cvImg.Grab;
			img.Dispose();
			return true;
		}
	}
}
