using System.Windows.Controls;

namespace PolimagoSearchAndClassify.Process
{
    /// <summary>
    /// Interaction logic for TestingView.xaml
    /// </summary>
    public partial class TestingView : UserControl
    {
        /// <summary>
        /// Bindings resolve against the inherited DataContext; no data context is set here.
        /// </summary>
        public TestingView()
        {
            InitializeComponent();
        }
    }
}
