using Cvb;
using System;
using System.Windows.Forms;
using System.Collections;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace VBNetSchapefinder2
{
    public partial class Form1 : Form
    {
        // All classes representing handles to objects must implement the IDisposable interface.
        // The Dispose method of that interface is used to release the handle to the object.
        private SharedImg img;
        //Rectangle of match pattern
        private int m_lL;
        private int m_lT;
        private int m_lR;
        private int m_lB;
        //Match pattern
        private ShapeFinder.SF m_sf;
        //time measurement
        private Utilities.TIMEWATCH timeHandle;
        private ArrayList searchResults;

        public Form1()
        {
            Load += Form1_Load;
            Closing += Form1_Closing;

            searchResults = new ArrayList();
            Application.EnableVisualStyles();
            InitializeComponent();
        }

        [STAThread]
        public static void Main()
        {
            Application.Run(new Form1());
        }

        private void cbOpen_Click(object sender, EventArgs e)
        {
            // load an image
            cbImg.LoadImageByDialog();
            // Make Handles to shared images
            SetupUI();
            // Initial state for Grab Mode
            cbGrab.CheckState = CheckState.Unchecked;

        }

        private void SetupUI()
        {
            //Make Shared images from CM_IMG handles
            if (img != null)
            {
                img.Dispose();
            }
            img = new SharedImg(new IntPtr(cbImg.Image));

            //Pass CVIMAGE handle to display
            cbDisp.Image = cbImg.Image;

            //Train is possible
            if (cbImg.Image != 0L)
            {
                cbTrain.Enabled = true;
            }
            else
            {
                cbTrain.Enabled = false;
            }

            //Snap is possible
            cbSnap.Enabled = cbImg.IsGrabber;

            //Continued mode is not possible until we trained 
            cbContinued.Enabled = false;
            // Clearing the check box also raises cbContinued_CheckedChanged, which turns grabbing
            // off.
            cbContinued.Checked = false;

            //Set grab mode (after clearing Continued search, whose handler enables Grab)
            cbGrab.Enabled = cbImg.IsGrabber;

            //Set display mode
            cbDisp.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.cvDispRect;
            // model display
            cbDispModel.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.cvDispZoomIn;
            //for image
            cbDisp.RightButtonMode = CVDISPLAYLib.RightButtonMode.cvDispLabel;
            // for model
            cbDispModel.RightButtonMode = CVDISPLAYLib.RightButtonMode.cvDispOrigSize;

            // Set the selection rectangle for training and searching
            m_lT = 0;
            m_lL = 0;
            // The default rectangle is inclusive and covers the whole image; checked makes an
            // overflow throw instead of wrapping.
            m_lR = checked(cbImg.ImageWidth - 1);
            m_lB = checked(cbImg.ImageHeight - 1);
            // if we load a new image , we will reset the previous selected area
            cbDisp.SetSelectedArea(m_lL, m_lT, m_lL, m_lB, m_lR, m_lT);

            //Remove any labels
            cbDisp.RemoveAllLabels();
            cbDisp.StatusUserText = " ";

            //Initialize time measurement
            Utilities.TWCreate(out timeHandle);
            // A new stopwatch is created every time SetupUI runs, including after each training.
            Utilities.TWSetUnit(timeHandle, Utilities.TTWUNIT.Ms);
        }

        private void cbTrain_Click(object sender, EventArgs e)
        {
            int rot;
            SharedImg tempImg = null;
            int cx ;
            int cy ;

            int minPoints = 20;
            int noiseThreshold = 100;

            rot = 0;

            // Train center = center of image
            cx = checked((int)Math.Round((double)m_lL + (m_lR - m_lL) / 2.0));
            // The model origin is the rectangle center, rounded; for 10..31 that is 10 + 21/2 =
            // 20.5, which Math.Round takes to 20 (banker's rounding).
            cy = checked((int)Math.Round((double)m_lT + (m_lB - m_lT) / 2.0));

            ShapeFinder.SF sf;

            var symParams = new ShapeFinder.SF2.TSymmetryParams();
            //parameters for Contour based shapefinder
            symParams.A0 = -180.0;
            symParams.A1 = 180.0;
            symParams.R0 = 1.0;
            symParams.R1 = 1.0;
            symParams.ContrastMode = ShapeFinder.SF2.TSymmetryParams.ContrastModeEnum.Both;

            // Create SF2'ShapeFinder
            sf = ShapeFinder.SF2.CreateSF2(Image.ToCvbIMG((Image.IMG)cbImg.Image), 0, cx, cy, 0.0, 1.0, m_lL - cx, m_lT - cy, m_lR - cx, m_lB - cy, minPoints, noiseThreshold, symParams, null);

            // Creat a training image
            checked
            {
                // The map copies the inclusive rectangle, so its size is right-left+1 by
                // bottom-top+1; a full 640x480 image gives 0..639 and 0..479, i.e. 640x480.
                Image.CreateImageMap(Image.ToCvbIMG((Image.IMG)cbImg.Image), m_lL, m_lT, m_lR, m_lB, m_lR - m_lL + 1, m_lB - m_lT + 1, ref tempImg);
            }
            

            //Display the model
            cbDispModel.Image = (long)tempImg;

            // Shared Images must be disposed , if not counter will be inreased and memory not freeed
            
            tempImg.Dispose();
            tempImg = null;

            //Now update the match pattern
            UpdateSF(sf);

            // we train , so we must reset image for the right righ display type
            SetupUI();

            //Search is now possible
            cbSearch.Enabled = true;

            //And Continuedmode ?
            if (cbImg.IsGrabber)
            {
                cbContinued.Enabled = true;
            }
            else
            {
                cbContinued.Enabled = false;
            }

        }

        private void UpdateSF(ShapeFinder.SF SF)
        {
            // The constructor values are set again by the properties below; only the record fields
            // assigned there are confirmed.
            var p = new ShapeFinder.SF2.TSearchAllParams(10, int.MaxValue, int.MaxValue, 100, 10, 78, 2);    // Initialize record

            // A null model leaves the current m_sf and its search parameters unchanged.
            if (SF != null)
            {
                p.MaxNumSolutions = 100;        // Maximum Solutions of the search
                p.MinimalThreshold = 10;        // Threshold of correlation value
                p.RelativeThreshold = 78;       // Relative threashold only for detecting
                p.Precision = 2;                // Subpixel position; 2 = appr. 1/20 pixel

                // Only one match pattern at any time, free the old one
                if (m_sf != null)
                {
                    // The previous model is released before the new one replaces m_sf, so only one
                    // shape model is held at a time.
                    ShapeFinder.ReleaseSF(ref m_sf);
                }
                //Insert the new pattern
                m_sf = SF;
                //And set search parameters
                ShapeFinder.SF2.SetSF2SearchAllPars(m_sf, p);
            }
        }

        private void cbSearch_Click(object sender, EventArgs e)
        {
            // we want to use SF2, there are Shapefinder from contour

            double fElapsed;
            int k;
            SharedPixelList pixel = null;
            // Measure GET-Time for buffer
            Utilities.TWStartStopWatch(timeHandle, 0);

            // Get image of display and search
            if (ShapeFinder.SF2.SF2Search(m_sf, Image.ToCvbIMG((Image.IMG)cbImg.Image), 0, m_lL, m_lT, m_lR, m_lB, ref pixel))
            {
                // Stop time measurement
                Utilities.TWReadStopWatch(timeHandle, 0, out fElapsed);

                //Repaint display
                cbDisp.RemoveAllLabels();
                // List the result
                checked
                {
                    double[] res;
                    // Each pixel list entry gives x, y, quality and angle in res[0..3]; the label
                    // id is the list index k.
                    for (k = 0; k <= Image.PixelListCount((Image.PIXELLIST)pixel) - 1; k++)
                    {
                        res = new double[6];
                        Image.ListPixelEx((Image.PIXELLIST)pixel, k, ref res);
                        string angle = string.Format("Q={0:0.0#} A={1:0.0#}", res[2], res[3]);
                        cbDisp.AddLabel(angle, false, 255, k, (int)Math.Round(res[0]), (int)Math.Round(res[1]));
                    }
                }

               // The pixel list is disposed only when the search succeeded; on failure it is not
               // touched here.
               pixel.Dispose();
               // The elapsed time covers the search and listing of results, since the watch is
               // read right after SF2Search.
               cbDisp.StatusUserText =  ' ' + fElapsed.ToString("0.00") + " ms";

                } else
                {
                // Pattern not found
                cbDisp.StatusUserText = "Error while searching";
            }
        }

        private void cbSnap_Click(object sender, EventArgs e)
        {
            cbDisp.RemoveAllLabels();

            // Grab off
            if (cbGrab.CheckState == CheckState.Checked)
            {
                // Live grab is stopped before a single snap, and the check box is cleared to
                // match.
                cbImg.Grab = false;
                cbGrab.CheckState = CheckState.Unchecked;
            }

            // grab image
            cbImg.Snap();
            // Update display
            cbDisp.Refresh();
            // Search is possible if a matchpattern is trained
              if (m_sf != null)
            {
                cbSearch.Enabled = true;
            } else
            {
                cbSearch.Enabled = false;
            }
            // Ready for training
            cbTrain.Enabled = true;
            // Search from a image source is always possible
            if (m_sf != null)
            {
                cbContinued.Enabled = true;
            }
            // Uncheck continued search
            cbContinued.CheckState = CheckState.Unchecked;

        }

        private void cbGrab_CheckedChanged(object sender, EventArgs e)
        {

            // Grab follows the check box; any state other than Unchecked turns acquisition on.
            cbImg.Grab =  cbGrab.CheckState > 0;

            // repaint
            cbDisp.RemoveAllLabels();
            if (cbGrab.Checked)
            {
                // While grabbing live, training and searching are blocked because the image
                // changes under them.
                cbSearch.Enabled = false;
                cbTrain.Enabled = false;
                cbContinued.Enabled = false;
            }
            else
            {
                // Set ctrls follows to m_sf variable
                // until we do not grab, we can start a search if a matchpattern exists
                if (m_sf != null)
                {
                    cbSearch.Enabled = true;
                    cbContinued.Enabled = true;
                }
                else
                {
                    cbSearch.Enabled = false;
                }

                cbTrain.Enabled = true;
            }

        }

        private void cbImg_ImageSnaped(object sender, EventArgs e)
        {
            //Refresh display
            cbDisp.Refresh();
            checked
            {
                //If continued mode search
                if (cbContinued.Checked)
                {
                    // With continued search on, every snapped frame runs a full search on this
                    // frame before the next event is handled.
                    cbSearch_Click(sender, e);
                }

                // Pending window messages are processed here so the form stays responsive while
                // frames arrive continuously.
                Utilities.ProcessQueue(Handle);
            }

        }

        private void cbDisp_RectDraged(object sender, EventArgs e)
        {
            // Remove search results
            cbDisp.RemoveAllLabels();
            double left = 0, top = 0, right = 0, bottom = 0;
            // GetSelectedArea returns three corners; the unused corner coordinates land in this
            // scratch variable, so only top-left, bottom-left and bottom-right feed the rectangle.
            double dump = 0;
            //New train rect is available
            cbDisp.GetSelectedArea(ref left, ref top, ref dump, ref bottom, ref right, ref dump);
            m_lL = checked((int)Math.Round(left));
            m_lT = checked((int)Math.Round(top));
            m_lR = checked((int)Math.Round(right));
            m_lB = checked((int)Math.Round(bottom));
        }

        private void cbContinued_CheckedChanged(object sender, EventArgs e)
        {
            // if continued grab of image 
            cbImg.Grab = cbContinued.Checked;
            // turn off GUI 
            cbTrain.Enabled = !cbContinued.Checked;
            cbSearch.Enabled = !cbContinued.Checked;
            cbGrab.Enabled = !cbContinued.Checked;
            // Continued search drives acquisition itself, so the separate Grab check box is
            // cleared and disabled to avoid two owners of cbImg.Grab.
            cbGrab.Checked = false;

        }

        private void Form1_Load(object sender, EventArgs e)
        {
            cbDisp.Image = cbImg.Image;
            SetupUI();
            // Search stays disabled until a model exists, because SetupUI does not touch cbSearch.
            cbSearch.Enabled = false;

        }

        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Releases the stopwatch created by the most recent SetupUI call.
            Utilities.TWDestroy(timeHandle);
        }
    }
}
