/*
 * Scales each incoming image by a percentage chosen in a dialog and acts as a plug-in to a host.
 * Initialize and ShowConfigurationDialog turn the stored percentages into a target width and
 * height. Execute then maps every frame onto that fixed size. With keep-aspect on, the horizontal
 * percentage is used for both axes. The output image is held in m_imgOut, and each call releases
 * it before creating the next one, so a handle passed out is released by the following Initialize,
 * Execute or Dispose.
 */
using System;

using Cvb;

namespace MIAPresize
{
    public class MIAPresize : MovieInteractive2PlugIn.IMovieInteractive2PlugIn, IDisposable
    {
        private bool m_bKeepAspect = true;
        private uint m_uiScaleX = 100;
        private uint m_uiScaleY = 100;

        private bool m_bDisposed;
        private MovieInteractive2PlugIn.IPlugInHost m_Host;
        /// <summary>
        /// Output image owned by the plug-in. The same handle is handed to the host and is released
        /// here before it is replaced.
        /// </summary>
        private Cvb.Image.IMG m_imgOut;
        /// <summary>
        /// Target size in pixels. It is fixed by Initialize or by the dialog, and Execute reuses it
        /// unchanged.
        /// </summary>
        private int m_nTargetWidth;
        private int m_nTargetHeight;

        ~MIAPresize()
        {
            Dispose(false);
        }

        #region IMovieInteractive2PlugIn Members

        public void Dispose()
        {
            Dispose(true);
            Cvb.Image.ReleaseObj((Cvb.Image.OBJ)m_imgOut);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (Disposed)
                return;
            Disposed = true;
        }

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

        public string Name
        {
            get
            {
                return "Resize";
            }
        }

        public string Tooltip
        {
            get
            {
                return "Resizes the input image";
            }
        }

        public string Author
        {
            get
            {
                return "Jane Doe";
            }
        }

        public bool Initialize(Cvb.Image.IMG imgIn, out Cvb.Image.IMG imgOut)
        {
            Cvb.Image.ReleaseObj((Cvb.Image.OBJ)m_imgOut);

            imgOut = m_imgOut;

            uint uiScaleY = 0;

            if (m_bKeepAspect)
            {
                uiScaleY = m_uiScaleX;
            }
            else
            {
                uiScaleY = m_uiScaleY;
            }

            // Converts percent to pixels; Math.Round rounds half to even, so a 641-pixel width at
            // 50% gives 320.5, which becomes 320.
            m_nTargetWidth = (int)Math.Round((double)Cvb.Image.ImageWidth(imgIn) * (double)m_uiScaleX / 100.0);
            m_nTargetHeight = (int)Math.Round((double)Cvb.Image.ImageHeight(imgIn) * (double)uiScaleY / 100.0);

            // Maps the whole input, with both corners inclusive, onto the target size.
            Cvb.Image.CreateImageMap(imgIn, 0, 0, (int)(Cvb.Image.ImageWidth(imgIn) - 1), (int)(Cvb.Image.ImageHeight(imgIn) - 1), m_nTargetWidth, m_nTargetHeight, ref m_imgOut);

            imgOut = m_imgOut;

            return true;
        }

        public void Initialize()
        {
        }

        public bool ShowConfigurationDialog(Cvb.Image.IMG AImage)
        {
            fMIAPresize dlg = new fMIAPresize();
            // The input is set first because the scale and aspect setters below redraw the preview
            // from it.
            dlg.TheInput = AImage;
            dlg.ScaleX = m_uiScaleX;
            dlg.ScaleY = m_uiScaleY;
            dlg.KeepAspect = m_bKeepAspect;

            // Settings are copied back only on Apply. Cancel leaves the stored percentages and the
            // target size unchanged.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_bKeepAspect = dlg.KeepAspect;
                m_uiScaleX = dlg.ScaleX;
                m_uiScaleY = dlg.ScaleY;

                uint uiScaleY = 0;

                if (m_bKeepAspect)
                {
                    uiScaleY = m_uiScaleX;
                }
                else
                {
                    uiScaleY = m_uiScaleY;
                }

                m_nTargetWidth = (int)Math.Round((double)Cvb.Image.ImageWidth(AImage) * (double)m_uiScaleX / 100.0);
                m_nTargetHeight = (int)Math.Round((double)Cvb.Image.ImageHeight(AImage) * (double)uiScaleY / 100.0);
            }

            return true;
        }

        public bool Execute(Cvb.Image.IMG ASourceImage, Cvb.Image.IMG AImageIn, out Cvb.Image.IMG AImageOut)
        {
            Cvb.Image.ReleaseObj((Cvb.Image.OBJ)m_imgOut);

            // Uses the stored target size, so every frame comes out at the size computed from the
            // configured image, whatever the frame's own size is.
            Cvb.Image.CreateImageMap(AImageIn, 0, 0, (int)(Cvb.Image.ImageWidth(AImageIn) - 1), (int)(Cvb.Image.ImageHeight(AImageIn) - 1), m_nTargetWidth, m_nTargetHeight, ref m_imgOut);

            AImageOut = m_imgOut;

            return true;
        }
        #endregion
    }
}
