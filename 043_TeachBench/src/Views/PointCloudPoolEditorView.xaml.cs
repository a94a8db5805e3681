/*
 * Shared view for the point cloud pool editor, exported both as itself and under a named
 * UserControl contract.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows;
using TeachBench.ViewModels;
using System.Windows.Controls.Ribbon;
using Microsoft.Practices.ServiceLocation;

namespace TeachBench.Views
{
	/// <summary>
	/// Interaction logic for PointCloudPoolEditorView.xaml
	/// </summary>
	[Export]
	[Export("PointCloudPoolEditorView", typeof(UserControl))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class PointCloudPoolEditorView : UserControl
	{
		public PointCloudPoolEditorView()
		{
			this.InitializeComponent();
            // Outside design mode the DataContext is a PointCloudPoolViewModel resolved from the
            // service locator; in the designer it stays unset.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.DataContext = ServiceLocator.Current.GetInstance<PointCloudPoolViewModel>();
            }
		}	 
	}
}
