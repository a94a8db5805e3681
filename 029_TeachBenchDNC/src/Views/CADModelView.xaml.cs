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
            // Besides the model (the viewport's ItemsSource), the ground plate and the simulated
            // camera where the view model shows them.
            var model = e.NewValue as TeachBench.DNC.ViewModels.HelixCADModelViewModel;
            if (model != null)
            {
                // The model turns by RotateX, RotateY and RotateZ about its centre (the sample
                // generation preview sets them).
                var rotation = new Transform3DGroup();
                foreach (var axis in new[] { new System.Tuple<Vector3D, string>(new Vector3D(1, 0, 0), "RotateX"), new System.Tuple<Vector3D, string>(new Vector3D(0, 1, 0), "RotateY"), new System.Tuple<Vector3D, string>(new Vector3D(0, 0, 1), "RotateZ") })
                {
                    var angle = new AxisAngleRotation3D(axis.Item1, 0);
                    System.Windows.Data.BindingOperations.SetBinding(angle, AxisAngleRotation3D.AngleProperty, new System.Windows.Data.Binding(axis.Item2) { Source = model });
                    rotation.Children.Add(new RotateTransform3D(angle, model.RotateCenterX, model.RotateCenterY, model.RotateCenterZ));
                }
                if (model.MeshModels.Count > 0)
                    model.MeshModels[0].Transform = rotation;
                if (model.ShowSurface)
                    ViewPort.Items.Add(new HelixToolkit.Wpf.SharpDX.MeshGeometryModel3D { Geometry = model.Surface, Material = model.SurfaceMaterial });
                if (model.ShowSimulatedCamera)
                    foreach (var item in model.CameraModels)
                        ViewPort.Items.Add(item);
            }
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
