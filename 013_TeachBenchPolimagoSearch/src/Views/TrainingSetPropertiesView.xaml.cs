using System.ComponentModel.Composition;
using TeachBench.Base.Views;

namespace TeachBench.PolimagoSearch.Views
{
    /// <summary>
    /// Interaction logic for TrainingSetPropertiesView.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TrainingSetPropertiesView : ChildWindow
    {
        #region Methods

        /// <summary>
        /// Initializes a new instance of the TrainingSetPropertiesView class.
        /// </summary>
        public TrainingSetPropertiesView()
        {
            // The properties grid gets its data from outside; this window only builds its XAML
            // content.
            InitializeComponent();
        }

        #endregion
    }
}
