using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace TeachBench.Minos.Views
{
    /// <summary>
    /// Edits the expectation radius and the correlation threshold of the training set (the training
    /// set view model is the data context).
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TrainingParametersView : UserControl
    {
        public TrainingParametersView()
        {
            InitializeComponent();
        }
    }
}
