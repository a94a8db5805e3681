using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace TeachBench.DNC.Views
{
    /// <summary>
    /// Interaction logic for FindParametersView.xaml; shown in a gallery of the DNC ribbon tab.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class FindParametersView : UserControl
    {
        public FindParametersView()
        {
            InitializeComponent();
        }
    }
}
