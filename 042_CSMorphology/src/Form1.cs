/*
 * Loads or acquires a source image, applies erosion, dilation, opening or closing to it with a
 * chosen structuring mask, and shows the input, the result and any custom mask in three displays.
 * On load a fixed tutorial image is opened and SetupUI resets every control, slider range and mask
 * choice, then runs the checked operator once. Opening a file, snapping and each ImageSnaped event
 * all end in bExecute_Click, which dispatches to the handler of the checked radio button. Each
 * handler reads the slider values and combo index at call time. It passes them with cvImgMask to
 * the Foundation call and hands the result to cvDisplay2. Closing the form is refused while
 * grabbing is on.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


using Cvb;
using CVIMAGELib;
using CVDISPLAYLib;

namespace CSMorphology
{	
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created in Form_Load and released in Form1_Closed.
		/// </summary>
		Utilities.TIMEWATCH Timer;

		/// <summary>
		/// cvDisplay1 shows the source, cvDisplay2 the operator result and cvDisplay3 the custom
		/// mask image.
		/// </summary>
		private AxCVDISPLAYLib.AxCVdisplay cvDisplay2;
		private AxCVDISPLAYLib.AxCVdisplay cvDisplay1;	
		private AxCVDISPLAYLib.AxCVdisplay cvDisplay3;

		/// <summary>
		/// cvImgSrc holds the source, from a file or from acquisition; cvImgMask holds the custom
		/// mask image passed to every operator call.
		/// </summary>
		private AxCVIMAGELib.AxCVimage cvImgSrc;
		private AxCVIMAGELib.AxCVimage cvImgMask;

		private System.Windows.Forms.Button bOpen;
		private System.Windows.Forms.CheckBox cbGrab;
		private System.Windows.Forms.Button bSave;
		private System.Windows.Forms.Button bSnap;
		private Button bLoadMaskImg;


		private GroupBox gbImgAcq;
		private GroupBox gbMorphOperators;
		private RadioButton rbClosing;
		private RadioButton rbOpening;
		private RadioButton rbDilation;
		private RadioButton rbErosion;
		private Button bExecute;
		private GroupBox gbMaskSettings;
		private Label lMorphMask;
		private ComboBox cbMorphMask;
		private TextBox txtbMaskOffsetY;
		private Label lMaskOffsetY;
		private TrackBar tbMaskOffsetY;
		private TextBox txtbMaskOffsetX;
		private Label lMaskOffsetX;
		private TrackBar tbMaskOffsetX;
		private TextBox txtbMaskHeight;
		private Label lMaskHeight;
		private TrackBar tbMaskHeight;
		private TextBox txtbMaskWidth;
		private Label lMaskWidth;
		private TrackBar tbMaskWidth;

		private System.ComponentModel.Container components;
	
		public Form1()
		{
			InitializeComponent();
		}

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
		/// Builds and places all controls and wires their events; cbGrab and bSnap start disabled
		/// until SetupUI finds a grabber.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.cvImgSrc = new AxCVIMAGELib.AxCVimage();
            this.bOpen = new System.Windows.Forms.Button();
            this.cbGrab = new System.Windows.Forms.CheckBox();
            this.bSave = new System.Windows.Forms.Button();
            this.cvDisplay1 = new AxCVDISPLAYLib.AxCVdisplay();
            this.cvDisplay2 = new AxCVDISPLAYLib.AxCVdisplay();
            this.bSnap = new System.Windows.Forms.Button();
            this.bLoadMaskImg = new System.Windows.Forms.Button();
            this.cvDisplay3 = new AxCVDISPLAYLib.AxCVdisplay();
            this.gbImgAcq = new System.Windows.Forms.GroupBox();
            this.cvImgMask = new AxCVIMAGELib.AxCVimage();
            this.gbMorphOperators = new System.Windows.Forms.GroupBox();
            this.rbClosing = new System.Windows.Forms.RadioButton();
            this.rbOpening = new System.Windows.Forms.RadioButton();
            this.rbDilation = new System.Windows.Forms.RadioButton();
            this.rbErosion = new System.Windows.Forms.RadioButton();
            this.bExecute = new System.Windows.Forms.Button();
            this.gbMaskSettings = new System.Windows.Forms.GroupBox();
            this.lMorphMask = new System.Windows.Forms.Label();
            this.cbMorphMask = new System.Windows.Forms.ComboBox();
            this.txtbMaskOffsetY = new System.Windows.Forms.TextBox();
            this.lMaskOffsetY = new System.Windows.Forms.Label();
            this.tbMaskOffsetY = new System.Windows.Forms.TrackBar();
            this.txtbMaskOffsetX = new System.Windows.Forms.TextBox();
            this.lMaskOffsetX = new System.Windows.Forms.Label();
            this.tbMaskOffsetX = new System.Windows.Forms.TrackBar();
            this.txtbMaskHeight = new System.Windows.Forms.TextBox();
            this.lMaskHeight = new System.Windows.Forms.Label();
            this.tbMaskHeight = new System.Windows.Forms.TrackBar();
            this.txtbMaskWidth = new System.Windows.Forms.TextBox();
            this.lMaskWidth = new System.Windows.Forms.Label();
            this.tbMaskWidth = new System.Windows.Forms.TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.cvImgSrc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisplay1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisplay2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisplay3)).BeginInit();
            this.gbImgAcq.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cvImgMask)).BeginInit();
            this.gbMorphOperators.SuspendLayout();
            this.gbMaskSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbMaskOffsetY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMaskOffsetX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMaskHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMaskWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // cvImgSrc
            // 
            this.cvImgSrc.Enabled = true;
            this.cvImgSrc.Location = new System.Drawing.Point(106, -9);
            this.cvImgSrc.Name = "cvImgSrc";
            this.cvImgSrc.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvImgSrc.OcxState")));
            this.cvImgSrc.Size = new System.Drawing.Size(32, 32);
            this.cvImgSrc.TabIndex = 2;
            this.cvImgSrc.ImageSnaped += new System.EventHandler(this.cvImgSrc_ImageSnaped);
            this.cvImgSrc.ImageUpdated += new System.EventHandler(this.cvImgSrc_ImageUpdated);
            // 
            // bOpen
            // 
            this.bOpen.Location = new System.Drawing.Point(27, 29);
            this.bOpen.Name = "bOpen";
            this.bOpen.Size = new System.Drawing.Size(88, 24);
            this.bOpen.TabIndex = 3;
            this.bOpen.Text = "Open Image";
            this.bOpen.Click += new System.EventHandler(this.bOpen_Click);
            // 
            // cbGrab
            // 
            this.cbGrab.Enabled = false;
            this.cbGrab.Location = new System.Drawing.Point(48, 68);
            this.cbGrab.Name = "cbGrab";
            this.cbGrab.Size = new System.Drawing.Size(72, 24);
            this.cbGrab.TabIndex = 39;
            this.cbGrab.Text = "Grab";
            this.cbGrab.CheckedChanged += new System.EventHandler(this.cbGrab_CheckedChanged);
            // 
            // bSave
            // 
            this.bSave.Location = new System.Drawing.Point(27, 142);
            this.bSave.Name = "bSave";
            this.bSave.Size = new System.Drawing.Size(88, 24);
            this.bSave.TabIndex = 40;
            this.bSave.Text = "Save Image";
            this.bSave.Click += new System.EventHandler(this.bSave_Click);
            // 
            // cvDisplay1
            // 
            this.cvDisplay1.Location = new System.Drawing.Point(12, 12);
            this.cvDisplay1.Name = "cvDisplay1";
            this.cvDisplay1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvDisplay1.OcxState")));
            this.cvDisplay1.Size = new System.Drawing.Size(368, 357);
            this.cvDisplay1.TabIndex = 41;
            // 
            // cvDisplay2
            // 
            this.cvDisplay2.Location = new System.Drawing.Point(390, 12);
            this.cvDisplay2.Name = "cvDisplay2";
            this.cvDisplay2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvDisplay2.OcxState")));
            this.cvDisplay2.Size = new System.Drawing.Size(368, 357);
            this.cvDisplay2.TabIndex = 42;
            // 
            // bSnap
            // 
            this.bSnap.Enabled = false;
            this.bSnap.Location = new System.Drawing.Point(27, 105);
            this.bSnap.Name = "bSnap";
            this.bSnap.Size = new System.Drawing.Size(88, 23);
            this.bSnap.TabIndex = 43;
            this.bSnap.Text = "Snap";
            this.bSnap.UseVisualStyleBackColor = true;
            this.bSnap.Click += new System.EventHandler(this.bSnap_Click);
            // 
            // bLoadMaskImg
            // 
            this.bLoadMaskImg.Location = new System.Drawing.Point(120, 156);
            this.bLoadMaskImg.Name = "bLoadMaskImg";
            this.bLoadMaskImg.Size = new System.Drawing.Size(99, 23);
            this.bLoadMaskImg.TabIndex = 44;
            this.bLoadMaskImg.Text = "Load MaskImage";
            this.bLoadMaskImg.UseVisualStyleBackColor = true;
            this.bLoadMaskImg.Click += new System.EventHandler(this.bLoadMaskImg_Click);
            // 
            // cvDisplay3
            // 
            this.cvDisplay3.Location = new System.Drawing.Point(156, 376);
            this.cvDisplay3.Name = "cvDisplay3";
            this.cvDisplay3.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvDisplay3.OcxState")));
            this.cvDisplay3.Size = new System.Drawing.Size(224, 187);
            this.cvDisplay3.TabIndex = 45;
            // 
            // gbImgAcq
            // 
            this.gbImgAcq.Controls.Add(this.cvImgMask);
            this.gbImgAcq.Controls.Add(this.bOpen);
            this.gbImgAcq.Controls.Add(this.cbGrab);
            this.gbImgAcq.Controls.Add(this.bSnap);
            this.gbImgAcq.Controls.Add(this.bSave);
            this.gbImgAcq.Controls.Add(this.cvImgSrc);
            this.gbImgAcq.Location = new System.Drawing.Point(12, 376);
            this.gbImgAcq.Name = "gbImgAcq";
            this.gbImgAcq.Size = new System.Drawing.Size(138, 186);
            this.gbImgAcq.TabIndex = 46;
            this.gbImgAcq.TabStop = false;
            this.gbImgAcq.Text = "Image Acquisition";
            // 
            // cvImgMask
            // 
            this.cvImgMask.Enabled = true;
            this.cvImgMask.Location = new System.Drawing.Point(106, 29);
            this.cvImgMask.Name = "cvImgMask";
            this.cvImgMask.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvImgMask.OcxState")));
            this.cvImgMask.Size = new System.Drawing.Size(32, 32);
            this.cvImgMask.TabIndex = 44;
            // 
            // gbMorphOperators
            // 
            this.gbMorphOperators.Controls.Add(this.rbClosing);
            this.gbMorphOperators.Controls.Add(this.rbOpening);
            this.gbMorphOperators.Controls.Add(this.rbDilation);
            this.gbMorphOperators.Controls.Add(this.rbErosion);
            this.gbMorphOperators.Controls.Add(this.bExecute);
            this.gbMorphOperators.Location = new System.Drawing.Point(390, 376);
            this.gbMorphOperators.Name = "gbMorphOperators";
            this.gbMorphOperators.Size = new System.Drawing.Size(136, 186);
            this.gbMorphOperators.TabIndex = 47;
            this.gbMorphOperators.TabStop = false;
            this.gbMorphOperators.Text = "Morphological Operators";
            // 
            // rbClosing
            // 
            this.rbClosing.AutoSize = true;
            this.rbClosing.Location = new System.Drawing.Point(35, 101);
            this.rbClosing.Name = "rbClosing";
            this.rbClosing.Size = new System.Drawing.Size(59, 17);
            this.rbClosing.TabIndex = 48;
            this.rbClosing.TabStop = true;
            this.rbClosing.Text = "Closing";
            this.rbClosing.UseVisualStyleBackColor = true;
            this.rbClosing.Click += new System.EventHandler(this.rbClosing_Click);
            // 
            // rbOpening
            // 
            this.rbOpening.AutoSize = true;
            this.rbOpening.Location = new System.Drawing.Point(35, 77);
            this.rbOpening.Name = "rbOpening";
            this.rbOpening.Size = new System.Drawing.Size(65, 17);
            this.rbOpening.TabIndex = 47;
            this.rbOpening.TabStop = true;
            this.rbOpening.Text = "Opening";
            this.rbOpening.UseVisualStyleBackColor = true;
            this.rbOpening.Click += new System.EventHandler(this.rbOpening_Click);
            // 
            // rbDilation
            // 
            this.rbDilation.AutoSize = true;
            this.rbDilation.Location = new System.Drawing.Point(35, 53);
            this.rbDilation.Name = "rbDilation";
            this.rbDilation.Size = new System.Drawing.Size(60, 17);
            this.rbDilation.TabIndex = 46;
            this.rbDilation.TabStop = true;
            this.rbDilation.Text = "Dilation";
            this.rbDilation.UseVisualStyleBackColor = true;
            this.rbDilation.Click += new System.EventHandler(this.rbDilation_Click);
            // 
            // rbErosion
            // 
            this.rbErosion.AutoSize = true;
            this.rbErosion.Location = new System.Drawing.Point(35, 29);
            this.rbErosion.Name = "rbErosion";
            this.rbErosion.Size = new System.Drawing.Size(60, 17);
            this.rbErosion.TabIndex = 45;
            this.rbErosion.TabStop = true;
            this.rbErosion.Text = "Erosion";
            this.rbErosion.UseVisualStyleBackColor = true;
            this.rbErosion.Click += new System.EventHandler(this.rbErosion_Click);
            // 
            // bExecute
            // 
            this.bExecute.Location = new System.Drawing.Point(22, 143);
            this.bExecute.Name = "bExecute";
            this.bExecute.Size = new System.Drawing.Size(88, 23);
            this.bExecute.TabIndex = 44;
            this.bExecute.Text = "Execute";
            this.bExecute.UseVisualStyleBackColor = true;
            this.bExecute.Click += new System.EventHandler(this.bExecute_Click);
            // 
            // gbMaskSettings
            // 
            this.gbMaskSettings.Controls.Add(this.lMorphMask);
            this.gbMaskSettings.Controls.Add(this.cbMorphMask);
            this.gbMaskSettings.Controls.Add(this.txtbMaskOffsetY);
            this.gbMaskSettings.Controls.Add(this.lMaskOffsetY);
            this.gbMaskSettings.Controls.Add(this.tbMaskOffsetY);
            this.gbMaskSettings.Controls.Add(this.txtbMaskOffsetX);
            this.gbMaskSettings.Controls.Add(this.lMaskOffsetX);
            this.gbMaskSettings.Controls.Add(this.tbMaskOffsetX);
            this.gbMaskSettings.Controls.Add(this.txtbMaskHeight);
            this.gbMaskSettings.Controls.Add(this.lMaskHeight);
            this.gbMaskSettings.Controls.Add(this.tbMaskHeight);
            this.gbMaskSettings.Controls.Add(this.txtbMaskWidth);
            this.gbMaskSettings.Controls.Add(this.lMaskWidth);
            this.gbMaskSettings.Controls.Add(this.tbMaskWidth);
            this.gbMaskSettings.Controls.Add(this.bLoadMaskImg);
            this.gbMaskSettings.Location = new System.Drawing.Point(532, 376);
            this.gbMaskSettings.Name = "gbMaskSettings";
            this.gbMaskSettings.Size = new System.Drawing.Size(225, 186);
            this.gbMaskSettings.TabIndex = 48;
            this.gbMaskSettings.TabStop = false;
            this.gbMaskSettings.Text = "Mask Settings";
            // 
            // lMorphMask
            // 
            this.lMorphMask.AutoSize = true;
            this.lMorphMask.Location = new System.Drawing.Point(8, 140);
            this.lMorphMask.Name = "lMorphMask";
            this.lMorphMask.Size = new System.Drawing.Size(105, 13);
            this.lMorphMask.TabIndex = 58;
            this.lMorphMask.Text = "Morphological Mask:";
            // 
            // cbMorphMask
            // 
            this.cbMorphMask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMorphMask.FormattingEnabled = true;
            this.cbMorphMask.Location = new System.Drawing.Point(11, 157);
            this.cbMorphMask.Name = "cbMorphMask";
            this.cbMorphMask.Size = new System.Drawing.Size(103, 21);
            this.cbMorphMask.TabIndex = 57;
            this.cbMorphMask.SelectedIndexChanged += new System.EventHandler(this.cbMorphMask_Changed);
            // 
            // txtbMaskOffsetY
            // 
            this.txtbMaskOffsetY.Location = new System.Drawing.Point(191, 108);
            this.txtbMaskOffsetY.Name = "txtbMaskOffsetY";
            this.txtbMaskOffsetY.ReadOnly = true;
            this.txtbMaskOffsetY.Size = new System.Drawing.Size(28, 20);
            this.txtbMaskOffsetY.TabIndex = 56;
            this.txtbMaskOffsetY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;

            // 
            // lMaskOffsetY
            // 
            this.lMaskOffsetY.AutoSize = true;
            this.lMaskOffsetY.Location = new System.Drawing.Point(8, 111);
            this.lMaskOffsetY.Name = "lMaskOffsetY";
            this.lMaskOffsetY.Size = new System.Drawing.Size(77, 13);
            this.lMaskOffsetY.TabIndex = 55;
            this.lMaskOffsetY.Text = "Mask Offset Y:";
            // 
            // tbMaskOffsetY
            // 
            this.tbMaskOffsetY.Location = new System.Drawing.Point(81, 109);
            this.tbMaskOffsetY.Name = "tbMaskOffsetY";
            this.tbMaskOffsetY.Size = new System.Drawing.Size(104, 45);
            this.tbMaskOffsetY.TabIndex = 54;
            this.tbMaskOffsetY.ValueChanged += new System.EventHandler(this.tbMaskOffsetY_Changed);
            // 
            // txtbMaskOffsetX
            // 
            this.txtbMaskOffsetX.Location = new System.Drawing.Point(191, 78);
            this.txtbMaskOffsetX.Name = "txtbMaskOffsetX";
            this.txtbMaskOffsetX.ReadOnly = true;
            this.txtbMaskOffsetX.Size = new System.Drawing.Size(28, 20);
            this.txtbMaskOffsetX.TabIndex = 53;
            this.txtbMaskOffsetX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
           
            // 
            // lMaskOffsetX
            // 
            this.lMaskOffsetX.AutoSize = true;
            this.lMaskOffsetX.Location = new System.Drawing.Point(8, 81);
            this.lMaskOffsetX.Name = "lMaskOffsetX";
            this.lMaskOffsetX.Size = new System.Drawing.Size(77, 13);
            this.lMaskOffsetX.TabIndex = 52;
            this.lMaskOffsetX.Text = "Mask Offset X:";
            // 
            // tbMaskOffsetX
            // 
            this.tbMaskOffsetX.Location = new System.Drawing.Point(81, 79);
            this.tbMaskOffsetX.Name = "tbMaskOffsetX";
            this.tbMaskOffsetX.Size = new System.Drawing.Size(104, 45);
            this.tbMaskOffsetX.TabIndex = 51;
            this.tbMaskOffsetX.ValueChanged += new System.EventHandler(this.tbMaskOffsetX_Changed);
            // 
            // txtbMaskHeight
            // 
            this.txtbMaskHeight.Location = new System.Drawing.Point(191, 48);
            this.txtbMaskHeight.Name = "txtbMaskHeight";
            this.txtbMaskHeight.ReadOnly = true;
            this.txtbMaskHeight.Size = new System.Drawing.Size(28, 20);
            this.txtbMaskHeight.TabIndex = 50;
            this.txtbMaskHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;     

            // 
            // lMaskHeight
            // 
            this.lMaskHeight.AutoSize = true;
            this.lMaskHeight.Location = new System.Drawing.Point(8, 51);
            this.lMaskHeight.Name = "lMaskHeight";
            this.lMaskHeight.Size = new System.Drawing.Size(70, 13);
            this.lMaskHeight.TabIndex = 49;
            this.lMaskHeight.Text = "Mask Height:";
            // 
            // tbMaskHeight
            // 
            this.tbMaskHeight.Location = new System.Drawing.Point(81, 49);
            this.tbMaskHeight.Name = "tbMaskHeight";
            this.tbMaskHeight.Size = new System.Drawing.Size(104, 45);
            this.tbMaskHeight.TabIndex = 48;
            this.tbMaskHeight.ValueChanged += new System.EventHandler(this.tbMaskHeight_Changed);
            // 
            // txtbMaskWidth
            // 
            this.txtbMaskWidth.Location = new System.Drawing.Point(191, 18);
            this.txtbMaskWidth.Name = "txtbMaskWidth";
            this.txtbMaskWidth.ReadOnly = true;
            this.txtbMaskWidth.Size = new System.Drawing.Size(28, 20);
            this.txtbMaskWidth.TabIndex = 47;
            this.txtbMaskWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;     

            // 
            // lMaskWidth
            // 
            this.lMaskWidth.AutoSize = true;
            this.lMaskWidth.Location = new System.Drawing.Point(8, 21);
            this.lMaskWidth.Name = "lMaskWidth";
            this.lMaskWidth.Size = new System.Drawing.Size(67, 13);
            this.lMaskWidth.TabIndex = 46;
            this.lMaskWidth.Text = "Mask Width:";
            // 
            // tbMaskWidth
            // 
            this.tbMaskWidth.Location = new System.Drawing.Point(81, 19);
            this.tbMaskWidth.Name = "tbMaskWidth";
            this.tbMaskWidth.Size = new System.Drawing.Size(104, 45);
            this.tbMaskWidth.TabIndex = 45;
            this.tbMaskWidth.ValueChanged += new System.EventHandler(this.tbMaskWidth_Changed);
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(768, 574);
            this.Controls.Add(this.gbMaskSettings);
            this.Controls.Add(this.gbMorphOperators);
            this.Controls.Add(this.gbImgAcq);
            this.Controls.Add(this.cvDisplay3);
            this.Controls.Add(this.cvDisplay1);
            this.Controls.Add(this.cvDisplay2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "C# Morphology Example";
            this.Load += new System.EventHandler(this.Form_Load);
            this.Closed += new System.EventHandler(this.Form1_Closed);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.cvImgSrc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisplay1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisplay2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisplay3)).EndInit();
            this.gbImgAcq.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cvImgMask)).EndInit();
            this.gbMorphOperators.ResumeLayout(false);
            this.gbMorphOperators.PerformLayout();
            this.gbMaskSettings.ResumeLayout(false);
            this.gbMaskSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbMaskOffsetY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMaskOffsetX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMaskHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMaskWidth)).EndInit();
            this.ResumeLayout(false);

		}
    
		/// <summary>
		/// Windows Forms and the hosted ActiveX controls need a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.EnableVisualStyles();
			Application.Run( new Form1() );
		}

        /// <summary>
        /// Grabbing is stopped before a file replaces the source; if the dialog load returns false,
        /// the UI keeps its current state.
        /// </summary>
        private void bOpen_Click(object sender, System.EventArgs e)
		{
			cvImgSrc.Grab = false;
			cbGrab.Checked = false;
			if ( cvImgSrc.LoadImageByDialog() )
			{
				SetupUI();
			}
		}
		/// <summary>
		/// Control enable states follow whether a valid source image exists, and the grab controls
		/// follow whether the source can acquire.
		/// </summary>
		private void SetupUI()
		{
			cbMorphMask.Items.Clear();

			cvDisplay1.Image = cvImgSrc.Image;
			rbErosion.Checked = true;
			rbDilation.Checked = false;
			rbOpening.Checked = false;
			rbClosing.Checked = false;
			cbGrab.Checked = false;

			rbErosion.Enabled = Cvb.Image.IsImage( cvImgSrc.Image );
			rbDilation.Enabled = Cvb.Image.IsImage( cvImgSrc.Image );
			rbOpening.Enabled = Cvb.Image.IsImage( cvImgSrc.Image );
			rbClosing.Enabled = Cvb.Image.IsImage( cvImgSrc.Image );

			tbMaskWidth.Enabled = Cvb.Image.IsImage( cvImgSrc.Image );
			tbMaskHeight.Enabled = Cvb.Image.IsImage( cvImgSrc.Image );
			tbMaskOffsetX.Enabled = Cvb.Image.IsImage( cvImgSrc.Image );
			tbMaskOffsetY.Enabled = Cvb.Image.IsImage( cvImgSrc.Image );

			txtbMaskWidth.Enabled = Cvb.Image.IsImage(cvImgSrc.Image);
			txtbMaskHeight.Enabled = Cvb.Image.IsImage(cvImgSrc.Image);
			txtbMaskOffsetX.Enabled = Cvb.Image.IsImage(cvImgSrc.Image);
			txtbMaskOffsetY.Enabled = Cvb.Image.IsImage(cvImgSrc.Image);

			bExecute.Enabled = Cvb.Image.IsImage( cvImgSrc.Image );
			cbMorphMask.Enabled = Cvb.Image.IsImage( cvImgSrc.Image );

			cbGrab.Enabled = cvImgSrc.IsGrabber;
			bSnap.Enabled = cvImgSrc.IsGrabber;

			// Mask width and height may range from 3 to 9 and restart at 3, so each new source
			// begins with a 3 x 3 mask.
			tbMaskWidth.SetRange(3, 9);
			tbMaskHeight.SetRange(3, 9);
			tbMaskWidth.Value = 3;
			tbMaskHeight.Value = 3;
			txtbMaskWidth.Text = tbMaskWidth.Value.ToString();
			txtbMaskHeight.Text = tbMaskHeight.Value.ToString();

			// Offsets run from 0 to size minus one, keeping the anchor inside the mask: a width of
			// 3 allows offsets 0, 1 and 2.
			tbMaskOffsetX.SetRange(0, tbMaskWidth.Value-1);
			tbMaskOffsetY.SetRange(0, tbMaskHeight.Value-1);
			tbMaskOffsetX.Value = 0;
			tbMaskOffsetY.Value = 0;
			txtbMaskOffsetX.Text = tbMaskOffsetX.Value.ToString();
			txtbMaskOffsetY.Text = tbMaskOffsetY.Value.ToString();

			// The item order must match the indices in GetMorphologyMask; selecting index 1
			// (MM_Square) from the cleared list raises cbMorphMask_Changed without its message.
			cbMorphMask.Items.Add("MM_Custom");
			cbMorphMask.Items.Add("MM_Square");
			cbMorphMask.Items.Add("MM_Rect");
			cbMorphMask.Items.Add("MM_Cross");
			cbMorphMask.Items.Add("MM_Circle");
			cbMorphMask.Items.Add("MM_Ellipse");
			cbMorphMask.SelectedIndex = 1;
			bLoadMaskImg.Enabled = (cbMorphMask.SelectedIndex == 0);

			cvDisplay1.StatusUserText = " Input image";
			cvDisplay2.StatusUserText = " Destination image";
			cvDisplay3.StatusUserText = " Mask image";

			// Any custom mask is dropped, so MM_Custom needs a mask loaded again after each new
			// source.
			cvImgMask.Image = 0;
			cvDisplay3.Image = 0;
			// Runs erosion, just checked above, so cvDisplay2 shows a result straight away.
			bExecute_Click(this, new EventArgs());
		}
		
		/// <summary>
		/// Lowering the width lowers the offset maximum; the TrackBar clamps a larger offset, e.g.
		/// width 7 with offset 5 cut to width 5 leaves offset 4.
		/// </summary>
		private void tbMaskWidth_Changed(object sender, System.EventArgs e)
		{
			txtbMaskWidth.Text = tbMaskWidth.Value.ToString();
      		tbMaskOffsetX.Maximum = tbMaskWidth.Value - 1;
			txtbMaskOffsetX.Text = tbMaskOffsetX.Value.ToString();
		}

		private void tbMaskHeight_Changed(object sender, System.EventArgs e)
		{
			txtbMaskHeight.Text = tbMaskHeight.Value.ToString();
			tbMaskOffsetY.Maximum = tbMaskHeight.Value - 1;
			txtbMaskOffsetY.Text = tbMaskOffsetY.Value.ToString();
		}

		private void tbMaskOffsetX_Changed(object sender, System.EventArgs e)
		{
			txtbMaskOffsetX.Text = tbMaskOffsetX.Value.ToString();
		}

		private void tbMaskOffsetY_Changed(object sender, System.EventArgs e)
		{
			txtbMaskOffsetY.Text = tbMaskOffsetY.Value.ToString();
		}

		/// <summary>
		/// Index 0 is MM_Custom, which uses cvImgMask, so only then can a mask image be loaded; the
		/// hint appears on every such selection.
		/// </summary>
		private void cbMorphMask_Changed(object sender, System.EventArgs e)
		{
			bLoadMaskImg.Enabled = (cbMorphMask.SelectedIndex == 0);
			if ( cbMorphMask.SelectedIndex == 0 )
				MessageBox.Show("Please load Mask Image in order to use MM_Custom mask.", "Information", MessageBoxButtons.OK);
		}

		/// <summary>
		/// The path uses the CVB environment variable; if loading fails, SetupUI still runs and
		/// leaves the operator controls disabled.
		/// </summary>
		private void Form_Load(object sender, System.EventArgs e)
		{
			Utilities.TWCreate(out Timer);

            cvImgSrc.LoadImage(@"%CVB%\Tutorial\Foundation\Images\Morphology\Clara.bmp");
			SetupUI();
		}

		private void cbGrab_CheckedChanged(object sender, System.EventArgs e)
		{
			cvImgSrc.Grab = cbGrab.Checked;
		}

		/// <summary>
		/// Repaints the input and reruns the operator so the result follows each new image.
		/// </summary>
		private void cvImgSrc_ImageSnaped(object sender, System.EventArgs e)
		{
            cvDisplay1.Refresh();
            bExecute_Click(this, new EventArgs());
		}

		/// <summary>
		/// Rebinds the input display whenever the source control's image is replaced.
		/// </summary>
		private void cvImgSrc_ImageUpdated(object sender, System.EventArgs e)
		{
			cvDisplay1.Image = cvImgSrc.Image;
		}

		private void Form1_Closed(object sender, System.EventArgs e)
		{
			Utilities.TWDestroy(Timer);
		}

		/// <summary>
		/// The user must uncheck Grab before the form can close.
		/// </summary>
		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if ( cvImgSrc.Grab == true )
			{
				MessageBox.Show("Stop grab before closing the application!");
				e.Cancel = true;
			}			
		}

		/// <summary>
		/// Saves what cvDisplay2 shows, i.e. the last operator result.
		/// </summary>
		private void bSave_Click(object sender, System.EventArgs e)
		{
			cvDisplay2.SaveImageByDialog();
		}

		/// <summary>
		/// If no radio button is checked, nothing runs; clicking a radio button also runs its
		/// operator directly.
		/// </summary>
		private void bExecute_Click(object sender, System.EventArgs e)
		{
			if ( rbErosion.Checked == true )
			{
				rbErosion_Click(this, new EventArgs());
			}
			else if ( rbDilation.Checked == true )
			{
				rbDilation_Click(this, new EventArgs());
			}
			else if ( rbOpening.Checked == true )
			{
				rbOpening_Click(this, new EventArgs());
			}
			else if ( rbClosing.Checked == true )
			{
				rbClosing_Click(this, new EventArgs());
			}		
		}

		/// <summary>
		/// ImgDest starts as null and is filled through the ref parameter by the Foundation call.
		/// </summary>
		private void rbErosion_Click(object sender, System.EventArgs e)
		{
			SharedImg	ImgDest = default(SharedImg);

			Foundation.ErodeImage(	cvImgSrc.Image, GetMorphologyMask(cbMorphMask.SelectedIndex), 
									tbMaskWidth.Value, tbMaskHeight.Value, tbMaskOffsetX.Value, tbMaskOffsetY.Value,
									cvImgMask.Image, ref ImgDest );

			cvDisplay2.Image = ImgDest;
			// The display is given the image first and the local reference is disposed only
			// afterwards. Reversing these two steps would hand the display a disposed image.
			// Without a source image (or a custom mask image) the operator makes none.
			if (ImgDest != null)
				ImgDest.Dispose();
			cvDisplay2.Refresh();
		}

		/// <summary>
		/// Same flow as erosion, using dilation.
		/// </summary>
		private void rbDilation_Click(object sender, System.EventArgs e)
		{
			SharedImg	ImgDest = default(SharedImg);

			Foundation.DilateImage(	cvImgSrc.Image, GetMorphologyMask(cbMorphMask.SelectedIndex), 
									tbMaskWidth.Value, tbMaskHeight.Value, tbMaskOffsetX.Value, tbMaskOffsetY.Value,
									cvImgMask.Image, ref ImgDest );
			cvDisplay2.Image = ImgDest;
			if (ImgDest != null)
				ImgDest.Dispose();

			cvDisplay2.Refresh();
		}

		/// <summary>
		/// Same flow as erosion, using opening.
		/// </summary>
		private void rbOpening_Click(object sender, System.EventArgs e)
		{
			SharedImg	ImgDest = default(SharedImg);

			Foundation.OpeningImage(	cvImgSrc.Image, GetMorphologyMask(cbMorphMask.SelectedIndex), 
										tbMaskWidth.Value, tbMaskHeight.Value, tbMaskOffsetX.Value, tbMaskOffsetY.Value,
										cvImgMask.Image, ref ImgDest );

			cvDisplay2.Image = ImgDest;
			if (ImgDest != null)
				ImgDest.Dispose();
			cvDisplay2.Refresh();
		}

		/// <summary>
		/// Same flow as erosion, using closing.
		/// </summary>
		private void rbClosing_Click(object sender, System.EventArgs e)
		{
			SharedImg	ImgDest = default(SharedImg);

			Foundation.ClosingImage(	cvImgSrc.Image, GetMorphologyMask(cbMorphMask.SelectedIndex), 
										tbMaskWidth.Value, tbMaskHeight.Value, tbMaskOffsetX.Value, tbMaskOffsetY.Value,
										cvImgMask.Image, ref ImgDest );

			cvDisplay2.Image = ImgDest;
			if (ImgDest != null)
				ImgDest.Dispose();
			cvDisplay2.Refresh();
		}

		/// <summary>
		/// An index of -1 (nothing selected) or any value past 5 falls back to MM_Square.
		/// </summary>
		private Foundation.MorphologyMask GetMorphologyMask(int index)
		{
			switch ( index )
			{
				case 0:
					return Foundation.MorphologyMask.MM_Custom;
				case 1:
					return Foundation.MorphologyMask.MM_Square;
				case 2:
					return Foundation.MorphologyMask.MM_Rect;
				case 3:
					return Foundation.MorphologyMask.MM_Cross;
				case 4:
					return Foundation.MorphologyMask.MM_Circle;
				case 5:
					return Foundation.MorphologyMask.MM_Ellipse;
			}

			return Foundation.MorphologyMask.MM_Square;
		}

		/// <summary>
		/// Opens a user dialog in the tutorial folder with a wildcard filter, then checks the
		/// result.
		/// </summary>
		private void bLoadMaskImg_Click(object sender, System.EventArgs e)
		{
            cvImgMask.LoadImageByUserDialog(@"%CVB%\Tutorial\Foundation\Images\Morphology\", "Load Mask", "*");
 
			// A custom mask must have a bit depth of 8 in plane 0. If it is rejected, there is no
			// mask: none is shown in cvDisplay3 nor used.
			if ( Cvb.Image.ImageDatatype(cvImgMask.Image, 0) != 8 )
			{
				MessageBox.Show("The Mask Image is an image with bitdepth of 8.", "Error", MessageBoxButtons.OK);
				cvImgMask.Image = 0;
				cvDisplay3.Image = 0;
				return;
			}
			// A mask of 300 x 200 is rejected because its width exceeds 256.
			if ( ( cvImgMask.ImageWidth > 256 ) || ( cvImgMask.ImageHeight > 256 ) )
			{
				MessageBox.Show("The Mask Image is an image of max. 256 x 256 pixel of size.", "Error", MessageBoxButtons.OK);
				cvImgMask.Image = 0;
				cvDisplay3.Image = 0;
				return;
			}

			cvDisplay3.Image = cvImgMask.Image;
		}

		/// <summary>
		/// Stops grabbing, takes one image, repaints it and reruns the checked operator on it.
		/// </summary>
		private void bSnap_Click(object sender, EventArgs e)
		{
			cvImgSrc.Grab = false;
			cbGrab.Checked = false;
			cvImgSrc.Snap();
			cvDisplay1.Refresh();
            bExecute_Click(this, new EventArgs());
		}
	}
}
