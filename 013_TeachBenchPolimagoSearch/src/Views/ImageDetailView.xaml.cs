/*
 * Shows the selected training-set image and keeps one InstanceOverlay per entry of the view
 * model's InstancesInSelectedImage, rebuilding or removing them as that collection changes. In
 * point-and-click mode a left click opens a popup listing the models whose extractable area holds
 * the click, plus an add-new entry. Picking a model adds an instance; picking add-new shows an
 * editor, then a name popup whose Return key runs AddModelCommand. A key press adds an instance of
 * the model named by that character, one advance vector past the selected instance.
 * _popupOpenLocation carries the image point through each of these steps.
 */
namespace TeachBench.PolimagoSearch.Views {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel.Composition;
	using System.Linq;
	using System.Collections.Specialized;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using System.Windows.Media;
	using Stemmer.Cvb.Wpf;
	using TeachBench.PolimagoSearch.ViewModels;
	using static Stemmer.Cvb.Minos.TrainingSet;
	using Stemmer.Cvb;
	using TeachBench.Base.Controls;
	using TeachBench.Base.Overlays;
	using TeachBench.PolimagoSearch.Overlays;
	using Stemmer.Cvb.Wpf.Overlays;
	using Stemmer.Cvb.Wpf.Controls;
	using TeachBench.PolimagoSearch.Properties;	// Required for Settings.Default

	/// <summary>
	/// Interaction logic for ImageDetailView.xaml
	/// </summary>
	[Export]
	public partial class ImageDetailView {

		/// <summary>
		/// Exists only between display_Loaded and display_Unloaded; it is null otherwise.
		/// </summary>
		private ClickDetector _clickDetector;
		/// <summary>
		/// Image coordinates of the last click or editor feature point, NaN until the first one.
		/// Read later by AvailableModels_SelectionChanged and NewModelName_KeyDown.
		/// </summary>
		private Point _popupOpenLocation=new Point(double.NaN, double.NaN);
		/// <summary>
		/// Holds a mix of the add-new string and ModelInfo entries; it is cleared and refilled on
		/// each accepted click.
		/// </summary>
		private readonly ObservableCollection<object> _popupItems=new ObservableCollection<object>();

		public ImageDetailView() {
			this.InitializeComponent();
		}

		#region ViewModel property and dependent code.

		/// <summary>
		/// The setter needs a non-null value, since it subscribes to two of its events after
		/// setting DataContext. The getter returns null whenever DataContext holds another type.
		/// </summary>
		[Import]
		private TrainingSetViewModel ViewModel {
			get {
				return this.DataContext as TrainingSetViewModel;
			}
			set {
				this.DataContext=value;

				// Handle the selected image change event for the currently displayed training set image.
				value.InstancesInSelectedImage.CollectionChanged+=this.InstancesInSelectedImage_CollectionChanged;
				value.ModelUpdated+=this.ModelUpdated;
			}
		}

		/// <summary>
		/// Apparently neccessary: Clean up the (covariant) lists, thus copying the references.
		/// </summary>
		private IList<T> GetToDeleteList<T>() where T : class {
			// Snapshots the display items of type T into a new list, so callers can remove them
			// from display.Items while looping over the copy.
			var ret=new List<T>();
			foreach(var o in this.display.Items) {
				var ioOverlay=o as T;
				if(ioOverlay!=null)
					ret.Add(ioOverlay);
			}
			return ret;
		}

