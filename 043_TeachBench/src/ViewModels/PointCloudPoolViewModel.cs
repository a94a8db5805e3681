/*
 * Keeps one shared pool of point clouds, tracks which entry is selected, and hands that selection
 * to other parts as the provided point cloud and its 3D overlays. Adding to Images selects the
 * newest entry through the collection-changed handler. The SelectedImage setter then flags the
 * entry, builds a fresh Helix view model, shows or hides the editor view in the project detail
 * region, and toggles the pool's ribbon tab group. The crop commands resolve a cropper processor,
 * show it in a confirmation dialog through EditProcessorRequest, and attach it to the entry only
 * when confirmed. LoadProcessors builds ribbon groups from every registered point cloud processor
 * using the imported RegionManager.
 */
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using Stemmer.Cvb;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Collections.Specialized;

using TeachBench.Base;

using TeachBench.Base.Regions;
using TeachBench.Base.Interactivity;
using TeachBench.Base.ViewModels;

namespace TeachBench.ViewModels
{
    /// <summary>
    /// Shared creation policy means the class-type export and the three "PointCloudPool" contract
    /// exports all resolve to the same instance, which is also what Current returns.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.Shared)]
    [Export("PointCloudPool", typeof(IPointCloudProvider))]
    [Export("PointCloudPool", typeof(IOverlay3DDisplay))]
    [Export("PointCloudPool")]
    public class PointCloudPoolViewModel : CommandNotificationObject, IPoolViewModel, IPointCloudProvider, IOverlay3DDisplay
     {

        #region Fields

        /// <summary>
        /// Written only through the SelectedImage setter, which keeps the entries' IsSelected flags
        /// and the dependent view state in step with it.
        /// </summary>
        private IPointCloudPoolEntry _selectedImage;
        /// <summary>
        /// Owned by this class: the HelixPointCloudVM setter disposes the previous instance
        /// whenever it is replaced or cleared.
        /// </summary>
        private HelixResultPointCloudViewModel _helixPointCloudVM;

        #endregion

        #region Properties

        public string PoolName { get { return "Pointcloud Pool"; } }

        /// <summary>
        /// Set by MEF after construction, so it is null inside the constructor; ProjectDetailRegion
        /// checks for that before using it.
        /// </summary>
        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private IRegionManager RegionManager { get; set; }

        [Import]
        private PointCloudPoolTabGroup MenuPointCloudPoolTabGroup { get; set; }

        /// <summary>
        /// Resolves through the service locator; because the export is shared, every call yields
        /// the same instance.
        /// </summary>
        public static PointCloudPoolViewModel Current
        {
            get
            {
                return ServiceLocator.Current.GetInstance<PointCloudPoolViewModel>();
            }
        }

        /// <summary>
        /// Raised with a CancelableConfirmation whose Content is the processor settings view model;
        /// the crop methods read Confirmed from the callback.
        /// </summary>
        public IInteractionRequest EditProcessorRequest { get; private set; }
        public IInteractionRequest SavePointCloudRequest { get; private set; }
        /// <summary>
        /// Every Add and Remove on this collection passes through Images_CollectionChanged, which
        /// subscribes or unsubscribes the entry events.
        /// </summary>
        public ObservableCollection<IPointCloudPoolEntry> Images { get; private set; }
        public IPointCloudPoolEntry SelectedImage
        {
            get
            {
                return _selectedImage;
            }
            set
            {
                if (SelectedImage != null)
                {
                    SelectedImage.IsSelected = false;
                }
                // SetProperty returns true only when the value actually changed, so the
                // notifications, the Helix view model swap and the editor toggle run only then.
                if (SetProperty(ref _selectedImage, value))
                {
                    // ProvidedPointCloud has no setter and is derived from SelectedImage, so both
                    // the property notification and the ProvidedPointCloudChanged event are raised
                    // by hand here.
                    OnPropertyChanged(() => ProvidedPointCloud);
                    ProvidedPointCloudChanged?.Invoke(this, EventArgs.Empty);

                    if (SelectedImage != null)
                    {
                        SelectedImage.IsSelected = true;
                        // The 'as' cast passes null to the constructor when the entry is not a
                        // ProcessablePoolEntry of PointCloud; assigning the property disposes the
                        // previous view model first.
                        HelixPointCloudVM = new HelixResultPointCloudViewModel(SelectedImage as ProcessablePoolEntry<PointCloud, PointCloudFormat>);
                        ShowEditor();
                    }
                    else
                    {
                        HelixPointCloudVM = null;
                        HideEditor();
                    }
                    // The pool's ribbon tab group is visible exactly while an entry is selected.
                    MenuPointCloudPoolTabGroup.IsVisible = SelectedImage != null;
                }
            }
        }

