/*
 * Loads the pools view and gives it a new PoolsViewModel of its own as data context.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using TeachBench.ViewModels;

namespace TeachBench.Views
{
    public partial class PoolsView : UserControl
    {
        public PoolsView()
        {
            InitializeComponent();
            DataContext = new PoolsViewModel();
        }
    }
}
