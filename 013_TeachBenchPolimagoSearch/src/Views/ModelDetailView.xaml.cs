/*
 * Drives the detail panel for the selected model of a training set. It shows the model image and
 * lets the user set the model origin with a crosshair, grow or shrink the feature window one pixel
 * per edge with eight nudge buttons, and rename the model. The imported TrainingSetViewModel is
 * the DataContext. Its PropertyChanged notifications refresh which nudge buttons are enabled, and
 * its SelectedModelChanging event commits a pending name edit first. Each edit made here is
 * reported through RaiseModelUpdated so lists of models can refresh, and name edits also mark the
 * project dirty unless the text was replaced from code.
 */
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf.Controls;
using Stemmer.Cvb.Wpf.Overlays;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using TeachBench.PolimagoSearch.ViewModels;

namespace TeachBench.PolimagoSearch.Views
{
    /// <summary>
    /// Interaction logic for ModelDetailView.xaml
    /// </summary>
    [Export]
    public partial class ModelDetailView
    {
        #region ViewModel

        /// <summary>
        /// Gets the viewmodel that serves as the datacontext of the page.
        /// </summary>
        [Import]
        private TrainingSetViewModel ViewModel
        {
            get
            {
                return DataContext as TrainingSetViewModel;
            }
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

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the ModelDetailView class.
        /// </summary>
        public ModelDetailView()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        #region ViewModelEvents

        private void ViewModelPropertyChanged(
            object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedModel")
            {
                // Fit complete image resource in ModelDisplay.
                Display.StretchZoom.Execute(null, ModelDisplay);
            }
            UpdateUserInterface();
        }

        /// <summary>
        /// Raised before the selected model changes. It pushes whatever is in ModelName into its
        /// binding source now, so text typed but not yet written back reaches the model it was
        /// typed for.
        /// </summary>
        private void SelectedModelChangingHandler(object sender, EventArgs e)
        {
            var bindingExpression = ModelName.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateSource();
            }
        }

        #endregion

        #region UserInterfaceEvents

