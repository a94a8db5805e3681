using System.Windows.Controls;

namespace PolimagoSearchAndClassify.SearchConfig
{
    /// <summary>
    /// Interaction logic for SearchConfigView.xaml
    /// </summary>
    public partial class SearchConfigView : UserControl
    {
        /// <summary>
        /// Bindings resolve against the DataContext given by the parent; this control sets none
        /// itself.
        /// </summary>
        public SearchConfigView()
        {
            InitializeComponent();
        }
    }
}
