/*
 * Loads a color or gray image, or grabs frames live, and shows a recolored copy beside the source.
 * Each run converts the image to HSV, passes the hue, saturation and intensity planes through
 * lookup tables, and converts the result back to RGB. Slider handlers fill the tables or bounds,
 * then call bExecute_Click directly, as do loading, opening and each snapped frame. A plane is
 * only remapped when its slider is off its neutral value, so the zero-filled hue and intensity
 * tables are used only after their slider has moved. The stopwatch created on load times every run
 * and is released on close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cvb;

namespace CSLUTOperations
{
	/// <summary>
	/// Demo program showing how to Manipulate LUTs of a color image.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stopwatch handle from TWCreate in Form1_Load, destroyed in Form1_Closed; channel 0 times
		/// each bExecute_Click run.
		/// </summary>
		private Cvb.Utilities.TIMEWATCH Timer; 

		/// <summary>
		/// Hue remap table, index is input hue byte; filled by slHueShift_Scroll.
		/// </summary>
		private int[] LUTHue = new int[256];
		/// <summary>
		/// Output bounds Min and Max for the linear saturation remap; set from the sliders on each
		/// run.
		/// </summary>
		private double[] LUTSaturation = new double[2];
		/// <summary>
		/// Gamma table for the intensity plane; filled by slGamma_Scroll.
		/// </summary>
		private int[] LUTIntensity = new int[256];


		private AxCVDISPLAYLib.AxCVdisplay axCVdisplay1;
		private AxCVDISPLAYLib.AxCVdisplay axCVdisplay2;
		private AxCVIMAGELib.AxCVimage axCVimage;
		private System.Windows.Forms.Button bOpen;
		private System.Windows.Forms.CheckBox cbGrab;
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblHueShift;
		private System.Windows.Forms.Button bExecute;
		private System.Windows.Forms.TrackBar slHueShift;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TrackBar slSaturationMax;
		private System.Windows.Forms.Label lblSaturationMax;
		private System.Windows.Forms.Label slMinSaturation;
		private System.Windows.Forms.TrackBar slSaturationMin;
		private System.Windows.Forms.Label lblSaturationMin;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TrackBar slGamma;
		private System.Windows.Forms.Label lblGamma;
		private System.Windows.Forms.Button bSave;
		private System.ComponentModel.Container components = null;		//Pflichtfeld

		public Form1()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.axCVdisplay1 = new AxCVDISPLAYLib.AxCVdisplay();
			this.axCVdisplay2 = new AxCVDISPLAYLib.AxCVdisplay();
			this.axCVimage = new AxCVIMAGELib.AxCVimage();
			this.bOpen = new System.Windows.Forms.Button();
			this.bExecute = new System.Windows.Forms.Button();
			this.cbGrab = new System.Windows.Forms.CheckBox();
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.lblGamma = new System.Windows.Forms.Label();
			this.slGamma = new System.Windows.Forms.TrackBar();
			this.label3 = new System.Windows.Forms.Label();
			this.lblSaturationMin = new System.Windows.Forms.Label();
			this.slSaturationMin = new System.Windows.Forms.TrackBar();
			this.slMinSaturation = new System.Windows.Forms.Label();
			this.lblSaturationMax = new System.Windows.Forms.Label();
			this.slSaturationMax = new System.Windows.Forms.TrackBar();
			this.label2 = new System.Windows.Forms.Label();
			this.slHueShift = new System.Windows.Forms.TrackBar();
			this.lblHueShift = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.bSave = new System.Windows.Forms.Button();
			this.axCVdisplay1.BeginInit();
			this.axCVdisplay2.BeginInit();
			this.axCVimage.BeginInit();
			this.groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.slGamma)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.slSaturationMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.slSaturationMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.slHueShift)).BeginInit();
			this.SuspendLayout();
			// 
			// axCVdisplay1
			// 
			this.axCVdisplay1.Location = new System.Drawing.Point(96, 8);
			this.axCVdisplay1.Name = "axCVdisplay1";
			this.axCVdisplay1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay1.OcxState")));
			this.axCVdisplay1.Size = new System.Drawing.Size(304, 296);
			this.axCVdisplay1.TabIndex = 0;
			// 
			// axCVdisplay2
			// 
			this.axCVdisplay2.Location = new System.Drawing.Point(408, 8);
			this.axCVdisplay2.Name = "axCVdisplay2";
			this.axCVdisplay2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay2.OcxState")));
			this.axCVdisplay2.Size = new System.Drawing.Size(568, 496);
			this.axCVdisplay2.TabIndex = 1;
			// 
			// axCVimage
			// 
			this.axCVimage.Enabled = true;
			this.axCVimage.Location = new System.Drawing.Point(32, 264);
			this.axCVimage.Name = "axCVimage";
			this.axCVimage.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVimage.OcxState")));
			this.axCVimage.Size = new System.Drawing.Size(32, 32);
			this.axCVimage.TabIndex = 2;
			this.axCVimage.ImageSnaped += new System.EventHandler(this.axCVimage1_ImageSnaped);
			// 
			// bOpen
			// 
			this.bOpen.Location = new System.Drawing.Point(8, 23);
			this.bOpen.Name = "bOpen";
			this.bOpen.Size = new System.Drawing.Size(80, 24);
			this.bOpen.TabIndex = 3;
			this.bOpen.Text = "Open Image";
			this.bOpen.Click += new System.EventHandler(this.bOpen_Click);
			// 
			// bExecute
			// 
			this.bExecute.Location = new System.Drawing.Point(8, 103);
			this.bExecute.Name = "bExecute";
			this.bExecute.Size = new System.Drawing.Size(80, 24);
			this.bExecute.TabIndex = 6;
			this.bExecute.Text = "Execute";
			this.bExecute.Click += new System.EventHandler(this.bExecute_Click);
			// 
			// cbGrab
			// 
			this.cbGrab.Location = new System.Drawing.Point(8, 67);
			this.cbGrab.Name = "cbGrab";
			this.cbGrab.Size = new System.Drawing.Size(72, 16);
			this.cbGrab.TabIndex = 7;
			this.cbGrab.Text = "Grab";
			this.cbGrab.CheckedChanged += new System.EventHandler(this.cbGrab_CheckedChanged);
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.lblGamma);
			this.groupBox.Controls.Add(this.slGamma);
			this.groupBox.Controls.Add(this.label3);
			this.groupBox.Controls.Add(this.lblSaturationMin);
			this.groupBox.Controls.Add(this.slSaturationMin);
			this.groupBox.Controls.Add(this.slMinSaturation);
			this.groupBox.Controls.Add(this.lblSaturationMax);
			this.groupBox.Controls.Add(this.slSaturationMax);
			this.groupBox.Controls.Add(this.label2);
			this.groupBox.Controls.Add(this.slHueShift);
			this.groupBox.Controls.Add(this.lblHueShift);
			this.groupBox.Controls.Add(this.label1);
			this.groupBox.Location = new System.Drawing.Point(8, 312);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(392, 192);
			this.groupBox.TabIndex = 8;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "Image Change";
			// 
			// lblGamma
			// 
			this.lblGamma.Location = new System.Drawing.Point(344, 160);
			this.lblGamma.Name = "lblGamma";
			this.lblGamma.Size = new System.Drawing.Size(40, 16);
			this.lblGamma.TabIndex = 12;
			this.lblGamma.Text = "1.00";
			// 
			// slGamma
			// 
			this.slGamma.LargeChange = 8;
			this.slGamma.Location = new System.Drawing.Point(104, 144);
			this.slGamma.Maximum = 400;
			this.slGamma.Name = "slGamma";
			this.slGamma.Size = new System.Drawing.Size(240, 45);
			this.slGamma.TabIndex = 11;
			this.slGamma.TickFrequency = 25;
			this.slGamma.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.slGamma.Value = 100;
			this.slGamma.Scroll += new System.EventHandler(this.slGamma_Scroll);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 152);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 32);
			this.label3.TabIndex = 10;
			this.label3.Text = "Change Intensity (Gamma Corr.)";
			// 
			// lblSaturationMin
			// 
			this.lblSaturationMin.Location = new System.Drawing.Point(344, 72);
			this.lblSaturationMin.Name = "lblSaturationMin";
			this.lblSaturationMin.Size = new System.Drawing.Size(40, 16);
			this.lblSaturationMin.TabIndex = 9;
			this.lblSaturationMin.Text = "64";
			// 
			// slSaturationMin
			// 
			this.slSaturationMin.LargeChange = 8;
			this.slSaturationMin.Location = new System.Drawing.Point(104, 56);
			this.slSaturationMin.Maximum = 255;
			this.slSaturationMin.Name = "slSaturationMin";
			this.slSaturationMin.Size = new System.Drawing.Size(240, 45);
			this.slSaturationMin.TabIndex = 8;
			this.slSaturationMin.TickFrequency = 16;
			this.slSaturationMin.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.slSaturationMin.Value = 64;
			this.slSaturationMin.Scroll += new System.EventHandler(this.slSaturationMin_Scroll);
			// 
			// slMinSaturation
			// 
			this.slMinSaturation.Location = new System.Drawing.Point(8, 64);
			this.slMinSaturation.Name = "slMinSaturation";
			this.slMinSaturation.Size = new System.Drawing.Size(100, 32);
			this.slMinSaturation.TabIndex = 7;
			this.slMinSaturation.Text = "Change Min. Saturation";
			// 
			// lblSaturationMax
			// 
			this.lblSaturationMax.Location = new System.Drawing.Point(344, 112);
			this.lblSaturationMax.Name = "lblSaturationMax";
			this.lblSaturationMax.Size = new System.Drawing.Size(40, 16);
			this.lblSaturationMax.TabIndex = 6;
			this.lblSaturationMax.Text = "255";
			// 
			// slSaturationMax
			// 
			this.slSaturationMax.LargeChange = 8;
			this.slSaturationMax.Location = new System.Drawing.Point(104, 96);
			this.slSaturationMax.Maximum = 255;
			this.slSaturationMax.Name = "slSaturationMax";
			this.slSaturationMax.Size = new System.Drawing.Size(240, 45);
			this.slSaturationMax.TabIndex = 5;
			this.slSaturationMax.TickFrequency = 16;
			this.slSaturationMax.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.slSaturationMax.Value = 255;
			this.slSaturationMax.Scroll += new System.EventHandler(this.slSaturationMax_Scroll);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 104);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 32);
			this.label2.TabIndex = 4;
			this.label2.Text = "Change Max. Saturation";
			// 
			// slHueShift
			// 
			this.slHueShift.LargeChange = 8;
			this.slHueShift.Location = new System.Drawing.Point(104, 16);
			this.slHueShift.Maximum = 255;
			this.slHueShift.Name = "slHueShift";
			this.slHueShift.Size = new System.Drawing.Size(240, 45);
			this.slHueShift.TabIndex = 3;
			this.slHueShift.TickFrequency = 16;
			this.slHueShift.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.slHueShift.Scroll += new System.EventHandler(this.slHueShift_Scroll);
			// 
			// lblHueShift
			// 
			this.lblHueShift.Location = new System.Drawing.Point(344, 32);
			this.lblHueShift.Name = "lblHueShift";
			this.lblHueShift.Size = new System.Drawing.Size(40, 16);
			this.lblHueShift.TabIndex = 2;
			this.lblHueShift.Text = "0";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Change Hue (shift)";
			// 
			// bSave
			// 
			this.bSave.Location = new System.Drawing.Point(8, 149);
			this.bSave.Name = "bSave";
			this.bSave.Size = new System.Drawing.Size(80, 24);
			this.bSave.TabIndex = 9;
			this.bSave.Text = "Save Image";
			this.bSave.Click += new System.EventHandler(this.bSave_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(984, 510);
			this.Controls.Add(this.bSave);
			this.Controls.Add(this.groupBox);
			this.Controls.Add(this.cbGrab);
			this.Controls.Add(this.bExecute);
			this.Controls.Add(this.bOpen);
			this.Controls.Add(this.axCVimage);
			this.Controls.Add(this.axCVdisplay2);
			this.Controls.Add(this.axCVdisplay1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.Text = "C# Demo showing how to Manipulate Color Images using LUTs";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Closed += new System.EventHandler(this.Form1_Closed);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.axCVdisplay1.EndInit();
			this.axCVdisplay2.EndInit();
			this.axCVimage.EndInit();
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.slGamma)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.slSaturationMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.slSaturationMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.slHueShift)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.EnableVisualStyles();
			Application.Run(new Form1());
		}

		private void SetupUI()
		{
			//Show current image in display
            axCVdisplay1.Image = axCVimage.Image;

			//Check state buttons
			cbGrab.Enabled = axCVimage.IsGrabber;
			// bExecute_Click builds its three-plane input only from a one-plane or three-plane
			// image.
			bExecute.Enabled = ((axCVimage.ImageDimension == 3) || (axCVimage.ImageDimension == 1));
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			//Load standard image
			axCVimage.LoadImage("%CVB%\\Tutorial\\ClaraRGB.bmp");

			Cvb.Utilities.TWCreate(out Timer); 

			SetupUI();

			// Produces the first processed view at startup.
			bExecute_Click(sender, e);
		}

		private void bExecute_Click(object sender, System.EventArgs e)
		{
			// Needed because sliders, opening and snapped frames call this handler directly even
			// when the button is disabled.
			if (bExecute.Enabled == false)
				return;

			Cvb.Utilities.TWStartStopWatch(Timer, 0);

			SharedImg imgDst = null;
			SharedImg[] imgSrc = new SharedImg[3];
			// The single gray plane is wrapped three times and concatenated so the RGB-to-HSV
			// conversion gets three planes; the wrappers are disposed once the copy exists.
			if (axCVimage.ImageDimension == 1)
			{	//Gray image
				imgSrc[0] = new SharedImg(new System.IntPtr(axCVimage.Image));
				imgSrc[1] = new SharedImg(new System.IntPtr(axCVimage.Image));
				imgSrc[2] = new SharedImg(new System.IntPtr(axCVimage.Image));
				Cvb.Image.CreateConcatenatedImage(imgSrc, true, ref imgDst);
				imgSrc[0].Dispose();
				imgSrc[1].Dispose();
				imgSrc[2].Dispose();
                imgSrc[0] = null;
                imgSrc[1] = null;
                imgSrc[2] = null;
			}
			else
			{
				imgDst = new SharedImg(axCVimage.Image);
			}

			SharedImg imgHSV = null;
			Foundation.ConvertRGBToHSV(imgDst, ref imgHSV);
            // Each intermediate is disposed as soon as the next one is built; imgDst is reused
            // below as the final RGB output.
            imgDst.Dispose();

			SharedImg imgH = null, imgS = null, imgV = null;
			// Plane 0 is hue, 1 saturation, 2 intensity.
			Cvb.Image.CreateImageSubList(imgHSV, 0, 1, true, ref imgH);
			Cvb.Image.CreateImageSubList(imgHSV, 1, 1, true, ref imgS);
			Cvb.Image.CreateImageSubList(imgHSV, 2, 1, true, ref imgV);
			imgHSV.Dispose();

			// Hue shift wraps around, e.g. shift 200 turns hue 100 into 300 % 256 = 44.
			if (slHueShift.Value != 0)
			{
				SharedImg imgHLU = null;
				Foundation.ApplyLUT8Bit(imgH, 0, LUTHue, ref imgHLU);
				imgH.Dispose();
				// The remapped plane replaces the original so the concatenation below picks it up.
				imgH = imgHLU;
			}
			
			if ((slSaturationMin.Value != 0) || (slSaturationMax.Value != 255))
			{
				SharedImg imgSLU = null;
				double[] Adim = new double[2];
				// Maps input range 0..255 linearly onto Min..Max, e.g. Min 64, Max 255 sends 0 to
				// 64 and 128 to about 160. Min may exceed Max, which inverts the ramp.
				Adim[0] = 0; Adim[1] = 255;
				LUTSaturation[0] = slSaturationMin.Value;
				LUTSaturation[1] = slSaturationMax.Value;
				Foundation.ApplyLUTLinear(imgS, 0, 2, Adim, LUTSaturation, ref imgSLU);
				imgS.Dispose();
				imgS = imgSLU;
			}
			
			if (slGamma.Value != 100)
			{
				SharedImg imgVLU = null;
				Foundation.ApplyLUT8Bit(imgV, 0, LUTIntensity, ref imgVLU);
				imgV.Dispose();
				imgV = imgVLU;
			}

			imgSrc[0] = imgH;
			imgSrc[1] = imgS;
			imgSrc[2] = imgV;
			// Recombines the three, possibly remapped, planes in H, S, V order.
			Cvb.Image.CreateConcatenatedImage(imgSrc, true, ref imgHSV);
            if ((SharedObj)imgHSV == null)
                return;

			imgSrc[0].Dispose(); 
            imgSrc[1].Dispose(); 
            imgSrc[2].Dispose();
            imgSrc[0] = null;
            imgSrc[1] = null;
            imgSrc[2] = null;

			Foundation.ConvertHSVToRGB(imgHSV, ref imgDst);
			imgHSV.Dispose();

			double msec;

			// The time covers conversion and remapping but not the display update.
			Cvb.Utilities.TWReadStopWatch(Timer,0, out msec );

			// The display receives the handle before the local wrapper is released.
			axCVdisplay2.Image = (long)imgDst;
			imgDst.Dispose();
			axCVdisplay2.StatusUserText = "Processing took " + msec.ToString("F3") + " ms";
		}

		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing is refused while acquisition runs.
			if (axCVimage.Grab)
			{
				MessageBox.Show("Stop grab before closing the application!");
				e.Cancel = true;
			}
		}

		private void Form1_Closed(object sender, System.EventArgs e)
		{
			Cvb.Utilities.TWDestroy(Timer);
		}

		private void slHueShift_Scroll(object sender, System.EventArgs e)
		{
			lblHueShift.Text = slHueShift.Value.ToString();

			// E.g. shift 16 gives LUTHue[250] = 266 % 256 = 10.
			for (int i=0;i<256;i++)
				LUTHue[i] = (i + slHueShift.Value) % 256;

            bExecute_Click(sender, e);
		}

		private void slSaturationMax_Scroll(object sender, System.EventArgs e)
		{
			lblSaturationMax.Text = slSaturationMax.Value.ToString();

            bExecute_Click(sender, e);
		}

		private void slSaturationMin_Scroll(object sender, System.EventArgs e)
		{
			lblSaturationMin.Text = slSaturationMin.Value.ToString();

            bExecute_Click(sender, e);
		}

		private void slGamma_Scroll(object sender, System.EventArgs e)
		{
			// Slider range 0..400 gives gamma 0.00..4.00; 100 means 1.00, which leaves intensity
			// unchanged.
			double gamma = slGamma.Value / 100.0;

			for (int i=0;i<256;i++)
			{
				double val = i / 255.0;
				val = Math.Pow(val, gamma) * 255.0;
				// Adding 0.5 before truncating rounds to nearest, e.g. gamma 2 maps 128 to 64.25
				// and stores 64; gamma 0 makes every entry 255, since Math.Pow(0, 0) is 1.
				LUTIntensity[i] = (int)(val + 0.5);
			}

			lblGamma.Text = gamma.ToString("F2");

            bExecute_Click(sender, e);
		}

		private void bOpen_Click(object sender, System.EventArgs e)
		{
			axCVimage.LoadImageByDialog();
			
			// The new image may differ in plane count or grabber support, so the button states are
			// rechecked.
			SetupUI();

            bExecute_Click(sender, e);
		}

		private void cbGrab_CheckedChanged(object sender, System.EventArgs e)
		{
			// While checked, each acquired frame raises ImageSnaped.
			axCVimage.Grab = cbGrab.Checked;
		}

        private void axCVimage1_ImageSnaped(object sender, System.EventArgs e)
		{
            axCVdisplay1.Refresh();
			bExecute_Click(sender, e);
            // Lets the form process pending input between frames so the sliders and checkbox stay
            // responsive.
            Application.DoEvents();
		}

		private void bSave_Click(object sender, System.EventArgs e)
		{
			// Saves the processed result, not the source image.
			axCVdisplay2.SaveImageByDialog();
		}
	}
}
