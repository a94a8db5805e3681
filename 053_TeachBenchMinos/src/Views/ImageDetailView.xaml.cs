/*
 * Shows the selected training image in a display and keeps its overlay items in step with the view
 * model. Instance and candidate overlays are built or removed as the InstancesInSelectedImage and
 * CandidatesInSelectedImage collections change. The view model arrives through the MEF import, and
 * its setter subscribes these handlers. A left click in point-and-click mode opens a popup of
 * models whose extractable area holds the click, plus an entry for a new model; that entry leads
 * through AddNewEditor and a name popup to AddModelCommand. Typing a model's one-character name
 * adds an instance one advance vector past the selected instance, and _popupOpenLocation carries
 * the clicked image position between these handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel.Composition;

using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using Stemmer.Cvb.Wpf.Controls;
using Stemmer.Cvb.Wpf.Overlays;
using Stemmer.Cvb.Minos;
using static Stemmer.Cvb.Minos.TrainingSet;

using TeachBench.Base.Controls;
using TeachBench.Base.Overlays;
using TeachBench.Minos.ViewModels;
using TeachBench.Minos.Overlays;


namespace TeachBench.Minos.Views
{
    /// <summary>
    /// Interaction logic for ImageDetailView.xaml
    /// </summary>
    [Export]
    public partial class ImageDetailView : UserControl
    {
        /// <summary>
        /// Mirrors the image shown in display, through the binding set in the constructor; the
        /// change callback moves the PixelContentChanged subscription from the old image to the new
        /// one.
        /// </summary>
        public static readonly DependencyProperty
            CurrentImageProperty = DependencyProperty.Register(
            "CurrentImage",
            typeof(Stemmer.Cvb.Image),
            typeof(ImageDetailView),
            new PropertyMetadata(null, OnCurrentImageChanged)
        );

        /// <summary>
        /// Created in display_Loaded and disposed in display_Unloaded, so it is null whenever the
        /// display is not loaded.
        /// </summary>
        private ClickDetector _clickDetector = null;

        /// <summary>
        /// Image coordinates of the last accepted click, NaN until the first one.
        /// AvailableModels_SelectionChanged reads it, AddNewEditor_AddNewModel overwrites it with
        /// the editor's feature point, and NewModelName_KeyDown uses that value.
        /// </summary>
        private Point _popupOpenLocation = new Point(double.NaN, double.NaN);

        /// <summary>
        /// Cache for the lazily created brushes below; null means the brush has not been built yet.
        /// </summary>
        private Brush _highlightBorderBrush = null;
        private Brush _strongCheckedBorderBrush = null;
        /// <summary>
        /// Holds a mix of one string entry (add new model) and ModelInfo objects; it is cleared and
        /// refilled on each accepted click.
        /// </summary>
        private ObservableCollection<object> _popupItems = new ObservableCollection<object>();

        public ImageDetailView()
        {
            InitializeComponent();
            // The binding source is the display element, not the DataContext, so CurrentImage
            // follows whatever image the display shows; OneWay means values flow only from
            // display.Image to this property.
            var imageBinding = new Binding() { Source = this.display, Path = new PropertyPath("Image"), Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, };
            BindingOperations.SetBinding(this, ImageDetailView.CurrentImageProperty, imageBinding);
        }

        public Stemmer.Cvb.Image CurrentImage
        {
            get { return (Stemmer.Cvb.Image)GetValue(CurrentImageProperty); }
            set { SetValue(CurrentImageProperty, value); }
        }

        /// <summary>
        /// The old image is unsubscribed first, so a replaced image no longer marks the training
        /// set modified; a null old or new value fails the is test and is skipped.
        /// </summary>
        private static void OnCurrentImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var thebox = d as ImageDetailView;
            if (thebox == null) { return; }
            if (e.OldValue is Stemmer.Cvb.Image)
            {
                (e.OldValue as Stemmer.Cvb.Image).PixelContentChanged -= thebox.SetDirtyOnUpdateData;
            }
            if (e.NewValue is Stemmer.Cvb.Image)
            {
                (e.NewValue as Stemmer.Cvb.Image).PixelContentChanged += thebox.SetDirtyOnUpdateData;
            }
        }

        /// <summary>
        /// Any pixel change in the shown image flags the current training set as modified; it does
        /// nothing when the view model, the project or the training set is missing.
        /// </summary>
        private void SetDirtyOnUpdateData(object sender, EventArgs e)
        {
            if (ViewModel != null && ViewModel.Project != null && ViewModel.Project.CurrentTrainingSet != null)
            {
                ViewModel.Project.CurrentTrainingSet.IsModified = true;
            }
        }

        /// <summary>
        /// View model imported from a parent view.
        /// </summary>
        [Import]
        private TrainingSetViewModel ViewModel
        {
            // Returns null when the DataContext is not a TrainingSetViewModel, which is why other
            // handlers test ViewModel for null.
            get { return DataContext as TrainingSetViewModel; }
            set
            {
                DataContext = value;
                // The value must be non-null because its collections and event are used at once;
                // these three subscriptions are what drive every overlay update in this view.
                value.InstancesInSelectedImage.CollectionChanged += InstancesInSelectedImage_CollectionChanged;
                value.CandidatesInSelectedImage.CollectionChanged += CandidatesInSelectedImage_CollectionChanged;
                value.ModelUpdated += ModelUpdated;
            }
        }

        /// <summary>
        /// Just to see when the Image updates
        /// Used to debug and catch when the image is dirty
        /// </summary>
        /// <param name="sender">The image being tracked</param>
        /// <param name="e"></param>
        private void Image_ImageDataUpdated(object sender, RectEventArgs e)
        {
            Console.WriteLine("Update!");
        }

        #region candidates management

        /// <summary>
        /// Try to assure that all the candidates are showing in the toolbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CandidatesInSelectedImage_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The collection may change on a thread other than the UI thread; Invoke marshals the
            // call synchronously, because display.Items may only be changed on the dispatcher
            // thread.
            if (Dispatcher.CheckAccess())
            {
                CandidatesInSelectedImage_CollectionChanged(e);
            }
            else
            {
                Dispatcher.Invoke(() => CandidatesInSelectedImage_CollectionChanged(e));
            }
        }

        /// <summary>
        /// Try to assure that all the candidates are showing in the toolbox
        /// </summary>
        /// <param name="e"></param>
        private void CandidatesInSelectedImage_CollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Add and Remove mirror single items, Replace and Reset rebuild every candidate
            // overlay, and any other action, such as Move, throws NotImplementedException.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (SearchResult newItem in e.NewItems)
                    {
                        // The foreach casts each new item to SearchResult, so a different item
                        // type throws here; each result gets exactly one overlay.
                        display.Items.Add(BuildCandidateOverlay(newItem, ViewModel.SelectedImage));
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (SearchResult oldItem in e.OldItems)
                    {
                        //Remove the candidate image overlay from the view
                        var toDelete = new List<CandidateOverlay>();
                        // Matches are collected first and removed afterwards, because removing
                        // from display.Items during the enumeration would break it; every overlay
                        // bound to the removed result goes, even duplicates.
                        foreach (var item in display.Items)
                        {
                            if (!(item is CandidateOverlay)) { continue; }
                            var ovl = item as CandidateOverlay;
                            if (!((ovl.DataContext is Stemmer.Cvb.Minos.SearchResult) && (Stemmer.Cvb.Minos.SearchResult)ovl.DataContext == oldItem)) { continue; }
                            DecomposeModelFrameOverlay(ovl);
                            toDelete.Add(ovl);
                        }
                        foreach (var ovl in toDelete)
                        {
                            display.Items.Remove(ovl);
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    // The i-- after RemoveAt keeps the index on the item that shifted down: with
                    // items [A, C1, C2, B], removing C1 at i=1 sets i to 0, and ++i brings it back
                    // to 1, now C2.
                    for (int i = 0; i < display.Items.Count; ++i)
                    {
                        if (display.Items[i] is CandidateOverlay)
                        {
                            DecomposeModelFrameOverlay(display.Items[i] as CandidateOverlay);
                            display.Items.RemoveAt(i--);
                        }
                    }
                    // The overlays are rebuilt from the whole current collection rather than from
                    // e.NewItems, because a Reset carries no items.
                    foreach (var item in ViewModel.CandidatesInSelectedImage)
                    {
                        display.Items.Add(BuildCandidateOverlay(item, ViewModel.SelectedImage));
                    }
                    break;

                default:
                    throw new NotImplementedException();
            }
        }
        #endregion //candidates
        #region instance management

        #region helper functions

        /// <summary>
        /// Retrieves a list of all Instances from the Images Items list
        /// </summary>
        /// <typeparam name="T">Overlays class</typeparam>
        /// <returns>List of items of type T</returns>
        private IList<T> GetToDeleteList<T>() where T : class
        {
            // Returns a snapshot of every item that is a T or a subclass of it, so callers can
            // remove those items from display.Items while looping over the list.
            var result = new List<T>();
            foreach (var item in display.Items)
            {
                T ovl = item as T;
                if (ovl != null)
                {
                    result.Add(ovl);
                }
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Called when the instance collection in view model changes.
        /// A new instance was created or an instance was deleted.
        /// Adds and removes the BuildInstanceFrameOverlay accordingly
        /// </summary>
        /// <param name="sender">Collection from the View Model</param>
        /// <param name="e"></param>
        private void InstancesInSelectedImage_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Unlike the candidate handler, this one has no dispatcher check and runs on whichever
            // thread raised the change.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var newItem in e.NewItems)
                    {
                        // An item that is not an InstanceInfo reaches BuildInstanceFrameOverlay as
                        // null.
                        display.Items.Add(BuildInstanceFrameOverlay(newItem as InstanceInfo));
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (var oldItem in e.OldItems)
                    {
                        //Remove the instance overlay from the view
                        var toDelete = new List<InstanceOverlay>();
                        var instance = oldItem;
                        foreach (var item in display.Items)
                        {
                            if (!(item is InstanceOverlay)) { continue; }
                            var ovl = item as InstanceOverlay;
                            // DataContext and instance are both typed object here, so this
                            // compares references.
                            if (ovl.DataContext != instance) { continue; }
                            DecomposeModelFrameOverlay(ovl);
                            toDelete.Add(ovl);
                        }
                        foreach (var ovl in toDelete)
                        {
                            display.Items.Remove(ovl);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    // Decompose and remove all InstanceOverlays from the Items Controls list
                    foreach (var item in GetToDeleteList<InstanceOverlay>())
                    {
                        // The loop runs over the snapshot from GetToDeleteList, so removing from
                        // display.Items inside it does not disturb the enumeration.
                        DecomposeModelFrameOverlay(item);
                        display.Items.Remove(item);
                    }
                    // Create a new InstanceOverlay for every instance in the new viewmodel and add it into the list
                    foreach (var item in ViewModel.InstancesInSelectedImage)
                    {
                        display.Items.Add(BuildInstanceFrameOverlay(item));
                    }
                    break;

                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Builds an InstanceOverlay, binds it's content to the correct modelinfo and binds the Command for Delete.
        /// </summary>
        /// <param name="instance">InstanceInfo the parameter is bound to</param>
        /// <returns>InstanceOverlay bound to instance</returns>
        private InstanceOverlay BuildInstanceFrameOverlay(InstanceInfo instance)
        {
            var item = new InstanceOverlay();
            item.DataContext = instance;
            // The click handler reads the instance back from DataContext, so that assignment must
            // stay before any click can arrive.
            item.MouseClick += Instance_MouseClick;
            // The button bay holds a RemoveButton that runs RemoveElementCommand with this
            // instance as its parameter.
            item.ButtonBayContent = new Border()
            {
                Background = Brushes.Transparent,
                Padding = new Thickness(3),
                Child = new RemoveButton()
                {
                    Command = ViewModel.RemoveElementCommand,
                    CommandParameter = instance,
                }
            };
            return item;
        }

        private void Instance_MouseClick(object sender, MouseClickEventArgs e)
        {
            var instance_box = sender as InstanceOverlay;
            if (instance_box == null) { return; }
            var instance = instance_box.DataContext as InstanceInfo;
            if (instance == null) { return; }
            // SkipViewChanges is raised only around the two assignments and is reset in finally,
            // so an exception cannot leave it set; the model is assigned before the instance.
            ViewModel.SkipViewChanges = true;
            try
            {
                ViewModel.SelectedModel = instance.Model;
                ViewModel.SelectedInstance = instance;
            }
            finally
            {
                ViewModel.SkipViewChanges = false;
            }
        }
        #endregion

        #region building
        private CandidateOverlay BuildCandidateOverlay(SearchResult res, ImageInfo img)
        {
            var ovl = new CandidateOverlay();
            ovl.DataContext = res;
            // The frame size comes from the feature window of the model whose name matches the
            // result, in the current training set.
            ovl.RectExtent = ViewModel.Project.CurrentTrainingSet.Models[res.Name].FeatureWindow;
            var panel = new StackPanel()
            {
                Orientation = Orientation.Vertical,
            };

            // Add the buttons (confirm and remove) and bind the command action
            panel.Children.Add(new ConfirmButton()
            {
                Command = ViewModel.CommitCandidateCommand,
                CommandParameter = new CommitCandidateParameters(ViewModel.SelectedImage, res),
                Margin = new Thickness(0, 0, 0, 1),
            });
            // The confirm button uses ViewModel.SelectedImage while the remove button uses img;
            // the callers in this class pass SelectedImage for both.
            panel.Children.Add(new RemoveButton()
            {
                Command = ViewModel.DiscardCandidateCommand,
                CommandParameter = new DiscardCandidateParameters(img, res),
            });

            ovl.ButtonBayContent = new Border()
            {
                Background = Brushes.Transparent,
                Padding = new Thickness(3),
                Child = panel
            };
            return ovl;
        }
        #endregion

        #region Decomposing

        /// <summary>
        /// Prevents memory leaks by clearing any binding in the ModelFrameOverlay.
        /// </summary>
        /// <param name="ovl">Model frame overlay to decompose/cleanup</param>
        private void DecomposeModelFrameOverlay(ModelFrameOverlay ovl)
        {
            // Null is accepted so the results of as casts can be passed in directly;
            // ClearAllBindings removes every binding set on the overlay itself.
            if (ovl == null) { return; }
            // Clear bindings
            BindingOperations.ClearAllBindings(ovl);
        }
        #endregion

        #region FromBase
        /// <summary>
        /// Built on first access from the color in the settings and cached; a later change to that
        /// setting does not reach the cached brush.
        /// </summary>
        public Brush HighlightBorderBrush
        {
            get
            {
                if (_highlightBorderBrush == null)
                {
                    _highlightBorderBrush = new SolidColorBrush(Properties.Settings.Default.DisplayInstanceFrameColor);
                }
                return _highlightBorderBrush;
            }
        }

        /// <summary>
        /// Same lazy caching as HighlightBorderBrush, using the selected-instance frame color.
        /// </summary>
        public Brush StrongCheckedBorderBrush
        {
            get
            {
                if (_strongCheckedBorderBrush == null)
                {
                    _strongCheckedBorderBrush = new SolidColorBrush(Properties.Settings.Default.DisplaySelectedInstanceFrameColor);
                }
                return _strongCheckedBorderBrush;
            }
        }

        /// <summary>
        /// Focuses the display and sets the visibility of the mask editor tab group.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImageDetailView_Loaded(object sender, RoutedEventArgs e)
        {
            // Reset focus to main image in order for it to receive key events.
            display.Focus();

            // Hide MaskEditorTabGroup by default
            ViewModel.MaskEditorTabGroup.IsVisible = ViewModel.IsInEditDontCareMode;
        }

        private void display_ImageSourceChanged(object sender, ImageSourceChangedEventArgs e)
        {
            // Focus returns to the display so key shortcuts keep working; the editor and the name
            // popup are closed so an add begun on the previous image does not carry over.
            display.Focus();

            // Hide add new overlay
            AddNewEditor.Visibility = Visibility.Hidden;
            NameSelectionPopup.IsOpen = false;
        }

        private void OverlayCanvas_MouseClick(object sender, MouseClickEventArgs e)
        {
            // Only left clicks on a DisplayCanvas in point-and-click mode go on, and only when
            // neither the name popup is open nor the add editor is visible.
            if (!(sender is DisplayCanvas))
            {
                return;
            }

            if (e.Button != MouseButton.Left) { return; }
            if (!ViewModel.IsInPointAndClickMode) { return; }
            if (NameSelectionPopup.IsOpen) { return; }
            if (AddNewEditor.IsVisible) { return; }

            // The screen position becomes image coordinates, which every later step and command
            // uses.
            _popupOpenLocation = (sender as DisplayCanvas).TranslatePointToImage(e.Position);

            // The proximity test is per axis, a square and not a circle: with a radius of 10 and
            // an instance at (100,100), a click at (108,95) gives (8,5) and is ignored, while
            // (112,95) gives X distance 12 and goes on.
            foreach (var instance in ViewModel.SelectedImage.Instances)
            {
                var distance = new Point(Math.Abs(instance.Location.X - _popupOpenLocation.X),
                                         Math.Abs(instance.Location.Y - _popupOpenLocation.Y));
                if (distance.X <= Properties.Settings.Default.TrainingExpectationRadius
                    && distance.Y <= Properties.Settings.Default.TrainingExpectationRadius)
                {
                    // Click was too close to another instance -> no pop up dialog, click does nothing
                    return;
                }
            }

            _popupItems.Clear();

            // The new-model entry appears only for clicks strictly inside the image with a 2-pixel
            // margin: for a 640 by 480 image, X must lie between 0 and 638 and Y between 0 and
            // 478, both exclusive.
            if (_popupOpenLocation.X > 0 && _popupOpenLocation.Y > 0 &&
                _popupOpenLocation.X < ViewModel.SelectedImage.Image.Width - 2 &&
                _popupOpenLocation.Y < ViewModel.SelectedImage.Image.Height - 2)
            {
                // A localized string; AvailableModels_SelectionChanged tells it apart from the
                // models by its type.
                _popupItems.Add(Application.Current.FindResource("Minos_String_AddNewModel") as string);
            }

            // Several models can be listed when their extractable areas in the selected image
            // overlap at the click.
            foreach (var m in ViewModel.Models)
            {
                // Check whether there is at least one ModelInfo where the extractable area contains the position of the mouse click within the image
                if (m.GetExtractableArea(ViewModel.SelectedImage).Contains(_popupOpenLocation))
                {
                    _popupItems.Add(m);
                }
            }

            AvailableModels.ItemsSource = _popupItems;
            if (_popupItems.Count > 0)
            {
                // The height allows 30 per entry plus one spare row: three entries give 120. With
                // no entries the popup stays closed.
                ModelSelectionPopup.MaxHeight = 30 * (_popupItems.Count + 1);
                ModelSelectionPopup.IsOpen = true;
            }
        }

        private void AvailableModels_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The popup closes on any selection change, even one that only removes the selection,
            // where AddedItems is empty.
            ModelSelectionPopup.IsOpen = false;
            if (e.AddedItems == null) { return; }
            if (e.AddedItems.Count < 1) { return; }

            if (e.AddedItems[0] is ModelInfo)
            {
                var new_model = e.AddedItems[0] as ModelInfo;
                // The instance is placed at the exact, unrounded click position, converted to
                // PointD.
                var parameter = new AddInstanceParameters(ViewModel.SelectedImage, new_model.Name, _popupOpenLocation.ToPointD());
                ViewModel.AddInstanceCommand.Execute(parameter);
            }
            else if (e.AddedItems[0] is string)
            {
                // The editor sits at the rounded click position, so a click at (12.6, 40.4) puts
                // it at (13, 40).
                AddNewEditor.FeatureX = Math.Round(_popupOpenLocation.X);
                AddNewEditor.FeatureY = Math.Round(_popupOpenLocation.Y);
                // CropExtent adjusts the editor's current extent against the same rounded point
                // and the image size.
                AddNewEditor.RectExtent = Stemmer.Cvb.Rect.CropExtent(AddNewEditor.RectExtent, new Point2D((int)Math.Round(_popupOpenLocation.X), (int)Math.Round(_popupOpenLocation.Y)),
                ViewModel.SelectedImage.Image.Size);
                AddNewEditor.Visibility = Visibility.Visible;
            }
        }

        private void display_Loaded(object sender, RoutedEventArgs e)
        {
            // The detector listens on the overlay canvas for left-button clicks only and feeds
            // OverlayCanvas_MouseClick.
            _clickDetector = new ClickDetector(display.OverlayCanvas);
            _clickDetector.EventFilter = MouseEventFilter.LeftButton;
            _clickDetector.Policy = EventPolicy.Manual;
            _clickDetector.MouseClick += OverlayCanvas_MouseClick;
        }

        private void display_Unloaded(object sender, RoutedEventArgs e)
        {
            // The null check allows Unloaded without a prior Loaded; clearing the field lets the
            // next Loaded build a fresh detector.
            if (_clickDetector != null)
            {
                _clickDetector.Dispose();
            }
            _clickDetector = null;
        }

        private void ModelSelectionPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the popup closes it without a choice; _popupOpenLocation keeps the last
            // click.
            ModelSelectionPopup.IsOpen = false;
        }

        private void display_KeyDown(object sender, KeyEventArgs e)
        {
            // Ignore autorepeated keys
            if (e.IsRepeat) { return; }
            if (!ViewModel.IsInPointAndClickMode) { return; }
            if (ViewModel.SelectedImage == null) { return; }
            if (ViewModel.SelectedInstance == null) { return; }
            // The selected instance must belong to the selected image, because the new position is
            // derived from it.
            if (!ViewModel.SelectedImage.Instances.Contains(ViewModel.SelectedInstance)) { return; }

            // Control, whitespace and separator characters are dropped, so only a printable
            // character can name a model.
            char key = e.Key.ToChar();
            if (char.IsControl(key)) { return; }        // Return is also covered by IsWhiteSpace
            if (char.IsWhiteSpace(key)) { return; }
            if (char.IsSeparator(key)) { return; }
            var model = new string(key, 1);
            // Only model names of exactly one character can match here.
            if (ViewModel.Models.Count((m) => m.Name == model) < 1) { return; }
            // The offset comes from the selected instance's own model, which may differ from the
            // typed one: an instance at (50,20) whose model advances by (12,0) puts the new
            // instance at (62,20).
            var new_pos = ViewModel.SelectedInstance.Location + ViewModel.SelectedInstance.Model.AdvanceVector;

            var parameter = new AddInstanceParameters(ViewModel.SelectedImage, model, new_pos);
            ViewModel.AddInstanceCommand.Execute(parameter);
        }

        private void AddNewEditor_AddNewModel(object sender, AddNewModelEventArgs e)
        {
            // The editor's feature point replaces the click location, since the editor may have
            // been moved; the name popup is placed at that point's screen position.
            _popupOpenLocation = new System.Windows.Point(AddNewEditor.FeatureX, AddNewEditor.FeatureY);
            Point point_on_screen = display.TranslatePointFromImage(_popupOpenLocation);
            NameSelectionPopup.HorizontalOffset = point_on_screen.X;
            NameSelectionPopup.VerticalOffset = point_on_screen.Y;
            NewModelName.Text = AddNewEditor.Text;
            // The name is preselected so typing replaces it.
            NewModelName.SelectAll();
            NameSelectionPopup.IsOpen = true;
            //focus on the field
            NewModelName.Focus();
        }

        private void NewModelName_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return commits; Handled stops the key from being processed further, and an
            // empty name falls back to the editor's text.
            if (e.Key == Key.Return)
            {
                NameSelectionPopup.IsOpen = false;
                e.Handled = true;
                // on return press with no text - use the overlay's text
                if (string.IsNullOrEmpty(NewModelName.Text))
                {
                    NewModelName.Text = AddNewEditor.Text;
                }
                // The model is created at the point stored by AddNewEditor_AddNewModel, with the
                // extent currently set in the editor.
                var parameter = new AddModelParameters(NewModelName.Text, ViewModel.SelectedImage, _popupOpenLocation, AddNewEditor.RectExtent);
                ViewModel.AddModelCommand.Execute(parameter);
            }
        }

        /// <summary>
        /// Updates all InstanceOverlays that are bound to an InstanceInfo whose model matches the ModelUpdated.Model
        /// </summary>
        /// <param name="sender">Sender of event</param>
        /// <param name="e">EventArgs</param>
        private void ModelUpdated(object sender, ModelUpdatedEventArgs e)
        {
            // For each instance overlay whose instance's model equals the updated model under !=,
            // four bound properties are re-read from their sources.
            foreach (var item in display.Items)
            {
                if (item is InstanceOverlay ovl)
                {
                    // If the Datacontext of the InstanceOverlay matches the updated model all the bindings are updated.
                    if (!(ovl.DataContext is InstanceInfo instance)) { continue; }
                    if (instance.Model != e.Model) { continue; }
                    BindingOperations.GetBindingExpressionBase(ovl, InstanceOverlay.FeatureXProperty).UpdateTarget();
                    BindingOperations.GetBindingExpressionBase(ovl, InstanceOverlay.FeatureYProperty).UpdateTarget();
                    BindingOperations.GetBindingExpressionBase(ovl, ModelFrameOverlay.RectExtentProperty).UpdateTarget();
                    BindingOperations.GetBindingExpressionBase(ovl, InstanceOverlay.TextProperty).UpdateTarget();
                }
            }
        }
        #endregion
    }
}
