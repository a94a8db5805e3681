using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Cvb;
using System.ComponentModel;

namespace CSPseudoColorMultiThreading
{
    #region MainForm
    /// <summary>
    /// Main form.
    /// </summary>
    public partial class MainForm : Form
    {
        #region Data

        /// <summary>
        /// LUT levels.
        /// </summary>
        double[] _LUTLevels = { 0.0, 42.0, 86.0, 128.0, 170.0, 221.0, 255.0 };
        /// <summary>
        /// LUT1.
        /// </summary>
        double[][] _LUT1 =
            { 
                 new double[] {0,140,255,255,255,255,255},
                 new double[] {0,  0, 70,125,230,240,255},
                 new double[] {0,170, 80,  0, 50,128,255}
            };
        /// <summary>
        /// LUT2.
        /// </summary>
        double[][] _LUT2 = 
            { 
                 new double[] {0,  0,  0,205,255,255,255},
                 new double[] {0, 85,135,205,185, 35,255},
                 new double[] {0,185,205,  0, 45, 45,255}
            };
        /// <summary>
        /// Returns the selected LUT.
        /// </summary>
        double[][] SelectedLUT
        {
            // All three tables pair element by element with _LUTLevels, so each must hold exactly
            // seven values; a grey value between two levels gets a value interpolated between the
            // two entries, e.g. grey 64 in LUT1 red lies halfway from 42 to 86 and maps to 140 +
            // (255 - 140) / 2 = 197.5.
            get
            {
                // Read on each call, so a radio button change takes effect at the next processing
                // run without further handling.
                return (radioButtonLUT1.Checked ? _LUT1 : _LUT2);
            }
        }

        /// <summary>
        /// BackgroundWorker wait for the first channel.
        /// </summary>
        EventWaitHandle _BGW1Wait = new EventWaitHandle(false, EventResetMode.AutoReset);
        /// <summary>
        /// BackgroundWorker wait for the second channel.
        /// </summary>
        EventWaitHandle _BGW2Wait = new EventWaitHandle(false, EventResetMode.AutoReset);
        /// <summary>
        /// BackgroundWorker wait for the third channel.
        /// </summary>
        EventWaitHandle _BGW3Wait = new EventWaitHandle(false, EventResetMode.AutoReset);

        #endregion

        #region MainForm()

