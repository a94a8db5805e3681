/*
 * Modal dialog for the skip count: the caller sets FramesToSkip, calls ShowDialog and reads the
 * value back only if Apply closed it with OK.
 */
using System;
using System.Windows.Forms;

namespace MIAPFrameSkipping
{
    public partial class fMIAPFrameSkipping : Form
    {
        public fMIAPFrameSkipping()
        {
            InitializeComponent();
        }

        public int FramesToSkip
        {
            set
            {
                // NumericUpDown.Value throws for values outside 0 to 1000, the range the designer
                // sets.
                nuFramesToSkip.Value = value;
            }
            get
            {
                return (int)nuFramesToSkip.Value;
            }
        }

        private void usOkay_Clicked( object sender, EventArgs e )
        {
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void usCancel_Clicked( object sender, EventArgs e )
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
