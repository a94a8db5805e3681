/*
 * Code-behind for a WPF user control; its constructor only loads the layout defined in the
 * matching XAML file.
 */
using System.Windows;
using System.Windows.Controls;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb;

namespace PolimagoSearchAndClassify.Process
{
    /// <summary>
    /// Interaction logic for ProcessView.xaml
    /// </summary>
    public partial class ProcessView : UserControl
    {
        public ProcessView()
        {
            InitializeComponent();
        }
    }
}
