using System.ComponentModel.Composition;
using System.Windows.Controls;
using TeachBench.Base;

namespace TeachBench.Minos.Views
{
    /// <summary>
    /// Edits the search parameters of the Minos settings.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SearchParametersView : UserControl
    {
        public SearchParametersView()
        {
            InitializeComponent();
        }

        /// <summary>The settings live in DataContext, so the bindings of the view use them.</summary>
        [Import("Teach.Minos", typeof(ISettingsContainer))]
        public SettingsContainer Settings
        {
            get { return DataContext as SettingsContainer; }
            set { DataContext = value; }
        }
    }
}
