/*
 * Loads or grabs images through a CV image control, shows them in a display control, measures them
 * with a light meter inside a selected area, and plots the meter's DGS list in a graph control.
 * Image updates, area drags, density changes and snaps all end in Action, which runs the meters,
 * rewrites the statistics box and redraws the graph. For 16-bit data a hidden second meter
 * measures an 8-bit copy, and that meter's list is the one wired to the graph. connectGraph and
 * disconnectGraph both choose the meter by the current DataType, so they must see the same
 * DataType for each pair of calls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CSLightMeter.Properties;

namespace CSLightMeter
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Records whether the graph holds a meter's DGS list, so that the checkbox handler never
		/// connects or disconnects twice in a row.
		/// </summary>
		private bool m_isConnectedToGraph;

		private System.ComponentModel.IContainer components;

		private AxCVDISPLAYLib.AxCVdisplay m_cvDisplay;
		private System.Windows.Forms.Button m_btnLoad;
		private System.Windows.Forms.CheckBox m_cbGrab;
		private AxCVIMAGELib.AxCVimage m_cvImage;
		private AxCVCLIGHTMETERLib.AxCVCLightMeter m_cvcLightMeter;
		private AxCVCDRAWGRAPHLib.AxCVCDrawGraph m_cvcDrawGraph;
		/// <summary>
		/// The AOI shared between the display selection and the meters, held as an origin plus two
		/// further corner points.
		/// </summary>
		private Cvb.Image.TArea m_areaOfInterest;
		private System.Windows.Forms.TextBox m_tbLightMeter;
		private System.Windows.Forms.GroupBox m_gbLightMeter;
		private System.Windows.Forms.GroupBox m_gbDensity;
		private System.Windows.Forms.TextBox m_tbDensity;
		private System.Windows.Forms.GroupBox m_gbListConnection;
		private System.Windows.Forms.CheckBox m_cbConnectionLightmeter;
		private System.Windows.Forms.Button m_btnDrawGraphProperties;
		private System.Windows.Forms.Button m_btnSnap;
		private System.Windows.Forms.TrackBar m_tbarDensity;
		/// <summary>
		/// Hidden meter used only for 16-bit images; set8BitImage gives it the 8-bit copy.
		/// </summary>
		private AxCVCLIGHTMETERLib.AxCVCLightMeter m_cvcLightMeter2;
		private System.Windows.Forms.TextBox m_tbDescription;
		private System.Windows.Forms.TextBox m_tbGraphDescription;
		

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_areaOfInterest = new Cvb.Image.TArea();
			// Grab and Snap stay disabled until m_cvImage_ImageUpdated finds that the image source
			// is a grabber.
			m_cbGrab.Enabled = false;
			m_btnSnap.Enabled = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Switch off grab so there is no event firing when the control
				// is just about to be freed.
				m_cvImage.Grab = false;                                 

				if (components != null) 
				{
					components.Dispose();
				}
			}
			
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.m_cvDisplay = new AxCVDISPLAYLib.AxCVdisplay();
			this.m_btnLoad = new System.Windows.Forms.Button();
			this.m_cbGrab = new System.Windows.Forms.CheckBox();
			this.m_cvImage = new AxCVIMAGELib.AxCVimage();
			this.m_cvcLightMeter = new AxCVCLIGHTMETERLib.AxCVCLightMeter();
			this.m_cvcDrawGraph = new AxCVCDRAWGRAPHLib.AxCVCDrawGraph();
			this.m_tbLightMeter = new System.Windows.Forms.TextBox();
			this.m_gbLightMeter = new System.Windows.Forms.GroupBox();
			this.m_gbDensity = new System.Windows.Forms.GroupBox();
			this.m_tbarDensity = new System.Windows.Forms.TrackBar();
			this.m_tbDensity = new System.Windows.Forms.TextBox();
			this.m_gbListConnection = new System.Windows.Forms.GroupBox();
			this.m_cbConnectionLightmeter = new System.Windows.Forms.CheckBox();
			this.m_btnDrawGraphProperties = new System.Windows.Forms.Button();
			this.m_btnSnap = new System.Windows.Forms.Button();
			this.m_cvcLightMeter2 = new AxCVCLIGHTMETERLib.AxCVCLightMeter();
			this.m_tbDescription = new System.Windows.Forms.TextBox();
			this.m_tbGraphDescription = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.m_cvDisplay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_cvImage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_cvcLightMeter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_cvcDrawGraph)).BeginInit();
			this.m_gbLightMeter.SuspendLayout();
			this.m_gbDensity.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_tbarDensity)).BeginInit();
			this.m_gbListConnection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_cvcLightMeter2)).BeginInit();
			this.SuspendLayout();
			// 
			// m_cvDisplay
			// 
			this.m_cvDisplay.Location = new System.Drawing.Point(12, 12);
			this.m_cvDisplay.Name = "m_cvDisplay";
			this.m_cvDisplay.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_cvDisplay.OcxState")));
			this.m_cvDisplay.Size = new System.Drawing.Size(363, 298);
			this.m_cvDisplay.TabIndex = 0;
			this.m_cvDisplay.ImageUpdated += new System.EventHandler(this.m_cvDisplay_ImageUpdated);
			this.m_cvDisplay.RectDraged += new System.EventHandler(this.m_cvDisplay_RectDraged);
			this.m_cvDisplay.CVCError += new AxCVDISPLAYLib._DCVdisplayEvents_CVCErrorEventHandler(this.m_cvDisplay_CVCError);
			// 
			// m_btnLoad
			// 
			this.m_btnLoad.Location = new System.Drawing.Point(381, 12);
			this.m_btnLoad.Name = "m_btnLoad";
			this.m_btnLoad.Size = new System.Drawing.Size(149, 41);
			this.m_btnLoad.TabIndex = 1;
			this.m_btnLoad.Text = "Load Image...";
			this.m_btnLoad.UseVisualStyleBackColor = true;
			this.m_btnLoad.Click += new System.EventHandler(this.m_btnLoad_Click);
			// 
			// m_cbGrab
			// 
			this.m_cbGrab.AutoSize = true;
			this.m_cbGrab.Location = new System.Drawing.Point(383, 67);
			this.m_cbGrab.Name = "m_cbGrab";
			this.m_cbGrab.Size = new System.Drawing.Size(49, 17);
			this.m_cbGrab.TabIndex = 4;
			this.m_cbGrab.Text = "Grab";
			this.m_cbGrab.UseVisualStyleBackColor = true;
			this.m_cbGrab.CheckedChanged += new System.EventHandler(this.m_cbGrab_CheckedChanged);
			// 
			// m_cvImage
			// 
			this.m_cvImage.Enabled = true;
			this.m_cvImage.Location = new System.Drawing.Point(383, 278);
			this.m_cvImage.Name = "m_cvImage";
			this.m_cvImage.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_cvImage.OcxState")));
			this.m_cvImage.Size = new System.Drawing.Size(32, 32);
			this.m_cvImage.TabIndex = 9;
			this.m_cvImage.CVCError += new AxCVIMAGELib._DCVimageEvents_CVCErrorEventHandler(this.m_cvImage_CVCError);
			this.m_cvImage.ImageSnaped += new System.EventHandler(this.m_cvImage_ImageSnaped);
			this.m_cvImage.ImageUpdated += new System.EventHandler(this.m_cvImage_ImageUpdated);
			// 
			// m_cvcLightMeter
			// 
			this.m_cvcLightMeter.Enabled = true;
			this.m_cvcLightMeter.Location = new System.Drawing.Point(421, 278);
			this.m_cvcLightMeter.Name = "m_cvcLightMeter";
			this.m_cvcLightMeter.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_cvcLightMeter.OcxState")));
			this.m_cvcLightMeter.Size = new System.Drawing.Size(32, 32);
			this.m_cvcLightMeter.TabIndex = 10;
			this.m_cvcLightMeter.CVCError += new AxCVCLIGHTMETERLib._DCVCLightMeterEvents_CVCErrorEventHandler(this.m_cvcLightMeter_CVCError);
			// 
			// m_cvcDrawGraph
			// 
			this.m_cvcDrawGraph.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_cvcDrawGraph.Enabled = true;
			this.m_cvcDrawGraph.Location = new System.Drawing.Point(12, 317);
			this.m_cvcDrawGraph.Name = "m_cvcDrawGraph";
			this.m_cvcDrawGraph.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_cvcDrawGraph.OcxState")));
			this.m_cvcDrawGraph.Size = new System.Drawing.Size(364, 348);
			this.m_cvcDrawGraph.TabIndex = 11;
			this.m_cvcDrawGraph.CVCError += new AxCVCDRAWGRAPHLib._DCVCDrawGraphEvents_CVCErrorEventHandler(this.m_cvcDrawGraph_CVCError);
			// 
			// m_tbLightMeter
			// 
			this.m_tbLightMeter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_tbLightMeter.BackColor = System.Drawing.SystemColors.MenuBar;
			this.m_tbLightMeter.Location = new System.Drawing.Point(6, 99);
			this.m_tbLightMeter.Multiline = true;
			this.m_tbLightMeter.Name = "m_tbLightMeter";
			this.m_tbLightMeter.ReadOnly = true;
			this.m_tbLightMeter.ScrollBars = Settings.Default.scrollbarOfTextbox;
			this.m_tbLightMeter.Size = new System.Drawing.Size(278, 548);
			this.m_tbLightMeter.TabIndex = 12;
			// 
			// m_gbLightMeter
			// 
			this.m_gbLightMeter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_gbLightMeter.Controls.Add(this.m_gbDensity);
			this.m_gbLightMeter.Controls.Add(this.m_tbLightMeter);
			this.m_gbLightMeter.Location = new System.Drawing.Point(536, 12);
			this.m_gbLightMeter.Name = "m_gbLightMeter";
			this.m_gbLightMeter.Size = new System.Drawing.Size(290, 653);
			this.m_gbLightMeter.TabIndex = 14;
			this.m_gbLightMeter.TabStop = false;
			this.m_gbLightMeter.Text = "Light Meter";
			// 
			// m_gbDensity
			// 
			this.m_gbDensity.Controls.Add(this.m_tbarDensity);
			this.m_gbDensity.Controls.Add(this.m_tbDensity);
			this.m_gbDensity.Location = new System.Drawing.Point(6, 19);
			this.m_gbDensity.Name = "m_gbDensity";
			this.m_gbDensity.Size = new System.Drawing.Size(231, 74);
			this.m_gbDensity.TabIndex = 14;
			this.m_gbDensity.TabStop = false;
			this.m_gbDensity.Text = "Density";
			// 
			// m_tbarDensity
			// 
			this.m_tbarDensity.LargeChange = 0;
			this.m_tbarDensity.Location = new System.Drawing.Point(2, 18);
			this.m_tbarDensity.Maximum = 1000;
			this.m_tbarDensity.Minimum = 10;
			this.m_tbarDensity.Name = "m_tbarDensity";
			this.m_tbarDensity.Size = new System.Drawing.Size(147, 45);
			this.m_tbarDensity.SmallChange = 0;
			this.m_tbarDensity.TabIndex = 15;
			this.m_tbarDensity.Value = 1000;
			this.m_tbarDensity.Scroll += new System.EventHandler(this.m_tbarDensity_Scroll);
			// 
			// m_tbDensity
			// 
			this.m_tbDensity.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_tbDensity.Location = new System.Drawing.Point(164, 27);
			this.m_tbDensity.Name = "m_tbDensity";
			this.m_tbDensity.ReadOnly = true;
			this.m_tbDensity.Size = new System.Drawing.Size(56, 20);
			this.m_tbDensity.TabIndex = 14;
			// 
			// m_gbListConnection
			// 
			this.m_gbListConnection.Controls.Add(this.m_cbConnectionLightmeter);
			this.m_gbListConnection.Location = new System.Drawing.Point(383, 317);
			this.m_gbListConnection.Name = "m_gbListConnection";
			this.m_gbListConnection.Size = new System.Drawing.Size(147, 55);
			this.m_gbListConnection.TabIndex = 15;
			this.m_gbListConnection.TabStop = false;
			this.m_gbListConnection.Text = "DGS List Connection";
			// 
			// m_cbConnectionLightmeter
			// 
			this.m_cbConnectionLightmeter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_cbConnectionLightmeter.AutoSize = true;
			this.m_cbConnectionLightmeter.Checked = true;
			this.m_cbConnectionLightmeter.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_cbConnectionLightmeter.Location = new System.Drawing.Point(6, 30);
			this.m_cbConnectionLightmeter.Name = "m_cbConnectionLightmeter";
			this.m_cbConnectionLightmeter.Size = new System.Drawing.Size(130, 17);
			this.m_cbConnectionLightmeter.TabIndex = 0;
			this.m_cbConnectionLightmeter.Text = "Connect to Lightmeter";
			this.m_cbConnectionLightmeter.UseVisualStyleBackColor = true;
			this.m_cbConnectionLightmeter.CheckedChanged += new System.EventHandler(this.m_cbConnectionLightmeter_CheckedChanged);
			// 
			// m_btnDrawGraphProperties
			// 
			this.m_btnDrawGraphProperties.Location = new System.Drawing.Point(381, 378);
			this.m_btnDrawGraphProperties.Name = "m_btnDrawGraphProperties";
			this.m_btnDrawGraphProperties.Size = new System.Drawing.Size(149, 41);
			this.m_btnDrawGraphProperties.TabIndex = 16;
			this.m_btnDrawGraphProperties.Text = "Draw Graph Properties...";
			this.m_btnDrawGraphProperties.UseVisualStyleBackColor = true;
			this.m_btnDrawGraphProperties.Click += new System.EventHandler(this.m_btnDrawGraphProperties_Click);
			// 
			// m_btnSnap
			// 
			this.m_btnSnap.Location = new System.Drawing.Point(381, 90);
			this.m_btnSnap.Name = "m_btnSnap";
			this.m_btnSnap.Size = new System.Drawing.Size(149, 23);
			this.m_btnSnap.TabIndex = 17;
			this.m_btnSnap.Text = "Snap";
			this.m_btnSnap.UseVisualStyleBackColor = true;
			this.m_btnSnap.Click += new System.EventHandler(this.m_btnSnap_Click);
			// 
			// m_cvcLightMeter2
			// 
			this.m_cvcLightMeter2.Enabled = true;
			this.m_cvcLightMeter2.Location = new System.Drawing.Point(460, 278);
			this.m_cvcLightMeter2.Name = "m_cvcLightMeter2";
			this.m_cvcLightMeter2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_cvcLightMeter2.OcxState")));
			this.m_cvcLightMeter2.Size = new System.Drawing.Size(32, 32);
			this.m_cvcLightMeter2.TabIndex = 18;
			this.m_cvcLightMeter2.Visible = false;
			this.m_cvcLightMeter2.CVCError += new AxCVCLIGHTMETERLib._DCVCLightMeterEvents_CVCErrorEventHandler(this.m_cvcLightMeter2_CVCError);
			// 
			// m_tbDescription
			// 
			this.m_tbDescription.Location = new System.Drawing.Point(381, 132);
			this.m_tbDescription.Multiline = true;
			this.m_tbDescription.Name = "m_tbDescription";
			this.m_tbDescription.ReadOnly = true;
			this.m_tbDescription.Size = new System.Drawing.Size(147, 140);
			this.m_tbDescription.TabIndex = 19;
			// 
			// m_tbGraphDescription
			// 
			this.m_tbGraphDescription.Location = new System.Drawing.Point(383, 440);
			this.m_tbGraphDescription.Multiline = true;
			this.m_tbGraphDescription.Name = "m_tbGraphDescription";
			this.m_tbGraphDescription.ReadOnly = true;
			this.m_tbGraphDescription.Size = new System.Drawing.Size(147, 57);
			this.m_tbGraphDescription.TabIndex = 20;
			this.m_tbGraphDescription.Text = "At a 16bit image the graph of an 8bit image is shown using function MapTo8Bit. ";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(838, 677);
			this.Controls.Add(this.m_tbGraphDescription);
			this.Controls.Add(this.m_tbDescription);
			this.Controls.Add(this.m_cvcLightMeter2);
			this.Controls.Add(this.m_btnSnap);
			this.Controls.Add(this.m_btnDrawGraphProperties);
			this.Controls.Add(this.m_gbListConnection);
			this.Controls.Add(this.m_gbLightMeter);
			this.Controls.Add(this.m_cvcDrawGraph);
			this.Controls.Add(this.m_cvcLightMeter);
			this.Controls.Add(this.m_cvImage);
			this.Controls.Add(this.m_cbGrab);
			this.Controls.Add(this.m_btnLoad);
			this.Controls.Add(this.m_cvDisplay);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.Text = "C# Tutorial for CVB Lightmeter Tool - using Lightmeter and Drawgraph Control";
			this.Load += new System.EventHandler(this.MainForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.m_cvDisplay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_cvImage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_cvcLightMeter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_cvcDrawGraph)).EndInit();
			this.m_gbLightMeter.ResumeLayout(false);
			this.m_gbLightMeter.PerformLayout();
			this.m_gbDensity.ResumeLayout(false);
			this.m_gbDensity.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_tbarDensity)).EndInit();
			this.m_gbListConnection.ResumeLayout(false);
			this.m_gbListConnection.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_cvcLightMeter2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Event handlers

		/// <summary>
		/// The steps run in a fixed order: display settings, image load, graph connection, and then
		/// the density push, which ends in Action and produces the first statistics.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Preset image display control to SelectMode = Mouse_Download
			m_cvDisplay.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.Mouse_Download;

			// Display the status bar of the CVB display control
			m_cvDisplay.StatusImageSize = true;

			// Enable direct drawing (standard display method)
			m_cvDisplay.DirectDrawEnabled = true;

			// Load the image for pre-display
			m_cvImage.LoadImage("%CVB%\\Tutorial\\clara.bmp");

			// The graph control has to be connected to a lightmeter control
			connectGraph();

			// Apply the preset slider value (density = 1000)
			m_tbarDensity_Scroll(sender, null);
		}

		private void m_btnLoad_Click(object sender, System.EventArgs e)
		{	
			// Setting Checked false can also raise CheckedChanged; the explicit call after it only
			// assigns Grab = false again.
			if(m_cvImage.Grab)
			{
				m_cbGrab.Checked = false;
				m_cbGrab_CheckedChanged(sender, e);
			}

			// The graph is disconnected before loading because the new image may change DataType,
			// and disconnectGraph would then target the other meter's list.
			if(m_cbConnectionLightmeter.Checked && m_isConnectedToGraph)
			{
				disconnectGraph();
			}

            // Dialog for loading an image file
			m_cvImage.LoadImageByDialog();	

			// The area of interest (AOI) is related to the image size
            m_areaOfInterest.X0 = 0;
			m_areaOfInterest.Y0 = 0;
			// X1/Y1 is the top-right corner and X2/Y2 the bottom-left corner, so a 640x480 image
			// gives (0,0), (640,0), (0,480) and covers the whole image.
			m_areaOfInterest.X1 = m_cvImage.ImageWidth; 
			m_areaOfInterest.Y1 = 0;
			m_areaOfInterest.X2 = 0;
			m_areaOfInterest.Y2 = m_cvImage.ImageHeight;
			m_cvDisplay.SetSelectedArea(m_areaOfInterest.X0, m_areaOfInterest.Y0, m_areaOfInterest.X1
				, m_areaOfInterest.Y1, m_areaOfInterest.X2, m_areaOfInterest.Y2);

			// The image size can have changed. So the AOI has to be changed too
			m_cvDisplay_RectDraged(this, new System.EventArgs());	

			if(m_cbConnectionLightmeter.Checked)
			{
				connectGraph();
			}

			// Density is applied again because the new image may have a different number of
			// planes; this also runs Action with the new AOI and connection.
			m_tbarDensity_Scroll(sender, null);					
		}
		
		private void m_cbGrab_CheckedChanged(object sender, System.EventArgs e)
		{
			m_cvImage.Grab = m_cbGrab.Checked;
		}

		private void m_cvImage_ImageSnaped(object sender, System.EventArgs e)
		{
			m_cvDisplay.Refresh();
		    // Each snapped image is redrawn and measured again.
		    Action();
		}

		private void m_cvImage_ImageUpdated(object sender, System.EventArgs e)
		{
            // An invalid image is not passed on, so the controls keep their previous image, but
            // the buttons are still updated and Action still runs.
            if (Cvb.Image.IsImage(m_cvImage.Image))
            {
                m_cvDisplay.Image = m_cvImage.Image;
                m_cvcLightMeter.Image = m_cvImage.Image;
                // The first meter's Image is set first because its DataType decides whether the
                // second meter needs the 8-bit copy.
                if (m_cvcLightMeter.DataType == 16)
                {
                    set8BitImage();
                }
            }

			// Loading a file from disk disables Grab and Snap because the source is then not a
			// grabber.
			m_cbGrab.Enabled = m_cvImage.IsGrabber;
			m_btnSnap.Enabled = m_cvImage.IsGrabber;

			Action();
		}

		private void m_cvDisplay_ImageUpdated(object sender, System.EventArgs e)
		{
			m_cvDisplay.Image = m_cvImage.Image;
		}	

		private void m_cvDisplay_RectDraged(object sender, System.EventArgs e)
		{
			// Reads the user's selection back into the shared AOI by ref.
			m_cvDisplay.GetSelectedArea(ref m_areaOfInterest.X0
				, ref m_areaOfInterest.Y0
				, ref m_areaOfInterest.X1
				, ref m_areaOfInterest.Y1
				, ref m_areaOfInterest.X2
				, ref m_areaOfInterest.Y2);

			// PlaneIndex is set before each group of Area assignments, so every plane from 0 to
			// ImageDimension-1 gets the same AOI; an RGB image runs i = 0, 1, 2.
			for(int i = 0; i <= (m_cvcLightMeter.ImageDimension - 1); i++)
			{
				m_cvcLightMeter.PlaneIndex = i;
				m_cvcLightMeter.AreaX0 = m_areaOfInterest.X0;
				m_cvcLightMeter.AreaX1 = m_areaOfInterest.X1;
				m_cvcLightMeter.AreaX2 = m_areaOfInterest.X2;
				m_cvcLightMeter.AreaY0 = m_areaOfInterest.Y0;
				m_cvcLightMeter.AreaY1 = m_areaOfInterest.Y1;
                m_cvcLightMeter.AreaY2 = m_areaOfInterest.Y2;
			}

            if (m_cvcLightMeter.DataType == 16)
            {
                // 16 bit image has also a second lightmeter control, which creates a 8 bit image and needs the AOI
                for(int i = 0; i <= (m_cvcLightMeter2.ImageDimension - 1); i++)
			    {
				    m_cvcLightMeter2.PlaneIndex = i;
				    m_cvcLightMeter2.AreaX0 = m_areaOfInterest.X0;
				    m_cvcLightMeter2.AreaX1 = m_areaOfInterest.X1;
				    m_cvcLightMeter2.AreaX2 = m_areaOfInterest.X2;
				    m_cvcLightMeter2.AreaY0 = m_areaOfInterest.Y0;
				    m_cvcLightMeter2.AreaY1 = m_areaOfInterest.Y1;
                    m_cvcLightMeter2.AreaY2 = m_areaOfInterest.Y2;
			    }
            }

			Action();						
		}
		
		/// <summary>
		/// Other methods also call this with null event args, which are not used; the slider range
		/// is 10 to 1000.
		/// </summary>
		private void m_tbarDensity_Scroll(object sender, System.EventArgs e)
		{
			for(int i = 0; i <= (m_cvcLightMeter.ImageDimension - 1); i++)
			{
				m_cvcLightMeter.PlaneIndex = i;
				m_cvcLightMeter.Density = m_tbarDensity.Value;
			}

            if (m_cvcLightMeter.DataType == 16)
            {
                // 16 bit image has also a second lightmeter control for a 8 bit image
                for (int i = 0; i <= (m_cvcLightMeter2.ImageDimension - 1); i++)
                {
                    m_cvcLightMeter2.PlaneIndex = i;
                    m_cvcLightMeter2.Density = m_tbarDensity.Value;
                }
            }

			m_tbDensity.Text = m_tbarDensity.Value.ToString();
			Action();
		}

		private void m_cbConnectionLightmeter_CheckedChanged(object sender, System.EventArgs e)
		{
			// The flag check keeps the graph connection in step with the checkbox and avoids a
			// duplicate connect or disconnect.
			if(m_cbConnectionLightmeter.Checked && !m_isConnectedToGraph)
			{
				connectGraph();
			}
			else if (!m_cbConnectionLightmeter.Checked && m_isConnectedToGraph)
			{
				disconnectGraph();
			}
		}

		private void m_btnDrawGraphProperties_Click(object sender, System.EventArgs e)
		{
			m_cvcDrawGraph.ShowPropertyPages();
		}

		private void m_btnSnap_Click(object sender, System.EventArgs e)
		{
			// Deactivate grab	
			m_cvImage.Grab = false;
			// Unchecking the box also raises CheckedChanged, which writes Grab = false again.
			m_cbGrab.Checked = false;

			// Image snap
			m_cvImage.Snap();

			// Update graph and redisplay image
			m_cvDisplay.Refresh();
			Action();
		}

		#endregion

		// If the lightmeter is connected to the graph, disconnect them
		// because you have to set new properties to lightmeter contol
		private void disconnectGraph()
		{
			// This must pick the same meter that connectGraph picked, which holds only while
			// DataType is unchanged since the connection.
			if (m_cvcLightMeter.DataType == 16)
            {
                m_cvcDrawGraph.DisconnectDGSList(m_cvcLightMeter2.DGSList);
            }
            else
            {
                m_cvcDrawGraph.DisconnectDGSList(m_cvcLightMeter.DGSList);
            }

            
			m_isConnectedToGraph = false;
			m_cvcDrawGraph.Refresh();
		}

		// Create pipeline from lightmeter to graph
		private void connectGraph()
		{
			// The flag is set before connecting, so it reads true even if ConnectDGSList raises an
			// error.
			m_isConnectedToGraph = true;
            if (m_cvcLightMeter.DataType == 16)
            {
                m_cvcDrawGraph.ConnectDGSList(m_cvcLightMeter2.DGSList);
            }
            else
            {
                m_cvcDrawGraph.ConnectDGSList(m_cvcLightMeter.DGSList);
            }
            
            m_cvcDrawGraph.Refresh();
		}
		
		// The lightmeter properties for a 16 bit image. The lightmeter measures a 16 bit image by default,
		// but you can configure another lightmeter, which measures an 8 bit image. 
		// Thus a new output image is needed and the AOI set.
        private void set8BitImage()
        {
            Cvb.Image.IMG img8Bit = null;
            // MapTo8Bit writes a new 8-bit image into img8Bit; ReleaseObj then ends this method's
            // use of it after the second meter has been given it.
            Cvb.Image.MapTo8Bit(m_cvImage.Image, true, ref img8Bit);
            m_cvcLightMeter2.Image = img8Bit;
            Cvb.Image.ReleaseObj(img8Bit);
        }

		// A delegate enables asynchronous calls on controls.  
		// This means the call happens in the thread that owns the control's underlying window handle, 
		// not in the thread that the call was made from.
		private delegate void Delegate();

		// The purpose of this delegate is to generalize a delegate and pass a parameter.
        // DelegateA(param) equals InvokeDelegate<SomeType>(param)
		private delegate void InvokeDelegate<T>(T param); 

		// The callback-method-delegate is executed in thread that owns the control's underlying window handle
		// This method enables setting the text of a textbox control by another thread
		private void SetLightMeterText(string text)
		{
			m_tbLightMeter.Text = text;
		}

		// Measure with the lightmeters, show the results and redraw the graph
		private void Action()
		{
			// The second meter runs only for 16-bit data, because the graph then shows its list.
			m_cvcLightMeter.Execute();
			if (m_cvcLightMeter.DataType == 16)
			{
				// The graph shows the list of the second lightmeter, which measures the 8 bit image
				m_cvcLightMeter2.Execute();
			}

			// When Action is called off the UI thread, both text updates go through Invoke; the
			// box is always cleared before SetTextToTextbox appends to it.
			if (m_tbLightMeter.InvokeRequired)
			{
				m_tbLightMeter.Invoke(new InvokeDelegate<string>(SetLightMeterText), "");
				m_tbLightMeter.Invoke(new Delegate(SetTextToTextbox));
			}
			else
			{
				SetLightMeterText("");
				SetTextToTextbox();
			}

			m_cvcDrawGraph.Refresh();
		}

		// Set lightmeter results to textbox control
		private void SetTextToTextbox()
		{
			// The text is built up by reading Text back and appending a block for each plane; it
			// relies on Action having cleared the box first.
			for (int i = 0; i <= (m_cvcLightMeter.ImageDimension - 1); i++)
			{
				m_cvcLightMeter.PlaneIndex = i;
				m_tbLightMeter.Text = m_tbLightMeter.Text + "PlaneIndex\t= " + i + "\r\n";
				m_tbLightMeter.Text = m_tbLightMeter.Text + "Datatype\t\t= " + m_cvcLightMeter.DataType + "\r\n";
				m_tbLightMeter.Text = m_tbLightMeter.Text + "Total\t\t= " + m_cvcLightMeter.SVTotal + "\r\n";
				// "{0:f}" gives fixed-point output with the culture's default number of decimals,
				// so 127.456 shows as 127.46 when that number is two.
				m_tbLightMeter.Text = m_tbLightMeter.Text + "Mean\t\t= " + String.Format("{0:f}", m_cvcLightMeter.SVMean) + "\r\n";
				m_tbLightMeter.Text = m_tbLightMeter.Text + "Mode\t\t= " + m_cvcLightMeter.SVMode + "\r\n";
				m_tbLightMeter.Text = m_tbLightMeter.Text + "Min\t\t= " + m_cvcLightMeter.SVMin + "\r\n";
				m_tbLightMeter.Text = m_tbLightMeter.Text + "Max\t\t= " + m_cvcLightMeter.SVMax + "\r\n";
				m_tbLightMeter.Text = m_tbLightMeter.Text + "Variance\t\t= " + String.Format("{0:f}", m_cvcLightMeter.SVVariance) + "\r\n";
				m_tbLightMeter.Text = m_tbLightMeter.Text + "StdDev\t\t= " + String.Format("{0:f}", m_cvcLightMeter.SVStdDev) + "\r\n\r\n";
			} 
		}

		#region Returns of CVB Controls

		// Pop-up a MessageBox with the error String got from CVImage OCX control 
		private void m_cvImage_CVCError(object sender, AxCVIMAGELib._DCVimageEvents_CVCErrorEvent e)
		{
			MessageBox.Show(e.errorString, "CV Image Control Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
        
		// Pop-up a MessageBox with the error String got from CVImage Display control 
		private void m_cvDisplay_CVCError(object sender, AxCVDISPLAYLib._DCVdisplayEvents_CVCErrorEvent e)
		{
			MessageBox.Show(e.errorString, "CV Display Control Error", MessageBoxButtons.OK, MessageBoxIcon.Error);	
		}

		// Pop-up a MessageBox with the error String got from CVC DrawGraph control
		private void m_cvcDrawGraph_CVCError(object sender, AxCVCDRAWGRAPHLib._DCVCDrawGraphEvents_CVCErrorEvent e)
		{
			MessageBox.Show(e.errorString, "CVC DrawGraph Control Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		// Pop-up a MessageBox with the error String got from CVC LightMeter control
		private void m_cvcLightMeter_CVCError(object sender, AxCVCLIGHTMETERLib._DCVCLightMeterEvents_CVCErrorEvent e)
		{
			MessageBox.Show(e.errorString, "CVC LightMeter Control Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		// Pop-up a MessageBox with the error String got from the second CVC LightMeter control
		// for a 16 bit image
		private void m_cvcLightMeter2_CVCError(object sender, AxCVCLIGHTMETERLib._DCVCLightMeterEvents_CVCErrorEvent e)
		{
			MessageBox.Show(e.errorString, "CVC LightMeter Control Error", MessageBoxButtons.OK, MessageBoxIcon.Error);		
		}

		#endregion		
	}
}
