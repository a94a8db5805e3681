/*
 * Main shell view, a single shared instance exported both as itself and as IMainView, which
 * exposes the ribbon. On ribbon load it hides the top row of the ribbon template. Two filters
 * split the recently used files into projects and images, videos and drivers, and a gallery
 * mouse-down handler resets selection so an entry can be clicked repeatedly.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows;
using TeachBench.ViewModels;
using System.Windows.Media;
using System.Windows.Data;
using TeachBench.Models;
using System.Windows.Input;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;

namespace TeachBench.Views
{
	[Export]
	[Export(typeof(TeachBench.Base.IMainView))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class MainView : UserControl, Base.IMainView
	{
		public MainView()
		{
			InitializeComponent();
		}

		// Collapse the first row of the ribbon template
		private void Ribbon_Loaded(object sender, RoutedEventArgs e)
		{
			// The ribbon may have no visual children until its template is applied, so its first
			// child is checked before use.
			if (VisualTreeHelper.GetChildrenCount(ribbon) > 0)
			{
				Grid grid = VisualTreeHelper.GetChild(ribbon, 0) as Grid;
				if (grid != null)
				{
					// A zero height hides the first row of the template's root Grid without
					// removing it.
					grid.RowDefinitions[0].Height = new GridLength(0);
				}
			}
		}

		public Ribbon Ribbon { get { return ribbon; } }

		private void Projects_Filter(object sender, FilterEventArgs e)
		{
			// Keeps only entries whose Type is Project.
			e.Accepted = (e.Item as RecentlyUsedFileInfo).Type == Types.Project;

		}

		private void ImagesVideosDrivers_Filter(object sender, FilterEventArgs e)
		{
			RecentlyUsedFileInfo r = e.Item as RecentlyUsedFileInfo;
			// Everything that is neither Default nor Project goes to the images, videos and
			// drivers list.
			e.Accepted = r.Type != Types.Default && r.Type != TeachBench.Models.Types.Project;

		}

		private void RibbonGalleryItemImage_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Clear the selection so that the recently used file can be clicked again
			RibbonGallery rg = (sender as System.Windows.DependencyObject).FindVisualParent<RibbonGallery>();
			// The reset is queued at Background priority so it runs after the click's own
			// selection has been processed; an immediate reset would be overridden and the same
			// item could not be chosen twice.
			Dispatcher.BeginInvoke(new Action(() =>
			{
				rg.SelectedItem = null;
			}), System.Windows.Threading.DispatcherPriority.Background);
			// The gallery item's IsSelected is cleared in the same deferred way.
			RibbonGalleryItem rgi = (sender as System.Windows.DependencyObject).FindVisualParent<RibbonGalleryItem>();
			Dispatcher.BeginInvoke(new Action(() =>
			{
				rgi.IsSelected = false;
			}), System.Windows.Threading.DispatcherPriority.Background);
		}
	}
}
