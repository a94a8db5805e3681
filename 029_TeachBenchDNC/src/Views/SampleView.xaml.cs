/*
 * Code-behind for a control whose data context is the DNCProjectViewModel that MEF supplies
 * through the imported ViewModel property.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using TeachBench.Base.Views;
using TeachBench.DNC.ViewModels;

namespace TeachBench.DNC.Views
{
    /// <summary>
    /// Interaktionslogik für SampleView.xaml
    /// </summary>
    [Export]
    public partial class SampleView : UserControl
    {
        public SampleView()
        {
            InitializeComponent();
        }

        [Import]
        public DNCProjectViewModel ViewModel
        {
            // Uses as, so the getter yields null when the data context holds another type.
            get { return DataContext as DNCProjectViewModel; }
            set
            {
                DataContext = value;
            }
        }
    }
}