		/// <summary>
		/// Is invoked when the instances for the selected image has been changed.
		/// And in this case, the corresponding frames need to be created resp. destroyed.
		/// </summary>
		private void InstancesInSelectedImage_CollectionChanged(object sender
				, NotifyCollectionChangedEventArgs e) {
			// Add builds one overlay per new item, and Remove matches overlays by DataContext
			// reference. Replace and Reset rebuild every instance overlay, and any other action,
			// such as Move, throws NotImplementedException.
			switch(e.Action) {
				case NotifyCollectionChangedAction.Add:
					foreach(var instance in e.NewItems) {
						this.display.Items.Add(this.BuildInstanceFrameOverlay(instance as InstanceInfo));
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach(var instance in e.OldItems) {
						// Matches are gathered first because removing from display.Items inside
						// its own foreach would break the enumeration.
						var toRemove=new List<InstanceOverlay>();
						foreach(var o in this.display.Items) {
							if(o is InstanceOverlay) {
								var instanceFrame=o as InstanceOverlay;
								if(instanceFrame.DataContext==instance) {
									this.DecomposeModelFrameOverlay(instanceFrame);
									toRemove.Add(instanceFrame);
								}
							}
						}
						foreach(var o in toRemove)
							this.display.Items.Remove(o);
					}
					break;
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Reset:
					foreach(var o in this.GetToDeleteList<InstanceOverlay>()) {
						this.DecomposeModelFrameOverlay(o);
						this.display.Items.Remove(o);
					}
					// Rebuilds from the current collection rather than e.NewItems, because a Reset
					// carries no items.
					foreach(var instance in this.ViewModel.InstancesInSelectedImage) {
						this.display.Items.Add(this.BuildInstanceFrameOverlay(instance));
					}
					break;
				default:
					throw new NotImplementedException();
			}
		}

		private InstanceOverlay BuildInstanceFrameOverlay(InstanceInfo instance) {
			var ret=new InstanceOverlay();
			// The overlay is found again through this DataContext by the Remove case and by
			// ModelUpdated.
			ret.DataContext=instance;
			ret.MouseClick+=this.Instance_MouseClick;
			// Remove button
			ret.ButtonBayContent=new Border {
				Background=Brushes.Transparent,
				Padding=new Thickness(3),
				Child=new RemoveButton {
					Command=this.ViewModel.RemoveElementCommand,
					CommandParameter=instance
				}
			};
			return (ret);
		}

		private void Instance_MouseClick(object sender, MouseClickEventArgs e) {
			var displayedInstance=sender as InstanceOverlay;
			if(displayedInstance==null)
				return;
			var model=displayedInstance.DataContext as InstanceInfo;
			if(model==null)
				return;
			// Select associated model.
			this.ViewModel.SkipViewChanges=true;
			this.ViewModel.SelectedModel=model.Model;
			this.ViewModel.SelectedInstance=model;
			this.ViewModel.SkipViewChanges=false;
		}

		private void DecomposeModelFrameOverlay(ModelFrameOverlay ovl) {
			if(ovl==null)
				return;
			// Detaches the overlay's bindings from its InstanceInfo before it leaves the display.
			BindingOperations.ClearAllBindings(ovl);
		}

		#endregion

		#region Colors

		private Brush _highlightBorderBrush;

		public Brush HighlightBorderBrush {
			get {
				// The brush is created on first read and reused afterwards, so a later change to
				// the setting is not picked up.
				if(this._highlightBorderBrush==null) {
					this._highlightBorderBrush=new SolidColorBrush(Settings.Default.DisplayInstanceFrameColor);
				}
				return (this._highlightBorderBrush);
			}
		}

		private Brush _strongCheckedBorderBrush;

		public Brush StrongCheckedBorderBrush {
			get {
				if(this._strongCheckedBorderBrush==null) {
					this._strongCheckedBorderBrush=new SolidColorBrush(Settings.Default.DisplaySelectedInstanceFrameColor);
				}
				return (this._strongCheckedBorderBrush);
			}
		}

		#endregion


		#region Event handlers

		private void ImageDetailView_Loaded(object sender, RoutedEventArgs e) {
			this.display.Focus();
		}

		private void display_ImageSourceChanged(object sender, ImageSourceChangedEventArgs e) {
			this.display.Focus();
			// A new image hides the add-new editor, sizes it for the new image and closes the name
			// popup.
			this.AddNewEditor.Visibility=System.Windows.Visibility.Hidden;
			this.AddNewEditor.ResizeForImage(e.NewValue);
			this.NameSelectionPopup.IsOpen=false;
		}

		/// <summary>
		/// Ask for a new (fresh) instance or for pasting into an existing one - if this model.
		/// </summary>
		private void OverlayCanvas_MouseClick(object sender, MouseClickEventArgs e) {
			var overlay=sender as DisplayCanvas;
			if(overlay==null)
				return;
			// Currently we allow left clicks only.
			if(e.Button!=MouseButton.Left)
				return;
			// Exit if we are not in point-and-click mode
			if(this.ViewModel.IsInPointAndClickMode==false)
				return;
			// Last popup still open?
			if(this.NameSelectionPopup.IsOpen)
				return;
			// Still editing?
			if(this.AddNewEditor.IsVisible)
				return;
			// Remember this spot for the following popup.
			this._popupOpenLocation=overlay.TranslatePointToImage(e.Position, PixelCoordinateSystem.PixelCenter);
			// Already too close to an existing instance?
			foreach(var instance in this.ViewModel.SelectedImage.Instances) {
				// The proximity test is a square, not a circle. With a radius of 10 and an
				// instance at (100,100), a click at (108,95) is rejected, while one at (111,100)
				// is accepted.
				var distance=new Point(Math.Abs(instance.Location.X-this._popupOpenLocation.X)
					, Math.Abs(instance.Location.Y-this._popupOpenLocation.Y));
				if(distance.X<=Settings.Default.TrainingExpectationRadius
						&& distance.Y<=Settings.Default.TrainingExpectationRadius)
					return;
			}
			// Setup model selecton list.
			this._popupItems.Clear();
			// Add 'add new' if neccessary.
			if(this._popupOpenLocation.X>0 && this._popupOpenLocation.Y>0
					&& this._popupOpenLocation.X<this.ViewModel.SelectedImage.Image.Width-2
					&& this._popupOpenLocation.Y<this.ViewModel.SelectedImage.Image.Height-2
					&& this.ViewModel.Project.CurrentTrainingSet.Models.Count<1) {
				this._popupItems.Add(Application.Current.FindResource("PolimagoSearch_String_AddNewModel") as string);
			}
			// Add existing models whose extraction areas contain the click position.
			foreach(var model in ViewModel.Models) {
				if(model.GetExtractableArea(this.ViewModel.SelectedImage).Contains(this._popupOpenLocation))
					this._popupItems.Add(model);
			}
			this.AvailableModels.ItemsSource=this._popupItems;
			if(this._popupItems.Count>0) {
				// Allows 30 units per entry plus one spare, so two entries give a MaxHeight of 90.
				this.ModelSelectionPopup.MaxHeight=30*(this._popupItems.Count+1);
				this.ModelSelectionPopup.IsOpen=true;
			}
		}

		private void AvailableModels_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			// The popup closes on any selection, and only the first added item decides the action.
			this.ModelSelectionPopup.IsOpen=false;
			if(e.AddedItems==null || e.AddedItems.Count<1)
				return;
			if(e.AddedItems[0] is ModelInfo) {
				// Just add an instance.
				var model=e.AddedItems[0] as ModelInfo;
				var param=new AddInstanceParameters(this.ViewModel.SelectedImage, model.Name
					, this._popupOpenLocation.ToPointD());
				this.ViewModel.AddInstanceCommand.Execute(param);
			}
			else if(e.AddedItems[0] is string) {
				// Select possible extraction area to complete the pipeline.
				this.AddNewEditor.FeatureX=Math.Round(this._popupOpenLocation.X);
				this.AddNewEditor.FeatureY=Math.Round(this._popupOpenLocation.Y);
				this.AddNewEditor.RectExtent=Stemmer.Cvb.Rect.CropExtent(this.AddNewEditor.RectExtent, new Point2D(
					(int)Math.Round(this._popupOpenLocation.X)
					, (int)Math.Round(this._popupOpenLocation.Y))
					, this.ViewModel.SelectedImage.Image.Size);
				this.AddNewEditor.Visibility=Visibility.Visible;
			}
		}
		#endregion

