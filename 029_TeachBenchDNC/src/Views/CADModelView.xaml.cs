using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace TeachBench.DNC.Views
{
    /// <summary>
    /// Interaction logic for CADModelView.xaml
    /// </summary>
    public partial class CADModelView : UserControl
    {
        public static readonly DependencyProperty ShowSurfaceProperty =
            DependencyProperty.Register("ShowSurface", typeof( bool ), typeof( CADModelView ) );

        public bool ShowSurface
        {
            get { return (bool) GetValue( ShowSurfaceProperty ); }
            set { SetValue( ShowSurfaceProperty, value ); }
        }

        public CADModelView()
        {
            InitializeComponent();
            // Re-fits the camera whenever a new model is bound.
            ViewPort.DataContextChanged += ViewPort_DataContextChanged;
        }

        private void ResetViewButton_Click( object sender, RoutedEventArgs e )
        {
            ResetViewPort();
        }

        private void ResetViewPort()
        {
            // zoom to exend does not work before the control is presented, so we wait until it is idle to do so.
            Application.Current.Dispatcher.BeginInvoke( DispatcherPriority.ApplicationIdle, new System.Action( () => ViewPort.ZoomExtents( 0.0 ) ) );
        }

        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            ResetViewPort();
        }

        private void ViewPort_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ResetViewPort();
        }

        private void This_Unloaded(object sender, RoutedEventArgs e)
        {
            // Drops the scene items on unload so the viewport holds no geometry once the control
            // is removed.
            ViewPort.Items.Clear();
        }
    }
}
