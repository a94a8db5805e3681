/*
 * Holds the Minos module's user settings as typed properties over one shared instance. Each
 * property reads and writes the ApplicationSettingsBase indexer under its own name and casts the
 * stored object to its declared type. A value no user has changed comes from its
 * DefaultSettingValue string, which the settings provider converts to that type. UserScopedSetting
 * makes every value per user, and changes persist only when Save is called on the instance.
 */
namespace TeachBench.Minos.Properties
{
    using System.Configuration;
    using System.Windows.Media;

    /// <summary>
    /// The Minos module's user settings, saved per user by the .NET settings provider.
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Built once, when the type is first used. Synchronized makes indexer access on this
        /// instance thread-safe. The cast is needed because Synchronized is typed as SettingsBase.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(Synchronized(new Settings())));

        /// <summary>
        /// Every caller shares this one instance, so a value set by one view is seen at once by any
        /// other view that reads it.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>Ask before an image is removed from the training set.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmRemoveTrainingSetImage
        {
            // The key string must equal the property name, because the base class finds the
            // setting by that name. A renamed property with an unchanged key would fail to find
            // its setting.
            get { return ((bool)(this["ConfirmRemoveTrainingSetImage"])); }
            set { this["ConfirmRemoveTrainingSetImage"] = value; }
        }

        /// <summary>Ask before a model is removed.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmRemoveModel
        {
            get { return ((bool)(this["ConfirmRemoveModel"])); }
            set { this["ConfirmRemoveModel"] = value; }
        }

        /// <summary>Ask before an instance is removed.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmRemoveInstance
        {
            get { return ((bool)(this["ConfirmRemoveInstance"])); }
            set { this["ConfirmRemoveInstance"] = value; }
        }

        /// <summary>Ask before the advance vector is given to all models.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConfirmSetGlobalAdvanceVector
        {
            get { return ((bool)(this["ConfirmSetGlobalAdvanceVector"])); }
            set { this["ConfirmSetGlobalAdvanceVector"] = value; }
        }

        /// <summary>Least correlation of a candidate the consistency check suggests.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.75")]
        public double ConsistencyCheckMinCorrelation
        {
            // The default "0.75" becomes a double, so the cast holds. A stored value of another
            // type would make the cast throw.
            get { return ((double)(this["ConsistencyCheckMinCorrelation"])); }
            set { this["ConsistencyCheckMinCorrelation"] = value; }
        }

        /// <summary>Search density of the consistency check (1: every pixel).</summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.5")]
        public double ConsistencyCheckDensity
        {
            get { return ((double)(this["ConsistencyCheckDensity"])); }
            set { this["ConsistencyCheckDensity"] = value; }
        }

        /// <summary>Candidates shown per image.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int ConsistencyCheckMaxResultsOnDisplay
        {
            // The setter stores any int; nothing here bounds it by
            // ConsistencyCheckAbsMaxResultsOnDisplay. With the defaults, 10 candidates are shown
            // out of an upper limit of 100.
            get { return ((int)(this["ConsistencyCheckMaxResultsOnDisplay"])); }
            set { this["ConsistencyCheckMaxResultsOnDisplay"] = value; }
        }

        /// <summary>Upper limit of ConsistencyCheckMaxResultsOnDisplay.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public int ConsistencyCheckAbsMaxResultsOnDisplay
        {
            get { return ((int)(this["ConsistencyCheckAbsMaxResultsOnDisplay"])); }
            set { this["ConsistencyCheckAbsMaxResultsOnDisplay"] = value; }
        }

        /// <summary>Whether candidates are shown.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ConsistencyCheckShowCandidates
        {
            get { return ((bool)(this["ConsistencyCheckShowCandidates"])); }
            set { this["ConsistencyCheckShowCandidates"] = value; }
        }

        /// <summary>
        /// The default radius is 1. LearningIndifferenceRadiusMax (default 16) is a separate
        /// setting, and this setter does not clamp to it.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int LearningIndifferenceRadius
        {
            get { return ((int)(this["LearningIndifferenceRadius"])); }
            set { this["LearningIndifferenceRadius"] = value; }
        }

        /// <summary>
        /// Upper limit paired with LearningIndifferenceRadius. Changing it does not change a radius
        /// already stored.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("16")]
        public int LearningIndifferenceRadiusMax
        {
            get { return ((int)(this["LearningIndifferenceRadiusMax"])); }
            set { this["LearningIndifferenceRadiusMax"] = value; }
        }

