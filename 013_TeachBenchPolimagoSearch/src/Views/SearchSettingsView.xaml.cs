using Stemmer.Cvb;
using System.ComponentModel.Composition;
using System.Windows;
using TeachBench.Base;
using TeachBench.PolimagoSearch.ViewModels;

namespace TeachBench.PolimagoSearch.Views
{
    /// <summary>
    /// Interaction logic for SearchSettingsView.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SearchSettingsView
    {
        #region Settings

        /// <summary>
        /// Gets or sets the settings container.
        /// </summary>
        [Import("Teach.PolimagoSearch", typeof(ISettingsContainer))]
        public SettingsContainer Settings
        {
            // The settings are exposed through DataContext so the XAML bindings use the imported
            // container directly.
            get
            {
                return DataContext as SettingsContainer;
            }
            // Because the part is NonShared, each view gets its own instance, while the import
            // names the shared settings contract.
            set
            {
                DataContext = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the SearchSettingsView class.
        /// </summary>
        public SearchSettingsView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
