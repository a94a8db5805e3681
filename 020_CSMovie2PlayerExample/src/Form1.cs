using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Cvb;
using static Cvb.Driver;
using CVDISPLAYLib;

namespace CSMovie2PlayerExample
{
    /// <summary>
    /// C# CVImaging .Net (ActiveX) Tutorial: Movie2PlayerExample
    /// 
    /// This Demo shows how to get the MetaData from an AVI-file which has MetaData recorded 
    /// with Movie2. Open your recorded AVI-file to see your MetaData.
    ///
    /// Tested with:
    /// CVB Version 10.0 
    /// Microsoft Visual Studio 2010 SP1
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// The delegate is held in a field so it stays alive for as long as native code may call
        /// it; a delegate referenced only by the registration call could be collected while still
        /// registered.
        /// </summary>
        Cvb.Driver.INotify.NONOTIFYCALLBACK MetaDataChangedDelegate;
        private IntPtr m_MetaDataCallbackCookie = IntPtr.Zero;
        private long m_MetaDataImage = 0;

        public Form1()
        {
            // Created before InitializeComponent so the field is set before any designer-wired
            // event can reach the registration code.
            MetaDataChangedDelegate = new Cvb.Driver.INotify.NONOTIFYCALLBACK(MetaDataChanged_Event);

            InitializeComponent();
        }


        private void Form1_Load(object sender, EventArgs e)
        {
            // Set some properties.
            m_cvDisplay.LeftButtonMode = LeftButtonMode.NavigateImage;
            m_cvDisplay.StatusImageSize = true;
            m_cvDisplay.DirectDrawEnabled = true;

            // LoadImage returns false here when the default video cannot be opened; the update
            // handler is then called directly so the buttons still get enabled or disabled to
            // match the empty image.
            if (!m_cvImage.LoadImage(@"%CVB%\Tutorial\Movie2\Videos\Movie2VideoWithTimestamp.avi"))
            {
                this.m_cvImage_ImageUpdated(sender, e);
            }
        }

        private void m_btnLoad_Click(object sender, EventArgs e)
        {
            // Grabbing is stopped first so that loading a new file does not replace the image
            // while frames are still being acquired.
            if (m_cvImage.Grab)
            {
                m_cbGrab.Checked = false;
                // Called directly so m_cvImage.Grab is cleared even when the checkbox was already
                // unchecked.
                this.m_cbGrab_CheckedChanged(sender, e);
            }

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "AVI files (*.avi)|*.avi|All files (*.*)|*.*";

            openFileDialog.ShowDialog();
            // If the dialog is cancelled, FileName is empty and LoadImage is still called with it.
            m_cvImage.LoadImage(openFileDialog.FileName);
            m_cvDisplay.Refresh();
        }

        private void m_btnSave_Click(object sender, EventArgs e)
        {
            m_cvImage.SaveImageByDialog();
        }

        private void m_btnSnap_Click(object sender, EventArgs e)
        {
            // Snap is only issued once continuous grabbing is off.
            if (m_cvImage.Grab)
            {
                m_cbGrab.Checked = false;
                this.m_cbGrab_CheckedChanged(sender, e);
            }
            m_cvImage.Snap();
            // Called directly so the display is refreshed right after the snap returns.
            this.m_cvImage_ImageSnaped(sender, e);
        }

        private void m_cbGrab_CheckedChanged(object sender, EventArgs e)
        {
            m_cvImage.Grab = m_cbGrab.Checked;
        }

        private void m_btnProperties_Click(object sender, EventArgs e)
        {
            m_cvGrabber.ShowPropertyPages();
        }

        private void m_cvImage_ImageSnaped(object sender, EventArgs e)
        {
            // Update display:
            m_cvDisplay.Refresh();
        }

