/*
 * Creates the main window at startup, gives it a new DNCViewModel as data context and sends that
 * view model's ZoomExtents event to the window's viewport. It also holds a dispatcher exception
 * handler that shows the message in a box.
 */
using System;
using System.Windows;

namespace DNCFind
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Kept so the ZoomExtents handler can reach the window's viewport later.
        /// </summary>
        private MainWindow window;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            window = new MainWindow();

            var vm = new DNCViewModel();
            vm.ZoomExtents += ViewModelOnZoomExtents;
            window.DataContext = vm;

            window.Show();
        }

        private void HandleUnknownException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show("An unexpected exception occurred: " + e.Exception.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Warning);
            // Marking the exception handled keeps the application running after the message box
            // closes.
            e.Handled = true;
        }

        private void ViewModelOnZoomExtents(object sender, EventArgs args)
        {
            window.viewPort.ZoomExtents(200);
        }
    }
}
