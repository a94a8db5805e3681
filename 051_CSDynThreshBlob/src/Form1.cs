/*
 * A window loads or grabs an image, runs dynamic thresholding on it, optionally negates the binary
 * result, then runs blob analysis and draws each blob's bounding box as a rectangle overlay on the
 * second display. All paths lead to bExecute_Click: the numeric boxes and radio buttons push their
 * value into the thresholding or blob control and rerun it, and each snapped frame reruns it too.
 * Form1_Load must set the control parameters and create the stopwatch before SetupUI triggers the
 * first run. The stopwatch is destroyed on close, and closing is refused while grabbing.
 */
namespace CSDynThreshBlob {
  using System;
  using System.Drawing;
  using System.ComponentModel;
  using System.Windows.Forms;
  using Cvb;

  public class Form1 : System.Windows.Forms.Form {
    // global resources used in this sample app   
    private Cvb.Utilities.TIMEWATCH Timer;
    
    // private member variables
    private AxCVDISPLAYLib.AxCVdisplay axCVdisplay1;

    private System.ComponentModel.Container components = null;

    // UI 
    private AxCVIMAGELib.AxCVimage axCVimage1;
    private AxCVDISPLAYLib.AxCVdisplay axCVdisplay2;
    private AxThresholdingLib.AxThresholding axThresholding1;
    private AxFBLOBLib.AxFBlob axFBlob1;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.NumericUpDown nudWindowSize;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.NumericUpDown nudThreshold;
    private System.Windows.Forms.Button bExecute;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.RadioButton optWhite;
    private System.Windows.Forms.RadioButton optBlack;

    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.NumericUpDown nudMinBlobSize;
    private System.Windows.Forms.NumericUpDown nudMaxBlobSize;
    private System.Windows.Forms.Button bLoad;
    private System.Windows.Forms.CheckBox cbGrab;
    
    // Constructor  
    public Form1() {
      InitializeComponent();
    }

