/*
 * Dialog that lets the user pick horizontal and vertical scale percentages and previews the scaled
 * input. The owner sets TheInput, then ScaleX, ScaleY and KeepAspect, and reads them back after
 * the dialog closes. Changes to the check box or the spin boxes update the fields and call
 * DoPreview. DoPreview builds a scaled copy of the input, shows it in the display and writes the
 * resulting size to the hint label. With keep-aspect on, the Y controls are hidden and the X
 * percentage applies to both axes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Cvb;

namespace MIAPresize
{
    public partial class fMIAPresize : Form
    {
        private bool m_bKeepAspect = true;
        private uint m_uiScaleX = 100;
        private uint m_uiScaleY = 100;
        /// <summary>
        /// Input image for the preview. DoPreview reads it, so it must be set before any setter
        /// that redraws.
        /// </summary>
        private Cvb.Image.IMG m_img;
        /// <summary>
        /// Last size text, kept so it can be restored after a button's tooltip handling has cleared
        /// the shared hint label.
        /// </summary>
        private string m_sHint = "";

        public fMIAPresize()
        {
            InitializeComponent();

            cvDisp.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.eZoom;
            cvDisp.StatusCurrentPos = false;
            cvDisp.StatusGrayValue = false;
            cvDisp.StatusScale = false;
            cvDisp.StatusImageSize = false;
            cvDisp.StatusEmpty = false;
            cvDisp.StatusUserText = "";
            cvDisp.DirectDrawEnabled = true;
        }

        public Cvb.Image.IMG TheInput
        {
            set
            {
                cvDisp.Image = (long)(Cvb.Image.OBJ)value;
                m_img = value;
            }
        }

        public bool KeepAspect
        {
            get
            {
                return m_bKeepAspect;
            }

            set
            {
                m_bKeepAspect = value;
                // If this changes the check box, its CheckedChanged handler also runs, repeating
                // the label and visibility update and redrawing once more.
                chkKeepAspect.Checked = m_bKeepAspect;

                if (m_bKeepAspect)
                {
                    lblScalingX.Text = "Scaling [%]:";
                    lblScalingY.Visible = false;
                    nudScalingY.Visible = false;
                }
                else
                {
                    lblScalingX.Text = "Scaling x [%]:";
                    lblScalingY.Visible = true;
                    nudScalingY.Visible = true;
                }

                DoPreview();
            }
        }

        public uint ScaleX
        {
            get
            {
                return m_uiScaleX;
            }

            set
            {
                m_uiScaleX = value;
                // Clamps the value to the spin box range of 1 to 1000. If the spin box value
                // changes, ValueChanged stores the clamped value back into the field and redraws.
                nudScalingX.Value = Math.Max(nudScalingX.Minimum, Math.Min(nudScalingX.Maximum, value));
            }
        }

        public uint ScaleY
        {
            get
            {
                return m_uiScaleY;
            }

            set
            {
                m_uiScaleY = value;
                nudScalingY.Value = Math.Max(nudScalingY.Minimum, Math.Min(nudScalingY.Maximum, value));
            }
        }

        private void usOkay_Clicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void usCancel_Clicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void nudScalingX_ValueChanged(object sender, EventArgs e)
        {
            m_uiScaleX = (uint)nudScalingX.Value;
            DoPreview();
        }

        private void nudScalingY_ValueChanged(object sender, EventArgs e)
        {
            m_uiScaleY = (uint)nudScalingY.Value;
            DoPreview();
        }

        private void chkKeepAspect_CheckedChanged(object sender, EventArgs e)
        {
            m_bKeepAspect = chkKeepAspect.Checked;
            lblScalingY.Visible = !m_bKeepAspect;
            nudScalingY.Visible = !m_bKeepAspect;

            if (m_bKeepAspect)
            {
                lblScalingX.Text = "Scaling [%]:";
            }
            else
            {
                lblScalingX.Text = "Scaling x [%]:";
            }

            DoPreview();
        }

        private void DoPreview()
        {
            uint uiScaleY = 0;

            // For example, a 640x480 input at 50% with keep-aspect on gives 320x240, whatever the
            // Y percentage is.
            if (m_bKeepAspect)
            {
                uiScaleY = m_uiScaleX;
            }
            else
            {
                uiScaleY = m_uiScaleY;
            }

            // Zero handle that CreateImageMap fills with the scaled copy.
            Cvb.Image.IMG imgIn = Cvb.Image.ToCvbIMG(0);

            int nTargetImageWidth = (int)Math.Round((double)Cvb.Image.ImageWidth(m_img) * (double)m_uiScaleX / 100.0);
            int nTargetImageHeight = (int)Math.Round((double)Cvb.Image.ImageHeight(m_img) * (double)uiScaleY / 100.0);

            Cvb.Image.CreateImageMap(m_img, 0, 0, (int)(Cvb.Image.ImageWidth(m_img) - 1), (int)(Cvb.Image.ImageHeight(m_img) - 1), nTargetImageWidth, nTargetImageHeight, ref imgIn);

            cvDisp.Image = (long)(Cvb.Image.OBJ)imgIn;
            // Releases this method's reference to the scaled copy once it has been handed to the
            // display, so repeated previews do not pile up images.
            Cvb.Image.ReleaseObj((Cvb.Image.OBJ)imgIn);
            m_sHint = "Target image size is " + nTargetImageWidth.ToString() + "x" + nTargetImageHeight.ToString() + " pixel";
            lblHint.Text = m_sHint;
        }

        /// <summary>
        /// Restores the size text when the pointer enters the form, after a button may have
        /// replaced or cleared it.
        /// </summary>
        private void fMIAPresize_MouseEnter(object sender, EventArgs e)
        {
            lblHint.Text = m_sHint;
        }
    }
}
