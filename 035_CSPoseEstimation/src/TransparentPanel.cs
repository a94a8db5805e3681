using System.Windows.Forms;

namespace CSPoseEstimation
{
    public class TransparentPanel : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Creates a new TransparentPanel
        /// </summary>
        public TransparentPanel()
        {
        }

        /// <summary>
        /// Gets the creation parameters
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // 0x20 is WS_EX_TRANSPARENT, so controls underneath are painted first and show
                // through.
                createParams.ExStyle |= 0x20;
                return createParams;
            }
        }

        /// <summary>
        /// Paints the background of the control.
        /// </summary>
        /// <param name="e">A PaintEventArgs that contains the event data.</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // do nothing
        }
    }
}
