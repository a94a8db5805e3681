/*
 * Exposes the plugin's stored user settings to a property grid, each property reading and writing
 * one entry of Settings.Default. Localized category, name and description keys supply the grid
 * labels. MEF exports one shared instance under both the plain ISettingsContainer contract and the
 * named Teach.PolimagoCR one. Confirmation and subsampling settings pass straight through.
 * Learning settings clamp or normalize their input, skip unchanged values, raise PropertyChanged
 * and mark the current project dirty. The holdout size is clamped and announced but leaves the
 * project clean.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Polimago.Training;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.PolimagoCR.Controls;
using TeachBench.PolimagoCR.Properties;
using TeachBench.PolimagoCR.ViewModels;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.PolimagoCR
{
    /// <summary>
    /// The shared creation policy hands every import of either contract the same instance, so all
    /// consumers see one set of values and one PropertyChanged source.
    /// </summary>
    [Export(typeof(ISettingsContainer)),
     Export("Teach.PolimagoCR", typeof (ISettingsContainer)),
     PartCreationPolicy(CreationPolicy.Shared)]
    public class SettingsContainer : SettingsContainerBase
    {
        /// <summary>
        /// Passes the settings store and its display name to the base class; the properties below
        /// read and write that same Settings.Default object directly.
        /// </summary>
        public SettingsContainer()
            : base(Settings.Default, Resources.SettingsName)
        { }

        #region Confirmation Settings

        /// <summary>
        /// Both the display keys and the backing entry refer to merging sample collections, so this
        /// flag is shown and stored as ConfirmMergeSampleCollections whatever the property name
        /// says.
        /// </summary>
        [LocalizedCategory("PolimagoCRSettingsCategory_Confirmations"),
         LocalizedDisplayName("PolimagoCRSettingsName_ConfirmMergeCollections"),
         LocalizedDescription("PolimagoCRSettingsDescription_ConfirmMergeCollections")]
        public bool ConfirmRemoveTrainingSetImage
        {
            get
            {
                return Settings.Default.ConfirmMergeSampleCollections;
            }
            // Each confirmation flag is written straight to Settings.Default with no equality
            // check, no change notification and no dirty flag.
            set
            {
                Settings.Default.ConfirmMergeSampleCollections = value;
            }
        }

        [LocalizedCategory("PolimagoCRSettingsCategory_Confirmations"),
         LocalizedDisplayName("PolimagoCRSettingsName_ConfirmMoveToClass"),
         LocalizedDescription("PolimagoCRSettingsDescription_ConfirmMoveToClass")]
        public bool ConfirmMoveToClass
        {
            get
            {
                return Settings.Default.ConfirmMoveToClass;
            }
            set
            {
                Settings.Default.ConfirmMoveToClass = value;
            }
        }

        [LocalizedCategory("PolimagoCRSettingsCategory_Confirmations"),
         LocalizedDisplayName("PolimagoCRSettingsName_ConfirmRemoveSamples"),
         LocalizedDescription("PolimagoCRSettingsDescription_ConfirmRemoveSamples")]
        public bool ConfirmRemoveSamples
        {
            get
            {
                return Settings.Default.ConfirmRemoveSamples;
            }
            set
            {
                Settings.Default.ConfirmRemoveSamples = value;
            }
        }

        [LocalizedCategory("PolimagoCRSettingsCategory_Confirmations"),
         LocalizedDisplayName("PolimagoCRSettingsName_ConfirmRemoveClass"),
         LocalizedDescription("PolimagoCRSettingsDescription_ConfirmRemoveClass")]
        public bool ConfirmRemoveClass
        {
            get
            {
                return Settings.Default.ConfirmRemoveClass;
            }
            set
            {
                Settings.Default.ConfirmRemoveClass = value;
            }
        }

        [LocalizedCategory("PolimagoCRSettingsCategory_Confirmations"),
         LocalizedDisplayName("PolimagoCRSettingsName_ConfirmRunLeaveOutTest"),
         LocalizedDescription("PolimagoCRSettingsDescription_ConfirmRunLeaveOutTest")]
        public bool ConfirmRunLeaveOutTest
        {
            get
            {
                return Settings.Default.ConfirmRunLeaveOutTest;
            }
            set
            {
                Settings.Default.ConfirmRunLeaveOutTest = value;
            }
        }

        [LocalizedCategory("PolimagoCRSettingsCategory_Confirmations"),
         LocalizedDisplayName("PolimagoCRSettingsName_ConfirmCreateClassifier"),
         LocalizedDescription("PolimagoCRSettingsDescription_ConfirmCreateClassifier")]
        public bool ConfirmLearnClassifier
        {
            get
            {
                return Settings.Default.ConfirmLearnClassifier;
            }
            set
            {
                Settings.Default.ConfirmLearnClassifier = value;
            }
        }

        [LocalizedCategory("PolimagoCRSettingsCategory_Confirmations"),
         LocalizedDisplayName("PolimagoCRSettingsName_ConfirmRunHeatmapAnalysis"),
         LocalizedDescription("PolimagoCRSettingsDescription_ConfirmRunHeatmapAnalysis")]
        public bool ConfirmRunHeatmapAnalysis
        {
            get
            {
                return Settings.Default.ConfirmRunHeatmapAnalysis;
            }
            set
            {
                Settings.Default.ConfirmRunHeatmapAnalysis = value;
            }
        }

        #endregion

        #region Testing Settings

        /// <summary>
        /// Also a plain pass-through: setting it raises no PropertyChanged and does not mark the
        /// project dirty.
        /// </summary>
        [LocalizedCategory("PolimagoCRSettingsCategory_Testing"),
         LocalizedDisplayName("PolimagoCRSettingsName_HeatmapAnalysisSubsampling"),
         LocalizedDescription("PolimagoCRSettingsDescription_HeatmapAnalysisSubsampling")]
        public ViewModels.HeatmapAnalysis.Subsampling HeatmapAnalysisSubsampling
        {
            get
            {
                return Settings.Default.HeatmapAnalysisSubsampling;
            }
            set
            {
                Settings.Default.HeatmapAnalysisSubsampling = value;
            }
        }

        #endregion

        #region Classifier Settings

        [LocalizedCategory("PolimagoCRSettingsCategory_Learning"),
         LocalizedDisplayName("PolimagoCRSettingsName_LearnClassifierUsage"),
         LocalizedDescription("PolimagoCRSettingsDescription_LearnClassifierUsage")]
        public SettableClassifierUsage ClassifierUsage
        {
            get
            {
                return Settings.Default.ClassifierUsage;
            }
            set
            {
                // Returning on an equal value means re-selecting the current usage neither
                // notifies bindings nor dirties the project.
                if (value == Settings.Default.ClassifierUsage)
                    return;
                Settings.Default.ClassifierUsage = value;
                OnPropertyChanged(() => ClassifierUsage);
                // Both the project manager lookup and its Current project are null-checked, so
                // with no project open the value is stored and nothing is flagged.
                ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
            }
        }

        [LocalizedCategory("PolimagoCRSettingsCategory_Learning"),
         LocalizedDisplayName("PolimagoCRSettingsName_PreprocessingCode"),
         LocalizedDescription("PolimagoCRSettingsDescription_PreprocessingCode")]
        public string PreprocessingCode
        {
            get
            {
                return Settings.Default.PreprocessingCode;
            }
            set
            {
                // Formatting happens before the comparison, so input that formats to the code
                // already stored counts as unchanged. What this setter stores is always the
                // formatted form.
                value = PredictorFactoryBase.FormatPreprocessingCode(value);
                if (value == Settings.Default.PreprocessingCode)
                    return;
                Settings.Default.PreprocessingCode = value;
                OnPropertyChanged(() => PreprocessingCode);
                ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
            }
        }

        [LocalizedCategory("PolimagoCRSettingsCategory_Learning"),
         LocalizedDisplayName("PolimagoCRSettingsName_PermittedPreprocessingCharacters"),
         LocalizedDescription("PolimagoCRSettingsDescription_PermittedPreprocessingCharacters")]
        public string PermittedPreprocessingCharacters => "pas+";

        [LocalizedCategory("PolimagoCRSettingsCategory_Learning"),
         LocalizedDisplayName("PolimagoCRSettingsName_MaxPreprocessingCharacters"),
         LocalizedDescription("PolimagoCRSettingsDescription_MaxPreprocessingCharacters")]
        public int MaxPreprocessingCharacters => 15;

        [LocalizedCategory("PolimagoCRSettingsCategory_Learning"),
         LocalizedDisplayName("PolimagoCRSettingsName_FeatureResolution"),
         LocalizedDescription("PolimagoCRSettingsDescription_FeatureResolution")]
        public int FeatureResolution
        {
            get
            {
                return Settings.Default.FeatureResolution;
            }
            set
            {
                // Out-of-range input is clamped rather than rejected, and the comparison runs
                // after clamping. With a range of, say, 0 to 8, entering 12 stores 8, and entering
                // 12 again while 8 is stored is a no-op.
                if (value < PredictorFactoryBase.FeatureResolutionRange.Min)
                    value = PredictorFactoryBase.FeatureResolutionRange.Min;
                if (value > PredictorFactoryBase.FeatureResolutionRange.Max)
                    value = PredictorFactoryBase.FeatureResolutionRange.Max;
                if (value == Settings.Default.FeatureResolution)
                    return;
                Settings.Default.FeatureResolution = value;
                OnPropertyChanged(() => FeatureResolution);
                // CanInterpolate depends on this value, so it is announced too. A binding that
                // re-reads it after the resolution drops to 0 switches interpolation off.
                OnPropertyChanged(() => CanInterpolate);
                ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
            }
        }

        [LocalizedCategory("PolimagoCRSettingsCategory_Learning"),
         LocalizedDisplayName("PolimagoCRSettingsName_Lambda"),
         LocalizedDescription("PolimagoCRSettingsDescription_Lambda"),
         Editor(typeof (Base.PropertyEditors.DoubleDecimalEditor),
           typeof (Base.PropertyEditors.DoubleDecimalEditor))]
        public double Lambda
        {
            get
            {
                return Settings.Default.Lambda;
            }
            set
            {
                // Same clamp-then-compare order as FeatureResolution; the double comparison only
                // skips values exactly equal to the stored one.
                if (value < PredictorFactoryBase.LambdaRange.Min)
                    value = PredictorFactoryBase.LambdaRange.Min;
                if (value > PredictorFactoryBase.LambdaRange.Max)
                    value = PredictorFactoryBase.LambdaRange.Max;
                if (value == Settings.Default.Lambda)
                    return;
                Settings.Default.Lambda = value;
                OnPropertyChanged(() => Lambda);
                ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
            }
        }

        [LocalizedCategory("PolimagoCRSettingsCategory_Learning"),
         LocalizedDisplayName("PolimagoCRSettingsName_Interpolation"),
         LocalizedDescription("PolimagoCRSettingsDescription_Interpolation")]
        public bool Interpolate
        {
            // Any stored interpolation type other than Disabled reads as true. The setter maps
            // true and false onto Enabled and Disabled.
            get { return Settings.Default.Interpolation != InterpolationType.Disabled; }
            set
            {
                var newValue = value ? InterpolationType.Enabled : InterpolationType.Disabled;
                if (newValue == Settings.Default.Interpolation)
                    return;
                Settings.Default.Interpolation = newValue;
                OnPropertyChanged(() => Interpolate);
                ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
            }
        }

        /// <summary>
        /// Hidden from the grid, and reading it has a side effect. With FeatureResolution 0 the
        /// getter assigns Interpolate = false, which stores Disabled, notifies and dirties the
        /// project if interpolation was on, then yields false. Any other resolution yields true
        /// without touching Interpolate.
        /// </summary>
        [Browsable(false)]
        public bool CanInterpolate => FeatureResolution == 0 ? Interpolate = false : true;

        #endregion

        [LocalizedCategory("PolimagoCRSettingsCategory_Testing"),
         LocalizedDisplayName("PolimagoCRSettingsName_HoldoutSize"),
         LocalizedDescription("PolimagoCRSettingsDescription_HoldoutSize")]
        public int HoldoutSize
        {
            get
            {
                return Settings.Default.HoldoutSize;
            }
            set
            {
                // The bounds come from HoldoutSizeMin and HoldoutSizeMax in the settings, not from
                // the predictor factory. The value is clamped, compared, stored and announced, but
                // the project is not marked dirty.
                if (value < Settings.Default.HoldoutSizeMin)
                    value = Settings.Default.HoldoutSizeMin;
                if (value > Settings.Default.HoldoutSizeMax)
                    value = Settings.Default.HoldoutSizeMax;
                if (value == Settings.Default.HoldoutSize)
                    return;
                Settings.Default.HoldoutSize = value;
                OnPropertyChanged(() => HoldoutSize);
            }
        }
    }
}