        public event EventHandler ProvidedPointCloudChanged;
        public PointCloud ProvidedPointCloud
        {
            get { return SelectedImage?.PointCloud; }
        }

        public ObservableCollection<Overlay3D> Overlays
        {
            get
            {
                return HelixPointCloudVM?.Overlays;
            }
        }

        public HelixResultPointCloudViewModel HelixPointCloudVM
        {
            get { return _helixPointCloudVM; }
            // Disposes the current view model before storing the new value, so each one replaced
            // by a selection change is released.
            private set
            {
                if (HelixPointCloudVM != null)
                    HelixPointCloudVM.Dispose();

                SetProperty(ref _helixPointCloudVM, value);
            }
        }

        #endregion

        #region Constructors

        public PointCloudPoolViewModel()
        {
            Images = new ObservableCollection<IPointCloudPoolEntry>();
            // Subscribed before any entry can be added, so every entry goes through the handler
            // and becomes selected on insertion.
            Images.CollectionChanged += Images_CollectionChanged;
            RemovePoolImageCommand = new DelegateCommand<IPointCloudPoolEntry>(RemovePoolImage);
            ShowEditorCommand = new DelegateCommand(ShowEditor);
            RemoveSelectedPoolImagesCommand = new DelegateCommand(RemoveSelectedPoolImages);
            SelectNextImageCommand = new DelegateCommand(SelectNextImage);
            SelectPreviousImageCommand = new DelegateCommand(SelectPreviousImage);
            ClonePointCloudCommand = new DelegateCommand(ClonePointCloud);
            CropPointCloudCommand = new DelegateCommand(CropPointCloud);
            FrustumCropPointCloudCommand = new DelegateCommand(FrustumCropPointCloud);
            // Created as InteractionRequest<CancelableConfirmation>; the crop methods cast back to
            // this exact type to call Raise with a callback.
            EditProcessorRequest = new InteractionRequest<CancelableConfirmation>();
            SavePointCloudRequest = new InteractionRequest<Microsoft.Practices.Prism.Interactivity.InteractionRequest.Notification>();

            InitializeContextMenuData();
        }

        #endregion

        #region Commands

        #region RemovePoolImage
        public ICommand RemovePoolImageCommand { get; private set; }
        private void RemovePoolImage(IPointCloudPoolEntry img)
        {
            // Clearing the selection first hides the editor and disposes the Helix view model
            // while the entry is still in the pool.
            if (img == SelectedImage)
                SelectedImage = null;
            this.Images.Remove(img);
            // Disposal is queued at Background priority on the UI dispatcher, so it runs after the
            // higher-priority binding and render work caused by the removal.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => img.Dispose()),
                System.Windows.Threading.DispatcherPriority.Background);
        }

        public ICommand RemoveSelectedPoolImagesCommand { get; private set; }
        public void RemoveSelectedPoolImages()
        {
            // ToList takes a snapshot because SelectedImages is a lazy query over Images, and
            // removing while enumerating it would modify the collection mid-iteration.
            foreach (var img in SelectedImages.ToList())
            {
                RemovePoolImage(img);
            }
        }

        #endregion

