using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace TeachBench.DNC.Views
{
    /// <summary>
    /// Interaction logic for FringeResolutionView.xaml; shown in a gallery of the DNC ribbon tab.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class FringeResolutionView : UserControl
    {
        public FringeResolutionView()
        {
            InitializeComponent();
        }
    }
}
