using System.Windows;

namespace DNCFind
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // This must run before App reads viewPort, because the named XAML elements are created
            // here.
            InitializeComponent();
        }
    }
}