        #region SelectPreviousImage
        public ICommand SelectPreviousImageCommand { get; private set; }
        public void SelectPreviousImage()
        {
            // IndexOf gives -1 when nothing is selected, so newIndex is -2 and the method returns
            // without changing the selection.
            int image = Images.IndexOf(SelectedImage);
            int newIndex = image - 1;
            if (newIndex < 0)
            {
                return;
            }
            SelectedImage = Images[newIndex];
        }
        #endregion

        #region SelectNextImage
        public ICommand SelectNextImageCommand { get; private set; }
        public void SelectNextImage()
        {
            // With no selection IndexOf gives -1, so newIndex is 0 and the first entry gets
            // selected.
            int image = Images.IndexOf(SelectedImage);
            int newIndex = image + 1;
            // Example: with 3 entries and index 2 selected, newIndex is 3, which is not below
            // Count, so the selection stays on the last entry.
            if (newIndex >= Images.Count)
            {
                return;
            }
            SelectedImage = Images[newIndex];
        }

        #endregion

        public ICommand ShowEditorCommand { get; private set; }
        public ICommand ClonePointCloudCommand { get; private set; }
        private void ClonePointCloud()
        {
            if (SelectedImage == null)
                return;
            // The clone is added with an empty file name; through the collection handler it
            // becomes the selected entry.
            AddPointCloud(SelectedImage.PointCloud.Clone(), string.Empty);
        }

        public ICommand CropPointCloudCommand { get; private set; }
        private void CropPointCloud()
        {
            if (SelectedImage == null)
                return;

            // Resolved by the contract name "PointCloudCropper"; its parent is a root processor
            // wrapping the selected entry's ResultImage.
            var cropper = ServiceLocator.Current.GetInstance<IProcessor<PointCloud, PointCloudFormat>>("PointCloudCropper");
            cropper.ParentProcessor = new RootPointCloudProcessor((SelectedImage as PointCloudPoolEntry).ResultImage);

            var editVM = ServiceLocator.Current.GetInstance<PointCloudProcessorSettingsViewModel>();
            editVM.EditedProcessor = cropper;

            // accepted is read right after Raise, so only a callback that runs before Raise
            // returns can set it; a null Confirmed counts as a cancel.
            bool accepted = false;
            (EditProcessorRequest as InteractionRequest<CancelableConfirmation>).Raise(new CancelableConfirmation() { Content = editVM }, c => { accepted = c.Confirmed ?? false; });

            // On cancel the cropper is simply dropped and the entry's processor list is left
            // unchanged.
            if (accepted)
                (SelectedImage as PointCloudPoolEntry).Processors.Add(cropper);
        }

        public ICommand FrustumCropPointCloudCommand { get; private set; }
        private void FrustumCropPointCloud()
        {
            if (SelectedImage == null)
                return;

            // Same flow as CropPointCloud, with the processor exported under
            // "PointCloudFrustumCropper".
            var cropper = ServiceLocator.Current.GetInstance<IProcessor<PointCloud, PointCloudFormat>>("PointCloudFrustumCropper");
            cropper.ParentProcessor = new RootPointCloudProcessor((SelectedImage as PointCloudPoolEntry).ResultImage);

            var editVM = ServiceLocator.Current.GetInstance<PointCloudProcessorSettingsViewModel>();
            editVM.EditedProcessor = cropper;

            bool accepted = false;
            (EditProcessorRequest as InteractionRequest<CancelableConfirmation>).Raise(new CancelableConfirmation() { Content = editVM }, c => { accepted = c.Confirmed ?? false; });

            if (accepted)
                (SelectedImage as PointCloudPoolEntry).Processors.Add(cropper);
        }

