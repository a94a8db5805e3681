/*
 * Supplies the Polimago search module's texts and its icon as static properties, most of them read
 * from the localization dictionary. Every text property calls Localization.GetString on each read,
 * passing its own name through nameof, so the lookup key is always the member's name, and renaming
 * a property renames its key. The texts fall into three groups by prefix: six setting categories,
 * thirty setting descriptions and thirty-one setting names. Names and descriptions pair up by
 * suffix, except the feature resolution, which has one description and two names. Each read of the
 * icon builds a new 32 by 32 bitmap, so each reader gets its own disposable object.
 */
namespace TeachBench.PolimagoSearch.Properties
{
    using System.Drawing;
    using TeachBench.Base;

    /// <summary>
    /// Texts and images of the Polimago search module: the settings' texts are keys of the module's
    /// string dictionary and give its text.
    /// </summary>
    internal static class Resources
    {
        /// <summary>The name of the module's page in the options dialog.</summary>
        internal static string SettingsName => "Polimago Search";

        /// <summary>The project type's icon (a blank placeholder).</summary>
        internal static Bitmap PolimagoSearch_32x32 => new Bitmap(32, 32);

        /// <summary>
        /// The first category key; a read looks up the string
        /// PolimagoSearchSettingsCategory_Appearance, exactly the property's name, in the module's
        /// dictionary.
        /// </summary>
        internal static string PolimagoSearchSettingsCategory_Appearance => Localization.GetString(nameof(PolimagoSearchSettingsCategory_Appearance));
        internal static string PolimagoSearchSettingsCategory_Confirmations => Localization.GetString(nameof(PolimagoSearchSettingsCategory_Confirmations));
        internal static string PolimagoSearchSettingsCategory_Learning => Localization.GetString(nameof(PolimagoSearchSettingsCategory_Learning));
        /// <summary>
        /// Nothing is cached: reading this twice calls GetString twice, so whatever the dictionary
        /// holds at that moment is what comes back.
        /// </summary>
        internal static string PolimagoSearchSettingsCategory_Search => Localization.GetString(nameof(PolimagoSearchSettingsCategory_Search));
        internal static string PolimagoSearchSettingsCategory_Testing => Localization.GetString(nameof(PolimagoSearchSettingsCategory_Testing));
        /// <summary>
        /// Training closes the six category keys, which run alphabetically from Appearance; the
        /// description and name keys are sorted the same way by suffix.
        /// </summary>
        internal static string PolimagoSearchSettingsCategory_Training => Localization.GetString(nameof(PolimagoSearchSettingsCategory_Training));
        /// <summary>
        /// Descriptions begin here; each shares its suffix with a name key below, for example
        /// ConfirmCreateClassifier with PolimagoSearchSettingsName_ConfirmCreateClassifier.
        /// </summary>
        internal static string PolimagoSearchSettingsDescription_ConfirmCreateClassifier => Localization.GetString(nameof(PolimagoSearchSettingsDescription_ConfirmCreateClassifier));
        internal static string PolimagoSearchSettingsDescription_ConfirmRemoveImages => Localization.GetString(nameof(PolimagoSearchSettingsDescription_ConfirmRemoveImages));
        internal static string PolimagoSearchSettingsDescription_ConfirmRemoveInstances => Localization.GetString(nameof(PolimagoSearchSettingsDescription_ConfirmRemoveInstances));
        internal static string PolimagoSearchSettingsDescription_ConfirmRemoveModels => Localization.GetString(nameof(PolimagoSearchSettingsDescription_ConfirmRemoveModels));
        /// <summary>
        /// The five Confirm descriptions end here; they pair with the five Confirm names in the
        /// same order.
        /// </summary>
        internal static string PolimagoSearchSettingsDescription_ConfirmRunHeatmapAnalysis => Localization.GetString(nameof(PolimagoSearchSettingsDescription_ConfirmRunHeatmapAnalysis));
        internal static string PolimagoSearchSettingsDescription_DisplayCandidateFrameColor => Localization.GetString(nameof(PolimagoSearchSettingsDescription_DisplayCandidateFrameColor));
        /// <summary>
        /// Its suffix matches Settings.Default.DisplayInstanceFrameColor, the setting
        /// InstanceOverlay reads for its frame brush.
        /// </summary>
        internal static string PolimagoSearchSettingsDescription_DisplayInstanceFrameColor => Localization.GetString(nameof(PolimagoSearchSettingsDescription_DisplayInstanceFrameColor));
        internal static string PolimagoSearchSettingsDescription_DisplaySelectedInstanceFrameColor => Localization.GetString(nameof(PolimagoSearchSettingsDescription_DisplaySelectedInstanceFrameColor));
        /// <summary>
        /// The only description without a single matching name: FeatureResolution12 and
        /// FeatureResolutionRest are both name keys, with no description key of their own.
        /// </summary>
        internal static string PolimagoSearchSettingsDescription_FeatureResolution => Localization.GetString(nameof(PolimagoSearchSettingsDescription_FeatureResolution));
        internal static string PolimagoSearchSettingsDescription_GridStep => Localization.GetString(nameof(PolimagoSearchSettingsDescription_GridStep));
        internal static string PolimagoSearchSettingsDescription_HeatmapAnalysisSubsampling => Localization.GetString(nameof(PolimagoSearchSettingsDescription_HeatmapAnalysisSubsampling));
        /// <summary>
        /// Sorted by suffix, Invariances and Lambda sit between HeatmapAnalysisSubsampling and the
        /// Max entries.
        /// </summary>
        internal static string PolimagoSearchSettingsDescription_Invariances => Localization.GetString(nameof(PolimagoSearchSettingsDescription_Invariances));
        internal static string PolimagoSearchSettingsDescription_Lambda => Localization.GetString(nameof(PolimagoSearchSettingsDescription_Lambda));
        /// <summary>
        /// MaxAngle here and MinAngle below are separate keys, each paired with its own name key.
        /// </summary>
        internal static string PolimagoSearchSettingsDescription_MaxAngle => Localization.GetString(nameof(PolimagoSearchSettingsDescription_MaxAngle));
        /// <summary>
        /// One of three preprocessing keys, with PermittedPreprocessingCharacters and
        /// PreprocessingCode further down.
        /// </summary>
        internal static string PolimagoSearchSettingsDescription_MaxPreprocessingCharacters => Localization.GetString(nameof(PolimagoSearchSettingsDescription_MaxPreprocessingCharacters));
        internal static string PolimagoSearchSettingsDescription_MaxScale => Localization.GetString(nameof(PolimagoSearchSettingsDescription_MaxScale));
        /// <summary>
        /// MaxSv pairs with MinSv below, as MaxScale pairs with MinScale.
        /// </summary>
        internal static string PolimagoSearchSettingsDescription_MaxSv => Localization.GetString(nameof(PolimagoSearchSettingsDescription_MaxSv));
        internal static string PolimagoSearchSettingsDescription_MinAngle => Localization.GetString(nameof(PolimagoSearchSettingsDescription_MinAngle));
        internal static string PolimagoSearchSettingsDescription_MinScale => Localization.GetString(nameof(PolimagoSearchSettingsDescription_MinScale));
        internal static string PolimagoSearchSettingsDescription_MinSv => Localization.GetString(nameof(PolimagoSearchSettingsDescription_MinSv));
        internal static string PolimagoSearchSettingsDescription_NumClassificationSteps => Localization.GetString(nameof(PolimagoSearchSettingsDescription_NumClassificationSteps));
        internal static string PolimagoSearchSettingsDescription_PermittedPreprocessingCharacters => Localization.GetString(nameof(PolimagoSearchSettingsDescription_PermittedPreprocessingCharacters));
        internal static string PolimagoSearchSettingsDescription_PreprocessingCode => Localization.GetString(nameof(PolimagoSearchSettingsDescription_PreprocessingCode));
        internal static string PolimagoSearchSettingsDescription_SampleSize => Localization.GetString(nameof(PolimagoSearchSettingsDescription_SampleSize));
        internal static string PolimagoSearchSettingsDescription_SearchLocality => Localization.GetString(nameof(PolimagoSearchSettingsDescription_SearchLocality));
        /// <summary>
        /// SearchResultColor describes a color setting, like the three Display frame colors above.
        /// </summary>
        internal static string PolimagoSearchSettingsDescription_SearchResultColor => Localization.GetString(nameof(PolimagoSearchSettingsDescription_SearchResultColor));
        internal static string PolimagoSearchSettingsDescription_SearchThreshold => Localization.GetString(nameof(PolimagoSearchSettingsDescription_SearchThreshold));
        /// <summary>
        /// Two Training keys follow the Search ones; both have name keys with the same suffix.
        /// </summary>
        internal static string PolimagoSearchSettingsDescription_TrainingCorrelationThreshold => Localization.GetString(nameof(PolimagoSearchSettingsDescription_TrainingCorrelationThreshold));
        internal static string PolimagoSearchSettingsDescription_TrainingExpectationRadius => Localization.GetString(nameof(PolimagoSearchSettingsDescription_TrainingExpectationRadius));
        /// <summary>
        /// XYRadius closes the descriptions; every suffix in this group except FeatureResolution
        /// also appears once among the names.
        /// </summary>
        internal static string PolimagoSearchSettingsDescription_XYRadius => Localization.GetString(nameof(PolimagoSearchSettingsDescription_XYRadius));
        /// <summary>
        /// Name keys begin here, in the same suffix order as the descriptions.
        /// </summary>
        internal static string PolimagoSearchSettingsName_ConfirmCreateClassifier => Localization.GetString(nameof(PolimagoSearchSettingsName_ConfirmCreateClassifier));
        internal static string PolimagoSearchSettingsName_ConfirmRemoveImages => Localization.GetString(nameof(PolimagoSearchSettingsName_ConfirmRemoveImages));
        internal static string PolimagoSearchSettingsName_ConfirmRemoveInstances => Localization.GetString(nameof(PolimagoSearchSettingsName_ConfirmRemoveInstances));
        internal static string PolimagoSearchSettingsName_ConfirmRemoveModels => Localization.GetString(nameof(PolimagoSearchSettingsName_ConfirmRemoveModels));
        internal static string PolimagoSearchSettingsName_ConfirmRunHeatmapAnalysis => Localization.GetString(nameof(PolimagoSearchSettingsName_ConfirmRunHeatmapAnalysis));
        internal static string PolimagoSearchSettingsName_DisplayCandidateFrameColor => Localization.GetString(nameof(PolimagoSearchSettingsName_DisplayCandidateFrameColor));
        /// <summary>
        /// Name key for the same setting suffix as the description key DisplayInstanceFrameColor
        /// above.
        /// </summary>
        internal static string PolimagoSearchSettingsName_DisplayInstanceFrameColor => Localization.GetString(nameof(PolimagoSearchSettingsName_DisplayInstanceFrameColor));
        internal static string PolimagoSearchSettingsName_DisplaySelectedInstanceFrameColor => Localization.GetString(nameof(PolimagoSearchSettingsName_DisplaySelectedInstanceFrameColor));
        /// <summary>
        /// FeatureResolution12 and FeatureResolutionRest are two name keys set against one
        /// description key.
        /// </summary>
        internal static string PolimagoSearchSettingsName_FeatureResolution12 => Localization.GetString(nameof(PolimagoSearchSettingsName_FeatureResolution12));
        internal static string PolimagoSearchSettingsName_FeatureResolutionRest => Localization.GetString(nameof(PolimagoSearchSettingsName_FeatureResolutionRest));
        internal static string PolimagoSearchSettingsName_GridStep => Localization.GetString(nameof(PolimagoSearchSettingsName_GridStep));
        internal static string PolimagoSearchSettingsName_HeatmapAnalysisSubsampling => Localization.GetString(nameof(PolimagoSearchSettingsName_HeatmapAnalysisSubsampling));
        internal static string PolimagoSearchSettingsName_Invariances => Localization.GetString(nameof(PolimagoSearchSettingsName_Invariances));
        internal static string PolimagoSearchSettingsName_Lambda => Localization.GetString(nameof(PolimagoSearchSettingsName_Lambda));
        internal static string PolimagoSearchSettingsName_MaxAngle => Localization.GetString(nameof(PolimagoSearchSettingsName_MaxAngle));
        internal static string PolimagoSearchSettingsName_MaxPreprocessingCharacters => Localization.GetString(nameof(PolimagoSearchSettingsName_MaxPreprocessingCharacters));
        internal static string PolimagoSearchSettingsName_MaxScale => Localization.GetString(nameof(PolimagoSearchSettingsName_MaxScale));
        internal static string PolimagoSearchSettingsName_MaxSv => Localization.GetString(nameof(PolimagoSearchSettingsName_MaxSv));
        /// <summary>
        /// MinAngle follows the four Max names, just as MinAngle follows the Max entries among the
        /// descriptions.
        /// </summary>
        internal static string PolimagoSearchSettingsName_MinAngle => Localization.GetString(nameof(PolimagoSearchSettingsName_MinAngle));
        internal static string PolimagoSearchSettingsName_MinScale => Localization.GetString(nameof(PolimagoSearchSettingsName_MinScale));
        internal static string PolimagoSearchSettingsName_MinSv => Localization.GetString(nameof(PolimagoSearchSettingsName_MinSv));
        internal static string PolimagoSearchSettingsName_NumClassificationSteps => Localization.GetString(nameof(PolimagoSearchSettingsName_NumClassificationSteps));
        internal static string PolimagoSearchSettingsName_PermittedPreprocessingCharacters => Localization.GetString(nameof(PolimagoSearchSettingsName_PermittedPreprocessingCharacters));
        internal static string PolimagoSearchSettingsName_PreprocessingCode => Localization.GetString(nameof(PolimagoSearchSettingsName_PreprocessingCode));
        internal static string PolimagoSearchSettingsName_SampleSize => Localization.GetString(nameof(PolimagoSearchSettingsName_SampleSize));
        internal static string PolimagoSearchSettingsName_SearchLocality => Localization.GetString(nameof(PolimagoSearchSettingsName_SearchLocality));
        internal static string PolimagoSearchSettingsName_SearchResultColor => Localization.GetString(nameof(PolimagoSearchSettingsName_SearchResultColor));
        internal static string PolimagoSearchSettingsName_SearchThreshold => Localization.GetString(nameof(PolimagoSearchSettingsName_SearchThreshold));
        internal static string PolimagoSearchSettingsName_TrainingCorrelationThreshold => Localization.GetString(nameof(PolimagoSearchSettingsName_TrainingCorrelationThreshold));
        internal static string PolimagoSearchSettingsName_TrainingExpectationRadius => Localization.GetString(nameof(PolimagoSearchSettingsName_TrainingExpectationRadius));
        /// <summary>
        /// The last of the 67 dictionary keys; since the key is the property's name, a new text
        /// needs both a property here and a dictionary entry spelled the same.
        /// </summary>
        internal static string PolimagoSearchSettingsName_XYRadius => Localization.GetString(nameof(PolimagoSearchSettingsName_XYRadius));
    }
}