        /// <summary>
        /// Runs both after a load and when called from Form1_Load; any earlier metadata
        /// registration is removed before a new one may be made, so at most one callback stays
        /// registered.
        /// </summary>
        private void m_cvImage_ImageUpdated(object sender, EventArgs e)
        {
            // Shows the loaded image or the grabbed image.
            if (Cvb.Image.IsImage(m_cvImage.Image))                            // Set display image only if the available (previous) display image actually exists.
            {
                m_cvDisplay.Image = m_cvImage.Image;
                m_cvGrabber.Image = m_cvImage.Image;
            }

            m_btnSave.Enabled = Cvb.Image.IsImage(m_cvImage.Image);
            m_btnProperties.Enabled = m_cvImage.IsGrabber;                      // Activate Grabber-properties dialog only if grabber is available
            m_btnSnap.Enabled = m_cvImage.IsGrabber;
            m_cbGrab.Enabled = m_cvImage.IsGrabber;


            // Register for the MetaData Callback
            if (m_MetaDataCallbackCookie != IntPtr.Zero)
            {
                // The cookie is unregistered against the image it was registered for.
                Cvb.Driver.INotify.NOUnregister(m_MetaDataImage, m_MetaDataCallbackCookie);
                m_MetaDataCallbackCookie = IntPtr.Zero;
            }

            // check if the NotifyEvent works well
            if (Cvb.Driver.INotify.CanNotify(m_cvImage.Image))
            {
                // Check if there is MetaData. If the availabe return value is false, 
                // the callback will not be registered.
                long available = 0;
                Cvb.Driver.INotify.NOGetStatus(m_cvImage.Image, Cvb.Driver.INotify.CVNotifyEventID.WBUFNEF_MetaDataChanged,
                    Cvb.Driver.INotify.CVNotifyInfoCmd.WBUFNIC_MetaDataAvail, ref available);
                // The callback is registered only when the status query sets available to exactly
                // 1; otherwise the text box reports that no metadata is present.
                if (available == 1)
                {
                    Cvb.Driver.INotify.NORegister(m_cvImage.Image, Cvb.Driver.INotify.CVNotifyEventID.WBUFNEF_MetaDataChanged,
                        this.MetaDataChangedDelegate, this.Handle, ref m_MetaDataCallbackCookie);
                    m_MetaDataImage = m_cvImage.Image;
                }
                else
                {
                    _MetaDataTextBox.Text = "No MetaData available";
                }
            }
        }

        private void m_cvGrabber_ImageUpdated(object sender, EventArgs e)
        {
            m_cvImage.Image = m_cvGrabber.Image;
            m_cvDisplay.Image = m_cvGrabber.Image;
            m_cvDisplay.Refresh();
        }

        private void m_cvImage_CVCError(object sender, AxCVIMAGELib._DCVimageEvents_CVCErrorEvent e)
        {
            ;// This code will be called when an error occured executing this sample. Please
            // change the code to meet your requirements, e.g. to handle the error.
        }

        private void m_cvDisplay_CVCError(object sender, AxCVDISPLAYLib._DCVdisplayEvents_CVCErrorEvent e)
        {
            ;// This code will be called when an error occured executing this sample. Please
            // change the code to meet your requirements, e.g. to handle the error.
        }

        private void m_cvGrabber_CVCError(object sender, AxCVGRABBERLib._DCVgrabberEvents_CVCErrorEvent e)
        {
            ;// This code will be called when an error occured executing this sample. Please
            // change the code to meet your requirements, e.g. to handle the error.
        }


        /// <summary>
        /// May be invoked from a non-UI thread, so the text box is updated only through
        /// BeginInvoke.
        /// </summary>
        public void MetaDataChanged_Event(Cvb.Driver.INotify.CVNotifyEventID eventID, IntPtr buffer, int Size, 
            Cvb.Driver.INotify.CVNotifyDataType DataType, IntPtr UserData)
        {
            // check if we receive meta data 
            if (DataType == Cvb.Driver.INotify.CVNotifyDataType.WBUFNINF_MetaData)
            {
                // herein the example 1. convert the pUserData to the mainform class
                Form1 mainForm = (Form1)Control.FromHandle(UserData);
                // The buffer is read as a null-terminated ANSI string before returning, while the
                // pointer is still in use by the driver.
                string theString = Marshal.PtrToStringAnsi(buffer);

                // synchronize the metaData to the ui->window handle in the main thread
                this.BeginInvoke(new MetaDataDelegate(() =>
                {
                    mainForm._MetaDataTextBox.Text = theString;
                }));
            }
        }

        private delegate void MetaDataDelegate();
    }
}
