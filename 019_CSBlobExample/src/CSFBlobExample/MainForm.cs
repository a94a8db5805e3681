/*
 * A Windows Forms demo that loads an image or acquisition driver into an image control and shows
 * it in a display control. It either runs FBlob blob analysis or shows a thresholded binary
 * preview, inside a rectangle the user drags on the display. Threshold bars and boxes, checkboxes,
 * Snap, new frames from a grab and rectangle drags all lead to DoBlobAndDisplay. That method
 * clears overlays, lets Process choose blob or binary mode and redraws the selection; each caller
 * then refreshes the display. The handlers share selectedROI, the blob handle and displayImage,
 * and a lock on the form with bClosing keeps grab callbacks from drawing once closing begins.
 */
namespace CSFBlobExample
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Text;

    using Cvb;

    /// <summary>
    /// The two scroll bars hold the threshold pair that the blob and binarise calls read; the text
    /// boxes only mirror them.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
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
        private System.Windows.Forms.CheckBox processCheckBox;
        private System.Windows.Forms.GroupBox blobGroupBox;
        private System.Windows.Forms.Button settingButton;
        private System.Windows.Forms.Button dataButton;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// Created once with the form and reused; SetupBlob hands it the current blob handle.
        /// </summary>
        private BlobSettingForm settingsDialog=new BlobSettingForm();
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
 
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Recreated as a copy of the current image on each binary pass; it is shown only while
        /// binary mode is on.
        /// </summary>
        SharedImg displayImage;
        /// <summary>
        /// Created per loaded image in SetupBlob and left unset when no valid image is loaded, so
        /// uses are guarded with IsFBlob.
        /// </summary>
        SharedFBlob blob;
        /// <summary>
        /// Bounding rectangle of the dragged selection in image coordinates, used both as the blob
        /// area and as the binarise region.
        /// </summary>
        Cvb.Image.TDRect selectedROI;
        /// <summary>
        /// Written in Form1_Closing and read in cvImg_ImageSnaped, both under the same lock.
        /// </summary>
        bool bClosing=false;

        public MainForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
    

            //
            // Add ANY constructor code after InitializeComponent call
            //
            // use CVB-environment if file name starts with "%CVB%"	
            cvImg.Filename = @"%CVB%\Tutorial\Foundation\Images\Sequences\MicroSwitch\_LoadMe.EMU";

            // openButton_Click runs the same two calls after loading another image.
            SetupUI();
            SetupBlob();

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


        /// <summary>
        /// The ActiveX display and image controls need a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main() 
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.binaryGroupBox = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lowThreshTextBox = new System.Windows.Forms.TextBox();
            this.lowThreshScrollBar = new System.Windows.Forms.HScrollBar();
            this.binaryCheckBox = new System.Windows.Forms.CheckBox();
            this.upThreshTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.upThreshScrollBar = new System.Windows.Forms.HScrollBar();
            this.cvDisp = new AxCVDISPLAYLib.AxCVdisplay();
            this.grabCheckBox = new System.Windows.Forms.CheckBox();
            this.openButton = new System.Windows.Forms.Button();
            this.snapButton = new System.Windows.Forms.Button();
            this.cvImg = new AxCVIMAGELib.AxCVimage();
            this.processCheckBox = new System.Windows.Forms.CheckBox();
            this.blobGroupBox = new System.Windows.Forms.GroupBox();
            this.settingButton = new System.Windows.Forms.Button();
            this.dataButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.binaryGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvImg)).BeginInit();
            this.blobGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // binaryGroupBox
            // 
            this.binaryGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.binaryGroupBox.Controls.Add(this.label1);
            this.binaryGroupBox.Controls.Add(this.lowThreshTextBox);
            this.binaryGroupBox.Controls.Add(this.lowThreshScrollBar);
            this.binaryGroupBox.Controls.Add(this.binaryCheckBox);
            this.binaryGroupBox.Controls.Add(this.upThreshTextBox);
            this.binaryGroupBox.Controls.Add(this.label2);
            this.binaryGroupBox.Controls.Add(this.upThreshScrollBar);
            this.binaryGroupBox.Location = new System.Drawing.Point(456, 85);
            this.binaryGroupBox.Name = "binaryGroupBox";
            this.binaryGroupBox.Size = new System.Drawing.Size(128, 152);
            this.binaryGroupBox.TabIndex = 7;
            this.binaryGroupBox.TabStop = false;
            this.binaryGroupBox.Text = "Binary Image";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 16);
            this.label1.TabIndex = 7;
            this.label1.Text = "Lower Threshold";
            // 
            // lowThreshTextBox
            // 
            this.lowThreshTextBox.Location = new System.Drawing.Point(24, 68);
            this.lowThreshTextBox.MaxLength = 3;
            this.lowThreshTextBox.Name = "lowThreshTextBox";
            this.lowThreshTextBox.Size = new System.Drawing.Size(80, 20);
            this.lowThreshTextBox.TabIndex = 6;
            this.lowThreshTextBox.Text = "128";
            this.lowThreshTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip.SetToolTip(this.lowThreshTextBox, "Pixels with grey value above this are considered as objects");
            this.lowThreshTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lowThreshTextBox_KeyPress);
            this.lowThreshTextBox.Leave += new System.EventHandler(this.lowThreshTextBox_Leave);
            // 
            // lowThreshScrollBar
            // 
            this.lowThreshScrollBar.LargeChange = 1;
            this.lowThreshScrollBar.Location = new System.Drawing.Point(8, 67);
            this.lowThreshScrollBar.Maximum = 255;
            this.lowThreshScrollBar.Name = "lowThreshScrollBar";
            this.lowThreshScrollBar.Size = new System.Drawing.Size(112, 20);
            this.lowThreshScrollBar.TabIndex = 5;
            this.lowThreshScrollBar.Value = 128;
            this.lowThreshScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.lowThreshScrollBar_Scroll);
            // 
            // binaryCheckBox
            // 
            this.binaryCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.binaryCheckBox.Location = new System.Drawing.Point(11, 16);
            this.binaryCheckBox.Name = "binaryCheckBox";
            this.binaryCheckBox.Size = new System.Drawing.Size(112, 32);
            this.binaryCheckBox.TabIndex = 4;
            this.binaryCheckBox.Text = "Show Image";
            this.toolTip.SetToolTip(this.binaryCheckBox, "Show binary image");
            this.binaryCheckBox.CheckedChanged += new System.EventHandler(this.binaryCheckBox_CheckedChanged);
            // 
            // upThreshTextBox
            // 
            this.upThreshTextBox.Location = new System.Drawing.Point(24, 116);
            this.upThreshTextBox.MaxLength = 3;
            this.upThreshTextBox.Name = "upThreshTextBox";
            this.upThreshTextBox.Size = new System.Drawing.Size(80, 20);
            this.upThreshTextBox.TabIndex = 6;
            this.upThreshTextBox.Text = "255";
            this.upThreshTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip.SetToolTip(this.upThreshTextBox, "Pixels with grey value below this are considered as objects");
            this.upThreshTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upThreshTextBox_KeyPress);
            this.upThreshTextBox.Leave += new System.EventHandler(this.upThreshTextBox_Leave);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 100);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 16);
            this.label2.TabIndex = 7;
            this.label2.Text = "Upper Threshold";
            // 
            // upThreshScrollBar
            // 
            this.upThreshScrollBar.LargeChange = 1;
            this.upThreshScrollBar.Location = new System.Drawing.Point(8, 115);
            this.upThreshScrollBar.Maximum = 255;
            this.upThreshScrollBar.Name = "upThreshScrollBar";
            this.upThreshScrollBar.Size = new System.Drawing.Size(112, 20);
            this.upThreshScrollBar.TabIndex = 5;
            this.upThreshScrollBar.Value = 255;
            this.upThreshScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.upThreshScrollBar_Scroll);
            // 
            // cvDisp
            // 
            this.cvDisp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cvDisp.Location = new System.Drawing.Point(8, 8);
            this.cvDisp.Name = "cvDisp";
            this.cvDisp.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvDisp.OcxState")));
            this.cvDisp.Size = new System.Drawing.Size(440, 376);
            this.cvDisp.TabIndex = 6;
            this.toolTip.SetToolTip(this.cvDisp, "Click and drag with left button to define an AOI. Right-click for zoom.");
            this.cvDisp.RectDraged += new System.EventHandler(this.cvDisp_RectDraged);
            // 
            // grabCheckBox
            // 
            this.grabCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grabCheckBox.Location = new System.Drawing.Point(459, 54);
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
            this.openButton.Location = new System.Drawing.Point(456, 8);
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
            this.snapButton.Location = new System.Drawing.Point(512, 53);
            this.snapButton.Name = "snapButton";
            this.snapButton.Size = new System.Drawing.Size(72, 24);
            this.snapButton.TabIndex = 8;
            this.snapButton.Text = "&Snap";
            this.toolTip.SetToolTip(this.snapButton, "Acquire single image");
            this.snapButton.Click += new System.EventHandler(this.snapButton_Click);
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
            // processCheckBox
            // 
            this.processCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.processCheckBox.Location = new System.Drawing.Point(8, 24);
            this.processCheckBox.Name = "processCheckBox";
            this.processCheckBox.Size = new System.Drawing.Size(112, 32);
            this.processCheckBox.TabIndex = 12;
            this.processCheckBox.Text = "&Process";
            this.processCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.processCheckBox, "Execute CVB Blob");
            this.processCheckBox.CheckedChanged += new System.EventHandler(this.processCheckBox_CheckedChanged);
            // 
            // blobGroupBox
            // 
            this.blobGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.blobGroupBox.Controls.Add(this.settingButton);
            this.blobGroupBox.Controls.Add(this.processCheckBox);
            this.blobGroupBox.Controls.Add(this.dataButton);
            this.blobGroupBox.Location = new System.Drawing.Point(456, 240);
            this.blobGroupBox.Name = "blobGroupBox";
            this.blobGroupBox.Size = new System.Drawing.Size(128, 144);
            this.blobGroupBox.TabIndex = 13;
            this.blobGroupBox.TabStop = false;
            this.blobGroupBox.Text = "Blob";
            // 
            // settingButton
            // 
            this.settingButton.Location = new System.Drawing.Point(8, 64);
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
            this.dataButton.Location = new System.Drawing.Point(8, 104);
            this.dataButton.Name = "dataButton";
            this.dataButton.Size = new System.Drawing.Size(112, 32);
            this.dataButton.TabIndex = 13;
            this.dataButton.Text = "&Data";
            this.toolTip.SetToolTip(this.dataButton, "View Blob data");
            this.dataButton.Click += new System.EventHandler(this.dataButton_Click);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label3.Location = new System.Drawing.Point(4, 18);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(562, 106);
            this.label3.TabIndex = 14;
            this.label3.Text = resources.GetString("label3.Text");
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(8, 390);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(575, 127);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Description";
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(592, 529);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.blobGroupBox);
            this.Controls.Add(this.cvImg);
            this.Controls.Add(this.binaryGroupBox);
            this.Controls.Add(this.openButton);
            this.Controls.Add(this.snapButton);
            this.Controls.Add(this.grabCheckBox);
            this.Controls.Add(this.cvDisp);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.Text = "C#Tutorial for CVB Blob Tool - using Blob Dll";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            this.binaryGroupBox.ResumeLayout(false);
            this.binaryGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvImg)).EndInit();
            this.blobGroupBox.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void settingButton_Click(object sender, System.EventArgs e)
        {
            // Shown modeless, so settings can change while the main window keeps working; a click
            // while it is already open does nothing.
            if (!settingsDialog.Visible)
            {
                settingsDialog.Show();
            }

        }
        private void dataButton_Click(object sender, System.EventArgs e)
        {
            // A new modal dialog on each click, given the blob handle and the display; after it
            // closes, the blob is run again and the overlays redrawn.
            BlobDataForm dataDialog=new BlobDataForm();


            dataDialog.Blob=(Cvb.Foundation.FBLOB)blob;
            dataDialog.Display=cvDisp;

            dataDialog.ShowDialog(this);
            DoBlobAndDisplay();
   			cvDisp.Refresh();
        }
		
        /// <summary>
        /// Accepts only ASCII '0' to '9', so '7' gives true while '-', '.' and control keys give
        /// false.
        /// </summary>
        internal static bool IsNumeric(char ch )
        {		
			// Check if it's a numeric value
			int ascii = (int)ch;
			
			if ( ( ascii >= (int)'0' ) && ( ascii <= (int)'9' ) )
			{
				return true;
			}
			return false;
		}
		
        private void binaryCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
			// Back to the original image; the rectangle is passed as origin (Left,Top), downward
			// corner (Left,Bottom) and rightward corner (Right,Top).
			if (!binaryCheckBox.Checked)
			{
				cvDisp.Image = cvImg.Image;
				cvDisp.SetSelectedArea( selectedROI.Left, selectedROI.Top, selectedROI.Left, selectedROI.Bottom, selectedROI.Right, selectedROI.Top );
			}
			else
			{
		        // Binary preview and blob processing exclude each other;
		        // processCheckBox_CheckedChanged clears this box in turn.
		        processCheckBox.Checked=false;
				DoBlobAndDisplay();
				cvDisp.Refresh();
			}
        }

        /// <summary>
        /// Assigning e.NewValue changes where the bar lands, so with the upper bar at 100 a drag of
        /// the lower bar to 150 stops at 100.
        /// </summary>
        private void lowThreshScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // low threshold can´t be greater than high threshold
            // adjust high threshold accordingly
            if (e.NewValue > upThreshScrollBar.Value)
            {
                e.NewValue=upThreshScrollBar.Value;
            }

            lowThreshTextBox.Text=e.NewValue.ToString();
            DoBlobAndDisplay();
            cvDisp.Refresh();
        }

        private void lowThreshTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
			// if return is pressed, jump to Leave-Event-Handler
			if (e.KeyChar=='\r')
			{
			    e.Handled=true;
				// Enter applies the value at once through the Leave logic; marking it handled
				// keeps the key out of the text box.
				lowThreshTextBox_Leave(this, null);
			}
			else
			{
				// allow only numbers and control chars, as (e.g.)backspace
				if (!IsNumeric(e.KeyChar))
				{
					// Backspace (8) still passes; every other non-digit key is dropped.
					e.Handled = ! ( e.KeyChar == 8 );
				}
			}
        }

        /// <summary>
        /// int.Parse throws on empty text, and the Value setter throws outside 0..255; the catch
        /// keeps the previous value. Typing "300" thus restores the old number, and typing 200
        /// while the upper bar is 150 ends at 150.
        /// </summary>
        private void lowThreshTextBox_Leave(object sender, System.EventArgs e)
        {
            // if value is empty or out of range use previous value
            try
            {
				// get value from textbox
                lowThreshScrollBar.Value=int.Parse(lowThreshTextBox.Text);
                
                // low threshold can´t be greater than high threshold
                // adjust high threshold accordingly
                if (lowThreshScrollBar.Value > upThreshScrollBar.Value)
                {
                    lowThreshScrollBar.Value=upThreshScrollBar.Value;
                }
            }
            catch (Exception)
            {
            }
            // in any case adjust content of textbox to maximally possible value
            lowThreshTextBox.Text = lowThreshScrollBar.Value.ToString();

            DoBlobAndDisplay();
            cvDisp.Refresh();

        }

        /// <summary>
        /// Mirror of the lower bar: with the lower bar at 80, dragging the upper bar to 40 stops at
        /// 80.
        /// </summary>
        private void upThreshScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // low threshold can´t be greater than high threshold
            // adjust high threshold accordingly
            if (e.NewValue < lowThreshScrollBar.Value)
            {
                e.NewValue=lowThreshScrollBar.Value;
            }

            upThreshTextBox.Text=e.NewValue.ToString();
            DoBlobAndDisplay();
            cvDisp.Refresh();
        }

        private void upThreshTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
			// if return is pressed, jump to Leave-Event-Handler
			if (e.KeyChar=='\r')
			{
			    e.Handled=true;
				upThreshTextBox_Leave(this, null);
			}
			else
			{
				// allow only numbers and control chars
				if (!IsNumeric(e.KeyChar))
				{
					e.Handled = ! ( e.KeyChar == 8 );
				}
			}
        }

        /// <summary>
        /// Same rules as lowThreshTextBox_Leave, but the value is raised to the lower threshold
        /// instead of lowered.
        /// </summary>
        private void upThreshTextBox_Leave(object sender, System.EventArgs e)
        {
            // if value is empty or out of range use previous value
            try
            {
				// get value from textbox
                upThreshScrollBar.Value=int.Parse(upThreshTextBox.Text);
                
                // low threshold can´t be greater than high threshold
                // adjust high threshold accordingly
                if (upThreshScrollBar.Value < lowThreshScrollBar.Value)
                {
                    upThreshScrollBar.Value=lowThreshScrollBar.Value;
                }
            }
            catch (Exception)
            {
            }
            // in any case adjust content of textbox to maximally possible value
            upThreshTextBox.Text=upThreshScrollBar.Value.ToString();
            DoBlobAndDisplay();
            cvDisp.Refresh();

        }

        private void processCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
           // Unchecking does nothing, which also makes the Checked=false below re-enter this
           // handler harmlessly.
           if (! processCheckBox.Checked)
           {
	           return;
           }
        
           // Clearing the binary box here keeps the two modes exclusive.
           binaryCheckBox.Checked=false;
           
           DoBlobAndDisplay();
           cvDisp.Refresh();

			// when grab and blob are active both, then switch to "toggle" mode
	        if( processCheckBox.Appearance==Appearance.Button)
	        {
		        processCheckBox.Checked=false;
	        }

        }

        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
 			// let the display-updates stop before the vars for the blob-tool are destroyed
			lock (this)
			{
				// If a frame is being processed under the lock, closing waits until that draw
				// ends.
				bClosing = true;
			}
       }


        /// <remarks> Initializes display and grab</remarks>
        protected void SetupUI()
        {
			// Maps the display's current selection through the image coordinate system.
			selectedROI=GetSelectedRect();
			// the following is useful, when input image is changed 
			// and former ROI is now outside of new image
			if ((selectedROI.Right-selectedROI.Left == 0 )&& (selectedROI.Bottom-selectedROI.Top == 0 ))
			{
			    selectedROI.Left = 0;
				selectedROI.Top = 0;
				selectedROI.Right = cvImg.ImageWidth-1;
				selectedROI.Bottom = cvImg.ImageHeight-1;
			}
	        cvDisp.Image=cvImg.Image;
	        // Snap and Grab are usable only when the loaded source is a grabber.
	        snapButton.Enabled=grabCheckBox.Enabled=cvImg.IsGrabber;        
	        // Thresholding needs a valid image, so the binary group is disabled otherwise.
	        binaryGroupBox.Enabled=Cvb.Image.IsImage((Cvb.Image.OBJ)cvImg.Image);

			// set to zoom with right button and draw rects with left one			
			cvDisp.RightButtonMode = CVDISPLAYLib.RightButtonMode.RB_ZOOM;
			cvDisp.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.LB_FRAME;

        }

        /// <remarks> Initializes blob-features</remarks>
        protected void SetupBlob()
        {
        	if (Cvb.Image.IsImage((Cvb.Image.OBJ)cvImg.Image))
			{
	   	     	// creates an 8-bit display-image
	        	Cvb.Image.CreateDuplicateImage((Cvb.Image.IMG)cvImg.Image, out displayImage);
				// A new handle is created for each loaded image; its area is not set here, only by
				// a rectangle drag.
				blob=new SharedFBlob(Cvb.Foundation.FBlobCreate((Cvb.Image.IMG)cvImg.Image, 0));
				
				// disable touch-border-check
				Cvb.Foundation.FBlobSetObjectTouchBorder((Cvb.Foundation.FBLOB)blob, Cvb.Foundation.BlobTouchBorderFilter.btbDisableAll);
				// The settings dialog edits this same handle, so its changes apply on the next
				// run.
				settingsDialog.Blob=(Cvb.Foundation.FBLOB)blob;
			}
		}
		
        private void cvImg_ImageSnaped(object sender, System.EventArgs e)
        {
        	// make sure a new image or its modifications are not drawn 
        	// while application closes (or stops grab)
			lock (this)
			{
				// Once closing has started, new frames are ignored.
				if (bClosing)
					return;

				DoBlobAndDisplay();
				cvDisp.Refresh();
			}
			
        }

        private void cvDisp_RectDraged(object sender, System.EventArgs e)
        {
			selectedROI=GetSelectedRect();
            // selectedROI is updated even without a blob handle, since the binary preview also
            // uses it.
            if (Cvb.Foundation.IsFBlob((Cvb.Foundation.FBLOB)blob))
            {
				Cvb.Foundation.FBlobSetArea((Cvb.Foundation.FBLOB)blob, 0, (int)selectedROI.Left, (int)selectedROI.Top, (int)selectedROI.Right, (int)selectedROI.Bottom);
			}
			DoBlobAndDisplay();
            cvDisp.Refresh();
        }

        private void openButton_Click(object sender, System.EventArgs e)
        {

            cvImg.LoadImageByDialog();
            SetupUI();
            SetupBlob();
        }

        private void grabCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            // When grabbing, the Process box becomes a normal toggle so the blob can run on each
            // frame from cvImg_ImageSnaped.
            cvImg.Grab=grabCheckBox.Checked;
            if (grabCheckBox.Checked)
            {
				// when processing and grab are active both,
				// then switch to "toggle" mode  
                processCheckBox.Appearance=Appearance.Normal;
                processCheckBox.TextAlign=ContentAlignment.MiddleLeft;
            }
            else
            {
				// when only processing (and not grab) are active both,
				// then switch to "push" 
                processCheckBox.Appearance=Appearance.Button;
                processCheckBox.TextAlign=ContentAlignment.MiddleCenter;
		        cvDisp.Refresh();
	            // fake "execution" of processing if it has to be executed
                processCheckBox_CheckedChanged(this, e);
            }
        }

        private void snapButton_Click(object sender, System.EventArgs e)
        {
            // Grab is stopped first; the result is processed only if Snap reports success.
            grabCheckBox.Checked=false;

            if (cvImg.Snap())
            {
                DoBlobAndDisplay();
	    	    cvDisp.Refresh();
            }
        }

		// create a CS-Struct from the single values of i.e. AxCvImage
		// as [Origin* + Matrix*InVec]
		private Cvb.Image.TCoordinateMap GetImageCS()
		{
			// Copies the image control's origin and 2x2 matrix into the structure
			// BoundingRectangle expects.
			Cvb.Image.TCoordinateMap iCS = new Cvb.Image.TCoordinateMap();

			iCS.OrgX = cvImg.OriginX;
			iCS.OrgY = cvImg.OriginY;
			iCS.Matrix=new Cvb.Image.TMatrix();
			iCS.Matrix.A11 = cvImg.CSA11;
			iCS.Matrix.A12 = cvImg.CSA12;
			iCS.Matrix.A21 = cvImg.CSA21;
			iCS.Matrix.A22 = cvImg.CSA22;

			return iCS;
		}


		// create an Area-Struct from the single values of AxCvDisplay
		private Cvb.Image.TArea GetSelectedArea()
		{
			Cvb.Image.TArea area = new Cvb.Image.TArea();

			// The display returns the selection as origin and two corner points.
			cvDisp.GetSelectedArea(ref area.X0, ref area.Y0,
				ref area.X1, ref area.Y1,
				ref area.X2, ref area.Y2);

			return area;
		}

		// get the bounding rect of the selected area as DRect
		private Cvb.Image.TDRect GetSelectedRect()
		{
			Cvb.Image.TDRect rect=new Cvb.Image.TDRect();
			// Yields the axis-aligned bounding rectangle of the selection in image coordinates.
			Cvb.Image.BoundingRectangle(GetSelectedArea(), GetImageCS(), ref rect);

			return rect;
		}

		// blend binary image in original image with the given threshold-values
        private void CombineImage(SharedImg img)
        {                      
            // Nothing to paste without an image.
            if ((SharedObj)img == null)
            {
                return;
            }
			// recreate and draw original
			Cvb.Image.CreateDuplicateImage((Cvb.Image.IMG)cvImg.Image, out displayImage);

			// in this case "pasting" should better be done with FBlobBinariseImage in order to have
			// only one combined image for overlay instead of additional overlays
			Cvb.Image.TArea a=new Cvb.Image.TArea();
			// The area starts at the source origin; X2 spans the ROI width and Y1 its height, e.g.
			// Left 10, Right 110, Top 20, Bottom 70 gives a 100x50 area pasted at (10,20).
			a.X0=a.Y0=a.X1=a.Y2=0;
			a.X2=selectedROI.Right - selectedROI.Left;
			a.Y1=selectedROI.Bottom - selectedROI.Top;
			                                
			Cvb.Image.CopyImageArea((Cvb.Image.IMG)img, (Cvb.Image.IMG)displayImage, 0, 0, a, (int)selectedROI.Left, (int)selectedROI.Top );
		}

		// execute blob in areas where grey-values are in given range 
        private bool ProcessBlob()
        {
            // Returns false without running unless the box is checked and a valid handle exists.
            if (( !processCheckBox.Checked) || !Cvb.Foundation.IsFBlob((Cvb.Foundation.FBLOB)blob))
            {
                return false;
            }
            
            int numberOfBlobs=0;
			// get threshold form sliders
	        Cvb.Foundation.FBlobSetObjectFeatureRange((Cvb.Foundation.FBLOB)blob, lowThreshScrollBar.Value, upThreshScrollBar.Value);
	        // process blob
            Cvb.Foundation.FBlobExec((Cvb.Foundation.FBLOB)blob);
            Cvb.Foundation.FBlobGetNumBlobs((Cvb.Foundation.FBLOB)blob, ref numberOfBlobs);
			// Sorting happens after the count, and the labels below follow the sorted indices.
			Cvb.Foundation.FBlobSort((Cvb.Foundation.FBLOB)blob);

			int d;
			double execTime=0;
			Cvb.Foundation.FBlobGetExecTime((Cvb.Foundation.FBLOB)blob, ref execTime);
			// Seconds become milliseconds in the status text, e.g. 0.0123 shows " 12.3ms".
			cvDisp.StatusUserText=String.Format(" {0:0.0#}ms", execTime*1000);


			// label (index-numbers) on center of blobs
			int center_x=0, center_y=0;
			for (d=0 ; d< numberOfBlobs ; d++ )
			{
					Cvb.Foundation.FBlobGetCenter((Cvb.Foundation.FBLOB)blob, d, ref center_x, ref center_y );
					// Each blob gets its index as a label at its center.
					cvDisp.AddLabel(d.ToString(), false, 255, d, center_x, center_y);
			}
			
			// A grab would replace the results before they could be viewed, so Data stays off
			// while grabbing.
			dataButton.Enabled=(numberOfBlobs>0)&&(!cvImg.Grab);

			return true;
        }

        private void DoBlobAndDisplay()
        {
            // Overlays go first so labels from the previous run do not pile up.
            cvDisp.RemoveAllOverlays();
            Process();
			// Redraws the selection frame that was removed with the overlays.
			cvDisp.SetSelectedArea( selectedROI.Left, selectedROI.Top, selectedROI.Left, selectedROI.Bottom, selectedROI.Right, selectedROI.Top );
        }

		// create and display binary image
        private bool ProcessBinary()
        {
            if (! binaryCheckBox.Checked)
            {
	            return false;
            }

			// create and display binary image
			SharedImg binImg=null;
			// A one-plane image of the full source size receives the binary result.
			Cvb.Image.CreateGenericImage(1, cvImg.ImageWidth, cvImg.ImageHeight, false, ref binImg);
            // Call of Binarise draws bin.Img of original in are of selected rect PLUS checks if out of image bounds
			Cvb.Foundation.FBlobBinariseImage((Cvb.Image.IMG)cvImg.Image, ref selectedROI, 0, lowThreshScrollBar.Value, upThreshScrollBar.Value, (Cvb.Image.IMG)binImg);
			CombineImage(binImg);
			
			// remove info on status-bar (prior to display attach the binary image)
			cvDisp.StatusUserText=" ";
            dataButton.Enabled=false;

			return true;
		}

        /// <remarks> Select active mode (i.e. blob) and process it</remarks>
        protected void Process()
        {
            // Off by default; it is turned back on below only when there are results to show.
            dataButton.Enabled=false;

            if (processCheckBox.Checked || Cvb.Foundation.IsFBlob((Cvb.Foundation.FBLOB)blob))
            {
                ProcessBlob();
                // Data shows the results of the last run: only when it found blobs and no grab
                // replaces them.
                int numberOfBlobs=0;
                // Reads the count from the last run even when ProcessBlob returned early, so
                // earlier results stay viewable.
                Cvb.Foundation.FBlobGetNumBlobs((Cvb.Foundation.FBLOB)blob, ref numberOfBlobs);
                dataButton.Enabled=(numberOfBlobs>0)&&(!cvImg.Grab);
            }
            
            if (binaryCheckBox.Checked)
            {
                ProcessBinary();
                // Shows the composite of original and binary pasted by CombineImage.
                cvDisp.Image=(long)(SharedObj)displayImage;
            }
            else
            {
                cvDisp.Image=cvImg.Image;
            }
        }
    }
}
