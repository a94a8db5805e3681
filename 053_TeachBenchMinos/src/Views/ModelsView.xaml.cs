/*
 * Lists the training set's models and the instances of the selected model. A ModelUpdated event
 * from the view model refreshes the model list so edits show up. On each selection change, the
 * model list and instance list are scrolled to keep the relevant entries visible.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using static Stemmer.Cvb.Minos.TrainingSet;
using TeachBench.Minos.ViewModels;

namespace TeachBench.Minos.Views
{
	/// <summary>
	/// Interaction logic for ModelsView.xaml
	/// </summary>
	[Export]
	public partial class ModelsView : UserControl
	{
		public ModelsView()
		{
			InitializeComponent();
		}

		[Import]
		private TrainingSetViewModel ViewModel
		{
			get => DataContext as TrainingSetViewModel;
			set
			{
				if (ViewModel != null)
				{
					ViewModel.ModelUpdated -= ModelUpdated;
				}
				DataContext = value;
				// Unlike the removal above, this subscription has no null check, so the imported
				// view model must not be null.
				ViewModel.ModelUpdated += ModelUpdated;
			}
		}

		private void ModelUpdated(object sender, ModelUpdatedEventArgs e)
		{
			ModelList.Items.Refresh();
		}

		private void ModelList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (ModelList.SelectedItem != null)
				ModelList.ScrollIntoView(ModelList.SelectedItem);

			// If the selected instance belongs to the selected model, it is scrolled into view;
			// otherwise the instance list goes to its first entry.
			if (ViewModel.SelectedInstance != null &&
				ViewModel.SelectedModel != null &&
				ViewModel.SelectedModel == ViewModel.SelectedInstance.Model)
			{
				InstanceList.ScrollIntoView(ViewModel.SelectedInstance);
			}
			else if (InstanceList.Items.Count > 0)
				InstanceList.ScrollIntoView(InstanceList.Items[0]);
		}
	}
}
