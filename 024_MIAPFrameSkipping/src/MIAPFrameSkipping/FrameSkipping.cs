using System;
using System.Windows.Forms;
using static Cvb.Image;
using MovieInteractive2PlugIn;

namespace MIAPFrameSkipping
{
    /// <summary>
    /// Frame skipping of an input stream.
    /// </summary>
    public class FrameSkipping : MovieInteractive2PlugIn.IMovieInteractive2PlugIn, IDisposable
    {
        //====================================================
        #region Declarations

        /// <summary>
        /// Is set to true, when Dispose has been called.
        /// </summary>
        private bool m_bDisposed;

        /// <summary>
        /// Number of frames dropped after each passed frame; the dialog limits it to 0..1000.
        /// </summary>
        private int m_nFramesToSkip = 10;

        /// <summary>
        /// Holds the reference(pointer) to the GestureLab host.
        /// </summary>
        private IPlugInHost m_Host;

        /// <summary>
        /// Position within the current cycle of m_nFramesToSkip + 1 frames; 0 only before the first
        /// frame.
        /// </summary>
        private int m_nCurrentFrame;

        #endregion

        //====================================================
        #region Constructors and Destructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public FrameSkipping()
		{
		}

        /// <summary>
        /// Destructor
        /// </summary>
        ~FrameSkipping()
        {
            Dispose( false );
        }

        /// <summary>
        /// Dispose function. Called from C#.
        /// </summary>
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// The real Dispose function.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose( bool disposing )
        {
            // Guards against running cleanup twice when both Dispose and the finalizer reach here.
            if (this.Disposed) return;

            // if you need some cleanup, place it here...

            this.Disposed = true;
        }

        #endregion

        //====================================================
        #region Gets and Sets

        public bool Disposed
        {
            get
            {
                return m_bDisposed;
            }
            private set
            {
                m_bDisposed = value;
            }
        }

        /// <summary>
        /// Holds the reference(pointer) the GestureLab host.
        /// </summary>
        public MovieInteractive2PlugIn.IPlugInHost Host
        {
            get
            {
                return m_Host;
            }
            set
            {
                m_Host = value;
            }
        }

        /// <summary>
        /// Gets and returns the name to the PlugIn.
        /// </summary>
        public string Name
        {
            get
            {
                return "Frame skipping";
            }
        }

        /// <summary>
        /// Gets and returns tooltip the PlugIn.
        /// </summary>
        public string Tooltip
        {
            get
            {
                return "Skips a given number frames of the input stream";
            }
        }

        /// <summary>
        /// Gets and returns the name of the author.
        /// </summary>
        public string Author
        {
            get
            {
                return "Alex Example";
            }
        }

        #endregion

        //====================================================
        // Public methode(-s)
        #region Public methode(-s)

        /// <summary>
        /// Called at the start of the application.
        /// </summary>
        /// <param name="imgIn">The input image.</param>
        /// <param name="imgOut">The output image.</param>
        public bool Initialize( Cvb.Image.IMG imgIn, out Cvb.Image.IMG imgOut )
        {
            // Restarting the counter makes the first frame after initialization always pass.
            m_nCurrentFrame = 0;

            // The image is passed through unchanged; this plug-in only decides which frames are
            // kept.
            imgOut = imgIn;
            return true;
        }

        public void Initialize()
        {
            m_nCurrentFrame = 0;
        }

        public bool ShowConfigurationDialog( IMG AImage )
        {
            fMIAPFrameSkipping fms = new fMIAPFrameSkipping();
            fms.FramesToSkip = m_nFramesToSkip;
            // On Cancel or on closing the dialog, the previous count stays in effect.
            if (fms.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_nFramesToSkip = fms.FramesToSkip;
            }
            // Returns true whether the dialog was confirmed or cancelled.
            return true;
        }

        /// <summary>
        /// Passes the current frame on and returns whether it is to be kept.
        /// </summary>
        public bool Execute( Cvb.Image.IMG ASourceImage, Cvb.Image.IMG AImageIn, out Cvb.Image.IMG AImageOut )
        {
            AImageOut = AImageIn;

            // With m_nFramesToSkip = 2 the counter runs 1,2,3,1,2,3 and frames 1, 4, 7 pass; zero
            // lets every frame through.
            if (m_nCurrentFrame >= m_nFramesToSkip + 1)
            {
                m_nCurrentFrame = 0;
            }

            // Incrementing after the reset keeps the counter in 1..m_nFramesToSkip + 1.
            m_nCurrentFrame++;

            // Only the first frame of each cycle is kept; the image itself is passed on either
            // way.
            if (m_nCurrentFrame == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion
    }
}
