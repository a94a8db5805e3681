using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.ServiceLocation;

using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Polimago.Testing;
using Stemmer.Cvb.Polimago.Training;
using Stemmer.Cvb.SampleDatabase;
using Stemmer.Cvb.Utilities;
using Stemmer.Cvb.Wpf;
using Stemmer.Cvb.Wpf.Adorners;
using Stemmer.Cvb.Wpf.Controls;
using Stemmer.Cvb.Wpf.Overlays;

using TeachBench.Base;
using TeachBench.Base.Behaviors;
using TeachBench.Base.Interactivity;
using TeachBench.Base.Progress;
using TeachBench.Base.ViewModels;
using TeachBench.PolimagoCR.Converters;
using TeachBench.PolimagoCR.Overlays;
using TeachBench.PolimagoCR.Properties;
using TeachBench.PolimagoCR.ViewModels.HeatmapAnalysis;
using TeachBench.PolimagoCR.Views;

using DialogResult = System.Windows.Forms.DialogResult;
using Image = Stemmer.Cvb.Image;
using Rect = Stemmer.Cvb.Rect;
using Point = System.Windows.Point;
using Path = System.IO.Path;

namespace TeachBench.PolimagoCR.ViewModels
{
    /// <summary>
    /// A view model facilitating the display of a sample image list in the XProC GUI.
    /// </summary>
    [Export()]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SilViewModel : BindableBase
    {
        /// <summary>
        /// Backing field for Project. It stays null until the MEF import assigns Project, so the
        /// constructor cannot rely on it.
        /// </summary>
        private Project _project = null;

        /// <summary>
        /// Builds every command up front. Handlers that take an object parameter convert it with
        /// "as", so a parameter of the wrong type reaches the handler as null, and most handlers
        /// return early on null. The CanExecute predicates read Project.CurrentSil when they are
        /// queried, not when they are built, so they always test the list that is current at that
        /// moment.
        /// </summary>
        public SilViewModel()
        {
            this.Labels = new ObservableCollection<SilLabelInfo>();
            // A click only needs a non-null SilLabelInfo. The handler then switches the detail
            // region and does not otherwise use the clicked entry.
            this.ClassListClickCommand = new DelegateCommand<object>(o => this.OnClassListClick(o as SilLabelInfo));

            this.CopyImageCommand = new DelegateCommand<object>(o => this.OnCopyImage(o as Image));
            this.MoveToClassCommand = new DelegateCommand<object>(o => this.OnMoveToClass(o as MoveToClassCommandArgs));
            this.RelabelClassCommand = new DelegateCommand<object>(o => this.OnRelabelClass(o as RelabelClassCommandArgs));
            this.ShowSilPropertiesCommand = new DelegateCommand<object>(o => this.OnShowSilProperties());

            this.RemoveClassCommand = new DelegateCommand<object>(o => this.OnRemoveClass(o as SilLabelInfo));

            // Assigning the display through the property setter hooks its events and, if it is
            // already loaded, runs the Loaded logic at once. Because Project is still null at this
            // point, the overlay helpers return early; ConfigureRibbon adds the overlays later,
            // when the project is presented.
            this.MainPoolDisplay = ServiceLocator.Current.GetInstance<Display>("Shell:Pool:MainDisplay");

            this.RemoveSamplesCommand = new DelegateCommand<object>(o => this.OnRemoveSamples(o as RemoveSamplesCommandArgs));

            this.AddToExistingClassCommand = new DelegateCommand<object>(o => this.OnAddToExistingClass(o as AddToExistingClassCommandArgs));
            // Both commands accept any IList and cast each element to Image while enumerating, so
            // a non-Image element throws during enumeration. A parameter that is not an IList is
            // silently ignored.
            this.AddToNewClassCommand = new DelegateCommand<object>(o => { if (o is System.Collections.IList) this.OnAddToNewClass((o as System.Collections.IList).Cast<Image>()); });
            this.SaveImagesCommand = new DelegateCommand<object>(o => { if (o is System.Collections.IList) this.OnSaveImages((o as System.Collections.IList).Cast<Image>()); });

            // Training needs at least two classes or values. For example, a list with one class
            // keeps the command disabled until a second class is added, which is why class add and
            // remove handlers re-raise CanExecute.
            this.CreateClassifierCommand = DelegateCommand.FromAsyncHandler(OnCreateClassifier, () => this.Project.CurrentSil.NumClasses >= 2);
            // This is a direct cast rather than "as", so a parameter that is not a
            // SettableClassifierUsage throws instead of being ignored.
            this.ChangeClassifierUsageCommand = new DelegateCommand<object>(o => this.OnChangeClassifierUsage((SettableClassifierUsage)o));
            this.LoadClassifierCommand = new DelegateCommand(this.OnLoadClassifier);
            this.SaveClassifierCommand = new DelegateCommand(this.OnSaveClassifier, () => this.Classifier != null);
            this.ShowClassifierPropertiesCommand = new DelegateCommand(this.OnShowClassifierProperties, () => this.Classifier != null);

            // Uses a separate predicate because enabling the sample test depends on the predictor
            // kind, the list kind, sample compatibility and, for regression, the dimension.
            this.RunSampleTestCommand = DelegateCommand.FromAsyncHandler(OnRunSampleTest, OnRunSampleTestCanExecute);
            this.RunLeaveOutTestCommand = DelegateCommand.FromAsyncHandler(OnRunLeaveOutTest, () => this.Project.CurrentSil.NumClasses >= 2);
            this.SaveTestResultCommand = new DelegateCommand(this.OnSaveTestResult, () => this.TestResult != null);
            // Loading a test result is always allowed. Any unsaved current result is handled by
            // the prompt inside the handler.
            this.LoadTestResultCommand = new DelegateCommand(this.OnLoadTestResult, () => true);
            this.ShowTestResultCommand = new DelegateCommand(this.OnShowTestResult, () => this.TestResult != null);

            // Enabled only when the display holds an image that passes IsCompatibleImage and a
            // predictor exists. The Classifier setter and the ImageDataUpdated handler re-raise
            // this predicate, because those are the two places where its inputs change.
            this.RunHeatmapAnalysisCommand = DelegateCommand.FromAsyncHandler(this.RunHeatmapAnalysis, () =>
                (this.MainPoolDisplay != null) && (this.MainPoolDisplay.Image != null) &&
                this.IsCompatibleImage(this.MainPoolDisplay.Image) &&
                (this.Classifier != null));
            // Becomes available once any heatmap analysis has finished. The result is kept, so it
            // can be reopened until a later analysis replaces it.
            this.ShowHeatmapAnalysisResultCommand = new DelegateCommand(this.ShowHeatmapAnalysisResult, () => _heatmapAnalysisResult != null);

            // Retrieve service instances.
            this.ImageSaver = ServiceLocator.Current.GetInstance<IImageSaver>();
            // Both services are resolved once here and used later for single-image saving and
            // status-line messages.
            this.StatusReporter = ServiceLocator.Current.GetInstance<IStatusReporter>();
        }

        #region Project property

        /// <summary>
        /// Filled by MEF through the private setter using the named contract; nothing else in this
        /// class assigns Project.
        /// </summary>
        [Import("Teach.PolimagoCR.CurrentProject", typeof(Project))]
        public Project Project
        {
            get
            {
                return _project;
            }
            private set
            {
                // On a repeated import, the visibility handler is detached from the previous
                // project's pool editor view before the new project is wired up.
                if (_project != null)
                {
                    var pipo = ServiceLocator.Current.GetInstance<UserControl>(@"ImagePoolEditorView");
                    pipo.IsVisibleChanged -= OnImagePoolVisibilityChanged;
                }

                // The new project is stored before UpdateLabels runs, because UpdateLabels reads
                // this.Project.
                _project = value;

                // Instantiate list of sample image list labels.
                UpdateLabels();

                // Every Presented event appends the three ribbon groups to the project's ribbon
                // tab and attaches the visibility handler to the pool editor view.
                _project.Presented += (sender, e) =>
                    {
                        this.ConfigureRibbon();

                        var pipo = ServiceLocator.Current.GetInstance<UserControl>(@"ImagePoolEditorView");
                        pipo.IsVisibleChanged += this.OnImagePoolVisibilityChanged;
                    };
                // Closing asks about an unsaved classifier and test result with Yes/No only
                // (showCancelButton false), so the user can save or discard but cannot stop the
                // close from here. The prompts run while holding a lock on the project object.
                _project.Closing += (sender, e) =>
                    {
                        lock (_project)
                        {
                            this.CheckForUnsavedClassifier(false);
                            this.CheckForUnsavedTestResult(false);
                        }
                    };
                // On close, the feature selection overlay is removed from the display, and setting
                // MainPoolDisplay to null runs the setter's detach path: event handlers, search
                // rectangles and the drag adorner are removed too.
                _project.Closed += (sender, e) =>
                    {
                        if (MainPoolDisplay != null)
                        {
                            // Remove overlay.
                            MainPoolDisplay.Items.RemoveAll<FeatureSelectionOverlay>();

                            this.MainPoolDisplay = null;
                        }
                    };
            }
        }

        /// <summary>
        /// Runs when the pool editor view is shown or hidden; only the transition to visible
        /// matters here.
        /// </summary>
        private void OnImagePoolVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool newValue = (bool)e.NewValue;
            if (newValue)
            {
                // Mode switched to train pool, first remove anything from the main pool display (may interfere with adding / selecting instances
                this.SelectedLabel = null;
            }
        }

        #endregion

        #region Import ShellSettings

        /// <summary>
        /// Shell-wide settings. In this class they supply the MinimumDragActionDelta threshold that
        /// decides whether a drag creates a search rectangle.
        /// </summary>
        [Import("Shell")]
        public ISettingsContainer ShellSettings { get; private set; }