        /// <summary>
        /// Constructor.
        /// </summary>
        public MainForm()
        {
            // Initialize the form.
            InitializeComponent();

            // Each preview is a ramp through all 256 grey values coloured by one table; the
            // displays are assigned inside the using blocks, before the local references are
            // disposed.
            using (SharedImg image1 = this.CreateSampleImage(this._LUT1))
            using (SharedImg image2 = this.CreateSampleImage(this._LUT2))
            {
                //Associate the images with the LUT displays.
                this.axCVdisplayLUT1.Image = image1;
                this.axCVdisplayLUT2.Image = image2;
            }

            // Load image.
            if (!this.axCVimage.LoadImage("%CVB%Tutorial\\Foundation\\Videos\\Gobi640 HotMug (xvid).avi"))
            {
                // The form still opens when this fails; later processing then works on whatever
                // image the control holds.
                MessageBox.Show("Failed to load default image file!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// The image has been loaded, paused, grabbed or closed.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        void axCVimage_ImageUpdated(object sender, EventArgs e)
        {
            // send the new image to the Display control for updating
            this.axCVdisplay.Image = this.axCVimage.Image;
            // Grabbing is only offered when the loaded source can deliver live frames.
            this.checkBoxGrab.Enabled = this.axCVimage.IsGrabber;
        }

        /// <summary>
        /// A single image has been grabbed in pause mode.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        private void axCVimage1_ImageSnaped(object sender, EventArgs e)
        {
            // Processing.
            this.Processing((Cvb.Image.IMG)this.axCVimage.Image);
            // Processing sets the display image, and Refresh makes each snapped frame show up at
            // once.
            this.axCVdisplay.Refresh();
        }

        /// <summary>
        /// Load image file button clicked.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        private void buttonLoadImage_Click(object sender, EventArgs e)
        {
            // A cancelled or failed dialog also lands here.
            if (!this.axCVimage.LoadImageByDialog())
            {
                MessageBox.Show("Failed to load image file!", "Warning", 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Unchecking raises CheckedChanged when the box was checked, which stops grabbing and
            // reprocesses the current image.
            this.checkBoxGrab.Checked = false;
        }

        /// <summary>
        /// Save Image button clicked.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        private void buttonSaveImage_Click(object sender, EventArgs e)
        {
            // Saves the image showing in the Display control.
            if (!this.axCVdisplay.SaveImageByDialog())
            {
                MessageBox.Show("Failed to save image file!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Process button clicked.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        private void buttonProcess_Click(object sender, EventArgs e)
        {
            // The selected table is read now, so switching tables needs another click to show.
            this.Processing((Cvb.Image.IMG)this.axCVimage.Image);
        }

        /// <summary>
        /// Grab checkbox checked changed.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        private void checkBoxGrab_CheckedChanged(object sender, EventArgs e)
        {
            // Enable or disable grab mode.
            this.axCVimage.Grab = this.checkBoxGrab.Checked;

            // Processing.
            if (!checkBoxGrab.Checked)
            {
                // Only the still image is processed here; while grabbing, each snapped frame is
                // processed by the snap handler.
                Processing((Cvb.Image.IMG)this.axCVimage.Image);
            }
        }

        #endregion

        #region Processing

        /// <summary>
        /// Creates a 20 pixel high image with 256 grey values.
        /// </summary>
        /// <param name="LUT">The used LUT</param>
        /// <returns>The image</returns>
        SharedImg CreateSampleImage(double[][] LUT)
        {
            // We need a temporary image.
            SharedImg greyImage = null;

            // The ramp is 256 pixels wide and 20 high, so pixel column x carries grey value x.
            try
            {
                // Create the source image.
                Foundation.CreateGreyRamp(256, 20, 1, 8, false, false, 0.0, 1.0, true, false, ref greyImage);

                // Use the shared version of your processing function
                return this.ApplyLUTSequential(LUT, greyImage);
            }
            finally
            {
                // We need to release the image.
                if (greyImage != null)
                {
                    // ApplyLUTSequential returns a new concatenated image, so the ramp is no
                    // longer needed once it returns.
                    greyImage.Dispose();
                }
            }
        }

        /// <summary>
        /// Sequential LUT transformation
        /// </summary>
        /// <param name="LUT">LUT to be used</param>
        /// <param name="image">image to be processed</param>
        /// <returns>The pseudo color image</returns>
        SharedImg ApplyLUTSequential(double[][] LUT, Image.IMG image)
        {
            // One single-channel result per colour plane, in red, green, blue order to match the
            // table rows.
            SharedImg[] resultImages = new SharedImg[3];
            try
            {
                // converting the grey image to pseudo color image with the Foundation function ApplyLUTLinear
                for (int i = 0; i < resultImages.Count(); i++)
                {
                    // A negative return code means failure, and results already made are still
                    // released in the finally block.
                    if (Cvb.Foundation.ApplyLUTLinear(image, 0, _LUTLevels.Count(), _LUTLevels, LUT[i], ref resultImages[i]) < 0)
                    {
                        MessageBox.Show("Failed to apply LUT", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                }
                // The concatenated image is built with the second argument true, so the channel
                // images are disposed below whether or not it succeeded.
                SharedImg resultImage = null;
                // concatenate the resulting single-channel images to a three-channel image using Image.CreateConcatenatedImage function 
                if (!Image.CreateConcatenatedImage(resultImages, true, ref resultImage))
                {
                    MessageBox.Show("Failed to create concatenated image!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                return resultImage;
            }
            finally
            {
                // Runs on every path, including the early null returns.
                foreach (SharedImg img in resultImages)
                {
                    if (img != null)
                    {
                        img.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Processes the image by applying a LUT.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event data.</param>
        void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is always a BGWorkerData built by Processing, and each worker writes
            // only its own OutputImage field.
            BGWorkerData data = e.Argument as BGWorkerData;
            Cvb.Foundation.ApplyLUTLinear(data.InputImage, 0, _LUTLevels.Count(), _LUTLevels, data.LUT, ref data.OutputImage);
            // Set is the only completion signal; if ApplyLUTLinear throws, the handle is never set
            // and the waiting UI thread blocks.
            data.BGWWait.Set();   // notify the main thread that processing was finished. 
        }

        /// <summary>
        /// Multithreaded LUT transformation.
        /// </summary>
        /// <param name="inputImage">Image to be processed.</param>
        void Processing(Image.IMG inputImage)
        {
            // Each worker gets its own data object and wait handle, so all three channels run on
            // the same input image concurrently.
            List<BGWorkerData> bgWorkerData = new List<BGWorkerData>() {new BGWorkerData (inputImage, SelectedLUT[0], null, _BGW1Wait), 
                                                                        new BGWorkerData (inputImage, SelectedLUT[1], null, _BGW2Wait),
                                                                        new BGWorkerData (inputImage, SelectedLUT[2], null, _BGW3Wait)
            };

            SharedImg outImage = null;
            Utilities.TIMEWATCH tw;
            // The stopwatch is created before the try so the finally block can always destroy it.
            Utilities.TWCreate(out tw);//Timer element for SDK's Time Watch function
            try
            {
                // Measured time covers starting the workers and waiting on all three, not the
                // concatenation below.
                double time = 0.0;
                // Timer resolution (MilliSeconds)
                Utilities.TWSetUnit(tw, Utilities.TTWUNIT.TWU_MS);
                // Start the watch.
                Utilities.TWStartStopWatch(tw, 0);
                // start the processing of each channel in a different thread
                backgroundWorker1.RunWorkerAsync(bgWorkerData[0]);
                // Each BackgroundWorker runs one job at a time; starting one that is still busy
                // throws, so every run must wait for all three before another begins.
                backgroundWorker2.RunWorkerAsync(bgWorkerData[1]);
                backgroundWorker3.RunWorkerAsync(bgWorkerData[2]);
                // wait for all processing threads to be completed
                _BGW1Wait.WaitOne();     
                // Waits in fixed order; the total wait ends when the slowest channel finishes,
                // whatever the order of completion.
                _BGW2Wait.WaitOne();
                _BGW3Wait.WaitOne();
                // Time in milliseconds, set by the unit chosen above.
                Utilities.TWReadStopWatch(tw, 0, out time);
                // Set label to content of timer.
                this.Invoke(
                    (Action)delegate
                    {
                        // Formatted with four decimals, e.g. 3.14159 becomes "3.1416 ms".
                        this.labelProcTime.Text = string.Format(time.ToString("#0.0000") + " ms");
                    });

                // Passing false here leaves the channel images to the finally block, which
                // disposes them itself.
                if (!Image.CreateConcatenatedImage(new SharedImg[]{bgWorkerData[0].OutputImage,bgWorkerData[1].OutputImage,bgWorkerData[2].OutputImage}, false, ref outImage))
                {
                    MessageBox.Show("Error CreateConcatenatedImage.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The finally block still releases the channel images and the stopwatch.
                    return;
                }
                // Hand the image data to the display control.
                this.axCVdisplay.Image = outImage;
            }
            finally
            {
                // Destroy time watch even if an exception occurred.
                Utilities.TWDestroy(tw);
                // Destroy image (always!!)
                if (bgWorkerData[0].OutputImage != null)
                {
                    // Each channel is released separately, so one null output does not keep the
                    // others alive.
                    bgWorkerData[0].OutputImage.Dispose();
                }
                // Destroy image (always!!)
                if (bgWorkerData[1].OutputImage != null)
                {
                    bgWorkerData[1].OutputImage.Dispose();
                }
                // Destroy image (always!!)
                if (bgWorkerData[2].OutputImage != null)
                {
                    bgWorkerData[2].OutputImage.Dispose();
                }
                // Destroy image (always!!)
                if (outImage != null)
                {
                    // The display is assigned this image before it is disposed here, just as the
                    // previews are in the constructor.
                    outImage.Dispose();
                }
            }
        }
        #endregion
    }

    #endregion

    #region BGWorkerData
    /// <summary>
    /// Class to transfer communication for Threads.
    /// </summary>
    internal class BGWorkerData
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inImage">Input image.</param>
        /// <param name="lut">LUT.</param>
        /// <param name="outImage">Output image.</param>
        /// <param name="wait">Wait handle.</param>
        public BGWorkerData(Image.IMG inImage, double[] lut, SharedImg outImage, EventWaitHandle wait)
        {
            // Plain field holder; OutputImage starts null and is filled by the worker through its
            // ref argument.
            this.InputImage = inImage;
            this.LUT = lut;
            this.OutputImage = outImage;
            this.BGWWait = wait;
        }
        /// <summary>
        /// The input image.
        /// </summary>
        public Image.IMG InputImage;
        /// <summary>
        /// The LUT.
        /// </summary>
        public double[] LUT;
        /// <summary>
        /// The output image.
        /// </summary>
        public SharedImg OutputImage;
        /// <summary>
        /// The wait handle.
        /// </summary>
        public EventWaitHandle BGWWait;
    }
    #endregion
}
