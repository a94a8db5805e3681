/*
 * Drives the editing of a training set for a pattern classifier and the search tests run with it
 * in a WPF ribbon application. Observable collections mirror the current project's images, models
 * and instances, and are rebuilt whenever the project raises its collection events. Commands let
 * ribbon buttons and list views add images, models and instances, learn, load and save a
 * classifier, and run searches on the image shown in the main pool display. Consistency checks run
 * on thread-pool threads and store suggested candidates per image in a locked dictionary; the UI
 * thread shows a limited window of them for the selected image. The Project import must be set
 * before most members are used, because nearly all of them go through Project.CurrentTrainingSet.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;
using Stemmer.Cvb.Collections.Generic;
using Stemmer.Cvb.Minos;
using Stemmer.Cvb.Utilities;
using Stemmer.Cvb.Wpf;
using Stemmer.Cvb.Wpf.Adorners;
using Stemmer.Cvb.Wpf.Controls;
using Stemmer.Cvb.Wpf.Overlays;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using TeachBench.Base;
using TeachBench.Base.Behaviors;
using TeachBench.Base.Interactivity;
using TeachBench.Base.Progress;
using TeachBench.Base.ViewModels;
using TeachBench.Minos.Overlays;
using TeachBench.Minos.Properties;
using TeachBench.Minos.Views;
using DialogResult = System.Windows.Forms.DialogResult;
using Image = Stemmer.Cvb.Image;
using Localization = TeachBench.Base.Localization;
using InstanceInfo = Stemmer.Cvb.Minos.TrainingSet.InstanceInfo;
using ModelInfo = Stemmer.Cvb.Minos.TrainingSet.ModelInfo;
using TrainingSetImage = Stemmer.Cvb.Minos.TrainingSet.ImageInfo;
using TrainingSetObject = Stemmer.Cvb.Minos.TrainingSet.TrainingSetObject;

namespace TeachBench.Minos.ViewModels
{
	/// <summary>
	/// Class representing a training set.
	/// </summary>
	[Export]
	public class TrainingSetViewModel : BindableBase
	{

		#region fields

		/// <summary>
		/// Written from a worker thread through IsConsistencyCheckRunning, whose setter marshals
		/// the change to the UI thread.
		/// </summary>
		private bool _isConsistencyCheckRunning = false;

        /// <summary>
        /// When true, every ImageDataUpdated event of the main pool display triggers a new
        /// SearchAll on the refreshed image.
        /// </summary>
        private bool _searchOnNewImage = false;

		/// <summary>
		/// This flag and _isInPointAndClickMode exclude each other: the setters clear one when the
		/// other is turned on, but both may be false at once.
		/// </summary>
		private bool _isInEditDontCareMode = false;

		private bool _isInPointAndClickMode = true;

		/// <summary>
		/// Backing field of SelectedImage; UpdateVisibleInstances and UpdateVisibleCandidates read
		/// it directly.
		/// </summary>
		private TrainingSetImage _selectedImage = default(TrainingSetImage);

		private ModelInfo _selectedModel = default(ModelInfo);

		/// <summary>
		/// Mirror of the selected model's advance vector. The SelectedModel setter loads these
		/// fields through SetProperty so that the AdvanceVectorX/Y setters, which write back and
		/// mark the training set modified, are not run on a mere selection change.
		/// </summary>
		private double _advanceVectorX = 0.0;
		private double _advanceVectorY = 0.0;

		/// <summary>
		/// The classifier used by all search commands. It is owned here: assigning Classifier
		/// disposes the previous one.
		/// </summary>
		private Classifier _clf = null;
		/// <summary>
		/// Set after learning and cleared after a save or an explicit discard;
		/// CheckForUnsavedClassifier prompts while it is true.
		/// </summary>
		private bool _clfDirty = false;

	    /// <summary>
	    /// Resolved lazily by the MaskEditorTabGroup getter on first use.
	    /// </summary>
	    private MaskEditorTabGroup _maskEditorTabGroup;

		/// <summary>
		/// Consistency-check candidates per training-set image, each list sorted by quality in
		/// descending order. Worker threads write it under a lock, and the UI thread reads it to
		/// fill CandidatesInSelectedImage.
		/// </summary>
		private Dictionary<TrainingSetImage, List<SearchResult>> _candidates = new Dictionary<TrainingSetImage, List<SearchResult>>();

		#endregion

		#region constructors / destructors

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public TrainingSetViewModel()
        {
            // False means that selection changes activate the matching detail view in the
            // project's detail region.
            SkipViewChanges = false;

            // The handler closes the image detail view when this collection becomes empty, so no
            // detail view stays open for an image that is gone.
            TrainingSetImages = new ObservableCollection<TrainingSetImageViewModel>();
            ((INotifyCollectionChanged)TrainingSetImages).CollectionChanged += TrainingSetImages_CollectionChanged;

            // Instances holds the instances of the selected model, while InstancesInSelectedImage
            // and CandidatesInSelectedImage hold the instances and the visible candidates of the
            // selected image.
            Models = new ObservableCollection<ModelInfo>();
            Instances = new ObservableCollection<InstanceInfo>();
            InstancesInSelectedImage = new ObservableRangeCollection<InstanceInfo>();
            CandidatesInSelectedImage = new ObservableRangeCollection<SearchResult>();

            // Commands without a can-execute predicate are always enabled; their handlers check
            // their own arguments.
            ImageListClickCommand = new DelegateCommand<object>(OnImageListClick);
            ModelListClickCommand = new DelegateCommand<object>(OnModelListClick);
            SortModelListCommand = new DelegateCommand<object>(OnSortModelList);
            RemoveElementCommand = new DelegateCommand<TrainingSetObject>(OnRemoveElement);
            DiscardCandidateCommand = new DelegateCommand<DiscardCandidateParameters>(OnDiscardCandidate);
            CommitCandidateCommand = new DelegateCommand<CommitCandidateParameters>(OnCommitCandidate);
            AddInstanceCommand = new DelegateCommand<AddInstanceParameters>(OnAddInstance);
            CopyImageCommand = new DelegateCommand<TrainingSetObject>(OnCopyImage);
            CopyImageWithOverlayCommand = new DelegateCommand<TrainingSetObject>(OnCopyImageWithOverlay);
            SaveImageCommand = new DelegateCommand<TrainingSetObject>(OnSaveImage);
            SetGlobalAdvanceVectorCommand = new DelegateCommand<ModelInfo>(OnSetGlobalAdvanceVector);

            // Commands with a predicate re-evaluate it only when RaiseCanExecuteChanged is called,
            // which happens in UpdateUI, in the selection setters and in the collection-change
            // handlers.
            AddToTrainingSetCommand = new DelegateCommand<object>(OnAddToTrainingSet, CanExecuteAddToTrainingSet);
            ToggleTrainSelectCommand = new DelegateCommand<object>(OnToggleTrainSelect, CanExecuteToggleTrainSelect);
            ToggleEditDontCareCommand = new DelegateCommand<object>(OnToggleEditDontCare, CanExecuteToggleEditDontCare);
            // Reuses UpdateVisibleCandidates, so pressing the show/hide toggle rebuilds the
            // visible candidate list from the setting the button is bound to.
            ToggleShowSuggestionsCommand = new DelegateCommand(UpdateVisibleCandidates);
            FindSuggestionsCommand = new DelegateCommand(OnFindSuggestions, CanExecuteFindSuggestions);

            // execute if the training set contains any instance
            LearnClassifierCommand = DelegateCommand.FromAsyncHandler(OnLearnClassifier, CanExecuteLearnClassifier);

            // execute at any time regardless of the state of TrainingSet and currently displayed image. OnLoad clf will first ask for any unsaved clf
            LoadClassifierCommand = new DelegateCommand(OnLoadClassifier);

            // executes only if there exists an in-memory Classifier object
            SaveClassifierCommand = new DelegateCommand(OnSaveClassifier, CanSaveClassifier);
            // Both classifier commands need an in-memory classifier and are refreshed after a
            // learn or a load.
            ShowClfPropertiesCommand = new DelegateCommand(OnShowClfProperties, CanShowClfProperties);
            ShowTrainingSetPropertiesCommand = new DelegateCommand(OnShowTrainingSetProperties);
            // Enabled only while at least one candidate is visible; UpdateVisibleCandidates and
            // OnDiscardCandidate raise its CanExecuteChanged.
            CommitAllVisibleCandidatesCommand = new DelegateCommand(OnCommitAllVisibleCandidates, CanCommitAllVisibleCandidates);

            // All five search commands share one predicate: a compatible image in the image pool
            // and a classifier.
            SearchAllCommand = new DelegateCommand(OnSearchAll, CanExecuteSearchCommand);
            ToggleSearchAllRepetitiveCommand = new DelegateCommand<object>(OnToggleSearchAllRepetitive);

            SearchFirstCommand = new DelegateCommand(OnSearchFirst, CanExecuteSearchCommand);
            SearchBestCommand = new DelegateCommand(OnSearchBest, CanExecuteSearchCommand);
            SearchOptimumCommand = new DelegateCommand(OnSearchOptimum, CanExecuteSearchCommand);
            ReadTokenCommand = new DelegateCommand(OnReadToken, CanExecuteSearchCommand);
            AddModelCommand = new DelegateCommand<AddModelParameters>(OnAddModel);
            CreateInvariantsCommand = new DelegateCommand(OnCreateInvariants, CanExecuteCreateInvariants);

            // Drop and drag-over handlers for the training-set image list; both accept only data
            // stored under the "CvbImage" format.
            ImagesViewDropCommand = new DelegateCommand<DragEventArgs>(OnImagesViewDrop);
            ImagesViewDragOverCommand = new DelegateCommand<DragEventArgs>(OnImagesViewDragOver);

            // Assigning through the private setter hooks the display's image, mouse and load
            // events and creates the drag rectangle adorner.
            MainPoolDisplay = ServiceLocator.Current.GetInstance<Display>("Shell:Pool:MainDisplay");

            StatusReporter = ServiceLocator.Current.GetInstance<IStatusReporter>();

            // Must come after the commands are created, because UpdateUI casts the command
            // properties to their concrete DelegateCommand types.
            InitializeCommandBindings();
        }

		#endregion

		#region event processing

		/// <summary>
		/// Fires for every change of the image list. Only when the list becomes empty, for example
		/// after a Clear in UpdateImages, is the image detail view deactivated.
		/// </summary>
		private void TrainingSetImages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		    if (TrainingSetImages.Count == 0 && Project.ImageDetailView != null)
                Project.ProjectDetailRegion.Deactivate(Project.ImageDetailView);
		}

        /// <summary>
        /// Two sources change the can-execute state of the pool-image-dependent commands: a change
        /// of the images provided by the image pool, and a change of SelectedModel.
        /// </summary>
        private void InitializeCommandBindings()
        {
            // register for pool images changed event
            ServiceLocator.Current.GetInstance<IImageProvider>("ImagePool").ProvidedImagesChanged += (sender, e) => UpdateUI();
            // register for selected model changed event
            base.PropertyChanged += new PropertyChangedEventHandler((sender, e) => { if (e.PropertyName == "SelectedModel") UpdateUI(); });
        }

        /// <summary>
        /// Re-queries the add, toggle and search commands. The casts must match the types created
        /// in the constructor: the generic DelegateCommand&lt;object&gt; for commands with a
        /// parameter, the plain DelegateCommand for the others.
        /// </summary>
        private void UpdateUI()
        {
            ((DelegateCommand<object>)AddToTrainingSetCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)ToggleTrainSelectCommand).RaiseCanExecuteChanged();
            ((DelegateCommand<object>)ToggleEditDontCareCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)SearchAllCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)SearchBestCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)SearchFirstCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)SearchOptimumCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ReadTokenCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Starts a drag that defines the search area of interest. It reacts only to a left-button
        /// press directly on the overlay canvas of an image without an overlay mask, and only when
        /// a search could run on that image.
        /// </summary>
        private void MainPoolDisplay_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState != MouseButtonState.Pressed)
                return;
            if (e.ChangedButton != MouseButton.Left)
                return;
            if (!MainPoolDisplay.OverlayCanvas.IsMouseDirectlyOver)
                return;
            if (MainPoolDisplay.Image == null)
                return;
            if (MainPoolDisplay.Image.HasOverlayMask)
                return;

            // An area is only offered when it could be searched: the image must pass
            // IsCompatibleImage and a classifier must be loaded.
            if (MainPoolDisplay.Image == null || !IsCompatibleImage(MainPoolDisplay.Image) || Classifier == null)
                return;

            // The previous area and its results are removed first; GetSearchTestAOI uses the first
            // Area2DOverlay it finds, so only one should remain on the display.
            MainPoolDisplay.Items.RemoveAll<Area2DOverlay>();
            MainPoolDisplay.Items.RemoveAll<ResultOverlay>();
            
            // The press position is converted from display coordinates into image pixel
            // coordinates, and the corner is floored to whole pixels: a press at (12.7, 40.2) puts
            // P0 at (12, 40).
            _mouseDownPosition = e.GetPosition(MainPoolDisplay);
            _mouseDownPosition = MainPoolDisplay.TranslatePointToImage(_mouseDownPosition);
            if (DragRect != null)
                DragRect.P0 = new Point(Math.Floor(_mouseDownPosition.X), Math.Floor(_mouseDownPosition.Y));

            // Marking the event handled keeps later handlers on the routed event from reacting to
            // this press.
            e.Handled = true;
        }

        /// <summary>
        /// Starts as (NaN, NaN) and is written only by MainPoolDisplay_MouseDown.
        /// </summary>
        Point _mouseDownPosition = new Point(double.NaN, double.NaN);

        /// <summary>
        /// The adorner layer exists only once the display is in the visual tree, so the drag
        /// rectangle is created here. The MainPoolDisplay setter also calls this directly with a
        /// null argument when the display is already loaded, which is why the argument is checked
        /// before it is marked handled.
        /// </summary>
        void MainDisplay_Loaded(object sender, RoutedEventArgs e)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(_display);
            if (layer != null)
            {
                DragRect = new RectangleAdorner(_display) { PixelCoordinateSystem = PixelCoordinateSystem.Display };
                DragRect.LostMouseCapture += DragRect_LostMouseCapture;
                layer.Add(DragRect);
            }

            if (e != null)
                e.Handled = true;
        }

        /// <summary>
        /// Runs when the drag rectangle releases the mouse. Both corners are converted back to
        /// canvas units and their distance is compared with the shell setting
        /// MinimumDragActionDelta: with corners (10,10) and (13,14) the length is 5, so a threshold
        /// of 8 treats the gesture as a click and creates no area.
        /// </summary>
        void DragRect_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if ((MainPoolDisplay.OverlayCanvas.TranslatePointFromImage(DragRect.P1) - MainPoolDisplay.OverlayCanvas.TranslatePointFromImage(DragRect.P0)).Length >= ShellSettings.GetValue<int>("MinimumDragActionDelta"))
            {
                // The rectangle is given by three corners: P0, the point below it at P1's height
                // and the point beside it at P1's width, which makes an axis-parallel box.
                Area2DOverlay overlay = new Area2DOverlay(DragRect.P0, new Point(DragRect.P0.X, DragRect.P1.Y), new Point(DragRect.P1.X, DragRect.P0.Y));
                overlay.Stroke = new SolidColorBrush(Properties.Settings.Default.SearchAoiColor);
                overlay.StrokeThickness = 2.0;
                // Clicking the finished area clears the old results and searches again inside it.
                overlay.MouseLeftButtonUp += (s, evtArgs) =>
                {
                    MainPoolDisplay.Items.RemoveAll<ResultOverlay>();
                    if (CanExecuteSearchCommand())
                        OnSearchAll();
                };
                MainPoolDisplay.Items.Add(overlay);
                // A new area is searched at once whenever a search is possible.
                if (CanExecuteSearchCommand())
                    OnSearchAll();
            }
        }

        /// <summary>
        /// Fires when the pixels of the shown image change. Old results always go; with
        /// SearchOnNewImage set, the new pixels are searched at once, which gives a repeated search
        /// on a stream of images.
        /// </summary>
        private void MainPoolDisplay_ImageDataUpdated(object sender, RoutedEventArgs e)
        {
            MainPoolDisplay.Items.RemoveAll<ResultOverlay>();
            if (SearchOnNewImage && CanExecuteSearchCommand())
                OnSearchAll();
        }

        /// <summary>
        /// The drawn area is kept only when old and new bitmaps both exist, have the same pixel
        /// size and the new image is still compatible. Switching from a 640x480 image to a 1024x768
        /// one removes the area, because its coordinates no longer fit.
        /// </summary>
        private void MainPoolDisplay_ImageSourceChanged(object sender, ImageSourceChangedEventArgs e)
        {
            var oldBmp = e.OldValue;
            var newBmp = e.NewValue;

            if (oldBmp == null || newBmp == null || oldBmp.PixelWidth != newBmp.PixelWidth || oldBmp.PixelHeight != newBmp.PixelHeight || !IsCompatibleImage(MainPoolDisplay.Image))
                MainPoolDisplay.Items.RemoveAll<Area2DOverlay>();
        }

		#endregion

		#region properties

        /// <summary>
        /// Stored on the current training set as a non-integer value and truncated to int when
        /// read. A change marks the current project dirty; if no project manager or no current
        /// project is found, the null-conditional calls skip the flag.
        /// </summary>
        public int ExpectationRadius
        {
            get
            {
                return (int)Project.CurrentTrainingSet.ExpectationRadius;
            }
            set
            {
                if (ExpectationRadius == value)
                    return;

                Project.CurrentTrainingSet.ExpectationRadius = value;

                ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
            }
        }

        /// <summary>
        /// Exact double comparison: only a value that differs in any bit is written and marks the
        /// project dirty.
        /// </summary>
        public double CorrelationThreshold
        {
            get { return Project.CurrentTrainingSet.CorrelationThreshold; }

            set
            {
                if (CorrelationThreshold == value)
                    return;

                Project.CurrentTrainingSet.CorrelationThreshold = value;

                ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
            }
        }

        /// <summary>
        /// PerformConsistencyCheck sets this from a thread-pool thread. The setter compares first
        /// and then raises PropertyChanged through Dispatcher.Invoke, which blocks the worker until
        /// the UI thread has handled the change.
        /// </summary>
        public bool IsConsistencyCheckRunning
        {
            get
            {
                return _isConsistencyCheckRunning;
            }
            set
            {
                if (value != _isConsistencyCheckRunning)
                    Application.Current.Dispatcher.Invoke(() => SetProperty(ref _isConsistencyCheckRunning, value, nameof(IsConsistencyCheckRunning)));
            }
        }

		/// <summary>
		/// Null until the display has loaded and again after the display is replaced, so every user
		/// checks it before touching it.
		/// </summary>
		public RectangleAdorner DragRect { get; private set; }

		/// <summary>
		/// Bound two-way to the train-and-select ribbon toggle. Turning it on turns edit-don't-care
		/// mode off; turning it off leaves the other mode as it is.
		/// </summary>
		public bool IsInPointAndClickMode
		{
			get
            { 
                return _isInPointAndClickMode; 
            }
            set
            {
                if (value == _isInPointAndClickMode)
                    return;

                SetProperty(ref _isInPointAndClickMode, value, nameof(IsInPointAndClickMode));

                if (value)
                    IsInEditDontCareMode = false;
            }
        }

        /// <summary>
        /// Bound two-way to the repetitive-search ribbon toggle and read by
        /// MainPoolDisplay_ImageDataUpdated.
        /// </summary>
        public bool SearchOnNewImage 
        {
            get { return _searchOnNewImage; }
            set
            {
                if (value == _searchOnNewImage)
                    return;

                SetProperty(ref _searchOnNewImage, value, nameof(SearchOnNewImage));
            }

        }

		/// <summary>
		/// Bound two-way to the edit-don't-care toggle. The two mode setters call each other, and
		/// the equality check at their start ends the loop: setting this true sets the other false,
		/// whose setter then leaves this one alone because it only acts on true.
		/// </summary>
		public bool IsInEditDontCareMode
		{
			get
            {
                return _isInEditDontCareMode; 
            }
            set
            {
                if (value == _isInEditDontCareMode)
                    return;

                if (SetProperty(ref _isInEditDontCareMode, value, nameof(IsInEditDontCareMode)))
                {
                    if (value)
                        IsInPointAndClickMode = false;

                    ((RibbonContextualTabGroupData)MaskEditorTabGroup).IsVisible = _isInEditDontCareMode;

                    // The contextual tab is found by its exact header text, so the header in the
                    // tab group must read the same string.
                    var selectedTab = ((RibbonContextualTabGroupData)MaskEditorTabGroup).TabDataCollection
                        .Where(t => t.ContextualTabGroupHeader == "Mask Editor")
                        .FirstOrDefault();
                    selectedTab.IsSelected = _isInEditDontCareMode;
                }
		    }
		}

		/// <summary>
		/// The currently selected instance on an image.
		/// </summary>
		public InstanceInfo SelectedInstance
		{
			get
            {
                return _selectedInstance; 
            }
			// Selecting an instance also selects its source image, which refreshes the visible
			// instances and candidates of that image. Setting null changes nothing else, so the
			// image stays selected.
			set
            {
                if (_selectedInstance == value)
                    return;

                SetProperty(ref _selectedInstance, value, nameof(SelectedInstance));

                if (_selectedInstance != null)
                {
                    // make sure that the parent image is selected
                    SelectedImage = _selectedInstance.SourceImage;

                    if (!SkipViewChanges)
                        // make sure the Image Detail View is activated
                        Project.ProjectDetailRegion.Activate(Project.ImageDetailView);
                }
            }
		}

        /// <summary>
        /// The SelectedModel setter clears this field directly, so clearing it there raises no
        /// PropertyChanged for SelectedInstance.
        /// </summary>
        private InstanceInfo _selectedInstance;

        /// <summary>
		/// The currently selected image.
		/// </summary>
		public TrainingSetImage SelectedImage
		{
			get
            {
                return _selectedImage;
            }
            // The order matters: the detail view is activated first, then the instance and
            // candidate lists are rebuilt for the new image, and finally the two commands that
            // depend on the selected image are re-queried. A null image still runs the rebuilds,
            // which empties both lists.
            set
            {
                if (value == _selectedImage)
                    return;

                SetProperty(ref _selectedImage, value, nameof(SelectedImage));

                if (_selectedImage != null && !SkipViewChanges)
                    // make sure the Image Detail View is activated
                    Project.ProjectDetailRegion.Activate(Project.ImageDetailView);

                UpdateVisibleInstances();

                UpdateVisibleCandidates();
                
                (FindSuggestionsCommand as DelegateCommand)?.RaiseCanExecuteChanged();
                (CreateInvariantsCommand as DelegateCommand)?.RaiseCanExecuteChanged();
            }
        }

		/// <summary>
		/// The currently selected model.
		/// </summary>
		public ModelInfo SelectedModel
		{
			get
            {
                return _selectedModel;
            }
			// SelectedModelChanging fires before the field changes, so listeners still see the old
			// model. After the change, the origin properties are re-notified, the selected
			// instance is cleared without notification, and Instances is refilled. A
			// PropertyChanged subscription made in InitializeCommandBindings also runs UpdateUI
			// for every real change.
			set
            {
                if (_selectedModel == value)
                    return;

                OnSelectedModelChanging();

                SetProperty(ref _selectedModel, value, nameof(SelectedModel));

                OnPropertyChanged(() => SelectedModelOriginX);
                OnPropertyChanged(() => SelectedModelOriginY);

                if (_selectedModel != null)
                {
                    if (!SkipViewChanges)
                        // make sure the Model Detail View is activated
                        Project.ProjectDetailRegion.Activate(Project.ModelDetailView);

                    _selectedInstance = null;
                }

                UpdateInstances(_selectedModel);

                if (_selectedModel != null)
                {   
                    // The advance vector is copied into the fields through SetProperty, not
                    // through the AdvanceVectorX/Y setters, so selecting a model never marks the
                    // training set modified.
                    SetProperty(ref _advanceVectorX, _selectedModel.AdvanceVector.X, "AdvanceVectorX");
                    SetProperty(ref _advanceVectorY, _selectedModel.AdvanceVector.Y, "AdvanceVectorY");
                }
                else
                {
                    // Without a model the public setters run, but they find SelectedModel null and
                    // write nothing back.
                    AdvanceVectorX = 0.0;
                    AdvanceVectorY = 0.0;
                }
            }
		}

        /// <summary>
        /// Don't switch between application modes or select a model/image when this value is true
        /// </summary>
        public bool SkipViewChanges
        {
            get;
            set;
        }

        /// <summary>
        /// Returns NaN when no model is selected, so a bound field shows no number. The setter
        /// needs a selected model and replaces the whole Origin point, keeping the Y value.
        /// </summary>
        public double SelectedModelOriginX 
        {
            get 
            {
                if (SelectedModel == null)
                    return double.NaN;
                else
                    return SelectedModel.Origin.X;
            }
            set
            {
                if (value != SelectedModel.Origin.X)
                {
                    SelectedModel.Origin = new Point2Dd(value, SelectedModel.Origin.Y);
                    OnPropertyChanged(() => SelectedModelOriginX);
                }
            }
        }

        /// <summary>
        /// Same as SelectedModelOriginX for the vertical coordinate; only Y of the origin is
        /// replaced.
        /// </summary>
        public double SelectedModelOriginY 
        {
            get
            {
                if (SelectedModel == null)
                    return double.NaN;
                else
                    return SelectedModel.Origin.Y;
            }
            set
            {
                if (value != SelectedModel.Origin.Y)
                {
                    SelectedModel.Origin = new Point2Dd(SelectedModel.Origin.X, value);
                    OnPropertyChanged(() => SelectedModelOriginY);
                }
            }
        }

        /// <summary>
        /// Stores the value, then writes it to the selected model only when it differs. If the
        /// model's vector is (5, 0), setting 5 changes nothing, and setting 7 makes it (7, 0) and
        /// marks the training set modified.
        /// </summary>
        public double AdvanceVectorX
		{
			get
			{
				return _advanceVectorX;
			}
			set
			{
                SetProperty(ref _advanceVectorX, value, "AdvanceVectorX");

				if (SelectedModel != null)
				{
					if (SelectedModel.AdvanceVector.X != _advanceVectorX)
					{
                        SelectedModel.AdvanceVector = new Point2Dd(_advanceVectorX, SelectedModel.AdvanceVector.Y);
                        Project.CurrentTrainingSet.IsModified = true;
					}
				}
			}
		}

		/// <summary>
		/// Same as AdvanceVectorX for the vertical component; the X component of the model's vector
		/// is kept.
		/// </summary>
		public double AdvanceVectorY
		{
			get
			{
				return _advanceVectorY;
			}
			set
			{
				SetProperty(ref _advanceVectorY, value, "AdvanceVectorY");

				if (SelectedModel != null)
				{
					if (SelectedModel.AdvanceVector.Y != _advanceVectorY)
					{
                        SelectedModel.AdvanceVector = new Point2Dd(SelectedModel.AdvanceVector.X, _advanceVectorY);
						Project.CurrentTrainingSet.IsModified = true;
					}
				}
			}
		}

        /// <summary>
        /// The classifier.
        /// </summary>
		public Classifier Classifier
		{
			get { return _clf; }
			// The old classifier is disposed before the new one is stored, so no other code may
			// keep using a classifier after it has been replaced here.
			set
			{
				if (_clf != null)
					_clf.Dispose();
				SetProperty(ref _clf, value, "Classifier");
            }
		}

        /// <summary>
        /// Flag indicating whether the current classifier differs from its latest save on disk.
        /// </summary>
        public bool ClassifierDirty
        {
            // CheckForUnsavedClassifier reads this flag; OnLearnClassifier sets it, and a save or
            // a "No" answer in the prompt clears it.
            get { return _clfDirty; }
            set { SetProperty(ref _clfDirty, value, "ClassifierDirty"); }
        }

	    /// <summary>
	    /// Resolved from the service locator on first access and cached afterwards;
	    /// IsInEditDontCareMode casts it to RibbonContextualTabGroupData to show and select its
	    /// tab.
	    /// </summary>
	    public MaskEditorTabGroup MaskEditorTabGroup
	    {
	        get
	        {
	            if (_maskEditorTabGroup == null)
	                _maskEditorTabGroup = ServiceLocator.Current.GetInstance<MaskEditorTabGroup>();
	            return _maskEditorTabGroup;
	        }
	    }

		#endregion

		/// <summary>
		/// Back-reference to parent plug-in instance.
		/// </summary>
		[Import("Teach.Minos.CurrentProject", typeof(Project))]
		public Project Project
		{
			get
            {
                return _project;
            }

			// Swaps the project the view model follows. The old project's collection events and
			// the pool editor visibility handler are detached, the new project's are attached, and
			// all three mirrored collections are rebuilt. The ribbon is built only once the
			// project raises Presented, the Closing handler asks about an unsaved classifier
			// without offering a cancel, and Closed clears the overlays and sets MainPoolDisplay
			// to null, which detaches the display.
			internal set
            {
                if (_project == value)
                    return;
                if (_project != null)
                {
                    _project.ImageCollectionChanged -= ImageCollectionChangedHandler;
                    _project.ModelCollectionChanged -= ModelCollectionChangedHandler;
                    _project.InstanceCollectionChanged -= InstanceCollectionChangedHandler;
                    ServiceLocator.Current.GetInstance<UserControl>("ImagePoolEditorView").IsVisibleChanged -= OnImagePoolVisibilityChanged;
                }

                _project = value;

                _project.ImageCollectionChanged += ImageCollectionChangedHandler;
                _project.ModelCollectionChanged += ModelCollectionChangedHandler;
                _project.InstanceCollectionChanged += InstanceCollectionChangedHandler;
                _project.Presented += (sender, e) =>
                {
                    ConfigureRibbon();
                    ServiceLocator.Current.GetInstance<UserControl>("ImagePoolEditorView").IsVisibleChanged += OnImagePoolVisibilityChanged;
                };
                _project.Closing += (sender, e) => CheckForUnsavedClassifier(false);
                _project.Closed += (sender, e) =>
                {
                    if (MainPoolDisplay != null)
                    {
                        MainPoolDisplay.Items.RemoveAll<ResultOverlay>();
                        MainPoolDisplay.Items.RemoveAll<Area2DOverlay>();
                        MainPoolDisplay = null;
                    }
                };

                UpdateImages(null);
                UpdateModels();
                UpdateInstances(null);
            }
		}

        /// <summary>
        /// When the image pool editor becomes visible, both selections are cleared. The setters
        /// then empty the visible instance, candidate and model-instance lists, so nothing from the
        /// training set stays shown beside the pool.
        /// </summary>
        void OnImagePoolVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                SelectedImage = null;
                SelectedModel = null;
            }
        }

        /// <summary>
        /// Back referece to settings in "Teach.Minos" namespace.
        /// </summary>
		[Import("Teach.Minos", typeof(ISettingsContainer))]
        public SettingsContainer MinosSettings
        {
            // Supplies the search density, locality, quality threshold and OCR radius used by the
            // search commands.
            get { return _minosSettings; }
            set { _minosSettings = value; }
        }

        /// <summary>
        /// Back referece to settings in "Shell" namespace.
        /// </summary>
        [Import("Shell", typeof(ISettingsContainer))]
        public ISettingsContainer ShellSettings { get; private set; }

        /// <summary>
        /// Resolved once in the constructor; every command reports its outcome through it.
        /// </summary>
        public IStatusReporter StatusReporter { get; private set; }

		public Display MainPoolDisplay
		{
			get
            { 
                return _display; 
            }
            // Replacing a display detaches all four handlers from the old one, removes its drawn
            // area and takes the drag rectangle off its adorner layer. The new display gets the
            // handlers, and because Loaded does not fire again for a display that is already
            // loaded, the handler is then called directly.
            private set
            {
                if (_display != value && _display != null)
                {
                    _display.ImageSourceChanged -= MainPoolDisplay_ImageSourceChanged;
                    _display.ImageDataUpdated -= MainPoolDisplay_ImageDataUpdated;
                    _display.MouseDown -= MainPoolDisplay_MouseDown;
                    _display.Loaded -= MainDisplay_Loaded;

                    _display.Items.RemoveAll<Area2DOverlay>();

                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(_display);
                    if (layer != null && DragRect != null)
                        { layer.Remove(DragRect); }
                    if (DragRect != null)
                        DragRect.LostMouseCapture -= DragRect_LostMouseCapture;
                    DragRect = null;
                }

                _display = value;

                if (value != null)
                {
                    _display.ImageSourceChanged += MainPoolDisplay_ImageSourceChanged;
                    _display.ImageDataUpdated += MainPoolDisplay_ImageDataUpdated;
                    _display.MouseDown += MainPoolDisplay_MouseDown;
                    _display.Loaded += MainDisplay_Loaded;
                    if (_display.IsLoaded)
                        MainDisplay_Loaded(_display, null);
                }
            }
		}

		/// <summary>
		/// Instances of the selected model, refilled by UpdateInstances.
		/// </summary>
		public ObservableCollection<InstanceInfo> Instances { get; private set; }

		#region helper

		/// <summary>
		/// Rebuilds Instances from the model's own instance list. A null model, or a project
		/// without a training set, leaves the collection empty.
		/// </summary>
		internal void UpdateInstances(ModelInfo model)
		{
			Instances.Clear();
			if (Project != null && Project.CurrentTrainingSet != null && model != null)
				foreach (InstanceInfo info in model.Instances)
					Instances.Add(info);
		}

		#endregion

		#region properties

		/// <summary>
		/// A collection of all models of the training set.
		/// </summary>
		public ObservableCollection<ModelInfo> Models { get; private set; }

		#region helper

		/// <summary>
		/// Rebuilds Models from the training set; the collection is empty while no project or
		/// training set exists.
		/// </summary>
		private void UpdateModels()
		{
			Models.Clear();
			if (Project != null && Project.CurrentTrainingSet != null)
				foreach (ModelInfo model in Project.CurrentTrainingSet.Models)
					Models.Add(model);
		}

		#endregion

		/// <summary>
		/// A collection of all images of the training set.
		/// </summary>
        public ObservableCollection<TrainingSetImageViewModel> TrainingSetImages { get; private set; }

		#region helper

		/// <summary>
		/// Only runs on the UI thread; a call from any other thread returns at once. An
		/// ImageAddedEventArgs appends a single view model for the new image; any other argument,
		/// including null, clears the list and rebuilds it from every image of the training set.
		/// </summary>
		private void UpdateImages(EventArgs e)
		{
            if (!Application.Current.Dispatcher.CheckAccess())
                return;

			if (e is ImageAddedEventArgs)
			{
				var args = e as ImageAddedEventArgs;
				TrainingSetImages.Add(new TrainingSetImageViewModel(args.NewImage, Project.CurrentTrainingSet));
			}
			else
			{
				TrainingSetImages.Clear();
				if (Project != null && Project.CurrentTrainingSet != null)
					foreach (TrainingSetImage img in Project.CurrentTrainingSet.Images)
						TrainingSetImages.Add(new TrainingSetImageViewModel(img, Project.CurrentTrainingSet));
			}
		}

		#endregion

        /// <summary>
        /// A collection of all instances of the selected images.
        /// </summary>
        public ObservableRangeCollection<InstanceInfo> InstancesInSelectedImage { get; private set; }

		/// <summary>
		/// A collection of all candidates of the selected image.
		/// </summary>
		public ObservableRangeCollection<SearchResult> CandidatesInSelectedImage { get; private set; }

		#region create invariants

		public ICommand CreateInvariantsCommand { get; private set; }

		/// <summary>
		/// Opens the transformations dialog and, after a confirmation, applies every chosen
		/// transformation to every image and its instances on a thread-pool thread. The GUI lists
		/// are rebuilt on the UI thread afterwards, because UpdateImages ignores calls from other
		/// threads.
		/// </summary>
		protected void OnCreateInvariants()
		{
			// ask for transformations to be carried out
			TransformationsWindow transformationsWindow = new TransformationsWindow();
			if (!transformationsWindow.ShowDialog().GetValueOrDefault())
				return;

			// With PreventNewModels the correlation threshold is set to zero while the
			// transformations run; the saved value is restored on the UI thread once they are
			// done.
			double correlationThreshold = Project.CurrentTrainingSet.CorrelationThreshold;
			if (transformationsWindow.PreventNewModels)
				Project.CurrentTrainingSet.CorrelationThreshold = 0.0;

			// The images are copied to an array first, so the worker does not iterate the training
			// set's collection while it changes.
			var images = Project.CurrentTrainingSet.Images.ToArray();
			ProgressManager.Show();
            ThreadPool.QueueUserWorkItem(state =>
			{
				// backup current selection of images and models for selecting later on
				ModelInfo selectedModel = SelectedModel;
				TrainingSetImage selectedImage = SelectedImage;

				// start transformations
				foreach (var img in images)
					foreach (var m in transformationsWindow.Transformations)
						img.TransformImageAndInstances(m);

				// re-initialize GUI
				Application.Current.Dispatcher.Invoke(() =>
				{
					UpdateImages(null);
					UpdateModels();
					ProgressManager.Hide();
					Project.CurrentTrainingSet.CorrelationThreshold = correlationThreshold;

					// The reported count is transformations times images: 3 transformations on 4
					// images report 12.
					if (transformationsWindow.Transformations.Count > 0)
                        StatusReporter.ReportStatus(string.Format(Localization.GetString("MinosStatus_CreatedInvariants"), transformationsWindow.Transformations.Count * images.Length));

					// reset original selection
					if (selectedModel != null)
						SelectedModel = selectedModel;
					else if (selectedImage != null)
						SelectedImage = selectedImage;
                    
                });
            });
		}

		/// <summary>
		/// Needs at least one image; it is re-queried whenever SelectedImage changes.
		/// </summary>
		private bool CanExecuteCreateInvariants()
		{
            return Project.CurrentTrainingSet.Images.Count > 0;
		}

		#endregion

		#region add model

		public ICommand AddModelCommand { get; private set; }

		/// <summary>
		/// The location is converted to the point type the model collection expects. The visible
		/// instances are refreshed afterwards, so the selected image's list matches the training
		/// set after the addition.
		/// </summary>
		private void OnAddModel(AddModelParameters p)
		{
            Project.CurrentTrainingSet.Models.Add(p.Image, p.ModelName, p.Location.ToPointD().ToPoint2D(), p.FeatureWindow);
			UpdateVisibleInstances();

			StatusReporter.ReportStatus(string.Format(Localization.GetString("MinosStatus_ModelAdded"), p.ModelName));
		}

		#endregion

		#region toggle search all repetitive

		public ICommand ToggleSearchAllRepetitiveCommand { get; private set; }
		
        private void OnToggleSearchAllRepetitive(object sender)
		{
		}

		#endregion

		#region search first

		public ICommand SearchFirstCommand { get; private set; }

		/// <summary>
		/// SearchFirst, SearchBest and SearchOptimum differ only in the mode passed to
		/// SearchOneResult.
		/// </summary>
		private void OnSearchFirst()
		{
			SearchOneResult(SearchMode.First);
		}

		/// <summary>
		/// Reads the image provided by the image pool, not the display. The image must be
		/// single-plane, 8-bit unsigned, and a classifier must be loaded.
		/// </summary>
		private bool CanExecuteSearchCommand()
		{
            IImageProvider ip = ServiceLocator.Current.GetInstance<IImageProvider>("ImagePool");

            return IsCompatibleImage(ip.ProvidedImage) && Classifier != null;
        }

		#endregion

		#region search all
		
        public ICommand SearchAllCommand { get; private set; }

		/// <summary>
		/// Searches plane 0 of the shown image inside the current area of interest and times only
		/// the search call. DisplaySearchResults returns how many results passed the quality
		/// threshold, and the status line names the rest as rejected: 10 results of which 7 pass
		/// report 3 rejected; if all pass, the message without a rejection count is used.
		/// </summary>
		private void OnSearchAll()
		{
			MainPoolDisplay.Items.RemoveAll<ResultOverlay>();

			Area2D aoi = GetSearchTestAOI();
			StopWatch sw = new StopWatch(StopWatchMode.LowLatency);
			sw.Start();
			SearchResult[] res = Classifier.SearchAll(MainPoolDisplay.Image.Planes[0], aoi, MinosSettings.SearchDensity, MinosSettings.SearchLocality);
			double msec = sw.TimeSpan.TotalMilliseconds;
			if (res != null && res.Length > 0)
			{
				int filtered = DisplaySearchResults(res, msec);
                if (res.Length == filtered)
                    StatusReporter.ReportStatus(String.Format(Localization.GetString("MinosStatus_FoundResultsNoneRejected"), res.Length, msec.ToString("F3")), StatusReportQueuePolicy.IgnoreLater);
                else
                    StatusReporter.ReportStatus(String.Format(Localization.GetString("MinosStatus_FoundResults"), res.Length, msec.ToString("F3"), res.Length - filtered), StatusReportQueuePolicy.IgnoreLater);
            }
			else
                StatusReporter.ReportStatus(String.Format(Localization.GetString("MinosStatus_FoundNoResult"), msec.ToString("F3")), StatusReportQueuePolicy.IgnoreLater);
		}

		#endregion

		#region search best

		public ICommand SearchBestCommand { get; private set; }

		private void OnSearchBest()
		{
			SearchOneResult(SearchMode.Best);
		}

		#endregion

		#region search optimum

        public ICommand SearchOptimumCommand { get; private set; }

		private void OnSearchOptimum()
		{
			SearchOneResult(SearchMode.Optimum);
		}

		#endregion

		#region read token

		public ICommand ReadTokenCommand { get; private set; }

		/// <summary>
		/// Reads a token instead of searching for single patterns; the OCR area handed to Read is
		/// built from the SearchOcrRadius setting, while the area of interest comes from
		/// GetSearchTestAOI as in the other searches.
		/// </summary>
		private void OnReadToken()
		{
            MainPoolDisplay.Items.RemoveAll<ResultOverlay>();

            Area2D aoi = GetSearchTestAOI();
            Area2D ocrArea = new Stemmer.Cvb.Area2D(MinosSettings.SearchOcrRadius);

            StopWatch sw = new StopWatch(StopWatchMode.LowLatency);
			sw.Start();
            SearchResult[] res = Classifier.Read(MainPoolDisplay.Image.Planes[0], aoi, MinosSettings.SearchDensity, ocrArea);
			double msec = sw.TimeSpan.TotalMilliseconds;
			if (res != null && res.Length > 0)
			{
				int filtered = DisplaySearchResults(res, msec);
                // Read results are filtered by DisplaySearchResults too; the difference is
                // reported as rejected.
                StatusReporter.ReportStatus(String.Format(Localization.GetString("MinosStatus_FoundResults"), res.Length, msec.ToString("F3"), res.Length - filtered), StatusReportQueuePolicy.IgnoreLater);
            }
			else
                StatusReporter.ReportStatus(String.Format(Localization.GetString("MinosStatus_FoundNoResult"), msec.ToString("F3")), StatusReportQueuePolicy.IgnoreLater);
		}
		#endregion

		#region commit all visible candidates

		public ICommand CommitAllVisibleCandidatesCommand { get; private set; }

		/// <summary>
		/// True while at least one candidate is visible for the selected image.
		/// </summary>
		private bool CanCommitAllVisibleCandidates()
		{
			return CandidatesInSelectedImage.Count > 0;
		}

		/// <summary>
		/// Works on a copy of the visible list, because every commit discards its candidate and may
		/// pull a hidden one into view. With a display limit of 5 and 8 candidates, the 5 copied
		/// ones are committed and the 3 that become visible on the way stay uncommitted. Each
		/// commit is silent, and one status message reports the number of candidates handled.
		/// </summary>
		private void OnCommitAllVisibleCandidates()
		{
			// backup
			SearchResult[] candidates = CandidatesInSelectedImage.ToArray();

			if (candidates.Length == 0)
				return;

			// commit candidates
			foreach (var c in candidates)
			{
				var param = new CommitCandidateParameters(SelectedImage, c, ReportingPolicy.DoNotReportInUi);
				OnCommitCandidate(param);
			}

            StatusReporter.ReportStatus(String.Format(Localization.GetString("MinosStatus_MultipleNewInstances"), candidates.Length));
		}

		#endregion

		#region commit candidate

		public ICommand CommitCandidateCommand { get; private set; }

		/// <summary>
		/// A CommitCandidateParameters object is also passed as the discard argument. The candidate
		/// is removed from the lists first, so it disappears even when adding the instance then
		/// fails.
		/// </summary>
		private void OnCommitCandidate(CommitCandidateParameters param)
		{
			// remove candidate from candidate list
			OnDiscardCandidate(param);

			// commit candidate
			OnAddInstance(param.ToAddInstanceParameters());
		}

		#endregion

		#region add instance

		public ICommand AddInstanceCommand { get; private set; }

		/// <summary>
		/// Accepts the instance only if at least one model with the requested name has an
		/// extractable area on this image that contains the position. Otherwise it returns
		/// silently, even when reporting in the UI is requested.
		/// </summary>
		private void OnAddInstance(AddInstanceParameters info)
		{
		    // check if user tries to add an instance outside of model extractable area
		    int modelsMatching = 0;
		    foreach (ModelInfo mdl in Project.CurrentTrainingSet.Models.Where(mdl => mdl.Name == info.ModelName))
            {
                if (mdl.GetExtractableArea(info.Image).Contains(info.Position))
                { // the desired instance is within model extractable area
                    ++modelsMatching;
                }
            }
		    if (modelsMatching < 1)
		    {
                return;
		    }

		    // Copied into a local, because TryAdd takes the position by reference.
		    var validPosition = info.Position;

            InstanceInfo newInst = info.Image.Instances.TryAdd(info.ModelName, true, ref validPosition);
			// TryAdd returns null when it could not add the instance; that case only reports a
			// status message.
			if (newInst != null)
			{
				if (info.Image == SelectedImage)
					InstancesInSelectedImage.Add(newInst);

				// The model is announced as updated before the selection changes. SelectedModel is
				// set before SelectedInstance, because the model setter clears the selected
				// instance.
				RaiseModelUpdated(newInst.Model);
				SelectedModel = newInst.Model;
				SelectedInstance = newInst;

				if (info.ReportingPolicy == ReportingPolicy.ReportInUi)
                    StatusReporter.ReportStatus(string.Format(Localization.GetString("MinosStatus_AddedNewInstance"), newInst.Model.Name));
			}
			else if (info.ReportingPolicy == ReportingPolicy.ReportInUi)
                StatusReporter.ReportStatus(string.Format(Localization.GetString("MinosStatus_CannotAddNewInstance"), info.ModelName, info.Position));
		}

		#endregion

		#region set advance vector on all models

		public ICommand SetGlobalAdvanceVectorCommand { get; private set; }

		/// <summary>
		/// After a persistent confirmation (which may already have been given with "do not ask
		/// again"), the advance vector of the given model is copied to every model of the training
		/// set.
		/// </summary>
		private void OnSetGlobalAdvanceVector(ModelInfo m)
		{
			if (m == null)
				return;

            if (Properties.Settings.Default.GetPersistentConfirmation(x => x.ConfirmSetGlobalAdvanceVector, 
                Localization.GetString("Minos_ConfirmationDlgTitle"),
                Localization.GetString("Minos_SetGlobalAdvanceVectorHint"),
                Localization.GetString("Minos_SetGlobalAdvanceVectorText")) != DialogResult.OK)
				return;

			Project.CurrentTrainingSet.Models.SetGlobalAdvanceVector(m.AdvanceVector);
            StatusReporter.ReportStatus(string.Format(Localization.GetString("MinosStatus_SetGlobalAdvanceVector"), m.AdvanceVector));
		}

		#endregion

		#region image list click

		public ICommand ImageListClickCommand { get; private set; }

		/// <summary>
		/// Clicking an image clears the model selection. An image that is already selected gets its
		/// detail view reactivated here, because the SelectedImage setter returns early for an
		/// unchanged value and would not activate it.
		/// </summary>
		private void OnImageListClick(object param)
		{
			TrainingSetImage img = param as TrainingSetImage;
			if (img == null)
				return;

			SelectedModel = null;

			// if the image is already selected, just activate the image detail view
			if (img == SelectedImage)
                Project.ProjectDetailRegion.Activate(Project.ImageDetailView);
        }

		#endregion

		#region model list click

		public ICommand ModelListClickCommand { get; private set; }

		/// <summary>
		/// Clicking a model clears the instance and image selections; the cleared image empties the
		/// visible instance and candidate lists. A click on the model that is already selected
		/// reactivates the model detail view, which its setter would not do.
		/// </summary>
		private void OnModelListClick(object param)
		{
			ModelInfo mdl = param as ModelInfo;
			if (mdl == null)
				return;
			
            // if nothing is different then just activate model detail view
            if (mdl == SelectedModel)
                Project.ProjectDetailRegion.Activate(Project.ModelDetailView);

            SelectedInstance = null;
			SelectedImage = null;
		}

		#endregion

		#region sort model list

		public ICommand SortModelListCommand { get; private set; }

		/// <summary>
		/// Sorts the models by name and rebuilds the collection in that order. If clearing the
		/// collection makes a bound list reset SelectedModel to null, the final assignment restores
		/// the selection; otherwise it changes nothing, because the setter ignores an unchanged
		/// value.
		/// </summary>
		private void OnSortModelList(object unused)
        {
            var arr = Models.OrderBy(x => x.Name).ToArray();
			ModelInfo mdl = null;

			// first deconstruct and create new collection for sorting
			if (SelectedModel != null)
				mdl = arr.First(x => x == SelectedModel);

			Models.Clear();
            foreach (var m in arr)
				Models.Add(m);

			if (mdl != null)
				SelectedModel = mdl;
		}

		#endregion

		#region remove element

		public ICommand RemoveElementCommand { get; private set; }

		/// <summary>
		/// Dispatches on the runtime type of the object; each remove helper asks its own
		/// confirmation first.
		/// </summary>
		private void OnRemoveElement(TrainingSetObject obj)
		{
			if (obj is TrainingSetImage)
                RemoveImage(obj as TrainingSetImage);
			if (obj is ModelInfo)
                RemoveModel(obj as ModelInfo);
			if (obj is InstanceInfo)
                RemoveInstance(obj as InstanceInfo);
		}

		#endregion

		#region discard candidate

		public ICommand DiscardCandidateCommand { get; private set; }

		/// <summary>
		/// Removes the candidate from the image's full list and, when it was visible, refills the
		/// visible window from that list. With a limit of 5 and 8 candidates, removing a visible
		/// one leaves 7, and the element now at index 4, the next hidden one, becomes visible. Any
		/// exception, for example when the image has no candidate list, ends the method silently.
		/// </summary>
		private void OnDiscardCandidate(DiscardCandidateParameters candidate)
        {
            try
            {
                _candidates[candidate.Image].Remove(candidate.Candidate);
                if (candidate.Image == SelectedImage && CandidatesInSelectedImage.Remove(candidate.Candidate) && _candidates[candidate.Image].Count >= Settings.Default.ConsistencyCheckMaxResultsOnDisplay)
                    CandidatesInSelectedImage.Add(_candidates[candidate.Image][Settings.Default.ConsistencyCheckMaxResultsOnDisplay - 1]);

                ((DelegateCommand)CommitAllVisibleCandidatesCommand).RaiseCanExecuteChanged();
            }
            catch (Exception)
            { }
		}

		#endregion

		#region copy image

		public ICommand CopyImageCommand { get; private set; }

		/// <summary>
		/// Puts a copy of the image without overlay on the clipboard. The copy belongs to this
		/// method and is disposed after copying; any failure ends silently.
		/// </summary>
		private void OnCopyImage(TrainingSetObject obj)
		{
            try
            {
                if (obj is TrainingSetImage)
                {
                    Image img = Transformations.CreateOverlayFreeCopy((obj as TrainingSetImage).Image);
                    Stemmer.Cvb.Wpf.Clipboard.SetImage(img);
                    img.Dispose();

                    StatusReporter.ReportStatus(Localization.GetString("MinosStatus_ImageCopiedToClipboard"));
                }
            }
            catch (Exception)
            { }
		}

		#endregion

		#region copy image with overlay

		public ICommand CopyImageWithOverlayCommand { get; private set; }

		/// <summary>
		/// Copies the training-set image itself, overlay included. It belongs to the training set,
		/// so it is not disposed here.
		/// </summary>
		private void OnCopyImageWithOverlay(TrainingSetObject obj)
		{
            try
            {
                if (obj is TrainingSetImage)
                {
                    Stemmer.Cvb.Wpf.Clipboard.SetImage((obj as TrainingSetImage).Image);
                    StatusReporter.ReportStatus(Localization.GetString("MinosStatus_ImageCopiedToClipboard"));
                }
            }
            catch (Exception)
            { }
		}

		#endregion

		#region save image
		
        public ICommand SaveImageCommand { get; private set; }

		/// <summary>
		/// Only a training-set image is saved; the image saver service shows the file dialog. A
		/// failure while reading the image leaves it null, and nothing is saved.
		/// </summary>
		private void OnSaveImage(TrainingSetObject obj)
		{
            var ips = ServiceLocator.Current.GetInstance<IImageSaver>();

            Image img = null;
            try
            {
                if (obj is TrainingSetImage)
                    img = (obj as TrainingSetImage).Image;
            }
            catch (Exception)
            { }

            if (img != null)
                ips.SaveImageByDialog(img);
        }

		#endregion

		#region add image to training set

		public static ICommand AddToTrainingSetCommand { get; private set; }

		/// <summary>
		/// Adds every image the image pool provides. The command is only enabled while all of them
		/// are compatible.
		/// </summary>
		private void OnAddToTrainingSet(object sender)
		{
            var providedImages = ServiceLocator.Current.GetInstance<IImageProvider>("ImagePool").ProvidedImages;
            
            foreach (var image in providedImages)
            {
                AddImageToTrainingSet(image);
            }
        }

        /// <summary>
        /// The new image is taken as the last element of the image list after the Add. Listeners
        /// are notified, the image is selected, and a consistency check is queued on the thread
        /// pool; its candidates are shown once they are found, if the image is still selected.
        /// </summary>
        private void AddImageToTrainingSet(Image img)
        {
            Project.CurrentTrainingSet.Images.Add(img);
            var ii = Project.CurrentTrainingSet.Images[Project.CurrentTrainingSet.Images.Count - 1];
            OnAddToTrainingSetExecuted(ii);
            StatusReporter.ReportStatus(Localization.GetString("MinosStatus_AddedImageToTrainingSet"));
            SelectedImage = ii;

            // check if image is similiar to previous images
            ThreadPool.QueueUserWorkItem(state => PerformConsistencyCheck(ii));
        }

        /// <summary>
        /// True only when every provided image is single-plane 8-bit unsigned; an empty list of
        /// provided images also yields true.
        /// </summary>
        private bool CanExecuteAddToTrainingSet(object sender)
		{
            var providedImages = ServiceLocator.Current.GetInstance<IImageProvider>("ImagePool").ProvidedImages;

            foreach (var image in providedImages)
            {
                if (!IsCompatibleImage(image))
                    return false;
            }

	        return true;
		}

		#endregion

	    #region toggle train & select
		public ICommand ToggleTrainSelectCommand { get; private set; }

		private void OnToggleTrainSelect(object sender)
		{
		}

        /// <summary>
        /// Enabled only while the image detail view is one of the active views in the project
        /// detail region.
        /// </summary>
        private bool CanExecuteToggleTrainSelect(object sender)
        {
            return Project.ProjectDetailRegion.ActiveViews.Contains(Project.ImageDetailView);
        }

        #endregion

        #region edit don't care
        public ICommand ToggleEditDontCareCommand { get; private set; }

		private void OnToggleEditDontCare(object sender)
		{
		}

		/// <summary>
		/// Enabled while either the image or the model detail view is active.
		/// </summary>
		private bool CanExecuteToggleEditDontCare(object sender)
		{
			return Project.ProjectDetailRegion.ActiveViews.Contains(Project.ImageDetailView) ||
                   Project.ProjectDetailRegion.ActiveViews.Contains(Project.ModelDetailView);
		}

		#endregion

		#region toggle show suggestions

        public ICommand ToggleShowSuggestionsCommand { get; private set; }

		#endregion

		#region find suggestions

		public ICommand FindSuggestionsCommand { get; private set; }

		/// <summary>
		/// The check runs on a thread-pool thread; PerformConsistencyCheck stores its results and
		/// refreshes the visible list on the UI thread.
		/// </summary>
		private void OnFindSuggestions()
		{
			ThreadPool.QueueUserWorkItem(state => PerformConsistencyCheck(SelectedImage));
		}

		/// <summary>
		/// All three conditions must hold: an image is selected, candidates are set to be shown,
		/// and the image detail view is active.
		/// </summary>
		private bool CanExecuteFindSuggestions()
		{
            if (SelectedImage == null)
                return false;

			if (!Properties.Settings.Default.ConsistencyCheckShowCandidates)
				return false;

			return Project.ProjectDetailRegion.ActiveViews.Contains(Project.ImageDetailView);
		}

		#endregion

		#region learn classifier

		public ICommand LearnClassifierCommand { get; private set; }

		/// <summary>
		/// Learns a new classifier from the whole training set. An unsaved classifier is handled
		/// first, and a cancel there stops the learn. Factory parameters come from the
		/// "Teach.Minos" settings container.
		/// </summary>
		private async Task OnLearnClassifier()
		{
            try
            {
                if (!CheckForUnsavedClassifier(true))
                    return;

                var factory = new ClassifierFactory();
                var settings = ServiceLocator.Current.GetInstance<ISettingsContainer>("Teach.Minos") as SettingsContainer;
                factory.ContrastTrigger = settings.LearningMinQuality;
                factory.IndifferenceRadius = settings.LearningIndifferenceRadius;
                factory.MinPairFeatures = settings.LearningMinPairFeatures;
                factory.NegativesDensity = settings.LearningNegativesDensity;

                ProgressIndicator indicator = null;
                ProgressManager.Show(out indicator);

                // Progress is a percentage of processed instances: index 4 of 10 gives round(5 /
                // 10 * 100) = 50.
                factory.LearnProgress += (s, args) => { indicator.Value = (int)Math.Round(((double)args.CurrentInstanceIndex + 1) / args.TotalInstances * 100.0); };

                try
                {
                    // Learning runs on a thread-pool task; after the await, execution continues in
                    // the captured context, so the classifier is assigned from there. The old
                    // classifier is disposed by the setter, and the new one is marked dirty, since
                    // it exists only in memory.
                    var clf = await Task.Run(() => factory.Learn(Project.CurrentTrainingSet));
                    Classifier = clf;
                    ClassifierDirty = true;
                    StatusReporter.ReportStatus(Localization.GetString("MinosStatus_LearnedNewClassifier"));
                    MainPoolDisplay.Items.RemoveAll<ResultOverlay>();
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView")?.ShowMessage(NotificationIcon.Error, Localization.GetString("MinosStatus_ErrorLearningNewClassifier"), e.Message);
                }
                finally
                {
                    // The progress display is hidden whether learning succeeded or failed;
                    // afterwards every command that depends on the classifier is re-queried.
                    ProgressManager.Hide();
                }

                ((DelegateCommand)SaveClassifierCommand).TryRaiseCanExecuteChanged();
                ((DelegateCommand)ShowClfPropertiesCommand).TryRaiseCanExecuteChanged();
                ((DelegateCommand)SearchAllCommand).TryRaiseCanExecuteChanged();
                ((DelegateCommand)SearchFirstCommand).TryRaiseCanExecuteChanged();
                ((DelegateCommand)SearchBestCommand).TryRaiseCanExecuteChanged();
                ((DelegateCommand)SearchOptimumCommand).TryRaiseCanExecuteChanged();
                ((DelegateCommand)ReadTokenCommand).TryRaiseCanExecuteChanged();
            }
            catch
            { }
		}

		/// <summary>
		/// Needs at least one instance in the training set; it is re-queried by the collection
		/// handlers and when the active views change.
		/// </summary>
		private bool CanExecuteLearnClassifier()
		{         	
            return Project.CurrentTrainingSet.InstancesTotal > 0;
		}

		#endregion

		#region load classifier

		public ICommand LoadClassifierCommand { get; private set; }

		/// <summary>
		/// CheckForUnsavedClassifier returns true only after ClassifierDirty has become false, so a
		/// loaded classifier always starts clean. The dialog helper calls the delegate with the
		/// chosen file name; a null result keeps the current classifier.
		/// </summary>
		private void OnLoadClassifier()
		{
			if (!CheckForUnsavedClassifier(true))
				return;

			try
			{
				var loaded = FileDialogs.LoadByDialog<Classifier>(delegate(string filename)
				{
					var clf = new Classifier(filename);
				    StatusReporter.ReportStatus(string.Format(Localization.GetString("MinosStatus_ClassifierLoaded"), filename));
				    return clf;
				},
                Application.Current.MainWindow,
                Localization.GetString("Minos_LoadClassifier"),
                Localization.GetString("Minos_ClassifierFilter"),
                Localization.GetString("Minos_DefaultExtension"));
                if (loaded != null)
					Classifier = loaded;

                ((DelegateCommand)SaveClassifierCommand).TryRaiseCanExecuteChanged();
                ((DelegateCommand)ShowClfPropertiesCommand).TryRaiseCanExecuteChanged();
                ((DelegateCommand)SearchAllCommand).TryRaiseCanExecuteChanged();
                ((DelegateCommand)SearchFirstCommand).TryRaiseCanExecuteChanged();
                ((DelegateCommand)SearchBestCommand).TryRaiseCanExecuteChanged();
                ((DelegateCommand)SearchOptimumCommand).TryRaiseCanExecuteChanged();
                ((DelegateCommand)ReadTokenCommand).TryRaiseCanExecuteChanged();

                MainPoolDisplay.Items.RemoveAll<ResultOverlay>();
			}
			catch (Exception e)
            {
                IMessagePresenter msgPresenter = ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView");
                if (msgPresenter != null)
                    msgPresenter.ShowMessage(NotificationIcon.Error, Localization.GetString("Minos_OpenClassifier_ErrorHeader"), e.Message);
			}
		}

		#endregion

		#region save classifier

		public ICommand SaveClassifierCommand { get; private set; }

		/// <summary>
		/// The save delegate clears the dirty flag only after Save returns. The main window owns
		/// the dialog only while it is visible; otherwise no owner is passed. Any exception is
		/// shown in the main view's message area.
		/// </summary>
		private void OnSaveClassifier()
		{
			try
			{
				FileDialogs.SaveByDialog<Classifier>(Classifier,
					delegate(Classifier clf, string fileName)
					{
                        clf.Save(fileName);
                        ClassifierDirty = false;
                        StatusReporter.ReportStatus(string.Format(Localization.GetString("MinosStatus_ClassifierSaved"), fileName));
                    },
                    Application.Current.MainWindow.IsVisible ? Application.Current.MainWindow : null,
					Localization.GetString("Minos_SaveClassifier"),
					Localization.GetString("Minos_ClassifierFilter"),
					Localization.GetString("Minos_DefaultExtension")
				);
				// The dirty flag is cleared only by the save delegate, so a dialog that returns
				// without saving leaves it set.
			}
			catch (Exception e)
			{
				ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").ShowMessage(NotificationIcon.Error, Localization.GetString("Minos_ErrorSavingClassifier"), e.Message);
			}
		}

		/// <summary>
		/// Saving needs an in-memory classifier.
		/// </summary>
		private bool CanSaveClassifier()
		{
			return Classifier != null;
		}

		#endregion

		#region classifier properties

		public ICommand ShowClfPropertiesCommand { get; private set; }

		/// <summary>
		/// Opens a modal properties window on a new ClassifierViewModel that wraps the current
		/// classifier.
		/// </summary>
		private void OnShowClfProperties()
		{
			var action = new OpenWindowAction();
			action.IsModal = true;
			action.WindowType = typeof(ClassifierPropertiesView);
			action.Raise(new ClassifierViewModel(Classifier));
		}

		private bool CanShowClfProperties()
		{
			return Classifier != null;
		}

		#endregion

		#region training set properties

		public ICommand ShowTrainingSetPropertiesCommand { get; private set; }

		/// <summary>
		/// Opens a modal properties window for the current training set.
		/// </summary>
		private void OnShowTrainingSetProperties()
		{
			var action = new OpenWindowAction();
			action.IsModal = true;
			action.WindowType = typeof(TrainingSetPropertiesView);
			action.Raise(new TrainingSetPropertiesViewModel(Project.CurrentTrainingSet));
		}

		#endregion

        #region add image to training set on drag & drop

        public ICommand ImagesViewDropCommand { get; private set; }

        /// <summary>
        /// Reads the dropped "CvbImage" data. A compatible image is added like one from the pool,
        /// an incompatible one only reports a status, and a failed read or cast reports invalid
        /// data. The drop is marked handled in every case.
        /// </summary>
        private void OnImagesViewDrop(DragEventArgs e)
        {
            try
            {
                var temp = (Image)e.Data.GetData("CvbImage");
                if (IsCompatibleImage(temp))
                    AddImageToTrainingSet(temp);
                else
                    StatusReporter.ReportStatus(Localization.GetString("MinosStatus_DragDropIncompatibleImage"));
            }
            catch 
            {
                StatusReporter.ReportStatus(Localization.GetString("MinosStatus_DragDropInvalidData"));
            }
            finally
            {
                e.Handled = true;
            }
        }
        #endregion

        #region drag over helper

        public ICommand ImagesViewDragOverCommand { get; private set; }

        /// <summary>
        /// Offers the copy effect only for data that is a compatible image; every other case,
        /// including a failed cast, shows no effect.
        /// </summary>
        private void OnImagesViewDragOver(DragEventArgs e)
        {
            try
            {
                var temp = (Image)e.Data.GetData("CvbImage");
                if (IsCompatibleImage(temp))
                    e.Effects = DragDropEffects.Copy;
                else
                    e.Effects = DragDropEffects.None;
            }
            catch 
            {
                e.Effects = DragDropEffects.None;
            }
            finally
            {
                e.Handled = true;
            }
        }
        #endregion


        #region event declarations

        /// <summary>
        /// AddToTrainingSetExecuted is raised for each image that AddImageToTrainingSet adds.
        /// </summary>
        public event EventHandler<AddToTrainingSetExecutedEventArgs> AddToTrainingSetExecuted;
        /// <summary>
        /// ModelUpdated is raised through RaiseModelUpdated after instances were added or removed;
        /// it can carry a null model.
        /// </summary>
        public event EventHandler<ModelUpdatedEventArgs> ModelUpdated;
        /// <summary>
        /// SelectedModelChanging is raised with null event data before the selected model changes.
        /// </summary>
        public event EventHandler SelectedModelChanging;

        #endregion

        #region event raising methods

        protected virtual void OnAddToTrainingSetExecuted(TrainingSetImage img)
        {
            AddToTrainingSetExecuted?.Invoke(this, new AddToTrainingSetExecutedEventArgs(img));
        }

	    /// <summary>
	    /// Internal entry point so that other types in the assembly can announce a model change.
	    /// </summary>
	    internal void RaiseModelUpdated(ModelInfo mi)
	    {
	        OnModelUpdated(mi);
	    }

        /// <summary>
        /// Besides raising the event, it refreshes Instances when the model shown there is
        /// affected. A null model matches when no model is selected, which clears the list:
        /// RemoveImage passes null, so after removing an image with no model selected, Instances is
        /// emptied.
        /// </summary>
        protected virtual void OnModelUpdated(ModelInfo mi)
        {
            ModelUpdated?.Invoke(this, new ModelUpdatedEventArgs(mi));
            if (mi == SelectedModel)
                UpdateInstances(mi);
            OnPropertyChanged(() => SelectedModelOriginX);
            OnPropertyChanged(() => SelectedModelOriginY);
        }

        protected virtual void OnSelectedModelChanging()
        {
            SelectedModelChanging?.Invoke(this, null);
        }

        #endregion

        #region further helper

        /// <summary>
        /// Adds search results to search result overlay.
        /// </summary>
        /// <param name="res">The search results.</param>
        /// <param name="time">The measured search time.</param>
        /// <returns>The number of filtered results.</returns>
		private int DisplaySearchResults(IEnumerable<SearchResult> res, double time)
        {
            int counter = 0;
			foreach (var sr in res)
                if (sr.Quality > MinosSettings.SearchThreshold)
				{
					MainPoolDisplay.Items.Add(new ResultOverlay(sr, time));
					++counter;
				}
            return counter;
		}

		#endregion

        /// <summary>
        /// Shows all instances of the selected image, or nothing while no image is selected.
        /// </summary>
        internal void UpdateVisibleInstances()
        {
            if (_selectedImage == null)
                InstancesInSelectedImage.Clear();
            else
        	    InstancesInSelectedImage.ReplaceRange(_selectedImage.Instances);
        }

		/// <summary>
		/// May be raised on any thread. UpdateImages returns at once when called off the UI thread,
		/// and the learn command is re-queried on the UI thread through BeginInvoke in that case.
		/// </summary>
		private void ImageCollectionChangedHandler(object sender, EventArgs args)
		{
			// this function will get arguments of either of two types (EventArgs(), ImageAddedEventArgs)			
			UpdateImages(args);
		    Dispatcher yThread = Application.Current.Dispatcher;
            var learnCommand = LearnClassifierCommand as DelegateCommand;

            if (!yThread.CheckAccess()) // ensure Exec can do Updates of GUI objects
            {
                yThread.BeginInvoke((Action)learnCommand.RaiseCanExecuteChanged);
            }
            else
		    {
                learnCommand.RaiseCanExecuteChanged();
		    }
        }

		/// <summary>
		/// A model change rebuilds the model list and re-queries the learn command.
		/// </summary>
		private void ModelCollectionChangedHandler(object sender, EventArgs args)
		{
			UpdateModels();
			((DelegateCommand)LearnClassifierCommand).RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Refreshes the instance list for the model named in the event, even if another model is
		/// selected, and re-queries the learn command.
		/// </summary>
		private void InstanceCollectionChangedHandler(object sender, Project.InstanceCollectionChangedEventArgs arg)
		{
			UpdateInstances(arg.Model);
			((DelegateCommand)LearnClassifierCommand).RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Searches plane 0 for one result in the given mode. SearchResult.Empty means nothing was
		/// found. A found result is reported in the status line even when DisplaySearchResults
		/// draws no overlay for it because its quality does not exceed the threshold.
		/// </summary>
		private void SearchOneResult(SearchMode mode)
		{
			MainPoolDisplay.Items.RemoveAll<ResultOverlay>();

			Area2D aoi = GetSearchTestAOI();
			StopWatch sw = new StopWatch(StopWatchMode.LowLatency);
			sw.Start();
			SearchResult res = Classifier.Search(MainPoolDisplay.Image.Planes[0], mode, aoi, MinosSettings.SearchDensity);
			double msec = sw.TimeSpan.TotalMilliseconds;
			if (res != SearchResult.Empty)
			{
				DisplaySearchResults(new[] { res }, msec);
                StatusReporter.ReportStatus(string.Format(Localization.GetString("MinosStatus_FoundResult"), res.Name, res.Position, res.Quality.ToString("F3"), msec.ToString("F3")), StatusReportQueuePolicy.IgnoreLater);
            }
			else
                StatusReporter.ReportStatus(String.Format(Localization.GetString("MinosStatus_FoundNoResult"), msec), StatusReportQueuePolicy.IgnoreLater);
		}

		/// <summary>
		/// The search area is the first drawn Area2DOverlay on the display, or the whole image when
		/// none is drawn; Area2D.Empty is returned when no image is shown.
		/// </summary>
		private Area2D GetSearchTestAOI()
		{
			if (MainPoolDisplay.Image == null)
                return Area2D.Empty;
            foreach (var item in MainPoolDisplay.Items)
                if (item is Area2DOverlay)
					return (item as Area2DOverlay).Selection;
            return new Area2D(MainPoolDisplay.Image.Bounds);
        }

		/// <summary>
		/// Only single-plane images with 8-bit unsigned pixels are accepted: a three-plane colour
		/// image or a 16-bit mono image returns false.
		/// </summary>
		private bool IsCompatibleImage(Image img)
		{
             if (img == null)
		        return false;
             if (img.Planes.Count != 1)
                return false;
             if (img.Planes[0].DataType.BitsPerPixel != 8)
                return false;
             if (!img.Planes[0].DataType.IsUnsignedInteger)
                return false;
              return true;  
        }

		/// <summary>
		/// Runs once the project is presented. It re-queries the suggestion, learn and train-select
		/// commands whenever the active detail views change, then fills the project's ribbon tab
		/// with four groups in this order: tools, training, learning, search test.
		/// </summary>
		private void ConfigureRibbon()
		{
		    Project.ProjectDetailRegion.ActiveViews.CollectionChanged += (sender, e) =>
            {
                ((DelegateCommand)FindSuggestionsCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)LearnClassifierCommand).RaiseCanExecuteChanged();
                ((DelegateCommand<object>)ToggleTrainSelectCommand).RaiseCanExecuteChanged();
            };

            if (Project == null)
				return;

			// The tools group holds the two mode toggles created below.
			RibbonGroup tools = new RibbonGroup { DataContext = new RibbonControlData { Label = Localization.GetString("Minos_RibbonGroupToolsTitle"), LargeImage = new Uri("/TeachBench.Minos;component/Images/ToolsGroup_32x32.png", UriKind.Relative) } };

            Project.MinosRibbonTab.Items.Add(tools);
            Project.MinosRibbonTab.Items.Add(BuildTrainRibbonGroup());
			RibbonGroup learn = new RibbonGroup { DataContext = new RibbonControlData { Label = Localization.GetString("Minos_RibbonGroupLearnTitle") } };
            Project.MinosRibbonTab.Items.Add(learn);
            Project.MinosRibbonTab.Items.Add(BuildSearchTestRibbonGroup());


            // The toggle's command runs together with the checked-state binding that switches the
            // mode.
            RibbonToggleButton toggleTrainingSelect = new RibbonToggleButton
			{
				DataContext = new RibbonButtonData
				{
                    Label = Localization.GetString("Minos_RibbonButtonTrainSelect"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/TrainAndSelect_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/TrainAndSelect_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonTrainSelectTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonTrainSelectDescription"),
					Command = ToggleTrainSelectCommand
				}
			};
			// Binding two-way to IsInPointAndClickMode lets the button and the property follow
			// each other, including the mutual exclusion done in the mode setters.
			toggleTrainingSelect.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("IsInPointAndClickMode") { Source = this, Mode = BindingMode.TwoWay });

			RibbonToggleButton toggleEditDontCare = new RibbonToggleButton
			{
				DataContext = new RibbonButtonData
				{
                    Label = Localization.GetString("Minos_RibbonButtonEditDontCare"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/PaintDontCare_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/PaintDontCare_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonEditDontCareTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonEditDontCareDescription"),
					Command = ToggleEditDontCareCommand
				}
			};
			// Bound two-way to IsInEditDontCareMode, whose setter also shows and hides the mask
			// editor tab.
			toggleEditDontCare.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("IsInEditDontCareMode") { Source = this, Mode = BindingMode.TwoWay });

			tools.Items.Add(toggleTrainingSelect);
			tools.Items.Add(toggleEditDontCare);

            // The four learning buttons get their enabled state from their commands' predicates,
            // which are re-queried after each learn or load.
            RibbonButton learnClassifier = new RibbonButton
                                               {
                                                   DataContext = new RibbonButtonData
                                                                     {
                                                                         Label = Localization.GetString("Minos_RibbonButtonLearn"),
                                                                         LargeImage = new Uri("/TeachBench.Minos;component/Images/Learn_32x32.png", UriKind.Relative),
                                                                         SmallImage = new Uri("/TeachBench.Minos;component/Images/Learn_16x16.png", UriKind.Relative),
                                                                         ToolTipTitle = Localization.GetString("Minos_RibbonButtonLearnTitle"),
                                                                         ToolTipDescription = Localization.GetString("Minos_RibbonButtonLearnDescription"),
                                                                         Command = LearnClassifierCommand
                                                                     }
                                               };
            RibbonButton loadClassifier = new RibbonButton
                                              {
                                                  DataContext = new RibbonButtonData
                                                                    {
                                                                        Label = Localization.GetString("Minos_RibbonButtonLoadClf"),
                                                                        LargeImage = new Uri("/TeachBench.Minos;component/Images/LoadClassifier_32x32.png", UriKind.Relative),
                                                                        SmallImage = new Uri("/TeachBench.Minos;component/Images/LoadClassifier_16x16.png", UriKind.Relative),
                                                                        ToolTipTitle = Localization.GetString("Minos_RibbonButtonLoadClfTitle"),
                                                                        ToolTipDescription = Localization.GetString("Minos_RibbonButtonLoadClfDescription"),
                                                                        Command = LoadClassifierCommand
                                                                    }
                                              };
            RibbonButton saveClassifier = new RibbonButton
                                              {
                                                  DataContext = new RibbonButtonData
                                                                    {
                                                                        Label = Localization.GetString("Minos_RibbonButtonSaveClf"),
                                                                        LargeImage = new Uri("/TeachBench.Minos;component/Images/SaveClassifier_32x32.png", UriKind.Relative),
                                                                        SmallImage = new Uri("/TeachBench.Minos;component/Images/SaveClassifier_16x16.png", UriKind.Relative),
                                                                        ToolTipTitle = Localization.GetString("Minos_RibbonButtonSaveClfTitle"),
                                                                        ToolTipDescription = Localization.GetString("Minos_RibbonButtonSaveClfDescription"),
                                                                        Command = SaveClassifierCommand
                                                                    }
                                              };
            RibbonButton showClfProperties = new RibbonButton
                                                 {
                                                     DataContext = new RibbonButtonData
                                                                       {
                                                                           Label = Localization.GetString("Minos_RibbonButtonProps"),
                                                                           LargeImage = new Uri("/TeachBench.Minos;component/Images/ClassifierProperties_32x32.png", UriKind.Relative),
                                                                           SmallImage = new Uri("/TeachBench.Minos;component/Images/ClassifierProperties_16x16.png", UriKind.Relative),
                                                                           ToolTipTitle = Localization.GetString("Minos_RibbonButtonPropsTitle"),
                                                                           ToolTipDescription = Localization.GetString("Minos_RibbonButtonPropsDescription"),
                                                                           Command = ShowClfPropertiesCommand
                                                                       }
                                                 };

            learn.Items.Add(learnClassifier);
            learn.Items.Add(loadClassifier);
            learn.Items.Add(saveClassifier);
            learn.Items.Add(showClfProperties);
        }

        /// <summary>
        /// Builds the training group. The training-parameters menu holds a gallery whose single
        /// item hosts TrainingParametersView, with this view model as its DataContext so its
        /// bindings resolve against these properties.
        /// </summary>
        private RibbonGroup BuildTrainRibbonGroup()
        {
            RibbonButton ribbonTrainingSetProperties = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("Minos_RibbonButtonTrainingSetProps"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/TrainingSetProperties_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/TrainingSetProperties_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonTrainingSetPropsTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonTrainingSetPropsDescription"),
                    Command = ShowTrainingSetPropertiesCommand
                }
            };

            RibbonButton ribbonAddToTraining = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("Minos_RibbonButtonAddToTraining"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/AddToTraining_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/AddToTraining_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonAddToTrainingTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonAddtoTrainingDescription"),
                    Command = AddToTrainingSetCommand
                }
            };

            RibbonToggleButton ribbonToggleShowHideSuggestions = new RibbonToggleButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("Minos_RibbonButtonShowHideSuggestions"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/ShowSuggestions_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/ShowSuggestions_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonShowSuggestionsTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonShowSuggestionsDescription"),
                    Command = ToggleShowSuggestionsCommand
                }
            };

            // Bound to the ConsistencyCheckShowCandidates setting, which UpdateVisibleCandidates
            // and CanExecuteFindSuggestions read.
            ribbonToggleShowHideSuggestions.SetBinding(RibbonToggleButton.IsCheckedProperty, new Binding("ConsistencyCheckShowCandidates") { Source = Properties.Settings.Default });

            RibbonButton ribbonFindSuggestions = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("Minos_RibbonButtonFindSuggestions"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/FindSuggestions_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/FindSuggestions_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonFindSuggestionsTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonFindSuggestionsDescription"),
                    Command = FindSuggestionsCommand
                }
            };
            RibbonButton ribbonCommitSuggestions = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("Minos_RibbonButtonCommitSuggestions"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/CommitSuggestions_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/CommitSuggestions_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonCommitSuggestionsTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonCommitSuggestionsDescription"),
                    Command = CommitAllVisibleCandidatesCommand
                }
            };
            RibbonButton ribbonInvariants = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("Minos_RibbonButtonInvariants"),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonInvariantsTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonInvariantsDescription"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/Invariants_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/Invariants_16x16.png", UriKind.Relative),
                    Command = CreateInvariantsCommand
                }
            };

            RibbonMenuButton ribbonTrainParameters = new RibbonMenuButton
            {
                DataContext = new RibbonButtonData()
                {
                    Label = Localization.GetString("Minos_RibbonButtonTrainParameters"),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonTrainParametersTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonTrainParametersDescription"),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/TrainParameters_16x16.png", UriKind.Relative),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/TrainParameters_32x32.png", UriKind.Relative)
                }
            };

            // The gallery command does nothing and can always execute; the gallery only hosts the
            // parameter view.
            RibbonGallery ribbonTrainParametersGallery = new RibbonGallery
            {
                DataContext = null,
                Command =
                    new DelegateCommand(() =>
                    {
                    },
                    () =>
                    {
                        return true;
                    })
            };
            ScrollViewer.SetVerticalScrollBarVisibility(ribbonTrainParametersGallery, ScrollBarVisibility.Hidden);

            RibbonGalleryCategory ribbonTrainParametersGalleryCategory = new RibbonGalleryCategory();

            TrainingParametersView view = ServiceLocator.Current.GetInstance<TrainingParametersView>();
            view.DataContext = this;
            ribbonTrainParametersGalleryCategory.Items.Add(RibbonUtilities.BuildLowKeyGalleryItem(view));

            ribbonTrainParametersGallery.Items.Add(ribbonTrainParametersGalleryCategory);

            ribbonTrainParameters.Items.Add(ribbonTrainParametersGallery);

            RibbonGroup train = new RibbonGroup
            {

                DataContext = new RibbonControlData { Label = Localization.GetString("Minos_RibbonGroupTrainingTitle") },
                Items =
                {
                    ribbonTrainingSetProperties,
                    ribbonAddToTraining,
                    ribbonToggleShowHideSuggestions,
                    ribbonFindSuggestions,
                    ribbonCommitSuggestions,
                    ribbonTrainParameters,
                    ribbonInvariants
                }
            };
            return train;
        }

        /// <summary>
        /// Builds the search-test group with the four search buttons, the repetitive-search toggle
        /// and a parameters menu. Unlike the training parameters, the SearchParametersView gets no
        /// DataContext assigned here.
        /// </summary>
        private RibbonGroup BuildSearchTestRibbonGroup()
        {
            RibbonButton ribbonSearchAll = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("Minos_RibbonButtonSearchAll"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/SearchAll_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/SearchAll_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonSearchAllTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonSearchAllDescription"),
                    Command = SearchAllCommand
                }
            };
            RibbonToggleButton ribbonToggleSearchAllRepetitive = new RibbonToggleButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("Minos_RibbonButtonSearchRepetitive"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/SearchAllRepeated_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/SearchAllRepeated_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonSearchRepetitiveTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonSearchRepetitiveDescription"),
                    Command = ToggleSearchAllRepetitiveCommand
                }
            };
            // Two-way binding to SearchOnNewImage, which MainPoolDisplay_ImageDataUpdated reads on
            // each image update.
            ribbonToggleSearchAllRepetitive.SetBinding(RibbonToggleButton.IsCheckedProperty, new Binding("SearchOnNewImage") { Source = this, Mode = BindingMode.TwoWay });
            RibbonButton ribbonSearchBest = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("Minos_RibbonButtonSearchBest"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/SearchBest_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/SearchBest_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonSearchBestTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonSearchBestDescription"),
                    Command = SearchBestCommand
                }
            };
            RibbonButton ribbonSearchFirst = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("Minos_RibbonButtonSearchFirst"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/SearchFirst_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/SearchFirst_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonSearchFirstTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonSearchFirstDescription"),
                    Command = SearchFirstCommand
                }
            };
            RibbonButton ribbonSearchOptimum = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("Minos_RibbonButtonSearchOptimum"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/SearchOptimum_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/SearchOptimum_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonSearchOptimumTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonSearchOptimumDescription"),
                    Command = SearchOptimumCommand
                }
            };
            RibbonButton ribbonReadCommand = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("Minos_RibbonButtonReadToken"),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/ReadToken_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/ReadToken_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonReadTokenTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonReadTokenDescription"),
                    Command = ReadTokenCommand
                }
            };

            RibbonMenuButton ribbonSearchParameters = new RibbonMenuButton
            {
                DataContext = new RibbonButtonData()
                {
                    Label = Localization.GetString("Minos_RibbonButtonSearchParameters"),
                    SmallImage = new Uri("/TeachBench.Minos;component/Images/SearchParameters_16x16.png", UriKind.Relative),
                    LargeImage = new Uri("/TeachBench.Minos;component/Images/SearchParameters_32x32.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("Minos_RibbonButtonSearchParametersTitle"),
                    ToolTipDescription = Localization.GetString("Minos_RibbonButtonSearchParametersDescription")
                }
            };

            RibbonGallery searchParametersGallery = new RibbonGallery
            {
                DataContext = null,
                Command =
                    new DelegateCommand(() =>
                    {
                    },
                    () =>
                    {
                        return true;
                    })
            };
            ScrollViewer.SetVerticalScrollBarVisibility(searchParametersGallery, ScrollBarVisibility.Hidden);

            RibbonGalleryCategory searchParametersGalleryCategory = new RibbonGalleryCategory();

            SearchParametersView view = ServiceLocator.Current.GetInstance<SearchParametersView>();
            searchParametersGalleryCategory.Items.Add(RibbonUtilities.BuildLowKeyGalleryItem(view));

            searchParametersGallery.Items.Add(searchParametersGalleryCategory);
            ribbonSearchParameters.Items.Add(searchParametersGallery);

            RibbonGroup test = new RibbonGroup
            {
                DataContext = new RibbonControlData { Label = Localization.GetString("Minos_RibbonGroupTestTitle") },
                Items =
                {
                    ribbonSearchAll,
                    ribbonToggleSearchAllRepetitive,
                    ribbonSearchFirst,
                    ribbonSearchBest,
                    ribbonSearchOptimum,
                    ribbonReadCommand,
                    ribbonSearchParameters
                }
            };
            return test;
        }

        /// <summary>
        /// Returns true when the caller may go on replacing or dropping the classifier, and false
        /// when the user cancelled. A clean classifier returns true at once.
        /// </summary>
        protected virtual bool CheckForUnsavedClassifier(bool showCancelButton)
		{
			if (!ClassifierDirty)
				return true;

            // With showCancelButton false (used while the project closes), the user can only
            // decide between saving and discarding, and cannot abort the close.
            ButtonSet buttonSet = showCancelButton ? ButtonSet.YesNoCancel : ButtonSet.YesNo;
            var cp = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();
	        bool suppressFutureReminders = false;

	        // Yes saves and asks again, No discards, and Cancel or None abort. Any other result
	        // falls through and lets the operation go on.
	        switch (cp.ShowConfirmationDialog(Localization.GetString("Minos_ConfirmUnsavedClassifierTitle"), Localization.GetString("Minos_ConfirmUnsavedClassifierHeader"), Localization.GetString("Minos_ConfirmUnsavedClassifierText"), null, buttonSet, ref suppressFutureReminders))
	        {
                case DialogResult.Yes:
                    // save current classifier
			        OnSaveClassifier();
			        // After saving, the method asks again. If the save was cancelled or failed,
			        // ClassifierDirty is still true and the user is asked once more. If the save
			        // succeeded, the recursive call returns at once. Its result is returned, so a
			        // cancel on the repeated prompt cancels the operation.
			        return CheckForUnsavedClassifier(showCancelButton);
                case DialogResult.No:
                    // discard changes
			        ClassifierDirty = false;
			        return true;
                case DialogResult.Cancel:
                case DialogResult.None:
                    // user cancelled the operation
			        return false;
			}
			return true;
		}

		/// <summary>
		/// Removes an image from the training set, incl. all its model instances.
		/// </summary>
		/// <param name="img">The image.</param>
		protected virtual void RemoveImage(TrainingSetImage img)
		{
            if (img == null)
				return;

            // A persistent confirmation may already have been answered with "do not ask again";
            // anything other than OK keeps the image.
            if (Settings.Default.GetPersistentConfirmation(
              x => x.ConfirmRemoveTrainingSetImage, 
              Localization.GetString("Minos_ConfirmationDlgTitle"),
              Localization.GetString("Minos_RemoveImageHint"),
              Localization.GetString("Minos_RemoveImageText")) != DialogResult.OK)
			    return;

			// remove candidates
            lock (_candidates)
			{
			    // The locks are taken in the same order as in PerformConsistencyCheck, candidates
			    // first and images second, so both paths acquire them in one order.
			    lock (Project.CurrentTrainingSet.Images)
			    {
			        if (_candidates.Keys.Contains(img))
			            _candidates.Remove(img);
			    }
			}

			// remember index of selected image
			var selectedIndex = -1;
			// The index of the selected image is recorded before the removal so a neighbour can be
			// selected afterwards.
			if (SelectedImage != null)
			    selectedIndex = Project.CurrentTrainingSet.Images.IndexOf(SelectedImage);
		    var index = Project.CurrentTrainingSet.Images.IndexOf(img);

			// remove image object
            Project.CurrentTrainingSet.Images.Remove(img);
            StatusReporter.ReportStatus(Localization.GetString("MinosStatus_TrainingSetImageRemoved"));

			// choose new image to be displayed
			if (selectedIndex > -1)
			{
				if (index < selectedIndex)
					selectedIndex--;

			    // If the removed image lay before the selected one, the selected index moves down
			    // by one; an index past the end is clamped to the last image. With images A, B, C,
			    // D and C selected, removing A selects C again, removing C selects D, and removing
			    // the selected D selects C.
			    if (Project.CurrentTrainingSet.Images.Count > 0)
			        SelectedImage = Project.CurrentTrainingSet.Images[selectedIndex < Project.CurrentTrainingSet.Images.Count ? selectedIndex : Project.CurrentTrainingSet.Images.Count - 1];
			    else
			        SelectedImage = null;
			}

			// raise event: current model is dirty now
			RaiseModelUpdated(null);

			// update instances
			if (SelectedModel != null)
				UpdateInstances(SelectedModel);
		}

		/// <summary>
		/// After a confirmation, removes a model, its instances from the visible list, and every
		/// candidate carrying the model's name, then selects a neighbouring model or returns to the
		/// image detail view when no model is left.
		/// </summary>
		protected virtual void RemoveModel(ModelInfo model)
		{
			if (model == null)
				return;

            if (Settings.Default.GetPersistentConfirmation(
                x => x.ConfirmRemoveModel, 
                Localization.GetString("Minos_ConfirmationDlgTitle"),
                Localization.GetString("Minos_RemoveModelHint"),
                Localization.GetString("Minos_RemoveModelText")) != DialogResult.OK)
				return;

			var removedModel = model.Name;

			// remember index of selected model
			int selectedIndex = -1;
			// The index adjustment works as in RemoveImage: with models M0, M1, M2 and M2
			// selected, removing M0 leaves index 1, which is M2 again.
			if (SelectedModel != null)
                selectedIndex = Project.CurrentTrainingSet.Models.IndexOf(SelectedModel);
            int index = Project.CurrentTrainingSet.Models.IndexOf(model);

			// remove InstanceInfo objects
			List<InstanceInfo> toRemove = new List<InstanceInfo>();
            foreach (var inst in InstancesInSelectedImage)
                if (inst.Model == model)
                    toRemove.Add(inst);
            foreach (var inst in toRemove)
                InstancesInSelectedImage.Remove(inst);

            // The selection is cleared before the model is removed, so the SelectedModel setter
            // does not run on a model that is no longer in the training set.
            SelectedModel = null;

            // remove model object
            Project.CurrentTrainingSet.Models.Remove(model);
            StatusReporter.ReportStatus(Localization.GetString("MinosStatus_TrainingSetModelRemoved"));

			// choose new model to be selected
			if (selectedIndex > -1)
			{
				if (index < selectedIndex)
					selectedIndex--;

                if (Project.CurrentTrainingSet.Models.Count > 0)
                    SelectedModel = Project.CurrentTrainingSet.Models[selectedIndex < Project.CurrentTrainingSet.Models.Count ? selectedIndex : Project.CurrentTrainingSet.Models.Count - 1];
                else
                    Project.ProjectDetailRegion.Activate(Project.ImageDetailView);
			}

			// update instances
			if (SelectedModel != null)
				UpdateInstances(SelectedModel);

			// remove candidates
			foreach (KeyValuePair<TrainingSetImage, List<SearchResult>> pair in _candidates)
				pair.Value.RemoveAll(r => r.Name == removedModel);
			UpdateVisibleCandidates();
		}

		/// <summary>
		/// After a confirmation, removes one instance from its model and from the visible list, and
		/// announces the model as updated. A neighbouring instance is selected only when the
		/// removed instance belonged to the selected model.
		/// </summary>
		protected virtual void RemoveInstance(InstanceInfo instance)
		{
			if (instance == null)
				return;

			var validMessage = Settings.Default.GetPersistentConfirmation(
                x => x.ConfirmRemoveInstance,
                Localization.GetString("Minos_ConfirmationDlgTitle"),
                Localization.GetString("Minos_RemoveInstanceHint"),
                Localization.GetString("Minos_RemoveInstanceText"));
            if (validMessage != DialogResult.OK)
                return;

            // Decides which path is taken: only for the selected model are the positions needed to
            // pick a neighbouring instance afterwards.
            var sameModel = SelectedModel != null && instance.Model.Equals(SelectedModel);

			// remember index of selected instance
			var selectedIndex = -1;
			if (SelectedInstance != null)
                selectedIndex = SelectedModel.Instances.IndexOf(SelectedInstance);

            var index = -1;

            if (sameModel) 
            {
                index = SelectedModel.Instances.IndexOf(instance);
                InstancesInSelectedImage.Remove(instance);
                SelectedModel.Instances.Remove(instance);

                RaiseModelUpdated(SelectedModel);
            }
            else
			{
                var model = instance.Model;
                InstancesInSelectedImage.Remove(instance);
                instance.Model.Instances.Remove(instance);

                RaiseModelUpdated(model);
            }

            StatusReporter.ReportStatus(Localization.GetString("MinosStatus_TrainingSetInstanceRemoved"));

			// choose new instance to be selected
            if (sameModel && selectedIndex > -1)
			{
				// Same adjustment as for images: with instances I0..I3 and I2 selected, removing
				// I0 selects I2 again, and removing the last selected one selects the new last
				// instance; an empty model leaves no instance selected.
				if (index < selectedIndex)
					selectedIndex--;

                if (SelectedModel.Instances.Count > 0)
                    SelectedInstance = SelectedModel.Instances[selectedIndex < SelectedModel.Instances.Count ? selectedIndex : SelectedModel.Instances.Count - 1];
                else
                    SelectedInstance = null;
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread. Locking Project serialises the checks, and the check runs
		/// only when the training set has models; otherwise an empty result replaces the image's
		/// candidates. The results are sorted by descending quality and stored for the image under
		/// both locks, and the visible list is refreshed on the UI thread if the image is still
		/// selected.
		/// </summary>
		private void PerformConsistencyCheck(TrainingSetImage img)
		{
            StatusReporter.ReportStatus(Localization.GetString("MinosStatus_LookingForCandidates"));
			SearchResult[] results = new SearchResult[0];
			lock (Project)
			{
			    if (Project.CurrentTrainingSet.Models.Count > 0)
			    {
			        IsConsistencyCheckRunning = true;
                    results = img.CheckConsistency(TeachBench.Minos.Properties.Settings.Default.ConsistencyCheckMinCorrelation, TeachBench.Minos.Properties.Settings.Default.ConsistencyCheckDensity);
			        IsConsistencyCheckRunning = false;
			    }
			}

			var sorted = results.SortByQuality(SortDirection.Descending);
		    lock (_candidates)
			{
			    lock (Project.CurrentTrainingSet.Images)
			    {
			        _candidates[img] = sorted.ToList();
			        if (SelectedImage?.Equals(img) ?? false)
			            Application.Current.Dispatcher.BeginInvoke((Action)UpdateVisibleCandidates);
			    }
			}
		}

        /// <summary>
        /// Only show a subset of discovered suggestions in the image list.
        /// </summary>
		private void UpdateVisibleCandidates()
		{
		    // Shows at most ConsistencyCheckMaxResultsOnDisplay candidates of the selected image,
		    // taken from the front of its sorted list: with a limit of 5 and 12 candidates, the 5
		    // best are shown. The list is cleared when no image is selected, the limit is not
		    // positive, candidates are hidden, or the image has no stored candidates. The finally
		    // block re-queries the commit and find commands on every path.
		    try
            {
                int maxItems = Properties.Settings.Default.ConsistencyCheckMaxResultsOnDisplay;
                if (_selectedImage == null || maxItems <= 0 || !Settings.Default.ConsistencyCheckShowCandidates || !_candidates.Keys.Contains(SelectedImage))
                {
                    CandidatesInSelectedImage.Clear();
                    return;
                }

                List<SearchResult> list = new List<SearchResult>(maxItems);
                lock (_candidates)
                    foreach (SearchResult sr in _candidates[SelectedImage])
                    {
                        list.Add(sr);
                        if (list.Count >= maxItems)
                            break;
                    }

                CandidatesInSelectedImage.ReplaceRange(list);
            }
            finally
		    {
		        (CommitAllVisibleCandidatesCommand as DelegateCommand)?.RaiseCanExecuteChanged();
		        (FindSuggestionsCommand as DelegateCommand)?.RaiseCanExecuteChanged();
            }
		}

        #endregion

	    /// <summary>
	    /// Set only through the Project setter, which moves the event subscriptions along with it.
	    /// </summary>
	    Project _project;
	    SettingsContainer _minosSettings;
        /// <summary>
        /// Set only through the MainPoolDisplay setter, which attaches and detaches the display
        /// handlers and the drag rectangle.
        /// </summary>
        Display _display;
    }
}
