/*
 * Holds the module's persisted settings as typed properties over ApplicationSettingsBase, each
 * reading and writing its value in the base class's string-keyed store under its own name. Each
 * DefaultSettingValue text is converted to the property's type the first time the value is read
 * without a saved one. User-scoped properties have setters, and changed values are written out
 * only when Save is called on the instance; application-scoped ones expose only a getter. Code
 * reaches the values through the shared Default instance.
 */
namespace TeachBench.PolimagoCR.Properties
{
    using System.Configuration;
    using System.Windows.Media;
    using Stemmer.Cvb.Polimago;
    using TeachBench.PolimagoCR.ViewModels.HeatmapAnalysis;

    /// <summary>
    /// The module's user settings: learning and test parameters and the confirmations the user may
    /// switch off, saved per user by the .NET settings provider.
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single instance so that reads and writes through it are
        /// serialized across threads; it is created when the class is first touched.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The default text OneVersusAll is converted by name to a SettableClassifierUsage member
        /// on first read.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("OneVersusAll")]
        public SettableClassifierUsage ClassifierUsage
        {
            // The indexer returns object, so each getter casts; the key must match the property
            // name exactly, or the base class throws SettingsPropertyNotFoundException.
            get { return ((SettableClassifierUsage)(this["ClassifierUsage"])); }
            set { this["ClassifierUsage"] = value; }
        }

        /// <summary>
        /// The Confirm flags each start as True, so every confirmation is switched on until the
        /// user turns it off and the settings are saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmLearnClassifier
        {
            get { return ((bool)(this["ConfirmLearnClassifier"])); }
            set { this["ConfirmLearnClassifier"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmMergeSampleCollections
        {
            get { return ((bool)(this["ConfirmMergeSampleCollections"])); }
            set { this["ConfirmMergeSampleCollections"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmMoveToClass
        {
            get { return ((bool)(this["ConfirmMoveToClass"])); }
            set { this["ConfirmMoveToClass"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmRemoveClass
        {
            get { return ((bool)(this["ConfirmRemoveClass"])); }
            set { this["ConfirmRemoveClass"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmRemoveSamples
        {
            get { return ((bool)(this["ConfirmRemoveSamples"])); }
            set { this["ConfirmRemoveSamples"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmRunHeatmapAnalysis
        {
            get { return ((bool)(this["ConfirmRunHeatmapAnalysis"])); }
            set { this["ConfirmRunHeatmapAnalysis"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmRunLeaveOutTest
        {
            get { return ((bool)(this["ConfirmRunLeaveOutTest"])); }
            set { this["ConfirmRunLeaveOutTest"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("3")]
        public int FeatureResolution
        {
            get { return ((int)(this["FeatureResolution"])); }
            set { this["FeatureResolution"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("None")]
        public Subsampling HeatmapAnalysisSubsampling
        {
            get { return ((Subsampling)(this["HeatmapAnalysisSubsampling"])); }
            set { this["HeatmapAnalysisSubsampling"] = value; }
        }

        /// <summary>
        /// HoldoutSize defaults to 1, the same value as HoldoutSizeMin; the setter itself does not
        /// check it against HoldoutSizeMin or HoldoutSizeMax.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int HoldoutSize
        {
            get { return ((int)(this["HoldoutSize"])); }
            set { this["HoldoutSize"] = value; }
        }

        /// <summary>
        /// Application-scoped, so this class has no setter and the value cannot be changed through
        /// it at run time.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("100")]
        public int HoldoutSizeMax
        {
            get { return ((int)(this["HoldoutSizeMax"])); }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("1")]
        public int HoldoutSizeMin
        {
            get { return ((int)(this["HoldoutSizeMin"])); }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Enabled")]
        public InterpolationType Interpolation
        {
            get { return ((InterpolationType)(this["Interpolation"])); }
            set { this["Interpolation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.1")]
        public double Lambda
        {
            get { return ((double)(this["Lambda"])); }
            set { this["Lambda"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string PreprocessingCode
        {
            get { return ((string)(this["PreprocessingCode"])); }
            set { this["PreprocessingCode"] = value; }
        }

        /// <summary>
        /// The default text is converted to a Color; its leading FF is the alpha, so the default
        /// color is fully opaque.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("#FF00BFFF")]
        public Color SearchAoiColor
        {
            get { return ((Color)(this["SearchAoiColor"])); }
            set { this["SearchAoiColor"] = value; }
        }
    }
}
