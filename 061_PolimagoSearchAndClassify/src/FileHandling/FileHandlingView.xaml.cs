using System.Windows.Controls;

namespace PolimagoSearchAndClassify.FileHandling
{
    /// <summary>
    /// Interaction logic for FileHandlingView.xaml
    /// </summary>
    public partial class FileHandlingView : UserControl
    {
        /// <summary>
        /// Bindings resolve against the DataContext given by the parent; this control sets none
        /// itself.
        /// </summary>
        public FileHandlingView()
        {
            InitializeComponent();
        }
    }
}