		private void display_Loaded(object sender, RoutedEventArgs e) {
			this._clickDetector=new ClickDetector(this.display.OverlayCanvas);
			// The detector is attached to the overlay canvas and feeds OverlayCanvas_MouseClick.
			this._clickDetector.EventFilter=MouseEventFilter.PerformAction;
			this._clickDetector.Policy=EventPolicy.AllowSingleHandler;
			this._clickDetector.MouseClick+=this.OverlayCanvas_MouseClick;
		}

		private void display_Unloaded(object sender, RoutedEventArgs e) {
			if(this._clickDetector!=null)
				this._clickDetector.Dispose();
			this._clickDetector=null;
		}

		private void ModelSelectionPopup_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
			this.ModelSelectionPopup.IsOpen=false;
		}

		private void display_KeyDown(object sender, KeyEventArgs e) {
			if(e.IsRepeat)
				return;
			// Exit if we are not in point-and-click mode
			if(this.ViewModel.IsInPointAndClickMode==false)
				return;
			// Exit if we are not editing an image.
			if(this.ViewModel.SelectedImage==null)
				return;
			// Currently we allow an instance to be selected only.
			if(this.ViewModel.SelectedInstance==null)
				return;
			// Make sure the instance is within the image.
			if(!this.ViewModel.SelectedImage.Instances.Contains(this.ViewModel.SelectedInstance))
				return;
			// Get the character corresponding to the pressed key (locale dependent - we hope?)
			var input=e.Key.ToChar();
			if(char.IsControl(input))
				return;
			if(char.IsWhiteSpace(input))
				return;
			if(char.IsSeparator(input))
				return;
			var inputAsString=new string(input, 1);
			// Make sure there is such a model.
			if(this.ViewModel.Models.Count(m => m.Name==inputAsString)<1)
				return;
			// Advance point and add instance.
			var selPt=this.ViewModel.SelectedInstance.Location
				+this.ViewModel.SelectedInstance.Model.AdvanceVector;
			this.ViewModel.AddInstanceCommand.Execute(new AddInstanceParameters(this.ViewModel.SelectedImage
				, inputAsString, selPt));
		}

