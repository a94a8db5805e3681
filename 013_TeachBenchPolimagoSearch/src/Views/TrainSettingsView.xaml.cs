/*
 * A MEF-exported user control, created fresh for each request, that takes the imported settings
 * container as its data context.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using TeachBench.Base;

namespace TeachBench.PolimagoSearch.Views {
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TrainSettingsView : UserControl {
        #region Constructor        
        public TrainSettingsView() {
            InitializeComponent();
        }
        #endregion

        #region Properties
        [Import("Teach.PolimagoSearch", typeof(ISettingsContainer))]
        public SettingsContainer Settings {
            // The Settings property is the DataContext cast with "as", so it returns null if
            // anything else was assigned.
            get { return DataContext as SettingsContainer; }
            set { DataContext = value; }
        }
        #endregion
    }
}
