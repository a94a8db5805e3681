/*
 * Converts single-plane Bayer images to RGB as a host plug-in. Initialize creates one output image
 * whose size follows the RGB mode, and Execute converts every incoming frame into that same image.
 * ShowConfigurationDialog hands the pixel mode, RGB mode, gamma and white balance to a preview
 * form and takes them back only on OK. The output image and these settings are shared state, so
 * Initialize must run before Execute.
 */
using System;
using System.Windows.Forms;

using MovieInteractive2PlugIn;

namespace MIAPBayerConversion
{
	/// <summary>
	/// Summary description for MIAPBayerConversion.
	/// </summary>
	public class MIAPBayerConversion : IMovieInteractive2PlugIn, IDisposable
	{
		private	bool m_bDisposed;
		private MovieInteractive2PlugIn.IPlugInHost m_Host;

        /// <summary>
        /// Defaults used until the dialog changes them; all four settings go to every Convert call.
        /// </summary>
        private Cvb.BayerToRGB.PM m_pm = Cvb.BayerToRGB.PM.GREEN_RED;
        private Cvb.BayerToRGB.RGB m_rgb = Cvb.BayerToRGB.RGB.INTERPOLATE;
        private Cvb.BayerToRGB.GAMMA m_gamma = Cvb.BayerToRGB.GAMMA.G1;
		/// <summary>
		/// Output buffer reused by each Execute; m_bOwnsRGB is true only when CreateOutputImage
		/// made it, and Dispose releases it only then.
		/// </summary>
		private Cvb.Image.IMG m_imgRGB;
		private bool m_bOwnsRGB;
		/// <summary>
		/// Passed by ref to Convert.
		/// </summary>
		private Cvb.BayerToRGB.WB m_wb;

		public MIAPBayerConversion()
		{
        }

		~MIAPBayerConversion()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			if (m_bOwnsRGB)
				Cvb.Image.ReleaseObj(m_imgRGB);			
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (Disposed)
				return;

			Disposed = true;
		}

        public bool Disposed
        {
            get { return m_bDisposed; }
            private set { m_bDisposed = value; }
        }

        public MovieInteractive2PlugIn.IPlugInHost Host
        {
            get { return m_Host; }
            set { m_Host = value; }
        }

		public string Name
		{
			get { return "Bayer to RGB Conversion"; }
		}

		public string Tooltip
		{
			get { return "Converts raw Bayer images to RGB"; }
		}

		public string Author
		{
			get { return "Sam Sample"; }
		}

		public bool Initialize(Cvb.Image.IMG imgIn, out Cvb.Image.IMG imgOut)
		{
            // An out parameter must be assigned before the early return below.
            imgOut = Cvb.Image.ToCvbIMG(0);

            // check if imgIn is not RGB
            if (Cvb.Image.ImageDimension(imgIn) != 1)
                return false;

            // A nonzero result makes the input image serve as the output, which the plug-in then
            // does not own.
            int result = Cvb.BayerToRGB.CreateOutputImage(imgIn, ref imgOut, m_rgb);

            if (result != 0)
                imgOut = imgIn;
            
			m_imgRGB = imgOut;
			m_bOwnsRGB = (result == 0);
			// Initialize sets all three scale factors to 255.
			m_wb.ScaleFactorR = 255;
			m_wb.ScaleFactorG = 255;
			m_wb.ScaleFactorB = 255;

            return true;
		}

        public void Initialize()
		{
		} 

		public bool ShowConfigurationDialog(Cvb.Image.IMG AImage)
		{
			fMIAPBayerConversion frmConfig = new fMIAPBayerConversion();

			frmConfig.PixelMode = m_pm;
			frmConfig.RGBMode = m_rgb;
			frmConfig.WhiteBalance = m_wb;
			frmConfig.GammaMode = m_gamma;
			frmConfig.TheInput = AImage;
			// On Cancel every setting stays as it was.
			if (frmConfig.ShowDialog() == DialogResult.OK)
			{
				m_pm = frmConfig.PixelMode;
				// Another RGB mode gives another output size, so the target image is made anew.
				if (m_rgb != frmConfig.RGBMode)
				{
					Cvb.Image.ReleaseObj(m_imgRGB);
					Cvb.BayerToRGB.CreateOutputImage(AImage, ref m_imgRGB, frmConfig.RGBMode);
				}
				m_rgb = frmConfig.RGBMode;
				m_wb = frmConfig.WhiteBalance;
				m_gamma = frmConfig.GammaMode;
			}
			return true;
		}
        public bool Execute(Cvb.Image.IMG ASourceImage, Cvb.Image.IMG AImageIn, out Cvb.Image.IMG AImageOut)
        {
            // Each call overwrites m_imgRGB, so the image returned by the previous Execute changes
            // too.
            Cvb.BayerToRGB.Convert(AImageIn, ref m_imgRGB, m_pm, m_rgb, m_gamma, ref m_wb);
            AImageOut = m_imgRGB;

            return true;
        }
    }
}
