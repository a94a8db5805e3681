/*
 * Holds the Polimago search module's user-scoped settings: confirmation flags, heatmap
 * subsampling, learning and training parameters, overlay colors and search parameters. Each
 * property reads and writes the base class indexer under its own name. The .NET settings provider
 * supplies the value stored for the current user or, when none exists, converts the string in the
 * property's DefaultSettingValue attribute to the property type. Callers share the one instance
 * exposed by Default, so a value set anywhere in the process is read back everywhere. Changes stay
 * in memory until Save is called on that instance.
 */
namespace TeachBench.PolimagoSearch.Properties
{
    using System.Configuration;
    using System.Windows.Media;
    using Stemmer.Cvb.Polimago;
    using TeachBench.PolimagoSearch.ViewModels.HeatmapAnalysis;

    /// <summary>
    /// The Polimago search module's user settings, saved per user by the .NET settings provider.
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so its members take a lock, which lets threads other
        /// than the UI thread read and write settings. The static initializer creates it once, on
        /// first use of the class.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(Synchronized(new Settings())));

        public static Settings Default
        {
            // Returns the same wrapped object on every call. Stored values are fetched from the
            // provider lazily, on the first read of a setting rather than here.
            get { return defaultInstance; }
        }

        /// <summary>
        /// Each of the five Confirm flags defaults to True. That string is converted to bool only
        /// when the user has no stored value.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmLearnClassifier
        {
            // The indexer key must spell the property name exactly, because the base class looks
            // settings up by that name and throws SettingsPropertyNotFoundException for any other
            // key. The cast unboxes, so the stored value must already be a bool.
            get { return ((bool)(this["ConfirmLearnClassifier"])); }
            // Assigning through the indexer raises PropertyChanged on the settings object, so
            // bindings to Default see the new value.
            set { this["ConfirmLearnClassifier"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmRemoveTrainingSetImage
        {
            get { return ((bool)(this["ConfirmRemoveTrainingSetImage"])); }
            set { this["ConfirmRemoveTrainingSetImage"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmRemoveModel
        {
            get { return ((bool)(this["ConfirmRemoveModel"])); }
            set { this["ConfirmRemoveModel"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmRemoveInstance
        {
            get { return ((bool)(this["ConfirmRemoveInstance"])); }
            set { this["ConfirmRemoveInstance"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmRunHeatmapAnalysis
        {
            get { return ((bool)(this["ConfirmRunHeatmapAnalysis"])); }
            set { this["ConfirmRunHeatmapAnalysis"] = value; }
        }

        /// <summary>Subsampling last used by the heatmap analysis.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("Double")]
        public Subsampling HeatmapAnalysisSubsampling
        {
            // The default Double names a Subsampling member and is converted to the enum by that
            // name.
            get { return ((Subsampling)(this["HeatmapAnalysisSubsampling"])); }
            set { this["HeatmapAnalysisSubsampling"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LearningPreprocessingCode
        {
            get { return ((string)(this["LearningPreprocessingCode"])); }
            set { this["LearningPreprocessingCode"] = value; }
        }

        /// <summary>
        /// There are two feature-resolution settings: this one defaults to 2 and
        /// LearningFeatureResolution12 defaults to 3.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int LearningFeatureResolutionRest
        {
            get { return ((int)(this["LearningFeatureResolutionRest"])); }
            set { this["LearningFeatureResolutionRest"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("3")]
        public int LearningFeatureResolution12
        {
            get { return ((int)(this["LearningFeatureResolution12"])); }
            set { this["LearningFeatureResolution12"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.1")]
        public double LearningLambda
        {
            get { return ((double)(this["LearningLambda"])); }
            set { this["LearningLambda"] = value; }
        }

        /// <summary>
        /// Defaults to four steps. As with the other int settings, the setter accepts any value,
        /// including zero or negatives.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("4")]
        public int LearningNumClassificationSteps
        {
            get { return ((int)(this["LearningNumClassificationSteps"])); }
            set { this["LearningNumClassificationSteps"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int LearningSampleSize
        {
            get { return ((int)(this["LearningSampleSize"])); }
            set { this["LearningSampleSize"] = value; }
        }

        /// <summary>
        /// Scale is the name of an InvarianceType member. The angle and scale bounds that follow
        /// come as separate min and max settings.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Scale")]
        public InvarianceType LearningInvarianceType
        {
            get { return ((InvarianceType)(this["LearningInvarianceType"])); }
            set { this["LearningInvarianceType"] = value; }
        }

        /// <summary>
        /// The angle bounds default to -10 and 10, a span of 20 centred on zero. Each bound is a
        /// separate setting and is stored on its own.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("-10")]
        public double LearningMinAngle
        {
            get { return ((double)(this["LearningMinAngle"])); }
            set { this["LearningMinAngle"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public double LearningMaxAngle
        {
            get { return ((double)(this["LearningMaxAngle"])); }
            set { this["LearningMaxAngle"] = value; }
        }

        /// <summary>
        /// The scale bounds default to 0.9 and 1.1, that is, 10 percent on either side of 1.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.9")]
        public double LearningMinScale
        {
            get { return ((double)(this["LearningMinScale"])); }
            set { this["LearningMinScale"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1.1")]
        public double LearningMaxScale
        {
            get { return ((double)(this["LearningMaxScale"])); }
            set { this["LearningMaxScale"] = value; }
        }

        /// <summary>
        /// The Sv pair has the same defaults as the scale pair, 0.9 to 1.1.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.9")]
        public double LearningMinSv
        {
            get { return ((double)(this["LearningMinSv"])); }
            set { this["LearningMinSv"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1.1")]
        public double LearningMaxSv
        {
            get { return ((double)(this["LearningMaxSv"])); }
            set { this["LearningMaxSv"] = value; }
        }

        /// <summary>Radius around an instance, relative to the model size, from which examples are taken.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.5")]
        public double LearningExtractionRadius
        {
            get { return ((double)(this["LearningExtractionRadius"])); }
            set { this["LearningExtractionRadius"] = value; }
        }

        /// <summary>
        /// The expectation radius defaults to 2, and the next setting holds a maximum of 16. The
        /// two are independent values in this class.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int TrainingExpectationRadius
        {
            get { return ((int)(this["TrainingExpectationRadius"])); }
            set { this["TrainingExpectationRadius"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("16")]
        public int TrainingExpectationRadiusMax
        {
            get { return ((int)(this["TrainingExpectationRadiusMax"])); }
            set { this["TrainingExpectationRadiusMax"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.5")]
        public double TrainingCorrelationThreshold
        {
            get { return ((double)(this["TrainingCorrelationThreshold"])); }
            set { this["TrainingCorrelationThreshold"] = value; }
        }

        /// <summary>
        /// Colors are parsed from #AARRGGBB strings, so the leading FF makes each default color
        /// fully opaque.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("#FF00C000")]
        public Color DisplayInstanceFrameColor
        {
            get { return ((Color)(this["DisplayInstanceFrameColor"])); }
            set { this["DisplayInstanceFrameColor"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("#FFFFD700")]
        public Color DisplaySelectedInstanceFrameColor
        {
            get { return ((Color)(this["DisplaySelectedInstanceFrameColor"])); }
            set { this["DisplaySelectedInstanceFrameColor"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("#FF1E90FF")]
        public Color DisplayCandidateFrameColor
        {
            get { return ((Color)(this["DisplayCandidateFrameColor"])); }
            set { this["DisplayCandidateFrameColor"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("#FF32CD32")]
        public Color SearchResultColor
        {
            get { return ((Color)(this["SearchResultColor"])); }
            set { this["SearchResultColor"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("#FFFF8C00")]
        public Color SearchAoiColor
        {
            get { return ((Color)(this["SearchAoiColor"])); }
            set { this["SearchAoiColor"] = value; }
        }

        /// <summary>
        /// The search threshold defaults to 0.5, and so do both settings after it.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.5")]
        public double SearchThreshold
        {
            get { return ((double)(this["SearchThreshold"])); }
            set { this["SearchThreshold"] = value; }
        }

        /// <summary>Least distance of two results, relative to the feature window's larger side.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.5")]
        public double SearchLocality
        {
            get { return ((double)(this["SearchLocality"])); }
            set { this["SearchLocality"] = value; }
        }

        /// <summary>Pitch of the search grid, relative to the feature window's smaller side.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.5")]
        public double SearchGridStep
        {
            get { return ((double)(this["SearchGridStep"])); }
            set { this["SearchGridStep"] = value; }
        }
    }
}
