/*
 * Provides the settings dialog for the normalization. Two numeric fields edit a TData copy, and
 * each edit reruns the parent's Execute on the input. A timer tick does the same when the input is
 * a live source. Each preview result is shown in the display and released right after. TheParent
 * must be set before TheData, because setting TheData updates the fields and their change events
 * call Execute. Moving the mouse over the display shows the position and the channel-average gray
 * value of the input image.
 */
using Cvb;
using System;
using System.Linq;
using System.Windows.Forms;
using IMG = Cvb.Image.IMG;

namespace MIAPnormalization {
    #region Data types

    /// <summary>
    /// Target statistics passed to CreateNormalizedImage; as a value type it is copied on every
    /// assignment.
    /// </summary>
    public struct TData {
        public float fMean;
        public float fVariance;

        public TData(float AMean, float AVariance) {
            fMean = AMean;
            fVariance = AVariance;
        }
    }

    #endregion


    public partial class fMIAPnormalzation : Form {

        #region Form event handlers

        private void usOkay_Clicked(object sender, EventArgs e) {
            // ShowConfigurationDialog reads this result to decide whether to take over the
            // dialog's data.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void usCancel_Clicked(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void nudMean_ValueChanged(object sender, EventArgs e) {
            // The decimal is cast to float; the field's Maximum limits the mean to 0..255, and the
            // variance field is limited to 0..128.
            m_Data.fMean = (float)nudMean.Value;
            Execute();
        }

        private void nudVariance_ValueChanged(object sender, EventArgs e) {
            m_Data.fVariance = (float)nudVariance.Value;
            Execute();
        }

        private void fMIAPnormalization_MouseEnter(object sender, EventArgs e) {
            // Restores the hint saved in the constructor after the buttons' tooltips have
            // overwritten or cleared the label.
            lblHint.Text = m_sHint;
        }

        #endregion


        #region Other event handlers

        private void timer_Tick(object sender, EventArgs e) {
            Execute();
        }

        private void cvDisp_MouseMoveEvent(object sender, AxCVDISPLAYLib._DCVdisplayEvents_MouseMoveEvent e) {
            int pixVal = 0;
            // Converts display coordinates to image coordinates; positions outside the image are
            // ignored.
            cvDisp.ClientToImage( e.x, e.y, ref m_MouseX, ref m_MouseY);
            if (m_MouseX < 0 || m_MouseY < 0 || m_MouseX >= Image.ImageWidth(m_img) || m_MouseY >= Image.ImageHeight(m_img))
                return;

            // Compute average gray pixvals from all channels
            for (int i = 0; i < Image.ImageDimension(m_img); i++) {pixVal += Image.PixVal(m_img, i, m_MouseX, m_MouseY);}
            // Integer division truncates: three channels with values 100, 101 and 103 sum to 304,
            // giving 101. The value comes from the input image, not the normalized preview.
            pixVal /= Image.ImageDimension(m_img);

            lblStatus.Text = "(" + m_MouseX.ToString() + "," + m_MouseY.ToString() + ") V=(" + pixVal.ToString() + ")";
        }

        #endregion


        #region Methods

        private void UpdateUI() {
            // The uint cast drops fractions, so 64.7 shows as 64; each change of a field value
            // raises ValueChanged and so runs Execute.
            nudMean.Value = (uint)m_Data.fMean;
            nudVariance.Value = (uint)m_Data.fVariance;
        }

        private void Execute() {
            // Without a parent no preview is computed.
            if (m_Parent != null) {
                m_Parent.Execute( ExecutionCaller.C_CONFIGDLG, m_img, out IMG imgOut, m_Data);
                cvDisp.Image = (long)(Image.OBJ)imgOut;
                Image.ReleaseObj(imgOut);
            }
        }

        #endregion


        #region Class variables

        private string              m_sHint;
        private IMG                 m_img;
        private TData               m_Data;
        private MIAPnormalization   m_Parent;
        private int                 m_MouseX;
        private int                 m_MouseY;

        #endregion


        #region Public properties

        public IMG TheInput {
            set {
                m_img = value;
                cvDisp.Image = (long)(Image.OBJ)value;
                // The timer only runs for images that support one of the grab interfaces, so live
                // input refreshes the preview every tick.
                if (Driver.IGrab2.CanGrab2(value) || Driver.IGrabber.CanGrabber(value) || Driver.IPingPong.CanPingPong(value))
                    timer.Enabled = true;
            }
        }

        public TData TheData {
            get { return m_Data; }
            set {
                m_Data = value;
                UpdateUI();
            }
        }

        public MIAPnormalization TheParent { set { m_Parent = value; } }

        #endregion


        #region C´tor / D´tor

        public fMIAPnormalzation() {
            InitializeComponent();

            // Set defaults of view
            cvDisp.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.LB_DRAWPOINT;
            cvDisp.StatusCurrentPos = false;
            cvDisp.StatusGrayValue = false;
            cvDisp.StatusScale = false;
            cvDisp.StatusImageSize = false;
            cvDisp.StatusEmpty = false;
            cvDisp.StatusUserText = "";
            cvDisp.DirectDrawEnabled = true;

            // Hint-Label
            m_sHint = lblHint.Text;
        }

        #endregion
    }
}
