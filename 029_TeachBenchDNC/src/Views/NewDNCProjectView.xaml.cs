using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TeachBench.Base.Views;
using TeachBench.DNC.ViewModels;

namespace TeachBench.DNC.Views
{
    /// <summary>
    /// Interaktionslogik für NewDNCProjectView.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NewDNCProjectView : ChildWindow
    {
        public NewDNCProjectView()
        {
            InitializeComponent();
            // we want to be a popup
            Owner = Application.Current.Windows.OfType<Window>().Where(win => win != null && win != Application.Current.MainWindow && win != this).LastOrDefault();
            // With no other window open, fall back to the main window.
            if (Owner == null)
            {
                Owner = Application.Current.MainWindow;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Confirms the model, resolution and fringe; Project.New reads them from the view model.
            DialogResult = true;
        }

        [Import]
        public NewDNCProjectViewModel ViewModel
        {
            // A direct cast, so reading this throws when the DataContext holds some other type;
            // null still passes.
            get { return (NewDNCProjectViewModel)DataContext; }
            set
            {
                DataContext = value;
            }
        }
    }
}
