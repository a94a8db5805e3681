using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Polimago.Training;
using Stemmer.Cvb.Polimago.Testing;
using Stemmer.Cvb.Runtime.Methods;
using TeachBench.Base;

namespace TeachBench.PolimagoCR.ViewModels
{
    /// <summary>
    /// ViewModel of the ClassificationTestResult class.
    /// </summary>
    public class ClassificationTestResultViewModel : TestResultViewModelBase
    {
        #region private members
        private int _correctCount;
        private double _correctRate;
        private int _errorCount;
        private double _errorRate;
        private int _rejectCount;
        private double _rejectRate;
        private double _threshold;

        /// <summary>
        /// The grid rows are runtime-built adapter types, and each rebuild needs a unique type
        /// name.
        /// </summary>
        private const string ADAPTERTYPENAME = "ClassificationMatrixLine";
        /// <summary>
        /// The counter is static, so every rebuild in any instance produces a new name, e.g.
        /// ClassificationMatrixLine1, then ClassificationMatrixLine2.
        /// </summary>
        private static int _typeVersion = 0;
        #endregion

        #region constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public ClassificationTestResultViewModel(SilViewModel svm) : base(svm)
        {
            ConfusionMatrix = new ObservableCollection<object>();
            // The constructor builds the matrix once; changing Threshold later only updates the
            // existing rows.
            ReBuildConfusionMatrix();
        }
        /// <summary>
        /// rebuild issues
        /// </summary>
        private void ReBuildConfusionMatrix()
        {
            // Clear matrix; there might be old one hanging around..
            ConfusionMatrix.Clear();
            // Get info to create the new one..
            ClassificationTestResult ctr = Parent.TestResult as ClassificationTestResult;
            // When the result is not a classification, the grid stays empty and MatrixData stays
            // unset.
            if (ctr == null)    // that shouldn't happen, but just to make sure..
                return; // then there a few lines of code less to be executed.. ;-)
            // Create and Store data class; no observable!
            MatrixData = new ConfusionMatrix(ctr);
            // Create new matrix
            int numClasses = ctr.NumClasses + 4;
            // Column layout is Class, Total, Errors, Reject, then one column per class; with 3
            // classes that makes 7 columns. The update method depends on this order.
            List<string> propNames = new List<string>(numClasses);
            for (int i = 0; i < numClasses; i++) { propNames.Add("Prop" + i.ToString()); }
            List<Type> propTypes = new List<Type>(numClasses);
            for (int i = 0; i < numClasses; i++) { propTypes.Add(typeof(string)); }
            List<Type> propAttributes = new List<Type>(numClasses);
            for (int i = 0; i < numClasses; i++) { propAttributes.Add(typeof(DisplayNameAttribute)); }
            List<object[]> customData = new List<object[]>(numClasses);
            // These display names are the column headers, in the same order as the property list.
            customData.Add(new object[] { Localization.GetString("PolimagoCR_Class") });
            customData.Add(new object[] { Localization.GetString("PolimagoCR_Total") });
            customData.Add(new object[] { Localization.GetString("PolimagoCR_Errors") });
            customData.Add(new object[] { Localization.GetString("PolimagoCR_Reject") });
            for (int i = 0; i < ctr.NumClasses; i++) { customData.Add(new object[] { ctr.Classes[i] }); }
            // Every column is typed as a string, so all counts are converted to text before they
            // go in.
            Type adapterType = TeachBench.Base.Reflection.AdapterTypeBuilder.CreateAdapterType(ADAPTERTYPENAME + (++_typeVersion), propNames.ToArray(), propTypes.ToArray(), propAttributes.ToArray(), customData.ToArray());
            // Fill raw data
            List<object> tbo = new List<object>(numClasses);
            // Rows and columns share one index, so cell [row, col] counts the samples of class row
            // that were predicted as col.
            for (int row = 0; row < ctr.NumClasses; row++)
            {
                // The buffer is reused for every row and must be cleared before filling, otherwise
                // values from earlier rows would shift the columns.
                tbo.Clear();
                tbo.Add(ctr.Classes[row]);
                tbo.Add(MatrixData.TotalSamples(row).ToString());
                tbo.Add(MatrixData.TotalErrors(row).ToString());
                tbo.Add(MatrixData.Rejects(row).Count.ToString());
                for (int col = 0; col < ctr.NumClasses; col++)
                    tbo.Add(MatrixData[row, col].Count.ToString());
                ConfusionMatrix.Add(TeachBench.Base.Reflection.AdapterTypeBuilder.CreateInstance(adapterType, tbo.ToArray()));
            }
            // Fill sum line
            tbo.Clear();
            tbo.Add(Localization.GetString("PolimagoCR_Sum"));
            tbo.Add(MatrixData.TotalSamples().ToString());
            tbo.Add(MatrixData.TotalErrors().ToString());
            tbo.Add(MatrixData.TotalRejects().ToString());
            // The sum row leaves the per-class cells blank but still has to supply one value per
            // column.
            for (int i = 0; i < ctr.NumClasses; i++) { tbo.Add(string.Empty); };
            // This instance is created and then thrown away; only the instance added on the next
            // line is shown.
            Base.Reflection.AdapterTypeBuilder.CreateInstance(adapterType, tbo.ToArray());
            ConfusionMatrix.Add(TeachBench.Base.Reflection.AdapterTypeBuilder.CreateInstance(adapterType, tbo.ToArray()));
            // Update statistics..
            UpdateStatistics();
        }
        /// <summary>
        /// ...and the potential partner to update..
        /// </summary>
        private void UpdateConfusionMatrix()
        {
            // compare source code of "RebuildConfusionmatrix"; we just update the "Wrong", "Reject" and m[row, col] properties for each row.
            for (int row = 0; row < ConfusionMatrix.Count - 1; row++)
            { // now we have a pointer to each class wrapper..
                // The sum row is always last, so the loop stops before it.
                object classWrapper = ConfusionMatrix[row];
                // Indexes 2, 3 and 4+ assume GetProperties returns the properties in the order
                // they were declared (Prop0..PropN); the adapter builder decides that order.
                classWrapper.GetType().GetProperties()[2].SetValue(classWrapper, MatrixData.TotalErrors(row).ToString());
                classWrapper.GetType().GetProperties()[3].SetValue(classWrapper, MatrixData.Rejects(row).Count.ToString());
                // ConfusionMatrix.Count - 1 equals NumClasses because there is one row per class
                // plus the sum row.
                for (int col = 0; col < ConfusionMatrix.Count - 1; col++)
                    classWrapper.GetType().GetProperties()[col + 4].SetValue(classWrapper, MatrixData[row, col].Count.ToString());
            }
            // Update the sum line..
            object sumWrapper = ConfusionMatrix[ConfusionMatrix.Count - 1];
            // Only the error and reject totals change with the threshold; the sample totals stay
            // as they were.
            sumWrapper.GetType().GetProperties()[2].SetValue(sumWrapper, MatrixData.TotalErrors().ToString());
            sumWrapper.GetType().GetProperties()[3].SetValue(sumWrapper, MatrixData.TotalRejects().ToString());
            // Update statistics..
            UpdateStatistics();
        }
        /// <summary>
        /// Update statistics parameters.
        /// </summary>
        private void UpdateStatistics()
        {
            // When there are zero samples, the divisions below give NaN, which is shown as is.
            CorrectCount = MatrixData.TotalCorrect();
            // Multiplying by 100.0 forces floating-point division, e.g. 45 correct out of 50 gives
            // 90.0.
            CorrectRate = CorrectCount * 100.0 / MatrixData.TotalSamples();
            ErrorCount = MatrixData.TotalErrors();
            ErrorRate = ErrorCount * 100.0 / MatrixData.TotalSamples();
            RejectCount = MatrixData.TotalRejects();
            RejectRate = RejectCount * 100.0 / MatrixData.TotalSamples();
        }
        #endregion