        /// <summary>
        /// Filled once by InitializeContextMenuData in the constructor.
        /// </summary>
        public ContextMenuMenuItemData OpenPointCloudData { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Looked up lazily and cached once found; while the region or view is unavailable it stays
        /// null and the lookup is retried on the next access.
        /// </summary>
        private object PointCloudPoolEditorView
        {
            get
            {
                if (_pointCloudPoolEditorView == null && ProjectDetailRegion != null)
                {
                    _pointCloudPoolEditorView = ProjectDetailRegion.GetView("PointCloudPoolEditorView");
                }
                return _pointCloudPoolEditorView;
            }
        }

        /// <summary>
        /// Re-evaluated on every access and counts IsSelected flags, so it can hold several entries
        /// while SelectedImage holds only one.
        /// </summary>
        public IEnumerable<IPointCloudPoolEntry> SelectedImages
        {
            get
            {
                return Images?.Where(i => i.IsSelected);
            }
        }

        /// <summary>
        /// Enumerates the whole pool on each call, since SelectedImages is a deferred query.
        /// </summary>
        public int NumSelectedImages
        {
            get
            {
                return SelectedImages?.Count() ?? 0;
            }
        }

        public int NumImages
        {
            get
            {
                return Images != null ? Images.Count() : 0;
            }
        }


        /// <summary>
        /// Each call wraps the cloud in a new entry; the collection handler then makes it the
        /// selected entry.
        /// </summary>
        public void AddPointCloud(PointCloud pointCloud, string fileName)
        {
            Images.Add(new PointCloudPoolEntry(pointCloud, fileName));
        }

        private object _pointCloudPoolEditorView;
        private IRegion _projectDetailRegion;
        /// <summary>
        /// Cached after the first successful lookup; it stays null until RegionManager has been
        /// imported.
        /// </summary>
        private IRegion ProjectDetailRegion
        {
            get
            {
                if (_projectDetailRegion == null && RegionManager != null)
                {
                    _projectDetailRegion = RegionManager.Regions["ProjectDetailRegion"];
                }
                return _projectDetailRegion;
            }
        }

        /// <summary>
        /// The SavePointCloudViewModel itself is raised as the notification, carrying the cloud and
        /// the suggested path to the view-side handler.
        /// </summary>
        public void SavePointCloud(PointCloud pointCloud, string path)
        {
            var rv = SavePointCloudRequest as InteractionRequest<Microsoft.Practices.Prism.Interactivity.InteractionRequest.Notification>;
            if (rv == null)
                return;

            var saveVM = ServiceLocator.Current.GetInstance<SavePointCloudViewModel>();
            saveVM.PointCloud = pointCloud;
            saveVM.Path = path;

            rv.Raise(saveVM);
        }

        private void ShowEditor()
        {
            ProjectDetailRegion.Activate(PointCloudPoolEditorView);
        }

        private void HideEditor()
        {
            ProjectDetailRegion.Deactivate(PointCloudPoolEditorView);
        }

        /// <summary>
        /// On Add the new entries are subscribed and the last added one is selected; on Remove they
        /// are unsubscribed; NumImages is notified for every change kind.
        /// </summary>
        private void Images_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems.OfType<IPointCloudPoolEntry>())
                {
                    item.IsSelectedChanged += Image_IsSelectedChanged;
                    item.DisplayPointCloudChanged += Item_DisplayPointCloudChanged; ;
                }
                // For a single Add the new entry is the last new item, so it becomes
                // SelectedImage.
                SelectedImage = e.NewItems[e.NewItems.Count - 1] as IPointCloudPoolEntry;

            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems.OfType<IPointCloudPoolEntry>())
                {
                    item.IsSelectedChanged -= Image_IsSelectedChanged;
                    item.DisplayPointCloudChanged -= Item_DisplayPointCloudChanged;
                }
            }
            OnPropertyChanged(() => NumImages);
        }

        private void Item_DisplayPointCloudChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Any entry's selection flag change refreshes the multi-selection list and its count for
        /// bindings.
        /// </summary>
        private void Image_IsSelectedChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(() => SelectedImages);
            OnPropertyChanged(() => NumSelectedImages);
        }

        internal void LoadProcessors()
        {
            var toolImage16 = new System.Windows.Media.Imaging.BitmapImage(new Uri("/TeachBench;component/Images/Tool_16x16.png", UriKind.Relative));
            var toolImage32 = new System.Windows.Media.Imaging.BitmapImage(new Uri("/TeachBench;component/Images/Tool_32x32.png", UriKind.Relative));
            var processors = ServiceLocator.Current.GetAllInstances<IProcessor<PointCloud, PointCloudFormat>>();

            #region Ribbon initialization
            // Groups are sorted before ToLookup, which keeps first-appearance order, so ribbon
            // groups appear alphabetically; for groups "Filter" and "Crop", Crop comes first.
            foreach (var item in processors.OrderBy(p => p.Group).ThenBy(p => p.Name).ToLookup(p => p.Group).Select(gp => gp.Key))
            {
                // The header uses the localization key "ImageProcessors_" + group + "_Name", and
                // the icons use Group<group>_16x16 and Group<group>_32x32.
                var ribbonGroup = new RibbonGroup
                {
                    Header = Localization.GetString("ImageProcessors_" + item + "_Name"),
                    SmallImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(string.Format("/TeachBench;component/Images/Group{0}_16x16.png", item), UriKind.Relative)),
                    LargeImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(string.Format("/TeachBench;component/Images/Group{0}_32x32.png", item), UriKind.Relative))
                };

                // Assigns the group to the ribbon tab named "pointCloudPoolTab" rather than to
                // whichever tab the region would pick.
                RibbonRegion.SetTabName(ribbonGroup, "pointCloudPoolTab");

                // One button per processor of the group, running the command made for it.
                foreach (var processor in processors.Where(p => p.Group == item).OrderBy(p => p.Name))
                {
                    // Only the two cropper IDs map to a command; any other processor gets no
                    // button, and a group can still be added to the ribbon empty.
                    var command = processor.ID == "PointCloudCropper" ? this.CropPointCloudCommand
                        : processor.ID == "PointCloudFrustumCropper" ? this.FrustumCropPointCloudCommand : null;
                    if (command == null)
                        continue;

                    var ribbonButton = new RibbonButton
                    {
                        Command = command,
                        LargeImageSource = new BitmapImage(new Uri("/TeachBench;component/Images/CropPointCloud_32x32.png", UriKind.Relative)),
                        SmallImageSource = new BitmapImage(new Uri("/TeachBench;component/Images/CropPointCloud_32x32.png", UriKind.Relative)),
                        Label = processor.Name
                    };

                    ribbonGroup.Items.Add(ribbonButton);
                }

                RegionManager.AddToRegion("RibbonRegion", ribbonGroup);
            }

            // ToDictionary throws if two processors share an ID, and this runs only after all
            // ribbon groups have been added.
            _knownProcessors = processors.ToDictionary(p => p.ID);
            #endregion
        }
        /// <summary>
        /// Stays null until LoadProcessors has run.
        /// </summary>
        private Dictionary<string, IProcessor<PointCloud, PointCloudFormat>> _knownProcessors;

        #endregion

        /// <summary>
        /// The menu item reuses the application-wide OpenImage command, with its header and tooltip
        /// taken from localized strings.
        /// </summary>
        private void InitializeContextMenuData()
        {
            OpenPointCloudData = new ContextMenuMenuItemData
            {
                Header = Localization.GetString("PointCloudPoolListView_ContextMenuOpenPointCloud_Header"),
                Command = TeachBenchCommands.OpenImage as ICommand,
                IconUri = new Uri("/TeachBench;component/Images/OpenPointCloud_32x32.png", UriKind.Relative),
                ToolTipDescription = Localization.GetString("PointCloudPoolListView_ContextMenuOpenPointCloud_ToolTipDescription")
            };
        }

        #region ContextMenu_Items_Header_ToolTipDescription
        /// <summary>
        /// Concatenated, CONTEXTMENU_OPEN_POINTCLOUD + HEADER gives the same key as the header
        /// lookup in InitializeContextMenuData, and + TOOLTIP_DESCRIPTION gives the tooltip key.
        /// </summary>
        public const string HEADER = "_Header";
        public const string TOOLTIP_DESCRIPTION = "_ToolTipDescription";
        public const string CONTEXTMENU_OPEN_POINTCLOUD = "PointCloudPoolListView_ContextMenuOpenPointCloud";
        #endregion

    }
}
