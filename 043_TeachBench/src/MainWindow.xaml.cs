using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using TeachBench.ViewModels;
using TeachBench.Views;

namespace TeachBench
{
    /// <summary>
    /// The shell window: hosts the main view; closing asks the main view model (a dirty project
    /// may be saved or the close cancelled).
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class MainWindow : Window
    {
        private readonly MainViewModel _viewModel;

        [ImportingConstructor]
        public MainWindow(MainView view, MainViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            Content = view;
            view.DataContext = viewModel;
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            (Application.Current as App)?.ListenToClipboard(this);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_viewModel.ClosingCommand.CanExecute(null))
                _viewModel.ClosingCommand.Execute(null);
            else
                e.Cancel = true;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            _viewModel.ClosedCommand.Execute(null);
        }
    }
}
