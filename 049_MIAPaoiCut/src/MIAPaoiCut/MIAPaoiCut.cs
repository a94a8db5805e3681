using System;
using System.Drawing;
using MovieInteractive2;
using MovieInteractive2PlugIn;

namespace MIAPaoiCut
{
    /// <summary>
    /// Crops each frame to m_rect. m_imgOut owns the current output image map and is replaced on
    /// every Initialize and Execute call.
    /// </summary>
    public class MIAPaoiCut : IMovieInteractive2PlugIn, IDisposable
	{
        #region Data Area

        bool m_bDisposed;
        IPlugInHost m_Host;
        Cvb.Image.IMG m_imgOut;
        Rectangle m_rect;

        #endregion

        #region destructors
        ~MIAPaoiCut()
        {
            Dispose(false);
        }
        /// <summary>
        /// The output image is released only here, on an explicit Dispose; the finalizer path does
        /// not release it.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            Cvb.Image.ReleaseObj(m_imgOut);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing, so Dispose can be called more than once.
            if (Disposed)
                return;
            Disposed = true;
        }
        #endregion
        #region IMovieInteractive2PlugIn Members

        public bool Disposed
        {
            get { return m_bDisposed; }
            private set { m_bDisposed = value; }
        }

        public IPlugInHost Host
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

        public string Name
        {
            get { return "AOIcut"; }
        }

        public string Tooltip
        {
            get { return "Cuts off an AOI"; }
        }

        public string Author
        {
            get { return "Jane Doe"; }
        }

        /// <summary>
        /// Called when MovieInteractive starts to setup the plugin.
        /// </summary>
        /// <param name="imgIn">Input image (from settings step) that defines the origin image of the movie.</param>
        /// <param name="imgOut">The resultng image after the settings have been preformed.</param>
        public bool Initialize(Cvb.Image.IMG imgIn, out Cvb.Image.IMG imgOut)
        {
            // Any map from an earlier run is released before a new one is created into the same
            // field.
            Cvb.Image.ReleaseObj(m_imgOut);
            imgOut = m_imgOut;

            int i_AOIWidth = Cvb.Image.ImageWidth(imgIn);
            int i_AOIHeight = Cvb.Image.ImageHeight(imgIn);

            // get the maximum AOI in bits
            Cvb.Image.TArea tArea = new Cvb.Image.TArea();
            Cvb.Image.MaxImageArea(imgIn, ref tArea);

            // The output starts as a full-size map of the input, so frames pass through unchanged
            // until an AOI is chosen.
            Cvb.Image.CreateImageMap(imgIn,
                           0, 0,
                           i_AOIWidth - 1, i_AOIHeight - 1,
                           i_AOIWidth, i_AOIHeight,
                           ref m_imgOut);


            // The default AOI covers the whole input image.
            m_rect = new Rectangle(0, 0, (int)i_AOIWidth, (int)i_AOIHeight);

            imgOut = m_imgOut;
            return true;
        }

		/// <summary>
        /// Called when MovieInteractive starts to export the movie's images to another format using a plugin. 
		/// </summary>
        public void Initialize()
        {
        }

        public bool ShowConfigurationDialog(Cvb.Image.IMG AImage)
        {
            fMIAPaoiCut dlg = new fMIAPaoiCut();
            dlg.TheInput = AImage;
            // The dialog starts with the current AOI; m_rect changes only if the user presses
            // Apply.
            dlg.AOI = m_rect;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                m_rect = dlg.AOI;

            // Always reports success, whether the user applied or cancelled.
            return true;
        }

        /// <summary>
        /// Called when MovieInteractive export the movie's images to another format from a plugin.
        /// </summary>
        /// <param name="ASourceImage">Original image from camera.</param>
        /// <param name="AImageIn">Input image for this plugin (from previous plugin or settings window).</param>
        /// <param name="AImageOut">The resultng image after the plugin has been preformed.</param>
        /// <returns></returns>
        public bool Execute(Cvb.Image.IMG ASourceImage, Cvb.Image.IMG AImageIn, out Cvb.Image.IMG AImageOut)
        {
            // The previous frame's map is released before the new one is created, so only one
            // output map is held at a time.
            Cvb.Image.ReleaseObj(m_imgOut);
            // The corner coordinates are inclusive, which is why one is subtracted from Right and
            // Bottom; a rectangle at (10,20) of size 100x50 maps pixels 10..109 and 20..69.
            Cvb.Image.CreateImageMap(AImageIn,
               m_rect.Left, m_rect.Top,
               m_rect.Right - 1, m_rect.Bottom - 1,
               m_rect.Width, m_rect.Height,
               ref m_imgOut);

            AImageOut = m_imgOut;
            return true;
        }



        #endregion
    }
}
