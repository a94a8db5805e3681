/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace PolimagoSearchAndClassify.Process
{
    /// <summary>
    /// Interaction logic for BatchProcessingView.xaml
    /// </summary>
    public partial class BatchProcessingView : UserControl
    {
        public BatchProcessingView()
        {
            InitializeComponent();
        }
    }
}
