/*
 * Exposes the Polimago search module's settings as properties that a settings grid can edit, each
 * one reading and writing a field of the application-wide Settings.Default store. The class is
 * exported under two contracts as a single shared instance, and attributes name the localized
 * category, label and description for each property. Confirmation toggles, colors and the
 * subsampling mode pass values straight through. Learning parameters are clamped, written only
 * when the value really changes, announced through OnPropertyChanged, and they mark the current
 * project dirty. Training and search parameters are clamped and announced but do not set the dirty
 * flag. Paired minimum and maximum properties clamp against each other's stored value, so the
 * order in which a caller sets them matters.
 */
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Polimago.Training;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.PolimagoSearch.Properties;
using TeachBench.PolimagoSearch.ViewModels;
using Color = System.Windows.Media.Color;
using HeatmapAnalysis = TeachBench.PolimagoSearch.ViewModels.HeatmapAnalysis;

namespace TeachBench.PolimagoSearch
{
    /// <summary>
    /// PolimagoSearchModule settings.
    /// </summary>
    [Export(typeof(ISettingsContainer))]
    [Export("Teach.PolimagoSearch", typeof(ISettingsContainer))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SettingsContainer : SettingsContainerBase
    {
        #region Construction and Destruction

        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingsContainer()
            : base(Properties.Settings.Default, Resources.SettingsName)
        {
        }

        #endregion // Construction and Destruction

        #region Confirmations
        
        /// <summary>
        /// Property ConfirmLearnClassifier.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Confirmations))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_ConfirmCreateClassifier))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_ConfirmCreateClassifier))]
        public bool ConfirmLearnClassifier
        {
            // Plain pass-through to the store. The setter raises no PropertyChanged and does not
            // mark the project dirty, so only the store records the new value.
            get { return Settings.Default.ConfirmLearnClassifier; }
            set { Settings.Default.ConfirmLearnClassifier = value; }
        }

        /// <summary>
        /// Property ConfirmRemoveTrainingSetImage.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Confirmations))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_ConfirmRemoveImages))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_ConfirmRemoveImages))]
        public bool ConfirmRemoveTrainingSetImage
        {
            // Same pass-through pattern as ConfirmLearnClassifier: no clamping, no change
            // notification, no dirty flag.
            get { return Settings.Default.ConfirmRemoveTrainingSetImage; }
            set { Settings.Default.ConfirmRemoveTrainingSetImage = value; }
        }

        /// <summary>
        /// Property ConfirmRemoveModel.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Confirmations))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_ConfirmRemoveModels))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_ConfirmRemoveModels))]
        public bool ConfirmRemoveModel
        {
            // Pass-through to the store, with no notification or dirty flag, like the other
            // confirmation toggles.
            get { return Settings.Default.ConfirmRemoveModel; }
            set { Settings.Default.ConfirmRemoveModel = value; }
        }

        /// <summary>
        /// Property ConfirmRemoveInstance.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Confirmations))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_ConfirmRemoveInstances))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_ConfirmRemoveInstances))]
        public bool ConfirmRemoveInstance
        {
            // Pass-through to the store, with no notification or dirty flag, like the other
            // confirmation toggles.
            get { return Settings.Default.ConfirmRemoveInstance; }
            set { Settings.Default.ConfirmRemoveInstance = value; }
        }

        /// <summary>
        /// Property ConfirmRunHeatmapAnalysis.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Confirmations))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_ConfirmRunHeatmapAnalysis))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_ConfirmRunHeatmapAnalysis))]
        public bool ConfirmRunHeatmapAnalysis
        {
            // Pass-through to the store, with no notification or dirty flag, like the other
            // confirmation toggles.
            get { return Settings.Default.ConfirmRunHeatmapAnalysis; }
            set { Settings.Default.ConfirmRunHeatmapAnalysis = value; }
        }

        #endregion // Confirmations

        #region Testing

        /// <summary>
		/// Gets or sets the default setting for the sampling mode, when the heatmap analysis dialog opens (a backup of the last sampling mode that was used).
		/// </summary>
		[LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Testing))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_HeatmapAnalysisSubsampling))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_HeatmapAnalysisSubsampling))]
        public HeatmapAnalysis.Subsampling HeatmapAnalysisSubsampling
        {
            // Stores the subsampling enum as given. No value is rejected here and no
            // PropertyChanged is raised.
            get { return Settings.Default.HeatmapAnalysisSubsampling; }
            set { Settings.Default.HeatmapAnalysisSubsampling = value; }
        }

        #endregion // Testing

        #region Learning

        /// <summary>
        /// Property PreprocessingCode.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_PreprocessingCode))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_PreprocessingCode))]
		public string PreprocessingCode
		{
            // Reads the stored code directly. Whatever the setter stored has already been through
            // FormatPreprocessingCode.
            get { return Settings.Default.LearningPreprocessingCode; }
			set
			{
                // Normalizes the incoming text before the comparison. Two inputs that format to
                // the same code therefore count as no change, and only the formatted form ever
                // reaches the store.
                value = PredictorFactoryBase.FormatPreprocessingCode(value);
                // This equality guard keeps redundant assignments, such as a grid re-committing
                // the same text, from raising PropertyChanged or flagging the project as modified.
                if (value != Settings.Default.LearningPreprocessingCode)
				{
                    Settings.Default.LearningPreprocessingCode = value;
                    // Notifies after the store is updated, so a listener that reads
                    // PreprocessingCode in its handler already sees the new formatted value.
                    OnPropertyChanged(() => PreprocessingCode);
					// The null-conditional chain only covers a null project manager or a null
					// Current project; in either case the change is stored but no project is
					// marked dirty. The same call ends every Learning setter.
					ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
				}
			}
		}

        /// <summary>
		/// Property PermittedPreprocessingCharacters.
		/// </summary>
		[LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_PermittedPreprocessingCharacters))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_PermittedPreprocessingCharacters))]
        public string PermittedPreprocessingCharacters
		{
			// A read-only constant with no backing store. The PreprocessingCode setter in this
			// class does not consult it.
			get { return "pas+"; }
		}

		/// <summary>
		/// Property MaxPreprocessingCharacters.
		/// </summary>
		[LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_MaxPreprocessingCharacters))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_MaxPreprocessingCharacters))]
        public int MaxPreprocessingCharacters
		{
			// A read-only constant of 15 with no backing store. The PreprocessingCode setter in
			// this class does not check length against it.
			get { return 15; }
		}

		/// <summary>
		/// Property FeatureResolutionRest.
		/// </summary>
		[LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_FeatureResolutionRest))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_FeatureResolution))]
        public int FeatureResolutionRest
        {
            // Stored under the key LearningFeatureResolutionRest; the property name and the store
            // key differ.
            get { return Settings.Default.LearningFeatureResolutionRest; }
            set
            {
                // Clamps into PredictorFactoryBase.FeatureResolutionRange before comparing. A
                // value below Min becomes Min and one above Max becomes Max, so out-of-range input
                // never reaches the store.
                if(value < PredictorFactoryBase.FeatureResolutionRange.Min)
                    value = PredictorFactoryBase.FeatureResolutionRange.Min;
                if(value > PredictorFactoryBase.FeatureResolutionRange.Max)
                    value = PredictorFactoryBase.FeatureResolutionRange.Max;
                // The comparison runs on the clamped value. If the stored value already equals Max
                // and the input is larger, it clamps to Max and nothing is raised or flagged.
                if (Settings.Default.LearningFeatureResolutionRest != value)
                {
                    Settings.Default.LearningFeatureResolutionRest = value;
					OnPropertyChanged(() => FeatureResolutionRest);
                    // Marks the open project modified, because a new feature resolution changes
                    // what a later learning run produces from the same project.
                    ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
				}
            }
        }

        /// <summary>
        /// Property FeatureResolution12.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_FeatureResolution12))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_FeatureResolution))]
        public int FeatureResolutionStep1And2
        {
            get { return Settings.Default.LearningFeatureResolution12; }
            set
            {
                // Uses the same FeatureResolutionRange as FeatureResolutionRest. Min is applied
                // first and Max second, so if a range ever had Min greater than Max, Max would
                // win.
                if(value < PredictorFactoryBase.FeatureResolutionRange.Min)
                    value = PredictorFactoryBase.FeatureResolutionRange.Min;
                if(value > PredictorFactoryBase.FeatureResolutionRange.Max)
                    value = PredictorFactoryBase.FeatureResolutionRange.Max;
                // Stored under LearningFeatureResolution12, while the property is named
                // FeatureResolutionStep1And2.
                if (Settings.Default.LearningFeatureResolution12 != value)
                {
                    Settings.Default.LearningFeatureResolution12 = value;
					OnPropertyChanged(() => FeatureResolutionStep1And2);
                    ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
				}
            }
        }

        /// <summary>
        /// Property Lambda.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_Lambda))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_Lambda))]
        [Editor(typeof(Base.PropertyEditors.DoubleDecimalEditor), typeof(Base.PropertyEditors.DoubleDecimalEditor))]
        public double Lambda
        {
            get { return Settings.Default.LearningLambda; }
            set
            {
                // Clamps into PredictorFactoryBase.LambdaRange. The DoubleDecimalEditor attribute
                // only affects how the grid edits the number; it does not enforce this range.
                if (value < PredictorFactoryBase.LambdaRange.Min)
                    value = PredictorFactoryBase.LambdaRange.Min;
                if (value > PredictorFactoryBase.LambdaRange.Max)
                    value = PredictorFactoryBase.LambdaRange.Max;
                // An exact double comparison: only a clamped value that differs bit for bit from
                // the stored one counts as a change.
                if (Settings.Default.LearningLambda != value)
                {
                    Settings.Default.LearningLambda = value;
                    OnPropertyChanged(() => Lambda);
                    ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
                }
            }
        }

        /// <summary>
        /// Property NumClassificationSteps.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_NumClassificationSteps))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_NumClassificationSteps))]
        public int NumClassificationSteps
        {
            get { return Settings.Default.LearningNumClassificationSteps; }
            set
            {
                // The only bound is a floor of 3. For example, 1 is stored as 3, and any larger
                // value is accepted unchanged because there is no upper limit.
                if(value < 3)
                    value = 3;
                // If the store already holds 3, an input of 0 clamps to 3 and is a silent no-op.
                if (Settings.Default.LearningNumClassificationSteps != value)
                {
                    Settings.Default.LearningNumClassificationSteps = value;
					OnPropertyChanged(() => NumClassificationSteps);
                    ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
				}
            }
        }

        /// <summary>
        /// Property SampleSize.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_SampleSize))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_SampleSize))]
        public int SampleSize
        {
            get { return Settings.Default.LearningSampleSize; }
            set
            {
                // Floor of 1 with no upper bound. For example, 0 or -5 is stored as 1.
                if (value < 1)
                    value = 1;
                if (Settings.Default.LearningSampleSize != value)
                {
                    Settings.Default.LearningSampleSize = value;
					OnPropertyChanged(() => SampleSize);
                    ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
				}
            }
        }

        /// <summary>
        /// Property Invariances.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_Invariances))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_Invariances))]
        public InvarianceType Invariances
        {
            get { return Settings.Default.LearningInvarianceType; }
            set
            {
                // Rejects InvarianceType.None by swapping in the stored value. The inequality test
                // below then fails, so assigning None leaves the store untouched and raises
                // nothing.
                if (value == InvarianceType.None)
                {
                    value = Settings.Default.LearningInvarianceType;
                }
                // Any value other than None, including combinations the enum does not name, is
                // stored as given.
                if (Settings.Default.LearningInvarianceType != value)
                {
                    Settings.Default.LearningInvarianceType = value;
                    OnPropertyChanged(() => Invariances);
                    ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
                }
            }
        }

        /// <summary>
        /// Property MinAngle.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_MinAngle))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_MinAngle))]
        public double MinAngle
        {
            get { return Settings.Default.LearningMinAngle; }
            set
            {
                // First limits the angle to the closed range -180 to 180. For example, -270
                // becomes -180.
                if (value < -180)
                    value = -180;
                if (value > 180)
                    value = 180;
                // Then caps the angle at the stored MaxAngle so the minimum never exceeds the
                // maximum. With MaxAngle 30, setting 90 stores 30. To move a [0,10] range to
                // [20,40], set MaxAngle first; setting MinAngle first would store 10.
                if (value > MaxAngle)
                    value = MaxAngle;
                // Because the cap reads MaxAngle, a value outside the range can collapse onto the
                // current maximum and, if that equals the stored minimum, the call does nothing.
                if (Settings.Default.LearningMinAngle != value)
                {
                    Settings.Default.LearningMinAngle = value;
                    OnPropertyChanged(() => MinAngle);
                    ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
                }
            }
        }

        /// <summary>
        /// Property MaxAngle.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_MaxAngle))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_MaxAngle))]
        public double MaxAngle
        {
            get { return Settings.Default.LearningMaxAngle; }
            set
            {
                // The same -180 to 180 limit as MinAngle, applied before the cross-check so both
                // bounds stay in range.
                if (value < -180)
                    value = -180;
                if (value > 180)
                    value = 180;
                // Floors the maximum at the stored MinAngle. With MinAngle 20, setting -50 stores
                // 20. To lower a [20,40] range to [-40,-20], set MinAngle first; otherwise
                // MaxAngle is stored as 20.
                if (value < MinAngle)
                    value = MinAngle;
                if (Settings.Default.LearningMaxAngle != value)
                {
                    Settings.Default.LearningMaxAngle = value;
                    OnPropertyChanged(() => MaxAngle);
                    ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
                }
            }
        }

        /// <summary>
		/// Property MinScale.
		/// </summary>
		[LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_MinScale))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_MinScale))]
        public double MinScale
		{
            get { return Settings.Default.LearningMinScale; }
            set
            {
                // Scale limits come from SearchPredictorFactory.ScaleFactorRange, not
                // PredictorFactoryBase, and are applied before the cross-check against MaxScale.
                if (value < SearchPredictorFactory.ScaleFactorRange.Min)
                    value = SearchPredictorFactory.ScaleFactorRange.Min;
                if (value > SearchPredictorFactory.ScaleFactorRange.Max)
                    value = SearchPredictorFactory.ScaleFactorRange.Max;
                // Caps the minimum at the stored MaxScale, so a widening move must set MaxScale
                // first, just as with the angles.
                if (value > MaxScale)
					value = MaxScale;
                if (Settings.Default.LearningMinScale != value)
                {
                    Settings.Default.LearningMinScale = value;
					OnPropertyChanged(() => MinScale);
                    ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
				}
			}
		}

		/// <summary>
		/// Property MaxScale.
		/// </summary>
		[LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_MaxScale))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_MaxScale))]
        public double MaxScale
		{
            get { return Settings.Default.LearningMaxScale; }
            set
			{
                // Clamps into the same ScaleFactorRange as MinScale before the value is compared
                // with MinScale.
                if (value < SearchPredictorFactory.ScaleFactorRange.Min)
                    value = SearchPredictorFactory.ScaleFactorRange.Min;
                if (value > SearchPredictorFactory.ScaleFactorRange.Max)
                    value = SearchPredictorFactory.ScaleFactorRange.Max;
                // Floors the maximum at the stored MinScale. For example, with MinScale 0.8,
                // setting 0.5 stores 0.8, so raising MinScale past the old maximum requires
                // raising MaxScale first.
                if (value < MinScale)
                    value = MinScale;
                if (Settings.Default.LearningMaxScale != value)
                {
                    Settings.Default.LearningMaxScale = value;
					OnPropertyChanged(() => MaxScale);
                    ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
				}
			}
		}

		/// <summary>
		/// Property MinSv.
		/// </summary>
		[LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_MinSv))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_MinSv))]
        public double MinSv
		{
            get { return Settings.Default.LearningMinSv; }
            set
			{
				// MinSv has no absolute range, only the cap at the stored MaxSv. Any value up to
				// MaxSv, including a negative one, is stored as given.
				if (value > MaxSv)
					value = MaxSv;
                if (Settings.Default.LearningMinSv != value)
                {
                    Settings.Default.LearningMinSv = value;
					OnPropertyChanged(() => MinSv);
                    ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
				}
			}
		}

		/// <summary>
		/// Property MaxSv.
		/// </summary>
		[LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_MaxSv))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_MaxSv))]
        public double MaxSv
		{
            get { return Settings.Default.LearningMaxSv; }
            set
			{
				// Floors the maximum at the stored MinSv and applies no other limit, so the pair
				// keeps MinSv at or below MaxSv but the range is otherwise unbounded.
				if (value < MinSv)
					value = MinSv;
                if (Settings.Default.LearningMaxSv != value)
                {
                    Settings.Default.LearningMaxSv = value;
					OnPropertyChanged(() => MaxSv);
                    ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
				}
			}
		}

        /// <summary>
        /// Property ExtractionRadius.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Learning))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_XYRadius))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_XYRadius))]
        public double ExtractionRadius
        {
            get { return Settings.Default.LearningExtractionRadius; }
            set
            {
                // Negative radii become 0.0. There is no upper bound, so any non-negative value is
                // stored as given.
                if (value < 0.0)
                    value = 0.0;
                if (Settings.Default.LearningExtractionRadius != value)
                {
                    Settings.Default.LearningExtractionRadius = value;
                    OnPropertyChanged(() => ExtractionRadius);
                    ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
                }
            }
        }

        #endregion // Learning

        #region Training

        /// <summary>
        /// Property TrainingExpectationRadius.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Training))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_TrainingExpectationRadius))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_TrainingExpectationRadius))]
        public int TrainingExpectationRadius
        {
            get { return Settings.Default.TrainingExpectationRadius; }
            set
            {
                // Negative input becomes 0, giving a lower bound of zero.
                if (value < 0)
                    value = 0;
                // The upper bound is a separate stored setting, TrainingExpectationRadiusMax, read
                // on every assignment. That setting has no property here, so this grid cannot
                // change it.
                if (value > Settings.Default.TrainingExpectationRadiusMax)
                    value = Settings.Default.TrainingExpectationRadiusMax;
                // Unlike the Learning setters, a change here only raises PropertyChanged and does
                // not mark the project dirty.
                if (value != Settings.Default.TrainingExpectationRadius)
                {
                    Settings.Default.TrainingExpectationRadius = value;
                    OnPropertyChanged(() => TrainingExpectationRadius);
                }
            }
        }

		/// <summary>
		/// Property CorrelationThreshold.
		/// </summary>
		[LocalizedCategory(nameof(TeachBench.PolimagoSearch.Properties.Resources.PolimagoSearchSettingsCategory_Training))]
        [LocalizedDisplayName(nameof(TeachBench.PolimagoSearch.Properties.Resources.PolimagoSearchSettingsName_TrainingCorrelationThreshold))]
        [LocalizedDescription(nameof(TeachBench.PolimagoSearch.Properties.Resources.PolimagoSearchSettingsDescription_TrainingCorrelationThreshold))]
        [Editor(typeof(Base.PropertyEditors.DoubleDecimalEditor), typeof(Base.PropertyEditors.DoubleDecimalEditor))]
        public double TrainingCorrelationThreshold
		{
            get { return Settings.Default.TrainingCorrelationThreshold; }
            set
			{
				// Clamps into the closed range 0 to 1. For example, 1.2 is stored as 1.0 and -0.1
				// as 0.0.
				if (value < 0.0)
					value = 0.0;
				if (value > 1.0)
					value = 1.0;
                // Notifies on change but sets no dirty flag, matching the other Training setting.
                if (Settings.Default.TrainingCorrelationThreshold != value)
                {
                    Settings.Default.TrainingCorrelationThreshold = value;
					OnPropertyChanged(() => TrainingCorrelationThreshold);
                }
			}
		}

        #endregion // Training

        #region Appearance

        /// <summary>
        /// Property DisplayInstanceFrameColor.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Appearance))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_DisplayInstanceFrameColor))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_DisplayInstanceFrameColor))]
        public Color DisplayInstanceFrameColor
        {
            // Pass-through to the store with no change notification, like the other color
            // properties.
            get { return Settings.Default.DisplayInstanceFrameColor; }
            set { Settings.Default.DisplayInstanceFrameColor = value; }
        }

        /// <summary>
        /// Property DisplaySelectedInstanceFrameColor.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Appearance))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_DisplaySelectedInstanceFrameColor))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_DisplaySelectedInstanceFrameColor))]
        public Color DisplaySelectedInstanceFrameColor
        {
            // Pass-through to the store with no change notification.
            get { return Settings.Default.DisplaySelectedInstanceFrameColor; }
            set { Settings.Default.DisplaySelectedInstanceFrameColor = value; }
        }

        /// <summary>
        /// Property DisplayCandidateFrameColor.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Appearance))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_DisplayCandidateFrameColor))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_DisplayCandidateFrameColor))]
        public Color DisplayCandidateFrameColor
        {
            // Pass-through to the store with no change notification.
            get { return Settings.Default.DisplayCandidateFrameColor; }
            set { Settings.Default.DisplayCandidateFrameColor = value; }
        }

        #endregion // Appearance

        #region Search

        /// <summary>
        /// Property SearchResultColor.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Search))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_SearchResultColor))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_SearchResultColor))]
        public Color SearchResultColor
        {
            // Pass-through to the store with no change notification, and no dirty flag.
            get { return Settings.Default.SearchResultColor; }
            set { Settings.Default.SearchResultColor = value; }
        }

        /// <summary>
        /// Property SearchThreshold.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Search))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_SearchThreshold))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_SearchThreshold))]
        [Editor(typeof(Base.PropertyEditors.DoubleDecimalEditor), typeof(Base.PropertyEditors.DoubleDecimalEditor))]
        public double SearchThreshold
        {
            get { return Settings.Default.SearchThreshold; }
            set
            {
                // Clamps into the closed range 0 to 1 like TrainingCorrelationThreshold. For
                // example, 1.5 is stored as 1.0. A change notifies but does not dirty the project.
                if (value < 0.0)
                    value = 0.0;
                if (value > 1.0)
                    value = 1.0;
                if (Settings.Default.SearchThreshold != value)
                {
                    Settings.Default.SearchThreshold = value;
                    OnPropertyChanged(() => SearchThreshold);
				}
            }
        }

        /// <summary>
        /// Property SearchLocality.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Search))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_SearchLocality))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_SearchLocality))]
        public double SearchLocality
        {
            get { return Settings.Default.SearchLocality; }
            set
            {
                // Only a floor at 0; any non-negative locality is stored unchanged.
                if (value < 0)
                    value = 0;
                if (Settings.Default.SearchLocality != value)
                {
                    Settings.Default.SearchLocality = value;
                    OnPropertyChanged(() => SearchLocality);
				}
            }
        }

        /// <summary>
        /// Property GridStep.
        /// </summary>
        [LocalizedCategory(nameof(Resources.PolimagoSearchSettingsCategory_Search))]
        [LocalizedDisplayName(nameof(Resources.PolimagoSearchSettingsName_GridStep))]
        [LocalizedDescription(nameof(Resources.PolimagoSearchSettingsDescription_GridStep))]
        public double GridStep
        {
            get { return Settings.Default.SearchGridStep; }
            set
            {
                // A floor of 0.01 keeps the grid step positive. For example, 0 or -1 is stored as
                // 0.01. There is no upper bound, and a change notifies without dirtying the
                // project.
                if (value < 0.01)
                    value = 0.01;
                if (Settings.Default.SearchGridStep != value)
                {
                    Settings.Default.SearchGridStep = value;
                    OnPropertyChanged(() => GridStep);
				}
            }
        }

        #endregion // Search
    }
}
