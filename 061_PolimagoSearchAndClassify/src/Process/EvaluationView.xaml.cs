using System.Windows.Controls;

namespace PolimagoSearchAndClassify.Process
{
    /// <summary>
    /// Interaction logic for EvaluationView.xaml
    /// </summary>
    public partial class EvaluationView : UserControl
    {
        /// <summary>
        /// Bindings resolve against the inherited DataContext; no data context is set here.
        /// </summary>
        public EvaluationView()
        {
            InitializeComponent();
        }
    }
}