        /// <summary>
        /// A double whose default is 0.1. It is read and cast like ConsistencyCheckDensity.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.1")]
        public double LearningNegativesDensity
        {
            get { return ((double)(this["LearningNegativesDensity"])); }
            set { this["LearningNegativesDensity"] = value; }
        }

        /// <summary>The contrast trigger of learning.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("8")]
        public int LearningMinQuality
        {
            get { return ((int)(this["LearningMinQuality"])); }
            set { this["LearningMinQuality"] = value; }
        }

        /// <summary>
        /// The default is 16 pair features. LearningMinPairFeaturesMax, default 256, is stored
        /// beside it unchecked.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("16")]
        public int LearningMinPairFeatures
        {
            get { return ((int)(this["LearningMinPairFeatures"])); }
            set { this["LearningMinPairFeatures"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("256")]
        public int LearningMinPairFeaturesMax
        {
            get { return ((int)(this["LearningMinPairFeaturesMax"])); }
            set { this["LearningMinPairFeaturesMax"] = value; }
        }

        /// <summary>
        /// The default is a WPF Color written as #AARRGGBB. The leading FF is the alpha, so the
        /// default frame is opaque. The string must keep this form for the conversion to a Color to
        /// succeed.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("#FF00C000")]
        public Color DisplayInstanceFrameColor
        {
            get { return ((Color)(this["DisplayInstanceFrameColor"])); }
            set { this["DisplayInstanceFrameColor"] = value; }
        }

        /// <summary>
        /// The selected-instance frame has its own colour, so a selected instance can be drawn
        /// apart from the others.
        /// </summary>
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

        /// <summary>
        /// Paired with SearchResultInactiveOpacity. The defaults are 1 for active and 0.6 for
        /// inactive, so an inactive result is drawn fainter than an active one.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public double SearchResultActiveOpacity
        {
            get { return ((double)(this["SearchResultActiveOpacity"])); }
            set { this["SearchResultActiveOpacity"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.6")]
        public double SearchResultInactiveOpacity
        {
            get { return ((double)(this["SearchResultInactiveOpacity"])); }
            set { this["SearchResultInactiveOpacity"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("#FFFF8C00")]
        public Color SearchAoiColor
        {
            get { return ((Color)(this["SearchAoiColor"])); }
            set { this["SearchAoiColor"] = value; }
        }

        /// <summary>
        /// The default is 1, stored as a double like ConsistencyCheckDensity.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public double SearchDensity
        {
            get { return ((double)(this["SearchDensity"])); }
            set { this["SearchDensity"] = value; }
        }

        /// <summary>
        /// The default 0.6 is a double threshold, converted from its string like the other doubles.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.6")]
        public double SearchThreshold
        {
            get { return ((double)(this["SearchThreshold"])); }
            set { this["SearchThreshold"] = value; }
        }

        /// <summary>Radius of the area read around the next expected character.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("4")]
        public int SearchOcrRadius
        {
            get { return ((int)(this["SearchOcrRadius"])); }
            set { this["SearchOcrRadius"] = value; }
        }

        /// <summary>
        /// Upper limit paired with SearchOcrRadius. The defaults are 4 and 64, and neither setter
        /// checks one against the other.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("64")]
        public int SearchOcrRadiusMax
        {
            get { return ((int)(this["SearchOcrRadiusMax"])); }
            set { this["SearchOcrRadiusMax"] = value; }
        }

        /// <summary>Least distance of two search results, in pixels.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("8")]
        public int SearchLocality
        {
            get { return ((int)(this["SearchLocality"])); }
            set { this["SearchLocality"] = value; }
        }

        /// <summary>
        /// Upper limit paired with SearchLocality. The defaults are 8 and 256 pixels, and the
        /// setters do not enforce the pair.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("256")]
        public int SearchLocalityMax
        {
            get { return ((int)(this["SearchLocalityMax"])); }
            set { this["SearchLocalityMax"] = value; }
        }

        /// <summary>Clicks closer than this to an instance add nothing.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("4")]
        public int TrainingExpectationRadius
        {
            // The default is 4, the same value as SearchOcrRadius, but the two are stored as
            // independent settings.
            get { return ((int)(this["TrainingExpectationRadius"])); }
            set { this["TrainingExpectationRadius"] = value; }
        }
    }
}
