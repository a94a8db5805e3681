/*
 * Applies a gray-value normalization to each frame as a host plug-in: the image goes to
 * CreateNormalizedImage in mean/variance mode, with the target mean and variance taken from
 * m_Data. Initialize rejects any image with a channel whose data type is not 8 and computes a
 * first result. The per-frame Execute then swaps the kept output image for the new one and
 * releases the old one. ShowConfigurationDialog gives the dialog this instance and a copy of
 * m_Data, and the dialog calls back into the four-argument Execute for its preview.
 */
using Cvb;
using MovieInteractive2PlugIn;
using System;
using System.Windows.Forms;
using IMG = Cvb.Image.IMG;

namespace MIAPnormalization {
    /// <summary>
    /// Tells Execute who is calling: the plug-in's own paths pass C_THIS and the configuration
    /// dialog's preview passes C_CONFIGDLG.
    /// </summary>
    public enum ExecutionCaller {

        C_THIS,
        C_CONFIGDLG
    }

    public class MIAPnormalization : IMovieInteractive2PlugIn, IDisposable {

        #region Class variables

        private bool m_bDisposed;
        private IPlugInHost m_Host;
        private IMG m_imgOut;
        /// <summary>
        /// Defaults of mean 128 and variance 64 match the starting values of the dialog's numeric
        /// fields.
        /// </summary>
        private TData m_Data = new TData(128, 64);

        #endregion


        #region Public properties

        public bool Disposed {
            get { return m_bDisposed; }
            private set { m_bDisposed = value; }
        }

        public IPlugInHost Host {
            get { return m_Host; }
            set { m_Host = value; }
        }

        public String Name {
            get { return "Image normalization"; }
        }

        public String Tooltip {
            get { return "Applies a gain and an offset to the gray values to ensure a target mean and variance"; }
        }

        public String Author {
            get { return "John Doe"; }
        }

        #endregion


        #region C´tor / D´tor

        public MIAPnormalization() {
        }

        ~MIAPnormalization() {
            Dispose(false);
        }
        #endregion


        #region IMovieInteractivePlugIn methods

        public bool Initialize(IMG imgIn, out IMG imgOut) {

            // Assigned first so that on any early return the host gets the input image back
            // unchanged.
            imgOut = imgIn;

            for (int channel = 0; channel < Image.ImageDimension(imgIn); channel++) {
                if (Image.ImageDatatype(imgIn, channel) != 8)
                    return false;
            }

            // Compute normalized image
            IMG imgNorm;
            if (Execute( ExecutionCaller.C_THIS, imgIn, out imgNorm, m_Data) == false) {
                return false;
            }
            // Kept so that the next per-frame Execute or Dispose can release it.
            m_imgOut = imgNorm;
            imgOut = m_imgOut;

            return true;
        }

        public void Initialize() {

        }

        public bool ShowConfigurationDialog(IMG AImage) {

            fMIAPnormalzation dlg = new fMIAPnormalzation();
            dlg.TheInput = AImage;
            // The parent comes first, so that setting the data already computes the preview.
            dlg.TheParent = this;
            dlg.TheData = m_Data;

            if (dlg.ShowDialog() == DialogResult.OK) {
                // TData is a struct, so the dialog edits its own copy; on Cancel the plug-in's
                // settings stay as they were.
                m_Data = dlg.TheData;
            }
            dlg.Dispose();

            return true;
        }

        public bool Execute(IMG ASourceImage, IMG AImageIn, out IMG AImageOut) {

            bool retVal = Execute( ExecutionCaller.C_THIS, AImageIn, out AImageOut, m_Data);

            if (retVal) {
                // Only the latest result is kept alive; the previous output is released before it
                // is replaced.
                Image.ReleaseObj(m_imgOut);
                m_imgOut = AImageOut;
            }
            else {
                // On failure the input is passed through so the host still has a valid image.
                AImageOut = AImageIn;
            }

            return retVal;
        }

        #endregion


        #region Methods

        public void Dispose() {

            Dispose(true);

            // Release C++ memory
            Image.ReleaseObj(m_imgOut);

            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only marks the instance as disposed; the kept image is released by the public Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing) {

            // Check to see if Dispose has already been called.
            if (!this.Disposed) {
                this.Disposed = true;
            }
        }

        /// <summary>
        /// nCaller is not read here, so both callers get the same computation. imgOut starts as the
        /// input, so a failed normalization returns the source image. A successful one returns the
        /// newly created image, which the caller must release.
        /// </summary>
        public bool Execute(ExecutionCaller nCaller, IMG img, out IMG imgOut, TData TheData) {

            IMG imgLocal = img, imgNew = new IMG();
            imgOut = imgLocal;

            // Compute normalized image
            if (Cvb.Image.CreateNormalizedImage( imgLocal, Image.TNormalizeMode.NM_MeanVariance, TheData.fMean, TheData.fVariance, ref imgNew) == false) {
                return false;
            }
            imgOut = imgNew;

            return true;
        }

        #endregion
    }
}
