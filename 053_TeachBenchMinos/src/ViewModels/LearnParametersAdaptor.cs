using TeachBench.Base.Attributes;

namespace TeachBench.Minos.ViewModels
{
    /// <summary>
    /// Adaptor class for Minos learn parameters. Used to display learn parameters in property grids.
    /// </summary>
    public class LearnParametersAdaptor
    {
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="lp">Learn parameters to wrap.</param>
        public LearnParametersAdaptor(Stemmer.Cvb.Minos.LearnParameters lp)
        {
            // Copies the values once. Later changes to lp do not appear in this adaptor.
            ContrastTrigger = lp.ContrastTrigger;
            IndifferenceRadius = lp.IndifferenceRadius;
            MinFeatureCount = lp.MinFeatureCount;
            NegativesDensity = lp.NegativesDensity;
        }

        /// <summary>
        /// Contrast trigger for a pair of features. Features with mean intensity difference lower than this value are discarded.
        /// </summary>
        [LocalizedDisplayName("MinosSettingsName_LearningMinQuality"), LocalizedDescription("MinosSettingsDescription_LearningMinQuality")]
        public int ContrastTrigger { get; private set; }
        /// <summary>
        /// Indifference radius for position/additional information in matching features.
        /// </summary>
        [LocalizedDisplayName("MinosSettingsName_LearningIndifferenceRadius"), LocalizedDescription("MinosSettingsDescription_LearningIndifferenceRadius")]
        public int IndifferenceRadius { get; private set; }
        /// <summary>
        /// Minimum number of features accepted to create a weak classifier. Is automatically reduced by trainer as training progresses.
        /// </summary>
        [LocalizedDisplayName("MinosSettingsName_LearningMinPairFeatures"), LocalizedDescription("MinosSettingsDescription_LearningMinPairFeatures")]
        public int MinFeatureCount { get; private set; }
        /// <summary>
        /// Factor applied to number of true features for training of false features. Avoids trainer getting biased by underrepresented classes.
        /// </summary>
        [LocalizedDisplayName("MinosSettingsName_LearningNegativesDensity"), LocalizedDescription("MinosSettingsDescription_LearningNegativesDensity")]
        public double NegativesDensity { get; private set; }

        /// <summary>
        /// Returns an empty string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Empty;
        }
    }
}
