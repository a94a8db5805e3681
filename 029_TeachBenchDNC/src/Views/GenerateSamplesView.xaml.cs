/*
 * Code-behind for a child window that MEF exports non-shared, so each import gets a new instance;
 * it only loads its XAML.
 */
using System.ComponentModel.Composition;
using TeachBench.Base.Views;

namespace TeachBench.DNC.Views
{
    /// <summary>
    /// Interaction logic for GenerateSamplesView.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy( CreationPolicy.NonShared )]
    public partial class GenerateSamplesView : ChildWindow
    {
        public GenerateSamplesView()
        {
            InitializeComponent();
        }
    }
}
