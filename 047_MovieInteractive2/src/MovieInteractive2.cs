/*
 * Runs a background acquisition loop on an image taken from an input base, and provides a popup
 * form that shows the image's GenICam node map. The constructor checks that the image supports
 * Grab2, PingPong or Grabber acquisition, keeps its own reference to it and fills one CAcqParams
 * object that the thread shares. Begin starts the driver and a thread for the first supported
 * interface; End sets Cancel under the shared lock, joins the thread and then stops the driver.
 * Each loop pass holds the lock while it gets a frame, optionally stores a timestamp as metadata
 * and calls the event, whose false result ends the loop.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

// load vcLIB (iCVUtilities, iCVImg)
using CVib = Cvb;

// timestamp defines
using CVutil = Cvb.Utilities;

namespace MovieInteractive2
{
    internal class CAcquisition : IDisposable
    {
        /// <summary>
        /// Reference taken with ShareImage in the constructor and released in Dispose; Begin and
        /// End return int.MaxValue once it is no longer a valid image.
        /// </summary>
        private CVib.Image.IMG m_Img;
        private CAcqParams m_Params;
        /// <summary>
        /// Created anew by each successful Begin and joined by End.
        /// </summary>
        private Thread m_ctAcquistion;
        /// <summary>
        /// Keeps Begin from starting a second thread and End from stopping twice.
        /// </summary>
        private bool m_bRunning;
        private IInputBase m_TheBase;
        private object m_Lock = new object();
        private long m_n64Timestart;
        private CVutil.TIMEWATCH m_tw = (CVutil.TIMEWATCH)IntPtr.Zero;

        //---------
        public CAcquisition(IInputBase TheBase, MyEventBool theEvent)
        {
            //check device type -> if correct device accepted or exception occurs
            CVib.Image.IMG Img = TheBase.TheImage;
            // The three interfaces are checked in the same order in Begin, End and the thread
            // procs, so an image supporting several always uses Grab2 first, then PingPong.
            if (CVib.Image.IsImage(Img)
                && (CVib.Driver.IGrab2.CanGrab2(Img) || CVib.Driver.IPingPong.CanPingPong(Img) || CVib.Driver.IGrabber.CanGrabber(Img)))
            {
                m_TheBase = TheBase;
                m_Img = TheBase.TheImage;
                // Adds a reference so the image stays valid for this object until Dispose releases
                // it.
                CVib.Image.ShareImage(m_Img);
            }
            else
            {
                throw new ArgumentException(); //no usable IMG -> internal error, should NOT occur
            }

            // The stopwatch is created and started here and passed to the thread through
            // Params.TW.
            CVutil.TWCreate(out m_tw);
            CVutil.TWSetUnit(m_tw, (CVutil.TTWUNIT)CVutil.tTWUTime);
            CVutil.TWStartStopWatch(m_tw, (short)CVutil.tTWStart);
            // the common params to pass to the acq-thread
            m_Params = new CAcqParams();
            // m_Params is the single object shared with the worker thread: End writes Cancel, and
            // the loop reads it.
            m_Params.theEvent = theEvent;
            m_Params.theImage = m_Img;
            m_Params.Cancel = false;
            m_Params.theBase = m_TheBase;
            m_Params.TW = m_tw;
            m_Params.Timestart = m_n64Timestart;

            m_bRunning = false;

            double d = 0;
            // A status query that returns 0 is taken to mean the camera reports timestamps, so
            // GetTimestamp reads the driver value instead of the system clock.
            if (CVib.Driver.IGrab2.G2GetGrabStatus(m_TheBase.TheImage, CVib.Driver.IGrab2.TGrabInfoCMD.GRAB_INFO_TIMESTAMP, out d) == 0)
            {
                m_Params.CanCameraTimestamp = true;
            }
            else
            {
                m_Params.CanCameraTimestamp = false;
            }
        }

        ~CAcquisition()
        {
            // Dispose is not suppressed for the finalizer, so it may run twice; zeroing m_Img
            // after release makes the second run do nothing.
            Dispose();
        }

        public void Dispose()
        {
            if ((IntPtr)(CVib.Image.OBJ)m_Img != IntPtr.Zero) CVib.Image.ReleaseObj(m_Img);
            m_Img = (CVib.Image.IMG)IntPtr.Zero;
        }

        //-----------------
        public int Begin()
        {           
            // Result is 0 on success or when already running, int.MaxValue without a valid image,
            // otherwise the driver's start code; the thread starts only when that code is 0.
            int rc = 0;
            
            if (!CVib.Image.IsImage(m_Img)) return int.MaxValue;
            if (m_bRunning) return 0; //already running

            if (CVib.Driver.IGrab2.CanGrab2(m_Img))
            {
                rc = CVib.Driver.IGrab2.G2Grab(m_Img);
                if (rc == 0)
                {
                    m_ctAcquistion = new Thread(ThreadProcGrab2);
                    // The params object is passed as the thread argument and cast back inside the
                    // thread proc.
                    m_ctAcquistion.Start(m_Params);
                    m_bRunning = true;
                }
            }
            else if (CVib.Driver.IPingPong.CanPingPong(m_Img))
            {
                rc = CVib.Driver.IPingPong.StartPingPong(m_Img);
                if (rc == 0)
                {
                    m_ctAcquistion = new Thread(ThreadProcPingPong);
                    m_ctAcquistion.Start(m_Params);
                    m_bRunning = true;
                }
            }
            else if (CVib.Driver.IGrabber.CanGrabber(m_Img))
            {
                //no start required
                m_ctAcquistion = new Thread(ThreadProcGrabber);
                m_ctAcquistion.Start(m_Params);
                m_bRunning = true;
                rc = 0;
            }
            
            return rc;
        }

        //---------------
        public int End()
        {
            int rc = 0;

            if (!CVib.Image.IsImage(m_Img)) return int.MaxValue;
            if (!m_bRunning) return 0; //not running

            // If the callback already ended the loop, the thread has finished and there is nothing
            // to cancel or join. A thread waiting for a frame or for the lock is alive too.
            if (m_ctAcquistion.IsAlive)
            {
                //stop thread loop
                lock (m_Params.theLock)
                {
                    // Cancel is set while holding the lock the loop holds around each frame, so it
                    // changes only between frames; the loop sees it on its next condition check.
                    m_Params.Cancel = true;
                }
                //wait until FinishBatch is called
                m_ctAcquistion.Join();
            }

            // Cleared even when the loop ended on its own, so a later Begin can start again.
            m_bRunning = false;

            // The driver is stopped only after the thread has finished, so no wait or snap call is
            // still pending on the image.
            if (CVib.Driver.IGrab2.CanGrab2(m_Img))
            {
                //finish grab
                rc = CVib.Driver.IGrab2.G2Freeze(m_Img, true);
            }
            else if (CVib.Driver.IPingPong.CanPingPong(m_Img))
            {
                //finish PingPong
                rc = CVib.Driver.IPingPong.WaitPingPong(m_Img, 5000);
                // Waits up to 5000 ms for the running PingPong transfer, then makes the last
                // buffer the current image.
                CVib.Driver.IPingPong.UpdatePingPong(m_Img);
            }
            else if (CVib.Driver.IGrabber.CanGrabber(m_Img))
            {
                rc = 0;
            }

            return rc;
        }


        /// <summary>
        /// Camera path returns the raw driver value with a suffix, e.g. 12345 gives "12345 Ticks";
        /// otherwise the local time in the current culture's default format is followed by its
        /// milliseconds, e.g. "... + 250ms".
        /// </summary>
        public static string GetTimestamp(CAcqParams theParams)
        {
            if (theParams.CanCameraTimestamp)
            {
                double d = 0;
                CVib.Driver.IGrab2.G2GetGrabStatus(theParams.theImage, CVib.Driver.IGrab2.TGrabInfoCMD.GRAB_INFO_TIMESTAMP, out d);
                return (d.ToString() + " Ticks");
            }
            else
            {
                DateTime time = DateTime.Now;
                string textTime = time + " + " + time.Millisecond + "ms";
                return textTime;
            }
        }


        //----------------------
        // static thread run methode
        public static void ThreadProcGrab2(object data)
        {
            int rc = 0;
            CAcqParams Params = (CAcqParams)data;
            // Cancel is read without the lock; the check only happens between passes.
            while (!Params.Cancel)
            {
                // If the image is not valid or lacks Grab2, the loop does nothing but yield until
                // Cancel is set.
                if (CVib.Image.IsImage(Params.theImage)
                    && CVib.Driver.IGrab2.CanGrab2(Params.theImage))
                {
                    //synchronize to image
                    lock (Params.theLock)
                    {
                        //wait for next image
                        rc = CVib.Driver.IGrab2.G2Wait(Params.theImage);
                        // A negative wait result skips the metadata and the event for that pass.
                        if (rc >= 0)
                        {
                            // A new timestamp is stored only when the base asks for metadata and
                            // the previous value has been consumed.
                            if (Params.theBase.GenerateMetaData && !Params.theBase.MetaDataAvailable)
                            {
                                Params.theBase.MetaData = CAcquisition.GetTimestamp(Params);
                            }

                            bool Validate = true;

                            //call external events
                            if (Params.theEvent != null)
                                Validate = Params.theEvent.Invoke();

                            // Breaking out releases the lock and ends the thread; m_bRunning stays
                            // true until End, which then finds the thread dead and skips the join.
                            if (!Validate) break; //leave loop
                        }
                    }//lock
                }
                // Yields between passes so that End can take the lock and set Cancel.
                Thread.Sleep(0); //time to breath for other threads
            }//while
        }

        //---------------
        // PingPong
        public static void ThreadProcPingPong(object data)
        {
            int rc = 0;
            CAcqParams Params = (CAcqParams)data;
            while (!Params.Cancel)
            {
                if (CVib.Image.IsImage(Params.theImage)
                    && CVib.Driver.IPingPong.CanPingPong(Params.theImage))
                {
                    //synchronize to image
                    lock (Params.theLock)
                    {
                        // The wait result is not checked: after up to 5000 ms the next transfer is
                        // started and the finished buffer becomes the current image.
                        rc = CVib.Driver.IPingPong.WaitPingPong(Params.theImage, 5000);
                        CVib.Driver.IPingPong.StartPingPong(Params.theImage);
                        CVib.Driver.IPingPong.UpdatePingPong(Params.theImage);

                        if (Params.theBase.GenerateMetaData && !Params.theBase.MetaDataAvailable)
                        {
                            Params.theBase.MetaData = CAcquisition.GetTimestamp(Params);
                        }
                        bool Validate = true;

                        //call external events
                        if (Params.theEvent != null)
                            Validate = Params.theEvent.Invoke();

                        if (!Validate) break; //leave loop

                    }//lock
                }
                Thread.Sleep(0);
            }//while
        }

        //-------------------
        // most general and realtime snapping; reading a little slower picture
        // supports e.g. VLconverter (but be careful: DMA is MANDATORY)
        public static void ThreadProcGrabber(object data)
        {
            CAcqParams Params = (CAcqParams)data;
            while (!Params.Cancel)
            {
                if (CVib.Image.IsImage(Params.theImage)
                    && CVib.Driver.IGrabber.CanGrabber(Params.theImage))
                {
                    //synchronize to image
                    lock (Params.theLock)
                    {
                        // Each pass snaps one frame while holding the lock.
                        CVib.Driver.IGrabber.Snap(Params.theImage);

                        if (Params.theBase.GenerateMetaData && !Params.theBase.MetaDataAvailable)
                        {
                            Params.theBase.MetaData = CAcquisition.GetTimestamp(Params);
                        }

                        bool Validate = true;

                        //call external events
                        if (Params.theEvent != null)
                            Validate = Params.theEvent.Invoke();

                        if (!Validate) break; //leave loop

                    }//lock
                }
                Thread.Sleep(0);
            }//while
        }

    }//CAcquisition


    //-------------
    // results in Popup-Form for reviewing Grid
    public class fGenicamGrid : Form
    {
        public fGenicamGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only; if fetching the node map fails, the grid keeps its previous map.
        /// </summary>
        public CVib.Image.IMG TheImage
        {
            set
            {                
                CVib.GenApi.NODEMAP NodeMap;
                int rc = CVib.Driver.INodeMapHandle.NMHGetNodeMap(value, out NodeMap);
                if (rc != 0) return;
                cvGenApiGrid.NodeMap = (long)(CVib.Image.OBJ)NodeMap;
            }
        }

        //to disable main window buttons while Popup is active
        private usButton[] m_buttons;
        /// <summary>
        /// Disables every button in the given array; the same array is re-enabled when the form
        /// closes.
        /// </summary>
        public usButton[] ButtonsToDisable
        {
            set
            {
                m_buttons = value;
                foreach (usButton b in m_buttons)
                {
                    b.Enabled = false;
                }
            }
        }

        private void fGenicamGrid_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (usButton b in m_buttons)
            {
                b.Enabled = true;
            }
        }

        private System.ComponentModel.IContainer components = null;
        private AxCVGenApiGridLib.AxCVGenApiGrid cvGenApiGrid;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fGenicamGrid));
            this.cvGenApiGrid = new AxCVGenApiGridLib.AxCVGenApiGrid();
            ((System.ComponentModel.ISupportInitialize)(this.cvGenApiGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // cvGenApiGrid
            // 
            this.cvGenApiGrid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.cvGenApiGrid.Enabled = true;
            this.cvGenApiGrid.Location = new Point(0, 0);
            this.cvGenApiGrid.Name = "cvGenApiGrid";
            this.cvGenApiGrid.OcxState = ((AxHost.State)(resources.GetObject("cvGenApiGrid.OcxState")));
            this.cvGenApiGrid.Size = new Size(279, 508);
            this.cvGenApiGrid.TabIndex = 0;
            // 
            // fGenicamGrid
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.ClientSize = new Size(278, 505);
            this.Controls.Add(this.cvGenApiGrid);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "fGenicamGrid";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "GenICam feature list";
            this.FormClosed += new FormClosedEventHandler(this.fGenicamGrid_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.cvGenApiGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }

//---------------------------------
} //namespace
