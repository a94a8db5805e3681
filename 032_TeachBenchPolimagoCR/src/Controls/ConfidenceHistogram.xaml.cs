/*
 * Code-behind for a chart control that turns a classification test result into a confidence
 * histogram of correct and misclassified examples. Setting TestResult, or a change of BagCount,
 * runs RecalculateBags, which counts the examples in each confidence bin and publishes two
 * label/count lists for the chart to bind to. BagCount can't be set from outside;
 * RecalculateBagCount chooses it from the control's rendered width and PreferredBarWidth. That
 * runs when the bar width changes and, after a chart resize, is deferred to ContextIdle.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media;
using System.Windows.Threading;
using Stemmer.Cvb.Polimago.Testing;

namespace TeachBench.PolimagoCR.Controls
{
    public partial class ConfidenceHistogram : UserControl
    {
        /// <summary>
        /// Allowed bin counts in ascending order: RecalculateBagCount picks the largest one that
        /// fits, and the first is the start value.
        /// </summary>
        private static readonly int[] BAGSIZES = {10, 16, 20, 25, 32, 40, 50};
        
        public ConfidenceHistogram()
        {
            // Set before InitializeComponent; this fires OnBagCountChanged, but RecalculateBags
            // returns early because no TestResult is set yet.
            BagCount = BAGSIZES[0];
            CorrectClassifications = new List<KeyValuePair<string, int>>();
            MisClassifications = new List<KeyValuePair<string, int>>();
            InitializeComponent();
        }

        #region Routined Properties

        /// <summary>
        /// Private variable that holds the drawing size of the plot area (for caching purposes).
        /// </summary>
        private Size _plotAreaSizeCache = Size.Empty;
        /// <summary>
        /// Method that recalculates the number of bags, based upon the ActualWidth of the Chart area.
        /// </summary>
        private void RecalculateBagCount()
        {
            // Uses the whole control's RenderSize, and the cache skips the work when the size has
            // not changed since the last run.
            var newAreaSize = RenderSize;
            if (newAreaSize != _plotAreaSizeCache)
            {
                // Number of bars that fit, with each bin taking two bars (correct and
                // misclassified) plus a gap of 1% of the width; width 500 and bar width 8 give 500
                // / (16 + 5) = 23.8, floored to 23.
                var maxVAxisItems = (int)Math.Floor(newAreaSize.Width / (2 * PreferredBarWidth + newAreaSize.Width * GAPFACTOR));
                var percentageArray = new double[BAGSIZES.Length];
                for (var i = 0; i < percentageArray.Length; i++) percentageArray[i] = (double)maxVAxisItems / BAGSIZES[i];
                var bestBagIndex = 0;
                // Keeps the largest bin count that does not exceed the bars that fit: with 23 this
                // is 20, since 23/25 < 1. If none fits, index 0 (10 bins) stays.
                for (var i = 0; i < percentageArray.Length; i++) if (percentageArray[i] >= 1) bestBagIndex = i;
                if (bestBagIndex >= percentageArray.Length) bestBagIndex = percentageArray.Length - 1;
                var newBagSize = BAGSIZES[bestBagIndex];
                // A new value fires OnBagCountChanged, which rebuilds the bins for the current
                // result.
                if (BagCount != newBagSize ) BagCount = newBagSize;
                _plotAreaSizeCache = newAreaSize;
            }
        }
        private const double GAPFACTOR = 0.01;
        private void RecalculateBags()
        {
            if (BagCount <= 0) return;
            if (TestResult == null) return;
            var bagsCorrect = new int[BagCount];
            var bagsMisclassification = new int[BagCount];
            var step = 1.0 / BagCount;
            for (var i = 0; i < TestResult.NumExamples; ++i)
            {
                // Each bin covers the range up to and including its upper edge: with 10 bins a
                // confidence of 0.25 gives ceil(2.5) - 1 = 2, and 0 gives -1, which is clamped to
                // bin 0. Values above 1 go to the last bin.
                var bag = (int) Math.Ceiling(TestResult.ExampleConfidences[i] / step) - 1;
                if (bag < 0) bag = 0;
                if (bag >= BagCount) bag = BagCount - 1;
                // An example counts as correct when its predicted class index equals its true
                // class index.
                if (TestResult.PredictedClassIndices[i] == TestResult.TrueClassIndices[i])
                {
                    bagsCorrect[bag]++;
                }
                else
                {
                    bagsMisclassification[bag]++;
                }
            }
            var bagNames = new string[BagCount];
            for (var i = 0; i < BagCount; i++)
            {
                if (i == 0)
                {
                    // The first label shows the full range, such as "0.00 - 0.10", and later
                    // labels show only the upper edge, such as "0.20" for bin 1.
                    bagNames[i] = string.Format("{0} - {1}", 0.0.ToString("F2"), step.ToString("F2"));
                }
                else
                {
                    bagNames[i] = string.Format("{0}", (step * (i + 1)).ToString("F2"));
                }
            }
            var correct = new List<KeyValuePair<string, int>>(bagNames.Length);
            var miss = new List<KeyValuePair<string, int>>(bagNames.Length);
            for (var i = 0; i < BagCount; i++)
            {
                correct.Add(new KeyValuePair<string, int>(bagNames[i], bagsCorrect[i]));
                miss.Add(new KeyValuePair<string, int>(bagNames[i], bagsMisclassification[i]));
            }
            // Each list property passes through null before taking the new list, so bound charts
            // see the series cleared and then refilled.
            CorrectClassifications = null;
            MisClassifications = null;
            CorrectClassifications = correct;
            MisClassifications = miss;
        }

        public static readonly DependencyProperty CorrectClassificationsProperty =
            DependencyProperty.Register("CorrectClassifications", typeof (List<KeyValuePair<string, int>>),
                                        typeof (ConfidenceHistogram),
                                        new PropertyMetadata(null));

        public List<KeyValuePair<string, int>> CorrectClassifications
        {
            get { return (List<KeyValuePair<string, int>>)GetValue(CorrectClassificationsProperty); }
            set { SetValue(CorrectClassificationsProperty, value); }
        }

        public static readonly DependencyProperty MisClassificationsProperty =
            DependencyProperty.Register("MisClassifications", typeof(List<KeyValuePair<string, int>>),
                                        typeof(ConfidenceHistogram),
                                        new PropertyMetadata(null));

        public List<KeyValuePair<string, int>> MisClassifications
        {
            get { return (List<KeyValuePair<string, int>>)GetValue(MisClassificationsProperty); }
            set { SetValue(MisClassificationsProperty, value); }
        }

        public static readonly DependencyProperty TestResultProperty =
            DependencyProperty.Register("TestResult", typeof(ClassificationTestResult), typeof(ConfidenceHistogram),
                                        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnTestResultChanged));

        public ClassificationTestResult TestResult
        {
            get { return (ClassificationTestResult)GetValue(TestResultProperty); }
            set { SetValue(TestResultProperty, value); }
        }

        private static void OnTestResultChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ch = d as ConfidenceHistogram;
            if (ch == null) return;

            ch.RecalculateBags();
        }

        /// <summary>
        /// Bar width in layout units used by RecalculateBagCount, where a change reevaluates the
        /// bin count.
        /// </summary>
        private const int PREFERREDBARWIDTHDEFAULT = 8;
        public static readonly DependencyProperty PreferredBarWidthProperty =
            DependencyProperty.Register("PreferredBarWidth", typeof (int),
                                        typeof (ConfidenceHistogram),
                                        new PropertyMetadata(PREFERREDBARWIDTHDEFAULT, OnPreferredBarWidthChanged));

        public int PreferredBarWidth
        {
            get { return (int)GetValue(PreferredBarWidthProperty); }
            set { SetValue(PreferredBarWidthProperty, value); }
        }

        private static void OnPreferredBarWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ch = d as ConfidenceHistogram;
            if (ch == null) return;

            ch.RecalculateBagCount();
        }

        public static readonly DependencyProperty BackgroundCorrectProperty =
            DependencyProperty.Register("BackgroundCorrect", typeof (Brush), typeof (ConfidenceHistogram),
                                        new PropertyMetadata(Brushes.Green));

        public Brush BackgroundCorrect
        {
            get { return (Brush)GetValue(BackgroundCorrectProperty); }
            set { SetValue(BackgroundCorrectProperty, value); }
        }

        public static readonly DependencyProperty BackgroundErrorsProperty =
            DependencyProperty.Register("BackgroundErrors", typeof (Brush), typeof (ConfidenceHistogram),
                                        new PropertyMetadata(Brushes.Red));

        public Brush BackgroundErrors
        {
            get { return (Brush)GetValue(BackgroundErrorsProperty); }
            set { SetValue(BackgroundErrorsProperty, value); }
        }
        /// <summary>
        /// Read-only dependency property: only this class can set it through the key, so BagCount
        /// comes from the constructor or from RecalculateBagCount.
        /// </summary>
        private static readonly DependencyPropertyKey BagCountPropertyKey =
            DependencyProperty.RegisterReadOnly("BagCount", typeof(int), typeof(ConfidenceHistogram),
                                                new FrameworkPropertyMetadata(default(int),
                                                                              FrameworkPropertyMetadataOptions.AffectsRender,
                                                                              OnBagCountChanged));
        public static readonly DependencyProperty BagCountProperty = BagCountPropertyKey.DependencyProperty;
        public int BagCount
        {
            get { return (int)GetValue(BagCountProperty); }
            private set { SetValue(BagCountPropertyKey, value); }
        }

        private static void OnBagCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ch = d as ConfidenceHistogram;
            if (ch == null) return;

            ch.RecalculateBags();
        }
        #endregion

        private void _chart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Deferred to ContextIdle so that layout has finished and RenderSize holds the new
            // size when the bin count is recomputed.
            Dispatcher.BeginInvoke(new Action(RecalculateBagCount), DispatcherPriority.ContextIdle);
        }
    }
}
