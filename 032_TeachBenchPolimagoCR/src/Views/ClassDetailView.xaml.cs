/*
 * Code-behind for a detail view of the selected label of a SilViewModel, which MEF injects through
 * the ViewModel property and which becomes the DataContext. It watches SelectedLabel to fill an
 * editable value vector for regression labels. Edits to that vector or to the name box become
 * RelabelClassCommand calls. Context-menu handlers build the move-to-class submenu and remove the
 * selected samples. Mouse handlers start a drag that carries the selected images together with
 * their source label.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Controls;
using TeachBench.PolimagoCR.Controls;
using TeachBench.PolimagoCR.Properties;
using TeachBench.PolimagoCR.ViewModels;
using TextBox = System.Windows.Controls.TextBox;

namespace TeachBench.PolimagoCR.Views
{
    [Export]
    public partial class ClassDetailView : UserControl
    {
        public ClassDetailView()
        {
            InitializeComponent();
        }

        [Import]
        public SilViewModel ViewModel
        {
            get => DataContext as SilViewModel;
            // Unsubscribes from the previous view model before replacing the DataContext, so
            // swapping models leaves no handler attached to the old one.
            set
            {
                if(ViewModel!=null)
                    ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                DataContext = value;
                ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                case nameof(ViewModel.SelectedLabel):
                    ViewModel_SelectedLabelChanged();
                    break;
            }            
        }

        #region Selected Label Changes
        
        /// <summary>
        /// Classification labels clear the vector editor, and regression labels copy their values
        /// into _obs and bind it. A label that is neither kind leaves the editor as it was.
        /// </summary>
        private void ViewModel_SelectedLabelChanged()
        {
            if (ViewModel.SelectedLabel == null)
                return;
            if (ViewModel.SelectedLabel.IsClassificationLabel)
            {
                vectorLabel.ItemsSource = null;
            } 
            else if (ViewModel.SelectedLabel.IsRegressionLabel)
            {
                // Refilling this one collection keeps _obs holding the vector of the label that
                // VectorLabel_ValueChanged later edits.
                _obs.Clear();
                foreach (var v in ViewModel.SelectedLabel.Value)
                    _obs.Add(v);
                vectorLabel.ItemsSource = _obs;
            }
        }
        
        #endregion

        #region Label Editing

        //Observable Collection for Editing vectors
        ObservableCollection<float> _obs = new ObservableCollection<float>();

        /// <summary>
        /// Builds the whole new vector from _obs and replaces a single component. With _obs = [0.5,
        /// 1.2], Component 1 and NewValue 2.0, the command receives [0.5, 2.0]. _obs itself is not
        /// changed here.
        /// </summary>
        private void VectorLabel_ValueChanged(object sender, RoutedValueChangedEventArgs e)
        {
            var newValues = _obs.ToArray();
            newValues[e.Component] = e.NewValue;
            ViewModel.RelabelClassCommand.Execute(new RelabelClassCommandArgs(ViewModel.SelectedLabel.Index, newValues));

        }

        /// <summary>
        /// Shows a 1-pixel border on hover and shifts the margin; TextBox_MouseLeave restores no
        /// border and a margin of 2.
        /// </summary>
        private void TextBox_MouseEnter(object sender, MouseEventArgs e)
        {
            var txtBox = sender as TextBox;
            if (txtBox == null)
                return;
            txtBox.BorderThickness = new Thickness(1);
            txtBox.Margin = new Thickness(0, 0, 4, 0);
        }

        private void TextBox_MouseLeave(object sender, MouseEventArgs e)
        {
            var txtBox = sender as TextBox;
            if (txtBox == null)
                return;
            txtBox.BorderThickness = new Thickness(0);
            txtBox.Margin = new Thickness(2);
        }

        /// <summary>
        /// Unchanged text or a missing selection does nothing. Empty text is rejected by reloading
        /// the bound label back into the box, and any other text renames the selected label.
        /// </summary>
        private void ClassName_LostFocus(object sender, RoutedEventArgs e)
        {
            var txtBox = sender as TextBox;
            if (txtBox == null || ViewModel.SelectedLabel == null || txtBox.Text == ViewModel.SelectedLabel.Label)
                return;
            if(string.IsNullOrEmpty(txtBox.Text))
            {
                txtBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                return;
            }
            ViewModel.RelabelClassCommand.Execute(new RelabelClassCommandArgs(ViewModel.SelectedLabel.Index, txtBox.Text));
        }
                
        #endregion

        #region Mark and Move Label Images

        /// <summary>
        /// Copy is enabled only when the Tag is a list with exactly one item. A Tag that is not an
        /// IList leaves the item's enabled state untouched.
        /// </summary>
        private void MenuItem_Copy_Loaded(object sender, RoutedEventArgs e)
        {
            var mi = sender as MenuItem;
            if (mi == null)
                return;

            var region = mi.Tag as System.Collections.IList;
            if (region == null)
                return;

            mi.IsEnabled = region.Count == 1;
        }

        /// <summary>
        /// Rebuilt on every load so it reflects the current labels. The first entry moves the
        /// selection into a new class, followed by one entry for each other label, matched by name.
        /// Each entry shows that label's first sample as a 16x16 icon, or a placeholder when it has
        /// none. With no label selected, every label is listed.
        /// </summary>
        private void MenuItem_MoveTo_Loaded(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null)
                return;

            menu.Items.Clear();

            menu.Items.Add(new MenuItem
            {
                Header = Localization.GetString("PolimagoCR_ContextMenu_AddNew"),
                Icon = new Image { Source = Properties.Resources.NewClass_16x16.ToBitmapSource() },
                Command = ViewModel.AddToNewClassCommand,
                CommandParameter = ClassImages.SelectedItems
            });

            foreach (var labelInfo in ViewModel.Labels)
            {
                if (ViewModel.SelectedLabel == null || labelInfo.Label != ViewModel.SelectedLabel.Label)
                {
                    menu.Items.Add(new MenuItem
                    {
                        Header = labelInfo.Label,
                        Icon = new Image { Source = (labelInfo.Samples.Count > 0 ? labelInfo.Samples[0].ToBitmapSource(16, 16) : Properties.Resources.MissingImage_16x16.ToBitmapSource()) },
                        Command = ViewModel.MoveToClassCommand,
                        CommandParameter = new MoveToClassCommandArgs(ViewModel.SelectedLabel, labelInfo, ClassImages.SelectedItems.Cast<Stemmer.Cvb.Image>())
                    });
                }
            }
        }
        #endregion

        #region Remove Selected Samples

        /// <summary>
        /// Removes all currently selected images from the selected label in a single command.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.RemoveSamplesCommand.Execute(new RemoveSamplesCommandArgs(ViewModel.SelectedLabel, ClassImages.SelectedItems.Cast<Stemmer.Cvb.Image>()));
        }

        #endregion

        #region Reordering

        private Point _startPoint;

        /// <summary>
        /// The position is taken relative to the window, the same reference PreviewMouseMove uses,
        /// so the two points can be subtracted.
        /// </summary>
        private void ClassImages_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(null);
        }

        private void ClassImages_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            var diff = _startPoint - e.GetPosition(null);

            diff.X = System.Math.Abs(diff.X);
            diff.Y = System.Math.Abs(diff.Y);

            // A drag starts only while the left button is held and the pointer has moved past the
            // system minimum on both axes. With minimums of 4, a move of 10 right and 2 down is
            // ignored.
            if (e.LeftButton != MouseButtonState.Pressed)
                return;
            if (diff.X < SystemParameters.MinimumHorizontalDragDistance)
                return;
            if (diff.Y < SystemParameters.MinimumVerticalDragDistance)
                return;

            if (!(e.OriginalSource is DependencyObject))
                return;

            var selectedItems = ClassImages.SelectedItems as System.Collections.IList;

            if (selectedItems == null || selectedItems.Count<1)
                return;
            
            // The gesture must start over a list item, which becomes the drag source.
            var lvi = VisualTreeHelperExtensions.FindVisualParent<ListViewItem>(e.OriginalSource as DependencyObject);
            if (lvi == null)
                return;
            
            // The payload is stored under the type's full name as its format, so a drop target
            // must ask for that same string to get the CvbImageArrayDragData back.
            var dataObj = new DataObject(typeof(CvbImageArrayDragData).ToString(), new CvbImageArrayDragData(ViewModel.SelectedLabel, selectedItems.Cast<Stemmer.Cvb.Image>()));
            DragDrop.DoDragDrop(lvi, dataObj, DragDropEffects.Move);
        }
        
        #endregion
    }
}
