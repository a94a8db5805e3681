using System.Windows;

namespace TeachBench.PolimagoCR.Overlays
{
    public partial class FeatureSelectionOverlay
    {
        /// <summary>
        /// The frames' line width in image pixels: StrokeThickness times the inverse zoom, so that the
        /// lines keep their width on the screen. Set when the zoom changes, like EffectiveControlWidth.
        /// </summary>
        private static readonly DependencyPropertyKey EffectiveLineWidthPropertyKey = DependencyProperty.RegisterReadOnly(
            "EffectiveLineWidth",
            typeof(double),
            typeof(FeatureSelectionOverlay),
            new FrameworkPropertyMetadata(1.0d));

        public static readonly DependencyProperty EffectiveLineWidthProperty =
            EffectiveLineWidthPropertyKey.DependencyProperty;

        public double EffectiveLineWidth
        {
            get { return (double)GetValue(EffectiveLineWidthProperty); }
            private set { SetValue(EffectiveLineWidthPropertyKey, value); }
        }
    }
}
