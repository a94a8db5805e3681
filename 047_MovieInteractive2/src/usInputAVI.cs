/*
 * Lets the user pick a video file, loads it as a CVB image and hands it to the embedded cvGrabber
 * ActiveX control. A file is accepted only if it supports at least one of the IGrab2, IPingPong or
 * IGrabber interfaces. The image the control actually works with, m_Img, is taken back from
 * cvGrabber in its ImageUpdated handler, where the frame count is read, metadata notification is
 * set up and OnImageChanged is raised. Grab starts and stops a CAcquisition that calls
 * OnMyImageSnapped for each image. FrameNumber seeks by writing the index to a digital output and
 * snapping. When the driver reports metadata, the notify callback stores it and posts
 * OnImageSnapped to the control's thread.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using Cvb;
using System.Runtime.InteropServices;

namespace MovieInteractive2
{
    // Implements IInputBase and should place it in the input panel.
    // Can read out the frame count.
    public partial class usInputAVI : UserControl, IInputBase
    {
        Label m_lblToolTipLabel;
        String m_sDefaultDirectory;
        String m_sFilename;
        Image.IMG m_Img;
        Boolean m_bGrab;
        /// <summary>
        /// A new acquisition object is created each time Grab turns true, and it is ended and
        /// disposed when Grab turns false.
        /// </summary>
        CAcquisition grab;
        int m_nFrameNumber;
        /// <summary>
        /// Set from the driver's reply in cvGrabber_ImageUpdated, and -1 when that reply is not an
        /// integer. FrameNumber only accepts indices below it.
        /// </summary>
        int m_nNumFrames;
        Boolean m_bChecked;
        String m_sMetaData;
        Boolean m_bMetaDataAvailable;
        Boolean m_bGenerateMetaData;
        /// <summary>
        /// Zero means no metadata registration is active. TheImage, Flush and OnMyImageSnapped all
        /// test it.
        /// </summary>
        IntPtr m_MetaDataCallbackCookie = IntPtr.Zero;
        /// <summary>
        /// Kept in a field so the delegate handed to NORegister stays referenced as long as the
        /// control does.
        /// </summary>
        Driver.INotify.NONOTIFYCALLBACK m_MetaDataChangedDelegate;

        public usInputAVI()
        {
            m_MetaDataChangedDelegate += new Driver.INotify.NONOTIFYCALLBACK(this.MetaDataChanged_Event);
            InitializeComponent();
            m_sDefaultDirectory = Environment.ExpandEnvironmentVariables(
                (String)"%CVB%Tutorial");
            // With false, RegisterMetaDataCallback never registers, so here it only clears the
            // availability flag.
            RegisterMetaDataCallback(false);
        }

        ~usInputAVI()
        {
            Dispose();
        }

        /// <summary>
        /// Grab is cleared first so any running acquisition is ended and disposed before the image
        /// handle is zeroed.
        /// </summary>
        public new void Dispose()
        {
            Grab = false;
            m_Img = (Image.IMG)IntPtr.Zero;
            base.Dispose();
        }

        [Description("Returns a default tooltip for this component."), 
        Category("Custom")]
        public String ToolTip
        {
            get { return "Opens a video file of various different types such as AVI, MPG and CVRV."; }
        }

        [Description("Gets and returns a label to display the tooltip for this component."), 
        Category("Custom")]
        public Label ToolTipLabel
        {
            set { m_lblToolTipLabel = value; }
            get { return m_lblToolTipLabel; }
        }

        [Description("Sets or returns the default directory to load an input source file."), 
        Category("Custom")]
        public String DefaultDirectory
        {
            get { return m_sDefaultDirectory; }
            set { m_sDefaultDirectory = value; }
        }

        [Description("Returns the filename of the input that was loaded."),
        Category("Custom")]
        public String Filename
        {
            get { return m_sFilename; }
        }

        [Description("Returns the current CVB image."),
        Category("Custom")]
        public Image.IMG TheImage
        {
            get { return m_Img; }
            // Assigning the current image, a non-image, or an image without any of the three
            // acquisition interfaces does nothing. m_Img is not assigned here; it is taken from
            // cvGrabber in cvGrabber_ImageUpdated.
            set
            {
                if ((Image.OBJ)value == (Image.OBJ)m_Img)
                    return;
                if (Image.IsImage(value))
                {
                    if ((Driver.IGrab2.CanGrab2(value)) ||
                        (Driver.IPingPong.CanPingPong(value)) ||
                        (Driver.IGrabber.CanGrabber(value)))
                    {
                        // Any metadata registration on the old image is removed before the grabber
                        // switches images, and the cookie is reset so a new one can be registered.
                        if ((Image.OBJ)m_Img != IntPtr.Zero && m_MetaDataCallbackCookie != IntPtr.Zero)
                        {
                            Driver.INotify.NOUnregister(m_Img, m_MetaDataCallbackCookie);
                            m_MetaDataCallbackCookie = IntPtr.Zero;
                        }

                        cvGrabber.Image = (Int64)(Image.OBJ)value;
                    }
                }
            }
        }

        [Description("Returns whether this CVB image can acquire live images."),
        Category("Custom")]
        public Boolean CanAcquire
        {
            get
            {
                // Uses the same three-interface test as TheImage and the file dialog, but applied
                // to the image currently held.
                return ((Driver.IGrab2.CanGrab2(m_Img)) ||
                    (Driver.IPingPong.CanPingPong(m_Img)) ||
                    (Driver.IGrabber.CanGrabber(m_Img)));
            }
        }

        [Description("Returns whether we can select any frame at a given index."),
        Category("Custom")]
        public Boolean CanEnumerateImages
        {
            get
            {
                return true;
            }
        }

        [Description("Starts or stops the acquisition."),
        Category("Custom")]
        public Boolean Grab
        {
            // Repeated assignments of the same value return early, so each Begin is paired with
            // exactly one End and Dispose.
            set
            {
                if (value == m_bGrab)
                    return;
                m_bGrab = value;
                if (m_bGrab)
                {
                    grab = new CAcquisition(this, OnMyImageSnapped);
                    grab.Begin();
                }
                else
                {
                    grab.End();
                    grab.Dispose();
                }                
            }
            get { return m_bGrab; }
        }

        [Description("Sets or returns the current frame number. -1 for camera inputs, -2 on any error.."),
        Category("Custom")]
        public int FrameNumber
        {
            set
            {
                // Example: with 100 frames, 99 seeks and 100 is ignored. With NumFrames 0 or -1,
                // no non-negative index is applied.
                if (value >= m_nNumFrames)
                    return;
                m_nFrameNumber = value;
                // The new index goes to output port 1 with the mask shown, and Snap then acquires
                // the frame at that position.
                Driver.IBasicDigIO.BDIOSetOutDword(m_Img, 1, m_nFrameNumber, -268435455);
                Driver.IGrabber.Snap(m_Img);
            }
            get
            {
                // Reads the index back from the same output port, so the value reflects the
                // driver's current position rather than the last value assigned.
                Driver.IBasicDigIO.BDIOGetOutDword(m_Img, 1, ref m_nFrameNumber);
                return m_nFrameNumber;
            }
        }

        [Description("Returns the number of frames in this stream. 0 for camera inputs, -1 on any error."),
        Category("Custom")]
        public int NumFrames
        {
            get { return m_nNumFrames; }
        }

        [Description("Set and returns checked state."),
        Category("Custom")]
        public Boolean Checked
        {
            set
            {
                // The checked state only changes the caption colour and has no other effect on
                // acquisition.
                m_bChecked = value;
                if (m_bChecked)
                    label1.ForeColor = System.Drawing.Color.MediumTurquoise;
                else
                    label1.ForeColor = System.Drawing.Color.White;                    
            }
            get { return m_bChecked; }
        }

        [Description("Set and returns meta data attached to the current image."),
        Category("Custom")]
        public String MetaData
        {
            set { m_sMetaData = value; }
            get { return m_sMetaData; }
        }

        [Description("Returns true if metadata is available."),
        Category("Custom")]
        public Boolean MetaDataAvailable
        {
            get { return m_bMetaDataAvailable; }
        }

        [Description("Set and returns meta data generation flag."),
        Category("Custom")]
        public Boolean GenerateMetaData
        {
            set { m_bGenerateMetaData = value; }
            get { return m_bGenerateMetaData; }
        }

        [Description("Releases all resources used in this component."),
        Category("Custom")]
        public void Flush()
        {
            // Unregistration needs a valid image, so it is skipped when no image is held.
            if ((Image.OBJ)m_Img != IntPtr.Zero)
            {
                if (m_MetaDataCallbackCookie != IntPtr.Zero)
                {
                    Driver.INotify.NOUnregister(m_Img, m_MetaDataCallbackCookie);
                    m_MetaDataCallbackCookie = IntPtr.Zero;
                }
            }
            // Clearing the grabber image makes cvGrabber_ImageUpdated, when it runs, set m_Img to
            // the empty image and return early.
            cvGrabber.Image = 0;            
            m_bMetaDataAvailable = false;
        }

        [Description("Releases an old MetaDataCallback if necessary and registers a new one if possible and GenerateMetaData is true."),
        Category("Custom")]
        private void RegisterMetaDataCallback(Boolean activateMetaDataIfAvailable)
        {
            // The flag is cleared first, so it ends up true only when the driver reports metadata
            // support and the caller asked for it. Any earlier cookie is not released here;
            // TheImage and Flush do that.
            m_bMetaDataAvailable = false;
            if (Driver.INotify.CanNotify(m_Img))
            {
                Int64 sizeofMetaDataAndImageStatus = 0;
                Driver.INotify.NOGetStatus(m_Img,
                    Driver.INotify.CVNotifyEventID.CVN_META_DATA_AND_IMAGE_STATUS,
                    Driver.INotify.CVNotifyInfoCmd.CVNI_IS_AVAILABLE,
                    ref sizeofMetaDataAndImageStatus);
                // A reply of 1 from the availability query means the combined
                // metadata-and-image-status event is supported.
                if (sizeofMetaDataAndImageStatus == 1)
                {
                    if (activateMetaDataIfAvailable)
                        m_bMetaDataAvailable = true;
                    if (m_bMetaDataAvailable)
                    {
                        // The control's window handle is passed as user data, and
                        // MetaDataChanged_Event turns it back into this control with
                        // Control.FromHandle.
                        Driver.INotify.NORegister(m_Img,
                            Driver.INotify.CVNotifyEventID.CVN_META_DATA_AND_IMAGE_STATUS,
                            m_MetaDataChangedDelegate,
                            this.Handle,
                            ref m_MetaDataCallbackCookie);
                    }               
                }
            }
        }

        [Description("Called when new MetaData is available"),
        Category("Custom")]
        public void MetaDataChanged_Event(
            Driver.INotify.CVNotifyEventID eventID,
            IntPtr buffer,
            Int32 Size,
            Driver.INotify.CVNotifyDataType DataType,
            IntPtr UserData)
        {
            // Only string payloads are handled; the buffer is read as an ANSI string.
            if (DataType == Driver.INotify.CVNotifyDataType.CVE_String)
            {
                String sPTR2Str = Marshal.PtrToStringAnsi(buffer);
                usInputAVI myInputAVI = (usInputAVI)Control.FromHandle(UserData);
                if (myInputAVI == null)
                    return;
                myInputAVI.MetaData = sPTR2Str;
                if (m_bGrab)
                {
                    // BeginInvoke queues OnImageSnapped on the thread that owns this control's
                    // handle and returns without waiting. Images only get an OnImageSnapped this
                    // way while grabbing.
                    this.BeginInvoke(new MetaDataDelegate(delegate()
                    {
                        myInputAVI.OnImageSnapped();
                    }));
                }
            }
        }

        [Description("Fires when a new image have been loaded."),
        Category("Custom Action")]
        public event MyEvent OnImageChanged;
        public event MyEventBool OnImageSnapped;

        private delegate void MetaDataDelegate();

        /// <summary>
        /// Short-circuits: if metadata is available or a registration is active, it returns true
        /// without raising OnImageSnapped, because the metadata callback raises it instead.
        /// Otherwise it returns what the OnImageSnapped handler returns.
        /// </summary>
        private Boolean OnMyImageSnapped()
        {
            return (MetaDataAvailable || (m_MetaDataCallbackCookie != IntPtr.Zero) ||
                    OnImageSnapped());
        }

        private void usInputAVI_Click(object sender, EventArgs e)
        {
            // The remembered directory is used only if it still exists; otherwise the dialog picks
            // its own starting folder.
            if (Directory.Exists(m_sDefaultDirectory))
                ofd.InitialDirectory = m_sDefaultDirectory;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                Image.IMG tmpImg;
                Image.LoadImageFile(ofd.FileName, out tmpImg);
                if ((Image.IsImage(tmpImg)) && (
                    (Driver.IGrab2.CanGrab2(tmpImg)) ||
                    (Driver.IPingPong.CanPingPong(tmpImg)) ||
                    (Driver.IGrabber.CanGrabber(tmpImg))))
                {
                    m_sFilename = ofd.FileName;
                    FileInfo fi = new FileInfo(m_sFilename);
                    // Remembering the file's folder makes the next dialog open where this file was
                    // found.
                    m_sDefaultDirectory = fi.DirectoryName;
                    this.Checked = true;
                    this.TheImage = tmpImg;
                    // The local reference is released only after TheImage has passed the handle to
                    // cvGrabber. Releasing it earlier would hand over a released image.
                    Image.ReleaseObj(tmpImg);
                }
                else
                {
                    MessageBox.Show(
                        "Error loading video file!\n\n" +
                        "Maybe decoder component not installed.",
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        private void cvGrabber_ImageUpdated(object sender, EventArgs e)
        {
            // m_Img is refreshed before the zero check, so clearing the grabber also clears m_Img.
            m_Img = Image.ToCvbIMG((Image.IMG)cvGrabber.Image);
            if (cvGrabber.Image == 0)
                return;
            // Asks the driver, through a device-control string command, for the frame count of the
            // loaded stream.
            Driver.IDeviceControl.DCStrCommand(m_Img,
                Driver.IDeviceControl.DeviceCtrlCmd(
                    259,
                    Driver.IDeviceControl.DC_OPERATION.DC_GET),
                    "", out String sReturn);
            // A driver reply that is not an integer yields -1.
            if (!Int32.TryParse(sReturn, out m_nNumFrames))
                m_nNumFrames = -1;
            // Passing true enables metadata whenever the new image supports it.
            RegisterMetaDataCallback(true);
            if (OnImageChanged != null && cvGrabber.Image != 0)
                OnImageChanged();
        }

        private void lblOptions_Click(object sender, EventArgs e)
        {
            // Property pages are opened only while the grabber holds an image.
            if (cvGrabber.Image != 0)
                cvGrabber.ShowPropertyPages();
        }

        private void usInputAVI_MouseEnter(object sender, EventArgs e)
        {
            // Shows the fixed tooltip text in the shared label on hover, and the leave handler
            // blanks it.
            if (m_lblToolTipLabel != null)
                m_lblToolTipLabel.Text = ToolTip;
        }

        private void usInputAVI_MouseLeave(object sender, EventArgs e)
        {
            if (m_lblToolTipLabel != null)
                m_lblToolTipLabel.Text = "";
        }

    }
}