        private void Settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.Project != null)
            {
            }
        }

        #endregion

        #region ImageSaver, StatusReporter properties

        /// <summary>
        /// Used by OnSaveImages when exactly one image is saved, through the service's own dialog.
        /// </summary>
        public IImageSaver ImageSaver { get; private set; }

        /// <summary>
        /// Receives every status-line message produced by the commands in this class.
        /// </summary>
        public IStatusReporter StatusReporter { get; private set; }

        #endregion

        #region Labels property

        /// <summary>
        /// The instance is created once in the constructor and never replaced. UpdateLabels only
        /// clears and refills it, so the FeatureSelectionOverlay that holds it as SilClassList
        /// keeps seeing current entries.
        /// </summary>
        public ObservableCollection<SilLabelInfo> Labels { get; private set; }

        /// <summary>
        /// Rebuilds Labels from scratch. The label type chooses the path: string labels mean a
        /// classification list whose Classes are wrapped, float[] labels mean a regression list
        /// whose Values are wrapped. With no project, no list or another label type, the result is
        /// an empty collection. Because each entry is a fresh SilLabelInfo, a previously selected
        /// entry is no longer in the list, so callers reselect by index afterwards.
        /// </summary>
        private void UpdateLabels()
        {
            this.Labels.Clear();

            if ((this.Project != null) && (this.Project.CurrentSil != null))
            {
                // Decides the list kind by label type rather than by class, then casts with "as";
                // the cast result is used without a null test.
                if (this.Project.CurrentSil.LabelType == typeof(String))
                {
                    var silClass = this.Project.CurrentSil as SampleClassificationImageList;
                    if (silClass.Classes != null)
                    {
                        foreach (var infoItem in silClass.Classes)
                        {
                            this.Labels.Add(new SilLabelInfo(infoItem, this));
                        }
                    }
                }
                else if (this.Project.CurrentSil.LabelType == typeof(float[]))
                {
                    var silReg = this.Project.CurrentSil as SampleRegressionImageList;
                    if (silReg.Values != null)
                    {
                        foreach (var infoItem in silReg.Values)
                        {
                            this.Labels.Add(new SilLabelInfo(infoItem, this));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Start point of the last left press, stored in image coordinates. NaN marks that no press
        /// has been recorded yet.
        /// </summary>
        private Point _mouseDownPosition = new Point(double.NaN, double.NaN);

        #endregion

        #region TestResultWasLoaded property

        /// <summary>
        /// True only when the current TestResult came from a file; a fresh sample or holdout run
        /// sets it back to false.
        /// </summary>
        public bool TestResultWasLoaded
        {
            get
            {
                return _trloaded;
            }
            set
            {
                this.SetProperty(ref _trloaded, value, nameof(TestResultWasLoaded));
            }
        }

        #endregion
        #region TestResult property

        private bool _trloaded = false;

        private TestResultBase _tr = null;

        /// <summary>
        /// This view model owns the test result. Assigning a new value disposes the previous one
        /// first, so code that kept the old reference must not use it afterwards, and assigning
        /// null disposes and clears it.
        /// </summary>
        public TestResultBase TestResult
        {
            get
            {
                return _tr;
            }
            set
            {
                // The dispose happens before SetProperty, so PropertyChanged is raised after the
                // old result is already released.
                if (_tr != null)
                {
                    _tr.Dispose();
                }

                this.SetProperty(ref _tr, value, nameof(TestResult));
            }
        }

        #endregion

        #region TestResultDirty property

        /// <summary>
        /// Set to true after a test run and to false after a successful save, a load or a discard
        /// in CheckForUnsavedTestResult.
        /// </summary>
        private bool _trDirty = false;

        public bool TestResultDirty
        {
            get
            {
                return _trDirty;
            }
            set
            {
                this.SetProperty(ref _trDirty, value, nameof(TestResultDirty));
            }
        }

        #endregion

        #region Classifier property

        private PredictorBaseEx _clf = null;

        /// <summary>
        /// Same ownership rule as TestResult: the previous predictor is disposed when a new one is
        /// assigned. Only the heatmap command is re-queried here; Save, ShowProperties and
        /// RunSampleTest are re-queried by the callers that assign the predictor.
        /// </summary>
        public PredictorBaseEx Classifier
        {
            get
            {
                return _clf;
            }
            set
            {
                if (_clf != null)
                {
                    _clf.Dispose();
                }

                this.SetProperty(ref _clf, value, nameof(Classifier));

                // The heatmap predicate tests Classifier != null, so it has to be re-evaluated
                // whenever the predictor changes.
                this.RunHeatmapAnalysisCommand.TryRaiseCanExecuteChanged();
            }
        }

        #endregion

        #region ClassifierDirty property

        /// <summary>
        /// Set to true after training and to false after a successful save, a load or a discard,
        /// and consulted by CheckForUnsavedClassifier.
        /// </summary>
        private bool _clfDirty = false;

        public bool ClassifierDirty
        {
            get
            {
                return _clfDirty;
            }
            set
            {
                this.SetProperty(ref _clfDirty, value, nameof(ClassifierDirty));
            }
        }

        #endregion

        #region SelectedLabel property

        private SilLabelInfo _selectedLabel = null;
        
        /// <summary>
        /// Selected class or value entry. Handlers that rebuild Labels restore the selection by
        /// index, because the old instance is no longer in the collection.
        /// </summary>
        public SilLabelInfo SelectedLabel
        {
            get
            {
                return _selectedLabel;
            }
            set
            {
                // WORKAROUND: Avoid recursive feature matrix displaying.
                if (value != _selectedLabel)
                {
                    this.SetProperty(ref _selectedLabel, value, nameof(SelectedLabel));
                }
            }
        }

        #endregion

        #region MainPoolDisplay property

        private Display _display = null;

        /// <summary>
        /// The pool display the overlays and the adorner are attached to. Its private setter does
        /// all wiring and unwiring, so it should be the only way the field changes.
        /// </summary>
        public Display MainPoolDisplay
        {
            get
            {
                return _display;
            }
            private set
            {
                // The detach block runs only when a non-null display is replaced by a different
                // value. It removes the three handlers, every RectangleOverlay (the search areas),
                // and the drag adorner with its capture handler, then clears DragRect.
                if ((_display != value) && (_display != null))
                {
                    _display.ImageDataUpdated -= this.MainPoolDisplay_ImageDataUpdated;
                    _display.MouseDown -= this.MainPoolDisplay_MouseDown;
                    _display.Loaded -= this.MainDisplay_Loaded;

                    // Search rectangles belong to the display being left, so they are dropped here
                    // rather than carried over.
                    _display.Items.RemoveAll<RectangleOverlay>();

                    // Remove adorner.
                    AdornerLayer al = AdornerLayer.GetAdornerLayer(_display);
                    if (al != null)
                    {
                        if (this.DragRect != null)
                        {
                            al.Remove(DragRect);
                        }
                    }
                    if (this.DragRect != null)
                    {
                        this.DragRect.LostMouseCapture -= this.DragRect_LostMouseCapture;
                    }
                    this.DragRect = null;
                }

                // The new value is stored before hooking events, so handlers fired during wiring
                // already see it through MainPoolDisplay.
                _display = value;

                if (value != null)
                {
                    _display.ImageDataUpdated += this.MainPoolDisplay_ImageDataUpdated;
                    _display.MouseDown += this.MainPoolDisplay_MouseDown;
                    _display.Loaded += this.MainDisplay_Loaded;

                    // Add adorner.
                    if (_display.IsLoaded)
                    {
                        this.MainDisplay_Loaded(_display, null);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a search-area drag: a left press directly on the overlay canvas (not on an
        /// overlay element) over an image without an overlay mask. Earlier rectangle and area
        /// overlays are cleared, the start point is recorded in image coordinates, and the
        /// adorner's P0 is seeded. The adorner then follows the drag, and DragRect_LostMouseCapture
        /// turns it into a rectangle.
        /// </summary>
        private void MainPoolDisplay_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((e.ButtonState == MouseButtonState.Pressed) && (e.ChangedButton == MouseButton.Left) &&
                (this.MainPoolDisplay.OverlayCanvas.IsMouseDirectlyOver) && (this.MainPoolDisplay.Image != null) &&
                !this.MainPoolDisplay.Image.HasOverlayMask)
            {
                // An image that fails IsCompatibleImage starts no drag. The return happens before
                // the overlays are cleared, so an existing search rectangle stays.
                if ((this.MainPoolDisplay.Image == null) || (!this.IsCompatibleImage(this.MainPoolDisplay.Image)))
                {
                    return;
                }

                // Only one search rectangle is kept per drag; GetSearchTestAOI uses the first
                // RectangleOverlay it finds.
                this.MainPoolDisplay.Items.RemoveAll<RectangleOverlay>();
                this.MainPoolDisplay.Items.RemoveAll<Area2DOverlay>();

                // The position is taken relative to the display and then converted to image pixel
                // coordinates, because the adorner points and the later overlay use image
                // coordinates.
                _mouseDownPosition = e.GetPosition(this.MainPoolDisplay);
                _mouseDownPosition = this.MainPoolDisplay.TranslatePointToImage(_mouseDownPosition);

                if (this.DragRect != null)
                {
                    this.DragRect.P0 = _mouseDownPosition;
                }

                // Marking the event handled keeps the display from processing this press any
                // further.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs on the display's Loaded event, or from the MainPoolDisplay setter with null
        /// arguments. The overlay helpers do nothing while Project is null. A new RectangleAdorner
        /// is created only when the display has an adorner layer, so DragRect stays null without
        /// one.
        /// </summary>
        private void MainDisplay_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (e != null)
            {
                e.Handled = true;
            }

            // The feature selection overlay is added before the dimension mismatch overlay, and
            // both set their own visibility from the current image.
            this.AddFeatureSelectionOverlay();
            this.AddDimensionMismatchOverlay();

            // Add adorner.
            AdornerLayer al = AdornerLayer.GetAdornerLayer(_display);
            if (al != null)
            {
                // The adorner's loss of mouse capture marks the end of a drag, so that event
                // drives creation of the search rectangle.
                this.DragRect = new RectangleAdorner(_display);
                this.DragRect.LostMouseCapture += this.DragRect_LostMouseCapture;
                al.Add(this.DragRect);
            }
        }

        /// <summary>
        /// Whenever the displayed image data changes, the overlay visibility is recomputed, the
        /// feature overlay is moved for the current list, and the heatmap command is re-queried,
        /// since compatibility of the new image may differ.
        /// </summary>
        private void MainPoolDisplay_ImageDataUpdated(object sender, RoutedEventArgs e)
        {
            var ovls = this.MainPoolDisplay.Items.OfType<FeatureSelectionOverlay>();
            if (ovls.Count() > 0)
            {
                var ovl = ovls.First();
                this.SetInstanceSelectorVisibility(ovl);

                // Position updates are skipped while the overlay is collapsed; it is repositioned
                // the next time it becomes visible after an image update.
                if (ovl.Visibility == Visibility.Visible)
                {
                    // Update overlay position.
                    ovl.UpdatePosition(this.Project.CurrentSil);
                }
            }

            var dovl = this.MainPoolDisplay.Items.OfType<DimensionMismatchOverlay>().FirstOrDefault();
            if (dovl != null)
            {
                this.SetDimensionMismatchOverlayVisibility(dovl);
            }

            // The heatmap predicate checks the displayed image, so a new image can enable or
            // disable it.
            RunHeatmapAnalysisCommand.TryRaiseCanExecuteChanged();
        }

        #endregion

        #region IsAddInstanceVisible property

        /// <summary>
        /// Defaults to true, so the feature selection overlay is shown for compatible images until
        /// the ribbon toggle turns it off.
        /// </summary>
        private bool _isAddInstanceVisible = true;
        /// <summary>
        /// Hide/Show the overlay to add instances to SIL.
        /// </summary>
        public bool IsAddInstanceVisible
        {
            get { return _isAddInstanceVisible; }
            // Acts only on a real change. AddFeatureSelectionOverlay creates the overlay if it is
            // missing and reapplies its visibility, which reads this property. The ribbon toggle
            // is bound two-way to it.
            set
            {
                if (_isAddInstanceVisible != value)
                {
                    this.SetProperty(ref _isAddInstanceVisible, value, nameof(IsAddInstanceVisible));

                    // Update visibility of overlay.
                    this.AddFeatureSelectionOverlay();
                }
            }
        }

        #endregion

        #region IsClassificationSil property

        /// <summary>
        /// Type test on the current list. Both this and IsRegressionSil are false for any other
        /// list kind, and Project must already be set.
        /// </summary>
        public Boolean IsClassificationSil
        {
            get
            {
                return this.Project.CurrentSil is SampleClassificationImageList;
            }
        }

        #endregion

        #region IsRegressionSil property

        /// <summary>
        /// Type test on the current list; Project must already be set.
        /// </summary>
        public Boolean IsRegressionSil
        {
            get
            {
                return this.Project.CurrentSil is SampleRegressionImageList;
            }
        }

        #endregion

        #region RegressionDimension property

        /// <summary>
        /// Returns the list's regression dimension for regression lists and 0 otherwise, so 0 also
        /// stands for a classification list.
        /// </summary>
        public Int32 RegressionDimension
        {
            get
            {
                if (this.IsRegressionSil)
                {
                    SampleRegressionImageList silReg = this.Project.CurrentSil as SampleRegressionImageList;
                    return silReg.RegressionDimension;
                }
                else
                {
                    return 0;
                }
            }
        }

        #endregion

        #region LoadTestResultCommand property

        public ICommand LoadTestResultCommand { get; private set; }

        /// <summary>
        /// Prompts about an unsaved current result first, with a cancel option. The loader lambda
        /// runs with the chosen file name, and a null result from the dialog means nothing was
        /// loaded. Assigning TestResult disposes the previous result. The new one counts as saved
        /// and loaded from file, and it is shown immediately. Failures while loading or showing are
        /// reported through the main view's message presenter.
        /// </summary>
        private void OnLoadTestResult()
        {
            if (!this.CheckForUnsavedTestResult(true))
            {
                return;
            }

            try
            {
                // The status message is written inside the loader, so it appears only when
                // TestResultBase.FromFile returns without throwing.
                TestResultBase tr = FileDialogs.LoadByDialog<TestResultBase>((string filename) =>
                {
                    TestResultBase ret = TestResultBase.FromFile(filename);
                    this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_Status_TestResultLoaded"), filename));
                    return ret;
                }, Application.Current.MainWindow, Localization.GetString("PolimagoCR_LoadTestResult"), Localization.GetString("PolimagoCR_TestResultFilter"), Localization.GetString("PolimagoCR_TestResultDefaultExtension"));

                // A null result leaves the current TestResult and its flags untouched.
                if (tr == null)
                {
                    return;
                }

                // The Save and Show predicates test TestResult != null, so they are re-raised
                // right after the assignment.
                this.TestResult = tr;

                ((DelegateCommand)this.SaveTestResultCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)this.ShowTestResultCommand).RaiseCanExecuteChanged();

                this.TestResultDirty = false;

                // The flags are set before the result window opens, so the window's view model
                // sees a result that is not dirty and was loaded from file.
                this.TestResultWasLoaded = true;
                this.ShowTestResultCommand.Execute(null);
            }
            catch (Exception ex)
            {
                IMessagePresenter msgHandler = ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView");
                if (msgHandler != null)
                {
                    msgHandler.ShowMessage(NotificationIcon.Exclamation, Localization.GetString("PolimagoCR_OpenTestResult_ErrorHeader"), ex.Message);
                }
            }
        }

        #endregion

        #region SaveTestResultCommand property

        public ICommand SaveTestResultCommand { get; private set; }

        /// <summary>
        /// SaveByDialog runs the lambda with the chosen file name and returns true when the result
        /// was written; only then is the dirty flag cleared. CheckForUnsavedTestResult relies on
        /// this: a failed or abandoned save leaves the flag set, which makes it ask again.
        /// </summary>
        private void OnSaveTestResult()
        {
            try
            {
                // The main window is passed as owner only while it is visible; otherwise the
                // dialog is opened without an owner.
                if (FileDialogs.SaveByDialog<TestResultBase>(this.TestResult, (TestResultBase tr, string fileName) =>
                    {
                        tr.Save(fileName);
                        this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_Status_TestResultSaved"), fileName));
                    }, Application.Current.MainWindow.IsVisible ? Application.Current.MainWindow : null, Localization.GetString("PolimagoCR_SaveTestResult"), Localization.GetString("PolimagoCR_TestResultFilter"), Localization.GetString("PolimagoCR_TestResultDefaultExtension")))
                {
                    // A false return (for example, a dialog that was dismissed) keeps
                    // TestResultDirty unchanged.
                    this.TestResultDirty = false;
                }
            }
            catch (Exception ex)
            {
                IMessagePresenter msgHandler = ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView");
                msgHandler.ShowMessage(NotificationIcon.Exclamation, Localization.GetString("PolimagoCR_Status_ErrorSavingClassifier"), ex.Message);
            }
        }

        #endregion

        #region ShowTestResultCommand property

        public ICommand ShowTestResultCommand { get; private set; }

        /// <summary>
        /// Opens the result window modally, with a view model built from this instance by
        /// TestResultViewModelBase.FromSilViewModel; nothing happens without a result.
        /// </summary>
        private void OnShowTestResult()
        {
            if (this.TestResult == null)
            {
                return;
            }

            new OpenWindowAction()
            {
                IsModal = true,
                WindowType = typeof(TestResultView)
            }.Raise(TestResultViewModelBase.FromSilViewModel(this));
        }

        #endregion

        #region RunSampleTestCommand property

        public ICommand RunSampleTestCommand { get; private set; }

        /// <summary>
        /// Runs the sample test on a worker task and stores the result. Progress works in phases:
        /// StartProgressReport resets the counters and sets the caption, and each ProgressReport
        /// adds one step, with percent = round(current / total * 100). For example, with 40 total
        /// steps, the tenth report shows 25. The progress indicator is hidden in every case, and
        /// the Save and Show commands are re-queried at the end.
        /// </summary>
        private async Task OnRunSampleTest()
        {
            if (!this.CheckForUnsavedTestResult(true))
            {
                return;
            }

            SampleTestResultFactory factory = new SampleTestResultFactory();
            ProgressIndicator indicator;
            ProgressManager.Show(out indicator);

            int totalSteps = 0;
            int currentStep = 0;

            // The counters are captured by both handlers, so each start event begins a fresh 0 to
            // 100 run for its phase.
            factory.StartProgressReport += (object sender, StartProgressReportEventArgs args) =>
            {
                indicator.Message = args.Caption;
                totalSteps = args.TotalSteps;
                currentStep = 0;
            };
            // These handlers assign indicator.Value directly from whatever thread raises the
            // report.
            factory.ProgressReport += (object sender, ProgressReportEventArgs args) =>
            {
                ++currentStep;
                indicator.Value = (int)Math.Round((double)currentStep / (double)totalSteps * 100.0d);
            };

            try
            {
                // The predictor and the list must be the same kind: classification with
                // classification, regression with regression. The awaits resume on the calling
                // context, so TestResult is assigned after the worker finishes.
                if ((this.Classifier is ClassificationPredictor) && (this.Project.CurrentSil is SampleClassificationImageList))
                {
                    ClassificationTestResult res = await Task.Run(() =>
                    {
                        return factory.RunTest(this.Classifier as ClassificationPredictor, this.Project.CurrentSil as SampleClassificationImageList);
                    });

                    this.TestResult = res;
                }
                else if ((this.Classifier is RegressionPredictor) && (this.Project.CurrentSil is SampleRegressionImageList))
                {
                    RegressionTestResult res = await Task.Run(() =>
                    {
                        return factory.RunTest(this.Classifier as RegressionPredictor, this.Project.CurrentSil as SampleRegressionImageList);
                    });

                    this.TestResult = res;
                }

                // If there was no earlier result and no pairing matched, TestResult is still null.
                // The mismatch is raised as an exception so that the catch block below reports it
                // like any other failure.
                if (this.TestResult == null)
                {
                    throw new InvalidOperationException(Localization.GetString("PolimagoCR_Status_SilClfTypeMismatch"));
                }

                // A freshly computed result is unsaved and not loaded from file, which arms the
                // save prompt before the next run, load or close.
                this.TestResultDirty = true;
                this.TestResultWasLoaded = false;
                this.StatusReporter.ReportStatus(Localization.GetString("PolimagoCR_Status_CreatedNewSampleTestResult"));
                this.ShowTestResultCommand.Execute(null);
            }
            catch (Exception ex)
            {
                IMessagePresenter msgHandler = ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView");
                msgHandler.ShowMessage(NotificationIcon.Exclamation, Localization.GetString("PolimagoCR_Status_TestFailed"),
                    String.Format(Localization.GetString("PolimagoCR_Status_SampleTestFailed"), ex.Message));
                this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_Status_SampleTestFailed"), ex.Message));
            }
            finally
            {
                // Runs on success and on failure, so the progress indicator never stays open.
                ProgressManager.Hide();
            }

            // Raised after the try block, so Save and Show reflect the result whether the run
            // succeeded or not.
            this.SaveTestResultCommand.TryRaiseCanExecuteChanged();
            this.ShowTestResultCommand.TryRaiseCanExecuteChanged();
        }

        /// <summary>
        /// The first two checks reject a predictor of the wrong kind, including a null predictor
        /// when the list is of either kind. After that, only the first sample of the first class or
        /// value is checked against the predictor, and regression also needs equal dimensions. For
        /// example, a regression list of dimension 2 with a predictor of dimension 3 returns false,
        /// and an empty list or an empty first entry returns false.
        /// </summary>
        private bool OnRunSampleTestCanExecute()
        {
            if ((this.Project.CurrentSil is SampleClassificationImageList) && !(this.Classifier is ClassificationPredictor))
            {
                return false;
            }
            else if ((this.Project.CurrentSil is SampleRegressionImageList) && !(this.Classifier is RegressionPredictor))
            {
                return false;
            }

            // By this point the predictor matches the list kind, so the casts to the predictor
            // subtypes are consistent with the list found here.
            var sil = this.Project.CurrentSil as SampleRegressionImageList;
            if (sil != null)
            {
                if (sil.Values.Count < 1)
                {
                    return false;
                }
                if (sil.Values[0].Samples.Count < 1)
                {
                    return false;
                }
                if (!this.Classifier.IsCompatible(sil.Values[0].Samples[0]))
                {
                    return false;
                }
                if (sil.RegressionDimension != (this.Classifier as RegressionPredictor).RegressionDimension)
                {
                    return false;
                }

                return true;
            }

            // The same checks as for regression, without the dimension comparison.
            var sil2 = this.Project.CurrentSil as SampleClassificationImageList;
            if (sil2 != null)
            {
                if (sil2.Classes.Count < 1)
                {
                    return false;
                }
                if (sil2.Classes[0].Samples.Count < 1)
                {
                    return false;
                }
                if (!this.Classifier.IsCompatible(sil2.Classes[0].Samples[0]))
                {
                    return false;
                }
                return true;
            }

            // A list that is neither classification nor regression cannot be tested.
            return false;
        }

        #endregion

        #region RunLeaveOutTestCommand property

        public ICommand RunLeaveOutTestCommand { get; private set; }

        /// <summary>
        /// Runs a holdout test on a worker task after a persistent confirmation, which the user can
        /// turn off through the ConfirmRunLeaveOutTest setting, and after the unsaved-result
        /// prompt. The factory takes the same training parameters from Settings as
        /// OnCreateClassifier, so the holdout result reflects the current learn settings. A cancel
        /// button on the progress indicator stops the run through args.Continue.
        /// </summary>
        private async Task OnRunLeaveOutTest()
        {
            // Any answer other than OK ends the command before anything else happens, including
            // the unsaved-result prompt.
            if (ConfirmationPresenter.GetPersistentConfirmation(Settings.Default, x => x.ConfirmRunLeaveOutTest,
                Localization.GetString("PolimagoCR_Confirm_LengthyOperation"),
                Localization.GetString("PolimagoCR_Confirm_LengthyOperation"),
                Localization.GetString("PolimagoCR_Confirm_RunLeaveOutTest")) != DialogResult.OK)
            {
                return;
            }

            // A cancelled prompt skips the test, but the commands are still re-queried at the end
            // of the method.
            if (this.CheckForUnsavedTestResult(true))
            {
                // The holdout factory is configured from the stored learn settings, not from the
                // current predictor; no predictor is needed for this test.
                HoldoutTestResultFactory factory = new HoldoutTestResultFactory(){
                    Lambda = Settings.Default.Lambda,
                    FeatureResolution = Settings.Default.FeatureResolution,
                    Interpolation = Settings.Default.Interpolation,
                    Preprocessing = Settings.Default.PreprocessingCode
                };

                // Cleared by the cancel callback given to ProgressManager.Show, and copied into
                // every progress event so the factory can see the request to stop.
                bool continueTest = true;
                ProgressIndicator indicator;
                TeachBench.Base.Progress.ProgressManager.Show(() => { continueTest = false; }, out indicator);

                int totalSteps = 0;
                int currentStep = 0;

                // Counts the first three StartProgressReport events; the caption reads "phase n of
                // 3".
                int phase = 0;

                // Handles one progress step. It always passes the cancel state back first. Once
                // the third phase has started, reports with an ID below 3 are not counted, so only
                // ID-3 steps advance the bar in that phase. The value is marshalled to the UI
                // thread with Dispatcher.BeginInvoke, because the factory raises these events from
                // the worker task.
                EventHandler<ProgressReportEventArgs> progressStep = (sender, args) =>
                {
                    args.Continue = continueTest;

                    // The early return still leaves args.Continue set, so cancellation works even
                    // for reports that are not counted.
                    if ((phase >= 3) && (args.ID < 3))
                    {
                        return;
                    }

                    ++currentStep;
                    int progress = (int)Math.Round((double)currentStep / (double)totalSteps * 100.0d);
                    // The percentage is computed on the worker thread and captured by value, so
                    // the UI update uses the value from the moment of the report.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        indicator.Value = progress;
                    }));
                };

                // The first three start events each open a phase: counters reset, totalSteps is
                // taken from the event, and the caption is formatted with the phase number and a
                // fixed total of 3. Any later start event is counted as one step of the third
                // phase through a synthetic report with ID 3.
                factory.StartProgressReport += (sender, args) =>
                {
                    if (phase < 3)
                    {
                        ++phase;
                        totalSteps = args.TotalSteps;
                        currentStep = 0;
                        String message = String.Format(Localization.GetString("PolimagoCR_LearnPhaseProgress"), phase, args.Caption, 3);
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            indicator.Message = message;
                        }));
                    }
                    else
                    {
                        // The synthetic event also carries the cancel state back to the factory,
                        // so later start events can stop the run too.
                        progressStep(sender, new ProgressReportEventArgs(3));
                    }
                };

                factory.ProgressReport += progressStep;

                try
                {
                    if (this.Project.CurrentSil is SampleClassificationImageList)
                    {
                        ClassificationTestResult res = await Task.Run(() =>
                            {
                                // Classification holdout uses the stored classifier usage,
                                // converted to a classification type; regression holdout takes
                                // only the holdout size and the list.
                                return factory.RunTest(Settings.Default.HoldoutSize, Settings.Default.ClassifierUsage.ToClassificationType(),
                                    this.Project.CurrentSil as SampleClassificationImageList);
                            });

                        this.TestResult = res;
                    }
                    else if (this.Project.CurrentSil is SampleRegressionImageList)
                    {
                        RegressionTestResult res = await Task.Run(() =>
                            {
                                return factory.RunTest(Settings.Default.HoldoutSize, this.Project.CurrentSil as SampleRegressionImageList);
                            });

                        this.TestResult = res;
                    }

                    this.TestResultDirty = true;
                    this.TestResultWasLoaded = false;
                    this.StatusReporter.ReportStatus(Localization.GetString("PolimagoCR_Status_CreatedHoldoutTestResult"));
                    this.ShowTestResultCommand.Execute(null);
                }
                catch (Exception ex)
                {
                    // An exception raised while continueTest is still true counts as a real
                    // failure and produces a dialog. After a cancel, it is treated as an
                    // interruption and only reported on the status line.
                    if (continueTest)
                    {
                        IMessagePresenter msgHandler = ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView");
                        msgHandler.ShowMessage(NotificationIcon.Exclamation, Localization.GetString("PolimagoCR_Status_TestFailed"),
                            String.Format(Localization.GetString("PolimagoCR_Status_HoldoutTestFailed"), ex.Message));
                        this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_Status_HoldoutTestFailed"), ex.Message));
                    }
                    else
                    {
                        this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_LeaveOutTestInterrupted")));
                    }
                }
                finally
                {
                    ProgressManager.Hide();
                }
            }

            this.SaveTestResultCommand.TryRaiseCanExecuteChanged();
            this.ShowTestResultCommand.TryRaiseCanExecuteChanged();
        }

        #endregion

        #region RunHeatmapAnalysisCommand property

        public ICommand RunHeatmapAnalysisCommand { get; private set; }

        /// <summary>
        /// Latest heatmap result. It is replaced only after a new analysis completes, and it
        /// enables ShowHeatmapAnalysisResultCommand.
        /// </summary>
        private AnalysisData _heatmapAnalysisResult = null;

        /// <summary>
        /// After a persistent confirmation, runs the heatmap analysis on a worker task over the
        /// search area, or over the whole image when no rectangle exists, using the current
        /// predictor and the subsampling setting. The result is shown immediately. Exceptions end
        /// the command without a message, and the finally block still hides the progress indicator.
        /// </summary>
        private async Task RunHeatmapAnalysis()
        {
            try
            {
                if (ConfirmationPresenter.GetPersistentConfirmation(Settings.Default, x => x.ConfirmRunHeatmapAnalysis,
                    Localization.GetString("PolimagoCR_Confirm_LengthyOperation"),
                    Localization.GetString("PolimagoCR_Confirm_LengthyOperation"),
                    Localization.GetString("PolimagoCR_Confirm_RunHeatmapAnalysis")) != DialogResult.OK)
                {
                    return;
                }

                ProgressManager.Show();

                // The worker gets a clone, not the image instance the display keeps showing and
                // updating.
                Image img = this.MainPoolDisplay.Image.Clone();
                // The area is read on the UI thread before the worker starts, because it walks the
                // display's overlay items.
                Rect aoi = this.GetSearchTestAOI();

                // The field is assigned inside the worker only after AnalysisData has been fully
                // constructed, so a failed analysis keeps the earlier result.
                await Task.Run(() =>
                    {
                        _heatmapAnalysisResult = new AnalysisData(img, aoi, this.Classifier, Properties.Settings.Default.HeatmapAnalysisSubsampling);
                    });

                ProgressManager.Hide();

                this.ShowHeatmapAnalysisResultCommand.TryRaiseCanExecuteChanged();

                // Start showing the heatmap analysis result to the user.
                this.ShowHeatmapAnalysisResult();
            }
            catch
            {
            }
            finally
            {
                // Also covers the early return after a declined confirmation, where Hide runs even
                // though Show was never called.
                ProgressManager.Hide();
            }
        }

        /// <summary>
        /// Returns the area for the heatmap: the selection of the first RectangleOverlay on the
        /// display, otherwise the full image bounds, or Rect.Empty when no image is shown.
        /// </summary>
        private Rect GetSearchTestAOI()
        {
            if (this.MainPoolDisplay.Image == null)
            {
                return Rect.Empty;
            }

            // Overlays are scanned in display order. The mouse-down handler clears old rectangles
            // before each drag, so the drawn rectangle is the one found.
            foreach (var ovl in this.MainPoolDisplay.Items)
            {
                if (ovl is RectangleOverlay)
                {
                    return ((RectangleOverlay)ovl).Selection;
                }
            }

            // Without a drawn rectangle, the whole image is analysed.
            return this.MainPoolDisplay.Image.Bounds;
        }

        #endregion

        #region DragRect property

        /// <summary>
        /// Created by MainDisplay_Loaded and removed by the MainPoolDisplay setter. It stays null
        /// while no display with an adorner layer is loaded.
        /// </summary>
        public RectangleAdorner DragRect { get; private set; }

        #endregion

        /// <summary>
        /// Runs when the drag adorner releases the mouse, which ends a drag. Drags shorter than the
        /// shell's MinimumDragActionDelta are ignored, so a plain click creates no rectangle.
        /// Otherwise a movable, resizable RectangleOverlay is added from the adorner's two points.
        /// </summary>
        private void DragRect_LostMouseCapture(object sender, System.Windows.RoutedEventArgs e)
        {
            // Check if the drag action is large enough.
            Vector dv = this.DragRect.P1 - this.DragRect.P0;
            // The drag vector is in image coordinates and is converted to canvas coordinates, so
            // the threshold applies to on-screen distance regardless of zoom.
            if (this.MainPoolDisplay.OverlayCanvas.TranslatePointFromImage(new Point(dv.X, dv.Y)).Length() < this.ShellSettings.GetValue<int>(@"MinimumDragActionDelta"))
            {
                return;
            }

            // Min and Abs normalise the corners, so a drag in any direction gives a positive size.
            // For example, P0 (100, 80) and P1 (40, 20) give X 40, Y 20, width 60 and height 60.
            RectangleOverlay ovl = new RectangleOverlay() { 
                OverlayX = Math.Min(this.DragRect.P0.X, this.DragRect.P1.X),
                OverlayY = Math.Min(this.DragRect.P0.Y, this.DragRect.P1.Y),
                OverlayWidth = Math.Abs(this.DragRect.P1.X - this.DragRect.P0.X),
                OverlayHeight = Math.Abs(this.DragRect.P1.Y - this.DragRect.P0.Y),
                Stroke = new SolidColorBrush(TeachBench.PolimagoCR.Properties.Settings.Default.SearchAoiColor),
                StrokeThickness = 1.0,
                Movable = true,
                Resizable = true,
                CanCenterDrag = true
            };

            this.MainPoolDisplay.Items.Add(ovl);
        }

        #region ShowHeatmapAnalysisResultCommand property

        public ICommand ShowHeatmapAnalysisResultCommand { get; private set; }

        /// <summary>
        /// Opens the window that matches the stored result's predictor kind, modally. Any
        /// exception, including the ArgumentException for an unsupported predictor kind, is
        /// swallowed, so nothing is shown in that case.
        /// </summary>
        private void ShowHeatmapAnalysisResult()
        {
            if (_heatmapAnalysisResult == null)
            {
                return;
            }

            try
            {
                new OpenWindowAction()
                {
                    IsModal = true,
                    WindowType = GetHeatmapResultWindowType(_heatmapAnalysisResult)
                }.Raise(MakeHeatmapResultViewModel(_heatmapAnalysisResult));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Picks the view model by predictor kind, testing classification first. Any other
        /// predictor type throws ArgumentException with the parameter name as its message.
        /// </summary>
        private static HeatmapAnalysisResultViewModelBase MakeHeatmapResultViewModel(AnalysisData d)
        {
            PredictorBase clf = d.Predictor;

            if (clf is ClassificationPredictor)
            {
                return new ClassificationHeatmapAnalysisResultViewModel(d);
            }
            else if (clf is RegressionPredictor)
            {
                return new RegressionHeatmapAnalysisResultViewModel(d);
            }
            else
            {
                throw new ArgumentException(nameof(d));
            }
        }

        /// <summary>
        /// Must stay in step with MakeHeatmapResultViewModel, so the window type and its view model
        /// always come from the same predictor kind.
        /// </summary>
        private static Type GetHeatmapResultWindowType(AnalysisData d)
        {
            PredictorBase clf = d.Predictor;

            if (clf is ClassificationPredictor)
            {
                return typeof(ClassificationHeatmapResultView);
            }
            else if (clf is RegressionPredictor)
            {
                return typeof(RegressionHeatmapResultView);
            }
            else
            {
                throw new ArgumentException(nameof(d));
            }
        }

        #endregion

        #region CreateClassifierCommand property

        public ICommand CreateClassifierCommand { get; private set; }

        /// <summary>
        /// After a persistent confirmation and the unsaved-classifier prompt, builds a predictor
        /// factory for the list kind and trains on a worker task. Progress is shown in phases, "n
        /// of 2". The new predictor replaces and disposes the old one and is marked unsaved.
        /// Failures are reported by dialog and status line, and dependent commands are re-queried
        /// in every case.
        /// </summary>
        private async Task OnCreateClassifier()
        {
            if (ConfirmationPresenter.GetPersistentConfirmation(Settings.Default, x => x.ConfirmLearnClassifier,
                Localization.GetString("PolimagoCR_Confirm_LengthyOperation"),
                Localization.GetString("PolimagoCR_Confirm_LengthyOperation"),
                Localization.GetString("PolimagoCR_Confirm_CreateClassifier")) != DialogResult.OK)
            {
                return;
            }

            if (!this.CheckForUnsavedClassifier(true))
            {
                return;
            }

            // Stays null when the list is neither classification nor regression. Both training
            // branches below test the factory's concrete type.
            PredictorFactoryBaseEx factory = null;
            if (this.IsClassificationSil)
            {
                // Only classification training uses the classifier usage setting (one-versus-all
                // or one-versus-one). Both factories share the four learn settings.
                ClassificationPredictorFactory fact = new ClassificationPredictorFactory(Settings.Default.ClassifierUsage.ToClassificationType());
                fact.Interpolation = Settings.Default.Interpolation;
                fact.FeatureResolution = Settings.Default.FeatureResolution;
                fact.Lambda = Settings.Default.Lambda;
                fact.Preprocessing = Settings.Default.PreprocessingCode;

                factory = fact;
            }
            else if (this.IsRegressionSil)
            {
                RegressionPredictorFactory fact = new RegressionPredictorFactory();
                fact.Interpolation = Settings.Default.Interpolation;
                fact.FeatureResolution = Settings.Default.FeatureResolution;
                fact.Lambda = Settings.Default.Lambda;
                fact.Preprocessing = Settings.Default.PreprocessingCode;

                factory = fact;
            }

            ProgressIndicator indicator;
            ProgressManager.Show(out indicator);

            // Each StartProgressReport opens a new phase and resets the counters, so the bar runs
            // from 0 to 100 once per phase.
            int phase = 0;

            int totalSteps = 0;
            int currentStep = 0;

            // These handlers set indicator properties directly from the thread that raises the
            // factory events.
            factory.StartProgressReport += (object sender, StartProgressReportEventArgs args) =>
            {
                ++phase;

                currentStep = 0;
                totalSteps = args.TotalSteps;
                indicator.Message = String.Format(Localization.GetString("PolimagoCR_LearnPhaseProgress"), phase, args.Caption, 2);
            };
            factory.ProgressReport += (object sender, ProgressReportEventArgs args) =>
            {
                ++currentStep;
                indicator.Value = (int)Math.Round((double)currentStep / (double)totalSteps * 100.0d);
            };

            try
            {
                if (factory is ClassificationPredictorFactory)
                {
                    ClassificationPredictor clf = await Task.Run(() =>
                    {
                        return (factory as ClassificationPredictorFactory).TrainPredictor(this.Project.CurrentSil as SampleClassificationImageList);
                    });

                    // Assigned after the await, back on the calling context, so the Classifier
                    // setter disposes the old predictor and raises PropertyChanged there.
                    this.Classifier = clf;
                }
                else if (factory is RegressionPredictorFactory)
                {
                    RegressionPredictor clf = await Task.Run(() =>
                    {
                        return (factory as RegressionPredictorFactory).TrainPredictor(this.Project.CurrentSil as SampleRegressionImageList);
                    });

                    this.Classifier = clf;
                }

                // A trained predictor counts as unsaved until OnSaveClassifier writes it or the
                // prompt discards it.
                this.ClassifierDirty = true;
                this.StatusReporter.ReportStatus(Localization.GetString("PolimagoCR_Status_LearnedNewClassifier"));
            }
            catch (Exception ex)
            {
                IMessagePresenter msgHandler = ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView");
                msgHandler.ShowMessage(NotificationIcon.Exclamation, Localization.GetString("PolimagoCR_Status_TestFailed"),
                    String.Format(Localization.GetString("PolimagoCR_Status_ClassifierCreationFailed"), ex.Message));
                this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_Status_ClassifierCreationFailed"), ex.Message));
            }
            finally
            {
                ProgressManager.Hide();
            }

            // These three predicates depend on Classifier, and the setter itself only re-raises
            // the heatmap command.
            this.SaveClassifierCommand.TryRaiseCanExecuteChanged();
            this.ShowClassifierPropertiesCommand.TryRaiseCanExecuteChanged();
            this.RunSampleTestCommand.TryRaiseCanExecuteChanged();
        }

        #endregion

        #region LoadClassifierCommand property

        public ICommand LoadClassifierCommand { get; private set; }

        /// <summary>
        /// Prompts about an unsaved predictor first, then loads one from a file. A null result from
        /// the dialog means the user picked nothing, and the current predictor stays. A loaded
        /// predictor replaces and disposes the previous one and counts as saved. Loading errors are
        /// shown by the message presenter.
        /// </summary>
        private void OnLoadClassifier()
        {
            if (!this.CheckForUnsavedClassifier(true))
            {
                return;
            }

            try
            {
                PredictorBaseEx clf = FileDialogs.LoadByDialog<PredictorBaseEx>((string filename) =>
                {
                    PredictorBaseEx ret = null;

                    // The extension is compared in lower case, so ".PCC" and ".pcc" are treated
                    // alike.
                    switch (System.IO.Path.GetExtension(filename).ToLower())
                    {
                        case ".pcc":
                            ret = new ClassificationPredictor(filename);
                            break;

                        case ".pcr":
                            ret = new RegressionPredictor(filename);
                            break;

                        // For any other extension, classification is tried first; if it throws,
                        // regression is tried, and an exception from that second attempt reaches
                        // the outer catch block.
                        default:
                            // Try both to support arbitrary file name extensions.
                            try
                            {
                                ret = new ClassificationPredictor(filename);
                            }
                            catch
                            {
                                ret = new RegressionPredictor(filename);
                            }
                            break;
                    }

                    this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_Status_ClassifierLoaded"), filename));

                    return ret;
                }, Application.Current.MainWindow, Localization.GetString("PolimagoCR_LoadClassifier"), Localization.GetString("PolimagoCR_ClassifierFilter"), Localization.GetString("PolimagoCR_DefaultExtension"));
                if (clf == null)
                {
                    return;
                }

                // The setter disposes the old predictor only after loading succeeded, so a failed
                // load leaves the previous one intact.
                this.Classifier = clf;

                ((DelegateCommand)this.SaveClassifierCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)this.ShowClassifierPropertiesCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)this.RunSampleTestCommand).RaiseCanExecuteChanged();

                // A predictor that was just read from disk needs no save prompt.
                this.ClassifierDirty = false;
            }
            catch (Exception ex)
            {
                IMessagePresenter msgHandler = ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView");
                if (msgHandler != null)
                {
                    msgHandler.ShowMessage(NotificationIcon.Exclamation, Localization.GetString("PolimagoCR_OpenClassifier_ErrorHeader"), ex.Message);
                }
            }
        }

        #endregion

        #region SaveClassifierCommand property

        public ICommand SaveClassifierCommand { get; private set; }

        /// <summary>
        /// Saves the predictor through a dialog whose filter and default extension follow the
        /// predictor kind. The dirty flag is cleared only when the save returns true, which
        /// CheckForUnsavedClassifier relies on to decide whether to ask again.
        /// </summary>
        private void OnSaveClassifier()
        {
            try
            {
                // Any predictor that is not a ClassificationPredictor gets the second filter and
                // extension strings.
                if (FileDialogs.SaveByDialog<PredictorBaseEx>(this.Classifier, (PredictorBaseEx clf, string fileName) =>
                    {
                        clf.Save(fileName);
                        this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_Status_ClassifierSaved"), fileName));
                    }, Application.Current.MainWindow.IsVisible ? Application.Current.MainWindow : null, Localization.GetString("PolimagoCR_SaveClassifier"), (this.Classifier is ClassificationPredictor) ? Localization.GetString("PolimagoCR_ClassifierFilter_pcc") : Localization.GetString("PolimagoCR_ClassifierFilter_prc"), (this.Classifier is ClassificationPredictor) ? Localization.GetString("PolimagoCR_DefaultExtension_pcc") : Localization.GetString("PolimagoCR_DefaultExtension_prc")))
                {
                    this.ClassifierDirty = false;
                }
            }
            catch (Exception ex)
            {
                IMessagePresenter msgHandler = ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView");
                msgHandler.ShowMessage(NotificationIcon.Exclamation, Localization.GetString("PolimagoCR_Status_ErrorSavingClassifier"), ex.Message);
            }
        }

        #endregion

        #region ShowClassifierPropertiesCommand property

        public ICommand ShowClassifierPropertiesCommand { get; private set; }

        /// <summary>
        /// Shows the properties window modally for the current predictor; the command is enabled
        /// only while Classifier is non-null.
        /// </summary>
        private void OnShowClassifierProperties()
        {
            new OpenWindowAction { IsModal = true, WindowType = typeof(ClassifierPropertiesView) }.Raise(ClassifierViewModels.FromClassifier(this.Classifier));
        }

        #endregion

        #region ChangeClassifierUsageCommand property

        public ICommand ChangeClassifierUsageCommand { get; private set; }

        /// <summary>
        /// Stores the chosen usage in the application settings; values other than the two handled
        /// cases leave the setting unchanged. Nothing is retrained here: the setting is read by the
        /// next training or holdout run.
        /// </summary>
        private void OnChangeClassifierUsage(SettableClassifierUsage usage)
        {
            switch (usage)
            {
                case SettableClassifierUsage.OneVersusAll:
                    Settings.Default.ClassifierUsage = SettableClassifierUsage.OneVersusAll;
                    break;
                case SettableClassifierUsage.OneVersusOne:
                    Settings.Default.ClassifierUsage = SettableClassifierUsage.OneVersusOne;
                    break;
            }
        }

        #endregion

        #region RemoveClassCommand property

        public ICommand RemoveClassCommand { get; private set; }

        /// <summary>
        /// After a persistent confirmation naming the label, removes the entry at arg.Index from
        /// whichever list kind is current, marks the project dirty and rebuilds Labels. The
        /// commands that need at least two classes are then re-queried.
        /// </summary>
        private void OnRemoveClass(SilLabelInfo arg)
        {
            if (arg == null)
            {
                return;
            }

            if (ConfirmationPresenter.GetPersistentConfirmation(Settings.Default, x => x.ConfirmRemoveClass,
                Localization.GetString("PolimagoCR_Confirm_Remove_Title"),
                Localization.GetString("PolimagoCR_Confirm_Remove_Title"),
                String.Format(Localization.GetString("PolimagoCR_Confirm_RemoveClass"), arg.Label)) != DialogResult.OK)
            {
                return;
            }

            // Exactly one of the two casts succeeds for a classification or regression list, so
            // only one Remove runs.
            SampleClassificationImageList silClass = this.Project.CurrentSil as SampleClassificationImageList;
            SampleRegressionImageList silReg = this.Project.CurrentSil as SampleRegressionImageList;
            if (silClass != null)
            {
                silClass.Classes.Remove(arg.Index);
            }
            if (silReg != null)
            {
                silReg.Values.Remove(arg.Index);
            }

            // The project records the change so its own save logic sees the edited list.
            this.Project.SetDirtyFlag();

            this.UpdateLabels();
            // Removing a class can drop the count below two, which disables training and the
            // holdout test.
            this.CreateClassifierCommand.TryRaiseCanExecuteChanged();
            this.RunLeaveOutTestCommand.TryRaiseCanExecuteChanged();
        }

        #endregion

        #region RelabelClassCommand property

        public ICommand RelabelClassCommand { get; private set; }

        /// <summary>
        /// Renames the class or value at args.Index. When the new label already exists elsewhere,
        /// the two entries are merged after a confirmation; otherwise the entry is relabelled in
        /// place. For example, with classes "A" and "B", relabelling index 0 to "B" asks to merge,
        /// while relabelling it to "C" just renames it.
        /// </summary>
        private void OnRelabelClass(RelabelClassCommandArgs args)
        {
            if (args == null)
            {
                return;
            }

            // The index must lie in 0 to NumClasses - 1; anything else is ignored without a
            // message.
            if ((args.Index < 0) || (args.Index >= this.Project.CurrentSil.NumClasses))
            {
                return;
            }

            SampleClassificationImageList silClass = this.Project.CurrentSil as SampleClassificationImageList;
            SampleRegressionImageList silReg = this.Project.CurrentSil as SampleRegressionImageList;

            // A classification rename needs a string label, and a regression rename needs a value
            // array; a missing one ends the command.
            if ((silClass != null) && (args.Label == null))
            {
                return;
            }
            if ((silReg != null) && (args.Value == null))
            {
                return;
            }

            // Merge mode is decided before any change, so the confirmation can show both the old
            // and the new description.
            bool mergeCollections = false;
            if ((silClass != null) && (silClass.Classes.HasLabel(args.Label)))
            {
                mergeCollections = true;
            }
            if ((silReg != null) && (silReg.Values.HasValue(args.Value)))
            {
                mergeCollections = true;
            }

            if (mergeCollections)
            {
                String oldLabelDescription = String.Empty;
                String newLabelDescription = String.Empty;

                if (silClass != null)
                {
                    oldLabelDescription = silClass.Classes[args.Index].Label;
                    newLabelDescription = args.Label;
                }
                if (silReg != null)
                {
                    // Regression labels are shown as their values joined with "; " for the merge
                    // prompt.
                    oldLabelDescription = silReg.Values[args.Index].Label.ToLabelString("; ");
                    newLabelDescription = args.Value.ToLabelString();
                }

                if (ConfirmationPresenter.GetPersistentConfirmation(Settings.Default, x => x.ConfirmMergeSampleCollections,
                    Localization.GetString("PolimagoCR_Confirm_Merge_Title"),
                    Localization.GetString("PolimagoCR_Confirm_Merge_Title"),
                    String.Format(Localization.GetString("PolimagoCR_Confirm_MergeClasses"),
                    oldLabelDescription, newLabelDescription)) != DialogResult.OK)
                {
                    return;
                }
            }

            if (silClass != null)
            {
                // The label check is done again here, after the confirmation dialog, to choose
                // between merge and in-place relabel.
                if (silClass.Classes.HasLabel(args.Label))
                {
                    // The merged-away entry will disappear from Labels, so the selection is
                    // cleared when it pointed at that index.
                    if ((this.SelectedLabel != null) && (this.SelectedLabel.Index == args.Index))
                    {
                        this.SelectedLabel = null;
                    }

                    // The old entry's label is passed as the source and the new label as the
                    // target, then Labels is rebuilt because an entry vanished.
                    silClass.Classes.MergeClasses(silClass.Classes[args.Index].Label, args.Label);
                    this.UpdateLabels();
                }
                else
                {
                    // An in-place rename keeps the entry count, so only the affected SilLabelInfo
                    // is rebuilt through RaiseSelectedModelUpdated rather than the whole
                    // collection.
                    silClass.Classes[args.Index].Relabel(args.Label);
                    this.RaiseSelectedModelUpdated(args.Index);
                }
            }
            else if (silReg != null)
            {
                if (silReg.Values.HasValue(args.Value))
                {
                    if ((this.SelectedLabel != null) && (this.SelectedLabel.Index == args.Index))
                    {
                        this.SelectedLabel = null;
                    }

                    silReg.Values.MergeClasses(silReg.Values[args.Index].Label, args.Value);
                    this.UpdateLabels();
                }
                else
                {
                    silReg.Values[args.Index].Relabel(args.Value);
                    this.RaiseSelectedModelUpdated(args.Index);
                }
            }

            // Both paths change the list, so the project is marked dirty and training availability
            // is re-queried.
            this.Project.SetDirtyFlag();

            ((DelegateCommand)this.CreateClassifierCommand).RaiseCanExecuteChanged();
        }

        #endregion

        #region ClassListClickCommand property

        public ICommand ClassListClickCommand { get; private set; }

        /// <summary>
        /// A null entry is ignored; otherwise the project's class detail view is activated in its
        /// detail region.
        /// </summary>
        private void OnClassListClick(SilLabelInfo labelInfo)
        {
            if (labelInfo == null)
            {
                return;
            }

            this.Project.ProjectDetailRegion.Activate(this.Project.ClassDetailView);
        }

        #endregion

        #region CopyImageCommand property

        public ICommand CopyImageCommand { get; private set; }

        /// <summary>
        /// Copies the image to the clipboard through the imaging library's WPF clipboard helper; a
        /// null image does nothing.
        /// </summary>
        private void OnCopyImage(Image img)
        {
            if (img == null)
            {
                return;
            }

            Stemmer.Cvb.Wpf.Clipboard.SetImage(img);
        }

        #endregion

        #region SaveImagesCommand property

        public ICommand SaveImagesCommand { get; private set; }

        /// <summary>
        /// The sequence is counted first. No images do nothing, one image uses the ImageSaver
        /// dialog, and several images use one dialog to pick a base name. The save lambda only
        /// records that name; the loop below writes each image, numbered from 0. Failed writes are
        /// skipped and only successes are counted in the status message.
        /// </summary>
        private void OnSaveImages(IEnumerable<Image> lst)
        {
            int numSel = 0;
            foreach (Image img in lst)
            {
                ++numSel;
            }
            if (numSel == 0)
            {
                return;
            }
            else if (numSel == 1)
            {
                // With a single image, the image saver service handles both the dialog and the
                // write.
                this.ImageSaver.SaveImageByDialog(lst.ElementAt(0));
            }
            else
            {
                string baseFileName = String.Empty;
                // A false return from the dialog means no base name was chosen, so nothing is
                // written.
                if (!FileDialogs.SaveByDialog<Image>(lst.ElementAt(0), (Image img, string fileName) =>
                    {
                        baseFileName = fileName;
                    }, Application.Current.MainWindow, Localization.GetString("PolimagoCR_NavItemTitle_SaveImages"), SystemInfo.ImageFileSaveFormatFilter))
                {
                    return;
                }

                int counter = 0;
                int successCount = 0;
                foreach (Image img in lst)
                {
                    // Builds "dir\name_N.ext" from the base name. For example, "out\img.png" with
                    // three images gives out\img_0.png, out\img_1.png and out\img_2.png; the
                    // counter increases even when a save fails.
                    string filename = String.Format("{3}\\{0}_{1}{2}", Path.GetFileNameWithoutExtension(baseFileName), counter++, Path.GetExtension(baseFileName), Path.GetDirectoryName(baseFileName));
                    try
                    {
                        img.Save(filename);
                        ++successCount;
                    }
                    catch (Exception)
                    {
                    }
                }

                // Reports successes against the total, for example "2 of 3", together with the
                // target folder.
                this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_Status_SavedImages"), successCount, numSel, Path.GetDirectoryName(baseFileName)));
            }
        }

        #endregion

        #region AddToNewClassCommand property

        public ICommand AddToNewClassCommand { get; private set; }

        /// <summary>
        /// Asks for a name in a modal window that uses this view model, then moves the images into
        /// a new class or value. A name that already exists turns into a move to that entry.
        /// Otherwise the images are removed from the selected class without a prompt and added
        /// under the new label. The selection is restored by index, falling back to the last entry,
        /// which is the newly created one.
        /// </summary>
        private void OnAddToNewClass(IEnumerable<Image> lst)
        {
            var newWnd = new NewModelNameWindow()
            {
                Owner = Application.Current.MainWindow,
                ViewModel = this
            };
            if (newWnd.ShowDialog() == true)
            {
                // A null or empty label from the window counts as a cancel, even when the window
                // was confirmed.
                if ((newWnd.Label == null) || (newWnd.Label == String.Empty))
                {
                    return;
                }

                // Simulate move, in case the class already exists.
                foreach (SilLabelInfo info in this.Labels)
                {
                    // An existing entry with the same label is reused through MoveToClassCommand,
                    // which asks for confirmation and removes the images from the selected class.
                    if (info.Label == newWnd.Label)
                    {
                        this.MoveToClassCommand.Execute(new MoveToClassCommandArgs(this.SelectedLabel, info, lst));
                        return;
                    }
                }

                // Remove images to new class.
                if (this.SelectedLabel != null)
                {
                    // Removal with DoUpdates false skips the confirmation and the label rebuild;
                    // those happen once below.
                    this.RemoveSamplesCommand.Execute(new RemoveSamplesCommandArgs(this.SelectedLabel, lst, false));
                }

                SampleClassificationImageList silClass = this.Project.CurrentSil as SampleClassificationImageList;
                SampleRegressionImageList silReg = this.Project.CurrentSil as SampleRegressionImageList;

                int success = 0;

                if (silClass != null)
                {
                    foreach (Image img in lst)
                    {
                        // Each image is added as a whole sample at position (0, 0) of the image,
                        // with the extraction mode given here.
                        silClass.Classes.Add(newWnd.Label, img, new Point2D(0, 0), SampleExtractionMode.FeatureAndIntermediateProcessingProducts);
                        ++success;
                    }
                }
                else if (silReg != null)
                {
                    foreach (Image img in lst)
                    {
                        silReg.Values.Add(newWnd.Value, img, new Point2D(0, 0), SampleExtractionMode.FeatureAndIntermediateProcessingProducts);
                        ++success;
                    }
                }

                // UpdateLabels replaces every entry, so the old selection index is reused. With no
                // selection, the last index points at the new entry.
                int newSelIndex = -1;
                this.UpdateLabels();
                if (this.SelectedLabel != null)
                {
                    newSelIndex = this.SelectedLabel.Index;
                }
                else
                {
                    newSelIndex = this.Labels.Count - 1;
                }
                if (newSelIndex >= 0)
                {
                    this.SelectedLabel = this.Labels[newSelIndex];
                }

                this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_Status_MovedImageToNewClass"), success, this.SelectedLabel.Label, newWnd.Label));

                this.Project.SetDirtyFlag();

                this.CreateClassifierCommand.TryRaiseCanExecuteChanged();
                this.RunLeaveOutTestCommand.TryRaiseCanExecuteChanged();
            }
        }

        #endregion

        #region AddToExistingClassCommand property

        public ICommand AddToExistingClassCommand { get; private set; }

        /// <summary>
        /// Adds each image to the destination entry at position (0, 0), rebuilds Labels and selects
        /// the destination by its index when that index is in range. Each image increases the
        /// count, and the project is marked dirty only when at least one image was added.
        /// </summary>
        private void OnAddToExistingClass(AddToExistingClassCommandArgs args)
        {
            if ((args == null) || (args.Destination == null) || (args.Images == null))
            {
                return;
            }

            int successCount = 0;
            foreach (Image img in args.Images)
            {
                // Add goes through the SilLabelInfo wrapper, so the destination entry's own list
                // receives the sample.
                args.Destination.Add(img, new Point2D(0, 0));
                ++successCount;
            }

            this.UpdateLabels();

            // The range check guards against an index that no longer exists after the rebuild.
            if ((args.Destination.Index >= 0) && (args.Destination.Index < this.Labels.Count))
            {
                this.SelectedLabel = this.Labels[args.Destination.Index];
            }
            this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_Status_AddedImages"), successCount, args.Destination.Label));

            // An empty image list leaves the project clean.
            if (successCount > 0)
            {
                this.Project.SetDirtyFlag();
            }
        }

        #endregion

        #region MoveToClassCommand property

        public ICommand MoveToClassCommand { get; private set; }

        /// <summary>
        /// After a persistent confirmation naming the destination, removes the images from the
        /// source without a second prompt and then adds them to the destination. With a null
        /// source, the removal returns early and the move acts as a plain add, which the status
        /// message reflects. The source entry is reselected afterwards.
        /// </summary>
        private void OnMoveToClass(MoveToClassCommandArgs args)
        {
            if ((args == null) || (args.Destination == null) || (args.Images == null))
            {
                return;
            }

            if (ConfirmationPresenter.GetPersistentConfirmation(Settings.Default, x => x.ConfirmMoveToClass,
                Localization.GetString("PolimagoCR_Confirm_Move_Title"),
                Localization.GetString("PolimagoCR_Confirm_Move_Title"),
                String.Format(Localization.GetString("PolimagoCR_Confirm_MoveImages"), args.Destination.Label)) != DialogResult.OK)
            {
                return;
            }

            // DoUpdates false keeps OnRemoveSamples from asking again and from rebuilding Labels;
            // this method rebuilds once after adding.
            RemoveSamplesCommand.Execute(new RemoveSamplesCommandArgs(args.Source, args.Images, false));

            int successCount = 0;
            foreach (Image img in args.Images)
            {
                args.Destination.Add(img, new Point2D(0, 0));
                ++successCount;
            }

            this.UpdateLabels();

            // The source is reselected by its index, so the user stays on the list the images came
            // from.
            if (args.Source != null)
            {
                if ((args.Source.Index >= 0) && (args.Source.Index < this.Labels.Count))
                {
                    this.SelectedLabel = this.Labels[args.Source.Index];
                }

                this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_Status_MovedImages"), successCount, args.Source.Label, args.Destination.Label));
            }
            else
            {
                this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_Status_AddedImages"), successCount, args.Destination.Label));
            }

            if (successCount > 0)
            {
                this.Project.SetDirtyFlag();

                this.CreateClassifierCommand.TryRaiseCanExecuteChanged();
            }
        }

        #endregion

        #region RemoveSamplesCommand property

        public ICommand RemoveSamplesCommand { get; private set; }

        /// <summary>
        /// Removes the given images from one entry. Each image's position is looked up with
        /// SampleIndexConverter, and images that are not found (index below 0) are skipped. When
        /// DoUpdates is true, the user confirms first and afterwards Labels is rebuilt, the
        /// selection restored by index and a status message written. The project is marked dirty in
        /// both modes.
        /// </summary>
        private void OnRemoveSamples(RemoveSamplesCommandArgs args)
        {
            if ((args == null) || (args.Class == null) || (args.Images == null))
            {
                return;
            }

            // Callers that are moving images pass DoUpdates false, so only a direct removal asks
            // the user.
            if (args.DoUpdates)
            {
                if (ConfirmationPresenter.GetPersistentConfirmation(Settings.Default, x => x.ConfirmRemoveSamples,
                    Localization.GetString("PolimagoCR_Confirm_Remove_Title"),
                    Localization.GetString("PolimagoCR_Confirm_Remove_Title"),
                    String.Format(Localization.GetString("PolimagoCR_Confirm_RemoveImages"), args.Class.Label)) != DialogResult.OK)
                {
                    return;
                }
            }

            SampleIndexConverter converter = new SampleIndexConverter();
            int removeCount = 0;

            foreach (Image img in args.Images)
            {
                // The index is looked up again for each image, because every removal shifts the
                // positions of the samples after it.
                int idx = (int)converter.Convert(new object[] { img, args.Class.Samples }, typeof(Int32), null, null);
                if (idx >= 0)
                {
                    // Removal is by index from the entry's sample collection.
                    args.Class.Samples.Remove(idx);
                    ++removeCount;
                }
            }

            // The selection is remembered as an index before the rebuild, because the SilLabelInfo
            // instances are replaced.
            if (args.DoUpdates)
            {
                int oldSelIndex = -1;
                if (this.SelectedLabel != null)
                {
                    oldSelIndex = this.SelectedLabel.Index;
                }

                this.UpdateLabels();

                if (oldSelIndex > -1)
                {
                    this.SelectedLabel = this.Labels[oldSelIndex];
                }

                this.StatusReporter.ReportStatus(String.Format(Localization.GetString("PolimagoCR_Status_RemovedImages"), removeCount, args.Class.Label));
            }

            // Marked dirty even when no image was found, since the flag is set without checking
            // removeCount.
            this.Project.SetDirtyFlag();

            this.CreateClassifierCommand.TryRaiseCanExecuteChanged();
        }

        #endregion

        #region ShowSilPropertiesCommand property

        public ICommand ShowSilPropertiesCommand { get; private set; }

        /// <summary>
        /// Opens the sample list properties window modally, with a view model built from this
        /// instance.
        /// </summary>
        private void OnShowSilProperties()
        {
            new OpenWindowAction { IsModal = true, WindowType = typeof(SampleImageListPropertiesView) }.Raise(new SilPropertiesViewModel(this));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Context checkpoint. If unsaved classifier, save / discard / cancel.
        /// </summary>
        /// <param name="showCancelButton"></param>
        /// <returns>Returns false, if cancel has been selected.</returns>
         protected virtual bool CheckForUnsavedClassifier(bool showCancelButton)
        {
            // Returns true when there is nothing to save. With showCancelButton false, which is
            // the case during project close, the dialog offers only Yes and No, so the user cannot
            // stop the close.
            if (!this.ClassifierDirty)
            {
                return true;
            }

            // Cancel is offered only when the caller can actually abort what it was about to do.
            ButtonSet bs = showCancelButton ? ButtonSet.YesCancelNo : ButtonSet.YesNo;
            IConfirmationPresenter confirmationPresenter = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();
            bool showAgain = false;
            switch (confirmationPresenter.ShowConfirmationDialog(Localization.GetString("PolimagoCR_ConfirmUnsavedClassifierTitle"), Localization.GetString("PolimagoCR_ConfirmUnsavedClassifierHeader"), Localization.GetString("PolimagoCR_ConfirmUnsavedClassifierText"),
                null, bs, ref showAgain))
            {
                // Yes saves and then checks again. If the save failed or was abandoned, the flag
                // is still set and the user is asked once more. The result of that repeated check
                // is returned.
                case DialogResult.Yes:
                    this.OnSaveClassifier();
                    return this.CheckForUnsavedClassifier(showCancelButton);
                case DialogResult.No:
                    // No discards the pending save by clearing the flag; the predictor itself
                    // stays loaded.
                    this.ClassifierDirty = false;
                    return true;
                case DialogResult.Cancel:
                    return false;
                // A dialog that closes without a button is treated like Cancel.
                case DialogResult.None:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Context checkpoint. If unsaved test result, save / discard / cancel.
        /// </summary>
        /// <param name="showCancelButton"></param>
        /// <returns>Returns false, if cancel has been selected.</returns>
        protected virtual bool CheckForUnsavedTestResult(bool showCancelButton)
        {
            // Same flow as CheckForUnsavedClassifier, applied to the test result and its dirty
            // flag.
            if (!this.TestResultDirty)
            {
                return true;
            }

            ButtonSet bs = showCancelButton ? ButtonSet.YesCancelNo : ButtonSet.YesNo;
            IConfirmationPresenter confirmationPresenter = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();
            bool showAgain = false;
            switch (confirmationPresenter.ShowConfirmationDialog(Localization.GetString("PolimagoCR_ConfirmUnsavedTestResultTitle"), Localization.GetString("PolimagoCR_ConfirmUnsavedTestResultHeader"), Localization.GetString("PolimagoCR_ConfirmUnsavedTestResultText"),
                null, bs, ref showAgain))
            {
                // Yes saves and asks again while the result is still unsaved, and returns what
                // that check returns.
                case DialogResult.Yes:
                    this.OnSaveTestResult();
                    return this.CheckForUnsavedTestResult(showCancelButton);
                case DialogResult.No:
                    // No only clears the flag; the unsaved result stays in TestResult until
                    // something replaces it.
                    this.TestResultDirty = false;
                    return true;
                case DialogResult.Cancel:
                    return false;
                // A dialog that closes without a button is treated like Cancel.
                case DialogResult.None:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces one entry of Labels with a freshly built SilLabelInfo and reselects it. The
        /// entry to replace is found by the currently selected label's text, while its new content
        /// comes from oldIndex in the list. After an in-place rename these refer to the same entry.
        /// Nothing changes when no entry matches.
        /// </summary>
        internal void RaiseSelectedModelUpdated(int oldIndex)
        {
            int viewModelIndex = -1;
            for (int i = 0; i < this.Labels.Count; ++i)
            {
                // Labels are compared as strings, so the first entry with equal text is the one
                // replaced.
                if (this.Labels[i].Label == this.SelectedLabel.Label)
                {
                    viewModelIndex = i;
                    break;
                }
            }

            if (viewModelIndex >= 0)
            {
                // Remove and Insert at the same position keep the order of Labels and notify the
                // bound views of the change.
                this.Labels.RemoveAt(viewModelIndex);
                this.Labels.Insert(viewModelIndex, this.BuildSilLabelInfo(oldIndex));
                this.SelectedLabel = this.Labels[viewModelIndex];
            }
        }

        /// <summary>
        /// Wraps the list entry at idx in a new SilLabelInfo, choosing the list kind by label type.
        /// It returns null with no project or list, for an index at or past the end, or for any
        /// other label type.
        /// </summary>
        private SilLabelInfo BuildSilLabelInfo(int idx)
        {
            if ((this.Project == null) || (this.Project.CurrentSil == null))
            {
                return null;
            }

            // Uses the same label-type test as UpdateLabels, so the entries built here match those
            // built there.
            if (this.Project.CurrentSil.LabelType == typeof(String))
            {
                SampleClassificationImageList silClass = this.Project.CurrentSil as SampleClassificationImageList;
                if (idx >= silClass.Classes.Count)
                {
                    return null;
                }

                return new SilLabelInfo(silClass.Classes[idx], this);
            }
            else if (this.Project.CurrentSil.LabelType == typeof(float[]))
            {
                SampleRegressionImageList silReg = this.Project.CurrentSil as SampleRegressionImageList;
                if (idx >= silReg.Values.Count)
                {
                    return null;
                }

                return new SilLabelInfo(silReg.Values[idx], this);
            }

            // No valid value.
            return null;
        }

        /// <summary>
        /// Decides whether the displayed image can be used with the current list. It must be
        /// non-null and without an overlay mask, have as many planes as the list's image dimension
        /// and the same bit depth on its first plane, be at least as large as the list's sample
        /// size, and hold unsigned integer data. For example, with a list of 3 planes, 8 bits and
        /// 64×64, a 1-plane image fails the plane check and a 3-plane 32×100 image fails the size
        /// check.
        /// </summary>
        private bool IsCompatibleImage(Image img)
        {
            if (img == null)
            {
                return false;
            }
            if (img.HasOverlayMask)
            {
                return false;
            }
            // The plane count must match exactly; a larger count also fails.
            if (img.Planes.Count != this.Project.CurrentSil.ImageDimension)
            {
                return false;
            }
            // Only the first plane's data type is compared, both for bit depth and, below, for
            // being unsigned.
            if (img.Planes[0].DataType.BitsPerPixel != this.Project.CurrentSil.ImageDataType.BitsPerPixel)
            {
                return false;
            }
            // Larger images pass, because samples of the list's size are taken from within them;
            // either dimension being smaller fails.
            if ((img.Width < this.Project.CurrentSil.ImageSize.Width) || (img.Height < this.Project.CurrentSil.ImageSize.Height))
            {
                return false;
            }
            if (!img.Planes[0].DataType.IsUnsignedInteger)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the ribbon group with the list properties button and the add-instance toggle. The
        /// toggle has no command; its IsChecked is bound two-way to IsAddInstanceVisible, so
        /// clicking it shows or hides the feature selection overlay.
        /// </summary>
        private RibbonGroup BuildSilRibbonGroup()
        {
            RibbonGroup grp = new RibbonGroup
            {
                DataContext = new RibbonControlData
                    {
                        Label = Localization.GetString("PolimagoCR_RibbonGroupSilTitle"),
                        LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/SampleImageList_32x32.png", UriKind.Relative)
                    }
            };

            RibbonButton silPropButton = new RibbonButton
            { 
                DataContext = new RibbonControlData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonSilProperties"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/SilProperties_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/SilProperties_16x16.png", UriKind.Relative),
					ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonSilProperties_Title"), 
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonSilProperties_Description"),
                    Command = this.ShowSilPropertiesCommand
                }
            };

            RibbonToggleButton addInstanceButton = new RibbonToggleButton
            {
                DataContext = new RibbonButtonData()
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonAddInstances"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/TrainAndSelect_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/TrainAndSelect_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonAddInstances_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonAddInstances_Description")
                }
            };
            // The binding source is this view model directly, so it does not depend on the
            // toggle's DataContext.
            addInstanceButton.SetBinding(RibbonToggleButton.IsCheckedProperty, new System.Windows.Data.Binding(nameof(IsAddInstanceVisible))
                { Source = this, Mode = System.Windows.Data.BindingMode.TwoWay });

            grp.Items.Add(silPropButton);
            grp.Items.Add(addInstanceButton);

            return grp;
        }

        /// <summary>
        /// Builds the training ribbon group: train, a learn-settings menu, load, save and
        /// properties. Enabling of each button comes from its bound command's CanExecute.
        /// </summary>
        private RibbonGroup BuildTrainingRibbonGroup()
        {
            RibbonGroup grp = new RibbonGroup
            {
                DataContext = new RibbonControlData
                    {
                        Label = Localization.GetString("PolimagoCR_RibbonGroupTrainingTitle"),
                        LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/Training_32x32.png", UriKind.Relative)
                    }
            };

            RibbonButton learnButton = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonCreateClf"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/Training_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/Training_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonCreateClf_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonCreateClf_Description"),
                    Command = this.CreateClassifierCommand
                }
            };

            RibbonMenuButton learnParams = new RibbonMenuButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonLearnParams"),
                    ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonLearnParams_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonLearnParams_Description"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/TrainParams_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/TrainParams_16x16.png", UriKind.Relative)
                }
            };
            // The gallery gets an always-enabled no-op command and a hidden vertical scroll bar;
            // it only hosts the settings item.
            RibbonGallery learnParamsGallery = new RibbonGallery()
            {
                DataContext = null,
                Command = new DelegateCommand(() => { }, () => true)
            };
            ScrollViewer.SetVerticalScrollBarVisibility(learnParamsGallery, ScrollBarVisibility.Hidden);
            RibbonGalleryCategory learnParamsSubGallery = new RibbonGalleryCategory();
            // The settings view is prepared with the current list before its gallery item is
            // built, because some of its settings depend on the list.
            LearnSettingsView learnSettingsViewInstance = ServiceLocator.Current.GetInstance<LearnSettingsView>();
            learnSettingsViewInstance.InitSilDependentSettings(this.Project.CurrentSil);
            learnParamsSubGallery.Items.Add
            (
                learnSettingsViewInstance.BuildLowKeyGalleryItem()
            );
            learnParamsGallery.Items.Add(learnParamsSubGallery);
            learnParams.Items.Add(learnParamsGallery);

            RibbonButton loadClf = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonLoadClf"),
                    ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonLoadClf_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonLoadClf_Description"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/LoadClassifier_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/LoadClassifier_16x16.png", UriKind.Relative),
                    Command = this.LoadClassifierCommand
                }
            };

            RibbonButton saveClf = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonSaveClf"),
					ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonSaveClf_Title"), 
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonSaveClf_Description"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/SaveClassifier_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/SaveClassifier_16x16.png", UriKind.Relative),
                    Command = this.SaveClassifierCommand
                }
            };

            RibbonButton clfProps = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonProps"),
					ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonPropsTitle"), 
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonPropsDescription"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/ClassifierProperties_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/ClassifierProperties_16x16.png", UriKind.Relative),
                    Command = this.ShowClassifierPropertiesCommand
                }
            };
 
            grp.Items.Add(learnButton);
            grp.Items.Add(learnParams);
            grp.Items.Add(loadClf);
            grp.Items.Add(saveClf);
            grp.Items.Add(clfProps);

            return grp;
        }

        /// <summary>
        /// Builds the test ribbon group: sample test, holdout test, test settings, load, save and
        /// show result, then heatmap run and show.
        /// </summary>
        private RibbonGroup BuildTestRibbonGroup()
        {
            RibbonGroup grp = new RibbonGroup
            {
                DataContext = new RibbonControlData
                    {
                        Label = Localization.GetString("PolimagoCR_RibbonGroupTests"),
                        LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/Testing_32x32.png", UriKind.Relative)
                    }
            };

            RibbonButton runSampleTest = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonRunSampleTest"),
                    ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonRunSampleTest_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonRunSampleTest_Description"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/SampleTest_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/SampleTest_16x16.png", UriKind.Relative),
                    Command = this.RunSampleTestCommand
                }
            };

            RibbonButton runLeaveOutTest = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonRunLeaveOutTest"),
                    ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonRunLeaveOutTest_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonRunLeaveOutTest_Description"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/LeaveOutTest_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/LeaveOutTest_16x16.png", UriKind.Relative),
                    Command = this.RunLeaveOutTestCommand
                }
            };

            RibbonMenuButton testParams = new RibbonMenuButton
            {
                DataContext = new RibbonControlData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonTestSettings"),
                    ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonTestSettings_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonTestSettings_Description"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/TestSettings_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/TestSettings_16x16.png", UriKind.Relative)
                }
            };
            RibbonGallery testParamsGallery = new RibbonGallery()
            {
                DataContext = null,
                Command = new DelegateCommand(() => { }, () => true)
            };
            ScrollViewer.SetVerticalScrollBarVisibility(testParamsGallery, ScrollBarVisibility.Hidden);
            RibbonGalleryCategory testParamsSubGallery = new RibbonGalleryCategory();
            // Learn settings also appear in the test settings menu, because the holdout test
            // trains with the same stored learn parameters.
            LearnSettingsView learnSettingsViewInstance = ServiceLocator.Current.GetInstance<LearnSettingsView>();
            learnSettingsViewInstance.InitSilDependentSettings(this.Project.CurrentSil);
            testParamsSubGallery.Items.Add
            (
                ServiceLocator.Current.GetInstance<LeaveOutTestSettingsView>().BuildLowKeyGalleryItem()
            );
            testParamsSubGallery.Items.Add
            (
                learnSettingsViewInstance.BuildLowKeyGalleryItem()
            );
            testParamsGallery.Items.Add(testParamsSubGallery);
            testParams.Items.Add(testParamsGallery);

            RibbonButton loadTestResult = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonLoadTestResult"),
                    ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonLoadTestResult_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonLoadTestResult_Description"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/LoadTestResult_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/LoadTestResult_16x16.png", UriKind.Relative),
                    Command = this.LoadTestResultCommand
                }
            };

            RibbonButton saveTestResult = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonSaveTestResult"),
                    ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonSaveTestResult_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonSaveTestResult_Description"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/SaveTestResult_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/SaveTestResult_16x16.png", UriKind.Relative),
                    Command = this.SaveTestResultCommand
                }
            };

            RibbonButton showTestResult = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonShowTestResult"),
                    ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonShowTestResult_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonShowTestResult_Description"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/ShowTestResults_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/ShowTestResults_16x16.png", UriKind.Relative),
                    Command = this.ShowTestResultCommand
                }
            };

            RibbonButton runHeatmapAnalysis = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonRunHeatmapAnalysis"),
                    ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonRunHeatmapAnalysis_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonRunHeatmapAnalysis_Description"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/RunHeatmap_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/RunHeatmap_16x16.png", UriKind.Relative),
                    Command = this.RunHeatmapAnalysisCommand
                }
            };

            RibbonButton showHeatmapResult = new RibbonButton
            {
                DataContext = new RibbonButtonData
                {
                    Label = Localization.GetString("PolimagoCR_RibbonButtonShowHeatmapAnalysisResult"),
                    ToolTipTitle = Localization.GetString("PolimagoCR_RibbonButtonShowHeatmapAnalysisResult_Title"),
                    ToolTipDescription = Localization.GetString("PolimagoCR_RibbonButtonShowHeatmapAnalysisResult_Description"),
                    LargeImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/ShowHeatmap_32x32.png", UriKind.Relative),
                    SmallImage = new Uri(@"/TeachBench.PolimagoCR;component/Images/ShowHeatmap_16x16.png", UriKind.Relative),
                    Command = this.ShowHeatmapAnalysisResultCommand
                }
            };

            grp.Items.Add(runSampleTest);
            grp.Items.Add(runLeaveOutTest);
            grp.Items.Add(testParams);
            grp.Items.Add(loadTestResult);
            grp.Items.Add(saveTestResult);
            grp.Items.Add(showTestResult);
            grp.Items.Add(runHeatmapAnalysis);
            grp.Items.Add(showHeatmapResult);

            return grp;
        }

        /// <summary>
        /// Called on each Presented event. It adds the display overlays now that Project is set and
        /// appends the list, training and test groups to the project's ribbon tab in that order.
        /// Without a project it does nothing.
        /// </summary>
        private void ConfigureRibbon()
        {
            if (this.Project == null)
            {
                return;
            }

            // These calls supply the overlays that were skipped while the display was loaded
            // before the project was imported.
            this.AddFeatureSelectionOverlay();
            this.AddDimensionMismatchOverlay();

            // The training and test groups read Project.CurrentSil when they are built, so they
            // reflect the list that is current at presentation.
            this.Project.PolimagoCRRibbonTab.Items.Add(this.BuildSilRibbonGroup());
            this.Project.PolimagoCRRibbonTab.Items.Add(this.BuildTrainingRibbonGroup());
            this.Project.PolimagoCRRibbonTab.Items.Add(this.BuildTestRibbonGroup());
        }

        /// <summary>
        /// Makes sure the display has one feature selection overlay. The first existing one is
        /// reused, otherwise a new one is created for the current list with Labels as its class
        /// list and this view model as its DataContext. Visibility is reapplied in both cases.
        /// Nothing happens without a display or a project.
        /// </summary>
        private void AddFeatureSelectionOverlay()
        {
            if (this.MainPoolDisplay == null)
            {
                return;
            }

            if (this.Project == null)
            {
                return;
            }

            FeatureSelectionOverlay ovl = null;
            // Reusing the first existing overlay means repeated calls do not stack duplicates on
            // the display.
            var allOvls = this.MainPoolDisplay.Items.OfType<FeatureSelectionOverlay>();
            if (allOvls.Count() >= 1)
            {
                ovl = allOvls.First();
            }

            // A reused overlay keeps the list it was created with; only a newly created one takes
            // the current list.
            if (ovl == null)
            {
                ovl = new FeatureSelectionOverlay(this.Project.CurrentSil)
                {
                    SilClassList = this.Labels,
                    Stroke = new SolidColorBrush(System.Windows.Media.Colors.Orange),
                    StrokeThickness = 2,
                    DataContext = this
                };

                this.MainPoolDisplay.Items.Add(ovl);
            }

            this.SetInstanceSelectorVisibility(ovl);
        }

        /// <summary>
        /// Makes sure the display has one dimension mismatch overlay, reusing the first one found,
        /// and updates its visibility from the current image.
        /// </summary>
        private void AddDimensionMismatchOverlay()
        {
            if (this.MainPoolDisplay == null)
            {
                return;
            }

            if (this.Project == null)
            {
                return;
            }

            DimensionMismatchOverlay ovl = null;
            ovl = this.MainPoolDisplay.Items.OfType<DimensionMismatchOverlay>().FirstOrDefault();

            if (ovl == null)
            {
                ovl = new DimensionMismatchOverlay();
                this.MainPoolDisplay.Items.Add(ovl);
            }

            this.SetDimensionMismatchOverlayVisibility(ovl);
        }

        /// <summary>
        /// The feature selection overlay is visible only when a compatible image is shown and
        /// IsAddInstanceVisible is on; otherwise it is collapsed and takes no layout space.
        /// </summary>
        private void SetInstanceSelectorVisibility(FeatureSelectionOverlay ovl)
        {
            if ((this.MainPoolDisplay.Image == null) || (!this.IsCompatibleImage(this.MainPoolDisplay.Image)) || (!this.IsAddInstanceVisible))
            {
                ovl.Visibility = Visibility.Collapsed;
            }
            else
            {
                ovl.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The mismatch overlay is visible exactly when an image is shown that fails
        /// IsCompatibleImage, and hidden otherwise. With the add-instance toggle on, a non-null
        /// image therefore shows exactly one of the two overlays.
        /// </summary>
        private void SetDimensionMismatchOverlayVisibility(DimensionMismatchOverlay ovl)
        {
            if ((this.MainPoolDisplay.Image == null) || (this.IsCompatibleImage(this.MainPoolDisplay.Image)))
            {
                ovl.Visibility = Visibility.Hidden;
            }
            else
            {
                ovl.Visibility = Visibility.Visible;
            }
        }

        #endregion
    }
}
