using System;
using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb.Minos;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyAdaptors;
using TeachBench.Base.PropertyEditors;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.Minos.ViewModels
{
    /// <summary>
    /// ViewModel for Minos classifier class.
    /// </summary>
    public class ClassifierViewModel : BindableBase
    {
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="clf">Classifier to wrap.</param>
        public ClassifierViewModel(Classifier clf)
        {
            Classifier = clf;
        }

        /// <summary>
        /// Gets the classifier instance within the ViewModel.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Classifier Classifier { get; private set; }

        #region Bindable properties

        /// <summary>
        /// Gets a text comment that is always stored together with a classifier.
        /// </summary>
        [LocalizedCategory("MinosClf_Description"), LocalizedDisplayName("MinosClf_Comment"), LocalizedDescription("MinosClf_CommentDescription")]
        public string Comment
        {
            get { return Classifier.Comment; }
            // Unlike the clamped setters below, this writes straight through and raises no change
            // notification.
            set { Classifier.Comment = value; }
        }

        /// <summary>
        /// Gets the point in time that the classifier was generated.
        /// </summary>
        [LocalizedCategory("MinosClf_Description"), LocalizedDisplayName("MinosClf_CreationDate"), LocalizedDescription("MinosClf_CreationDateDescription")]
        public DateTime CreationDate
        {
            get { return Classifier.CreationDate; }
        }

        /// <summary>
        /// Gets the name of the training set the classifier was created with.
        /// </summary>
        [LocalizedCategory("MinosClf_Description"), LocalizedDisplayName("MinosClf_TrainingSetName"), LocalizedDescription("MinosClf_TrainingSetNameDescription")]
        public string TrainingSetName
        {
            get { return Classifier.TrainingSetName; }
        }

        /// <summary>
        /// Gets the file name of the training set the classifier was created with.
        /// </summary>
        [LocalizedCategory("MinosClf_Description"), LocalizedDisplayName("MinosClf_FileName"), LocalizedDescription("MinosClf_FileNameDescription")]
        public string FileName
        {
            get { return Classifier.FileName; }
        }

        /// <summary>
        /// Gets or sets the Contrast Trigger threshold value. Only pixels with intensity values exceeding this threshold are analyzed.
        /// </summary>
        [LocalizedCategory("MinosClf_SearchParameters"), LocalizedDisplayName("MinosClf_ContrastTrigger"), LocalizedDescription("MinosClf_ContrastTriggerDescription")]
        public int ContrastTrigger
        {
            get { return Classifier.ContrastTrigger; }
            set
            {
                // Clamps to 1..255 instead of rejecting input, so out-of-range grid entries are
                // silently corrected.
                if (value < 1) value = 1;
                if (value > 255) value = 255;

                // Notifies only on a real change, comparing after the clamp, so entering 300 twice
                // raises one notification.
                if (Classifier.ContrastTrigger != value)
                {
                    Classifier.ContrastTrigger = value;
                    OnPropertyChanged(() => ContrastTrigger);
                }
            }
        }

        /// <summary>
        /// Gets or sets the classifier quality measure.
        /// </summary>
        [LocalizedCategory("MinosClf_SearchParameters"), LocalizedDisplayName("MinosClf_QualityMeasure"), LocalizedDescription("MinosClf_QualityMeasureDescription")]
        public QualityFeedback QualityMeasure
        {
            get { return Classifier.QualityMeasure; }
            // Passes through with no change notification.
            set { Classifier.QualityMeasure = value; }
        }

        /// <summary>
        /// Gets or sets the classifier quality threshold.
        /// </summary>
        [LocalizedCategory("MinosClf_SearchParameters"), LocalizedDisplayName("MinosClf_QualityThreshold"), LocalizedDescription("MinosClf_QualityThresholdDescription")]
        [System.ComponentModel.Editor(typeof(DoubleDecimalEditor), typeof(DoubleDecimalEditor))]
        public double QualityThreshold
        {
            get { return Classifier.Threshold; }
            set
            {
                // The threshold is clamped to the 0..1 range.
                if (value < 0) value = 0;
                if (value > 1) value = 1;

                if (value != Classifier.Threshold)
                {
                    Classifier.Threshold = value;
                    OnPropertyChanged(() => QualityThreshold);
                }
            }
        }

        /// <summary>
        /// Gets an adaptor class for the classifier extent.
        /// </summary>
        [LocalizedCategory("MinosClf_Properties"), LocalizedDisplayName("MinosClf_Extent"), LocalizedDescription("MinosClf_ExtentDescription")]
        [ExpandableObject]
        public RectReadOnlyAdaptor Extent
        {
            // A new adaptor is built from the classifier's current extent on every read.
            get { return new RectReadOnlyAdaptor(Classifier.Extent); }
        }

        /// <summary>
        /// Gets whether this classifier is Minos16.
        /// </summary>
        [LocalizedCategory("MinosClf_Properties"), LocalizedDisplayName("MinosClf_Is16Bit"), LocalizedDescription("MinosClf_Is16BitDescription")]
        public bool IsMinos16BitClassifier { get { return Classifier.IsMinos16BitClassifier; } }

        /// <summary>
        /// Gets an adaptor class for the last learn parameters.
        /// </summary>
        [LocalizedCategory("MinosClf_Properties"), LocalizedDisplayName("MinosClf_LearnParameters"), LocalizedDescription("MinosClf_LearnParametersDescription")]
        [ExpandableObject]
        public LearnParametersAdaptor LearnParameters
        {
            // A new adaptor is built on every read, so it reflects the current learn parameters.
            get { return new LearnParametersAdaptor(Classifier.LearnParameters); }
            // The setter ignores any assigned value.
            set { }
        }

        /// <summary>
        /// Gets a collection of contained models.
        /// </summary>
        [LocalizedCategory("MinosClf_Properties"), LocalizedDisplayName("MinosClf_Models"), LocalizedDescription("MinosClf_ModelsDescription")]
        [System.ComponentModel.Editor(typeof(ReadOnlyEnumerationEditor<TeachBench.ImageProcessors.Core.Views.ModelPropertyView>), typeof(ReadOnlyEnumerationEditor<TeachBench.ImageProcessors.Core.Views.ModelPropertyView>))]
        public Classifier.ModelInformationCollection Models
        {
            get { return Classifier.Models; }
            // The setter ignores any assigned value. The collection is only shown, through a
            // read-only editor.
            set { }
        }

        #endregion Bindable properties
    }
}
