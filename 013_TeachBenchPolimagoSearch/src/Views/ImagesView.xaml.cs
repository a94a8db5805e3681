/*
 * Keeps the image list in this view and the view model's selected image in step in both
 * directions, and scrolls the list when the view model reports a selected instance or an added
 * image. The TrainingSetViewModel arrives by MEF import and serves as DataContext. Its setter
 * moves the PropertyChanged and AddToTrainingSetExecuted subscriptions to each new instance. A
 * selection change in TrainigSetImages writes SelectedImage, and a SelectedImage notification from
 * the view model writes the list's SelectedItem back.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using static Stemmer.Cvb.Minos.TrainingSet;
using TeachBench.PolimagoSearch.ViewModels;

namespace TeachBench.PolimagoSearch.Views
{
    /// <summary>
    /// Interaction logic for ImagesView.xaml
    /// </summary>
    [Export]
    public partial class ImagesView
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
                // Handlers are detached from the previous view model before DataContext is
                // replaced, so an instance that is swapped out no longer drives this list.
                if (DataContext != null)
                {
                    ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                    ViewModel.AddToTrainingSetExecuted -= AddToTrainingSet_Executed;
                }
                DataContext = value;
                if (DataContext != null)
                {
                    ViewModel.PropertyChanged += ViewModel_PropertyChanged;
                    ViewModel.AddToTrainingSetExecuted += AddToTrainingSet_Executed;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the ImagesView class.
        /// </summary>
        public ImagesView()
        {
            InitializeComponent();

            // The callback runs on every change of the list's SelectedItem dependency property,
            // whether the user or the view model caused it.
            DependencyPropertyDescriptor
                .FromProperty(TeachBench.Base.Controls.ImageListBox.SelectedItemProperty, typeof(TeachBench.Base.Controls.ImageListBox))
                .AddValueChanged(TrainigSetImages, (s, e) =>
                {
                    if (ViewModel == null) return;

                    // An empty selection, or any item that is not a TrainingSetImageViewModel,
                    // clears SelectedImage. Otherwise the wrapped TrainingSetImage is passed on.
                    if (TrainigSetImages.SelectedItem == null ||
                        !(TrainigSetImages.SelectedItem is TrainingSetImageViewModel))
                    {
                        ViewModel.SelectedImage = null;
                    }
                    else
                    {
                        ViewModel.SelectedImage =
                            (TrainigSetImages.SelectedItem as TrainingSetImageViewModel).
                                TrainingSetImage;
                    }
                });
        }

        #endregion

        #region EventHandlers

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            if (e.PropertyName == "SelectedInstance" && ViewModel != null)
            {
                if (ViewModel.SelectedInstance != null)
                {
                    TrainigSetImages.ScrollIntoView(ViewModel.SelectedInstance.SourceImage);
                }
            }
            if (e.PropertyName == "SelectedImage" && ViewModel != null)
            {
                if (ViewModel.SelectedImage == null)
                {
                    TrainigSetImages.SelectedItem = null;
                }
                else
                {
                    // The list holds wrapper items, so the code looks up the wrapper whose
                    // TrainingSetImage equals SelectedImage. First throws when no wrapper matches,
                    // so SelectedImage must be one of the images in TrainingSetImages.
                    TrainigSetImages.SelectedItem =
                        ViewModel.TrainingSetImages.First(
                            x => x.TrainingSetImage == ViewModel.SelectedImage);
                }
            }
        }

        private void AddToTrainingSet_Executed(object sender, AddToTrainingSetExecutedEventArgs e)
        {
            TrainigSetImages.ScrollIntoView(e.Image);
        }

        #endregion
    }
}
