/*
 * Draws a bar chart on canvases from any enumerable, reading each bar's height, and optionally its
 * label, through properties named by DependentValuePath and IndependentValuePath using reflection.
 * RenderChart clears and rebuilds the bars, two horizontal guide lines and the axis labels on
 * every call. It runs when ItemsSource changes and when the chart area is resized, and returns
 * early until the area has a positive size. The top of the scale is recomputed on each render into
 * the read-only MaxYVal. The styles BarStyle, LineStyle, DashLineStyle and AxisFontStyle must be
 * resolvable, because FindResource throws when a key is missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;

namespace TeachBench.Base.Controls
{

    /// <summary>
    /// Interaction logic for SimpleChart.xaml
    /// </summary>
    public partial class SimpleChart : UserControl
    {
        public SimpleChart()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter is only called when code sets the property directly. XAML bindings go through
        /// the callback, which calls RenderChart directly so it always runs.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set {
                SetValue(ItemsSourceProperty, value);
                RenderChart();
            }
        }
        public static readonly DependencyProperty ItemsSourceProperty = CreateItemsSourceProperty();
        private static DependencyProperty CreateItemsSourceProperty()
        {
            return DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(SimpleChart), new FrameworkPropertyMetadata()
            {
                PropertyChangedCallback = new PropertyChangedCallback(ItemsSourceChangedCallBack),
            });
        }

        /// <summary>
        /// RenderChart reads ItemsSource itself, so the old and new values in the arguments are not
        /// needed.
        /// </summary>
        protected static void ItemsSourceChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = d as SimpleChart;
            if (chart == null) return;
            // Re-render without storing the value again, so any binding on the property is kept.
            chart.RenderChart();
        }

        public static readonly DependencyProperty DependentValuePathProperty =
            DependencyProperty.Register("DependentValuePath", typeof(string), typeof(SimpleChart));

        public string DependentValuePath
        {
            get { return ((string)GetValue(DependentValuePathProperty)) ?? string.Empty; }
            set { SetValue(DependentValuePathProperty, value); }
        }

        public static readonly DependencyProperty IndependentValuePathProperty =
            DependencyProperty.Register("IndependentValuePath", typeof(string), typeof(SimpleChart));

        public string IndependentValuePath
        {
            get
            {
                var obj = GetValue(IndependentValuePathProperty);
                if (obj != null) { return obj.ToString(); }
                else { return string.Empty; }
            }
            set { SetValue(IndependentValuePathProperty, value); }
        }

        public static readonly DependencyProperty BarColorProperty =
            DependencyProperty.Register("BarColor", typeof(Brush), typeof(SimpleChart),
            new PropertyMetadata(Brushes.Gray));
        public Brush BarColor
        {
            get { return (Brush)GetValue(BarColorProperty); }
            set { SetValue(BarColorProperty, value); }
        }
        /// <summary>
        /// Only this class and its subclasses can set it, through the key; it holds the rounded
        /// maximum that acts as the full height of the chart.
        /// </summary>
        private static readonly DependencyPropertyKey MaxYValPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "MaxYVal",
                typeof(double),
                typeof(SimpleChart),
                new PropertyMetadata()
            );

        public static readonly DependencyProperty MaxYValProperty =
            MaxYValPropertyKey.DependencyProperty;

        public double MaxYVal
        {
            get { return (double)GetValue(MaxYValProperty); }
            protected set { SetValue(MaxYValPropertyKey, value); }
        }

        private const double BARGAP = 2;

        private void RenderChart()
        {
            // ActualWidth and ActualHeight are 0 before the first layout, so nothing is drawn
            // until ChartArea_SizeChanged calls again with a real size.
            if (ChartArea.ActualWidth <= 0 || ChartArea.ActualHeight <= 0)
                return;
            if (ItemsSource == null) return;
            var items = new List<object>();
            // Copied into a list so the items can be counted and indexed by the later passes.
            foreach (object item in ItemsSource)
            {
                items.Add(item);
            }
            if (items.Count <= 0) return;
            if (string.IsNullOrEmpty(DependentValuePath)) return;
            // Only the first item's type is checked for the property; later items are read through
            // their own types.
            if (items[0].GetType().GetProperty(DependentValuePath) == null) return;
            var chartValues = new List<string>();
            // Without a usable label property the labels are the indices, for example "0", "1",
            // "2" for three items.
            if (string.IsNullOrEmpty(IndependentValuePath) ||
                items[0].GetType().GetProperty(IndependentValuePath) == null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    chartValues.Add(i.ToString());
                }
            }
            else
            {
                foreach (object item in items)
                {
                    chartValues.Add(Convert.ToString(item.GetType().GetProperty(IndependentValuePath).GetValue(item, null)));
                }
            }

            // Starting at 0 keeps the scale from going below zero: with only negative values
            // maxVal stays 0. Values 1.2 and 3.14 give maxVal 3.14, and MaxYVal = Ceiling(31.4) /
            // 10 = 3.2.
            var maxVal = 0.0;
            foreach (object item in items)
            {
                var yVal = Convert.ToDouble(item.GetType().GetProperty(DependentValuePath).GetValue(item, null));
                if (yVal > maxVal)
                    maxVal = yVal;
            }

            // Only 1 char after decimal
            MaxYVal = Math.Ceiling(maxVal * 10) / 10;
            // Rendering chart
            ChartArea.Children.Clear();
            // The width left after n + 1 gaps of BARGAP is split over n bars: 302 pixels with 4
            // items gives (302 - 10) / 4 = 73. Many items in a narrow area make it 0 or less, and
            // then no bars are drawn.
            var barWidth = Math.Round((ChartArea.ActualWidth - (chartValues.Count + 1) * BARGAP)
                                      / chartValues.Count);
            if (double.IsInfinity(barWidth) || double.IsNaN(barWidth))
            {
                barWidth = 0;
            }
            if (barWidth > 0)
            {
                int iPos = 0;
                foreach (object item in items)
                {
                    var yValObj =
                        item.GetType().GetProperty(DependentValuePath).GetValue(item);
                    var dblYVal = Convert.ToDouble(yValObj);
                    // Bar i starts at i * (barWidth + BARGAP) + 1, so with a width of 73 the bars
                    // start at 1, 76, 151 and 226.
                    var xPos = Math.Round(iPos * (barWidth + BARGAP) + 1);

                    // Height maps MaxYVal to the full area height: with MaxYVal 3.2 and a height
                    // of 160, a value of 1.6 gives an 80-pixel bar. Math.Max keeps negative values
                    // at height 0.
                    Border rec = new Border()
                    {
                        Style = ChartArea.FindResource("BarStyle") as Style,
                        Width = barWidth,
                        Height = Math.Max(0, Math.Round(dblYVal * ChartArea.ActualHeight / MaxYVal)),
                        Background = BarColor,
                        ToolTip = dblYVal.ToString("F3"),
                    };
                    Canvas.SetLeft(rec, xPos);
                    // The top is measured down from MaxYVal, so each positive bar ends at the
                    // bottom edge of the area.
                    Canvas.SetTop(rec,
                        (MaxYVal - Convert.ToDouble(yValObj)) * ChartArea.ActualHeight / MaxYVal);
                    ChartArea.Children.Add(rec);
                    iPos++;
                }
            }

            // Adding lines and texts
            if (MaxYVal > 0)
            {
                // A solid line marks the value 0.5, and the next line is a dashed line at the true
                // maximum before rounding: with 3.14 and a MaxYVal of 3.2 on 160 pixels, it sits
                // at (3.2 - 3.14) * 160 / 3.2 = 3. Both formulas divide by MaxYVal, hence the
                // guard above.
                Line line = new Line()
                {
                    X1 = 0,
                    Y1 = (MaxYVal - 0.5) * ChartArea.ActualHeight / MaxYVal,
                    X2 = ChartArea.ActualWidth,
                    Y2 = (MaxYVal - 0.5) * ChartArea.ActualHeight / MaxYVal,
                    Style = ChartArea.FindResource("LineStyle") as Style,
                };
                ChartArea.Children.Add(line);
                Line dslineMax = new Line()
                {
                    X1 = 0,
                    Y1 = (MaxYVal - maxVal) * ChartArea.ActualHeight / MaxYVal,
                    X2 = ChartArea.ActualWidth,
                    Y2 = (MaxYVal - maxVal) * ChartArea.ActualHeight / MaxYVal,
                    Style = ChartArea.FindResource("DashLineStyle") as Style,
                };
                ChartArea.Children.Add(dslineMax);
            }

            // Labels use the same step as the bars, each centred in a slot barWidth + BARGAP wide;
            // empty labels are skipped but still keep their slot.
            XAxis.Children.Clear();
            for (int j = 0; j < items.Count; j++)
            {
                var tAxis = chartValues[j];
                if (!string.IsNullOrEmpty(tAxis))
                {
                    var xTPos = Math.Round(j * (barWidth + BARGAP));
                    TextBlock tb = new TextBlock()
                    {
                        Width = barWidth + BARGAP,
                        Style = FindResource("AxisFontStyle") as Style,
                        Text = tAxis,
                        TextAlignment = TextAlignment.Center,
                    };
                    Canvas.SetLeft(tb, xTPos);
                    XAxis.Children.Add(tb);
                }
            }
        }

        /// <summary>
        /// Redrawing on resize keeps bar widths and heights matched to the area, and gives the
        /// first real render once layout assigns a size.
        /// </summary>
        private void ChartArea_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            RenderChart();
        }
    }
}
