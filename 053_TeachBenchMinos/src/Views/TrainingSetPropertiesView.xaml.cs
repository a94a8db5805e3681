using System.ComponentModel.Composition;
using TeachBench.Base.Views;

namespace TeachBench.Minos.Views
{
    /// <summary>
    /// Shows the properties of the training set (its view model is the data context).
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TrainingSetPropertiesView : ChildWindow
    {
        public TrainingSetPropertiesView()
        {
            InitializeComponent();
        }
    }
}
