/*
 * Dialog whose spin boxes supply two angles, an accumulator count and rotations per accumulator,
 * exposed as truncated integers once OK or Cancel closes it.
 */
using System.Windows.Forms;

namespace CSShapeFinderOne
{
    public partial class MakeRotationInvariant : Form
    {
        public MakeRotationInvariant()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both angles range 0 to 360 degrees, defaulting to 0 and 360.
        /// </summary>
        public int Alpha0 { get { return (int)nudAlpha0.Value; } }
        public int Alpha1 { get { return (int)nudAlpha1.Value; } }
        public int NumAccumulators { get { return (int)nudAccumulators.Value; } }
        public int RotationsPerAccumulator { get { return (int)nudRotPerAcc.Value; } }
    }
}
