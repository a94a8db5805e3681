/*
 * Decides per frame whether to record it, based on gray-value statistics inside a rectangular
 * area, and provides a dialog to set the rule. The plugin sums a 256-bin histogram over every
 * image plane and averages it into one histogram. From that it takes the mean and standard
 * deviation, and compares one of them to a threshold. A stopwatch per caller keeps frames accepted
 * for a set number of milliseconds after the last hit. The dialog edits its own copy of the
 * settings and previews them live on a 50 ms timer by calling back into the plugin's Execute. The
 * plugin takes the edited copy back only when the dialog closes with OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using AxCVDISPLAYLib;
using Cvb;
using static Cvb.Image;
using static Cvb.Driver;
using static Cvb.Utilities;
using MovieInteractive2PlugIn;
using MovieInteractive2;

namespace MIAPhistoTrigger
{
	/// <summary>
	/// Dialog meant to be set up through TheInput, then TheData, then TheParent; without a parent
	/// the timer preview only updates the pixel readout.
	/// </summary>
	public class fMIAPhistoTrigger : System.Windows.Forms.Form
	{
		/// <summary>
		/// The designer hint text, kept so it can be put back on mouse enter, because both buttons
		/// use lblHint as their ToolTipLabel.
		/// </summary>
		private string m_sHint;
		MIAPhistoTrigger m_Parent;
		IMG m_img;
		/// <summary>
		/// A struct copy, so edits here reach the plugin only when the caller reads TheData after
		/// OK.
		/// </summary>
		TData m_Data;
		/// <summary>
		/// Last image position under the pointer, starting at 0,0; Execute reuses it on every tick
		/// so the readout follows the live image.
		/// </summary>
		int m_MouseX, m_MouseY;
        private usButton usCancel;
        private usButton usOkay;
        private Label lblHint;
        private IContainer components;
		private AxCVDISPLAYLib.AxCVdisplay cvDisp;
        private RadioButton rbMeanMode;
        private RadioButton rbStdDevMode;
        private Label lblMeanThreshold;
        private Label lblStdDevThreshold;
        private NumericUpDown nudMeanThreshold;
        private NumericUpDown nudStdDevThreshold;
        private Label lblCurrent;
        private Timer timer;
        private RadioButton rbBelow;
        private RadioButton rbExceed;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private NumericUpDown nudProceed;
        private Label label1;
        private Label lblStatus;
		public fMIAPhistoTrigger()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Area mode lets the user drag a rectangle, which raises RectDraged; the built-in
			// status fields are off because lblStatus shows position and value instead.
			cvDisp.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.LB_AREAMODE;
			cvDisp.StatusCurrentPos = false;
			cvDisp.StatusGrayValue = false;
			cvDisp.StatusScale = false;
			cvDisp.StatusImageSize = false;
			cvDisp.StatusEmpty = false;
			cvDisp.StatusUserText = "";
			cvDisp.DirectDrawEnabled = true;

			m_sHint = lblHint.Text;
		}

		public IMG TheInput
		{
			set
			{
				// The display control takes the image handle as a long.
				cvDisp.Image = (long)(OBJ)value;
				m_img = value;

				// Only images from a grabbing source start the preview timer; for a still image
				// the statistics line is never filled in.
				if( IGrab2.CanGrab2( value ) || IGrabber.CanGrabber( value ) || IPingPong.CanPingPong( value ) )
					timer.Enabled = true;
			}
		}

		public TData TheData
		{
			get
			{
				double dLeft = 0, dTop = 0, dRight = 0, dBottom = 0, d3 = 0, d4 = 0;
				
				cvDisp.GetSelectedArea( ref dLeft, ref dTop, ref dRight, ref dBottom, ref d3, ref d4 );
				// The six values are three corner points in the order SetSelectedArea takes them:
				// origin, end of the y edge, end of the x edge. The +1 counts both edge pixels, so
				// edges at 10 and 19 give a size of 10.
				m_Data.Rect = new System.Drawing.Rectangle( (int) dLeft, (int) dTop, (int) (d3 - dLeft) + 1, (int) (dBottom - dTop) + 1 );

				return m_Data;
			}
			set
			{
				m_Data = value;
				// Passes the rectangle as three points: top left as origin, bottom left as the end
				// of the y edge, top right as the end of the x edge (its last pixels, included).
				cvDisp.SetSelectedArea( m_Data.Rect.Left, m_Data.Rect.Top, m_Data.Rect.Left, m_Data.Rect.Bottom - 1, m_Data.Rect.Right - 1, m_Data.Rect.Top );
				// Setting the numeric controls here raises their ValueChanged handlers when a
				// value changes, which write back into m_Data; a value outside a control's
				// Minimum..Maximum makes the Value setter throw.
				UpdateUI();
			}
		}

		public MIAPhistoTrigger TheParent
		{
			set
			{
				m_Parent = value;
			}
		}

		private void usOkay_Clicked(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void usCancel_Clicked(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void fMIAPhistoTrigger_MouseEnter(object sender, System.EventArgs e)
		{
			lblHint.Text = m_sHint;
		}

		/// <summary>
		/// Keeps m_Data.Rect in step while dragging, so the next timer tick already measures the
		/// new area; same arithmetic as the TheData getter.
		/// </summary>
		private void cvDisp_RectDraged(object sender, System.EventArgs e)
		{
			double dLeft = 0, dTop = 0, dRight = 0, dBottom = 0, d3 = 0, d4 = 0;
				
			cvDisp.GetSelectedArea( ref dLeft, ref dTop, ref dRight, ref dBottom, ref d3, ref d4 );
			m_Data.Rect = new System.Drawing.Rectangle( (int) dLeft, (int) dTop, (int) (d3 - dLeft) + 1, (int) (dBottom - dTop) + 1 );
		}

        /// <summary>
        /// Copies m_Data into the controls, then shows only the threshold editor for the active
        /// mode.
        /// </summary>
        private void UpdateUI()
        {
            // threhsold values
            nudMeanThreshold.Value = (decimal) m_Data.uiThreshold;
            // The control holds whole numbers only, so 12.7 shows as 12, and its ValueChanged
            // handler then stores 12.0 back into fThreshold.
            nudStdDevThreshold.Value = (decimal) (int) m_Data.fThreshold;
            nudProceed.Value = m_Data.uiProceed;

            // radion buttons for mode
            if( m_Data.Mode == HistoTriggerMode.HTM_MEAN )
            {
                rbMeanMode.Checked = true;
                lblMeanThreshold.Visible = nudMeanThreshold.Visible = true;
                lblStdDevThreshold.Visible = nudStdDevThreshold.Visible = false;
            }
            else
            {
                rbStdDevMode.Checked = true;
                lblMeanThreshold.Visible = nudMeanThreshold.Visible = false;
                lblStdDevThreshold.Visible = nudStdDevThreshold.Visible = true;
            }

            // radio buttons for triggering
            if( m_Data.bUpper )
                rbExceed.Checked = true;
            else
                rbBelow.Checked = true;
        }

        /// <summary>
        /// Mode changes call UpdateUI to swap which threshold editor is visible; the direction
        /// handlers below need no redraw.
        /// </summary>
        private void rbMeanMode_Click(object sender, EventArgs e)
        {
            m_Data.Mode = HistoTriggerMode.HTM_MEAN;
            UpdateUI();
        }

        private void rbStdDevMode_Click(object sender, EventArgs e)
        {
            m_Data.Mode = HistoTriggerMode.HTM_STDDEV;
            UpdateUI();
        }

        private void nudMeanThreshold_ValueChanged(object sender, EventArgs e)
        {
            // The control range is 0 to 255, so the cast to uint cannot wrap.
            m_Data.uiThreshold = (uint) nudMeanThreshold.Value;
        }

        private void nudStdDevThreshold_ValueChanged(object sender, EventArgs e)
        {
            m_Data.fThreshold = (float) nudStdDevThreshold.Value;
        }

        private void rbExceed_Click(object sender, EventArgs e)
        {
            m_Data.bUpper = true;
        }

        private void rbBelow_Click(object sender, EventArgs e)
        {
            m_Data.bUpper = false;
        }

        private void nudProceed_ValueChanged(object sender, EventArgs e)
        {
            m_Data.uiProceed = (uint) nudProceed.Value;
        }

        /// <summary>
        /// Repaints the display to show the newest grabbed frame before evaluating it.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            cvDisp.Refresh();
            Execute();
        }

        private void cvDisp_MouseMoveEvent(object sender, _DCVdisplayEvents_MouseMoveEvent e)
        {
            int i32PixVal = 0;

            // Converts window coordinates to image coordinates; outside the image the label keeps
            // its old text.
            cvDisp.ClientToImage( e.x, e.y, ref m_MouseX, ref m_MouseY );
            if( m_MouseX < 0 || m_MouseY < 0 || m_MouseX >= ImageWidth( m_img ) || m_MouseY >= ImageHeight( m_img ) )
                return;
            for( int c=0; c<ImageDimension(m_img); c++ )
                i32PixVal += PixVal( m_img, c, m_MouseX, m_MouseY );
            // Integer average over planes, e.g. 200, 100 and 30 give 330 / 3 = 110.
            i32PixVal = i32PixVal / ImageDimension( m_img );

            lblStatus.Text = "(" + m_MouseX.ToString() + "," + m_MouseY.ToString() + ") V=(" + i32PixVal.ToString() + ")";
        }

        /// <summary>
        /// Runs the plugin's rule on the current frame with the unsaved dialog settings and shows
        /// the result, green if the frame would be recorded, red if not.
        /// </summary>
        private void Execute()
        {
            uint uiMean=0, uiStdDev=0;
            bool bResult = false;

            if( m_Parent != null )
            {
                // C_CONFIGDLG selects the plugin's second stopwatch, so previewing does not reset
                // the hold time of live processing.
                bResult = m_Parent.Execute( ExecutionCaller.C_CONFIGDLG, m_img, m_Data, out uiMean, out uiStdDev );

                string sText = "Current mean value is " + uiMean.ToString() + ", curent standard deviation is " + uiStdDev.ToString() + ". ";
                if( bResult )
                {
                    sText += "Image accepted. ";
                    lblCurrent.ForeColor = Color.LightGreen;
                }
                else
                {
                    sText += "Image skiped. ";
                    lblCurrent.ForeColor = Color.Red;
                }

                lblCurrent.Text = sText;
            }

            int i32PixVal = 0;

            for( int c=0; c<ImageDimension(m_img); c++ )
                i32PixVal += PixVal( m_img, c, m_MouseX, m_MouseY );
            i32PixVal = i32PixVal / ImageDimension( m_img );

            lblStatus.Text = "(" + m_MouseX.ToString() + "," + m_MouseY.ToString() + ") V=(" + i32PixVal.ToString() + ")";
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fMIAPhistoTrigger));
            this.lblHint = new System.Windows.Forms.Label();
            this.cvDisp = new AxCVDISPLAYLib.AxCVdisplay();
            this.rbMeanMode = new System.Windows.Forms.RadioButton();
            this.rbStdDevMode = new System.Windows.Forms.RadioButton();
            this.lblMeanThreshold = new System.Windows.Forms.Label();
            this.lblStdDevThreshold = new System.Windows.Forms.Label();
            this.nudMeanThreshold = new System.Windows.Forms.NumericUpDown();
            this.nudStdDevThreshold = new System.Windows.Forms.NumericUpDown();
            this.lblCurrent = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.rbBelow = new System.Windows.Forms.RadioButton();
            this.rbExceed = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.nudProceed = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.usOkay = new MovieInteractive2.usButton();
            this.usCancel = new MovieInteractive2.usButton();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMeanThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStdDevThreshold)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudProceed)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHint
            // 
            this.lblHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHint.ForeColor = System.Drawing.Color.White;
            this.lblHint.Location = new System.Drawing.Point(6, 632);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(403, 19);
            this.lblHint.TabIndex = 26;
            this.lblHint.Text = "Select an AOI to define an measurement area";
            // 
            // cvDisp
            // 
            this.cvDisp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cvDisp.Location = new System.Drawing.Point(9, 12);
            this.cvDisp.Name = "cvDisp";
            this.cvDisp.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvDisp.OcxState")));
            this.cvDisp.Size = new System.Drawing.Size(399, 318);
            this.cvDisp.TabIndex = 32;
            this.cvDisp.RectDraged += new System.EventHandler(this.cvDisp_RectDraged);
            this.cvDisp.MouseMoveEvent += new AxCVDISPLAYLib._DCVdisplayEvents_MouseMoveEventHandler(this.cvDisp_MouseMoveEvent);
            // 
            // rbMeanMode
            // 
            this.rbMeanMode.AutoSize = true;
            this.rbMeanMode.ForeColor = System.Drawing.Color.White;
            this.rbMeanMode.Location = new System.Drawing.Point(10, 17);
            this.rbMeanMode.Name = "rbMeanMode";
            this.rbMeanMode.Size = new System.Drawing.Size(122, 17);
            this.rbMeanMode.TabIndex = 33;
            this.rbMeanMode.TabStop = true;
            this.rbMeanMode.Text = "Use mean grayvalue";
            this.rbMeanMode.UseVisualStyleBackColor = true;
            this.rbMeanMode.Click += new System.EventHandler(this.rbMeanMode_Click);
            // 
            // rbStdDevMode
            // 
            this.rbStdDevMode.AutoSize = true;
            this.rbStdDevMode.ForeColor = System.Drawing.Color.White;
            this.rbStdDevMode.Location = new System.Drawing.Point(10, 40);
            this.rbStdDevMode.Name = "rbStdDevMode";
            this.rbStdDevMode.Size = new System.Drawing.Size(134, 17);
            this.rbStdDevMode.TabIndex = 34;
            this.rbStdDevMode.TabStop = true;
            this.rbStdDevMode.Text = "Use standard deviation";
            this.rbStdDevMode.UseVisualStyleBackColor = true;
            this.rbStdDevMode.Click += new System.EventHandler(this.rbStdDevMode_Click);
            // 
            // lblMeanThreshold
            // 
            this.lblMeanThreshold.AutoSize = true;
            this.lblMeanThreshold.ForeColor = System.Drawing.Color.White;
            this.lblMeanThreshold.Location = new System.Drawing.Point(148, 19);
            this.lblMeanThreshold.Name = "lblMeanThreshold";
            this.lblMeanThreshold.Size = new System.Drawing.Size(57, 13);
            this.lblMeanThreshold.TabIndex = 35;
            this.lblMeanThreshold.Text = "Threshold:";
            // 
            // lblStdDevThreshold
            // 
            this.lblStdDevThreshold.AutoSize = true;
            this.lblStdDevThreshold.ForeColor = System.Drawing.Color.White;
            this.lblStdDevThreshold.Location = new System.Drawing.Point(148, 42);
            this.lblStdDevThreshold.Name = "lblStdDevThreshold";
            this.lblStdDevThreshold.Size = new System.Drawing.Size(57, 13);
            this.lblStdDevThreshold.TabIndex = 36;
            this.lblStdDevThreshold.Text = "Threshold:";
            // 
            // nudMeanThreshold
            // 
            this.nudMeanThreshold.Location = new System.Drawing.Point(211, 17);
            this.nudMeanThreshold.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudMeanThreshold.Name = "nudMeanThreshold";
            this.nudMeanThreshold.Size = new System.Drawing.Size(53, 20);
            this.nudMeanThreshold.TabIndex = 37;
            this.nudMeanThreshold.ValueChanged += new System.EventHandler(this.nudMeanThreshold_ValueChanged);
            // 
            // nudStdDevThreshold
            // 
            this.nudStdDevThreshold.Location = new System.Drawing.Point(211, 40);
            this.nudStdDevThreshold.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudStdDevThreshold.Name = "nudStdDevThreshold";
            this.nudStdDevThreshold.Size = new System.Drawing.Size(53, 20);
            this.nudStdDevThreshold.TabIndex = 38;
            this.nudStdDevThreshold.ValueChanged += new System.EventHandler(this.nudStdDevThreshold_ValueChanged);
            // 
            // lblCurrent
            // 
            this.lblCurrent.AutoSize = true;
            this.lblCurrent.ForeColor = System.Drawing.Color.White;
            this.lblCurrent.Location = new System.Drawing.Point(6, 354);
            this.lblCurrent.Name = "lblCurrent";
            this.lblCurrent.Size = new System.Drawing.Size(290, 13);
            this.lblCurrent.TabIndex = 39;
            this.lblCurrent.Text = "Current mean value is 128, current standard deviation is 128";
            // 
            // timer
            // 
            this.timer.Interval = 50;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // rbBelow
            // 
            this.rbBelow.AutoSize = true;
            this.rbBelow.ForeColor = System.Drawing.Color.White;
            this.rbBelow.Location = new System.Drawing.Point(10, 42);
            this.rbBelow.Name = "rbBelow";
            this.rbBelow.Size = new System.Drawing.Size(242, 17);
            this.rbBelow.TabIndex = 36;
            this.rbBelow.TabStop = true;
            this.rbBelow.Text = "Record frame if the value falls below threshold";
            this.rbBelow.UseVisualStyleBackColor = true;
            this.rbBelow.Click += new System.EventHandler(this.rbBelow_Click);
            // 
            // rbExceed
            // 
            this.rbExceed.AutoSize = true;
            this.rbExceed.ForeColor = System.Drawing.Color.White;
            this.rbExceed.Location = new System.Drawing.Point(10, 19);
            this.rbExceed.Name = "rbExceed";
            this.rbExceed.Size = new System.Drawing.Size(251, 17);
            this.rbExceed.TabIndex = 35;
            this.rbExceed.TabStop = true;
            this.rbExceed.Text = "Record frame if the value exceeds the threshold";
            this.rbExceed.UseVisualStyleBackColor = true;
            this.rbExceed.Click += new System.EventHandler(this.rbExceed_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nudStdDevThreshold);
            this.groupBox1.Controls.Add(this.nudMeanThreshold);
            this.groupBox1.Controls.Add(this.lblStdDevThreshold);
            this.groupBox1.Controls.Add(this.lblMeanThreshold);
            this.groupBox1.Controls.Add(this.rbStdDevMode);
            this.groupBox1.Controls.Add(this.rbMeanMode);
            this.groupBox1.ForeColor = System.Drawing.Color.White;
            this.groupBox1.Location = new System.Drawing.Point(9, 380);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(400, 70);
            this.groupBox1.TabIndex = 41;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Trigger settings";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.nudProceed);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.rbBelow);
            this.groupBox2.Controls.Add(this.rbExceed);
            this.groupBox2.ForeColor = System.Drawing.Color.White;
            this.groupBox2.Location = new System.Drawing.Point(9, 456);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(400, 101);
            this.groupBox2.TabIndex = 42;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Trigger activity";
            // 
            // nudProceed
            // 
            this.nudProceed.Location = new System.Drawing.Point(320, 69);
            this.nudProceed.Maximum = new decimal(new int[] {
            60000,
            0,
            0,
            0});
            this.nudProceed.Name = "nudProceed";
            this.nudProceed.Size = new System.Drawing.Size(53, 20);
            this.nudProceed.TabIndex = 41;
            this.nudProceed.ValueChanged += new System.EventHandler(this.nudProceed_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(11, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(303, 13);
            this.label1.TabIndex = 40;
            this.label1.Text = "After a trigger occured record frames for the following time [ms]:";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.ForeColor = System.Drawing.Color.White;
            this.lblStatus.Location = new System.Drawing.Point(6, 333);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 13);
            this.lblStatus.TabIndex = 43;
            // 
            // usOkay
            // 
            this.usOkay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.usOkay.Checked = false;
            this.usOkay.CheckedBackColor = System.Drawing.Color.Black;
            this.usOkay.Font = new System.Drawing.Font("Arial", 12F);
            this.usOkay.HoverBackColor = System.Drawing.Color.Red;
            this.usOkay.KeepUnChecked = true;
            this.usOkay.Location = new System.Drawing.Point(9, 569);
            this.usOkay.Name = "usOkay";
            this.usOkay.Size = new System.Drawing.Size(400, 27);
            this.usOkay.TabIndex = 25;
            this.usOkay.Text = "Apply";
            this.usOkay.ToolTip = "Applies the current settings";
            this.usOkay.ToolTipLabel = this.lblHint;
            this.usOkay.Clicked += new MovieInteractive2.MyEventClicked(this.usOkay_Clicked);
            // 
            // usCancel
            // 
            this.usCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.usCancel.Checked = false;
            this.usCancel.CheckedBackColor = System.Drawing.Color.Black;
            this.usCancel.Font = new System.Drawing.Font("Arial", 12F);
            this.usCancel.HoverBackColor = System.Drawing.Color.Red;
            this.usCancel.KeepUnChecked = true;
            this.usCancel.Location = new System.Drawing.Point(9, 602);
            this.usCancel.Name = "usCancel";
            this.usCancel.Size = new System.Drawing.Size(400, 27);
            this.usCancel.TabIndex = 24;
            this.usCancel.Text = "Cancel";
            this.usCancel.ToolTip = "Discards all changes";
            this.usCancel.ToolTipLabel = this.lblHint;
            this.usCancel.Clicked += new MovieInteractive2.MyEventClicked(this.usCancel_Clicked);
            // 
            // fMIAPhistoTrigger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(418, 653);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblCurrent);
            this.Controls.Add(this.cvDisp);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.usOkay);
            this.Controls.Add(this.usCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fMIAPhistoTrigger";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Software trigger via histogram";
            this.MouseEnter += new System.EventHandler(this.fMIAPhistoTrigger_MouseEnter);
            ((System.ComponentModel.ISupportInitialize)(this.cvDisp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMeanThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStdDevThreshold)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudProceed)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}

    /// <summary>
    /// Trigger settings passed by value between plugin and dialog: uiThreshold is used in mean
    /// mode, fThreshold in standard deviation mode, bUpper chooses above or below, and Rect is the
    /// measured area.
    /// </summary>
    public struct TData
    {
        public HistoTriggerMode Mode;
        public Rectangle Rect;
        public bool bUpper;
        public UInt32 uiThreshold;
        public float fThreshold;

        /// <summary>time in milliseconds</summary> 
        public UInt32 uiProceed;

        public TData( HistoTriggerMode AMode, bool AbUpper, UInt32 AuiThreshold, float AfThreshold, UInt32 AProceed )
        {
            Mode = AMode;
            bUpper = AbUpper;
            uiThreshold = AuiThreshold;
            fThreshold = AfThreshold;
            uiProceed = AProceed;
            // Rect starts empty; Initialize sets it to the full image.
            Rect = new System.Drawing.Rectangle( 0, 0, 0, 0 );
        }
    }

    public class MIAPhistoTrigger : IMovieInteractive2PlugIn, System.IDisposable
    {
		private bool m_bDisposed;
        private IPlugInHost m_Host;
        /// <summary>
        /// One stopwatch per caller, indexed by (int)ExecutionCaller, so each caller value used
        /// must be 0 or 1.
        /// </summary>
        private TIMEWATCH[] m_tw = new TIMEWATCH[ 2 ];

        /// <summary>
        /// Defaults: mean mode, record above 128, standard deviation threshold 12, no hold time.
        /// </summary>
        private TData m_Data = new TData( HistoTriggerMode.HTM_MEAN, true, 128, 12, 0 );

        public MIAPhistoTrigger()
        {
            for( short i=0; i<2; i++ )
            {
                TWCreate( out m_tw[i] );
                TWSetUnit( m_tw[i], TTWUNIT.TW_UNIT_MS );
                // Started here so that a read before the first hit returns a defined time.
                TWStartStopWatch( m_tw[i], 0 );
            }
        }


        ~MIAPhistoTrigger()
        {
			Dispose( false );
        }

        // IDisposable implementation
        public void Dispose()
		{
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Only sets the flag; repeated calls return early.
        /// </summary>
        protected virtual void Dispose( bool disposing )
		{
            if( Disposed )
                return;

            Disposed = true;
        }

        public bool Disposed
        {
            get { return m_bDisposed; }
            private set { m_bDisposed = value; }
        }

        // IMovieInteractive2PlugIn implementation
        public IPlugInHost Host
		{
			set { m_Host = value; }
			get { return m_Host; }
		}
        
        public string Name
		{
			get { return "Software trigger using histogram data"; }
		}
        
        public string Tooltip
		{
			get { return "Triggers the recording of a frame based on the histogram"; }
        }

		public string Author
		{
			get { return "Jordan Smith"; }
		}

        /// <summary>
        /// Passes the image through unchanged. It rejects any image whose planes are not all 8-bit,
        /// because the histogram has 256 bins. It resets the area to the whole image.
        /// </summary>
        public bool Initialize( IMG imgIn, out IMG imgOut )
        {
            imgOut = imgIn;

            // - all images have to have 8 bit gray values
            for( int c=0, chn=ImageDimension( imgIn ); c<chn; c++ )
                if( ImageDatatype( imgIn, c ) !=  8 )
                    return false;
            int iWidth  = ImageWidth( imgIn );
            int iHeight = ImageHeight( imgIn );

            m_Data.Rect = new Rectangle( 0, 0, iWidth, iHeight );

            return true;
        }
        
        public void Initialize()
        {
        }
        
        /// <summary>
        /// Settings are replaced only on OK; the result is true either way.
        /// </summary>
        public bool ShowConfigurationDialog( IMG AImage )
        {
            fMIAPhistoTrigger dlg = new fMIAPhistoTrigger();

            dlg.TheInput = AImage;
            dlg.TheData = m_Data;
            dlg.TheParent = this;

            if( dlg.ShowDialog() == DialogResult.OK )
                m_Data = dlg.TheData;
            dlg.Dispose();

            return true;
        }

        /// <summary>
        /// Live path: the image passes through, the return value decides recording, and the
        /// statistics are dropped.
        /// </summary>
        public bool Execute( IMG ASourceImage, IMG AImageIn, out IMG AImageOut )
        {
            AImageOut = AImageIn;

            uint m,s;
            return Execute( ExecutionCaller.C_THIS, AImageIn, m_Data, out m, out s );
        }

        #region Execution Code

        /// <summary>
        /// Builds the averaged histogram over the area, gets mean and standard deviation, applies
        /// the rule, then lets the caller's stopwatch extend a hit for uiProceed ms.
        /// </summary>
        public bool Execute( ExecutionCaller nCaller, IMG img, TData TheData, out uint Mean, out uint StdDev )
        {
            // Row 0 receives one plane's histogram and row 1 accumulates the sum over planes.
            int[][] iiHisto = new int[2][];
            iiHisto[0] = new int[256];
            iiHisto[1] = new int[256];

            // AOI rect
            TArea area = new TArea();

            // return area
            SetArea( TheData.Rect.Left, TheData.Rect.Top, TheData.Rect.Right - 1, TheData.Rect.Top, TheData.Rect.Left, TheData.Rect.Bottom - 1, ref area );

            // SetArea takes origin, end of the x edge, end of the y edge, which is a different
            // point order from the display's SetSelectedArea.
            int iDim = ImageDimension( img );

            // get the accumulated histogram for all channels
            for( int c=0; c<iDim; c++ )
            {
                // The 1000 is passed on as given.
                ImageHistogram( img, c, 1000, area, iiHisto[0] );
                for( int i=0; i<=255; i++ )
                    iiHisto[1][i] += iiHisto[0][i];
            }
            
            // get average
            for( int i=0; i<=255; i++ )
                iiHisto[1][i] = (int) Math.Round( (double) iiHisto[1][i] / (double) iDim );
            

            // calculate mean and standard deviation
            MeanStdDev( iiHisto[1], out Mean, out StdDev );

            // do triggering
            bool bResult = false;
            // Mean mode counts equality as below (128 against threshold 128 records only when
            // bUpper is false); deviation mode counts equality as above.
            if( TheData.Mode == HistoTriggerMode.HTM_MEAN )
            {
                if( TheData.bUpper && Mean > TheData.uiThreshold )
                    bResult = true;
                else if( ! TheData.bUpper && Mean <= TheData.uiThreshold )
                    bResult = true;
            }
            else
            {
                // StdDev is already rounded, so a true 12.4 becomes 12 and meets a threshold of
                // 12.
                if( TheData.bUpper && StdDev >= TheData.fThreshold )
                    bResult = true;
                else if( ! TheData.bUpper && StdDev < TheData.fThreshold )
                    bResult = true;
            }

            // controll image recording
            if( bResult )
                TWStartStopWatch( m_tw[(int)nCaller], 0 );
            else
            {
                // A miss still records while less than uiProceed ms have passed since the last
                // hit, e.g. a hold of 500 with the last hit 320 ms ago returns true.
                double dTime = 0;

                TWReadStopWatch( m_tw[(int)nCaller], 0, out dTime );

                if( dTime < TheData.uiProceed )
                {
                    bResult = true;
                    Console.WriteLine( "Overruled: " + dTime.ToString() );
                }
            }

            return bResult;
        }

        /// <summary>
        /// Mean is the count-weighted average of bin indexes, rounded. The variance is then taken
        /// around that rounded mean and divided by the pixel count. For two pixels at 100 and two
        /// at 110: mean 420/4 = 105, variance 100/4 = 25, deviation 5.
        /// </summary>
        private void MeanStdDev( int[] Histogram, out uint Mean, out uint StdDev )
        {
            Mean = StdDev = 0;

            uint iTotal = 0;
            int i;

            // sum for total and weighted sum
            for( i=0; i<256; i++ )
            {
                iTotal += (uint) Histogram[i];
                // Mean first serves as the weighted-sum accumulator before it is turned into the
                // average.
                Mean += (uint) Histogram[i] * (uint) i;
            }

            // get arithmetic average
            Mean = (uint) Math.Round( (double) Mean / iTotal );

            // calc variance
            double dVariance = 0;
            // int minus uint is evaluated as long, so bins below the mean give positive squares
            // rather than wrapping.
            for( i=0; i<256; i++ )
                dVariance += (double) ((i-Mean)*(i-Mean)) * Histogram[i];

            // calc standard deviation
            StdDev = (uint) Math.Round( Math.Sqrt( dVariance / iTotal ) );
        }

        #endregion
	}
}
