using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TeachBench.DNC.Views
{
    /// <summary>
    /// Interaction logic for HelixPointCloudView.xaml
    /// </summary>
    public partial class HelixPointCloudView : UserControl
    {
		public HelixPointCloudView()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Public so owners can re-fit the camera after replacing the points; the zoom is deferred
        /// to idle priority because it fails before layout.
        /// </summary>
        public void ResetViewPort()
        {
            // zoom to exend does not work before the control is presented, so we wait until it is idle to do so.
            Application.Current.Dispatcher.BeginInvoke( DispatcherPriority.ApplicationIdle, new System.Action( () => viewPort.ZoomExtents( 0.0 ) ) );
        }

        private void This_Loaded(object sender, RoutedEventArgs e)
        {
            ResetViewPort();
        }

        private void viewPort_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ResetViewPort();
        }
    }
}
