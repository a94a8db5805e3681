/*
 * Child dialog for creating a new project, created fresh per use and fed a NewProjectViewModel
 * through a MEF property import that sets the DataContext. When the DataContext becomes that view
 * model, the default view of its Projects list hides "extension" categories, sorts and groups by
 * category and name, and selects the first entry. One folder picker writes the project location
 * back to the view model, and a press-then-release on the list clears its selection.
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
using TeachBench.Models;
using System.Windows.Forms;

namespace TeachBench.Views
{
	/// <summary>
	/// Interaction logic for NewProjectWindow.xaml
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class NewProjectWindow : Base.Views.ChildWindow
	{
		/// <summary>
		/// True between a mouse press and the next release on the projects list.
		/// </summary>
		bool _projects_ItemHit = false;

		public NewProjectWindow()
		{
			InitializeComponent();
			this.DataContextChanged += (sender, e) =>
			{
				// Use explicit Filter and default sorter
				NewProjectViewModel vmc = e.NewValue as NewProjectViewModel;
				if (vmc != null)
				{
					// The same default view serves every direct binding to Projects, so each one
					// gets the filter, sorting and grouping set here.
					ICollectionView defaultView = CollectionViewSource.GetDefaultView(vmc.Projects);
					// Filter extensions
					defaultView.Filter = (p) => (p as ProjectModuleInfo).Category.Trim().ToLower() != "extension";
					// Cleared first so a second DataContext change does not add duplicate
					// descriptions.
					defaultView.SortDescriptions.Clear();
					defaultView.SortDescriptions.Add(new SortDescription("Category", ListSortDirection.Ascending));
					defaultView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

					defaultView.GroupDescriptions.Clear();
					defaultView.GroupDescriptions.Add(new PropertyGroupDescription("Category"));
					// Position 0 is the first item after filtering and sorting, i.e. the first
					// name in the first category.
					defaultView.MoveCurrentToPosition(0);

				}

			};
		}

		/// <summary>
		/// Assigned by MEF after the constructor, so the DataContext handler above sees the new
		/// view model.
		/// </summary>
		[Import]
		NewProjectViewModel ViewModel { get { return this.DataContext as NewProjectViewModel; } set { this.DataContext = value; } }

		private void BrowseButton_Click(object sender, RoutedEventArgs e)
		{
		
			FolderBrowserDialog dialog = new FolderBrowserDialog
			{
				Description = System.Windows.Application.Current.FindResource("NewProjectWindow_BrowseDialog_Description").ToString(), RootFolder = Environment.SpecialFolder.Desktop,
				SelectedPath = ViewModel.ProjectLocationFolder
			};
			// The dialog opens at the current ProjectLocationFolder with this window as owner;
			// only OK changes the location.
			if (dialog.ShowDialog(this.GetWin32Window()) == System.Windows.Forms.DialogResult.OK)
			{
				ViewModel.ProjectLocationFolder = dialog.SelectedPath;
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
			// Clears SelectedItem only when the release follows a press on the list, then resets
			// the flag for the next click.
			if (_projects_ItemHit)
			{
				_projects_ItemHit = false;
				this.projects.SelectedItem = null;
			}
		}
	}
}
