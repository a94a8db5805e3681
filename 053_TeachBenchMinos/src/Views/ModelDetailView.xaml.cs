/*
 * Shows the selected model's image and lets the user edit the model's origin, feature window and
 * name. A CurrentImage dependency property is bound one-way to the display's Image so that the
 * view can follow whichever image is shown and mark the current training set modified when its
 * pixels change. Each view-model property change re-evaluates the enabled state of the eight
 * feature-window nudge buttons. Edits write straight into the selected model and then call
 * RaiseModelUpdated so other views can refresh.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Stemmer.Cvb;
using static Stemmer.Cvb.Minos.TrainingSet;
using Stemmer.Cvb.Wpf.Overlays;
using TeachBench.Minos.ViewModels;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;

namespace TeachBench.Minos.Views
{
	/// <summary>
	/// Interaction logic for ModelDetailView.xaml
	/// </summary>
	[Export]
	public partial class ModelDetailView : UserControl
	{
		/// <summary>
		/// The identifier for the <see cref="CurrentImage"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CurrentImageProperty =
			DependencyProperty.Register(
				"CurrentImage",
				typeof (Stemmer.Cvb.Image),
				typeof (ModelDetailView),
				new PropertyMetadata(null, OnCurrentImageChanged));

		public ModelDetailView()
		{
			InitializeComponent();

			var sourceBinding = new Binding
			{
				Source = ModelDisplay,
				Path = new PropertyPath(Stemmer.Cvb.Wpf.Controls.Display.ImageProperty),
				Mode = BindingMode.OneWay,
				UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
			};
			// With this binding, every image the display shows passes through
			// OnCurrentImageChanged.
			SetBinding(CurrentImageProperty, sourceBinding);
		}

		public Stemmer.Cvb.Image CurrentImage
		{
			get => (Stemmer.Cvb.Image) GetValue(CurrentImageProperty);
			set => SetValue(CurrentImageProperty, value);
		}

		private static void OnCurrentImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var @this = d as ModelDetailView;
			if (@this == null)
				return;

			// The PixelContentChanged handler moves from the old image to the new one, so edits to
			// a previously shown image no longer set the modified flag.
			if (e.OldValue is Stemmer.Cvb.Image) (e.OldValue as Stemmer.Cvb.Image).PixelContentChanged -= @this.SetDirtyOnUpdateData;
			if (e.NewValue is Stemmer.Cvb.Image) (e.NewValue as Stemmer.Cvb.Image).PixelContentChanged += @this.SetDirtyOnUpdateData;
		}

		private void SetDirtyOnUpdateData(object sender, EventArgs e)
		{
			// Pixel changes are ignored while there is no view model, project or current training
			// set.
			if (ViewModel != null && ViewModel.Project != null && ViewModel.Project.CurrentTrainingSet != null)
				ViewModel.Project.CurrentTrainingSet.IsModified = true;
		}

		[Import]
		private TrainingSetViewModel ViewModel
		{
			get => DataContext as TrainingSetViewModel;
			set
			{
				DataContext = value;
				if (DataContext != null)
				{
					value.PropertyChanged += ViewModelPropertyChanged;
					value.SelectedModelChanging += SelectedModelChangingHandler;
				}
			}
		}

		private void ViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only a change of SelectedModel refits the display zoom; every property change
			// refreshes the buttons.
			if (e.PropertyName == "SelectedModel")
				Stemmer.Cvb.Wpf.Controls.Display.StretchZoom.Execute(null, ModelDisplay);
			UpdateUserInterface();
		}

		private void SelectedModelChangingHandler(object sender, EventArgs e)
		{
			//Make sure model name field is updated before selected model changes (may not have focus when button is clicked)
			var modelNameBinding = ModelName.GetBindingExpression(TextBox.TextProperty);
			if (modelNameBinding != null)
				modelNameBinding.UpdateSource();
		}

		private void UpdateUserInterface()
		{
			// ViewModel must be set. With no selected model, the buttons keep their previous
			// state.
			if (ViewModel.SelectedModel == null)
				return;

			ViewModel.SelectedModel.GetMaxFeatureWindow(out var maxLeft, out var maxTop, out var maxRight, out var maxBottom);
			var originX = Math.Round(ViewModel.SelectedModel.Origin.X);
			var originY = Math.Round(ViewModel.SelectedModel.Origin.Y);

			// Inc grows the window outward and stays enabled until the edge reaches the maximum
			// from GetMaxFeatureWindow; Dec shrinks it and stays enabled while the edge is on the
			// far side of zero. Example: Left -3 with maxLeft -5 enables both buttons, while Left
			// 0 disables LeftDec.
			LeftInc.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Left > maxLeft;
			LeftDec.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Left < 0;

			TopInc.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Top > maxTop;
			TopDec.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Top < 0;

			RightInc.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Right < maxRight;
			RightDec.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Right > 0;
			
			BottomInc.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Bottom < maxBottom;
			BottomDec.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Bottom > 0;

			// At an area of 4, all four shrink buttons are disabled regardless of the edge checks
			// above.
			if (ViewModel.SelectedModel.FeatureWindow.Area == 4)
			{
				LeftDec.IsEnabled = false;
				TopDec.IsEnabled = false;
				RightDec.IsEnabled = false;
				BottomDec.IsEnabled = false;
			}
		}

		private void UpdateBindings()
		{
			// These targets are told to re-read their sources after a nudge, because the feature
			// window is edited in place on the model. Missing expressions are skipped.
			var expressions = new[]
			{
				ModelDisplay.GetBindingExpression(Stemmer.Cvb.Wpf.Controls.Display.ImageProperty),
				MeasureLineHorizontal.GetBindingExpression(Stemmer.Cvb.Wpf.Controls.MeasureLine.ValueProperty),
				MeasureLineVertical.GetBindingExpression(Stemmer.Cvb.Wpf.Controls.MeasureLine.ValueProperty),
				OriginCrosshair.GetBindingExpression(OverlayBase.OverlayXProperty),
				OriginCrosshair.GetBindingExpression(OverlayBase.OverlayYProperty)
			};

			foreach (var binding in expressions.Where(b => b != null))
				binding.UpdateTarget();
		}

		private void CrosshairOverlay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (ViewModel.SelectedModel != null)
			{
				// The crosshair's Left and Top become the new origin.
				ViewModel.SelectedModel.Origin = new Point2Dd(OriginCrosshair.Left, OriginCrosshair.Top);
			}

			UpdateUserInterface();
			ViewModel.RaiseModelUpdated(ViewModel.SelectedModel);
		}

		private void NudgeButton_Click(object sender, RoutedEventArgs e)
		{
			if (ViewModel.SelectedModel != null)
			{
				var featureWindow = ViewModel.SelectedModel.FeatureWindow;
				// Inc on Left and Top subtracts 1 while Inc on Right and Bottom adds 1, so Inc
				// always widens the window. Dec does the reverse.
				if (sender == LeftInc)
					featureWindow.Left -= 1;
				else if (sender == LeftDec)
					featureWindow.Left += 1;
				else if (sender == TopInc)
					featureWindow.Top -= 1;
				else if (sender == TopDec)
					featureWindow.Top += 1;
				else if (sender == RightInc)
					featureWindow.Right += 1;
				else if (sender == RightDec)
					featureWindow.Right -= 1;
				else if (sender == BottomInc)
					featureWindow.Bottom += 1;
				else if (sender == BottomDec)
					featureWindow.Bottom -= 1;

				// The edited window is assigned back through the FeatureWindow setter.
				ViewModel.SelectedModel.FeatureWindow = featureWindow;
				ViewModel.RaiseModelUpdated(ViewModel.SelectedModel);
			}

			UpdateUserInterface();
			UpdateBindings();
			ViewModel.RaiseModelUpdated(ViewModel.SelectedModel);
		}
		
		private void TextBox_MouseEnter(object sender, MouseEventArgs e)
		{
			var textBox = sender as TextBox;
			if (textBox == null)
				return;

			// A border appears while the pointer is over the text box and is removed again in
			// TextBox_MouseLeave.
			textBox.BorderThickness = new Thickness(1);
			textBox.Margin = new Thickness(0);
		}

		private void TextBox_MouseLeave(object sender, MouseEventArgs e)
		{
			var textBox = sender as TextBox;
			if (textBox == null)
				return;

			textBox.BorderThickness = new Thickness(0);
			textBox.Margin = new Thickness(2);
		}

	    private void ModelDetailView_Loaded(object sender, RoutedEventArgs e)
	    {
	        ModelDisplay.Focus();
	    }

        private void ModelDisplay_ImageSourceChanged(object sender, Stemmer.Cvb.Wpf.Controls.ImageSourceChangedEventArgs e)
        {
            ModelDisplay.Focus();
        }

        private void ModelDisplay_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // In don't-care edit mode, releasing the mouse on the display updates the instances of
            // the selected model.
            if (ViewModel.IsInEditDontCareMode)
                ViewModel.UpdateInstances(ViewModel.SelectedModel);
        }

        private void ModelName_TextChanged(object sender, TextChangedEventArgs e)
        {
            //Do not set dirty flag when the text is set without user input
            ViewModel.RaiseModelUpdated(ViewModel.SelectedModel);
            if (e.UndoAction != UndoAction.Clear)
                ViewModel.Project.SetDirtyFlag();
        }
    }
}
