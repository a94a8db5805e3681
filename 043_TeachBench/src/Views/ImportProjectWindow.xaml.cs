/*
 * Child dialog for importing a project, created fresh for each use and given its
 * ImportProjectViewModel through a MEF property import that sets the DataContext. Setting the
 * DataContext triggers the handler that filters, sorts, groups and preselects the view model's
 * Projects list. Two folder pickers write the project location and the import location back to the
 * view model; the import folder is also stored on MainViewModel.Current. A mouse-down/mouse-up
 * pair on the projects list clears its selection.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using TeachBench.Base.Windows;
using TeachBench.ViewModels;
using System.Windows.Forms;
using TeachBench.Models;

namespace TeachBench.Views
{
	/// <summary>
	/// Interaction logic for ImportProjectWindow.xaml
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class ImportProjectWindow : Base.Views.ChildWindow
	{
		/// <summary>
		/// Set by a mouse press on the projects list and consumed by the next release, so only a
		/// full click there clears the selection.
		/// </summary>
		bool _projects_ItemHit = false;

		public ImportProjectWindow()
		{
			InitializeComponent();
			this.DataContextChanged += (sender, e) =>
			{
				// Use explicit Filter and default sorter
				ImportProjectViewModel vmc = e.NewValue as ImportProjectViewModel;
				if (vmc != null)
				{
					// This default view is shared by every binding made directly to Projects, so
					// the filter hides "extension" entries, matched after trimming and lowering
					// (e.g. " Extension "), from all of them.
					ICollectionView defaultView = CollectionViewSource.GetDefaultView(vmc.Projects);
					// Filter extensions
					defaultView.Filter = (p) => (p as ProjectModuleInfo).Category.Trim().ToLower() != "extension";
					// Clearing first keeps a repeated DataContext change from stacking duplicate
					// sort or group descriptions.
					defaultView.SortDescriptions.Clear();
					defaultView.SortDescriptions.Add(new SortDescription("Category", ListSortDirection.Ascending));
					defaultView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

					defaultView.GroupDescriptions.Clear();
					defaultView.GroupDescriptions.Add(new PropertyGroupDescription("Category"));
					// Makes the first item of the first sorted category current once the filter
					// has been applied.
					defaultView.MoveCurrentToPosition(0);

				}

			};
		}

		/// <summary>
		/// MEF sets this after construction, so the DataContextChanged handler is already attached
		/// when the view model arrives.
		/// </summary>
		[Import]
		ImportProjectViewModel ViewModel { get { return this.DataContext as ImportProjectViewModel; } set { this.DataContext = value; } }

		private void RootFolderBrowseButton_Click(object sender, RoutedEventArgs e)
		{

			// The picker opens at the current project location; the caption comes from an
			// application resource.
			FolderBrowserDialog dialog = new FolderBrowserDialog
			{
				Description = System.Windows.Application.Current.FindResource("ImportProjectWindow_RootFolderBrowseDialog_Description").ToString(), RootFolder = Environment.SpecialFolder.Desktop,
				SelectedPath = ViewModel.ProjectLocationFolder
			};
			if (dialog.ShowDialog(this.GetWin32Window()) == System.Windows.Forms.DialogResult.OK)
			{
				// Only OK writes back; a cancelled dialog leaves the location unchanged.
				ViewModel.ProjectLocationFolder = dialog.SelectedPath;
			}
		}

		private void ImportFolderBrowseButton_Click(object sender, RoutedEventArgs e)
		{

			FolderBrowserDialog dialog = new FolderBrowserDialog
			{
				Description = System.Windows.Application.Current.FindResource("ImportProjectWindow_ImportFolderBrowseDialog_Description").ToString(),
				RootFolder = Environment.SpecialFolder.Desktop,
				SelectedPath = MainViewModel.Current.CurrentImportExportDirectory
			};

			if (dialog.ShowDialog(this.GetWin32Window()) == System.Windows.Forms.DialogResult.OK)
			{
				// Storing the folder on MainViewModel.Current makes the next import or export
				// browse start there, as this dialog's SelectedPath shows.
				MainViewModel.Current.CurrentImportExportDirectory = dialog.SelectedPath;
				ViewModel.ImportLocationFolder = dialog.SelectedPath;
			}
		}

		// fix ListBoxItem mouse selection behaviour
		private void projects_MouseDown(object sender, MouseButtonEventArgs e)
		{
			_projects_ItemHit = true;
		}

		// fix ListBoxItem mouse selection behaviour
		private void projects_MouseUp(object sender, MouseButtonEventArgs e)
		{
			// A release preceded by a press on the list clears SelectedItem and resets the flag; a
			// release whose press began elsewhere does nothing.
			if (_projects_ItemHit)
			{
				_projects_ItemHit = false;
				this.projects.SelectedItem = null;
			}
		}
	}
}
