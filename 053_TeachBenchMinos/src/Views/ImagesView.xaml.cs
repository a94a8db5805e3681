/*
 * Keeps the image list's selection and the training-set view model's SelectedImage in step, in
 * both directions. User picks in the list are unwrapped to their TrainingSetImage and pushed to
 * the view model. View-model changes to SelectedImage or SelectedInstance are mapped back onto the
 * list's selection or scroll position. Images added to the training set are scrolled into view.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using static Stemmer.Cvb.Minos.TrainingSet;
using TeachBench.Minos.ViewModels;

namespace TeachBench.Minos.Views
{
	/// <summary>
	/// Interaction logic for ImagesView.xaml
	/// </summary>
	[Export]
	public partial class ImagesView : UserControl
	{
		public ImagesView()
		{
			InitializeComponent();

			// SelectedItem is watched through its property descriptor rather than an event. Any
			// item that is not a TrainingSetImageViewModel, or no item, clears the view model's
			// SelectedImage.
			DependencyPropertyDescriptor.FromProperty(Base.Controls.ImageListBox.SelectedItemProperty, typeof(Base.Controls.ImageListBox)).AddValueChanged(
			TrainigSetImages, (s, e) =>
			{
				if (ViewModel != null)
				if (TrainigSetImages.SelectedItem == null || !(TrainigSetImages.SelectedItem is TrainingSetImageViewModel))
					ViewModel.SelectedImage = null;
				else
					ViewModel.SelectedImage = (TrainigSetImages.SelectedItem as TrainingSetImageViewModel).TrainingSetImage;
				
			});
		}

		[Import]
		private TrainingSetViewModel ViewModel
		{
			get => DataContext as TrainingSetViewModel;
			// Handlers are detached from the old view model before DataContext is replaced, so an
			// old view model no longer drives this list.
			set
			{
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

		private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "SelectedInstance" &&
				ViewModel != null &&
				ViewModel.SelectedInstance != null)
			{
				TrainigSetImages.ScrollIntoView(ViewModel.SelectedInstance.SourceImage);
			}

			if (e.PropertyName == "SelectedImage" &&
				ViewModel != null)
			{
				if (ViewModel.SelectedImage == null)
					TrainigSetImages.SelectedItem = null;
				else
					TrainigSetImages.SelectedItem = ViewModel.TrainingSetImages.First(x => x.TrainingSetImage == ViewModel.SelectedImage);
			}
		}

		private void AddToTrainingSet_Executed(object sender, AddToTrainingSetExecutedEventArgs e)
		{
			TrainigSetImages.ScrollIntoView(e.Image);
		}
	}
}
