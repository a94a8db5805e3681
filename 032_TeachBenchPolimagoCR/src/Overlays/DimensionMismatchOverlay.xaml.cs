using TeachBench.Base;
using Stemmer.Cvb.Wpf.Overlays;

namespace TeachBench.PolimagoCR.Overlays
{
    /// <summary>
    /// Tells over the pool's image that samples cannot be taken from it: its planes, pixel type or
    /// size do not fit the project's sample image list. The project's view model shows it only then.
    /// </summary>
    public partial class DimensionMismatchOverlay : NonClippingImageOverlay
    {
        public DimensionMismatchOverlay()
        {
            InitializeComponent();
            Message.Text = Localization.GetString("PolimagoCR_DimensionMismatch");
        }
    }
}