    // Clean up any resources being used.
    protected override void Dispose( bool disposing ) {
      if ( disposing ) {
        if (components != null) {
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
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label2 = new System.Windows.Forms.Label();
      this.nudThreshold = new System.Windows.Forms.NumericUpDown();
      this.label1 = new System.Windows.Forms.Label();
      this.nudWindowSize = new System.Windows.Forms.NumericUpDown();
      this.bExecute = new System.Windows.Forms.Button();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.label4 = new System.Windows.Forms.Label();
      this.nudMaxBlobSize = new System.Windows.Forms.NumericUpDown();
      this.label5 = new System.Windows.Forms.Label();
      this.nudMinBlobSize = new System.Windows.Forms.NumericUpDown();
      this.optBlack = new System.Windows.Forms.RadioButton();
      this.axFBlob1 = new AxFBLOBLib.AxFBlob();
      this.axThresholding1 = new AxThresholdingLib.AxThresholding();
      this.optWhite = new System.Windows.Forms.RadioButton();
      this.label3 = new System.Windows.Forms.Label();
      this.axCVimage1 = new AxCVIMAGELib.AxCVimage();
      this.bLoad = new System.Windows.Forms.Button();
      this.cbGrab = new System.Windows.Forms.CheckBox();
      this.axCVdisplay2 = new AxCVDISPLAYLib.AxCVdisplay();
      this.axCVdisplay1 = new AxCVDISPLAYLib.AxCVdisplay();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudWindowSize)).BeginInit();
      this.groupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxBlobSize)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudMinBlobSize)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.axFBlob1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.axThresholding1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.axCVimage1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay1)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.nudThreshold);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.nudWindowSize);
      this.groupBox1.Location = new System.Drawing.Point(8, 267);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(144, 80);
      this.groupBox1.TabIndex = 5;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Dynamic Thresholding";
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(8, 48);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(72, 16);
      this.label2.TabIndex = 3;
      this.label2.Text = "Threshold";
      // 
      // nudThreshold
      // 
      this.nudThreshold.Location = new System.Drawing.Point(88, 48);
      this.nudThreshold.Maximum = new System.Decimal(new int[] {
                                                                 50,
                                                                 0,
                                                                 0,
                                                                 0});
      this.nudThreshold.Minimum = new System.Decimal(new int[] {
                                                                 50,
                                                                 0,
                                                                 0,
                                                                 -2147483648});
      this.nudThreshold.Name = "nudThreshold";
      this.nudThreshold.Size = new System.Drawing.Size(48, 20);
      this.nudThreshold.TabIndex = 2;
      this.nudThreshold.Value = new System.Decimal(new int[] {
                                                               10,
                                                               0,
                                                               0,
                                                               0});
      this.nudThreshold.ValueChanged += new System.EventHandler(this.nudThreshold_ValueChanged);
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(8, 24);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(72, 16);
      this.label1.TabIndex = 1;
      this.label1.Text = "Window Size";
      // 
      // nudWindowSize
      // 
      this.nudWindowSize.Location = new System.Drawing.Point(88, 24);
      this.nudWindowSize.Maximum = new System.Decimal(new int[] {
                                                                  200,
                                                                  0,
                                                                  0,
                                                                  0});
      this.nudWindowSize.Minimum = new System.Decimal(new int[] {
                                                                  3,
                                                                  0,
                                                                  0,
                                                                  0});
      this.nudWindowSize.Name = "nudWindowSize";
      this.nudWindowSize.Size = new System.Drawing.Size(48, 20);
      this.nudWindowSize.TabIndex = 0;
      this.nudWindowSize.Value = new System.Decimal(new int[] {
                                                               13,
                                                               0,
                                                               0,
                                                               0});
      this.nudWindowSize.ValueChanged += new System.EventHandler(this.nudWindowSize_ValueChanged);
      // 
      // bExecute
      // 
      this.bExecute.Location = new System.Drawing.Point(248, 276);
      this.bExecute.Name = "bExecute";
      this.bExecute.Size = new System.Drawing.Size(72, 24);
      this.bExecute.TabIndex = 6;
      this.bExecute.Text = "Execute";
      this.bExecute.Click += new System.EventHandler(this.bExecute_Click);
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.label4);
      this.groupBox2.Controls.Add(this.nudMaxBlobSize);
      this.groupBox2.Controls.Add(this.label5);
      this.groupBox2.Controls.Add(this.nudMinBlobSize);
      this.groupBox2.Controls.Add(this.optBlack);
      this.groupBox2.Controls.Add(this.axFBlob1);
      this.groupBox2.Controls.Add(this.axThresholding1);
      this.groupBox2.Controls.Add(this.optWhite);
      this.groupBox2.Controls.Add(this.label3);
      this.groupBox2.Controls.Add(this.axCVimage1);
      this.groupBox2.Location = new System.Drawing.Point(8, 352);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(314, 80);
      this.groupBox2.TabIndex = 7;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Blob Detection";
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(149, 55);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(104, 16);
      this.label4.TabIndex = 7;
      this.label4.Text = "Maximum Blob Size";
      // 
      // nudMaxBlobSize
      // 
      this.nudMaxBlobSize.Location = new System.Drawing.Point(253, 55);
      this.nudMaxBlobSize.Maximum = new System.Decimal(new int[] {
                                                                   20000,
                                                                   0,
                                                                   0,
                                                                   0});
      this.nudMaxBlobSize.Minimum = new System.Decimal(new int[] {
                                                                   1,
                                                                   0,
                                                                   0,
                                                                   -2147483648});
      this.nudMaxBlobSize.Name = "nudMaxBlobSize";
      this.nudMaxBlobSize.Size = new System.Drawing.Size(48, 20);
      this.nudMaxBlobSize.TabIndex = 6;
      this.nudMaxBlobSize.Value = new System.Decimal(new int[] {
                                                                150,
                                                                0,
                                                                0,
                                                                0});
      this.nudMaxBlobSize.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
      // 
      // label5
      // 
      this.label5.Location = new System.Drawing.Point(149, 23);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(104, 16);
      this.label5.TabIndex = 5;
      this.label5.Text = "Minimum Blob Size";
      // 
      // nudMinBlobSize
      // 
      this.nudMinBlobSize.Location = new System.Drawing.Point(253, 23);
      this.nudMinBlobSize.Maximum = new System.Decimal(new int[] {
                                                                   20000,
                                                                   0,
                                                                   0,
                                                                   0});
      this.nudMinBlobSize.Minimum = new System.Decimal(new int[] {
                                                                   1,
                                                                   0,
                                                                   0,
                                                                   -2147483648});
      this.nudMinBlobSize.Name = "nudMinBlobSize";
      this.nudMinBlobSize.Size = new System.Drawing.Size(48, 20);
      this.nudMinBlobSize.TabIndex = 4;
      this.nudMinBlobSize.Value = new System.Decimal(new int[] {
                                                                10,
                                                                0,
                                                                0,
                                                                0});
      this.nudMinBlobSize.ValueChanged += new System.EventHandler(this.nudMinBlobSize_ValueChanged);
      // 
      // optBlack
      // 
      this.optBlack.Checked = true;
      this.optBlack.Location = new System.Drawing.Point(80, 53);
      this.optBlack.Name = "optBlack";
      this.optBlack.Size = new System.Drawing.Size(56, 16);
      this.optBlack.TabIndex = 2;
      this.optBlack.TabStop = true;
      this.optBlack.Text = "Black";
      this.optBlack.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
      // 
      // axFBlob1
      // 
      this.axFBlob1.Enabled = true;
      this.axFBlob1.Location = new System.Drawing.Point(112, 20);
      this.axFBlob1.Name = "axFBlob1";
      this.axFBlob1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axFBlob1.OcxState")));
      this.axFBlob1.Size = new System.Drawing.Size(32, 32);
      this.axFBlob1.TabIndex = 4;
      // 
      // axThresholding1
      // 
      this.axThresholding1.Enabled = true;
      this.axThresholding1.Location = new System.Drawing.Point(80, 20);
      this.axThresholding1.Name = "axThresholding1";
      this.axThresholding1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axThresholding1.OcxState")));
      this.axThresholding1.Size = new System.Drawing.Size(32, 32);
      this.axThresholding1.TabIndex = 3;
      // 
      // optWhite
      // 
      this.optWhite.Location = new System.Drawing.Point(8, 53);
      this.optWhite.Name = "optWhite";
      this.optWhite.Size = new System.Drawing.Size(56, 16);
      this.optWhite.TabIndex = 1;
      this.optWhite.Text = "White";
      this.optWhite.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(8, 24);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(56, 23);
      this.label3.TabIndex = 0;
      this.label3.Text = "Objects";
      // 
      // axCVimage1
      // 
      this.axCVimage1.Enabled = true;
      this.axCVimage1.Location = new System.Drawing.Point(48, 20);
      this.axCVimage1.Name = "axCVimage1";
      this.axCVimage1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVimage1.OcxState")));
      this.axCVimage1.Size = new System.Drawing.Size(32, 32);
      this.axCVimage1.TabIndex = 1;
      this.axCVimage1.ImageSnaped += new System.EventHandler(this.axCVimage1_ImageSnaped);
      // 
      // bLoad
      // 
      this.bLoad.Location = new System.Drawing.Point(160, 276);
      this.bLoad.Name = "bLoad";
      this.bLoad.Size = new System.Drawing.Size(72, 24);
      this.bLoad.TabIndex = 8;
      this.bLoad.Text = "Load Image";
      this.bLoad.Click += new System.EventHandler(this.bLoad_Click);
      // 
      // cbGrab
      // 
      this.cbGrab.Location = new System.Drawing.Point(160, 313);
      this.cbGrab.Name = "cbGrab";
      this.cbGrab.Size = new System.Drawing.Size(50, 16);
      this.cbGrab.TabIndex = 9;
      this.cbGrab.Text = "Grab";
      this.cbGrab.CheckedChanged += new System.EventHandler(this.cbGrab_CheckedChanged);
      // 
      // axCVdisplay2
      // 
      this.axCVdisplay2.Location = new System.Drawing.Point(328, 8);
      this.axCVdisplay2.Name = "axCVdisplay2";
      this.axCVdisplay2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay2.OcxState")));
      this.axCVdisplay2.Size = new System.Drawing.Size(456, 424);
      this.axCVdisplay2.TabIndex = 2;
      // 
      // axCVdisplay1
      // 
      this.axCVdisplay1.Location = new System.Drawing.Point(8, 8);
      this.axCVdisplay1.Name = "axCVdisplay1";
      this.axCVdisplay1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay1.OcxState")));
      this.axCVdisplay1.Size = new System.Drawing.Size(312, 252);
      this.axCVdisplay1.TabIndex = 0;
      // 
      // Form1
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(794, 439);
      this.Controls.Add(this.cbGrab);
      this.Controls.Add(this.bLoad);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.bExecute);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.axCVdisplay2);
      this.Controls.Add(this.axCVdisplay1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.Name = "Form1";
      this.Text = "C# FBlob and Dynamic Threshold Demo";
      this.Load += new System.EventHandler(this.Form1_Load);
      this.Closed += new System.EventHandler(this.Form1_Closed);
      this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
      this.groupBox1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudWindowSize)).EndInit();
      this.groupBox2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxBlobSize)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudMinBlobSize)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.axFBlob1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.axThresholding1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.axCVimage1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay1)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    // The main entry point for the application.
    [STAThread]
    static void Main() {
       Application.EnableVisualStyles();
       Application.Run( new Form1() );
    }

    // setup up all UI components 
    private void Form1_Load(object sender, System.EventArgs e) {
      axCVdisplay1.DirectDrawEnabled = true;
      axCVdisplay2.DirectDrawEnabled = true;

      axCVimage1.LoadImage("%CVB%\\Tutorial\\Foundation\\Images\\DynamicThreshold\\_LoadMe.emu");

      // init the timer
      Cvb.Utilities.TWCreate(out Timer);

      // The controls start from the values the form shows.
      axThresholding1.MaskSize = (int)nudWindowSize.Value;
      // The threshold box allows -50 to 50 and the window box 3 to 200, both with whole values, so
      // the int casts keep the shown number.
      axThresholding1.Threshold = (int)nudThreshold.Value;
      axFBlob1.FilterBlobSizeMin = (int)nudMinBlobSize.Value;
      axFBlob1.FilterBlobSizeMax = (int)nudMaxBlobSize.Value;

      SetupUI();
      // Checking Grab here fires cbGrab_CheckedChanged, which starts acquisition after the first
      // analysis has run.
      cbGrab.Checked = true;
    }

    //
    // Setup UI after resources are initialized or re-initialized. This method
    // can be called each time a new image is opened. 
    //
    private void SetupUI() {
      axCVdisplay1.Image = axCVimage1.Image;
      axCVdisplay2.Image = axCVimage1.Image;
      axThresholding1.ImageIn = axCVimage1.Image;

      // The Grab checkbox is usable only when the loaded image source can grab.
      if (axCVimage1.IsGrabber == true) cbGrab.Enabled = true;
      else cbGrab.Enabled = false;

      // Runs the analysis at once, so the second display shows the result for the newly assigned
      // image.
      bExecute_Click(null, null);
    }

    // 
    // Free any resources when closing the form
    // 
    private void Form1_Closed(object sender, System.EventArgs e) {
      // Pairs with TWCreate in Form1_Load. This runs only when Form1_Closing did not cancel the
      // close.
      Cvb.Utilities.TWDestroy(Timer);
    }

    private void nudWindowSize_ValueChanged(object sender, System.EventArgs e) {
      axThresholding1.MaskSize = (int)nudWindowSize.Value;
      bExecute_Click(sender, e);
    }

    private void nudThreshold_ValueChanged(object sender, System.EventArgs e) {
      axThresholding1.Threshold = (int)nudThreshold.Value;
      bExecute_Click(sender, e);
    }

    // Run the analysis on one image 
    private void bExecute_Click(object sender, System.EventArgs e) {
      double					time_ms;
      int						i;
      // point has three entries to match the pixel list created with 3 below. Entries 0 and 1 take
      // x and y, and entry 2 stays 0.
      double[]					point = new double[3];
      SharedPixelList			pixels_shared;
      SharedImg					image_shared = null;

      // point object for overlay execution
      pixels_shared = new SharedPixelList(Cvb.Image.CreatePixelList(3));

      // start the timer   
      Cvb.Utilities.TWStartStopWatch(Timer, 0);

      // execute the threshold 
      axThresholding1.Execute();

      // Negate the image based on thresholding results, if required. 
      if (optBlack.Checked == true) {
        // With Black selected, the thresholded output is negated into a new image for the blob
        // control. With White, the thresholding output handle is wrapped and shared instead.
        Cvb.Foundation.NegateImage(axThresholding1.ImageOut, ref image_shared);
      } else {
        image_shared = new SharedImg(new IntPtr(axThresholding1.ImageOut));
        Cvb.Image.ShareImage(image_shared);
      }

      // The blob control and the second display both use image_shared from whichever branch ran.
      axFBlob1.Image = image_shared;

      // execute the blob analysis  
      axFBlob1.Execute();

      // read the timer 
      Cvb.Utilities.TWReadStopWatch(Timer, 0, out time_ms);

      // create an overlay for the blob
      axCVdisplay2.ManualDisplayRefresh = true;
      // Manual refresh batches the clear and all the overlay additions into one redraw when it is
      // switched off below.
      axCVdisplay2.RemoveAllOverlays();

      // Use overlay to display the blob
      for (i = 0; i < axFBlob1.BlobCount; i++) {

        // Clean-up the shared pixel list
        Cvb.Image.RemoveAllPixels(pixels_shared);

        // Get the pixel list
        axFBlob1.BlobIndex = i;

        // The two pixels are the bounding box corners. For example, X0=10, Y0=20, X1=40, Y1=35
        // gives the points (10,20) and (40,35), which the Rectangle overlay spans.
        point[0] = axFBlob1.BlobBoundingBoxX0;
        point[1] = axFBlob1.BlobBoundingBoxY0;
        Cvb.Image.AddPixel(pixels_shared, point);

        point[0] = axFBlob1.BlobBoundingBoxX1;
        point[1] = axFBlob1.BlobBoundingBoxY1;
        Cvb.Image.AddPixel(pixels_shared, point);
      
        // Overlays were cleared above, so only this run's boxes show. Each one is labeled with its
        // blob index.
        axCVdisplay2.AddOverlayObjectNET2("Rectangle", "Blob " + i.ToString(), false, false, 255, 255, false, i, pixels_shared, 0);
      }
      axCVdisplay2.ManualDisplayRefresh = false;

      // display the resulting image 
      axCVdisplay2.Image = image_shared;
      // time_ms covers thresholding, negate or share, and blob execution. ExecutionTime is scaled
      // by 1000 to show beside it in ms.
      axCVdisplay2.StatusUserText = "Composite Processing took " + time_ms.ToString("F3") + " ms " +
        "(FBlob only: " + (axFBlob1.ExecutionTime * 1000).ToString("F3") + " ms)";
    }

    private void opt_CheckedChanged(object sender, System.EventArgs e) {
      // UI handler 
      if (((RadioButton)sender).Checked == true) {
        // Switching options fires CheckedChanged on both buttons. Only the newly checked one
        // reruns, so the analysis runs once per switch.
        bExecute_Click(null, null);
      }
    }

    private void nudMinBlobSize_ValueChanged(object sender, System.EventArgs e) {
      axFBlob1.FilterBlobSizeMin = (int)nudMinBlobSize.Value;
      bExecute_Click(sender, e);
    }

    /// <summary>
    /// Handles the maximum blob size box. Both size boxes allow -1 to 20000.
    /// </summary>
    private void numericUpDown1_ValueChanged(object sender, System.EventArgs e) {
      axFBlob1.FilterBlobSizeMax = (int)nudMaxBlobSize.Value;
      bExecute_Click(sender, e);
    }

    private void bLoad_Click(object sender, System.EventArgs e) {

      // Grab is switched off through cbGrab_CheckedChanged before a new image may be loaded. If
      // the dialog is cancelled, the previous image and results remain.
      cbGrab.Checked = false;

      // load an image file 
      if (axCVimage1.LoadImageByDialog() == true) 
        SetupUI();
    }

    private void cbGrab_CheckedChanged(object sender, System.EventArgs e) {
      // Grab button changed 
      axCVimage1.Grab = cbGrab.Checked;
    }

    // 
    // Event handler for snap events 
    // 
    private void axCVimage1_ImageSnaped(object sender, EventArgs e) {
      axCVdisplay1.Refresh();
      // Each snapped frame refreshes the live display and is analyzed again.
      bExecute_Click(sender, e);
    }

    // Ensure proper Cvb resource clean-up
    private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
      if (axCVimage1.Grab == true) {
        MessageBox.Show("Stop grab before closing the application!");
        // Closing is cancelled until the user unchecks Grab.
        e.Cancel = true;
      }
    }
  }
}
