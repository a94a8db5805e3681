using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb;
using Stemmer.Cvb.Collections.Generic;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Polimago.Training;
using Stemmer.Cvb.Polimago.Testing;
using Stemmer.Cvb.Runtime.Methods;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace TeachBench.PolimagoCR.ViewModels
{
	/// <summary>
	/// ViewModel of the RegressionTestResult class.
	/// </summary>
	public class RegressionTestResultViewModel : TestResultViewModelBase
    {
        #region private members
        private int _dimension;
        #endregion

        #region constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public RegressionTestResultViewModel(SilViewModel svm) : base(svm)
        {
            // The collections are created once and only cleared later, so chart bindings keep the
            // same instances.
            Medians = new ObservableCollection<KeyValuePair<double, double>>();
            Quantil75 = new ObservableCollection<KeyValuePair<double, double>>();
            Quantil25 = new ObservableCollection<KeyValuePair<double, double>>();
            Quantil95 = new ObservableCollection<KeyValuePair<double, double>>();
            Quantil5 = new ObservableCollection<KeyValuePair<double, double>>();
            Line = new ObservableCollection<KeyValuePair<double, double>>();
            RebuildStatistics();
        }
        #endregion

        #region public methods
        /// <summary>
        /// Calculates charts to represent correlation in a target dimension;
        /// The x-axis has one scale per target value in the test data, on the y-axis we have the predicted value.
        /// </summary>
        public void RebuildStatistics()
        {
            // clear charts
            Medians.Clear();
            // All series are cleared first, so an early return below leaves an empty chart rather
            // than stale data.
            Quantil75.Clear();
            Quantil25.Clear();
            Quantil95.Clear();
            Quantil5.Clear();
            Line.Clear();
            // if there is no valid data we pop out..
            if (RegressionTestRes == null)
                return;
            // validate dimension range, otherwise this might give and index out of bounds exceptions in the code to come..
            if (Dimension < 0 || Dimension > MaxDimension)
                return;
            // calculate..
            // collect all values in a list, all target values in a list, all x and all y values;
            List<double> rawTarget = new List<double>(RegressionTestRes.NumExamples);
            // The target and predicted lists are indexed by example, so entries with the same
            // index belong together.
            List<double> rawPredicted = new List<double>(RegressionTestRes.NumExamples);
            for (int iExample = 0; iExample < RegressionTestRes.NumExamples; iExample++)
            {
                // Only the selected dimension of each multi-dimensional sample is used.
                rawTarget.Add(RegressionTestRes.TargetValues[iExample][Dimension]);
                rawPredicted.Add(RegressionTestRes.PredictedValues[iExample][Dimension]);
            }
            // collect data in a 2D field (a list of sorted[!] data per class)
            List<double> classes = new List<double>();
            // Each distinct target value becomes a category on the x axis; equal targets are
            // grouped with exact double equality.
            List<List<double>> classValues = new List<List<double>>(); // [i] = List of predicted values of the i-th value stored in classes 
            for (int iExample = 0; iExample < RegressionTestRes.NumExamples; iExample++)
            {
                {
                    // IndexOf makes this grouping quadratic in the number of distinct targets.
                    int indexOfValue = classes.IndexOf(rawTarget[iExample]);
                    // A new target is appended, so its index equals the current count of
                    // classValues and the matching list is added right after.
                    if (indexOfValue < 0)
                    {
                        classes.Add(rawTarget[iExample]);
                        indexOfValue = classes.IndexOf(rawTarget[iExample]);
                    }
                    // make sure the i-th value of classValues actually contains a list..
                    if (indexOfValue >= classValues.Count)
                        classValues.Add(new List<double>());
                    // For example, targets 1,2,1 with predictions 0.9,2.1,1.2 give the groups
                    // 1:[0.9,1.2] and 2:[2.1].
                    classValues[indexOfValue].Add(rawPredicted[iExample]);
                }
            }
            // Sorting here allows FindQuantil to be called with SortStatus.Sorted.
            foreach (List<double> vColl in classValues)
                vColl.Sort();
            // Now we just make the data ready to output..
            for (int iColl = 0; iColl < classes.Count; iColl++)
            {
                List<double> col = classValues[iColl];
                // Every group holds at least one value, because it was created together with its
                // first prediction.
                if (col.Count >= 1)
                {
                    double median = col.FindQuantil(0.5, SortStatus.Sorted);
                    double quant75 = col.FindQuantil(0.75, SortStatus.Sorted);
                    double quant25 = col.FindQuantil(0.25, SortStatus.Sorted);
                    double quant95 = col.FindQuantil(0.95, SortStatus.Sorted);
                    double quant5 = col.FindQuantil(0.05, SortStatus.Sorted);
                    Medians.Add(new KeyValuePair<double, double>(classes[iColl], median));
                    Quantil95.Add(new KeyValuePair<double, double>(classes[iColl], quant95));
                    Quantil75.Add(new KeyValuePair<double, double>(classes[iColl], quant75));
                    Quantil25.Add(new KeyValuePair<double, double>(classes[iColl], quant25));
                    Quantil5.Add(new KeyValuePair<double, double>(classes[iColl], quant5));
                }
            }
            // Add the identity line to the chart (expected values)
            classes.Sort();
            // With zero examples classes is empty and no identity line is drawn.
            if (classes.Count == 0)
                return;
            Line.Add(new KeyValuePair<double, double>(classes[0], classes[0]));
            Line.Add(new KeyValuePair<double, double>(classes[classes.Count - 1], classes[classes.Count - 1]));
        }
        #endregion

        #region private helping properties
        /// <summary>
        /// Get the original result from model.
        /// </summary>
        protected RegressionTestResult RegressionTestRes { get { return Parent == null ? null : Parent.TestResult as RegressionTestResult; } }
        #endregion

        #region public properties
        /// <summary>
        /// The regression dimension in a multidimensional property; refers a target value within a target sample;
        /// This also affects the chart.
        /// </summary>
        public int Dimension {
            get { return _dimension; }
            set {
                if (value < 0)
                    value = 0;
                if (value > MaxDimension)
                    value = MaxDimension;
                // The value is clamped before it is stored; the rebuild then runs on every
                // assignment, even when the value is unchanged.
                SetProperty(ref _dimension, value);
                RebuildStatistics();
            }
        }
        /// <summary>
        /// The max accepted regression index; the regression dimension in the model is decremented by one because we use a zero based index.
        /// </summary>
        public int MaxDimension { get { return RegressionTestRes == null ? -1 : RegressionTestRes.RegressionDimension-1; } }
        
        #region Charting members --- WPF data
        /// <summary>
        /// Contains data of the median property.
        /// </summary>
        public ObservableCollection<KeyValuePair<double, double>> Medians { get; private set; }
        /// <summary>
        /// Contains data of the 75% quantil property.
        /// </summary>
        public ObservableCollection<KeyValuePair<double, double>> Quantil75 { get; private set; }
        /// <summary>
        /// Contains data of the 25% quantil property.
        /// </summary>
        public ObservableCollection<KeyValuePair<double, double>> Quantil25 { get; private set; }
        /// <summary>
        /// Contains data of the 95% quantil property.
        /// </summary>
        public ObservableCollection<KeyValuePair<double, double>> Quantil95 { get; private set; }
        /// <summary>
        /// Contains data of the 5% quantil property.
        /// </summary>
        public ObservableCollection<KeyValuePair<double, double>> Quantil5 { get; private set; }
        /// <summary>
        /// Supporting data: contains the identity line.
        /// </summary>
        public ObservableCollection<KeyValuePair<double, double>> Line { get; private set; }
        #endregion
        #endregion
    }
}
