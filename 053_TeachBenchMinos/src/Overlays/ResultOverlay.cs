/*
 * Labels a Minos search result with its name at the result's position in image coordinates,
 * coloured from settings. The tooltip's data context is a ResultInfo of preformatted strings.
 * Opacity switches to the active setting while the mouse is over the label and back to the
 * inactive one when it leaves.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Stemmer.Cvb.Minos;
using Stemmer.Cvb.Wpf.Adorners;
using Stemmer.Cvb.Wpf.Overlays;
using TeachBench.Minos.Controls;
using TeachBench.Minos.Properties;

namespace TeachBench.Minos.Overlays
{
    public class ResultOverlay : LabelOverlay
    {
        public ResultOverlay(SearchResult res, double time)
        {
            DataContext = new ResultInfo(res, time);
            Text = res.Name;
            OverlayX = res.X;
            OverlayY = res.Y;
            Coordinates = CoordinateMode.ImageScale;
            Background = new SolidColorBrush(Settings.Default.SearchResultColor);
            Opacity = Settings.Default.SearchResultInactiveOpacity;
            // Style set to null so the tooltip does not pick up an implicit style.
            ToolTip = new SearchResultToolTip { Style = null };

            // Measuring against unbounded space lets the label take its full desired size from its
            // content.
            Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            Opacity = Settings.Default.SearchResultActiveOpacity;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            Opacity = Settings.Default.SearchResultInactiveOpacity;
        }

        /// <summary>
        /// Holds display strings fixed when the result is created, so the tooltip needs no
        /// converters.
        /// </summary>
        internal class ResultInfo
        {
            public ResultInfo(SearchResult res, double time)
            {
                Name = res.Name;
                // X 12.5 and Y 3 give "12.500   3.000", separated by three spaces; F3 uses the
                // current culture's decimal separator.
                Position = string.Format("{0}   {1}", res.X.ToString("F3"), res.Y.ToString("F3"));
                Quality = res.Quality.ToString("F3");
                // A time of 1.5 becomes "1.500 ms".
                Time = string.Format("{0} ms", time.ToString("F3"));
            }

            public string Name { get; private set; }
            public string Position { get; private set; }
            public string Quality { get; private set; }
            public string Time { get; private set; }
        }
    }
}