        /// <summary>
        /// Each feature window edge is compared with 0 on one side and with its limit from
        /// GetMaxFeatureWindow on the other. An Inc button stays enabled while its edge can still
        /// move outward to the limit, and a Dec button while the edge has not reached 0. Example:
        /// Left = -3 with a limit of -5 enables both LeftInc and LeftDec, while Left = 0 disables
        /// LeftDec. With no selected model, the button states are left unchanged.
        /// </summary>
        private void UpdateUserInterface()
        {
            if (ViewModel.SelectedModel != null)
            {
                int fwLeftLimit, fwTopLimit, fwRightLimit, fwBottomLimit;
                ViewModel.SelectedModel.GetMaxFeatureWindow(out fwLeftLimit, out fwTopLimit,
                    out fwRightLimit, out fwBottomLimit);

                // Disable nudge buttons
                LeftInc.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Left > fwLeftLimit;
                LeftDec.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Left < 0;
                TopInc.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Top > fwTopLimit;
                TopDec.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Top < 0;
                RightInc.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Right < fwRightLimit;
                RightDec.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Right > 0;
                BottomInc.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Bottom < fwBottomLimit;
                BottomDec.IsEnabled = ViewModel.SelectedModel.FeatureWindow.Bottom > 0;
                // A window with Area 2 is treated as the smallest allowed size, so no edge may
                // move inward any further.
                if (ViewModel.SelectedModel.FeatureWindow.Area == 2) //single pixel
                {
                    LeftDec.IsEnabled = false;
                    TopDec.IsEnabled = false;
                    RightDec.IsEnabled = false;
                    BottomDec.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Updates the bindings of given objects of the userinterface.
        /// </summary>
        private void UpdateBindings()
        {
            // Forces the model image, both measure lines and the origin crosshair to re-read their
            // sources after a feature window change. Controls without a binding on that property
            // yield null and are skipped.
            var bindingTargets =
                new BindingExpression[]
                    {
                        BindingOperations.GetBindingExpression(ModelDisplay, Display.ImageProperty),
                        BindingOperations.GetBindingExpression(MeasureLineHorizontal,
                            MeasureLine.ValueProperty),
                        BindingOperations.GetBindingExpression(MeasureLineVertical,
                            MeasureLine.ValueProperty),
                        BindingOperations.GetBindingExpression(OriginCrosshair,
                            OverlayBase.OverlayXProperty),
                        BindingOperations.GetBindingExpression(OriginCrosshair,
                            OverlayBase.OverlayYProperty)
                    }
                    .Where(b => b != null);
            foreach (var binding in bindingTargets)
            {
                binding.UpdateTarget();
            }
        }

        private void CrosshairOverlay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // When the mouse button is released, the crosshair's current Left and Top become the
            // new origin of the selected model.
            if (ViewModel.SelectedModel != null)
            {
                // Set origin of selected model
                ViewModel.SelectedModel.Origin =
                    new Point2Dd(OriginCrosshair.Left, OriginCrosshair.Top);
            }
            UpdateUserInterface();
            // Update datagrid manually (bindingproperty changed, not source)
            ViewModel.RaiseModelUpdated(ViewModel.SelectedModel);
        }

        private void NudgeButton_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.SelectedModel != null)
            {
                // FeatureWindow is edited through a local copy and assigned back, so the model
                // receives the change through its setter. Inc moves an edge outward (Left and Top
                // down, Right and Bottom up) and Dec moves it toward 0. For example, LeftInc turns
                // Left -3 into -4.
                var featureWin = ViewModel.SelectedModel.FeatureWindow;
                if (sender == LeftInc)
                {
                    featureWin.Left--;
                }
                else if (sender == LeftDec)
                {
                    featureWin.Left++;
                }
                else if (sender == TopInc)
                {
                    featureWin.Top--;
                }
                else if (sender == TopDec)
                {
                    featureWin.Top++;
                }
                else if (sender == RightInc)
                {
                    featureWin.Right++;
                }
                else if (sender == RightDec)
                {
                    featureWin.Right--;
                }
                else if (sender == BottomInc)
                {
                    featureWin.Bottom++;
                }
                else if (sender == BottomDec)
                {
                    featureWin.Bottom--;
                }
                ViewModel.SelectedModel.FeatureWindow = featureWin;
                // Update datagrid (bindingproperty changed manually no issue with that)
                ViewModel.RaiseModelUpdated(ViewModel.SelectedModel);
            }
            // Button states and bound overlays are refreshed after the edit, so the next click is
            // checked against the new edge positions.
            UpdateUserInterface();
            UpdateBindings();
            // Update datagrid (by sender)
            ViewModel.RaiseModelUpdated(ViewModel.SelectedModel);
        }

        private void TextBox_MouseEnter(object sender, MouseEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }
            // While hovered, the text box shows a one-pixel border with no margin. Leaving
            // restores no border and a margin of 2.
            textBox.BorderThickness = new Thickness(1);
            textBox.Margin = new Thickness(0);
        }

        private void TextBox_MouseLeave(object sender, MouseEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }
            textBox.BorderThickness = new Thickness(0);
            textBox.Margin = new Thickness(2);
        }

        /// <summary>
        /// Keyboard focus goes to the image display when the view loads and again whenever its
        /// image source changes.
        /// </summary>
        private void ModelDetailView_Loaded(object sender, RoutedEventArgs e)
        {
            ModelDisplay.Focus();
        }

        private void ModelDisplay_ImageSourceChanged(
            object sender, ImageSourceChangedEventArgs e)
        {
            ModelDisplay.Focus();
        }

        private void ModelName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Update datagrid manually (bindingproperty changed, not source)
            ViewModel.RaiseModelUpdated(ViewModel.SelectedModel);
            // Assigning Text from code, as the binding does when another model is selected, clears
            // the undo stack and reports UndoAction.Clear. Only edits that report another undo
            // action mark the project dirty.
            if (e.UndoAction != UndoAction.Clear)
            {
                ViewModel.Project.SetDirtyFlag();
            }
        }

        #endregion

        #endregion
    }
}