		private void AddNewEditor_AddNewModel(object sender, AddNewModelEventArgs e) {
			// The stored location is reset to the editor's feature point, and the popup is placed
			// at that point's display coordinates.
			this._popupOpenLocation=new Point(this.AddNewEditor.FeatureX, this.AddNewEditor.FeatureY);
			var displayPos=this.display.TranslatePointFromImage(this._popupOpenLocation);
			this.NameSelectionPopup.HorizontalOffset=displayPos.X;
			this.NameSelectionPopup.VerticalOffset=displayPos.Y;
			this.NewModelName.Text=this.AddNewEditor.Text;
			this.NewModelName.SelectAll();
			this.NameSelectionPopup.IsOpen=true;
			this.NewModelName.Focus();
		}

		private void NewModelName_KeyDown(object sender, KeyEventArgs e) {
			// Only Return acts. It closes the popup and marks the key handled before passing the
			// name, image, stored location and editor extent to AddModelCommand.
			if(e.Key==Key.Return) {
				this.NameSelectionPopup.IsOpen=false;
				e.Handled=true;
				this.ViewModel.AddModelCommand.Execute(new AddModelParameters(this.NewModelName.Text ,this.ViewModel.SelectedImage
					, this._popupOpenLocation, this.AddNewEditor.RectExtent));
			}
		}

		/// <summary>
		/// For each overlay whose instance belongs to the updated model, the four bound properties
		/// re-read their sources, so the feature point, frame and label follow the model change.
		/// </summary>
		private void ModelUpdated(object sender, ModelUpdatedEventArgs e) {
			foreach(var container in this.display.Items) {
				var displayedModel=container as InstanceOverlay;
				if(displayedModel==null)
					continue;
				var dataModel=displayedModel.DataContext as InstanceInfo;
				if(dataModel==null || dataModel.Model!=e.Model)
					continue;
				var bindingExpressions=new BindingExpressionBase[] {
					BindingOperations.GetBindingExpressionBase(displayedModel, FeatureOverlay.FeatureXProperty)
					, BindingOperations.GetBindingExpressionBase(displayedModel, FeatureOverlay.FeatureYProperty)
					, BindingOperations.GetBindingExpressionBase(displayedModel, ModelFrameOverlay.RectExtentProperty)
					, BindingOperations.GetBindingExpressionBase(displayedModel, LabeledRectOverlay.TextProperty)
				};
				foreach(var be in bindingExpressions)
					be.UpdateTarget();
			}
		}
	}
}
