/*
 * Shows the Polimago learn settings and binds them to the shared settings container, which is
 * imported as its DataContext. The constructor bounds the feature resolution and lambda controls
 * to the predictor factory's ranges. InitSilDependentSettings then fills the usage choice for the
 * given sample image list, and Usage_SelectionChanged writes a classification choice back into the
 * settings.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Stemmer.Cvb.Polimago.Training;
using Stemmer.Cvb.SampleDatabase;
using TeachBench.Base;

namespace TeachBench.PolimagoCR.Views
{
    /// <summary>
    /// The learn settings view.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class LearnSettingsView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LearnSettingsView"/> class.
        /// </summary>
        public LearnSettingsView()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent because the named controls exist only once the markup
            // is loaded, and the limits keep the controls within the ranges PredictorFactoryBase
            // allows.
            this.FeatureResolution.Minimum = PredictorFactoryBase.FeatureResolutionRange.Min;
            this.FeatureResolution.Maximum = PredictorFactoryBase.FeatureResolutionRange.Max;
            this.Lambda.Minimum = PredictorFactoryBase.LambdaRange.Min;
            this.Lambda.Maximum = PredictorFactoryBase.LambdaRange.Max;
        }

        /// <summary>
        /// Inits the sil specific parts of the settings list.
        /// </summary>
        /// <param name="sil">The sil.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Method is as long as it has to be")]
        public void InitSilDependentSettings(SampleImageList sil)
        {
            // Items are appended to whatever the combo already holds, so a second call adds a
            // second set. A list of neither type leaves the combo untouched.
            if (sil is SampleRegressionImageList)
            {
                this.Usage.Items.Add(Base.Localization.GetString("PolimagoCR_RibbonRegression"));
                this.Usage.SelectedIndex = 0;
                this.Usage.IsEnabled = false;
            }
            else if (sil is SampleClassificationImageList)
            {
                // Item order matters: the combo index and the integer value of
                // SettableClassifierUsage are converted into each other, so item i stands for enum
                // value i.
                this.Usage.Items.Add(Base.Localization.GetString("PolimagoCR_RibbonClassifyOneVersusAll"));
                this.Usage.Items.Add(Base.Localization.GetString("PolimagoCR_RibbonClassifyOneVersusOne"));
                // Shows the saved usage; the selection handler writes it back unchanged.
                this.Usage.SelectedIndex = (int)this.Settings.ClassifierUsage;
                this.Usage.IsEnabled = true;
            }
        }

        /// <summary>
        /// Gets or sets the settings which will be displayed here.
        /// </summary>
        [Import("Teach.PolimagoCR", typeof(ISettingsContainer))]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "The setter is only used by the MEF framework.")]
        public SettingsContainer Settings
        {
            get { return this.DataContext as SettingsContainer; }
            set { this.DataContext = value; }
        }

        private void Usage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A regression list has one fixed entry, so this count check keeps its selection from
            // being written into ClassifierUsage.
            if (this.Usage.Items.Count > 1)
                this.Settings.ClassifierUsage = (SettableClassifierUsage)this.Usage.SelectedIndex;
        }
    }
}
