/*
 * Dialog that previews the Bayer conversion while the user picks pixel mode, RGB mode and gamma,
 * or drags a rectangle to compute a white balance. The owner sets the mode and white-balance
 * properties first, then TheInput, which builds the output image from the current RGB mode and
 * shows a first preview. Each radio button stores its mode and converts again; RGB-mode buttons
 * first rebuild the output image, because its size depends on that mode. After OK the owner reads
 * the properties back. On closing, both images the form created are released.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MovieInteractive2;

namespace MIAPBayerConversion
{
	/// <summary>
	/// Summary description for fMIAPBayerConversion.
	/// </summary>
	public class fMIAPBayerConversion : System.Windows.Forms.Form
	{
		private MovieInteractive2.usButton usCancel;
		private MovieInteractive2.usButton usOkay;

        /// <summary>
        /// Replaced when the owner sets PixelMode.
        /// </summary>
        private Cvb.BayerToRGB.PM m_pm = Cvb.BayerToRGB.PM.BLUE_GREEN;
        private Cvb.BayerToRGB.WB m_wb;
        private Cvb.BayerToRGB.RGB m_rgb;
        private Cvb.BayerToRGB.GAMMA m_gamma;

        /// <summary>
        /// Property setters use these arrays to check the button that matches an enum value, so the
        /// order of each array must follow its enum.
        /// </summary>
        private System.Windows.Forms.RadioButton[] rbPixelMode;
        private System.Windows.Forms.RadioButton[] rbRGBMode;
        private System.Windows.Forms.RadioButton[] rbGammaMode;

        private System.Windows.Forms.Label lblHint;
        private System.Windows.Forms.Label lblPixelMode;
        private System.Windows.Forms.RadioButton rbGreenBlue;
        private System.Windows.Forms.RadioButton rbBlueGreen;
        private System.Windows.Forms.RadioButton rbRedGreen;
        private System.Windows.Forms.RadioButton rbGreenRed;

        private AxCVDISPLAYLib.AxCVdisplay cvDisp;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
        /// <summary>
        /// The first hint text, restored when the mouse enters the form.
        /// </summary>
        private string sWBHint;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbInterpolated;
        private System.Windows.Forms.RadioButton rbNeighbour;
        private System.Windows.Forms.RadioButton rbHalf;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbG1;
        private System.Windows.Forms.RadioButton rbG06;
        private System.Windows.Forms.RadioButton rbG045;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;

        private Cvb.Image.IMG m_ImgInput;
        private Cvb.Image.IMG m_ImgOutput;

		public fMIAPBayerConversion()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            rbPixelMode = new RadioButton[] { rbGreenBlue, rbBlueGreen, rbRedGreen, rbGreenRed };
            rbRGBMode = new RadioButton[] { rbInterpolated, rbNeighbour, rbHalf };
            rbGammaMode = new RadioButton[] { rbG1, rbG06, rbG045 };

			cvDisp.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.SelectionMode;
			cvDisp.StatusCurrentPos = false;
			cvDisp.StatusGrayValue = false;
			cvDisp.StatusScale = false;
			cvDisp.StatusImageSize = false;
			cvDisp.StatusEmpty = false;
			cvDisp.StatusUserText = "";
			cvDisp.DirectDrawEnabled = true;

			sWBHint = lblHint.Text;
		}

		private void fMIAPBayerConversion_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			
			// Runs on both OK and Cancel; both images were made in TheInput or NewOutputImage.
			Cvb.Image.ReleaseObj(m_ImgInput);
			Cvb.Image.ReleaseObj(m_ImgOutput);
		}

		private void PreviewResult()
		{
			// Needs m_ImgInput and m_ImgOutput, so nothing may call it before TheInput is set.
			Cvb.BayerToRGB.Convert(m_ImgInput, ref m_ImgOutput, m_pm, m_rgb, m_gamma, ref m_wb);
			cvDisp.Refresh();
		}

		/// <summary>
		/// The output size depends on the RGB mode, so a mode change needs a new output image.
		/// </summary>
		private void NewOutputImage()
		{
			// The old image is released before a new one goes into the same field.
			Cvb.Image.ReleaseObj(m_ImgOutput);
			Cvb.BayerToRGB.CreateOutputImage(m_ImgInput, ref m_ImgOutput, m_rgb);
			// The display must point at the new image, or it keeps showing the released one.
			cvDisp.Image = (long)(Cvb.Image.OBJ)m_ImgOutput;
		}

		public Cvb.BayerToRGB.PM PixelMode
		{
			get { return m_pm;  }
			// The enum value is used directly as the index, so its first member picks rbGreenBlue.
			set { m_pm = value; rbPixelMode[(int)m_pm].Checked = true; }
		}

		public Cvb.BayerToRGB.WB WhiteBalance
		{
			get { return m_wb;  }
            set { m_wb = value; }
		}

		public Cvb.BayerToRGB.RGB RGBMode
		{
			get { return m_rgb;  }
            // Minus one maps enum value 1 to rbInterpolated, 2 to rbNeighbour, 3 to rbHalf.
            set { m_rgb = value; rbRGBMode[(int)m_rgb - 1].Checked = true; }
        }

		public Cvb.BayerToRGB.GAMMA GammaMode
		{
			get { return m_gamma;  }
            // Same minus-one mapping: value 1 checks rbG1.
            set { m_gamma = value; rbGammaMode[(int)m_gamma - 1].Checked = true; }
        }

		public Cvb.Image.IMG TheInput
		{
			set 
			{
                // Preview and white balance both work on m_ImgInput, the image
                // CreateDuplicateImage returns.
                Cvb.Image.CreateDuplicateImage(value, out m_ImgInput);

                // Uses m_rgb as it stands, so RGBMode must be set before TheInput.
                Cvb.BayerToRGB.CreateOutputImage(m_ImgInput, ref m_ImgOutput, m_rgb);
				cvDisp.Image = (long)(Cvb.Image.OBJ)m_ImgOutput;

			    PreviewResult();
			}
		}

		private void usOkay_Clicked(object sender, System.EventArgs e)
		{
			// ShowConfigurationDialog reads this result to decide whether to take the settings.
			this.DialogResult = DialogResult.OK;			
			this.Close();
		}

		private void usCancel_Clicked(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;			
			this.Close();
		}


		private void fMIAPBayerConversion_MouseEnter(object sender, System.EventArgs e)
		{
			lblHint.Text = sWBHint;			
		}

		private void rbGreenBlue_Click(object sender, System.EventArgs e)
		{
            m_pm = Cvb.BayerToRGB.PM.GREEN_BLUE;
            PreviewResult();		
		}

		private void rbBlueGreen_Click(object sender, System.EventArgs e)
		{
			m_pm = Cvb.BayerToRGB.PM.BLUE_GREEN;
			PreviewResult();
		}

		private void rbRedGreen_Click(object sender, System.EventArgs e)
		{
			m_pm = Cvb.BayerToRGB.PM.RED_GREEN;
			PreviewResult();
		}

		private void rbGreenRed_Click(object sender, System.EventArgs e)
		{
			m_pm = Cvb.BayerToRGB.PM.GREEN_RED;
			PreviewResult();
		}

		private void rbInterpolated_Click(object sender, System.EventArgs e)
		{
			m_rgb = Cvb.BayerToRGB.RGB.INTERPOLATE;
			// The image is rebuilt before the preview so Convert writes into an image of the right
			// size.
			NewOutputImage();
			PreviewResult();
		}

		private void rbNeighbour_Click(object sender, System.EventArgs e)
		{
			m_rgb = Cvb.BayerToRGB.RGB.NEIGHBOUR;
			NewOutputImage();
			PreviewResult();
		}

		private void rbHalf_Click(object sender, System.EventArgs e)
		{
			m_rgb = Cvb.BayerToRGB.RGB.HALF;
			NewOutputImage();
			PreviewResult();
		}

		private void rbG1_Click(object sender, System.EventArgs e)
		{
			m_gamma = Cvb.BayerToRGB.GAMMA.G1;
			PreviewResult();
		}

		private void rbG06_Click(object sender, System.EventArgs e)
		{
			m_gamma = Cvb.BayerToRGB.GAMMA.G06;
			PreviewResult();
		}

		private void rbG045_Click(object sender, System.EventArgs e)
		{
			m_gamma = Cvb.BayerToRGB.GAMMA.G045;
			PreviewResult();
		}

		private void cvDisp_RectDraged(object sender, System.EventArgs e)
		{
			Cvb.Image.TArea a = new Cvb.Image.TArea();
			// Reads the corners of the dragged rectangle into the area struct.
			cvDisp.GetSelectedArea(ref a.X0, ref a.Y0, ref a.X1, ref a.Y1, ref a.X2, ref a.Y2);

			// Computes the white balance over that area of the input with the current pixel mode
			// into m_wb, which the WhiteBalance getter hands back after OK.
			Cvb.BayerToRGB.WhiteBalance(m_ImgInput, m_pm, Cvb.BayerToRGB.WBM.AREAWB_GLOBAL, a, ref m_wb);
			PreviewResult();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fMIAPBayerConversion));
			this.lblHint = new System.Windows.Forms.Label();
			this.lblPixelMode = new System.Windows.Forms.Label();
			this.rbGreenBlue = new System.Windows.Forms.RadioButton();
			this.rbBlueGreen = new System.Windows.Forms.RadioButton();
			this.rbRedGreen = new System.Windows.Forms.RadioButton();
			this.rbGreenRed = new System.Windows.Forms.RadioButton();
			this.cvDisp = new AxCVDISPLAYLib.AxCVdisplay();
			this.label1 = new System.Windows.Forms.Label();
			this.rbInterpolated = new System.Windows.Forms.RadioButton();
			this.rbNeighbour = new System.Windows.Forms.RadioButton();
			this.rbHalf = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.rbG1 = new System.Windows.Forms.RadioButton();
			this.rbG06 = new System.Windows.Forms.RadioButton();
			this.rbG045 = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.usOkay = new MovieInteractive2.usButton();
			this.usCancel = new MovieInteractive2.usButton();
			((System.ComponentModel.ISupportInitialize)(this.cvDisp)).BeginInit();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblHint
			// 
			this.lblHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblHint.ForeColor = System.Drawing.Color.White;
			this.lblHint.Location = new System.Drawing.Point(6, 452);
			this.lblHint.Name = "lblHint";
			this.lblHint.Size = new System.Drawing.Size(403, 19);
			this.lblHint.TabIndex = 26;
			this.lblHint.Text = "Select an AOI to perform a white balancing";
			// 
			// lblPixelMode
			// 
			this.lblPixelMode.AutoSize = true;
			this.lblPixelMode.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPixelMode.ForeColor = System.Drawing.Color.White;
			this.lblPixelMode.Location = new System.Drawing.Point(6, 9);
			this.lblPixelMode.Name = "lblPixelMode";
			this.lblPixelMode.Size = new System.Drawing.Size(118, 14);
			this.lblPixelMode.TabIndex = 27;
			this.lblPixelMode.Text = "Pixel mode to be used: ";
			// 
			// rbGreenBlue
			// 
			this.rbGreenBlue.AutoSize = true;
			this.rbGreenBlue.Checked = true;
			this.rbGreenBlue.ForeColor = System.Drawing.Color.White;
			this.rbGreenBlue.Location = new System.Drawing.Point(0, 3);
			this.rbGreenBlue.Name = "rbGreenBlue";
			this.rbGreenBlue.Size = new System.Drawing.Size(78, 17);
			this.rbGreenBlue.TabIndex = 28;
			this.rbGreenBlue.TabStop = true;
			this.rbGreenBlue.Text = "Green-Blue";
			this.rbGreenBlue.UseVisualStyleBackColor = true;
			this.rbGreenBlue.Click += new System.EventHandler(this.rbGreenBlue_Click);
			// 
			// rbBlueGreen
			// 
			this.rbBlueGreen.AutoSize = true;
			this.rbBlueGreen.ForeColor = System.Drawing.Color.White;
			this.rbBlueGreen.Location = new System.Drawing.Point(0, 26);
			this.rbBlueGreen.Name = "rbBlueGreen";
			this.rbBlueGreen.Size = new System.Drawing.Size(78, 17);
			this.rbBlueGreen.TabIndex = 29;
			this.rbBlueGreen.Text = "Blue-Green";
			this.rbBlueGreen.UseVisualStyleBackColor = true;
			this.rbBlueGreen.Click += new System.EventHandler(this.rbBlueGreen_Click);
			// 
			// rbRedGreen
			// 
			this.rbRedGreen.AutoSize = true;
			this.rbRedGreen.ForeColor = System.Drawing.Color.White;
			this.rbRedGreen.Location = new System.Drawing.Point(0, 49);
			this.rbRedGreen.Name = "rbRedGreen";
			this.rbRedGreen.Size = new System.Drawing.Size(77, 17);
			this.rbRedGreen.TabIndex = 30;
			this.rbRedGreen.Text = "Red-Green";
			this.rbRedGreen.UseVisualStyleBackColor = true;
			this.rbRedGreen.Click += new System.EventHandler(this.rbRedGreen_Click);
			// 
			// rbGreenRed
			// 
			this.rbGreenRed.AutoSize = true;
			this.rbGreenRed.ForeColor = System.Drawing.Color.White;
			this.rbGreenRed.Location = new System.Drawing.Point(0, 72);
			this.rbGreenRed.Name = "rbGreenRed";
			this.rbGreenRed.Size = new System.Drawing.Size(77, 17);
			this.rbGreenRed.TabIndex = 31;
			this.rbGreenRed.Text = "Green-Red";
			this.rbGreenRed.UseVisualStyleBackColor = true;
			this.rbGreenRed.Click += new System.EventHandler(this.rbGreenRed_Click);
			// 
			// cvDisp
			// 
			this.cvDisp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cvDisp.Location = new System.Drawing.Point(9, 133);
			this.cvDisp.Name = "cvDisp";
			this.cvDisp.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvDisp.OcxState")));
			this.cvDisp.Size = new System.Drawing.Size(399, 243);
			this.cvDisp.TabIndex = 32;
			this.cvDisp.RectDraged += new System.EventHandler(this.cvDisp_RectDraged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(144, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(118, 14);
			this.label1.TabIndex = 33;
			this.label1.Text = "RGB mode to be used: ";
			// 
			// rbInterpolated
			// 
			this.rbInterpolated.AutoSize = true;
			this.rbInterpolated.Checked = true;
			this.rbInterpolated.ForeColor = System.Drawing.Color.White;
			this.rbInterpolated.Location = new System.Drawing.Point(3, 3);
			this.rbInterpolated.Name = "rbInterpolated";
			this.rbInterpolated.Size = new System.Drawing.Size(81, 17);
			this.rbInterpolated.TabIndex = 34;
			this.rbInterpolated.TabStop = true;
			this.rbInterpolated.Text = "Interpolated";
			this.rbInterpolated.UseVisualStyleBackColor = true;
			this.rbInterpolated.Click += new System.EventHandler(this.rbInterpolated_Click);
			// 
			// rbNeighbour
			// 
			this.rbNeighbour.AutoSize = true;
			this.rbNeighbour.ForeColor = System.Drawing.Color.White;
			this.rbNeighbour.Location = new System.Drawing.Point(3, 26);
			this.rbNeighbour.Name = "rbNeighbour";
			this.rbNeighbour.Size = new System.Drawing.Size(74, 17);
			this.rbNeighbour.TabIndex = 35;
			this.rbNeighbour.Text = "Neighbour";
			this.rbNeighbour.UseVisualStyleBackColor = true;
			this.rbNeighbour.Click += new System.EventHandler(this.rbNeighbour_Click);
			// 
			// rbHalf
			// 
			this.rbHalf.AutoSize = true;
			this.rbHalf.ForeColor = System.Drawing.Color.White;
			this.rbHalf.Location = new System.Drawing.Point(3, 49);
			this.rbHalf.Name = "rbHalf";
			this.rbHalf.Size = new System.Drawing.Size(44, 17);
			this.rbHalf.TabIndex = 36;
			this.rbHalf.Text = "Half";
			this.rbHalf.UseVisualStyleBackColor = true;
			this.rbHalf.Click += new System.EventHandler(this.rbHalf_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Location = new System.Drawing.Point(286, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(132, 14);
			this.label2.TabIndex = 37;
			this.label2.Text = "Gamma mode to be used: ";
			// 
			// rbG1
			// 
			this.rbG1.AutoSize = true;
			this.rbG1.Checked = true;
			this.rbG1.ForeColor = System.Drawing.Color.White;
			this.rbG1.Location = new System.Drawing.Point(0, 3);
			this.rbG1.Name = "rbG1";
			this.rbG1.Size = new System.Drawing.Size(79, 17);
			this.rbG1.TabIndex = 38;
			this.rbG1.TabStop = true;
			this.rbG1.Text = "Gamma 1.0";
			this.rbG1.UseVisualStyleBackColor = true;
			this.rbG1.Click += new System.EventHandler(this.rbG1_Click);
			// 
			// rbG06
			// 
			this.rbG06.AutoSize = true;
			this.rbG06.ForeColor = System.Drawing.Color.White;
			this.rbG06.Location = new System.Drawing.Point(0, 26);
			this.rbG06.Name = "rbG06";
			this.rbG06.Size = new System.Drawing.Size(79, 17);
			this.rbG06.TabIndex = 39;
			this.rbG06.Text = "Gamma 0.6";
			this.rbG06.UseVisualStyleBackColor = true;
			this.rbG06.Click += new System.EventHandler(this.rbG06_Click);
			// 
			// rbG045
			// 
			this.rbG045.AutoSize = true;
			this.rbG045.ForeColor = System.Drawing.Color.White;
			this.rbG045.Location = new System.Drawing.Point(0, 49);
			this.rbG045.Name = "rbG045";
			this.rbG045.Size = new System.Drawing.Size(85, 17);
			this.rbG045.TabIndex = 40;
			this.rbG045.Text = "Gamma 0.45";
			this.rbG045.UseVisualStyleBackColor = true;
			this.rbG045.Click += new System.EventHandler(this.rbG045_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.rbBlueGreen);
			this.panel1.Controls.Add(this.rbGreenBlue);
			this.panel1.Controls.Add(this.rbRedGreen);
			this.panel1.Controls.Add(this.rbGreenRed);
			this.panel1.Location = new System.Drawing.Point(25, 28);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(89, 99);
			this.panel1.TabIndex = 41;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.rbNeighbour);
			this.panel2.Controls.Add(this.rbInterpolated);
			this.panel2.Controls.Add(this.rbHalf);
			this.panel2.Location = new System.Drawing.Point(158, 28);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(93, 80);
			this.panel2.TabIndex = 42;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.rbG06);
			this.panel3.Controls.Add(this.rbG1);
			this.panel3.Controls.Add(this.rbG045);
			this.panel3.Location = new System.Drawing.Point(302, 28);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(93, 81);
			this.panel3.TabIndex = 43;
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
			this.usOkay.Location = new System.Drawing.Point(9, 389);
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
			this.usCancel.Location = new System.Drawing.Point(9, 422);
			this.usCancel.Name = "usCancel";
			this.usCancel.Size = new System.Drawing.Size(400, 27);
			this.usCancel.TabIndex = 24;
			this.usCancel.Text = "Cancel";
			this.usCancel.ToolTip = "Discards all changes";
			this.usCancel.ToolTipLabel = this.lblHint;
			this.usCancel.Clicked += new MovieInteractive2.MyEventClicked(this.usCancel_Clicked);
			// 
			// fMIAPBayerConversion
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(418, 473);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cvDisp);
			this.Controls.Add(this.lblPixelMode);
			this.Controls.Add(this.lblHint);
			this.Controls.Add(this.usOkay);
			this.Controls.Add(this.usCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "fMIAPBayerConversion";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Bayer to RGB conversion";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fMIAPBayerConversion_FormClosing);
			this.MouseEnter += new System.EventHandler(this.fMIAPBayerConversion_MouseEnter);
			((System.ComponentModel.ISupportInitialize)(this.cvDisp)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
