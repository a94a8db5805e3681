/*
 * Lists the training set's models and keeps both the model list and the instance list scrolled to
 * the current selection. It listens to the view model's ModelUpdated event, which the detail view
 * raises after editing a model, and then redraws all list items.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using static Stemmer.Cvb.Minos.TrainingSet;
using TeachBench.PolimagoSearch.ViewModels;

namespace TeachBench.PolimagoSearch.Views
{
    /// <summary>
    /// Interaction logic for ModelsView.xaml
    /// </summary>
    [Export]
    public partial class ModelsView
    {
        #region ViewModel

        [Import]
        private TrainingSetViewModel ViewModel
        {
            get
            {
                return DataContext as TrainingSetViewModel;
            }
            set
            {
                // The handler is moved from the previous view model to the new one, so only the
                // current instance triggers refreshes.
                if (ViewModel != null)
                {
                    ViewModel.ModelUpdated -= ModelUpdated;
                }
                DataContext = value;
                ViewModel.ModelUpdated += ModelUpdated;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the ModelsView class.
        /// </summary>
        public ModelsView()
        {
            InitializeComponent();
        }

        #endregion

        #region EventHandlers

        private void ModelUpdated(object sender, ModelUpdatedEventArgs e)
        {
            // Refresh rebuilds the displayed items from the collection, so changed model values
            // such as a new name or origin appear in the list.
            ModelList.Items.Refresh();
        }

        private void ModelList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ModelList.SelectedItem != null)
            {
                ModelList.ScrollIntoView(ModelList.SelectedItem);
            }
            // The instance list is scrolled to the selected instance only when that instance
            // belongs to the selected model. Otherwise it goes back to its first entry, and an
            // empty list is left alone.
            if (ViewModel.SelectedInstance != null && ViewModel.SelectedModel != null &&
                ViewModel.SelectedModel == ViewModel.SelectedInstance.Model)
            {
                InstanceList.ScrollIntoView(ViewModel.SelectedInstance);
            }
            else if (InstanceList.Items.Count > 0)
            {
                InstanceList.ScrollIntoView(InstanceList.Items[0]);
            }
        }

        #endregion
    }
}
