/*
 * Creates the window with a new MainViewModel as its data context and forwards the display-mode
 * combo box selection to it by index.
 */
using Polarization.Properties;
using Stemmer.Cvb;
using Stemmer.Cvb.Utilities;
using System.Windows;
using System.Windows.Controls;

namespace Polarization
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = new MainViewModel();
        }

        public MainViewModel ViewModel => this.DataContext as MainViewModel;

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // ViewModel can be null if the selection event fires during InitializeComponent,
            // before the data context is assigned.
            if (this.ViewModel != null)
            {
                this.ViewModel.SelectedDisplayImageType = (MainViewModel.DisplayImageType)(sender as ComboBox).SelectedIndex;
            }
        }
    }
}
