using System;
using System.Windows.Forms;
using System.Drawing;

namespace MIAPaoiCut
{
    public partial class fMIAPaoiCut : Form
    {
        #region Data Area

        private string m_sHint;

        #endregion
        public fMIAPaoiCut()
        {
            InitializeComponent();
            // The numeric mode is cast directly because the display control exposes it only as an
            // enum value.
            cvDisp.LeftButtonMode = (CVDISPLAYLib.LeftButtonMode)2;
            // The status bar fields are switched off so that only the image and the selection are
            // shown.
            cvDisp.StatusCurrentPos = false;
            cvDisp.StatusGrayValue = false;
            cvDisp.StatusScale = false;
            cvDisp.StatusImageSize = false;
            cvDisp.StatusEmpty = false;
            cvDisp.StatusUserText = "";
            cvDisp.DirectDrawEnabled = true;
            // Keep the designer hint so it can be restored after a button's tooltip has replaced
            // it.
            m_sHint = lblHint.Text;
        }

        public Cvb.Image.IMG TheInput
        {
            set
            {
                // The display takes the image as a raw handle, so the typed image is cast to a
                // plain object handle first.
                cvDisp.Image = (long)(Cvb.Image.OBJ)value;
            }
        }
        public Rectangle AOI
        {
            // The display reports the selection as three points: the origin, the end of the left
            // edge and the end of the top edge.
            get
            {
                double left, top, right, bottom;
                double x2, y2, x3, y3;

                left = 0;
                top = 0;
                right = 0;
                bottom = 0;
                x2 = 0;
                y2 = 0;
                x3 = 0;
                y3 = 0;

                cvDisp.GetSelectedArea(ref left, ref top, ref right, ref bottom, ref x2, ref y2);
                // Width comes from the top edge and height from the left edge; both ends count, so
                // left 10 and right 109 give a width of 100.
                return new Rectangle((int)left, (int)top, (int)(x2 - left) + 1, (int)(bottom - top) + 1);
            }
            set
            {
                // The selection is passed as the same three points, with the left edge reaching down
                // to the last row and the top edge reaching to the last column of the rectangle.
                cvDisp.SetSelectedArea(value.Left, value.Top,
                                       value.Left, value.Bottom - 1,
                                       value.Right - 1, value.Top);

            }
        }

        private void usOkay_Clicked(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void usCancel_Clicked(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// When the mouse returns to the form, the default hint replaces any tooltip text left
        /// behind.
        /// </summary>
        private void fMIAPaoiCut_MouseEnter(object sender, EventArgs e)
        {
            lblHint.Text = m_sHint;
        }

        private void cvDisp_RectDraged(object sender, EventArgs e)
        {
            Cvb.Image.TArea tAreaIn;
            tAreaIn.X0 = 0; tAreaIn.Y0 = 0;
            tAreaIn.X1 = 0;  tAreaIn.Y1 = 0;
            tAreaIn.X2 = 0;  tAreaIn.Y2 = 0;

            cvDisp.GetSelectedArea( ref tAreaIn.X0, ref tAreaIn.Y0,
                                    ref tAreaIn.X1, ref tAreaIn.Y1,
                                    ref tAreaIn.X2, ref tAreaIn.Y2);

        }


    }
}
