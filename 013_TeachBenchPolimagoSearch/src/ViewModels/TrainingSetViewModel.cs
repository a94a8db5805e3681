/*
 * Manages the training set for a Polimago search classifier and the interactive search test on the
 * shared image-pool display. It mirrors the project's images, models and instances into observable
 * collections for the views, and reacts to the project's collection-changed events and to the pool
 * display's image, mouse and drag-adorner events. Ribbon buttons bind to its commands. Those
 * commands add images and instances, learn, load and save a classifier, run a grid search inside a
 * user-drawn area of interest, and compute a heatmap analysis. The current classifier is shared
 * state: grid search, image compatibility checks and several CanExecute predicates all read it.
 * Whenever it or the displayed image changes, the code drops stale result overlays and re-raises
 * command availability.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;
using Stemmer.Cvb.Collections.Generic;
using Stemmer.Cvb.Minos;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Polimago.Training;
using Stemmer.Cvb.Utilities;
using Stemmer.Cvb.Wpf;
using Stemmer.Cvb.Wpf.Adorners;
using Stemmer.Cvb.Wpf.Controls;
using Stemmer.Cvb.Wpf.Overlays;
using TeachBench.Base;
using TeachBench.Base.Behaviors;
using TeachBench.Base.Interactivity;
using TeachBench.Base.Overlays;
using TeachBench.Base.Progress;
using TeachBench.Base.ViewModels;
using TeachBench.PolimagoSearch.Properties;
using TeachBench.PolimagoSearch.Views;
using static Stemmer.Cvb.Minos.TrainingSet;
using Image = Stemmer.Cvb.Image;
using Localization = TeachBench.Base.Localization;
using Rect = Stemmer.Cvb.Rect;
using Clipboard = Stemmer.Cvb.Wpf.Clipboard;
using SearchResult = Stemmer.Cvb.Polimago.SearchResult;

namespace TeachBench.PolimagoSearch.ViewModels {
    /// <summary>
    /// MEF exports this view model and fills the imported properties (Project,
    /// PolimagoSearchSettings, ShellSettings) after the constructor has run. For that reason the
    /// constructor builds only commands, collections and service lookups, and leaves the project
    /// wiring to the Project setter.
    /// </summary>
    [Export]
    public class TrainingSetViewModel : BindableBase {
        /// <summary>
        /// Stays null until a heatmap analysis has finished. The Show command's CanExecute is
        /// simply a null test on this field, so that command stays disabled until the first
        /// successful run.
        /// </summary>
        private HeatmapAnalysis.AnalysisData _heatmapAnalysisResult;
        /// <summary>
        /// Created in the constructor with the "Polimago" feature name and a three-second TimeSpan.
        /// Its LicenseStatus dictionary is read by the heatmap command's CanExecute predicate.
        /// </summary>
        private LicenseChecker _licenseChecker;

        public TrainingSetViewModel() {
            // While SkipViewChanges is false, changing the selected image, instance or model also
            // activates the matching detail view in the project's detail region.
            SkipViewChanges = false;

            // Initialize the collections
            TrainingSetImages = new ObservableCollection<TrainingSetImageViewModel>();
            Models = new ObservableCollection<ModelInfo>();
            Instances = new ObservableCollection<InstanceInfo>();
            // A range collection is used here so that UpdateVisibleInstances can swap in all
            // instances of a newly selected image with one ReplaceRange call instead of many
            // single adds.
            InstancesInSelectedImage = new ObservableRangeCollection<InstanceInfo>();

            // Initialize commands
            ImageListClickCommand = new DelegateCommand<object>(OnImageListClick);
            ModelListClickCommand = new DelegateCommand<object>(OnModelListClick);
            RemoveElementCommand = new DelegateCommand<TrainingSetObject>(OnRemoveElement);
            AddInstanceCommand = new DelegateCommand<AddInstanceParameters>(OnAddInstance);
            CopyImageCommand = new DelegateCommand<TrainingSetObject>(OnCopyImage);
            SaveImageCommand = new DelegateCommand<TrainingSetObject>(OnSaveImage);
            // The Add-to-training-set button is enabled only when every image the image pool
            // provides passes IsCompatibleImage. UpdateUI re-evaluates it whenever the pool's
            // images change.
            AddToTrainingSetCommand = new DelegateCommand<object>(OnAddToTrainingSet, CanExecuteAddToTrainingSet);
            ToggleTrainSelectCommand = new DelegateCommand<object>(OnToggleTrainSelect, CanExecuteToggleTrainSelect);
            // Learning runs as an async handler so that training can be awaited on a background
            // task. The CanExecute predicate requires at least one instance in the training set.
            LearnClassifierCommand = DelegateCommand.FromAsyncHandler(OnLearnClassifier, CanExecuteLearnClassifier);
            LoadClassifierCommand = new DelegateCommand(OnLoadClassifier);
            SaveClassifierCommand = new DelegateCommand(OnSaveClassifier, CanSaveClassifier);
            ShowClfPropertiesCommand = new DelegateCommand(OnShowClfProperties, CanShowClfProperties);
            ShowTrainingSetPropertiesCommand = new DelegateCommand(OnShowTrainingSetProperties);
            GridSearchCommand = new DelegateCommand(OnGridSearch, CanExecuteGridSearch);
            AddResultToTrainingSetCommand = DelegateCommand.FromAsyncHandler(OnAddResultToTrainingSet, CanExecuteAddResultToTrainingSet);
            // Enabled only when the display has an image, a classifier exists, the image passes
            // IsCompatibleImage and the license status for "Polimago" is true. None of these
            // inputs notify the command by themselves, so the code re-raises its CanExecute after
            // image data updates, classifier changes and license updates.
            RunHeatmapAnalysisCommand = DelegateCommand.FromAsyncHandler(RunHeatmapAnalysis, () => ((MainPoolDisplay != null) && (MainPoolDisplay.Image != null) && (Classifier != null) && IsCompatibleImage(MainPoolDisplay.Image) && this._licenseChecker.LicenseStatus["Polimago"]));
            ShowHeatmapAnalysisResultCommand = new DelegateCommand(ShowHeatmapAnalysisResult, () => (this._heatmapAnalysisResult != null));
            // The license checker is created after the heatmap command even though that command's
            // predicate uses it. This works because the lambda reads the field only when it is
            // evaluated, not when the command is constructed.
            this._licenseChecker = new LicenseChecker("Polimago", TimeSpan.FromSeconds(3));
            // Each license status update re-evaluates the heatmap command, so the button follows
            // the license state without any user action.
            this._licenseChecker.LicenseStatusUpdated += (o, e) => Dispatcher.CurrentDispatcher.Invoke(() => this.RunHeatmapAnalysisCommand.TryRaiseCanExecuteChanged());
            ToggleSearchRepetitiveCommand = new DelegateCommand<object>(OnToggleSearchRepetitive);
            AddModelCommand = new DelegateCommand<AddModelParameters>(OnAddModel, CanExecuteAddModel);
            ImagesViewDropCommand = new DelegateCommand<DragEventArgs>(OnImagesViewDrop);
            ImagesViewDragOverCommand = new DelegateCommand<DragEventArgs>(OnImagesViewDragOver);

            // Initialize global services
            MainPoolDisplay = ServiceLocator.Current.GetInstance<Display>("Shell:Pool:MainDisplay");
            StatusReporter = ServiceLocator.Current.GetInstance<IStatusReporter>();

            // Command related event handlers
            InitializeCommandBindings();
        }

        private void InitializeCommandBindings() {
            // Each time the image pool changes its provided images, UpdateUI re-checks the
            // add-to-training-set, train-select and grid-search commands, because all three depend
            // on the pool contents.
            ServiceLocator.Current.GetInstance<IImageProvider>("ImagePool").ProvidedImagesChanged += (sender, e) => UpdateUI();
            PropertyChanged += (sender, e) => {
                if (e.PropertyName == "SelectedModel") UpdateUI();
            };
        }

        private void MainPoolDisplay_MouseDown(object sender, MouseButtonEventArgs e) {
            // Only an actual left-button press directly on the overlay canvas starts a new AOI. A
            // press on an existing overlay, on a display without an image, or on an image with an
            // overlay mask is ignored and left unhandled.
            if ((e.ButtonState != MouseButtonState.Pressed) || (e.ChangedButton != (MouseButton.Left)) || !(MainPoolDisplay.OverlayCanvas.IsMouseDirectlyOver) || (MainPoolDisplay.Image == null) || (MainPoolDisplay.Image.HasOverlayMask)) {
                return;
            }
            // Drawing an AOI makes sense only when a search can follow, so the code also requires
            // a compatible image and a loaded or learned classifier.
            if (MainPoolDisplay.Image == null || !IsCompatibleImage(MainPoolDisplay.Image) || Classifier == null) return;

            // Remove previous area if any -> new measurement
            MainPoolDisplay.Items.RemoveAll<RectangleOverlay>();
            RemoveSearchResults();

            _mouseDownPosition = e.GetPosition(MainPoolDisplay);
            // The press position is turned from control coordinates into image coordinates, so the
            // adorner's P0 and the later overlay rectangle share the image coordinate system.
            _mouseDownPosition = MainPoolDisplay.TranslatePointToImage(_mouseDownPosition);
            // DragRect is null when the display had no adorner layer at load time. In that case
            // the press is still marked handled, but no drag rectangle follows.
            if (DragRect != null) {
                DragRect.P0 = _mouseDownPosition;
            }
            e.Handled = true;
        }

        /// <summary>
        /// The rubber-band adorner that tracks the drag. It is created in MainDisplay_Loaded and
        /// removed again when the display is replaced.
        /// </summary>
        public RectangleAdorner DragRect { get; private set; }

        private void MainDisplay_Loaded(object sender, RoutedEventArgs e) {
            // The adorner can only be attached once the display is in the visual tree, which is
            // why this runs on Loaded rather than in the setter.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(_display);

            if (layer != null) {
                DragRect = new RectangleAdorner(_display);
                DragRect.LostMouseCapture += DragRect_LostMouseCapture;
                layer.Add(DragRect);
            }

            // The MainPoolDisplay setter calls this method directly with null arguments when the
            // display is already loaded, because the Loaded event would not fire again in that
            // case.
            if (e != null) {
                e.Handled = true;
            }
        }

        private void DragRect_LostMouseCapture(object sender, RoutedEventArgs e) {
            // Do nothing if the rectangle has been dragged too short
            Vector diff = DragRect.P1 - DragRect.P0;
            // The drag vector is measured in canvas units and compared with the shell setting
            // MinimumDragActionDelta. A drag shorter than that counts as a click and leaves no AOI
            // behind.
            if ((MainPoolDisplay.OverlayCanvas.TranslatePointFromImage(new Point(diff.X, diff.Y))).Length()
                < ShellSettings.GetValue<int>("MinimumDragActionDelta")) {
                return;
            }

            // Create new rectangle
            var rect = new RectangleOverlay {
                OverlayX = Math.Min(DragRect.P0.X, DragRect.P1.X),
                OverlayY = Math.Min(DragRect.P0.Y, DragRect.P1.Y),
                OverlayWidth = Math.Abs(DragRect.P1.X - DragRect.P0.X),
                OverlayHeight = Math.Abs(DragRect.P1.Y - DragRect.P0.Y),
                Stroke = new SolidColorBrush(Settings.Default.SearchAoiColor),
                StrokeThickness = 1.0,
                Movable = true,
                Resizable = true,
                CanCenterDrag = true
            };
            
            // The rectangle is normalized with Min and Abs, so a drag in any direction gives a
            // positive size. Example: P0 (100, 80) and P1 (40, 120) give X 40, Y 80, width 60 and
            // height 40.
            MainPoolDisplay.Items.Add(rect);

            // Remove existing search results
            rect.LostMouseCapture += (s, evtArgs) => {
                // Moving or resizing the AOI counts as a new measurement. Old frames are dropped,
                // and the search runs again inside the changed rectangle when a search is
                // possible.
                RemoveSearchResults();
                if (CanExecuteGridSearch()) OnGridSearch();
            };
            // A search runs right after the AOI is drawn, so the user sees results without
            // pressing the search button.
            if (CanExecuteGridSearch()) OnGridSearch();
        }

        /// <summary>
        /// New pixel data makes any displayed result frames stale. The search is repeated
        /// automatically only while the repetitive-search toggle (SearchOnNewImage) is on.
        /// </summary>
        private void MainPoolDisplay_ImageDataUpdated(object sender, RoutedEventArgs e) {
            // Remove previous results if any -> new measurement
            RemoveSearchResults();

            // Search automatically
            if (SearchOnNewImage && CanExecuteGridSearch()) OnGridSearch();

            // The heatmap command depends on the displayed image, so its availability is
            // re-checked here.
            RunHeatmapAnalysisCommand.TryRaiseCanExecuteChanged();
        }

        /// <summary>
        /// Results are dropped when the old or new source is null, when the pixel size changed, or
        /// when the new image is incompatible. A same-size, compatible replacement keeps its frames
        /// here.
        /// </summary>
        private void MainPoolDisplay_ImageSourceChanged(object sender, ImageSourceChangedEventArgs e) {
            // Remove previous results if any -> new measurement
            if (e.OldValue == null || e.NewValue == null || e.OldValue.PixelWidth != e.NewValue.PixelWidth ||
                e.OldValue.PixelHeight != e.NewValue.PixelHeight || !IsCompatibleImage(MainPoolDisplay.Image)) {
                RemoveSearchResults();
            }
        }

        #region Properties

        #region View Related

        /// <summary>
        /// Indicates if the model can be selected by mouse click.
        /// </summary>
        private bool _isInPointAndClickMode = true;
        /// <summary>
        /// Two-way bound to the checked state of the train-and-select ribbon toggle built in
        /// BuildToolsRibbonGroup.
        /// </summary>
        public bool IsInPointAndClickMode {
            get { return _isInPointAndClickMode; }
            set {
                // Returning early on an unchanged value avoids a redundant SetProperty call and
                // property notification.
                if (value == _isInPointAndClickMode) return;
                SetProperty(ref _isInPointAndClickMode, value);
            }
        }

        private bool _searchOnNewImage;
        /// <summary>
        /// Two-way bound to the repetitive-search ribbon toggle. MainPoolDisplay_ImageDataUpdated
        /// reads it to decide whether each new image is searched automatically.
        /// </summary>
        public bool SearchOnNewImage {
            get { return _searchOnNewImage; }
            set {
                if (value == _searchOnNewImage) return;
                SetProperty(ref _searchOnNewImage, value);
            }
        }

        #endregion

        /// <summary>
        /// Currently selected instance.
        /// </summary>
        private InstanceInfo _selectedInstance;
        public InstanceInfo SelectedInstance {
            get { return _selectedInstance; }
            set {
                // Reference equality stops re-entrant updates when a view writes back the instance
                // it already shows.
                if (_selectedInstance == value) return;

                SetProperty(ref _selectedInstance, value);

                // Selecting an instance also selects its source image. Through the SelectedImage
                // setter this refreshes InstancesInSelectedImage. Setting the instance to null
                // leaves the selected image in place.
                if (_selectedInstance != null) {
                    SelectedImage = _selectedInstance.SourceImage;
                    if (!SkipViewChanges) Project.ProjectDetailRegion.Activate(Project.ImageDetailView);
                }
            }
        }

        /// <summary>
        /// Currently selected image.
        /// </summary>
        private ImageInfo _selectedImage;
        /// <summary>
        /// Changing the image refreshes InstancesInSelectedImage through UpdateVisibleInstances. A
        /// null image clears that list.
        /// </summary>
        public ImageInfo SelectedImage {
            get { return _selectedImage; }
            set {
                if (value == _selectedImage) return;

                SetProperty(ref _selectedImage, value);

                // Activating the image detail view is suppressed while SkipViewChanges is true, so
                // other code can change the selection without switching views.
                if (_selectedImage != null && !SkipViewChanges ) {
                    Project.ProjectDetailRegion.Activate(Project.ImageDetailView);
                }

                // Runs for null as well, so deselecting an image empties the per-image instance
                // list.
                UpdateVisibleInstances();
            }
        }

        /// <summary>
        /// Currently selected model.
        /// </summary>
        private ModelInfo _selectedModel;
        /// <summary>
        /// The order of the steps matters. SelectedModelChanging is raised while the old model is
        /// still stored, and the origin properties are re-notified only after the new model is in
        /// place.
        /// </summary>
        public ModelInfo SelectedModel {
            get { return _selectedModel; }
            set {
                if (_selectedModel == value) return;

                // Subscribers to SelectedModelChanging can still read the outgoing model through
                // SelectedModel at this point.
                OnSelectedModelChanging();

                SetProperty(ref _selectedModel, value);
                OnPropertyChanged(() => SelectedModelOriginX);
                OnPropertyChanged(() => SelectedModelOriginY);

                if (_selectedModel != null) {
                    if (!SkipViewChanges) Project.ProjectDetailRegion.Activate(Project.ModelDetailView);
                    // Choosing a model clears the instance selection through the field, so no
                    // change notification for SelectedInstance is raised. UpdateAfterInstanceAdd
                    // therefore sets the model first and the instance second.
                    _selectedInstance = null;
                }

                // Rebuilds the Instances collection for the new model. With null it only clears
                // the collection.
                UpdateInstances(_selectedModel);
            }
        }

        /// <summary>
        /// Reports NaN when no model is selected, so bound editors get a non-number instead of an
        /// exception.
        /// </summary>
        public double SelectedModelOriginX {
            get {
                return (SelectedModel != null) ? SelectedModel.Origin.X : Double.NaN;
            }
            set {
                // Origin is replaced with a new Point2Dd that keeps the Y coordinate, and a
                // notification is raised only when X really changes. SelectedModelOriginY follows
                // the same pattern for Y.
                if (value != SelectedModel.Origin.X) {
                    SelectedModel.Origin = new Point2Dd(value, SelectedModel.Origin.Y);
                    OnPropertyChanged(() => SelectedModelOriginX);
                }
            }
        }

        public double SelectedModelOriginY {
            get {
                return (SelectedModel != null) ? SelectedModel.Origin.Y : Double.NaN;
            }
            set {
                if (value != SelectedModel.Origin.Y) {
                    SelectedModel.Origin = new Point2Dd(SelectedModel.Origin.X, value);
                    OnPropertyChanged(() => SelectedModelOriginY);
                }
            }
        }

        /// <summary>
        /// When true, selection changes update data only and do not activate detail views in the
        /// project region.
        /// </summary>
        public bool SkipViewChanges { get; set; }

        /// <summary>
        /// Currently trained classifier
        /// </summary>
        private SearchPredictor _clf;
        /// <summary>
        /// The view model owns the predictor. The previous one is disposed before the new one is
        /// stored, so code outside must not keep using an old Classifier reference once it has been
        /// replaced.
        /// </summary>
        public SearchPredictor Classifier {
            get { return _clf; }
            set {
                // Disposal happens before SetProperty, so bindings never see a disposed predictor
                // through this property.
                if (_clf != null) {
                    _clf.Dispose();
                }
                SetProperty(ref _clf, value);
                RunHeatmapAnalysisCommand.TryRaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Indicates if classifier was modified but not saved.
        /// </summary>
        private bool _clfDirty;
        /// <summary>
        /// Set to true after learning and to false after a successful save or when the user
        /// declines to save. CheckForUnsavedClassifier prompts only while it is true.
        /// </summary>
        public bool ClassifierDirty {
            get { return _clfDirty; }
            set { SetProperty(ref _clfDirty, value); }
        }

        /// <summary>
        /// Reference to the project
        /// </summary>
        private Project _project;
        /// <summary>
        /// MEF injects the current project. The setter moves the event subscriptions from the old
        /// project to the new one and then rebuilds all three mirrored collections.
        /// </summary>
        [Import("Teach.PolimagoSearch.CurrentProject", typeof(Project))]
        public Project Project {
            get { return _project; }
            internal set {
                if (_project == value) return;
                // Handlers are detached from the previous project so that its collection events no
                // longer update this view model.
                if (_project != null) {
                    _project.ImageCollectionChanged -= ImageCollectionChangedHandler;
                    _project.ModelCollectionChanged -= ModelCollectionChangedHandler;
                    _project.InstanceCollectionChanged -= InstanceCollectionChangedHandler;
                    ServiceLocator.Current.GetInstance<UserControl>("ImagePoolEditorView").IsVisibleChanged -= OnImagePoolVisibilityChanged;
                }
                _project = value;
                _project.ImageCollectionChanged += ImageCollectionChangedHandler;
                _project.ModelCollectionChanged += ModelCollectionChangedHandler;
                _project.InstanceCollectionChanged += InstanceCollectionChangedHandler;
                // The ribbon groups and the image-pool visibility handler are set up only once the
                // project is presented, because the ribbon tab and the pool editor view are looked
                // up at that time.
                _project.Presented += (sender, e) => {
                    ConfigureRibbon();

                    ServiceLocator.Current.GetInstance<UserControl>("ImagePoolEditorView").IsVisibleChanged += OnImagePoolVisibilityChanged;

                };
                // On closing the prompt is shown without a Cancel button. The return value is
                // ignored, so closing always goes ahead.
                _project.Closing += (sender, e) => CheckForUnsavedClassifier(false);
                // After closing, the result frames and AOI rectangles are removed. Setting
                // MainPoolDisplay to null then detaches all display handlers and the drag adorner.
                _project.Closed += (sender, e) => {
                    if (MainPoolDisplay != null) {
                        RemoveSearchResults();
                        MainPoolDisplay.Items.RemoveAll<RectangleOverlay>();
                        MainPoolDisplay = null;
                    }
                };
                // A newly assigned training set takes its correlation threshold and expectation
                // radius from the stored settings. Settings_PropertyChanged keeps these two values
                // in sync afterwards.
                if (_project.CurrentTrainingSet != null) {
                    _project.CurrentTrainingSet.CorrelationThreshold = Settings.Default.TrainingCorrelationThreshold;
                    _project.CurrentTrainingSet.ExpectationRadius = Settings.Default.TrainingExpectationRadius;
                }

                // Initialize the collections
                UpdateImages(null);
                
                UpdateModels();

                UpdateInstances(null);
            }
        }

        /// <summary>
        /// Whenever the image pool editor becomes visible, the training-set image and model
        /// selections are cleared.
        /// </summary>
        private void OnImagePoolVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if ((bool)e.NewValue) {
                SelectedImage = null;
                SelectedModel = null;
            }
        }

        /// <summary>
        /// Gets or sets the Polimago search settings.
        /// </summary>
        private SettingsContainer _PolimagoSearchSettings;
        /// <summary>
        /// Moves the PropertyChanged subscription from the old settings container to the new one,
        /// so only the current container drives the training set parameters.
        /// </summary>
        [Import("Teach.PolimagoSearch", typeof(ISettingsContainer))]
        public SettingsContainer PolimagoSearchSettings {
            get { return _PolimagoSearchSettings; }
            set {
                if (_PolimagoSearchSettings != null) {
                    _PolimagoSearchSettings.PropertyChanged -= Settings_PropertyChanged;
                }
                _PolimagoSearchSettings = value;
                if (_PolimagoSearchSettings != null) {
                    _PolimagoSearchSettings.PropertyChanged += Settings_PropertyChanged;
                }
            }
        }

        [Import("Shell", typeof(ISettingsContainer))]
        public ISettingsContainer ShellSettings { get; private set; }

        /// <summary>
        /// Two settings are copied into the current training set. Any other change to this
        /// container still marks the project dirty, because SetDirtyFlag runs after the switch for
        /// every property name.
        /// </summary>
        private void Settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (Project == null || Project.CurrentTrainingSet == null) return;
            switch (e.PropertyName) { 
                case "TrainingCorrelationThreshold":
                    Project.CurrentTrainingSet.CorrelationThreshold = PolimagoSearchSettings.TrainingCorrelationThreshold;
                    break;
                case "TrainingExpectationRadius":
                    Project.CurrentTrainingSet.ExpectationRadius = PolimagoSearchSettings.TrainingExpectationRadius;
                    break;
            }
            Project.SetDirtyFlag();
        }

        public IStatusReporter StatusReporter { get; private set; }

        /// <summary>
        /// Image pool display
        /// </summary>
        private Display _display;
        /// <summary>
        /// Swapping the display moves every event subscription and the drag adorner. The old
        /// display loses its handlers, AOI rectangles and adorner before the new one is wired.
        /// </summary>
        public Display MainPoolDisplay {
            get { return _display; }
            private set {
                // Clean-up runs only when a different, non-null display was attached. Assigning
                // the same display again skips it.
                if (_display != value && _display != null) {
                    _display.ImageDataUpdated -= MainPoolDisplay_ImageDataUpdated;
                    _display.ImageSourceChanged -= MainPoolDisplay_ImageSourceChanged;
                    _display.MouseDown -= MainPoolDisplay_MouseDown;
                    _display.Loaded -= MainDisplay_Loaded;

                    // AOI rectangles belong to the old display's session and are removed with it.
                    // Result frames are left for the caller to remove with RemoveSearchResults.
                    _display.Items.RemoveAll<RectangleOverlay>();

                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(_display);
                    if (layer != null && DragRect != null) {
                        layer.Remove(DragRect);
                    }
                    if (DragRect != null) {
                        DragRect.LostMouseCapture -= DragRect_LostMouseCapture;
                    }
                    DragRect = null;
                }
                _display = value;
                if (value != null) {
                    _display.ImageDataUpdated += MainPoolDisplay_ImageDataUpdated;
                    _display.ImageSourceChanged += MainPoolDisplay_ImageSourceChanged;
                    _display.MouseDown += MainPoolDisplay_MouseDown;
                    _display.Loaded += MainDisplay_Loaded;

                    // The adorner is normally created in the Loaded handler. A display that is
                    // already loaded would never raise Loaded again, so the handler is called
                    // directly.
                    if (_display.IsLoaded) MainDisplay_Loaded(_display, null);
                }
            }
        }

        #region Collections

        /// <summary>
        /// List of instances associated to a model
        /// </summary>
        public ObservableCollection<InstanceInfo> Instances { get; private set; }

        /// <summary>
        /// Rebuilds Instances from the given model's instances. It always clears first, so a null
        /// model or a missing project or training set leaves the collection empty.
        /// </summary>
        internal void UpdateInstances(ModelInfo model) {
            Instances.Clear();
            if (Project == null || Project.CurrentTrainingSet == null || model == null)
                return;

            foreach (var instInfo in model.Instances) {
                Instances.Add(instInfo);
            }
        }

        /// <summary>
        /// List of all models in the training set
        /// </summary>
        public ObservableCollection<ModelInfo> Models { get; private set; }

        /// <summary>
        /// Rebuilds Models from the current training set, and leaves it empty when no training set
        /// is available.
        /// </summary>
        private void UpdateModels() {
            Models.Clear();
            if (Project == null || Project.CurrentTrainingSet == null)
                return;

            foreach (var modelInfo in Project.CurrentTrainingSet.Models) {
                Models.Add(modelInfo);
            }
        }

        /// <summary>
        /// List of all images in the training set
        /// </summary>
        public ObservableCollection<TrainingSetImageViewModel> TrainingSetImages { get; private set; }

        /// <summary>
        /// Only runs on the UI thread. Calls from other threads return without change, and nothing
        /// is queued to run later.
        /// </summary>
        private void UpdateImages(System.EventArgs e) {
            if (!Application.Current.Dispatcher.CheckAccess()) return; // no deferred execution
            // An image-added event appends just the new entry. Every other argument, including
            // null, rebuilds the whole list from the training set.
            if (e is ImageAddedEventArgs) {
                var args = e as ImageAddedEventArgs;
                TrainingSetImages.Add(new TrainingSetImageViewModel(args.NewImage, Project.CurrentTrainingSet));
                 // Never select image automatically to avoid confusing the user
            } else {
                TrainingSetImages.Clear();
                if (Project == null || Project.CurrentTrainingSet == null)
                    return;

                foreach (var tsi in Project.CurrentTrainingSet.Images) {
                    TrainingSetImages.Add(new TrainingSetImageViewModel(tsi, Project.CurrentTrainingSet));
                }
            }
        }

        /// <summary>
        /// List of all instances in the training set
        /// </summary>
        public ObservableRangeCollection<InstanceInfo> InstancesInSelectedImage { get; private set; }

        #endregion

        #endregion

        #region Command Handling

        public ICommand AddModelCommand { get; private set; }
        /// <summary>
        /// Adds a named model to the training set at the given location with the given feature
        /// window, then refreshes the instances shown for the selected image.
        /// </summary>
        private void OnAddModel(AddModelParameters p) {
            Project.CurrentTrainingSet.Models.Add(p.Image, p.ModelName,
                p.Location.ToPointD().ToPoint2D(), p.FeatureWindow);
            UpdateVisibleInstances();

            StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoSearchStatus_ModelAdded"),
                p.ModelName));
        }

        /// <summary>
        /// At most one model is allowed: the command is enabled only while the training set holds
        /// no model.
        /// </summary>
        private bool CanExecuteAddModel(AddModelParameters p) {
            return Project.CurrentTrainingSet.Models.Count < 1;
        }

        public ICommand GridSearchCommand { get; private set; }
        /// <summary>
        /// Runs a grid search over the AOI, or over the whole image when there is no AOI, times it
        /// and reports one of four outcomes. Before searching, the previous frames are cleared.
        /// </summary>
        private void OnGridSearch() {
            // Remove previous results if any -> new measurement
            RemoveSearchResults();

            // Get selected AOI or whole image
            Rect roi = GetSearchTestAOI();

            // Grid search
            var timer = new StopWatch(StopWatchMode.Automatic);
            timer.Start();
            // The classifier is applied on a grid with the configured step and locality. The
            // literal 0.0 is passed through unchanged.
            SearchResult[] res = Classifier.GridSearch(MainPoolDisplay.Image, roi,
                PolimagoSearchSettings.GridStep, 0.0, PolimagoSearchSettings.SearchLocality);
            double time = timer.TimeSpan.TotalMilliseconds;

            // Outcomes: all results above threshold, some rejected, all rejected, or none found.
            // Example: 5 results with 3 above SearchThreshold give the "found results" message
            // with 5, the time and 2 rejected.
            if (res != null && res.Length > 0) {
                int nPassedRes = DisplaySearchResults(res, time);

                if (res.Length == nPassedRes) {
                    StatusReporter.ReportStatus(
                        String.Format(Localization.GetString("PolimagoSearchStatus_FoundAllResults"),
                            res.Length, time.ToString("F3")), StatusReportQueuePolicy.KeepMessage);
                } else if (nPassedRes > 0) {
                    StatusReporter.ReportStatus(
                        String.Format(Localization.GetString("PolimagoSearchStatus_FoundResults"), res.Length,
                            time.ToString("F3"), (res.Length - nPassedRes)), StatusReportQueuePolicy.KeepMessage);
                } else {
                    StatusReporter.ReportStatus(
                        String.Format(Localization.GetString("PolimagoSearchStatus_FoundNoResultAllRejected"),
                            res.Length, time.ToString("F3")), StatusReportQueuePolicy.KeepMessage);
                }
            } else {
                StatusReporter.ReportStatus(
                    String.Format(Localization.GetString("PolimagoSearchStatus_FoundNoResult"), time.ToString("F3")),
                    StatusReportQueuePolicy.KeepMessage);
            }
            // The add-results command depends on result frames being on the display, so it is
            // re-evaluated after every search.
            AddResultToTrainingSetCommand.TryRaiseCanExecuteChanged();
        }

        /// <summary>
        /// The grid search can run only when the image pool's provided image is compatible and a
        /// classifier exists. IsCompatibleImage also checks the image against the classifier's
        /// feature window.
        /// </summary>
        private bool CanExecuteGridSearch() {
            var ip = ServiceLocator.Current.GetInstance<IImageProvider>("ImagePool");
            return IsCompatibleImage(ip.ProvidedImage) && Classifier != null;
        }

        public ICommand AddResultToTrainingSetCommand { get; private set; }
        /// <summary>
        /// Turns the displayed search results into training data. A clone of the displayed image is
        /// added as a new training-set image, and then an instance is tried at each result
        /// position.
        /// </summary>
        private async Task OnAddResultToTrainingSet() {
            try {
                ProgressManager.Show();
                // Results are found through the data context of each ModelFrameOverlay, so only
                // frames made by DisplaySearchResults are collected.
                var ress = MainPoolDisplay.Items.OfType<ModelFrameOverlay>().Where(i => i.DataContext is SearchResultViewModel).Select(r => r.DataContext).Cast<SearchResultViewModel>().ToArray();
                if (ress.Count() > 0) {
                    // AddImageToTrainingSet sets SelectedImage to the new entry. The instance
                    // parameters below use SelectedImage, so this call must come first.
                    using (Image mpImg = MainPoolDisplay.Image.Clone()) {
                        AddImageToTrainingSet(mpImg);
                        foreach (var result in ress) {
                            // Every instance is tried for the first model in Models at the
                            // result's X and Y position.
                            var aiParams = new AddInstanceParameters(SelectedImage, this.Models.First().Name, new Point2Dd(result._result.X, result._result.Y));
                            InstanceInfo instInf = null;
                            // TryAddInstance runs on a background task and the UI updates run
                            // after the await. A failed attempt is skipped without a status
                            // message.
                            if (await Task.Run(() => TryAddInstance(aiParams, out instInf))) {
                                UpdateAfterInstanceAdd(aiParams, instInf);
                            }
                        }
                    }
                }

            }
            finally {
                ProgressManager.Hide();
            }
        }
        /// <summary>
        /// Enabled only while the display shows at least one result frame. It is false when no
        /// display is attached.
        /// </summary>
        private bool CanExecuteAddResultToTrainingSet() {
            var poolDisplay = MainPoolDisplay;
            if (poolDisplay == null) return false;

            return poolDisplay.Items.OfType<ModelFrameOverlay>().Where(i => i.DataContext is SearchResultViewModel).Count() > 0;
        }

        public ICommand RunHeatmapAnalysisCommand { get; private set; }
        /// <summary>
        /// Asks for confirmation, which can be stored persistently, then computes the heatmap on a
        /// clone of the image inside the current AOI on a background task, stores the result and
        /// opens the result window. Any exception ends the command quietly.
        /// </summary>
        private async Task RunHeatmapAnalysis() {
            try {
                if (ConfirmationPresenter.GetPersistentConfirmation<Settings>(Settings.Default,
                    x => x.ConfirmRunHeatmapAnalysis, Localization.GetString("PolimagoSearch_Confirm_LengthyOperation"),
                    Localization.GetString("PolimagoSearch_Confirm_LengthyOperation"),
                    Localization.GetString("PolimagoSearch_Confirm_RunHeatmapAnalysis"))
                    != System.Windows.Forms.DialogResult.OK) {
                    return;
                }

                ProgressManager.Show();
                // The image is cloned on the UI thread before the background work starts, so the
                // analysis runs on its own copy rather than on the displayed image.
                var img = MainPoolDisplay.Image.Clone();
                var aoi = GetSearchTestAOI();
                // Subsampling comes from the stored settings. The result replaces the previous
                // analysis only after the computation completes.
                await Task.Run(() => {
                    _heatmapAnalysisResult = new HeatmapAnalysis.AnalysisData(img, aoi, Classifier, Settings.Default.HeatmapAnalysisSubsampling);
                });
                ProgressManager.Hide();

                // The show command is re-evaluated so it becomes available, and then the new
                // result is opened directly.
                ShowHeatmapAnalysisResultCommand.TryRaiseCanExecuteChanged();
                ShowHeatmapAnalysisResult();
            }
            catch {
                return;
            }
            finally {
                ProgressManager.Hide();
            }
        }

        public ICommand ShowHeatmapAnalysisResultCommand { get; private set; }
        /// <summary>
        /// Opens the stored analysis in a modal window. It does nothing when no analysis exists and
        /// ignores any failure to open the window.
        /// </summary>
        private void ShowHeatmapAnalysisResult() {
            if (_heatmapAnalysisResult == null) return;
            try {
                (new OpenWindowAction() {
                    IsModal = true,
                    WindowType = typeof(HeatmapAnalysis.SearchHeatmapAnalysisResultView)
                })
                    .Raise(new HeatmapAnalysis.SearchHeatmapAnalysisResultViewModel(_heatmapAnalysisResult));
            }
            catch {
            }
        }

        public ICommand AddInstanceCommand { get; private set; }
        /// <summary>
        /// Tries to add the instance synchronously. A failure produces a status message only under
        /// the Normal reporting policy.
        /// </summary>
        private void OnAddInstance(AddInstanceParameters info) {
            InstanceInfo newInstInf;
            if (TryAddInstance(info, out newInstInf)) {
                UpdateAfterInstanceAdd(info, newInstInf);
            }
            else {
                if (info.ReportingPolicy == ReportingPolicy.Normal) {
                    StatusReporter.ReportStatus(
                        string.Format(Localization.GetString("PolimagoSearchStatus_CannotAddNewInstance"),
                            info.ModelName,
                            info.Position));
                }
            }
        }

        /// <summary>
        /// Applies a successful addition to the view: it updates the per-image list, notifies model
        /// listeners and selects the new instance.
        /// </summary>
        private void UpdateAfterInstanceAdd(AddInstanceParameters addInstanceParameters, InstanceInfo addedInstance) {
            // The per-image list is extended only when the instance belongs to the image currently
            // shown. Otherwise that list would show a foreign instance.
            if (addInstanceParameters.Image == SelectedImage) {
                InstancesInSelectedImage.Add(addedInstance);
            }
            RaiseModelUpdated(addedInstance.Model);

            // The model is selected before the instance, because selecting a model clears the
            // instance selection.
            SelectedModel = addedInstance.Model;
            SelectedInstance = addedInstance;

            if (addInstanceParameters.ReportingPolicy == ReportingPolicy.Normal) {
                StatusReporter.ReportStatus(
                    string.Format(Localization.GetString("PolimagoSearchStatus_AddedNewInstance"),
                        addedInstance.Model.Name));
            }

        }

        /// <summary>
        /// Returns false instead of throwing. Any exception, a missing model or a position outside
        /// the area counts as failure, and the out value is then null.
        /// </summary>
        private bool TryAddInstance(AddInstanceParameters addInstanceParameters, out InstanceInfo instanceInformation) {
            try {
                string modelName = addInstanceParameters.ModelName;
                ImageInfo instanceImage = addInstanceParameters.Image;
                Point2Dd instancePos = addInstanceParameters.Position;
                // Search for the model of the given name
                if (Project.CurrentTrainingSet.Models.Any(mdl => mdl.Name == modelName && mdl.GetExtractableArea(instanceImage).Contains(instancePos))) {
                    // The position is passed by ref, so TryAdd may adjust it. A null return means
                    // the training set refused the instance.
                    instanceInformation = instanceImage.Instances.TryAdd(modelName, true, ref instancePos);
                    return instanceInformation != null;
                }
            }
            catch {
            }

            instanceInformation = null;
            return false;
        }

        public ICommand ImageListClickCommand { get; private set; }
        /// <summary>
        /// A click on an image clears the model selection. Clicking the image that is already
        /// selected activates the image view again, because the SelectedImage setter does nothing
        /// for an unchanged value.
        /// </summary>
        private void OnImageListClick(object param) {
            var img = param as ImageInfo;
            if (img == null) return;
            SelectedModel = null;
            if (img == SelectedImage) {
                Project.ProjectDetailRegion.Activate(Project.ImageDetailView);
            }
        }

        public ICommand ModelListClickCommand { get; private set; }
        /// <summary>
        /// Clicking the model that is already selected activates the model view again. The instance
        /// and image selections are cleared afterwards.
        /// </summary>
        private void OnModelListClick(object param) {
            var model = param as ModelInfo;
            if (model == null) return;

            if (model == SelectedModel) {
                Project.ProjectDetailRegion.Activate(Project.ModelDetailView);
            }
            SelectedInstance = null;
            SelectedImage = null;
        }

        public ICommand RemoveElementCommand { get; private set; }
        /// <summary>
        /// Sends the element to the matching removal helper by its runtime type. Each helper asks
        /// for its own confirmation first.
        /// </summary>
        private void OnRemoveElement(TrainingSetObject obj) {
            if (obj is ImageInfo) RemoveImage(obj as ImageInfo);
            if (obj is ModelInfo) RemoveModel(obj as ModelInfo);
            if (obj is InstanceInfo) RemoveInstance(obj as InstanceInfo);
        }

        public ICommand CopyImageCommand { get; private set; }
        /// <summary>
        /// Copies an overlay-free version of the image to the clipboard and disposes the temporary
        /// copy afterwards. Non-image objects are ignored.
        /// </summary>
        private void OnCopyImage(TrainingSetObject obj) {
            try {
                if (obj as ImageInfo != null) {
                    using (Image resetImage = Transformations.CreateOverlayFreeCopy((obj as ImageInfo).Image)) {
                        Clipboard.SetImage(resetImage);
                    }
                    StatusReporter.ReportStatus(Localization.GetString("PolimagoSearchStatus_ImageCopiedToClipboard"));
                }
            }
            catch (Exception) {
                // swallow exceptions
            }
        }

        public ICommand SaveImageCommand { get; private set; }
        /// <summary>
        /// Opens a save dialog for a training-set image. Nothing happens when the object is not an
        /// ImageInfo.
        /// </summary>
        private void OnSaveImage(TrainingSetObject obj) {
            IImageSaver imgSaver = ServiceLocator.Current.GetInstance<IImageSaver>();
            Image imgToSave = null;
            try {
                if (obj as ImageInfo != null) {
                    imgToSave = (obj as ImageInfo).Image;
                }
            }
            catch (Exception) {
                // swallow exceptions
            }
            if (imgToSave != null){
                imgSaver.SaveImageByDialog(imgToSave);
            }
        }

        public static ICommand AddToTrainingSetCommand { get; private set; }
        /// <summary>
        /// Adds every image the pool provides to the training set, one after another. The last one
        /// added ends up selected.
        /// </summary>
        private void OnAddToTrainingSet(object sender) {
            var imgPool = ServiceLocator.Current.GetInstance<IImageProvider>("ImagePool");
            foreach (Image img in imgPool.ProvidedImages) {
                AddImageToTrainingSet(img);
            }
        }

        /// <summary>
        /// Appends an image to the training set, raises AddToTrainingSetExecuted and selects the
        /// new entry.
        /// </summary>
        private void AddImageToTrainingSet(Stemmer.Cvb.Image img) {
            // An image with an overlay mask is replaced by a WrappedImage built from plane 0's
            // linear-access base pointer and increments, keeping width, height and bits per pixel.
            // The buffer length uses the absolute Y increment, so negative row strides also give a
            // positive size.
            if (img.HasOverlayMask) {
                var lad = img.Planes[0].GetLinearAccess();
                img = new WrappedImage(lad.BasePtr, img.Height *
                                        Math.Abs((int)lad.YInc), // NOTE: We use Abs here !!!
                                        img.Width, img.Height,
                                        PixelDataType.UnsignedInteger, img.Planes[0].DataType.BitsPerPixel,
                                        (int)lad.XInc, (int)lad.YInc, 0, new int[] { 0 });
            }
            Project.CurrentTrainingSet.Images.Add(img);

            // The new entry is taken as the last element, which relies on Images.Add appending at
            // the end.
            ImageInfo info = Project.CurrentTrainingSet.Images[Project.CurrentTrainingSet.Images.Count - 1];

            OnAddToTrainingSetExecuted(info);

            StatusReporter.ReportStatus(Localization.GetString("PolimagoSearchStatus_AddedImageToTrainingSet"));
            SelectedImage = info;
        }

        /// <summary>
        /// An empty pool passes this check, because the loop then finds no incompatible image.
        /// </summary>
        private bool CanExecuteAddToTrainingSet(object sender) {
            // Check whether all images in ImagePool are compatible for adding into training set
            var imgPool = ServiceLocator.Current.GetInstance<IImageProvider>("ImagePool");
            foreach (var img in imgPool.ProvidedImages) {
                if (!IsCompatibleImage(img)) {
                    return false;
                }
            }

            return true;
        }

        public ICommand ToggleTrainSelectCommand { get; private set; }
        /// <summary>
        /// The toggle's checked state is carried by its two-way binding to IsInPointAndClickMode,
        /// so this handler does no work.
        /// </summary>
        private void OnToggleTrainSelect(object sender) {
        }

        /// <summary>
        /// Enabled only while the image detail view is among the active views of the project's
        /// detail region.
        /// </summary>
        private bool CanExecuteToggleTrainSelect(object sender) {
            return Project.ProjectDetailRegion.ActiveViews.Contains(Project.ImageDetailView);
        }

        public ICommand ToggleSearchRepetitiveCommand { get; private set; }
        /// <summary>
        /// The repetitive-search toggle works through its binding to SearchOnNewImage, so this
        /// handler does no work.
        /// </summary>
        private void OnToggleSearchRepetitive(object sender) {
        }

        public ICommand LearnClassifierCommand { get; private set; }
        /// <summary>
        /// Two confirmations guard learning: a persistent prompt about the lengthy operation, and a
        /// prompt for an unsaved classifier, which can cancel. Training then runs on a background
        /// task.
        /// </summary>
        private async Task OnLearnClassifier() {
            if (ConfirmationPresenter.GetPersistentConfirmation<Settings>(Settings.Default,
                x => x.ConfirmLearnClassifier, Localization.GetString("PolimagoSearch_Confirm_LengthyOperation"),
                Localization.GetString("PolimagoSearch_Confirm_LengthyOperation"),
                Localization.GetString("PolimagoSearch_Confirm_CreateClassifier"))
                != System.Windows.Forms.DialogResult.OK) {
                return;
            }

            // A false result means the user cancelled the save prompt, so the current classifier
            // stays in place.
            if ( !CheckForUnsavedClassifier(true) ) {
                return;
            }

            // Every factory parameter comes from the stored learning settings. Minimum and maximum
            // values are paired into ValueRange objects for angle, scale and singular values.
            try {
                //Setup factory
                var factory = new SearchPredictorFactory() {
                    AngleRange = new ValueRange<Angle>(Angle.FromDegrees(Settings.Default.LearningMinAngle), Angle.FromDegrees(Settings.Default.LearningMaxAngle)),
                    ExtractionRadius = Settings.Default.LearningExtractionRadius,
                    FeatureResolutionRest = Settings.Default.LearningFeatureResolutionRest,
                    FeatureResolutionStep1And2 = Settings.Default.LearningFeatureResolution12,
                    Invariances = Settings.Default.LearningInvarianceType,
                    Lambda = Settings.Default.LearningLambda,
                    NumClassificationSteps = Settings.Default.LearningNumClassificationSteps,
                    Preprocessing = Settings.Default.LearningPreprocessingCode,
                    SampleSize = Settings.Default.LearningSampleSize,
                    ScaleRange = new ValueRange<double>(Settings.Default.LearningMinScale, Settings.Default.LearningMaxScale),
                    SingularValueRange = new ValueRange<double>(Settings.Default.LearningMinSv, Settings.Default.LearningMaxSv)
                };
                bool cancel = false;
                ProgressIndicator indicator;
                // The cancel callback only sets a flag. The ProgressReport handler reads it and
                // tells the factory to stop through args.Continue.
                ProgressManager.Show(() => cancel = true, out indicator);

                try {
                    // Progress is tracked on two levels. Reports with ID 2 count the top-level
                    // steps, and all other IDs count sub-steps within numbered phases of the
                    // current top-level step.
                    int totalStepsLvl1 = 0, currentStepLvl1 = 0, phaseLvl2 = 0;
                    double incLvl2 = 0, currentStepLvl2 = 0;

                    // Starting an ID 2 report records the number of top-level steps. Any other
                    // start shows a step caption with a 1-based step number, resets the sub-step
                    // progress and moves to the next phase.
                    factory.StartProgressReport += (sender, args) => {
                        if (args.ID == 2) {
                            totalStepsLvl1 = args.TotalSteps;
                        } else {
                            indicator.Message = String.Format(Localization.GetString("PolimagoSearchProgress_Step"), args.Caption, (currentStepLvl1 + 1).ToString(), totalStepsLvl1.ToString());
                            incLvl2 = 1d / args.TotalSteps;
                            currentStepLvl2 = 0;
                            phaseLvl2++;
                        }
                    };

                    factory.ProgressReport += (sender, args) => {
                        // Once cancel is set, every following report asks the factory to stop and
                        // skips the progress update.
                        args.Continue = (cancel == false);
                        if (!args.Continue) return;

                        if (args.ID == 2) {
                            currentStepLvl1++;
                            phaseLvl2 = 0;
                        } else {
                            currentStepLvl2 += incLvl2;

                            // Each top-level step is split into two halves by phase. Example: 4
                            // top-level steps, step 1 done, phase 2 halfway through gives
                            // subProgress (1 + 0.5) / 2 = 0.75 and progress (1 + 0.75) / 4 * 100 =
                            // 43.
                            double subProgress = ((double)(phaseLvl2 - 1) + currentStepLvl2) / 2;
                            int progress = (int)(((double)currentStepLvl1 + subProgress) / (double)totalStepsLvl1 * 100.0);
                            indicator.Value = progress;
                        }
                    };
                    // The extraction radius is checked against the training images first. The
                    // check can rewrite the value by ref, and the rewritten value is offered to
                    // the user as a suggestion.
                    double extractionRadius = (ServiceLocator.Current.GetInstance<ISettingsContainer>("Teach.PolimagoSearch") as SettingsContainer).ExtractionRadius;
                    // If the radius does not fit and the user declines, the method returns here.
                    // The finally block still hides the progress, but the command refresh below is
                    // skipped.
                    if (!Project.ExtractionRadiusInImageBounds(ref extractionRadius) && !UserAcceptsOutOfBoundsClassifier(extractionRadius))
                        return;
                    // Training runs off the UI thread. The Classifier setter disposes the old
                    // predictor only after the new one has been created.
                    var predictor = await Task.Run(() => factory.TrainPredictor(Project.CurrentTrainingSet));
                    
                    // A newly learned classifier counts as unsaved until OnSaveClassifier
                    // succeeds.
                    Classifier = predictor;
                    ClassifierDirty = true;
                    StatusReporter.ReportStatus(Localization.GetString("PolimagoSearchStatus_LearnedNewClassifier"));
                } catch (Exception ex) {
                    // An exception after a cancel request is reported as an interruption. Any
                    // other exception is shown as an error message together with its text.
                    if (cancel) {
                        StatusReporter.ReportStatus(Localization.GetString("PolimagoSearch_Status_LearnClassifierInterrupted"));
                    } else {
                        ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").ShowMessage(NotificationIcon.Error, Localization.GetString("PolimagoSearch_Status_LearnClassifierFailed"), ex.Message);
                    }
                } finally {
                    ProgressManager.Hide();
                }

                // These commands depend on Classifier, and existing result frames belong to the
                // old classifier, so they are removed.
                SaveClassifierCommand.TryRaiseCanExecuteChanged();
                ShowClfPropertiesCommand.TryRaiseCanExecuteChanged();
                GridSearchCommand.TryRaiseCanExecuteChanged();
                RemoveSearchResults();
            } catch ( Exception ) {
                // swallow
            }
        }

        /// <summary>
        /// Learning needs at least one instance anywhere in the training set.
        /// </summary>
        private bool CanExecuteLearnClassifier() {
            return Project.CurrentTrainingSet.InstancesTotal > 0;
        }

        public ICommand LoadClassifierCommand { get; private set; }
        /// <summary>
        /// Replaces the classifier with one loaded from a file chosen by the user, after giving
        /// them the chance to save or keep an unsaved one.
        /// </summary>
        private void OnLoadClassifier() {
            if (!CheckForUnsavedClassifier(true)) {
                return;
            }

            try {
                // The callback builds the predictor from the chosen file and reports the file
                // name. Any failure reaches the catch block below and is shown as an error.
                SearchPredictor clf = FileDialogs.LoadByDialog<SearchPredictor>(
                    filename => {
                        var loadedClf = new SearchPredictor(filename);
                        StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoSearchStatus_ClassifierLoaded"), filename));
                        return loadedClf;
                    },
                    Application.Current.MainWindow,
                    Localization.GetString("PolimagoSearch_LoadClassifier"),
                    Localization.GetString("PolimagoSearch_ClassifierFilter"),
                    Localization.GetString("PolimagoSearch_DefaultExtension")
                );
                // A null result keeps the current classifier. A loaded classifier is not marked
                // dirty, because it already exists on disk.
                if (clf != null) {
                    Classifier = clf;
                }

                SaveClassifierCommand.TryRaiseCanExecuteChanged();
                ShowClfPropertiesCommand.TryRaiseCanExecuteChanged();
                GridSearchCommand.TryRaiseCanExecuteChanged();
                RemoveSearchResults();
            } catch (Exception ex) {
                IMessagePresenter viewMsgPresenter =
                    ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView");
                if (viewMsgPresenter != null) {
                    viewMsgPresenter.ShowMessage(NotificationIcon.Error, Localization.GetString("PolimagoSearch_OpenClassifier_ErrorHeader"), ex.Message);
                }
            }
        }

        public ICommand SaveClassifierCommand { get; private set; }
        /// <summary>
        /// Shows a save dialog for the current classifier. ClassifierDirty is cleared inside the
        /// callback only after Save has returned, so a cancelled or failed save keeps the
        /// classifier marked unsaved.
        /// </summary>
        private void OnSaveClassifier() {
            try {
                // The dialog gets the main window as owner only while that window is visible, and
                // gets no owner otherwise.
                FileDialogs.SaveByDialog(Classifier,
                    (clf, fileName) => {
                        clf.Save(fileName);
                        ClassifierDirty = false;
                        StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoSearchStatus_ClassifierSaved"), fileName));
                    },
                    Application.Current.MainWindow.IsVisible ? Application.Current.MainWindow : null,
                    Localization.GetString("PolimagoSearch_SaveClassifier"),
                    Localization.GetString("PolimagoSearch_ClassifierFilter"),
                    Localization.GetString("PolimagoSearch_DefaultExtension")
                );
            } catch (Exception ex) {
                ServiceLocator.Current.GetInstance<TeachBench.Base.IMessagePresenter>("MainView").ShowMessage(NotificationIcon.Error, Localization.GetString("PolimagoSearch_ErrorSavingClassifier"), ex.Message);
            }
        }
        /// <summary>
        /// Saving, the properties dialog and grid search all require a classifier.
        /// </summary>
        private bool CanSaveClassifier() {
            return Classifier != null;
        }

        public ICommand ShowClfPropertiesCommand { get; private set; }
        /// <summary>
        /// Opens the properties of the current classifier in a modal window.
        /// </summary>
        private void OnShowClfProperties() {
            new OpenWindowAction() { IsModal = true, WindowType = typeof(ClassifierPropertiesView) }.Raise(new ClassifierViewModel(Classifier));
        }

        private bool CanShowClfProperties() {
            return Classifier != null;
        }

        public ICommand ShowTrainingSetPropertiesCommand { get; private set; }
        /// <summary>
        /// Opens the current training set's properties in a modal window.
        /// </summary>
        private void OnShowTrainingSetProperties() {
            new OpenWindowAction() { IsModal = true, WindowType = typeof(TrainingSetPropertiesView) }.Raise(new TrainingSetPropertiesViewModel(this.Project.CurrentTrainingSet));
        }

        public ICommand ImagesViewDropCommand { get; private set; }
        /// <summary>
        /// Accepts only data stored under the "CvbImage" format. Missing data or data that is not
        /// an Image ends up in the catch and is reported as invalid. An incompatible image is
        /// reported separately.
        /// </summary>
        private void OnImagesViewDrop(DragEventArgs e) {
            try {
                var img = (Image)e.Data.GetData("CvbImage");
                if (IsCompatibleImage(img)) {
                    AddImageToTrainingSet(img);
                } else {
                    StatusReporter.ReportStatus(Localization.GetString("PolimagoSearchStatus_DragDropIncompatibleImage"));
                }
            } catch {
                StatusReporter.ReportStatus(Localization.GetString("PolimagoSearchStatus_DragDropInvalidData"));
            } finally {
                e.Handled = true;
            }
        }

        public ICommand ImagesViewDragOverCommand { get; private set; }
        /// <summary>
        /// Shows the copy cursor only for compatible images, so the user can see whether a drop
        /// would be accepted before releasing the mouse.
        /// </summary>
        private void OnImagesViewDragOver(DragEventArgs e) {
            try {
                var img = (Image)e.Data.GetData("CvbImage");
                if (IsCompatibleImage(img)) {
                    e.Effects = DragDropEffects.Copy;
                } else {
                    e.Effects = DragDropEffects.None;
                }
            } catch {
                e.Effects = DragDropEffects.None;
            } finally {
                e.Handled = true;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Raises AddToTrainingSetExecuted with the newly added ImageInfo.
        /// </summary>
        protected virtual void OnAddToTrainingSetExecuted(ImageInfo img) {
            if (AddToTrainingSetExecuted != null) {
                AddToTrainingSetExecuted(this, new AddToTrainingSetExecutedEventArgs(img));
            }
        }

        /// <summary>
        /// Gives other classes in the assembly a way to trigger the model-updated logic, since
        /// OnModelUpdated is protected.
        /// </summary>
        internal void RaiseModelUpdated(ModelInfo mi) {
            OnModelUpdated(mi);
        }

        /// <summary>
        /// Notifies listeners and, when the changed model is the selected one, rebuilds Instances.
        /// When both the argument and SelectedModel are null, UpdateInstances(null) just clears the
        /// list. The origin properties are always re-notified.
        /// </summary>
        protected virtual void OnModelUpdated(ModelInfo mi) {
            if (ModelUpdated != null) {
                ModelUpdated(this, new ModelUpdatedEventArgs(mi));
            }
            if (mi == SelectedModel) {
                UpdateInstances(mi);
            }
            OnPropertyChanged(() => SelectedModelOriginX);
            OnPropertyChanged(() => SelectedModelOriginY);
        }

        public event EventHandler<AddToTrainingSetExecutedEventArgs> AddToTrainingSetExecuted;
        public event EventHandler<ModelUpdatedEventArgs> ModelUpdated;

        public event EventHandler SelectedModelChanging;

        /// <summary>
        /// Raised from the SelectedModel setter before the new value is stored. The event arguments
        /// are null.
        /// </summary>
        protected virtual void OnSelectedModelChanging() {
            if (SelectedModelChanging != null) {
                SelectedModelChanging(this, null);
            }
        }

        /// <summary>
        /// Display the check results in the main image pool display using 
        /// ModelFrameOverlay objects. The whole matrix of the search result
        /// is used to deskew the frame.
        /// </summary>
        /// <param name="res">A collection of search results</param>
        /// <param name="time">How long did the search actually take?</param>
        /// <returns>The number of results which are displayed</returns>
        private int DisplaySearchResults(IEnumerable<SearchResult> res, double time) {
            // Counts only the frames that were actually added. A result whose overlay fails to
            // build is skipped silently and not counted.
            int nResults = 0;

            // Only results whose quality is strictly greater than SearchThreshold are shown. A
            // result exactly at the threshold counts as rejected.
            foreach (SearchResult result in res.Where(s => s.Quality > PolimagoSearchSettings.SearchThreshold)) {
                try {
                    // The result's 2x2 matrix becomes the linear part of the overlay's render
                    // transform, with zero translation, so the frame is deformed around its
                    // feature point.
                    var m = new Matrix2D(result.Matrix.A11, result.Matrix.A21, result.Matrix.A12, result.Matrix.A22);
                    // The transform origin is the feature point's relative position inside the
                    // feature window. Example: Left -32 and Width 65 give 32 / 64 = 0.5, the
                    // horizontal centre.
                    double tx = Math.Abs(Classifier.FeatureWindowExtent.Left) /
                                    (Classifier.FeatureWindowExtent.Width - 1);
                    double ty = Math.Abs(Classifier.FeatureWindowExtent.Top) /
                                    (Classifier.FeatureWindowExtent.Height - 1);

                    // The overlay is placed in image coordinates at the result position. Its data
                    // context holds the result, which is how OnAddResultToTrainingSet and
                    // CanExecuteAddResultToTrainingSet find it.
                    var overlay = new ModelFrameOverlay {
                        DataContext = new SearchResultViewModel(result, Classifier.Invariances, time),
                        FeatureX = result.X,
                        FeatureY = result.Y,
                        RectExtent = Classifier.FeatureWindowExtent,
                        Coordinates = CoordinateMode.Image,
                        OverridesDefaultStyle = true,
                        NoBackgroundMouseEvents = true,
                        RenderTransform = new MatrixTransform(m.A11, m.A12, m.A21, m.A22, 0, 0),
                        RenderTransformOrigin = new Point(tx, ty),
                        Stroke = new SolidColorBrush(Settings.Default.SearchResultColor),
                        StrokeThickness = 2.0,
                        ToolTip = new SearchResultToolTip()
                    };

                    MainPoolDisplay.Items.Add(overlay);
                    nResults++;
                } catch {}
            }
            return nResults;
        }
        #endregion

        /// <summary>
        /// Replaces the per-image instance list with the selected image's instances, or clears it
        /// when no image is selected.
        /// </summary>
        internal void UpdateVisibleInstances() {
            if (_selectedImage == null) {
                InstancesInSelectedImage.Clear();
                return;
            }

            InstancesInSelectedImage.ReplaceRange(_selectedImage.Instances);
        }

        /// <summary>
        /// The image, model and instance handlers each rebuild their collection and then re-check
        /// the Learn command, whose availability depends on the total instance count.
        /// </summary>
        private void ImageCollectionChangedHandler(object sender, EventArgs args) {
            UpdateImages(args);
            (LearnClassifierCommand as DelegateCommand).RaiseCanExecuteChanged();
        }

        private void ModelCollectionChangedHandler(object sender, EventArgs args) {
            UpdateModels();
            (LearnClassifierCommand as DelegateCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Only the affected model's instances are reloaded into Instances, whichever model is
        /// currently selected.
        /// </summary>
        private void InstanceCollectionChangedHandler(object sender, Project.InstanceCollectionChangedEventArgs arg) {
            UpdateInstances(arg.Model);
            (LearnClassifierCommand as DelegateCommand).RaiseCanExecuteChanged();
        }
        

        /// <summary>
        /// Return the AOI selected by the user or the whole image if no AOI
        /// is selected.
        /// </summary>
        /// <returns></returns>
        private Rect GetSearchTestAOI() {
            // With no image there is no region to search, so an empty Rect is returned.
            if (MainPoolDisplay.Image == null) return Rect.Empty;

            // Iterate over overlays, find RectangleOverlay (user defined AOI)
            foreach (var rr in MainPoolDisplay.Items) {
                // The first RectangleOverlay on the display is used. MainPoolDisplay_MouseDown
                // removes all of them before a new one is drawn, so normally there is only one.
                if (rr is RectangleOverlay) return (rr as RectangleOverlay).Selection;
            }

            // None found -> use whole image
            return MainPoolDisplay.Image.Bounds;
        }

        /// <summary>
        /// A compatible image has exactly one plane with 8-bit unsigned data and a valid VPAT
        /// layout. With a classifier present, it must also be at least as large as the feature
        /// window.
        /// </summary>
        private bool IsCompatibleImage(Image img) {
            // Check image
            if (img == null || img.Planes.Count != 1) {
                return false;
            }
            // Example: a 65x65 feature window rejects a 64x480 image, because the window would not
            // fit across its width.
            if (Classifier != null) {
                if (img.Width < Classifier.FeatureWindowExtent.Width ||
                    img.Height < Classifier.FeatureWindowExtent.Height) {
                    return false;
                }
            }
            for (int i = 0; i < img.Planes.Count; i++)
                if (!(img.Planes[i].DataType.BitsPerPixel == 8 && img.Planes[i].DataType.IsUnsignedInteger && img.Planes[i].Vpat.VpatLayout != VpatLayout.Invalid))
                    return false;

            return true;
        }

        /// <summary>
        /// The last left-button press in image coordinates. It is (NaN, NaN) until the first press
        /// and is copied into the drag adorner's start point.
        /// </summary>
        private Point _mouseDownPosition = new Point(Double.NaN, Double.NaN);

        #region UI

        /// <summary>
        /// Re-checks the three commands whose availability depends on the image pool contents or on
        /// the selected model.
        /// </summary>
        private void UpdateUI() {
            (AddToTrainingSetCommand as DelegateCommand<object>).RaiseCanExecuteChanged();
            (ToggleTrainSelectCommand as DelegateCommand<object>).RaiseCanExecuteChanged();
            (GridSearchCommand as DelegateCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Fills the project's ribbon tab with the Tools, Training, Learn and Search test groups,
        /// in that order. It also re-checks the Learn command whenever the active detail views
        /// change.
        /// </summary>
        private void ConfigureRibbon() {
            this.Project.ProjectDetailRegion.ActiveViews.CollectionChanged += (sender, e) =>
                (LearnClassifierCommand as DelegateCommand).RaiseCanExecuteChanged();

            if (this.Project == null) {
                return;
            }

            // Each builder returns a new group, so the ribbon items are created each time this
            // method runs.
            this.Project.PolimagoSearchRibbonTab.Items.Add(BuildToolsRibbonGroup());
            this.Project.PolimagoSearchRibbonTab.Items.Add(BuildTrainRibbonGroup());
            this.Project.PolimagoSearchRibbonTab.Items.Add(BuildLearnRibbonGroup());
            this.Project.PolimagoSearchRibbonTab.Items.Add(BuildSearchTestRibbonGroup());
        }

        /// <summary>
        /// Builds the Tools group, which holds only the train-and-select toggle.
        /// </summary>
        private RibbonGroup BuildToolsRibbonGroup() {
            RibbonGroup group = new RibbonGroup {
                DataContext = new RibbonControlData {
                    Label = Localization.GetString("PolimagoSearch_RibbonGroupToolsTitle"),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/ToolsGroup_32x32.png", UriKind.Relative),
                }
            };

            var btPointAndClick = new RibbonToggleButton {
                DataContext = new RibbonButtonData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonTrainSelect"),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/TrainAndSelect_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.PolimagoSearch;component/Images/TrainAndSelect_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonTrainSelectTitle"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonTrainSelectDescription"),
                    Command = ToggleTrainSelectCommand
                }
            };

            // The binding uses this view model as source explicitly, because the button's
            // DataContext is the ribbon button data.
            btPointAndClick.SetBinding(RibbonToggleButton.IsCheckedProperty, new Binding("IsInPointAndClickMode") { Mode = BindingMode.TwoWay, Source = this });

            group.Items.Add(btPointAndClick);

            return group;
        }

        /// <summary>
        /// Builds the Learn group: learn, learning parameters, load, save and classifier
        /// properties, in that order.
        /// </summary>
        private RibbonGroup BuildLearnRibbonGroup() {
            var group = new RibbonGroup { DataContext = new RibbonControlData {
                Label = Localization.GetString("PolimagoSearch_RibbonGroupLearnTitle")
            }};

            var btLearn = new RibbonButton {
                DataContext = new RibbonButtonData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonLearn"),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/Learn_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.PolimagoSearch;component/Images/Learn_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonLearnTitle"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonLearnDescription"),
                    Command = LearnClassifierCommand
                }
            };

            var btLoadClf = new RibbonButton {
                DataContext = new RibbonButtonData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonLoadClf"),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/LoadClassifier_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.PolimagoSearch;component/Images/LoadClassifier_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonLoadClfTitle"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonLoadClfDescription"),
                    Command = LoadClassifierCommand
                }
            };

            var btSaveClf = new RibbonButton {
                DataContext = new RibbonButtonData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonSaveClf"),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/SaveClassifier_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.PolimagoSearch;component/Images/SaveClassifier_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonSaveClfTitle"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonSaveClfDescription"),
                    Command = SaveClassifierCommand
                }
            };

            var btLearnParams = new RibbonButton {
                DataContext = new RibbonButtonData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonProps"),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/ClassifierProperties_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.PolimagoSearch;component/Images/ClassifierProperties_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonPropsTitle"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonPropsDescription"),
                    Command = ShowClfPropertiesCommand
                }
            };

            var btClfSettings = new RibbonMenuButton() {
                DataContext = new RibbonControlData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonLearnParams"),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonTestSettings_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonTestSettings_Description"),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/LearnParameters_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.PolimagoSearch;component/Images/LearnParameters_16x16.png", UriKind.Relative),
                }
            };
            // The gallery only hosts the settings view item. Its command does nothing and is
            // always executable, and the hidden vertical scroll bar keeps the embedded settings
            // panel free of scrolling.
            var gallery = new RibbonGallery {DataContext = null, Command = new DelegateCommand(() => {}, () => true)};
            ScrollViewer.SetVerticalScrollBarVisibility(gallery, ScrollBarVisibility.Hidden);
            var galleryCategory = new RibbonGalleryCategory();
            var lnSettingsView = ServiceLocator.Current.GetInstance<LearnSettingsView>();
            galleryCategory.Items.Add(lnSettingsView.BuildLowKeyGalleryItem());
            gallery.Items.Add(galleryCategory);
            btClfSettings.Items.Add(gallery);

            group.Items.Add(btLearn);
            group.Items.Add(btClfSettings);
            group.Items.Add(btLoadClf);
            group.Items.Add(btSaveClf);
            group.Items.Add(btLearnParams);

            return group;
        }

        /// <summary>
        /// Builds the Training group: training-set properties, add images from the pool, and a menu
        /// with the training parameters gallery.
        /// </summary>
        private RibbonGroup BuildTrainRibbonGroup() {
            var group = new RibbonGroup {
                DataContext = new RibbonControlData {
                    Label = Localization.GetString("PolimagoSearch_RibbonGroupTrainingTitle")
                }
            };

            var tsPropView = new RibbonButton {
                DataContext = new RibbonButtonData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonTrainingSetProps"),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/TrainingSetProperties_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.PolimagoSearch;component/Images/TrainingSetProperties_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonTrainingSetPropsTitle"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonTrainingSetPropsDescription"),
                    Command = ShowTrainingSetPropertiesCommand
                }
            };

            var btAddToTrainingSet = new RibbonButton {
                DataContext = new RibbonButtonData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonAddToTraining"),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/AddToTraining_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.PolimagoSearch;component/Images/AddToTraining_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonAddToTrainingTitle"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonAddtoTrainingDescription"),
                    Command = AddToTrainingSetCommand
                }
            };

            var btTrainParams = new RibbonMenuButton {
                DataContext = new RibbonButtonData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonTrainParameters"),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonTrainParametersTitle"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonTrainParametersDescription"),
                    SmallImage = new Uri("/TeachBench.PolimagoSearch;component/Images/TrainParameters_16x16.png", UriKind.Relative),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/TrainParameters_32x32.png", UriKind.Relative)
                }
            };
            var gallery = new RibbonGallery {DataContext = null, Command = new DelegateCommand(() => {}, () => true)};
            ScrollViewer.SetVerticalScrollBarVisibility(gallery, ScrollBarVisibility.Hidden);
            var galleryCategory = new RibbonGalleryCategory();
            var trSettingsView = ServiceLocator.Current.GetInstance<TrainSettingsView>();
            galleryCategory.Items.Add(trSettingsView.BuildLowKeyGalleryItem());
            gallery.Items.Add(galleryCategory);
            btTrainParams.Items.Add(gallery);

            group.Items.Add(tsPropView);
            group.Items.Add(btAddToTrainingSet);
            group.Items.Add(btTrainParams);

            return group;
        }

        /// <summary>
        /// Builds the Search test group: search all, repetitive search, search parameters, add
        /// results to the training set, and the two heatmap buttons.
        /// </summary>
        private RibbonGroup BuildSearchTestRibbonGroup() {
            RibbonGroup group = new RibbonGroup {
                DataContext = new RibbonControlData {
                    Label = Localization.GetString("PolimagoSearch_RibbonGroupTestTitle")
                }
            };

            var btSearchAll = new RibbonButton {
                DataContext = new RibbonButtonData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonSearchAll"),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/SearchAll_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.PolimagoSearch;component/Images/SearchAll_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonSearchAllTitle"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonSearchAllDescription"),
                    Command = GridSearchCommand
                }
            };

            var btAddToTrainingSet = new RibbonButton {
                DataContext = new RibbonButtonData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonAddResultsToTrainingSet"),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/AddResultToTrainingSet_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.PolimagoSearch;component/Images/AddResultToTrainingSet_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonAddResultsToTrainingSetTitle"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonAddResultsToTrainingSetDescription"),
                    Command = AddResultToTrainingSetCommand
                }
            };

            var btTrainSearch = new RibbonToggleButton {
                DataContext = new RibbonButtonData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonSearchRepetitive"),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/SearchRepetitive_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.PolimagoSearch;component/Images/SearchRepetitive_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonSearchRepetitiveTitle"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonSearchRepetitiveDescription"),
                    Command = ToggleSearchRepetitiveCommand
                }
            };
            // Two-way binding with an explicit source, so the toggle and SearchOnNewImage stay in
            // sync in both directions.
            btTrainSearch.SetBinding(RibbonToggleButton.IsCheckedProperty, new Binding("SearchOnNewImage") { Mode = BindingMode.TwoWay, Source = this });

            var btTestParams = new RibbonMenuButton {
                DataContext = new RibbonControlData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonSearchParameters"),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonSearchParametersTitle"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonSearchParametersDescription"),
                    SmallImage = new Uri("/TeachBench.PolimagoSearch;component/Images/SearchParameters_16x16.png", UriKind.Relative),
                    LargeImage = new Uri("/TeachBench.PolimagoSearch;component/Images/SearchParameters_32x32.png", UriKind.Relative)
                }
            };
            var gallery = new RibbonGallery {DataContext = null, Command = new DelegateCommand(() => {}, () => true)};
            ScrollViewer.SetVerticalScrollBarVisibility(gallery, ScrollBarVisibility.Hidden);
            var galleryCategory = new RibbonGalleryCategory();
            var srSettingsView = ServiceLocator.Current.GetInstance<SearchSettingsView>();
            galleryCategory.Items.Add(srSettingsView.BuildLowKeyGalleryItem());
            gallery.Items.Add(galleryCategory);
            btTestParams.Items.Add(gallery);

            var btRunHeatmap = new RibbonButton {
                DataContext = new RibbonButtonData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonRunHeatmapAnalysis"),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonRunHeatmapAnalysis_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonRunHeatmapAnalysis_Description"),
                    LargeImage = new Uri("/TeachBench.PolimagoCR;component/Images/RunHeatmap_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.PolimagoCR;component/Images/RunHeatmap_16x16.png", UriKind.Relative),
                    Command = RunHeatmapAnalysisCommand
                }
            };
            var btShowHeatmap = new RibbonButton {
                DataContext = new RibbonButtonData {
                    Label = Localization.GetString("PolimagoSearch_RibbonButtonShowHeatmapAnalysisResult"),
                    ToolTipTitle = Localization.GetString("PolimagoSearch_RibbonButtonShowHeatmapAnalysisResult_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoSearch_RibbonButtonShowHeatmapAnalysisResult_Description"),
                    LargeImage = new Uri("/TeachBench.PolimagoCR;component/Images/ShowHeatmap_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.PolimagoCR;component/Images/ShowHeatmap_16x16.png", UriKind.Relative),
                    Command = ShowHeatmapAnalysisResultCommand
                }
            };

            group.Items.Add(btSearchAll);
            group.Items.Add(btTrainSearch);
            group.Items.Add(btTestParams);
            group.Items.Add(btAddToTrainingSet);
            group.Items.Add(btRunHeatmap);
            group.Items.Add(btShowHeatmap);

            return group;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Returns true when the caller may go on and replace or drop the classifier, and false
        /// when the user cancelled. With no unsaved changes it returns true without asking.
        /// </summary>
        protected virtual bool CheckForUnsavedClassifier(bool showCancelButton) {
            if (!ClassifierDirty) {
                return true;
            }

            // Callers that can abort the operation get a Cancel button. The closing path passes
            // false and gets only Yes and No.
            ButtonSet bs = (showCancelButton) ? ButtonSet.YesNoCancelButtons : ButtonSet.YesNoButtons;

            var cp = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();
            bool dontAskAgainChecked = false;
            switch (cp.ShowConfirmationDialog(Localization.GetString("PolimagoSearch_ConfirmUnsavedClassifierTitle"), Localization.GetString("PolimagoSearch_ConfirmUnsavedClassifierHeader"), Localization.GetString("PolimagoSearch_ConfirmUnsavedClassifierText"), null, bs, ref dontAskAgainChecked)) {
                case System.Windows.Forms.DialogResult.Yes:
                    OnSaveClassifier();
                    // After the user chooses to save, the prompt is shown again, because the save
                    // dialog may have been cancelled or failed and left the classifier dirty. The
                    // result of this recursive call is returned, so a cancel there cancels the
                    // operation.
                    return CheckForUnsavedClassifier(showCancelButton);
                // Answering No discards the unsaved state, so later checks do not ask again.
                case System.Windows.Forms.DialogResult.No:
                    ClassifierDirty = false;
                    return true;
                // Cancel, or closing the dialog without a choice, makes the caller abort.
                case System.Windows.Forms.DialogResult.Cancel:
                    return false;
                case System.Windows.Forms.DialogResult.None:
                    return false;
                // Any other dialog result lets the caller go on.
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Asks whether to train even though the extraction radius goes beyond the image bounds.
        /// Only an explicit Yes returns true.
        /// </summary>
        protected virtual bool UserAcceptsOutOfBoundsClassifier(double suggestedRadius) {
            var cp = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();
            bool dontAskAgainChecked = false;

            String text = Localization.GetString("PolimagoSearch_ConfirmOutOfBoundsSearchText");
            text += " ";
            // A suggested radius of 0 is replaced by a hint text. Whole numbers are printed
            // without decimals and others with two. Example: 12 becomes "12" and 12.5 becomes
            // "12.50".
            text += suggestedRadius == 0 ? Localization.GetString("PolimagoSearch_ConfirmOutOfBoundsSearchHintText") : suggestedRadius.ToString(suggestedRadius % 1 == 0 ? "F0" : "F2");
            switch (cp.ShowConfirmationDialog(Localization.GetString("PolimagoSearch_ConfirmOutOfBoundsSearchTitle"),
                Localization.GetString("PolimagoSearch_ConfirmOutOfBoundsSearchHeader"),
                text,
                null, ButtonSet.YesNoButtons, ref dontAskAgainChecked)) {
                case System.Windows.Forms.DialogResult.Yes:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Removes an image after persistent confirmation and keeps a nearby image selected, then
        /// refreshes model listeners and the selected model's instance list.
        /// </summary>
        protected virtual void RemoveImage(ImageInfo img) {
            if (img == null) return;

            if (ConfirmationPresenter.GetPersistentConfirmation<Settings>(Settings.Default,
                x => x.ConfirmRemoveTrainingSetImage,
                Localization.GetString("PolimagoSearch_ConfirmationDlgTitle"),
                Localization.GetString("PolimagoSearch_RemoveImageHint"),
                Localization.GetString("PolimagoSearch_RemoveImageText"))
                != System.Windows.Forms.DialogResult.OK) {
                return;
            }


            // Both indexes are read before the removal, because IndexOf no longer finds the
            // removed image afterwards.
            int selImgIndex = -1;
            if (SelectedImage != null) {
                selImgIndex = Project.CurrentTrainingSet.Images.IndexOf(SelectedImage);
            }
            int elementImgIndex = Project.CurrentTrainingSet.Images.IndexOf(img);

            Project.CurrentTrainingSet.Images.Remove(img);

            StatusReporter.ReportStatus(Localization.GetString("PolimagoSearchStatus_TrainingSetImageRemoved"));

            // Example: images A, B, C, D with C selected (index 2). Removing A shifts the
            // selection to index 1, which is still C. Removing C keeps index 2, which is now D.
            // Removing the last image clamps the index to Count - 1.
            if (selImgIndex > -1) {
                if (elementImgIndex < selImgIndex) {
                    selImgIndex--;
                }

                if (Project.CurrentTrainingSet.Images.Count > 0) {
                    SelectedImage = Project.CurrentTrainingSet.Images[(selImgIndex < Project.CurrentTrainingSet.Images.Count) ? selImgIndex : Project.CurrentTrainingSet.Images.Count - 1];
                } else {
                    SelectedImage = null;
                }
            }
            // Passing null raises ModelUpdated for all listeners, because removing an image can
            // remove instances of any model.
            RaiseModelUpdated(null);
            if (SelectedModel != null) UpdateInstances(SelectedModel);
        }

        /// <summary>
        /// Removes a model after confirmation. The model's instances are first taken out of the
        /// per-image list, and then a neighbouring model is selected with the same index logic as
        /// RemoveImage.
        /// </summary>
        protected virtual void RemoveModel(ModelInfo model) {
            if (model == null) return;

            if (ConfirmationPresenter.GetPersistentConfirmation<Settings>(Settings.Default,
                x => x.ConfirmRemoveModel,
                Localization.GetString("PolimagoSearch_ConfirmationDlgTitle"),
                Localization.GetString("PolimagoSearch_RemoveModelHint"),
                Localization.GetString("PolimagoSearch_RemoveModelText"))
                != System.Windows.Forms.DialogResult.OK) {
                return;
            }

            int selModelIndex = -1;
            if (SelectedModel != null) {
                selModelIndex = Project.CurrentTrainingSet.Models.IndexOf(SelectedModel);
            }

            int elementModelIndex = Project.CurrentTrainingSet.Models.IndexOf(model);
            // Matching instances are collected first and removed in a second loop, because
            // removing items from a collection while enumerating it would throw.
            List<InstanceInfo> instancesToRemove = new List<InstanceInfo>();
            foreach (var inst in InstancesInSelectedImage) {
                if (inst.Model.Equals(model)) {
                    instancesToRemove.Add(inst);
                }
            }

            foreach (var inst in instancesToRemove) {
                InstancesInSelectedImage.Remove(inst);
            }

            // The selection is cleared before the model leaves the training set, so views and
            // SelectedModelChanging never refer to a removed model.
            SelectedModel = null;
            Project.CurrentTrainingSet.Models.Remove(model);

            StatusReporter.ReportStatus(Localization.GetString("PolimagoSearchStatus_TrainingSetModelRemoved"));

            if (selModelIndex > -1) {
                if (elementModelIndex < selModelIndex) {
                    selModelIndex--;
                }

                if (Project.CurrentTrainingSet.Models.Count > 0) {
                    SelectedModel = Project.CurrentTrainingSet.Models[(selModelIndex < Project.CurrentTrainingSet.Models.Count) ? selModelIndex : Project.CurrentTrainingSet.Models.Count - 1];
                } else {
                    // With no model left, the detail region switches back to the image view.
                    Project.ProjectDetailRegion.Activate(Project.ImageDetailView);
                }
            }
            if (SelectedModel != null) UpdateInstances(SelectedModel);
        }

        /// <summary>
        /// Removes an instance after confirmation from both its model and the per-image list, then
        /// moves the instance selection to a neighbour when the instance belonged to the selected
        /// model.
        /// </summary>
        protected virtual void RemoveInstance(InstanceInfo instance) {
            if (instance == null) return;

            if (ConfirmationPresenter.GetPersistentConfirmation<Settings>(Settings.Default,
                x => x.ConfirmRemoveInstance,
                Localization.GetString("PolimagoSearch_ConfirmationDlgTitle"),
                Localization.GetString("PolimagoSearch_RemoveInstanceHint"),
                Localization.GetString("PolimagoSearch_RemoveInstanceText"))
                != System.Windows.Forms.DialogResult.OK) {
                return;
            }

            // Records whether the instance belongs to the selected model. Only then does the
            // selection move to a neighbouring instance afterwards.
            bool selectedModel = ((SelectedModel != null) && instance.Model.Equals(SelectedModel));

            // Both indexes refer to SelectedModel.Instances and are taken before the removal,
            // following the same shift-and-clamp rule as RemoveImage.
            int selIndex = -1;
            if (SelectedInstance != null) {
                selIndex = SelectedModel.Instances.IndexOf(SelectedInstance);
            }
            int elementIndex = -1;

            // Either branch removes the instance from the visible list and from its model, and
            // then notifies listeners about that model.
            if (selectedModel) {
                elementIndex = SelectedModel.Instances.IndexOf(instance);

                InstancesInSelectedImage.Remove(instance);
                SelectedModel.Instances.Remove(instance);

                RaiseModelUpdated(SelectedModel);
            } else {
                ModelInfo mi = instance.Model;

                InstancesInSelectedImage.Remove(instance);
                mi.Instances.Remove(instance);

                RaiseModelUpdated(mi);
            }

            StatusReporter.ReportStatus(Localization.GetString("PolimagoSearchStatus_TrainingSetInstanceRemoved"));
            
            if (selectedModel && selIndex > -1) {
                if (elementIndex < selIndex) {
                    selIndex--;
                }
                if (SelectedModel.Instances.Count > 0) {
                    SelectedInstance = SelectedModel.Instances[(selIndex < SelectedModel.Instances.Count) ? selIndex : SelectedModel.Instances.Count - 1];
                } else {
                    SelectedInstance = null;
                }
            }
        }

        /// <summary>
        /// Removes every result frame from the display and re-checks the add-results command, which
        /// depends on those frames. AOI rectangles are kept.
        /// </summary>
        private void RemoveSearchResults() {
            MainPoolDisplay.Items.RemoveAll<ModelFrameOverlay>();
            AddResultToTrainingSetCommand.TryRaiseCanExecuteChanged();
        }


        #endregion
    }
}
