/*
 * Presents one DNC project in the TeachBench user interface. It covers the sample list, the teach
 * and find parameters, finder creation, loading and saving, and searching in the current point
 * cloud. MEF injects the shared Project. Its setter builds the child viewmodels, fills the sample
 * list and creates every command. It also subscribes to the point cloud pool, so the setter must
 * run before the project raises Presented, which is when the ribbon is built from those commands.
 * The Samples collection is a mirror of Project.DNCProj.Samples and is rebuilt in full after each
 * generation, removal or clear. Its change handler keeps the per-sample removal subscriptions and
 * the command states in step.
 */
namespace TeachBench.DNC.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Mvvm;
    using Microsoft.Practices.ServiceLocation;
    using Microsoft.Win32;
    using Stemmer.Cvb.Dnc.Search;
    using TeachBench.Base;
    using TeachBench.Base.Behaviors;
    using TeachBench.Base.Progress;
    using TeachBench.Base.ViewModels;
    using TeachBench.DNC.Models;
    using Stemmer.Cvb.Utilities;
    using Stemmer.Cvb;
    using TeachBench.DNC.Views;
    using TeachBench.Base.Interactivity;
    using System.Windows.Controls;
    using System.Windows.Controls.Ribbon;
    using System.Windows;
    using Localization = TeachBench.Base.Localization;

    /// <summary>
    /// Represents the viewmodel of a DNC project.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DNCProjectViewModel : BindableBase
    {
        /// <summary>
        /// Each backing field below is assigned in the Project setter, except _selectedSample and
        /// _generateSampleVM; the commands stored here are the same instances the ribbon buttons
        /// later bind to.
        /// </summary>
        private SampleViewModel _selectedSample;
        private TeachParametersViewModel _teachParametersVM;
        private FindParametersViewModel _findParametersVM;
        /// <summary>
        /// Created on first use by ShowSampleGenerationDialog and then reused, so its
        /// SamplesGenerated handler is attached only once.
        /// </summary>
        private GenerateSamplesViewModel _generateSampleVM;
        private ICommand _clearSamplesCommand;
        private ICommand _findCommand;
        private IPointCloudProvider _pointCloudProvider;
        private ICommand _showProjectSettingsCommand;
        private Project _project;

        /// <summary>
        /// Gets or sets the X-/Y-Resolution of the finder.
        /// </summary>
        public double Resolution
        {
            // Rounds the stored finder value to three decimals for display, so a stored 0.12345
            // reads as 0.123.
            get { return Math.Round(Project.DNCProj.Resolution, 3); }
            set
            {
                // Compares against the rounded getter value, not the stored one: with 0.12345
                // stored, assigning 0.123 changes nothing and raises no notification, while
                // assigning 0.1234 stores it.
                if (Resolution != value)
                {
                    Project.DNCProj.Resolution = value;
                    this.OnPropertyChanged("Resolution");
                }
            }
        }

        /// <summary>
        /// Gets or sets the fringe of the finder.
        /// </summary>
        public double Fringe
        {
            // Same three-decimal rounding as Resolution; the getter reads the project value
            // directly, so nothing is cached here.
            get { return Math.Round(Project.DNCProj.Fringe, 3); }
            set
            {
                // As with Resolution, a value equal to the rounded current value is ignored.
                if (Fringe != value)
                {
                    Project.DNCProj.Fringe = value;
                    this.OnPropertyChanged(() => Fringe);
                }
            }
        }

        /// <summary>
        /// Gets the viewmodel representing the CAD model.
        /// </summary>
        public HelixCADModelViewModel CADModelVM { get; private set; }

        /// <summary>
        /// Gets the samples to display.
        /// </summary>
        public ObservableCollection<SampleViewModel> Samples { get; private set; }

        /// <summary>
        /// Gets or sets the selected <see cref="Sample"/>.
        /// </summary>
        public SampleViewModel SelectedSample
        {
            get { return _selectedSample; }
            set
            {
                // The detail region is switched to the sample view on every assignment, even when
                // SetProperty finds the value unchanged.
                SetProperty(ref _selectedSample, value);
                Project.ProjectDetailRegion.Activate(Project.SampleView);
            }
        }

        /// <summary>
        /// Gets the viewmodel for the teach parameters.
        /// </summary>
        [Export]
        public TeachParametersViewModel TeachParametersVM
        {
            get { return _teachParametersVM; }
            private set { SetProperty(ref _teachParametersVM, value); }
        }

        /// <summary>
        /// Gets the viewmodel for the find parameters.
        /// </summary>
        [Export]
        public FindParametersViewModel FindParametersVM
        {
            get { return _findParametersVM; }
            // The handler is moved from the old instance to the new one before the field is
            // replaced, so only the current find parameters mark the project dirty.
            private set
            {
                if (FindParametersVM != null)
                    FindParametersVM.ParameterChanged -= FindParametersVM_ParameterChanged;
                if (value != null)
                    value.ParameterChanged += FindParametersVM_ParameterChanged;

                SetProperty(ref _findParametersVM, value);
            }
        }

        /// <summary>
        /// Any change to a find parameter counts as an unsaved project change.
        /// </summary>
        private void FindParametersVM_ParameterChanged(object sender, EventArgs e)
        {
            Project.SetDirtyFlag();
        }

        private ICommand CreateFinderCommand { get; set; }
        /// <summary>
        /// Teaches a finder from the current teach parameters on a worker task while a cancellable
        /// progress display is shown.
        /// </summary>
        private async Task CreateFinder()
        {
            // Captured by both the progress cancel callback and the worker's progress callback;
            // this is how a cancel request from the UI reaches the running creation.
            bool cancelCreation = false;
            try
            {
                // The lambda runs when the user cancels in the progress display; it only sets the
                // flag, and the worker notices it at its next progress callback.
                ProgressManager.Show(() => { cancelCreation = true; }, out ProgressIndicator indicator);

                await Task.Run(() => Project.DNCProj.CreateFinder(TeachParametersVM.GetParameters(), (done, total, pPrivate) =>
                {
                    // Returning false from the progress callback asks CreateFinder to stop.
                    if (cancelCreation)
                        return false;
                    // Skips the percentage so a zero total never reaches the division below.
                    if (total == 0)
                        return true;
                    // Progress is scaled to a percentage, e.g. 30 done of 120 total gives 3000 /
                    // 120 = 25.
                    indicator.Value = (done * 100) / total;
                    return true;
                }));
                // Save and Find depend on Finder being non-null, so both are re-queried once a
                // finder exists; this runs only when creation did not throw.
                SaveFinderCommand.TryRaiseCanExecuteChanged();
                _findCommand.TryRaiseCanExecuteChanged();
            }
            catch (Exception ex)
            {
                IMessagePresenter mp = ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView");
                // Any exception caught while the cancel flag is set is shown as a cancellation
                // notice rather than an error.
                if (cancelCreation)
                    mp.ShowMessage(NotificationIcon.Info, Localization.GetString("DNC_CreateFinder_Title"), Localization.GetString("DNC_CreateFinder_Canceled"));
                else
                    mp.ShowMessage(NotificationIcon.Error, Localization.GetString("DNC_CreateFinder_Title"), string.Format(Localization.GetString("DNC_CreateFinder_Error"), ex.Message));
            }
            finally
            {
                // Runs on success, failure and cancellation alike, so the progress display is
                // always closed.
                ProgressManager.Hide();
            }
        }


        private ICommand LoadFinderCommand { get; set; }
        /// <summary>
        /// Asks for a .dnc file, loads it on a worker task, and reports the path in the status bar.
        /// </summary>
        private async Task LoadFinder()
        {
            OpenFileDialog ofd = new OpenFileDialog()
            {
                Filter = "DNC Finder (*.dnc)|*.dnc"
            };
            // Returns before any progress is shown if the dialog is dismissed.
            if (ofd.ShowDialog() != true) return;

            try
            {
                ProgressManager.Show();
                await Task.Run(() => Project.DNCProj.LoadFinder(ofd.FileName));
                Project.StatusReporter.ReportStatus(string.Format(Localization.GetString("DNC_Status_FinderLoaded"), ofd.FileName));
            }
            catch (Exception ex)
            {
                IMessagePresenter mp = ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView");
                mp.ShowMessage(NotificationIcon.Error, Localization.GetString("DNC_LoadFinder_Title"), string.Format(Localization.GetString("DNC_LoadFinder_Error"), ex.Message));
            }
            finally
            {
                ProgressManager.Hide();
            }

            // These run after the finally block whether or not loading succeeded, so the Save and
            // Find buttons reflect whatever finder the project holds now.
            SaveFinderCommand.TryRaiseCanExecuteChanged();
            _findCommand.TryRaiseCanExecuteChanged();    // Finder has potentially changed
        }



        private ICommand SaveFinderCommand { get; set; }
        /// <summary>
        /// Mirrors LoadFinder but writes the current finder; the command is enabled only while
        /// Finder is non-null.
        /// </summary>
        private async Task SaveFinder()
        {
            SaveFileDialog sfd = new SaveFileDialog()
            {
                Filter = "DNC Finder (*.dnc)|*.dnc"
            };
            if (sfd.ShowDialog() != true) return;

            try
            {
                ProgressManager.Show();
                // No CanExecute refresh follows, because saving leaves Finder unchanged.
                await Task.Run(() => Project.DNCProj.SaveFinder(sfd.FileName));
                Project.StatusReporter.ReportStatus(string.Format(Localization.GetString("DNC_Status_FinderSaved"), sfd.FileName));
            }
            catch (Exception ex)
            {
                IMessagePresenter mp = ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView");
                mp.ShowMessage(NotificationIcon.Error, Localization.GetString("DNC_SaveFinder_Title"), string.Format(Localization.GetString("DNC_SaveFinder_Error"), ex.Message));
            }
            finally
            {
                ProgressManager.Hide();
            }
        }

        private ICommand ShowSampleGenerationDialogCommand { get; set; }
        /// <summary>
        /// Opens the sample generation window modally with the cached generation viewmodel as its
        /// data context; any exception while opening it is swallowed.
        /// </summary>
        private void ShowSampleGenerationDialog()
        {
            try
            {
                OpenWindowAction action = new OpenWindowAction();
                action.IsModal = true;
                action.WindowType = typeof(GenerateSamplesView);

                if (_generateSampleVM == null)
                {
                    // The generator is given the project model; when it reports new samples,
                    // GenerateSampleVM_SamplesGenerated rebuilds the list from that model.
                    _generateSampleVM = new GenerateSamplesViewModel(Project.DNCProj);
                    _generateSampleVM.SamplesGenerated += GenerateSampleVM_SamplesGenerated;
                }

                action.Raise(_generateSampleVM);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Asks for confirmation and, only on Yes, clears the model's samples and rebuilds the view
        /// list, which disables this command again.
        /// </summary>
        private void ClearSamples()
        {
            IConfirmationPresenter cp = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();
            // Passed by reference as the dialog requires; its value afterwards is not used.
            bool closeWithoutAsking = false;
            if (cp.ShowConfirmationDialog(Localization.GetString("DNC_ClearSamples_Title"), Localization.GetString("DNC_ClearSamples_Title"),
                    Localization.GetString("DNC_ClearSamples_Text"), null, ButtonSet.YesNo, ref closeWithoutAsking) == System.Windows.Forms.DialogResult.Yes)
            {
                Project.DNCProj.ClearSamples();
                UpdateSamples();
            }
        }

        /// <summary>
        /// Runs the finder synchronously on the UI thread against the pool's current point cloud,
        /// draws one overlay per result and reports the count and elapsed time.
        /// </summary>
        private void Find()
        {
            try
            {
                // The measured time covers the search and the rebuilding of the overlays, not only
                // the search.
                using (StopWatch sw = new StopWatch())
                {
                    sw.Start();
                    // The command's CanExecute already requires a DensePointCloud and a finder, so
                    // the cast here is expected to succeed.
                    SearchResult[] res = Project.DNCProj.Finder.Find(_pointCloudProvider.ProvidedPointCloud as DensePointCloud, FindParametersVM.GetFindParameters());
                    IOverlay3DDisplay _overlay3DDisplay = ServiceLocator.Current.GetInstance<IOverlay3DDisplay>("PointCloudPool");
                    // Old overlays are removed first, so the display shows only the results of the
                    // latest search.
                    _overlay3DDisplay.Overlays.Clear();
                    foreach (SearchResult sr in res)
                        _overlay3DDisplay.Overlays.Add(new Overlay3D(Project.DNCProj.Model.CvbMesh, sr.Position, sr.Theta, sr.RotationVector, sr.Score));
                    // The time is truncated to whole milliseconds, e.g. 12.8 ms is reported as 12.
                    Project.StatusReporter.ReportStatus(string.Format(Localization.GetString("DNC_Status_Find"), res.Length, (int)sw.TimeSpan.TotalMilliseconds));
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a search error, is shown as an error message with an
                // empty title.
                ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").ShowMessage(NotificationIcon.Error, "", ex.Message);
            }
        }

        private void PointCloudProvider_ProvidedPointCloudChanged(object sender, EventArgs e)
        {
            // Find availability depends on the point cloud type, so it must be re-queried on every
            // change.
            _findCommand.TryRaiseCanExecuteChanged();  // PointCloud has changed

            // A null cloud means the shown cloud was removed; the detail region falls back to the
            // sample view.
            if (_pointCloudProvider.ProvidedPointCloud == null)
                // Removal from a shown project
                Project.ProjectDetailRegion.Activate(Project.SampleView);
        }


        /// <summary>
        /// Gets the current project.
        /// </summary>
        [Import("Teach.DNC.CurrentProject", typeof(Project))]
        public Project Project
        {
            get { return _project; }
            // Set once by MEF import; everything else in this class is wired up here, and the
            // order matters because later lines read objects created earlier.
            private set
            {
                _project = value;
                // The ribbon is built only when the project is presented, so the commands created
                // below already exist by then.
                _project.Presented += Project_Presented;

                CADModelVM = new HelixCADModelViewModel(Project.DNCProj.Model as Models.HelixCADModel);
                // The change handler is attached before UpdateSamples fills the collection, so
                // every initial sample view model gets its removal handler.
                Samples = new ObservableCollection<SampleViewModel>();
                Samples.CollectionChanged += Samples_CollectionChanged;
                
                TeachParametersVM = new TeachParametersViewModel(Project.DNCProj);
                FindParametersVM = ServiceLocator.Current.GetInstance<FindParametersViewModel>();
                // This fill raises collection events before the clear-samples and settings
                // commands below are assigned.
                UpdateSamples();


                // Commands
                ShowSampleGenerationDialogCommand = new DelegateCommand(() => { ShowSampleGenerationDialog(); });
                // Clear is offered only while at least one sample is listed.
                _clearSamplesCommand = new DelegateCommand(ClearSamples, () => Samples.Count > 0);
                CreateFinderCommand = DelegateCommand.FromAsyncHandler(CreateFinder);

                _pointCloudProvider = ServiceLocator.Current.GetInstance<IPointCloudProvider>("PointCloudPool");
                _pointCloudProvider.ProvidedPointCloudChanged += PointCloudProvider_ProvidedPointCloudChanged;
                // Find needs both a DensePointCloud in the pool and a finder; either changing
                // triggers a re-query elsewhere in this class.
                _findCommand = new DelegateCommand(Find, () => _pointCloudProvider.ProvidedPointCloud is DensePointCloud && _project.DNCProj.Finder != null);
                // A no-op command whose CanExecute drives the project settings gallery: fringe and
                // resolution are editable only while no samples exist.
                _showProjectSettingsCommand = new DelegateCommand(() => { }, () => Samples.Count == 0);

                LoadFinderCommand = DelegateCommand.FromAsyncHandler(LoadFinder);
                // Save requires an existing finder; Create and Load are always enabled.
                SaveFinderCommand = DelegateCommand.FromAsyncHandler(SaveFinder, () => Project.DNCProj.Finder != null);
            }
        }





        /// <summary>
        /// Appends the three groups to the project's ribbon tab in display order: samples, finder,
        /// find.
        /// </summary>
        private void ConstructRibbon()
        {
            Project.DNCRibbonTab.Items.Add(BuildDNCSampleRibbonGroup());
            Project.DNCRibbonTab.Items.Add(BuildDNCFinderGroup());
            Project.DNCRibbonTab.Items.Add(BuildDNCFindRibbonGroup());
        }

        private RibbonGroup BuildDNCSampleRibbonGroup()
        {
            // The group's label comes from a RibbonControlData data context rather than the
            // control's own properties, as with every ribbon item built here.
            RibbonGroup group = new RibbonGroup() { DataContext = new RibbonControlData() { Label = Localization.GetString("DNC_Samples_RibbonGroup_Label") } };

            group.Items.Add(new RibbonButton()
            {
                DataContext = new RibbonButtonData()
                {
                    Label = Localization.GetString("DNC_Samples_ShowSampleGenerationDialogButton_Label"),
                    ToolTipTitle = Localization.GetString("DNC_Samples_ShowSampleGenerationDialogButton_ToolTipTitle"),
                    ToolTipDescription = Localization.GetString("DNC_Samples_ShowSampleGenerationDialogButton_ToolTip"),
                    Command = ShowSampleGenerationDialogCommand,
                    LargeImage = new Uri("/TeachBench.DNC;component/Images/GenerateSamples_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.DNC;component/Images/GenerateSamples_16x16.png", UriKind.Relative)
                }
            });

            // Bound to the clear command, so the button is disabled while the sample list is
            // empty.
            group.Items.Add(new RibbonButton()
            {
                DataContext = new RibbonButtonData()
                {
                    Label = Localization.GetString("DNC_Samples_ClearSamplesButton_Label"),
                    ToolTipTitle = Localization.GetString("DNC_Samples_ClearSamplesButton_ToolTipTitle"),
                    ToolTipDescription = Localization.GetString("DNC_Samples_ClearSamplesButton_ToolTip"),
                    Command = _clearSamplesCommand,
                    LargeImage = new Uri("/TeachBench;component/Images/FileClose_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench;component/Images/FileClose_16x16.png", UriKind.Relative)
                }
            });


            return group;
        }

        /// <summary>
        /// Builds the finder group: create, load and save buttons followed by two dropdowns that
        /// host parameter editors inside galleries.
        /// </summary>
        private RibbonGroup BuildDNCFinderGroup()
        {
            RibbonGroup group = new RibbonGroup() { DataContext = new RibbonControlData() { Label = Localization.GetString("DNC_Finder_RibbonGroup_Label") } };



            group.Items.Add(new RibbonButton()
            {
                DataContext = new RibbonButtonData()
                {
                    Label = Localization.GetString("DNC_Finder_CreateFinderButton_Label"),
                    ToolTipTitle = Localization.GetString("DNC_Finder_CreateFinderButton_ToolTipTitle"),
                    ToolTipDescription = Localization.GetString("DNC_Finder_CreateFinderButton_ToolTip"),
                    Command = CreateFinderCommand,
                    LargeImage = new Uri("/TeachBench.DNC;component/Images/CreateFinder_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.DNC;component/Images/CreateFinder_16x16.png", UriKind.Relative)
                }
            });

            group.Items.Add(new RibbonButton()
            {
                DataContext = new RibbonButtonData()
                {
                    Label = Localization.GetString("DNC_Finder_LoadFinderButton_Label"),
                    ToolTipTitle = Localization.GetString("DNC_Finder_LoadFinderButton_ToolTipTitle"),
                    ToolTipDescription = Localization.GetString("DNC_Finder_LoadFinderButton_ToolTip"),
                    Command = LoadFinderCommand,
                    LargeImage = new Uri("/TeachBench.DNC;component/Images/LoadFinder_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.DNC;component/Images/LoadFinder_16x16.png", UriKind.Relative)
                }
            });

            group.Items.Add(new RibbonButton()
            {
                DataContext = new RibbonButtonData()
                {
                    Label = Localization.GetString("DNC_Finder_SaveFinderButton_Label"),
                    ToolTipTitle = Localization.GetString("DNC_Finder_SaveFinderButton_ToolTipTitle"),
                    ToolTipDescription = Localization.GetString("DNC_Finder_SaveFinderButton_ToolTip"),
                    Command = SaveFinderCommand,
                    LargeImage = new Uri("/TeachBench.DNC;component/Images/SaveFinder_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.DNC;component/Images/SaveFinder_16x16.png", UriKind.Relative)
                }
            });






            // A dropdown whose only content is the teach parameter editor.
            RibbonMenuButton teachParameters = new RibbonMenuButton()
            {
                DataContext = new RibbonButtonData()
                {
                    Label = "Teach Parameters",
                    LargeImage = new Uri("/TeachBench.DNC;component/Images/TeachParameters_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.DNC;component/Images/TeachParameters_16x16.png", UriKind.Relative),
                }
            };

            // This gallery gets a no-op command whose CanExecute is always true, in contrast to
            // the settings gallery below, whose command follows the sample count.
            RibbonGallery ribbonGallery = new RibbonGallery() { DataContext = null, Command = new DelegateCommand(() => { }, () => true) };
            ScrollViewer.SetVerticalScrollBarVisibility(ribbonGallery, ScrollBarVisibility.Hidden);
            RibbonGalleryCategory galleryCategory = new RibbonGalleryCategory();
            TeachParametersView teachParametersView = ServiceLocator.Current.GetInstance<TeachParametersView>();
            // The editor edits the same TeachParametersViewModel instance that CreateFinder reads
            // its parameters from.
            teachParametersView.DataContext = TeachParametersVM;
            galleryCategory.Items.Add(RibbonUtilities.BuildLowKeyGalleryItem(teachParametersView));
            ribbonGallery.Items.Add(galleryCategory);
            teachParameters.Items.Add(ribbonGallery);



            RibbonMenuButton projectSettings = new RibbonMenuButton()
            {
                DataContext = new RibbonButtonData()
                {
                    Label = "Project Settings",
                    LargeImage = new Uri("/TeachBench.DNC;component/Images/TeachParameters_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.DNC;component/Images/TeachParameters_16x16.png", UriKind.Relative),
                    ToolTipTitle = Localization.GetString("DNC_Finder_FringeResolutionButton_ToolTipTitle"),
                    ToolTipDescription = Localization.GetString("DNC_Finder_FringeResolutionButton_ToolTip")
                }
            };
            // Using the settings command here ties the gallery to the sample count, per that
            // command's CanExecute.
            RibbonGallery ribbonGallery2 = new RibbonGallery() { DataContext = null, Command = _showProjectSettingsCommand };
            ScrollViewer.SetVerticalScrollBarVisibility(ribbonGallery2, ScrollBarVisibility.Hidden);
            RibbonGalleryCategory galleryCategory2 = new RibbonGalleryCategory();
            FringeResolutionView fringeResolutionView = ServiceLocator.Current.GetInstance<FringeResolutionView>();
            // The fringe and resolution editor binds to this viewmodel's Resolution and Fringe
            // properties, which write straight into the project.
            fringeResolutionView.DataContext = this;
            galleryCategory2.Items.Add(RibbonUtilities.BuildLowKeyGalleryItem(fringeResolutionView));
            ribbonGallery2.Items.Add(galleryCategory2);
            projectSettings.Items.Add(ribbonGallery2);





            group.Items.Add(teachParameters);
            group.Items.Add(projectSettings);

            return group;
        }

        /// <summary>
        /// Builds the find group: the find button and a dropdown hosting the find parameter editor.
        /// </summary>
        private RibbonGroup BuildDNCFindRibbonGroup()
        {
            RibbonGroup group = new RibbonGroup() { DataContext = new RibbonControlData() { Label = Localization.GetString("DNC_Find_RibbonGroup_Label") } };

            group.Items.Add(new RibbonButton()
            {
                DataContext = new RibbonButtonData()
                {
                    Label = Localization.GetString("DNC_FindButton_Label"),
                    ToolTipTitle = Localization.GetString("DNC_FindButton_ToolTipTitle"),
                    ToolTipDescription = Localization.GetString("DNC_FindButton_ToolTip"),
                    Command = _findCommand,
                    LargeImage = new Uri("/TeachBench.DNC;component/Images/Find_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.DNC;component/Images/Find_16x16.png", UriKind.Relative)
                }
            });

            RibbonMenuButton findParameters = new RibbonMenuButton()
            {
                DataContext = new RibbonButtonData()
                {
                    Label = Localization.GetString("DNC_FindParameters_Label"),
                    LargeImage = new Uri("/TeachBench.DNC;component/Images/FindParameters_32x32.png", UriKind.Relative),
                    SmallImage = new Uri("/TeachBench.DNC;component/Images/FindParameters_16x16.png", UriKind.Relative),

                }
            };

            RibbonGallery ribbonGallery = new RibbonGallery() { DataContext = null, Command = new DelegateCommand(() => { }, () => true) };
            ScrollViewer.SetVerticalScrollBarVisibility(ribbonGallery, ScrollBarVisibility.Hidden);
            RibbonGalleryCategory galleryCategory = new RibbonGalleryCategory();
            FindParametersView findParametersView = ServiceLocator.Current.GetInstance<FindParametersView>();
            // Edits the same FindParametersViewModel that Find reads and whose ParameterChanged
            // marks the project dirty.
            findParametersView.DataContext = FindParametersVM;
            galleryCategory.Items.Add(RibbonUtilities.BuildLowKeyGalleryItem(findParametersView));
            ribbonGallery.Items.Add(galleryCategory);
            findParameters.Items.Add(ribbonGallery);



            group.Items.Add(findParameters);



            return group;
        }







        /// <summary>
        /// Rebuilds the list from the model rather than patching it: Clear raises one reset, then
        /// each Add raises an add event, which attaches that item's removal handler.
        /// </summary>
        private void UpdateSamples()
        {
            Samples.Clear();
            foreach (Sample sample in Project.DNCProj.Samples)
                Samples.Add(new SampleViewModel(sample));
        }

        /// <summary>
        /// Removes the sample from the model first, then rebuilds, so the list never shows a sample
        /// the model no longer holds.
        /// </summary>
        private void RemoveSample(Sample sample)
        {
            _project.DNCProj.RemoveSample(sample);
            UpdateSamples();
        }


        /// <summary>
        /// Newly generated samples exist only in the model until this rebuild.
        /// </summary>
        private void GenerateSampleVM_SamplesGenerated(object sender, EventArgs e)
        {
            UpdateSamples();
        }

        /// <summary>
        /// Building the ribbon here means it reflects the commands created in the Project setter.
        /// </summary>
        private void Project_Presented(object sender, EventArgs e)
        {
            ConstructRibbon();
        }


        /// <summary>
        /// Attaches the removal handler to added sample view models and detaches it from removed
        /// ones; other actions, such as the reset from Clear, only refresh command states.
        /// </summary>
        private void Samples_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var svm in e.NewItems.OfType<SampleViewModel>())
                        svm.RemovalRequested += SampleVM_RemovalRequested;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var svm in e.OldItems.OfType<SampleViewModel>())
                        svm.RemovalRequested -= SampleVM_RemovalRequested;
                    break;
            }
            // The clear and settings commands both depend on Samples.Count, so any change to the
            // list re-queries them.
            _clearSamplesCommand.TryRaiseCanExecuteChanged();
            _showProjectSettingsCommand.TryRaiseCanExecuteChanged();
        }


        /// <summary>
        /// A sample view model's removal request is routed to the model and followed by a full
        /// rebuild.
        /// </summary>
        private void SampleVM_RemovalRequested(object sender, RemoveSampleEventArgs e)
        {
            RemoveSample(e.SampleToRemove);
        }
    }
}
