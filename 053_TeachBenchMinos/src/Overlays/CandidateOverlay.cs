using System.Windows.Data;
using System.Windows.Media;
using TeachBench.Base.Overlays;
using TeachBench.Minos.Properties;

namespace TeachBench.Minos.Overlays
{
    /// <summary>
    /// The frame of a candidate the consistency check found (its data context is the search result).
    /// </summary>
    public class CandidateOverlay : ModelFrameOverlay
    {
        public CandidateOverlay()
        {
            var stroke = new SolidColorBrush(Settings.Default.DisplayCandidateFrameColor);
            stroke.Freeze();
            Stroke = stroke;
            SetBinding(FeatureXProperty, new Binding("X"));
            SetBinding(FeatureYProperty, new Binding("Y"));
            SetBinding(TextProperty, new Binding("Name"));
        }
    }
}
