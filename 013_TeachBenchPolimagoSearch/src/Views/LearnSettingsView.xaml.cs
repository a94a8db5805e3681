/*
 * Code-behind for the learning settings panel. It binds to the settings container imported under
 * the "Teach.PolimagoSearch" contract and limits the feature resolution and lambda controls to the
 * ranges the predictor factory defines. It also maps the invariance combo box to the
 * InvarianceType setting with an offset of one in each direction, so the three items must stay in
 * the order they are added.
 */
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Polimago.Training;
using System.ComponentModel.Composition;
using System.Windows;
using TeachBench.Base;

namespace TeachBench.PolimagoSearch.Views
{
    /// <summary>
    /// Interaction logic for LearnSettingsView.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class LearnSettingsView
    {
        #region Settings

        /// <summary>
        /// Gets or sets the settings container.
        /// </summary>
        [Import("Teach.PolimagoSearch", typeof(ISettingsContainer))]
        public SettingsContainer Settings
        {
            get
            {
                return DataContext as SettingsContainer;
            }
            set
            {
                DataContext = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the LearnSettingsView class.
        /// </summary>
        public LearnSettingsView()
        {
            InitializeComponent();
            FeatureResolution1And2.Minimum = PredictorFactoryBase.FeatureResolutionRange.Min;
            FeatureResolution1And2.Maximum = PredictorFactoryBase.FeatureResolutionRange.Max;
            FeatureResolutionRest.Minimum = PredictorFactoryBase.FeatureResolutionRange.Min;
            FeatureResolutionRest.Maximum = PredictorFactoryBase.FeatureResolutionRange.Max;

            Lambda.Minimum = PredictorFactoryBase.LambdaRange.Min;
            Lambda.Maximum = PredictorFactoryBase.LambdaRange.Max;

            // Items are added in the order Scale, Rotation, Rotation|Scale. Index i stands for
            // enum value i + 1, which matches the items only if these three carry the numeric
            // values 1, 2 and 3.
            Invariances.Items.Add(InvarianceType.Scale.ToString());
            Invariances.Items.Add(InvarianceType.Rotation.ToString());
            Invariances.Items.Add((InvarianceType.Rotation | InvarianceType.Scale).ToString());
        }

        #endregion

        #region EventHandlers

        private void Invariances_SelectionChanged(object sender,
            System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Example: selecting the third item (index 2) stores (InvarianceType)3. A cleared
            // selection has index -1 and stores 0.
            Settings.Invariances = (InvarianceType)(Invariances.SelectedIndex + 1);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores the selection from the stored setting once the control is loaded, e.g.
            // value 2 selects index 1. Changing the index raises SelectionChanged, which writes
            // the same value back.
            Invariances.SelectedIndex = (int)Settings.Invariances - 1;
        }

        #endregion
    }
}