        #region public properties
        /// <summary>
        /// TestResult (as a more derived type).
        /// </summary>
        public ClassificationTestResult TestResult { get { return Parent.TestResult as ClassificationTestResult; } }
        /// <summary>
        /// structured classification matrix data, see also ConfusionMatrix.cs
        /// </summary>
        public ConfusionMatrix MatrixData { get; private set; }
        /// <summary>
        /// Data representation of Confusion Matrix (as list to bind from/to);
        /// they are localised and formatted from MatrixData.
        /// </summary>
        public ObservableCollection<object> ConfusionMatrix { get; private set; }
        /// <summary>
        /// Number of correctly classified images.
        /// </summary>
        public int CorrectCount { get { return _correctCount; } set { SetProperty(ref _correctCount, value);  } }
        /// <summary>
        /// Percentage of correctly classified images.
        /// </summary>
        public double CorrectRate { get { return _correctRate; } set { SetProperty(ref _correctRate, value); } }
        /// <summary>
        /// Number of incorrectly classified images.
        /// </summary>
        public int ErrorCount { get { return _errorCount; } set { SetProperty(ref _errorCount, value); } }
        /// <summary>
        /// Percentage of incorrectly classified images.
        /// </summary>
        public double ErrorRate { get { return _errorRate; } set { SetProperty(ref _errorRate, value); }  }
        /// <summary>
        /// Number of rejected images.
        /// </summary>
        public int RejectCount { get { return _rejectCount; } set { SetProperty(ref _rejectCount, value); } }
        /// <summary>
        /// Percentage of rejected images.
        /// </summary>
        public double RejectRate { get { return _rejectRate; } set { SetProperty(ref _rejectRate, value); } }

        /// <summary>
        /// The Threshold indicates where the classifier should reject if the certainty is too low; smaller than Threshold will reject, bigger will accept
        /// </summary>
        public double Threshold {
            get { return _threshold; }
            set {
                // parameter range is 0..1
                if (value < 0)
                    value = 0.0;
                // The value is clamped rather than rejected, so input outside 0..1 becomes the
                // nearest limit.
                if (value > 1)
                    value = 1;
                // optimize
                if (value == _threshold)
                    return;
                // publish, update and save
                SetProperty(ref _threshold, value);
                // The new threshold must reach MatrixData before the matrix is refreshed, or the
                // counts would still use the old threshold.
                MatrixData.ConfidenceThreshold = value;
                // This updates the existing rows in place instead of rebuilding, so the adapter
                // type and the bindings stay the same.
                UpdateConfusionMatrix();
            }
        }
        #endregion
    }
}
