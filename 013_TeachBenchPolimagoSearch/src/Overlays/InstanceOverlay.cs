/*
 * Draws the frame of one found instance, placed and sized by bindings to its data context:
 * Location.X and Location.Y set FeatureX and FeatureY, the model's FeatureWindow the frame extent
 * and the model's Name the label. The stroke is bound through a converter fed with the overlay's
 * own data context, the selected instance of the element named MyImgDetailView and two of that
 * element's brushes. Left clicks are caught by a ClickDetector and raised again as MouseClick with
 * the overlay as sender.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Stemmer.Cvb.Wpf;
using Stemmer.Cvb.Wpf.Converters;
using Stemmer.Cvb.Wpf.Overlays;
using TeachBench.Base.Overlays;
using TeachBench.PolimagoSearch.Properties;

namespace TeachBench.PolimagoSearch.Overlays
{
    public class InstanceOverlay : ModelFrameOverlay
    {
        public InstanceOverlay()
        {
            Stroke = new SolidColorBrush(Settings.Default.DisplayInstanceFrameColor);
            Stroke.Freeze();

            // Bind properties
            SetBinding(FeatureXProperty, new Binding("Location.X"));
            SetBinding(FeatureYProperty, new Binding("Location.Y"));
            SetBinding(RectExtentProperty, new Binding("Model.FeatureWindow"));
            SetBinding(TextProperty, new Binding("Model.Name"));

            // multi binding for converter to switch from standard color to checked color
            var multiBinding = new MultiBinding
            {
                Converter = new TernaryEqualityCheckConverter()
            };
            // RelativeSource Self reads the overlay's own DataContext, the instance this frame
            // draws.
            multiBinding.Bindings.Add(new Binding { Path = new PropertyPath("DataContext"), RelativeSource = new RelativeSource { Mode = RelativeSourceMode.Self } });
            // This and the next two bindings find their source by name in the overlay's name
            // scope, so an element named MyImgDetailView must exist there.
            multiBinding.Bindings.Add(new Binding { Path = new PropertyPath("DataContext.SelectedInstance"), ElementName = "MyImgDetailView" });
            multiBinding.Bindings.Add(new Binding { Path = new PropertyPath("StrongCheckedBorderBrush"), ElementName = "MyImgDetailView" });
            multiBinding.Bindings.Add(new Binding { Path = new PropertyPath("HighlightBorderBrush"), ElementName = "MyImgDetailView" });

            SetBinding(StrokeProperty, multiBinding);

            // setup mouse click detector
            _clickDetector = new ClickDetector(this)
            {
                EventFilter = MouseEventFilter.Left,
                Policy = EventPolicy.Bubble
            };

            // The handler re-raises the click from the overlay, so listeners see this overlay as
            // the sender, not the detector.
            _clickDetector.MouseClick += ClickDetector_MouseClick;
        }
        private ClickDetector _clickDetector;

        public event EventHandler<MouseClickEventArgs> MouseClick;

        protected virtual void OnMouseClick(MouseClickEventArgs e)
        {
            if (MouseClick != null)
            {
                MouseClick(this, e);
            }
        }

        private void ClickDetector_MouseClick(object sender, MouseClickEventArgs e)
        {
            OnMouseClick(e);
        }
    }
}
