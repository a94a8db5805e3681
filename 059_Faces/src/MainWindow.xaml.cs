using System.Windows;

namespace Faces
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // The view model loads the predictors and the first image, and processes it at once.
            DataContext = new FacesViewModel();
        }
    }
}
