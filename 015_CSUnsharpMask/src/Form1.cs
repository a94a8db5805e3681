/*
 * A Windows Forms demo that sharpens a loaded or grabbed image with an unsharp-mask style
 * pipeline, showing the source on the left display and the result on the right. Form1_Load loads a
 * default image, creates the stopwatch, sets up the UI and runs the pipeline once. After that, the
 * pipeline reruns when Execute is clicked, when the dilation size changes, or when a grabbed image
 * arrives. It builds an edge mask from Prewitt gradients of the image and its negative, optionally
 * dilates and smooths that mask, then mixes a sharpened copy at edges with the original elsewhere.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace CSUnsharpMask
{
/// <summary>
/// Summary description for Form1.
/// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Stopwatch handle shared by three methods: Form1_Load creates it before the first
        /// pipeline run, bExecute_Click times each run on watch 0, and Form1_Closed destroys it.
        /// </summary>
        private Cvb.Utilities.TIMEWATCH Timer;
        private System.ComponentModel.Container components;

        // Controls
        private AxCVIMAGELib.AxCVimage axCVimage;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Form1());
        }
        //=============================================================================

        public Form1()
        {
            InitializeComponent();
        }
        //=============================================================================

        protected override void Dispose( bool disposing )
        {
            if( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        //=============================================================================

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.axCVimage = new AxCVIMAGELib.AxCVimage();
            this.axCVdisplay1 = new AxCVDISPLAYLib.AxCVdisplay();
            this.axCVdisplay2 = new AxCVDISPLAYLib.AxCVdisplay();
            this.bOpen = new System.Windows.Forms.Button();
            this.bExecute = new System.Windows.Forms.Button();
            this.cbGrab = new System.Windows.Forms.CheckBox();
            this.nudDilationMask = new System.Windows.Forms.NumericUpDown();
            this.label = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.axCVimage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDilationMask)).BeginInit();
            this.SuspendLayout();
            // 
            // axCVimage
            // 
            this.axCVimage.Enabled = true;
            this.axCVimage.Location = new System.Drawing.Point(480, 392);
            this.axCVimage.Name = "axCVimage";
            this.axCVimage.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVimage.OcxState")));
            this.axCVimage.Size = new System.Drawing.Size(32, 32);
            this.axCVimage.TabIndex = 0;
            this.axCVimage.ImageSnaped += new System.EventHandler(this.axCVimage1_ImageSnaped);
            // 
            // axCVdisplay1
            // 
            this.axCVdisplay1.Location = new System.Drawing.Point(8, 8);
            this.axCVdisplay1.Name = "axCVdisplay1";
            this.axCVdisplay1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay1.OcxState")));
            this.axCVdisplay1.Size = new System.Drawing.Size(448, 384);
            this.axCVdisplay1.TabIndex = 1;
            // 
            // axCVdisplay2
            // 
            this.axCVdisplay2.Location = new System.Drawing.Point(464, 8);
            this.axCVdisplay2.Name = "axCVdisplay2";
            this.axCVdisplay2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay2.OcxState")));
            this.axCVdisplay2.Size = new System.Drawing.Size(448, 384);
            this.axCVdisplay2.TabIndex = 2;
            // 
            // bOpen
            // 
            this.bOpen.Location = new System.Drawing.Point(8, 400);
            this.bOpen.Name = "bOpen";
            this.bOpen.Size = new System.Drawing.Size(80, 24);
            this.bOpen.TabIndex = 3;
            this.bOpen.Text = "Open Image";
            this.bOpen.Click += new System.EventHandler(this.bOpen_Click);
            // 
            // bExecute
            // 
            this.bExecute.Location = new System.Drawing.Point(184, 400);
            this.bExecute.Name = "bExecute";
            this.bExecute.Size = new System.Drawing.Size(80, 24);
            this.bExecute.TabIndex = 4;
            this.bExecute.Text = "Execute";
            this.bExecute.Click += new System.EventHandler(this.bExecute_Click);
            // 
            // cbGrab
            // 
            this.cbGrab.Location = new System.Drawing.Point(96, 404);
            this.cbGrab.Name = "cbGrab";
            this.cbGrab.Size = new System.Drawing.Size(80, 16);
            this.cbGrab.TabIndex = 5;
            this.cbGrab.Text = "Grab";
            this.cbGrab.CheckedChanged += new System.EventHandler(this.cbGrab_CheckedChanged);
            // 
            // nudDilationMask
            // 
            this.nudDilationMask.Location = new System.Drawing.Point(400, 400);
            this.nudDilationMask.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudDilationMask.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDilationMask.Name = "nudDilationMask";
            this.nudDilationMask.Size = new System.Drawing.Size(48, 20);
            this.nudDilationMask.TabIndex = 8;
            this.nudDilationMask.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudDilationMask.ValueChanged += new System.EventHandler(this.nudDilationMask_ValueChanged);
            // 
            // label
            // 
            this.label.Location = new System.Drawing.Point(293, 403);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(104, 16);
            this.label.TabIndex = 7;
            this.label.Text = "Mask Dilation Size";
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(922, 432);
            this.Controls.Add(this.nudDilationMask);
            this.Controls.Add(this.label);
            this.Controls.Add(this.cbGrab);
            this.Controls.Add(this.bExecute);
            this.Controls.Add(this.bOpen);
            this.Controls.Add(this.axCVdisplay2);
            this.Controls.Add(this.axCVdisplay1);
            this.Controls.Add(this.axCVimage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "C# Demo showing how to implement Unsharp Mask operations";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Closed += new EventHandler(Form1_Closed);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.axCVimage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDilationMask)).EndInit();
            this.ResumeLayout(false);

        }
        //=============================================================================

        // UI
        private CheckBox cbGrab;
        private Button bExecute;
        private Button bOpen;
        private AxCVDISPLAYLib.AxCVdisplay axCVdisplay2;
        private NumericUpDown nudDilationMask;
        private Label label;
        private AxCVDISPLAYLib.AxCVdisplay axCVdisplay1;
        //=============================================================================
        #region " UI support routines"
        private void SetupUI()
        {
            // The left display shows the same image object the source control holds, so it sees
            // each new frame without being reassigned.
            axCVdisplay1.Image = axCVimage.Image;
        
            //enable or disable the grab checkbox
            if(axCVimage.IsGrabber == true)
                cbGrab.Enabled = true;
            else
                cbGrab.Enabled = false;
        }
        //=============================================================================

        private void bOpen_Click(object sender, System.EventArgs e)
        {
            // Unchecking raises cbGrab_CheckedChanged, which turns the control's Grab off before
            // the dialog opens; SetupUI runs only if the dialog returns true, so cancelling keeps
            // the previous image.
            cbGrab.Checked = false;		//clicking the open button will stop the grab
            if(axCVimage.LoadImageByDialog())
                SetupUI();
        }
        //=============================================================================

        private void Form1_Load(object sender, System.EventArgs e)
        {
            // Order matters here: the image and the stopwatch must both exist before
            // bExecute_Click runs, because it reads both.
            axCVimage.LoadImage(@"%CVB%\\Tutorial\\Clara.bmp");
            Cvb.Utilities.TWCreate(out Timer);
            SetupUI();
            bExecute_Click(sender, e);
        }
        //=============================================================================

        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling leaves the form open until the user unchecks Grab, so Form1_Closed and
            // its stopwatch release only run once grabbing has stopped.
            if(axCVimage.Grab)
            {
                MessageBox.Show("Stop grab before closing the application!");
                e.Cancel = true;
            }
        }
        //=============================================================================

        #endregion
        //=============================================================================

        private void Form1_Closed(object sender, EventArgs e)
        {
            Cvb.Utilities.TWDestroy(Timer);
        }

        private void bExecute_Click(object sender, System.EventArgs e)
        {
            double t = 0.0;

            // Start timer
            Cvb.Utilities.TWStartStopWatch(Timer, 0);

            // The wrapper is built from the control's current image on every run, so grabbed
            // frames are processed as they arrive rather than a stored copy.
            Cvb.SharedImg imgSrc = new Cvb.SharedImg(axCVimage.Image);
            Cvb.SharedImg imgNegate = null;
            // Invert source image
            Cvb.Foundation.NegateImage(imgSrc, ref imgNegate);

            Cvb.SharedImg imgHFilter = null;
            Cvb.SharedImg imgHFilterNeg = null;
            Cvb.SharedImg imgHFilterSum = null;

            Cvb.SharedImg imgVFilter = null;
            Cvb.SharedImg imgVFilterNeg = null;
            Cvb.SharedImg imgVFilterSum = null;
            Cvb.SharedImg imgAllFilterSum = null;

            // Calculate gradient image
            Cvb.Foundation.FilterPrewittHorizontal(imgSrc, ref imgHFilter);
            // The same filter is run on the negative image, and adding both results combines the
            // edge responses of the image and its inverse into one gradient magnitude per
            // direction.
            Cvb.Foundation.FilterPrewittHorizontal(imgNegate, ref imgHFilterNeg);
            Cvb.Foundation.AddImages(imgHFilter, imgHFilterNeg, false, ref imgHFilterSum);
            Cvb.Foundation.FilterPrewittVertical(imgSrc, ref imgVFilter);
            Cvb.Foundation.FilterPrewittVertical(imgNegate, ref imgVFilterNeg);
            Cvb.Foundation.AddImages(imgVFilter, imgVFilterNeg, false, ref imgVFilterSum);
            Cvb.Foundation.AddImages(imgHFilterSum, imgVFilterSum, false, ref imgAllFilterSum);

            Cvb.SharedImg imgGradient = null;

            // With a size of 1, dilation and the 5x5 low-pass are skipped and the raw gradient sum
            // becomes the mask. Example: a value of 5 gives a 5x5 cross with its anchor at 2,2,
            // since 5/2 truncates to 2; the maximum of 50 gives an anchor at 25.
            if(nudDilationMask.Value != 1) 
            {
                // create mask out of calculated gradient image
                Cvb.SharedImg imgDilation = null;
                Cvb.Foundation.DilateImage(imgAllFilterSum, Cvb.Foundation.MorphologyMask.MM_Cross, (int)nudDilationMask.Value, (int)nudDilationMask.Value, (int)nudDilationMask.Value / 2, (int)nudDilationMask.Value / 2, IntPtr.Zero, ref imgDilation);
                Cvb.Foundation.FilterLoPass(imgDilation, Cvb.Foundation.FilterMask.FM_5x5, ref imgGradient);
            } 
            else 
            {
                // Here the mask is the same image as the gradient sum, not a copy; its own wrapper
                // takes a share and releases it, as the other branch's filter result does.
                imgGradient = new Cvb.SharedImg((Cvb.Image.IMG)imgAllFilterSum);
            }

            Cvb.SharedImg imgNoGradient = null;
            // Invert mask
            Cvb.Foundation.NegateImage(imgGradient, ref imgNoGradient);

            Cvb.SharedImg imgSharpen = null;
            // The sharpened copy covers the whole image; the mask decides where it is used.
            Cvb.Foundation.FilterSharpening(imgSrc, ref imgSharpen);

            Cvb.SharedImg imgMulOrg = null;
            Cvb.SharedImg imgMulSharpen = null;

            // Calculate image: at gradients the sharpened image is used, elsewhere the original image is kept
            Cvb.Foundation.MultiplyImages(imgSrc, imgNoGradient, true, ref imgMulOrg);
            // The two weights are the mask and its negation, so edge pixels lean toward the
            // sharpened value and flat areas toward the original.
            Cvb.Foundation.MultiplyImages(imgSharpen, imgGradient, true, ref imgMulSharpen);
            Cvb.SharedImg imgDst = null;
            // The measured time covers the image operations only; showing the result and writing
            // the status text come after the stopwatch is read.
            Cvb.Foundation.AddImages(imgMulOrg, imgMulSharpen, false, ref imgDst);

            // Stop timer and read elapsed time
            Cvb.Utilities.TWReadStopWatch(Timer, 0, out t);

            //display result image
            axCVdisplay2.Image = imgDst;
            //write processing time
            axCVdisplay2.StatusUserText = "Processing took " + t.ToString("F2") + " ms";
        }

        private void nudDilationMask_ValueChanged(object sender, EventArgs e)
        {
            // Every change of the spin box reruns the whole pipeline at once, with no separate
            // Execute click needed.
            bExecute_Click(sender, e);
        }

        private void axCVimage1_ImageSnaped(object sender, System.EventArgs e)
        {
            // The pipeline runs synchronously inside this event, so the left display is refreshed
            // first to show the frame that is about to be processed.
            axCVdisplay1.Refresh();
            //process
            bExecute_Click(sender, e);
            //Check and process the next awaited image
            Cvb.Utilities.ProcessQueue(Handle);
        }

        private void cbGrab_CheckedChanged(object sender, System.EventArgs e)
        {
            // The checkbox state is written straight to the control's Grab property, which
            // Form1_Closing reads back.
            axCVimage.Grab = cbGrab.Checked;
        }
    }
}
