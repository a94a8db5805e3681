using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TeachBench.Base.Views {
	/// <summary>
	/// Interaction logic for HelixPointCloudView.xaml
	/// </summary>
	public partial class HelixPointCloudView : UserControl {
		/// <summary>
		/// Creates a new <see cref="HelixPointCloudView"/>.
		/// </summary>
		public HelixPointCloudView() {
			// The handler is hooked to the viewport's DataContext rather than the control's, so
			// the view resets when new data reaches the viewport.
			InitializeComponent();
			viewPort.DataContextChanged += HelixPointCloudView_DataContextChanged;
		}

		private void UserControl_Loaded( object sender, RoutedEventArgs e ) {
			// The items cleared on Unloaded come back from the bound source when the view shows again.
			if( viewPort.Items.Count == 0 && viewPort.ItemsSource != null )
				foreach( var item in viewPort.ItemsSource.OfType<HelixToolkit.Wpf.SharpDX.Element3D>() )
					viewPort.Items.Add( item );
			ResetViewPort();
		}

		/// <summary>
		/// Resets the view port of this control.
		/// </summary>
		public void ResetViewPort() {
			// The reset is queued at ApplicationIdle so that zooming runs after layout and after
			// the new items are rendered; a zero duration means no animation.
			Application.Current.Dispatcher.BeginInvoke( DispatcherPriority.ApplicationIdle, new System.Action( () => {
				viewPort.ZoomExtents( 0d );
			} ) );
		}

		private void HelixPointCloudView_DataContextChanged( object sender, DependencyPropertyChangedEventArgs e ) {
			ResetViewPort();
		}

		private void Button_Click( object sender, RoutedEventArgs e ) {
			ResetViewPort();
		}

		private void UserControl_Unloaded( object sender, RoutedEventArgs e ) {
			// Clearing the items on unload releases the scene contents held by the viewport.
			viewPort.Items.Clear();
		}
	}
}
