/*
 * Creates the main view model, binds it to the window, and loads an analysis file at startup. When
 * the view model reports new analysis data, the handler rebinds the analysis menu and result tab
 * to the result view model, enables the result tab and the save item, and switches to the result
 * tab. The subsampling radio items map to the view model's Subsampling factor.
 */
namespace ClassifierTests
{
    using System.Windows;
    using System.Windows.Controls;
    using ClassifierTests.ViewModels;

    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            MainViewModel viewModel = new MainViewModel();
            // Subscribe before LoadAnalysis runs below. On the UI thread, Dispatcher.Invoke runs
            // the handler at once, so a later subscription would miss the startup data.
            viewModel.NewAnalysisDataAvailable += delegate(object sender, MainViewModel.NewAnalysisDataEventArgs arg)
                                                      {
                                                          this.analysisMenuItem.DataContext = arg.DataViewModel;

                                                          this.resultTabItem.DataContext = arg.DataViewModel;
                                                          this.resultTabItem.IsEnabled = true;
                                                          this.saveAnalysis.IsEnabled = true;
                                                          this.multiViewTab.SelectedItem = this.resultTabItem;
                                                      };

            // ViewModel reads DataContext, so it returns null until this assignment; the Checked
            // handler guards against that.
            this.DataContext = viewModel;

            viewModel.LoadAnalysis("%CVB%Tutorial\\Polimago\\Images\\Cookies\\Analysis.xml");
        }

        private void RadioMenuItem_Checked(object sender, RoutedEventArgs e)
        {
            // Any sender other than the three listed items falls back to factor 1. For example,
            // subsampling3 sets 3.
            int factor = 1;

            if (sender == this.subsampling2)
            {
                factor = 2;
            }
            else if (sender == this.subsampling3)
            {
                factor = 3;
            }
            else if (sender == this.subsampling4)
            {
                factor = 4;
            }

            if (this.ViewModel != null)
            {
                this.ViewModel.Subsampling = factor;
            }
        }

        public MainViewModel ViewModel
        {
            get { return this.DataContext as MainViewModel; }
        }

        private void MultiViewTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
