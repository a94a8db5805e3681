using System.ComponentModel.Composition;
using System.Windows;
using TeachBench.Base.Views;
using TeachBench.ViewModels;

namespace TeachBench.Views
{
    /// <summary>
    /// The about box: the shell's version and the loaded modules with theirs.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class InfoWindow : ChildWindow
    {
        public InfoWindow()
        {
            InitializeComponent();
        }

        [Import]
        private InfoViewModel ViewModel { set => DataContext = value; }

        private void Ok_Click(object sender, RoutedEventArgs e) => Close();
    }
}
