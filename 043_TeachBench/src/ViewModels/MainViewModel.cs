/*
 * Serves as the shared view model of the main window: it builds the ribbon menu data, binds
 * application and custom commands, and acts as the app-wide message, confirmation, image-save,
 * busy and status presenter through the interfaces it exports. Opening a file starts from
 * drag-and-drop, the open dialogs or a recent-project entry and goes through FileLoadCommand,
 * which sends images, videos and driver files to the image pool and every other path to
 * ProjectLoadCommand. Project switches pass through ProjectManager events, where a dirty project
 * prompts for saving and companion data is written next to the project file. Status messages wait
 * in a queue that a dispatcher timer advances, while a second timer keeps elapsed and remaining
 * time current while busy. A static read-only mirror of the recently used files feeds the
 * recent-project gallery.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;
using Stemmer.Cvb.Driver;
using Stemmer.Cvb.Wpf;
using Stemmer.Cvb.Wpf.BitOverlays;
using Stemmer.Cvb.Wpf.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;
using TeachBench.Base;
using TeachBench.Base.Behaviors;
using TeachBench.Base.Controls;
using TeachBench.Base.Interactivity;
using TeachBench.Base.ViewModels;
using TeachBench.Models;
using TeachBench.Properties;
using TeachBench.Views;
using System.Windows.Threading;
using System.Windows.Shell;

namespace TeachBench.ViewModels
{
  [Export]
  [PartCreationPolicy(CreationPolicy.Shared)]
  [Export(typeof(IBusyIndicator))]
  [Export(typeof(IImageSaver))]
  [Export(typeof(IConfirmationPresenter))]
  [Export(typeof(IStatusReporter))]
  [Export("MainView", typeof(IMessagePresenter))]
  [Export(typeof(IMessagePresenter))]
  public class MainViewModel : CommandNotificationObject, IMessagePresenter, IBusyIndicator, IImageSaver, IConfirmationPresenter, IStatusReporter
  {
    #region Message display
    /// <summary>
    /// Project name shown after the localized application title. ProjectManager_ProjectChanged sets
    /// it, and WindowTitle reads it, leaving out the separator when it is null or empty.
    /// </summary>
    private string _windowTitle = null;
    private string _windowToolTip = null;

    /// <summary>
    /// Builds the folder-plus-name path that identifies a project, so it can be compared with the
    /// paths requested through ProjectLoadCommand. A null project gives an empty string, and a null
    /// folder or name counts as empty. For example, folder "work" with name "demo" gives
    /// "work\demo" on Windows, while a null folder gives just "demo".
    /// </summary>
    private static string GetPath(IProject project)
    {
      if (project == null)
      {
        return string.Empty;
      }

      return Path.Combine(project.LocationFolder ?? string.Empty, project.Name ?? string.Empty);
    }

    /// <summary>
    /// Creates the static commands and the recent-project gallery once per process, before any
    /// instance exists, so they can be referenced statically. RemoveMRUEntryCommand looks up
    /// StartViewModel only when it runs, so the container does not have to be ready at this point.
    /// </summary>
    static MainViewModel()
    {
      RemoveMRUEntryCommand = new DelegateCommand<string>(path =>
      {
        ServiceLocator.Current.GetInstance<StartViewModel>().RecentProjects.RemoveEntry(path);
      });

      // Routed commands owned by Display. Their behaviour comes from the class command bindings
      // registered in InitializeViewModel, so every Display handles them without bindings of its
      // own.
      DisplayPixelRasterCommand = new RoutedCommand("DisplayPixelListRaster", typeof(Display));
      DisplaySaveImageByDialogCommand = new RoutedCommand("DisplaySaveImageByDialog", typeof(Display));

      RecentProjectGallery = new RibbonGalleryData<RecentlyUsedFileInfo>();
    }
    #endregion

    #region State bar
    /// <summary>
    /// holds the queued statuses, which would be shown
    /// after the current one expires.
    /// </summary>
    private Queue<StatusMessage> _queuedMessages = new Queue<StatusMessage>();

    /// <summary>
    /// Text currently shown in the status bar; it is empty while nothing is displayed.
    /// </summary>
    private string _currentStatus = string.Empty;

    /// <summary>
    /// Queue entry that pairs a status text with how long it stays before the next queued message
    /// may replace it. A zero duration means it does not expire on its own. None, with empty text
    /// and zero duration, is what the bar shows once the queue has drained.
    /// </summary>
    private struct StatusMessage
    {
      public StatusMessage(string message, TimeSpan duration) : this()
      {
        Message = message;
        Duration = duration;
      }

      public string Message { get; private set; }
      public TimeSpan Duration { get; private set; }

      public static readonly StatusMessage None = new StatusMessage(string.Empty, TimeSpan.Zero);
    }
    #endregion

    #region Busy Indicator
    /// <summary>
    /// Pumps the queue once per StatusMessageDisplayTimer seconds, so a message's real display time
    /// is its duration rounded up to a tick. With a one-second interval, a 2.5 s message is
    /// replaced at the first tick at or after 2.5 s.
    /// </summary>
    private DispatcherTimer _statusMessageQueueTimer;
    #endregion

    #region Busy Indicator
    /// <summary>
    /// State behind the busy indicator properties. _busyStartTime is taken when IsApplicationBusy
    /// turns true. _busyTimer is enabled only while busy and recomputes _timeElapsed and
    /// _timeRemaining once per second.
    /// </summary>
    private TaskbarItemProgressState _taskbarBusyState = TaskbarItemProgressState.None;
    private bool _isApplicationBusy = false;
    private bool _busyIsIndeterminate;
    private int _busyProgress = 0;
    private string _busyMessage = null;
    private ICommand _busyCancelCommand = null;
    private Action _busyCancelAction;
    private DateTime _busyStartTime;
    private DispatcherTimer _busyTimer;
    private TimeSpan _timeElapsed;
    private TimeSpan _timeRemaining;
    #endregion

    /// <summary>
    /// Last-used folders for the project, image and import/export dialogs. Only the import/export
    /// folder starts with a value, the user's documents folder.
    /// </summary>
    private string _currentProjectDirectory;
    private string _currentImageDirectory;
    private string _currentImportExportDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

    /// <summary>
    /// Backing fields of the imported ribbon tab groups. Each property setter also adds this view
    /// model's contextual tab to its group.
    /// </summary>
    private ImagePoolTabGroup _menuImagePoolTabGroup;
    private PointCloudPoolTabGroup _menuPointCloudPoolTabGroup;
    private MaskEditorTabGroup _menuMaskEditorTabGroup;

    /// <summary>
    /// Mutable store behind the public read-only RecentProjects. Only the static mirroring code
    /// below writes to it.
    /// </summary>
    private static ObservableCollection<RecentlyUsedFileInfo> _recentProjectsBackingStore
      = new ObservableCollection<RecentlyUsedFileInfo>();

    private static ReadOnlyObservableCollection<RecentlyUsedFileInfo> _recentProjects =
      new ReadOnlyObservableCollection<RecentlyUsedFileInfo>(_recentProjectsBackingStore);
    /// <summary>
    /// Static read-only mirror of the recently used files list. The private setter changes which
    /// RecentlyUsedFiles instance is mirrored: it unhooks the old source, hooks CollectionChanged
    /// on the new one, then rebuilds the mirror from scratch. Assigning the same instance again
    /// does nothing. A value that is not a RecentlyUsedFiles leaves the source null and the mirror
    /// empty. The getter returns the mirror, not the assigned value.
    /// </summary>
    public static ReadOnlyObservableCollection<RecentlyUsedFileInfo> RecentProjects
    {
      get { return _recentProjects; }

      private set
      {
        if (!ReferenceEquals(_recentProjectsSource, value))
        {
          if (_recentProjectsSource != null)
          {
            ((INotifyCollectionChanged)_recentProjectsSource).CollectionChanged -= RecentProjects_CollectionChanged;
          }

          _recentProjectsSource = value as RecentlyUsedFiles;

          if (_recentProjectsSource != null)
          {
            ((INotifyCollectionChanged)_recentProjectsSource).CollectionChanged += RecentProjects_CollectionChanged;
          }

          RebuildRecentProjects();
        }
      }
    }

    /// <summary>
    /// The list being mirrored. The RecentProjects setter sets it, and that setter is called from
    /// Bootstrapper_Initialized.
    /// </summary>
    private static RecentlyUsedFiles _recentProjectsSource = null;
    /// <summary>
    /// Copies the whole source into the mirror in source order, or leaves the mirror empty when
    /// there is no source.
    /// </summary>
    private static void RebuildRecentProjects()
    {
      _recentProjectsBackingStore.Clear();

      if (_recentProjectsSource != null)
      {
        foreach (var i in _recentProjectsSource)
        {
          _recentProjectsBackingStore.Add(i);
        }
      }
    }
    /// <summary>
    /// Keeps the mirror in step with changes to the source. Added items are inserted one after
    /// another from NewStartingIndex, so adding two items at index 0 puts them at 0 and 1. Removed
    /// items are removed by value, and Reset clears the mirror. Other actions leave the mirror
    /// unchanged. RecentProjectsChange stays true for the whole update, and the finally clears it
    /// even if an insert throws.
    /// </summary>
    private static void RecentProjects_CollectionChanged(
      object sender, NotifyCollectionChangedEventArgs e)
    {
      try
      {
        RecentProjectsChange = true;

        int insertionIndex;

        switch (e.Action)
        {
          case NotifyCollectionChangedAction.Add:
            insertionIndex = e.NewStartingIndex;
            foreach (RecentlyUsedFileInfo i in e.NewItems)
            {
              _recentProjectsBackingStore.Insert(insertionIndex++, i);
            }
            break;
          case NotifyCollectionChangedAction.Remove:
            foreach (RecentlyUsedFileInfo i in e.OldItems)
            {
              _recentProjectsBackingStore.Remove(i);
            }
            break;
          case NotifyCollectionChangedAction.Reset:
            _recentProjectsBackingStore.Clear();
            break;
        }
      }
      finally
      {
        RecentProjectsChange = false;
      }
    }

    /// <summary>
    /// True only while the mirror is being changed. The load commands check it and return without
    /// loading, so a load executed during the change does nothing, for example one from a binding
    /// that reacts to that change.
    /// </summary>
    private static bool RecentProjectsChange { get; set; }
    #region Menu
    /// <summary>
    /// Suffixes appended to the key prefixes below to form localization keys. For example,
    /// "MenuFile_New" plus HEADER gives "MenuFile_New_Header", the key InitializeViewModel reads.
    /// </summary>
    public const string HEADER = "_Header";
    public const string TOOLTIP_TITLE = "_ToolTipTitle";
    public const string TOOLTIP_DESCRIPTION = "_ToolTipDescription";

    /// <summary>
    /// Prefixes of the localization keys for the ribbon entries. Each one matches the start of the
    /// keys passed to Localization.GetString in InitializeViewModel and App_LanguageChangedEvent.
    /// </summary>
    private const string MENU_FILE_EXIT = "MenuFile_Exit";
    private const string MENU_FILE_INFO = "MenuFile_Info";
    private const string MENU_FILE_NEW = "MenuFile_New";
    private const string MENU_FILE_OPEN = "MenuFile_Open";
    private const string MENU_FILE_OPEN_PROJECT = "MenuFile_Open_Project";
    private const string MENU_FILE_OPEN_IMAGE = "MenuFile_Open_Image";
    private const string MENU_FILE_CLOSE_PROJECT = "MenuFile_Close_Project";
    private const string MENU_FILE_SAVE = "MenuFile_Save";
    private const string MENU_FILE_SAVE_AS = "MenuFile_Save_As";
    private const string MENU_FILE_SAVE_IMAGE_AS = "MenuFile_Save_Image_As";
    private const string MENU_FILE_OPTIONS = "MenuFile_Options";

    private const string MENU_HOME_COPY = "MenuHome_Copy";
    private const string MENU_HOME_CUT = "MenuHome_Cut";
    private const string MENU_HOME_PASTE = "MenuHome_Paste";
    private const string MENU_HOME_PASTE_TO_IMAGEPOOL = "MenuHome_Paste_To_Image_Pool";
    private const string MENU_HOME_PIXELRASTER = "MenuHome_PixelRaster";
    private const string MENU_HOME_ZOOM = "MenuHome_Zoom";
    private const string MENU_HOME_ZOOMACTUALSIZE = "MenuHome_ZoomActualSize";
    private const string MENU_HOME_ZOOMSTRETCH = "MenuHome_ZoomStretch";
    private const string MENU_HOME_ZOOMIN = "MenuHome_ZoomIn";
    private const string MENU_HOME_ZOOMOUT = "MenuHome_ZoomOut";
    private const string MENU_HOME_ACQSTART = "MenuHome_AcqStart";
    private const string MENU_HOME_ACQSTOP = "MenuHome_AcqStop";
    private const string MENU_HOME_ACQSNAPSHOT = "MenuHome_AcqSnapshot";

    private const string MENU_IMAGE_POOL_ToMaskImage = "MenuImagePool_ToMaskImage";
    private const string MENU_IMAGE_POOL_CloneImage = "MenuImagePool_CloneImage";

    private const string MENU_POINTCLOUD_POOL_ClonePointCloud = "MenuPointCloudPool_ClonePointCloud";

    private const string MENU_MASK_EDITOR_TOOL = "MenuMaskEditor_Tool";
    private const string MENU_MASK_EDITOR_TOOL_DRAW = "MenuMaskEditor_ToolDraw";
    private const string MENU_MASK_EDITOR_TOOL_ERASE = "MenuMaskEditor_ToolErase";
    private const string MENU_MASK_EDITOR_TOOL_CLEAR = "MenuMaskEditor_ToolClear";

    private const string MENU_HELP = "Menu_Help";

    internal const string MaskEditorDrawModePropertyContract = "MaskEditorDrawModeProperty";
    #endregion Menu

    #region Constructors
    /// <summary>
    /// MEF builds this once, since the part is shared. InitializeViewModel resolves
    /// ImagePoolViewModel through ServiceLocator, so the locator must be set up before this runs.
    /// Resetting the status to None sets NextUpdate to MaxValue, so the first reported message
    /// shows at once. MEF fills property imports such as the tab groups after this constructor
    /// returns, by which time the ribbon tabs already exist.
    /// </summary>
    [ImportingConstructor]
    public MainViewModel(ProjectManager manager)
    {
      ProjectManager = manager;

      // Project switches pass through these handlers, which prompt to save a dirty project and
      // update the title, the tooltip and the recent-project selection. MainView_Closed unhooks
      // them.
      manager.ProjectChanging += ProjectManager_ProjectChanging;
      manager.ProjectChanged += ProjectManager_ProjectChanged;

      ((App)Application.Current).LanguageChangedEvent += App_LanguageChangedEvent;

      // The Raise calls in this class read these requests back as these concrete types. A request
      // of any other type makes ShowMessage and the dialog helpers show nothing.
      InfoRequest = new InteractionRequest<Notification>();
      CloseWindowRequest = new InteractionRequest<Notification>();
      NewProjectRequest = new InteractionRequest<Notification>();
      OpenProjectRequest = new InteractionRequest<Notification>();
      OpenImageRequest = new InteractionRequest<Notification>();
      NotificationRequest = new InteractionRequest<DecoratedNotification>();
      SaveImageRequest = new InteractionRequest<Notification>();
      SaveProjectRequest = new InteractionRequest<Notification>();
      ExportProjectRequest = new InteractionRequest<Notification>();
      ImportProjectRequest = new InteractionRequest<Notification>();
      ShowConfirmationRequest = new InteractionRequest<Notification>();
      ShowSettingsRequest = new InteractionRequest<Notification>();
      ProjectDirtyRequest = new InteractionRequest<CancelableConfirmation>();

      // Closing runs no action of its own. Its CanExecute, CanClose, prompts to save a dirty
      // project and returns false to keep the window open when the user cancels.
      ClosingCommand = new DelegateCommand(() => { }, CanClose);
      ClosedCommand = new DelegateCommand(MainView_Closed);
      OpenMRUEntryInExplorerCommand = new DelegateCommand<string>(OnOpenMRUEntryInExplorerCommand);
      OpenImageCommand = new DelegateCommand(() =>
      {
        (OpenImageRequest as InteractionRequest<Notification>).Raise(ServiceLocator.Current.GetInstance<LoadImageViewModel>());
      });

      // Routes one path. Images, point clouds, ".avi" files and extensions listed in the
      // MPEG-video or driver settings go to ImageLoadCommand, and every other path is treated as a
      // project file. The ".avi" test is an exact, case-sensitive string comparison of the
      // extension.
      FileLoadCommand = new DelegateCommand<string>(path =>
      {
        // Does nothing while the recent-projects mirror is changing; see RecentProjectsChange.
        if (RecentProjectsChange)
        {
          return;
        }

        if (ImageSourceCreator.IsImageFile(path) ||
            ImageSourceCreator.IsPointCloudFile(path) ||
            Path.GetExtension(path) == ".avi"
            || Settings.Default.FileExtensionVideoMpeg.Contains(Path.GetExtension(path))
            || Settings.Default.FileExtensionDriver.Contains(Path.GetExtension(path)))
        {

          ImageLoadCommand.Execute(path);
        }
        else
        {
          ProjectLoadCommand.Execute(path);
        }
      });

      // Adds the file to the image pool on the UI thread at DataBind priority. It awaits the
      // dispatcher operation, so the command finishes only after the file has been handled. A
      // loading failure is shown as an error message instead of propagating.
      ImageLoadCommand = DelegateCommand<string>.FromAsyncHandler(
        async path =>
        {
          if (RecentProjectsChange)
          {
            return;
          }
          await Application.Current.Dispatcher.BeginInvoke(
            (Action<string>)(p =>
            {
              try
              {
                ImageSourceCreator.AddImageSourceToImagePool(p);
              }
              catch (Exception e)
              {
                ShowMessage(
                  NotificationIcon.Error,
                  Localization.GetString("OpenImageVideoDriverWindow_ErrorHeader"),
                  e.Message);
              }
            }),
            DispatcherPriority.DataBind,
            path);
        });

      // Opens a project file unless it is already the current project, as compared by GetPath.
      // Assigning ProjectManager.Current makes the new project current. The dirty flag is
      // suspended around LoadCompanionData, so applying the companion settings does not mark the
      // newly opened project as modified. A failure to create the project ends in an error
      // message.
      ProjectLoadCommand = DelegateCommand<string>.FromAsyncHandler(
        async path =>
        {
          if (RecentProjectsChange)
          {
            return;
          }
          if (GetPath(ProjectManager.Current) != path)
          {
            try
            {
              ProjectManager.Current = await ServiceLocator.Current.GetInstance<AvailableProjectModules>().CreateProjectFromFileAsync(path);

              ProjectManager.Current?.SuspendDirtyFlag();

              LoadCompanionData();

              ProjectManager.Current?.ResumeDirtyFlag();
            }
            catch (Exception e)
            {
              ShowMessage(
                NotificationIcon.Error,
                Localization.GetString("OpenProjectWindow_ErrorHeader"),
                e.Message);
            }
          }
        });

      // Resolves the shared ImagePoolViewModel each time the command runs and waits for it to
      // toggle acquisition.
      ToggleAcquisitionCommand = DelegateCommand.FromAsyncHandler(async () =>
      {
        var instance = ServiceLocator.Current.GetInstance<ImagePoolViewModel>();
        await instance.ToggleAcqAsync();
      });

      // Checks CanExecute before running the pool's snapshot, so a snapshot that cannot run now is
      // skipped without a message.
      SnapshotCommand = new DelegateCommand(() =>
      {
        var instance = ServiceLocator.Current.GetInstance<ImagePoolViewModel>();

        if (instance.SnapshotCommand.CanExecute(null))
        {
          instance.SnapshotCommand.Execute(null);
        }
      });

      DropFileCommand = new DelegateCommand<DragEventArgs>(Drop_File);
      DragOverCommand = new DelegateCommand<DragEventArgs>(Drag_Over);
      RegionsInitializedCommand = new DelegateCommand(MainView_RegionsInitialized);

      InitializeViewModel();
      InitializeCommandBindings();
      UpdateStatusMessage(StatusMessage.None);

      // Pumps the status queue on every tick for the lifetime of the view model. ReportStatus also
      // pumps directly, so a message can appear before the next tick.
      _statusMessageQueueTimer = new DispatcherTimer()
      {
        Interval = TimeSpan.FromSeconds(Settings.Default.StatusMessageDisplayTimer)
      };

      _statusMessageQueueTimer.Tick += StatusMessageQueueTimer_Tick;
      _statusMessageQueueTimer.Start();

      // Created stopped. IsApplicationBusy enables it, and each tick refreshes the elapsed and
      // remaining time.
      _busyTimer = new DispatcherTimer()
      {
        Interval = TimeSpan.FromSeconds(1)
      };

      _busyTimer.Tick += (s, e) => UpdateTimeRemainingEstimate();

      ((App)Application.Current).ClipboardUpdated += App_ClipboardUpdated;
    }

    /// <summary>
    /// When companion files are enabled, restores per-project settings from "&lt;name&gt;.config"
    /// in the project folder. The current project supplies the data type, and a
    /// DataContractSerializer of that type reads the file. Apply on the deserialized object then
    /// pushes the settings into the application. A missing file does nothing, and any read, parse
    /// or apply failure is shown as an error message instead of being thrown.
    /// </summary>
    public void LoadCompanionData()
    {
      if (!Settings.Default.UseCompanionFiles)
      {
        return;
      }
      try
      {
        string filepath = Path.Combine(ProjectManager.Current.LocationFolder, ProjectManager.Current.Name + ".config");

        if (File.Exists(filepath))
        {
          var companionDataType = ProjectManager.Current.GetCompanionDataType();

          var serializer = new DataContractSerializer(companionDataType);

          // Invokes the first non-public instance constructor with no arguments, so the companion
          // type needs such a constructor or this throws. ReadObject's result then replaces the
          // object this creates.
          var constructor = companionDataType.GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)[0];

          var companionData = constructor.Invoke(new object[] { });
          using (var sr = new StreamReader(filepath))
          {
            using (var xmlreader = XmlReader.Create(sr))
            {
              companionData = serializer.ReadObject(xmlreader);
            }
          }
          (companionData as ICompanionData).Apply();
        }
      }
      catch (Exception e)
      {
        ShowMessage(
          NotificationIcon.Error,
          Localization.GetString("OpenProjectWindow_CompanionErrorHeader"),
          e.Message);
      }
    }

    /// <summary>
    /// Writes the current project's companion data to "&lt;name&gt;.config" in the project folder
    /// as indented UTF-8 XML, overwriting any existing file, for LoadCompanionData to read back.
    /// CanClose and ProjectManager_ProjectChanging call it right after saving the project. Failures
    /// are shown as an error message and leave the saved project as it is.
    /// </summary>
    public void SaveCompanionData()
    {
      if (!Settings.Default.UseCompanionFiles)
      {
        return;
      }
      try
      {
        var data = ProjectManager.Current.GetGetcompanionData();

        var serializer = new DataContractSerializer(ProjectManager.Current.GetCompanionDataType());

        using (var fs = new StreamWriter(Path.Combine(ProjectManager.Current.LocationFolder, ProjectManager.Current.Name + ".config"), false, Encoding.UTF8))
        {
          var settings = new XmlWriterSettings()
          {
            Indent = true,
            NamespaceHandling = NamespaceHandling.OmitDuplicates,
            Encoding = Encoding.UTF8
          };
          using (var writer = XmlWriter.Create(fs, settings))
          {
            serializer.WriteObject(writer, data);
          }
        }
      }
      catch (Exception e)
      {
        ShowMessage(
          NotificationIcon.Error,
          Localization.GetString("SaveProject_CompanionErrorHeader"),
          e.Message);
      }
    }

    /// <summary>
    /// Because the part is shared, this returns the instance MEF already built.
    /// </summary>
    public static MainViewModel Current => ServiceLocator.Current.GetInstance<MainViewModel>();
    #endregion

    #region bootstrapper access
    /// <summary>
    /// Runs after the bootstrapper has set up the container. Assigning RecentProjects starts
    /// mirroring the recently used files. The image-pool, acquisition and point-cloud ribbon
    /// buttons are created without commands in InitializeViewModel and receive them here. This also
    /// loads the processors and fills the mask editor tool gallery.
    /// </summary>
    internal void Bootstrapper_Initialized(Bootstrapper bootstrapper, EventArgs eventArgs)
    {
      RecentProjects = ServiceLocator.Current.GetInstance<RecentlyUsedFiles>();

      ImagePoolViewModel imgPoolVm = ServiceLocator.Current.GetInstance<ImagePoolViewModel>();

      MenuImagePoolToMaskImage.Command = imgPoolVm.ToMaskImage;
      MenuImagePoolCloneImage.Command = imgPoolVm.CloneImage;

      MenuHomeAcqStart.Command = imgPoolVm.StartAcqCommand;
      MenuHomeAcqStop.Command = imgPoolVm.StopAcqCommand;
      MenuHomeAcqSnapshot.Command = imgPoolVm.SnapshotCommand;

      imgPoolVm.LoadImageProcessors();
      imgPoolVm.LoadMaskEditorTools(MenuMaskEditorToolGallery);

      PointCloudPoolViewModel pointCloudPoolVm = ServiceLocator.Current.GetInstance<PointCloudPoolViewModel>();

      MenuPointCloudPoolClonePointCloud.Command = pointCloudPoolVm.ClonePointCloudCommand;

      pointCloudPoolVm.LoadProcessors();
    }
    #endregion

    #region Destructors
    /// <summary>
    /// Finalizer that repeats the ClosedCommand steps: it detaches from the ProjectManager events
    /// and clears its current project.
    /// </summary>
    ~MainViewModel()
    {
      MainView_Closed();
    }
    #endregion

    #region Message Presenter Implementation

    /// <summary>
    /// retrieves or sets the content of main window title
    /// </summary>
    public string WindowTitle
    {
      // Reads the localized application title on every get, so a language change only needs a
      // property-changed notification. With a project name set, the result is "<title>: <name>".
      get
      {
        string projecttitle = Localization.GetString("MainWindow_Title");
        if (string.IsNullOrEmpty(_windowTitle))
        {
          return projecttitle;
        }

        return projecttitle + ": " + _windowTitle;
      }
      private set { SetProperty(ref _windowTitle, value, nameof(WindowTitle)); }
    }

    public string WindowToolTip
    {
      // Returns an empty string instead of null, so bindings get an empty tooltip while no project
      // path is set.
      get { return _windowToolTip ?? string.Empty; }
      private set { SetProperty(ref _windowToolTip, value, nameof(WindowToolTip)); }
    }
    #endregion

    #region state bar implementation
    /// <summary>
    /// Returns default duration of a message string calculated from the value of
    /// <see cref="Settings.StatusMessageCharactersPerSecond"/>.
    /// </summary>
    /// <param name="message">The message</param>
    /// <returns>The duration of a message string</returns>
    public TimeSpan GetDefaultStatusMessageDuration(string message)
    {
      // Display time grows with length: a 40-character message at 20 characters per second lasts 2
      // seconds. The result is rounded to whole seconds, so a message short enough to round to 0
      // gets a zero duration, which the queue treats as no expiry. A null message throws.
      double seconds = message.Length / Settings.Default.StatusMessageCharactersPerSecond;

      return new TimeSpan(0, 0, 0, (int)Math.Round(seconds));
    }

    /// <summary>
    /// Queues behind any pending messages with the length-based duration.
    /// </summary>
    public void ReportStatus(string status)
    {
      ReportStatus(status, GetDefaultStatusMessageDuration(status));
    }

    public void ReportStatus(string status, StatusReportQueuePolicy pol)
    {
      ReportStatus(status, pol, GetDefaultStatusMessageDuration(status));
    }

    /// <summary>
    /// Queues the message and pumps at once. It shows immediately only if the current message has
    /// no expiry or has already expired; otherwise a later tick shows it.
    /// </summary>
    public void ReportStatus(string status, TimeSpan duration)
    {
      _queuedMessages.Enqueue(new StatusMessage(status, duration));

      PumpStatusMessageQueue();
    }

    public void ReportStatus(string status, StatusReportQueuePolicy pol, TimeSpan duration)
    {
      // Dropping pending messages and setting NextUpdate to MaxValue makes the pump below show the
      // new message at once, cutting the current one short.
      if (pol == StatusReportQueuePolicy.ClearPendingMessages)
      {
        _queuedMessages.Clear();

        NextUpdate = DateTime.MaxValue;
      }

      _queuedMessages.Enqueue(new StatusMessage(status, duration));

      PumpStatusMessageQueue();
    }

    /// <summary>
    /// retrieves the status text
    /// </summary>
    public string CurrentStatus
    {
      get { return _currentStatus; }
      private set
      {
        if (value != _currentStatus)
        {
          SetProperty(ref _currentStatus, value, nameof(CurrentStatus));
        }
      }
    }

    /// <summary>
    /// Gets the time stamp of the next update. If there is no automatic update
    /// of the current status <see cref=" DateTime.MaxValue"/> is returned.
    /// </summary>
    public DateTime NextUpdate
    {
      // Set only by UpdateStatusMessage and by the clearing policy of ReportStatus.
      get; private set;
    }

    /// <summary>
    /// Shows a message and schedules when it may be replaced. A zero duration gives NextUpdate
    /// MaxValue, so the message stays until something else is reported. A 3-second message shown at
    /// time t can be replaced from t + 3 s.
    /// </summary>
    private void UpdateStatusMessage(StatusMessage msg)
    {
      CurrentStatus = msg.Message;

      if (msg.Duration == TimeSpan.Zero)
      {
        NextUpdate = DateTime.MaxValue;
      }
      else
      {
        NextUpdate = DateTime.Now + msg.Duration;
      }
    }


    public int debug => GetHashCode();
    /// <summary>
    /// Advances the status bar. When the current message has no expiry, the next queued message, if
    /// any, shows at once. Otherwise nothing changes until NextUpdate has passed. Then the next
    /// queued message shows, or, with an empty queue, the bar is cleared to None, whose zero
    /// duration stops further clearing. ReportStatus and the timer tick both call this.
    /// </summary>
    private void PumpStatusMessageQueue()
    {
      if (NextUpdate == DateTime.MaxValue)
      {
        if (_queuedMessages.Count > 0)
        {
          UpdateStatusMessage(_queuedMessages.Dequeue());
        }
      }
      else if (DateTime.Now >= NextUpdate)
      {
        if (_queuedMessages.Count > 0)
        {
          UpdateStatusMessage(_queuedMessages.Dequeue());
        }
        else
        {
          UpdateStatusMessage(StatusMessage.None);
        }
      }
    }

    private void StatusMessageQueueTimer_Tick(object sender, EventArgs e)
    {
      PumpStatusMessageQueue();
    }

    #endregion

    /// <summary>
    /// The clipboard changed, so the paste-to-pool button queries its CanExecute again, which
    /// checks for an image on the clipboard.
    /// </summary>
    private void App_ClipboardUpdated(object sender, EventArgs e)
    {
      MenuHomePasteToImagePool.Command.TryRaiseCanExecuteChanged();
    }

    #region Busy indicator implementation
    /// <summary>
    /// Busy state as shown on the taskbar. Only UpdateTaskbarBusyState sets it.
    /// </summary>
    public TaskbarItemProgressState TaskbarBusyState
    {
      get { return _taskbarBusyState; }
      private set
      {
        SetProperty(ref _taskbarBusyState, value, nameof(TaskbarBusyState));
      }
    }

    public bool IsApplicationBusy
    {
      [DebuggerStepThrough]
      get { return _isApplicationBusy; }
      // Enables the elapsed-time timer together with the flag. The start time is recorded only on
      // a false-to-true change, so setting true again while busy keeps measuring from the first
      // start. The taskbar state is updated only when the value actually changes.
      set
      {
        _busyTimer.IsEnabled = value;
        if (value && !_isApplicationBusy)
        {
          _busyStartTime = DateTime.Now;
        }
        if (SetProperty(ref _isApplicationBusy, value, nameof(IsApplicationBusy)))
        {
          UpdateTaskbarBusyState();
        }
      }
    }

    public bool BusyIsIndeterminate
    {
      [DebuggerStepThrough]
      get { return _busyIsIndeterminate; }
      set
      {
        // Switches the taskbar between indeterminate and normal progress; this is visible only
        // while busy.
        if (SetProperty(ref _busyIsIndeterminate, value, nameof(BusyIsIndeterminate)))
        {
          UpdateTaskbarBusyState();
        }
      }
    }

    public int BusyProgress
    {
      [DebuggerStepThrough]
      get { return _busyProgress; }
      set
      {
        // Progress is a percentage. Any value outside 0..100 throws before it is stored, and
        // UpdateTimeRemainingEstimate uses it as a fraction.
        if (value < 0 || value > 100)
        {
          throw new ArgumentOutOfRangeException(nameof(value), "Busy progress must be in the range of 0 up to, including 100");
        }
        SetProperty(ref _busyProgress, value, nameof(BusyProgress));
      }
    }

    public string BusyMessage
    {
      [DebuggerStepThrough]
      get { return _busyMessage; }
      set
      {
        SetProperty(ref _busyMessage, value, nameof(BusyMessage));
      }
    }

    public ICommand BusyCancelCommand
    {
      [DebuggerStepThrough]
      get { return _busyCancelCommand; }
      private set
      {
        SetProperty(ref _busyCancelCommand, value, nameof(BusyCancelCommand));
      }
    }

    /// <summary>
    /// Write-only way to offer cancelling. The action is wrapped in a new DelegateCommand exposed
    /// as BusyCancelCommand, and null removes the command. Assigning the same delegate again keeps
    /// the existing command.
    /// </summary>
    public Action BusyCancelAction
    {
      set
      {
        if (_busyCancelAction != value)
        {
          _busyCancelAction = value;
          if (value == null)
          {
            BusyCancelCommand = null;
          }
          else
          {
            BusyCancelCommand = new DelegateCommand(value);
          }
        }
      }
    }


    /// <summary>
    /// While busy, the taskbar shows indeterminate or normal progress depending on
    /// BusyIsIndeterminate; otherwise it shows no progress.
    /// </summary>
    private void UpdateTaskbarBusyState()
    {
      if (IsApplicationBusy)
      {
        TaskbarBusyState = BusyIsIndeterminate ? TaskbarItemProgressState.Indeterminate : TaskbarItemProgressState.Normal;
      }
      else
      {
        TaskbarBusyState = TaskbarItemProgressState.None;
      }
    }

    /// <summary>
    /// Extrapolates linearly from the progress so far: remaining = elapsed × (1 − p) / p. At 25 %
    /// after 10 s that is 10 × 0.75 / 0.25 = 30 s. At 0 % only the elapsed time is updated and the
    /// previous estimate stays, which avoids dividing by zero.
    /// </summary>
    private void UpdateTimeRemainingEstimate()
    {
      TimeElapsed = DateTime.Now - _busyStartTime;
      double progress = BusyProgress / 100.0;
      if (progress <= 0)
      {
        return;
      }

      // Rounds the estimate to whole seconds; at 100 % it is zero.
      TimeSpan estimate = new TimeSpan(0, 0, (int)Math.Round((1 - progress) / progress * TimeElapsed.TotalSeconds));
      TimeRemaining = estimate;
    }

    public TimeSpan TimeElapsed
    {
      get { return _timeElapsed; }
      private set
      {
        SetProperty(ref _timeElapsed, value, nameof(TimeElapsed));
      }
    }

    public TimeSpan TimeRemaining
    {
      get { return _timeRemaining; }
      private set
      {
        SetProperty(ref _timeRemaining, value, nameof(TimeRemaining));
      }
    }
    #endregion

    #region IMessagePresenter_Implementation
    /// <summary>
    /// Raises NotificationRequest with the localized application title as the window title. If that
    /// request is not the expected type, nothing is shown. Every load and save error in this class
    /// goes through here.
    /// </summary>
    public void ShowMessage(NotificationIcon icon, string header, string text)
    {
      if (NotificationRequest is InteractionRequest<DecoratedNotification> req)
      {
        req.Raise(
          new DecoratedNotification(icon)
          {
            Title = Localization.GetString("MainWindow_Title"),
            Header = header,
            Text = text
          });
      }
    }

    /// <summary>
    /// Saves without a hint: the dialog starts with a null path, and the chosen path is discarded.
    /// </summary>
    public bool SaveImageByDialog(Stemmer.Cvb.Image image)
    {
      return SaveImageByDialog(image, out string path);
    }

    public bool SaveImageByDialog(Stemmer.Cvb.Image image, out string path)
    {
      path = null;
      return SaveImageByDialogWithHint(image, ref path);
    }

    /// <summary>
    /// Shows the save dialog through SaveImageRequest with the shared SaveImageViewModel. The path
    /// goes in as the suggested file and comes back as the view model's path after the dialog, and
    /// the return value is the dialog's Status. When the request is not the expected type, nothing
    /// is shown and the result is false with an empty path.
    /// </summary>
    public bool SaveImageByDialogWithHint(Stemmer.Cvb.Image image, ref string path)
    {
      if (!(SaveImageRequest is InteractionRequest<Notification> req))
      {
        path = string.Empty;
        return false;
      }

      var vm = ServiceLocator.Current.GetInstance<SaveImageViewModel>();

      vm.Image = image;
      vm.Path = path;

      req.Raise(vm);

      path = vm.Path;
      return vm.Status;
    }

    /// <summary>
    /// Shows a confirmation dialog with the given buttons. On entry, showAgain says whether to
    /// offer the do-not-show-again checkbox. On return, it is true only if the checkbox was offered
    /// and left unticked, so a caller that passes false keeps getting false. Returns the button
    /// chosen, or None when ShowConfirmationRequest is not the expected type.
    /// </summary>
    public System.Windows.Forms.DialogResult ShowConfirmationDialog(string title, string header, string text, System.Windows.Media.ImageSource img, ButtonSet buttons, ref bool showAgain)
    {
      if (!(ShowConfirmationRequest is InteractionRequest<Notification> req))
      {
        return System.Windows.Forms.DialogResult.None;
      }

      var vm = ServiceLocator.Current.GetInstance<ConfirmationViewModel>();

      vm.Title = title;
      vm.Header = header;
      vm.Text = text;
      vm.Image = img;
      vm.ShowKnockoutCheckbox = showAgain;
      vm.Buttons = buttons;

      req.Raise(vm);

      showAgain = vm.ShowKnockoutCheckbox && !vm.KnockoutChecked;

      return vm.ReturnStatus;
    }

    internal Device ShowVinDriverDialog(VinDevice vinDevice)
    {
      return vinDevice;
    }

    #endregion

    #region Interaction requests
    /// <summary>
    /// The commands and helpers in this class raise these requests; what each one shows is up to
    /// the view bound to it.
    /// </summary>
    public IInteractionRequest CloseWindowRequest { get; private set; }
    public IInteractionRequest InfoRequest { get; private set; }
    public IInteractionRequest NewProjectRequest { get; private set; }
    public IInteractionRequest OpenProjectRequest { get; private set; }
    public IInteractionRequest OpenImageRequest { get; private set; }
    public IInteractionRequest NotificationRequest { get; private set; }
    public IInteractionRequest SaveImageRequest { get; private set; }
    public IInteractionRequest SaveProjectRequest { get; private set; }
    public IInteractionRequest ExportProjectRequest { get; private set; }
    public IInteractionRequest ImportProjectRequest { get; private set; }
    public IInteractionRequest ShowSettingsRequest { get; private set; }
    public IInteractionRequest ProjectDirtyRequest { get; private set; }
    public IInteractionRequest ShowConfirmationRequest { get; private set; }
    #endregion

    #region Working directories
    /// <summary>
    /// Last-used folders kept on the shared instance, so every dialog that reads them starts in the
    /// same place.
    /// </summary>
    public string CurrentProjectDirectory
    {
      get { return _currentProjectDirectory; }

      set { SetProperty(ref _currentProjectDirectory, value, nameof(CurrentProjectDirectory)); }
    }

    public string CurrentImageDirectory
    {
      get { return _currentImageDirectory; }

      set { SetProperty(ref _currentImageDirectory, value, nameof(CurrentImageDirectory)); }
    }

    public string CurrentImportExportDirectory
    {
      get { return _currentImportExportDirectory; }
      set { SetProperty(ref _currentImportExportDirectory, value, nameof(CurrentImportExportDirectory)); }
    }
    #endregion

    #region Menu
    #region File Tab
    public RibbonMenuItemData MenuFileClose { get; private set; }
    public RibbonMenuItemData MenuFileExit { get; private set; }
    public RibbonMenuItemData MenuFileInfo { get; private set; }
    public RibbonMenuItemData MenuFileNew { get; private set; }
    public RibbonMenuItemData MenuFileOpen { get; private set; }
    public RibbonMenuItemData MenuFileOpenProject { get; private set; }
    public RibbonMenuItemData MenuExportProject { get; private set; }
    public RibbonMenuItemData MenuImportProject { get; private set; }
    public RibbonMenuItemData MenuFileOpenImage { get; private set; }
    public RibbonMenuItemData MenuFileSave { get; private set; }
    public RibbonMenuItemData MenuFileSaveAs { get; private set; }
    public RibbonMenuItemData MenuSaveImageAs { get; private set; }
    public RibbonMenuItemData MenuFileOptions { get; private set; }
    #endregion
    #region Home Tab
    #region Edit
    public RibbonButtonData MenuHomeCopy { get; private set; }
    public RibbonButtonData MenuHomeCut { get; private set; }
    public RibbonSplitButtonData MenuHomePaste { get; private set; }
    public RibbonSplitButtonData MenuHomePasteToImagePool { get; private set; }
    #endregion
    #region Display
    public RibbonButtonData MenuHomePixelRaster { get; private set; }
    public RibbonSplitButtonData MenuHomeZoom { get; private set; }

    public RibbonButtonData MenuHomeZoomActualSize { get; private set; }
    public RibbonButtonData MenuHomeZoomStretch { get; private set; }
    public RibbonButtonData MenuHomeZoomIn { get; private set; }
    public RibbonButtonData MenuHomeZoomOut { get; private set; }
    #endregion
    #region Acquisition
    public RibbonButtonData MenuHomeAcqStart { get; private set; }
    public RibbonButtonData MenuHomeAcqStop { get; private set; }
    public RibbonButtonData MenuHomeAcqSnapshot { get; private set; }
    #endregion
    #endregion

    #region Image Pool Tab
    public RibbonTabData MenuImagePoolTab { get; private set; }

    /// <summary>
    /// MEF sets this import after construction. The setter adds the Image Pool contextual tab,
    /// already created by InitializeViewModel, to the group's tab collection on each assignment,
    /// and a null value throws.
    /// </summary>
    [Import]
    public ImagePoolTabGroup MenuImagePoolTabGroup
    {
      get { return _menuImagePoolTabGroup; }
      private set
      {
        value.TabDataCollection.Add(MenuImagePoolTab);
        _menuImagePoolTabGroup = value;
      }
    }
    #region Image Manipulation
    public RibbonButtonData MenuImagePoolToMaskImage { get; private set; }
    public RibbonButtonData MenuImagePoolCloneImage { get; private set; }
    #endregion
    #endregion

    #region PointCloud Pool Tab
    public RibbonTabData MenuPointCloudPoolTab { get; private set; }

    /// <summary>
    /// Same pattern as the image pool group: the setter adds the PointCloud Pool tab to the
    /// imported group.
    /// </summary>
    [Import]
    public PointCloudPoolTabGroup MenuPointCloudPoolTabGroup
    {
      get { return _menuPointCloudPoolTabGroup; }
      private set
      {
        value.TabDataCollection.Add(MenuPointCloudPoolTab);
        _menuPointCloudPoolTabGroup = value;
      }
    }

    #region Image Manipulation
    public RibbonButtonData MenuPointCloudPoolClonePointCloud { get; private set; }
    #endregion
    #endregion

    #region Image Editor Tab Group
    public RibbonTabData MenuMaskEditorTab { get; private set; }

    /// <summary>
    /// Same pattern: the setter adds the Mask Editor tab to the imported group.
    /// </summary>
    [Import]
    public MaskEditorTabGroup MenuMaskEditorTabGroup
    {
      get { return _menuMaskEditorTabGroup; }
      private set
      {
        value.TabDataCollection.Add(MenuMaskEditorTab);
        _menuMaskEditorTabGroup = value;
      }
    }
    #region Tool
    public RibbonComboBoxData MenuMaskEditorTool { get; private set; }
    public RibbonGalleryData<MaskEditorTools.MaskEditorToolsItemData> MenuMaskEditorToolGallery { get; private set; }
    #endregion
    #region Draw/Erase
    public RibbonButtonData MenuMaskEditorDraw { get; private set; }
    public RibbonButtonData MenuMaskEditorErase { get; private set; }
    #endregion
    #region Clear
    public RibbonButtonData MenuMaskEditorClear { get; private set; }
    #endregion
    #endregion
    #region Gray Tab
    public RibbonButtonData MenuHelp { get; private set; }

    public RibbonButtonData ImportImagePool { get; private set; }

    public RibbonButtonData ExportImagePool { get; private set; }

    #endregion
    #endregion

    /// <summary>
    /// Static gallery data for recent projects. ProjectManager_ProjectChanged selects the entry for
    /// the opened project or clears the selection.
    /// </summary>
    public static RibbonGalleryData<RecentlyUsedFileInfo> RecentProjectGallery { get; private set; }
    /// <summary>
    /// The entry currently selected in the default collection view of the shared RecentlyUsedFiles,
    /// or null when none is selected or the item is of another type.
    /// </summary>
    public static RecentlyUsedFileInfo CurrentFileInfo => CollectionViewSource.GetDefaultView(ServiceLocator.Current.GetInstance<RecentlyUsedFiles>()).CurrentItem as RecentlyUsedFileInfo;

    #region Commands
    public ICommand ClosingCommand { get; private set; }
    public ICommand ClosedCommand { get; private set; }
    public ICommand OpenImageCommand { get; private set; }
    public ICommand ProjectLoadCommand { get; private set; }
    public ICommand FileLoadCommand { get; private set; }
    public ICommand ImageLoadCommand { get; private set; }
    public static ICommand RemoveMRUEntryCommand { get; private set; }
    public static ICommand OpenMRUEntryInExplorerCommand { get; private set; }

    /// <summary>
    /// Opens Explorer with the file selected through the /select switch. The path is quoted so that
    /// spaces survive, and any failure to start Explorer is ignored.
    /// </summary>
    private void OnOpenMRUEntryInExplorerCommand(string path)
    {
      try
      {
        System.Diagnostics.Process.Start("explorer.exe", string.Format("/select,\"{0}\"", path));
      }
      catch
      { }
    }

    public ICommand RegionsInitializedCommand { get; private set; }
    public ICommand ShowHelpCommand { get; private set; }
    public ICommand ToggleAcquisitionCommand { get; private set; }
    public ICommand SnapshotCommand { get; private set; }
    public ICommand DropFileCommand { get; private set; }
    public ICommand DragOverCommand { get; private set; }
    public static RoutedCommand DisplayPixelRasterCommand { get; private set; }
    public static RoutedCommand DisplaySaveImageByDialogCommand { get; private set; }
    #endregion

    public ProjectManager ProjectManager { get; private set; }

    [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
    private IRegionManager RegionManager { get; set; }

    /// <summary>
    /// Adds the image pool and point cloud pool editors to ProjectDetailRegion once the view's
    /// regions exist. Any failure, such as a missing region, is swallowed and leaves the region
    /// without them.
    /// </summary>
    private void MainView_RegionsInitialized()
    {
      try
      {
        RegionManager.Regions["ProjectDetailRegion"].Add(ServiceLocator.Current.GetInstance<ImagePoolEditorView>(), ImagePoolEditorView.ViewName);
        RegionManager.Regions["ProjectDetailRegion"].Add(ServiceLocator.Current.GetInstance<PointCloudPoolEditorView>(), "PointCloudPoolEditorView");
      }
      catch (Exception)
      {
      }
    }

    #region OverlayDrawMode Property
    /// <summary>
    /// Derived from the two toggle buttons rather than stored: Draw checked means foreground
    /// drawing, and anything else means background. Setting it checks exactly one of Draw and
    /// Erase, and any value other than BitDispDrawFg selects Erase.
    /// </summary>
    public OverlayBitDrawMode MenuMaskEditorDrawMode
    {
      get
      {
        if (MenuMaskEditorDraw.IsChecked)
        {
          return OverlayBitDrawMode.BitDispDrawFg;
        }
        else
        {
          return OverlayBitDrawMode.BitDispDrawBg;
        }
      }
      set
      {
        if (value == OverlayBitDrawMode.BitDispDrawFg)
        {
          MenuMaskEditorDraw.IsChecked = true;
          MenuMaskEditorErase.IsChecked = false;
        }
        else
        {
          MenuMaskEditorDraw.IsChecked = false;
          MenuMaskEditorErase.IsChecked = true;
        }
      }
    }
    #endregion

    #region Initialization
    /// <summary>
    /// Creates all the ribbon item data. Labels and tooltips come from localization keys that
    /// App_LanguageChangedEvent reads again later, and icons are pack URIs into this assembly. Some
    /// buttons receive their commands only in Bootstrapper_Initialized. This also registers the
    /// class-wide Display bindings for saving an image and toggling the pixel raster.
    /// </summary>
    private void InitializeViewModel()
    {
      MenuFileNew = new RibbonMenuItemData()
      {
        Label = Localization.GetString("MenuFile_New_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/FileNew_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/FileNew_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuFile_New_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuFile_New_ToolTipDescription"),
        Command = ApplicationCommands.New
      };

      MenuFileOpen = new RibbonMenuItemData()
      {
        Label = Localization.GetString("MenuFile_Open_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/OpenProject_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/OpenProject_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuFile_Open_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuFile_Open_ToolTipDescription"),
        Command = null,
      };

      MenuFileOpenProject = new RibbonMenuItemData()
      {
        Label = Localization.GetString("MenuFile_Open_Project_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/OpenProject_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/OpenProject_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuFile_Open_Project_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuFile_Open_Project_ToolTipDescription"),
        Command = TeachBenchCommands.OpenProject
      };
      MenuFileClose = new RibbonMenuItemData()
      {
        Label = Localization.GetString("MenuFile_Close_Project_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/FileClose_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/FileClose_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuFile_Close_Project_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuFile_Close_Project_ToolTipDescription"),
        Command = TeachBenchCommands.CloseProject,
      };
      MenuExportProject = new RibbonMenuItemData()
      {
        Label = "Export Project",
        SmallImage = new Uri("/TeachBench;component/Images/OpenProject_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/OpenProject_32x32.png", UriKind.Relative),
        ToolTipTitle = "Export Project",
        ToolTipDescription = "Export Project",
        Command = TeachBenchCommands.ExportProject
      };
      MenuImportProject = new RibbonMenuItemData()
      {
        Label = "Import Project",
        SmallImage = new Uri("/TeachBench;component/Images/OpenProject_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/OpenProject_32x32.png", UriKind.Relative),
        ToolTipTitle = "Import Project",
        ToolTipDescription = "Import Project",
        Command = TeachBenchCommands.ImportProject
      };

      MenuFileOpenImage = new RibbonMenuItemData()
      {
        Label = Localization.GetString("MenuFile_Open_Image_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/OpenImage_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/OpenImage_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuFile_Open_Image_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuFile_Open_Image_ToolTipDescription"),
        Command = TeachBenchCommands.OpenImage,
      };

      MenuFileSave = new RibbonMenuItemData()
      {
        Label = Localization.GetString("MenuFile_Save_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/SaveProject_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/SaveProject_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuFile_Save_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuFile_Save_ToolTipDescription"),
        Command = ApplicationCommands.Save,
      };

      MenuFileSaveAs = new RibbonMenuItemData()
      {
        Label = Localization.GetString("MenuFile_Save_As_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/SaveProject_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/SaveProject_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuFile_Save_As_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuFile_Save_As_ToolTipDescription"),
        Command = ApplicationCommands.SaveAs,
      };

      MenuSaveImageAs = new RibbonMenuItemData()
      {
        Label = Localization.GetString("MenuFile_Save_Image_As_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/SaveImage_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/SaveImage_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuFile_Save_Image_As_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuFile_Save_Image_As_ToolTipDescription"),
        Command = DisplaySaveImageByDialogCommand
      };

      // Applies to every Display instance. A path attached to the display through PathBehavior is
      // offered as the dialog's hint; with no path or an empty one, the dialog starts without a
      // name. CanExecute requires a Display that is showing an image.
      CommandManager.RegisterClassCommandBinding(typeof(Display),
        new CommandBinding(DisplaySaveImageByDialogCommand,
        (sender, e) =>
        {
          if (sender is Display d)
          {
            string path = PathBehavior.GetPath(d);

            if (path != null && path.Length > 0)
            {
              SaveImageByDialogWithHint((d).Image, ref path);
            }
            else
            {
              SaveImageByDialog(d.Image);
            }
          }
        },
        (sender, e) =>
        {
          Display d = sender as Display;
          e.CanExecute = d != null && d.Image != null;
        }));

      MenuFileOptions = new RibbonMenuItemData()
      {
        Label = Localization.GetString("MenuFile_Options_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/FileOptions_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/FileOptions_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuFile_Options_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuFile_Options_ToolTipDescription"),
        Command = new DelegateCommand(() => (ShowSettingsRequest as InteractionRequest<Notification>).Raise(null)),
      };

      MenuFileInfo = new RibbonMenuItemData()
      {
        Label = Localization.GetString("MenuFile_Info_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/FileInfo_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/FileInfo_32x32.png", UriKind.Relative),
        Command = new DelegateCommand(() => (InfoRequest as InteractionRequest<Notification>).Raise(null)),
      };

      MenuFileExit = new RibbonMenuItemData()
      {
        Label = Localization.GetString("MenuFile_Exit_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/FileClose_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/FileClose_32x32.png", UriKind.Relative),
        Command = new DelegateCommand(() => (CloseWindowRequest as InteractionRequest<Notification>).Raise(null)),
        CanAddToQAT = false,
      };

      #region Home Tab
      #region Edit
      MenuHomePaste = new RibbonSplitButtonData()
      {
        Label = Localization.GetString("MenuHome_Paste_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/Paste_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/Paste_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuHome_Paste_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuHome_Paste_ToolTipDescription"),
        Command = ApplicationCommands.Paste,
      };
      // Pastes the clipboard image into the image pool. CanExecute follows Clipboard.ContainsImage
      // and is queried again from App_ClipboardUpdated. Errors go, as an error message, to the
      // presenter exported as "MainView", which is this shared instance.
      MenuHomePasteToImagePool = new RibbonSplitButtonData()
      {
        Label = Localization.GetString("MenuHome_Paste_To_Image_Pool_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/Paste_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/Paste_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuHome_Paste_To_Image_Pool_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuHome_Paste_To_Image_Pool_ToolTipDescription"),
        Command = new DelegateCommand(() =>
        {
          Image pasteImage = null;
          try
          {
            ServiceLocator.Current.GetInstance<ImagePoolViewModel>().AddImage(Stemmer.Cvb.Wpf.Clipboard.GetImage());
          }
          catch (Exception ex)
          {
            pasteImage?.Dispose();

            ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").ShowMessage(
              NotificationIcon.Error,
              Localization.GetString("ImagePool_PasteError"),
              ex.Message);
          }

        },
        () => { return Stemmer.Cvb.Wpf.Clipboard.ContainsImage(); }),
      };
      MenuHomeCut = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuHome_Cut_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/Cut_16x16.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuHome_Cut_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuHome_Cut_ToolTipDescription"),
        Command = ApplicationCommands.Cut,
      };
      MenuHomeCopy = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuHome_Copy_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/Copy_16x16.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuHome_Copy_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuHome_Copy_ToolTipDescription"),
        Command = ApplicationCommands.Copy,
      };
      #endregion
      #region Editor
      // Checkable: running the command applies the toggle's checked state to the target display.
      MenuHomePixelRaster = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuHome_PixelRaster_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/PixelRaster_16x16.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuHome_PixelRaster_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuHome_PixelRaster_ToolTipDescription"),
        IsCheckable = true,
        Command = DisplayPixelRasterCommand,
      };

      // Captured by both handlers below; it remembers which Display the toggle state was last
      // synchronised with.
      Display displayAppliedPixelRasterTo = null;

      CommandManager.RegisterClassCommandBinding(typeof(Display),
        new CommandBinding(
          DisplayPixelRasterCommand,
          (sender, e) =>
          {
            // Applies the toggle state to the display and records it as the synchronised one.
            Display display = sender as Display;
            if (display != null)
            {
              displayAppliedPixelRasterTo = display;
              display.PixelRasterVisible = MenuHomePixelRaster.IsChecked;
            }
          },
          (sender, e) =>
          {
            // CanExecute also synchronises. When it is asked about a display other than the last
            // one, the toggle takes that display's current raster state, so each display shows its
            // own setting. The command is enabled only when the zoom factor has reached
            // PixelRasterMinExtent.
            Display display = sender as Display;
            if (display != null && display != displayAppliedPixelRasterTo)
            {
              displayAppliedPixelRasterTo = display;
              MenuHomePixelRaster.IsChecked = display.PixelRasterVisible;
            }
            e.CanExecute = display != null &&
              display.ActualZoomFactor >= display.PixelRasterMinExtent;
          }));

      // Split button with no command of its own; the four zoom buttons below carry the actions,
      // routed as Display commands.
      MenuHomeZoom = new RibbonSplitButtonData()
      {
        Label = Localization.GetString("MenuHome_Zoom_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/Zoom_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/Zoom_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuHome_Zoom_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuHome_Zoom_ToolTipDescription"),
        IsCheckable = true,
        Command = null,
      };

      MenuHomeZoomActualSize = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuHome_ZoomActualSize_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/ZoomActualSize_16x16.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuHome_ZoomActualSize_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuHome_ZoomActualSize_ToolTipDescription"),
        Command = Display.ActualSizeZoom,
      };

      MenuHomeZoomStretch = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuHome_ZoomStretch_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/ZoomStretch_16x16.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuHome_ZoomStretch_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuHome_ZoomStretch_ToolTipDescription"),
        Command = Display.StretchZoom,
      };

      MenuHomeZoomIn = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuHome_ZoomIn_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/ZoomIn_16x16.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuHome_ZoomIn_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuHome_ZoomIn_ToolTipDescription"),
        Command = Display.IncreaseZoom,
      };

      MenuHomeZoomOut = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuHome_ZoomOut_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/ZoomOut_16x16.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuHome_ZoomOut_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuHome_ZoomOut_ToolTipDescription"),
        Command = Display.DecreaseZoom,
      };
      #endregion
      #region Acq
      // The acquisition buttons are created without commands; Bootstrapper_Initialized connects
      // them to the image pool's commands.
      MenuHomeAcqStart = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuHome_AcqStart_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/AcqStart_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/AcqStart_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuHome_AcqStart_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuHome_AcqStart_ToolTipDescription"),
      };

      MenuHomeAcqStop = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuHome_AcqStop_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/AcqStop_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/AcqStop_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuHome_AcqStop_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuHome_AcqStop_ToolTipDescription"),

        IsVisible = false,//do not show for now
      };
      MenuHomeAcqSnapshot = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuHome_AcqSnapshot_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/AcqSnapshot_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/AcqSnapshot_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuHome_AcqSnapshot_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuHome_AcqSnapshot_ToolTipDescription"),
      };
      #endregion
      #endregion

      #region Image Pool Tab
      // Contextual tabs; each is added to its imported tab group by the matching property setter.
      MenuImagePoolTab = new RibbonTabData() { ContextualTabGroupHeader = "Image Pool" };
      #region Manipulation
      MenuImagePoolToMaskImage = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuImagePool_ToMaskImage_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/ToMaskOverlay_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/ToMaskOverlay_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuImagePool_ToMaskImage_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuImagePool_ToMaskImage_ToolTipDescription"),
      };

      MenuImagePoolCloneImage = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuImagePool_CloneImage_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/CloneImage_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/CloneImage_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuImagePool_CloneImage_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuImagePool_CloneImage_ToolTipDescription"),
      };
      #endregion
      #endregion

      #region PointCloud Pool Tab
      MenuPointCloudPoolTab = new RibbonTabData() { ContextualTabGroupHeader = "PointCloud Pool" };
      #region Manipulation
      MenuPointCloudPoolClonePointCloud = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuPointCloudPool_ClonePointCloud_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/ClonePointCloud_32x32.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/ClonePointCloud_32x32.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuPointCloudPool_ClonePointCloud_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuPointCloudPool_ClonePointCloud_ToolTipDescription"),
      };
      #endregion
      #endregion

      #region Image Editor Tab Group
      MenuMaskEditorTab = new RibbonTabData()
      {
        ContextualTabGroupHeader = "Mask Editor",
      };
      #region Tool
      MenuMaskEditorTool = new RibbonComboBoxData()
      {
        Label = Localization.GetString("MenuMaskEditor_Tool_Header"),
        ToolTipTitle = Localization.GetString("MenuMaskEditor_Tool_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuMaskEditor_Tool_ToolTipDescription"),
      };
      // Choosing an item in the gallery runs ImageEditorChangeToolCommand.
      // ImagePoolViewModel.LoadMaskEditorTools fills the items in Bootstrapper_Initialized.
      MenuMaskEditorToolGallery = new RibbonGalleryData<MaskEditorTools.MaskEditorToolsItemData>()
      {
        Command = ImagePoolViewModel.ImageEditorChangeToolCommand,
      };
      #endregion
      #region Draw/Erase
      // Draw starts checked, so the default mode is foreground drawing. Its command sets Erase to
      // the opposite of Draw and pushes the resulting mode to the selected tool.
      MenuMaskEditorDraw = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuMaskEditor_ToolDraw_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/OverlayDraw_16x16.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuMaskEditor_ToolDraw_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuMaskEditor_ToolDraw_ToolTipDescription"),
        IsChecked = true,
        Command = new DelegateCommand(() =>
        {
          MenuMaskEditorErase.IsChecked = !MenuMaskEditorDraw.IsChecked;
          UpdateToolDrawMode();
        }),
      };
      // Counterpart of Draw's command: it sets Draw to the opposite of Erase and pushes the mode.
      MenuMaskEditorErase = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuMaskEditor_ToolErase_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/OverlayErase_16x16.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuMaskEditor_ToolErase_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuMaskEditor_ToolErase_ToolTipDescription"),
        Command = new DelegateCommand(() =>
        {
          MenuMaskEditorDraw.IsChecked = !MenuMaskEditorErase.IsChecked;
          UpdateToolDrawMode();
        }),
      };
      #endregion
      #region Clear
      MenuMaskEditorClear = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuMaskEditor_ToolClear_Header"),
        SmallImage = new Uri("/TeachBench;component/Images/Delete_16x16.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("MenuMaskEditor_ToolClear_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuMaskEditor_ToolClear_ToolTipDescription"),
        Command = ImagePoolViewModel.ClearOverlay
      };
      #endregion
      #endregion
      #region Gray Tab
      MenuHelp = new RibbonButtonData()
      {
        SmallImage = new Uri("/TeachBench;component/Images/Help_16x16.png", UriKind.Relative),
        ToolTipTitle = Localization.GetString("Menu_Help_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("Menu_Help_ToolTipDescription"),
        Command = new DelegateCommand(Help.ShowDefaultHelp),
      };


      // Resolved once here, so ImagePoolViewModel must be available from the service locator while
      // the constructor runs.
      var ipws = ServiceLocator.Current.GetInstance<ImagePoolViewModel>();

      ImportImagePool = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuFile_ImportImagePool_Header"),
        Command = ipws.ImportImagePoolCommand,
        ToolTipTitle = Localization.GetString("MenuFile_ImportImagePool_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuFile_ImportImagePool_ToolTipDescription"),

        SmallImage = new Uri("/TeachBench;component/Images/OpenProject_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/OpenProject_32x32.png", UriKind.Relative),
      };

      ExportImagePool = new RibbonButtonData()
      {
        Label = Localization.GetString("MenuFile_ExportImagePool_Header"),
        Command = ipws.ExportImagePoolCommand,
        ToolTipTitle = Localization.GetString("MenuFile_ExportImagePool_ToolTipTitle"),
        ToolTipDescription = Localization.GetString("MenuFile_ExportImagePool_ToolTipDescription"),


        SmallImage = new Uri("/TeachBench;component/Images/SaveProject_16x16.png", UriKind.Relative),
        LargeImage = new Uri("/TeachBench;component/Images/SaveProject_32x32.png", UriKind.Relative),
      };
      #endregion
    }

    /// <summary>
    /// Applies the current draw or erase choice to the selected mask tool, but only when that tool
    /// is a BitOverlayBase; other tools and an empty selection are left alone.
    /// </summary>
    private void UpdateToolDrawMode()
    {
      if (MenuMaskEditorToolGallery.SelectedValue != null &&
          MenuMaskEditorToolGallery.SelectedValue.Tool is BitOverlayBase ovl)
      {
        ovl.DrawMode = MenuMaskEditorDrawMode;
      }
    }

    /// <summary>
    /// Binds application and custom commands on this view model's CommandBindings. Most handlers
    /// just raise the matching interaction request. The CanExecute handlers read ProjectManager, so
    /// the project commands are mostly disabled while the start project is current.
    /// </summary>
    private void InitializeCommandBindings()
    {
      CommandBinding cb;

      cb = new CommandBinding(ApplicationCommands.Close, (sender, e) => (CloseWindowRequest as InteractionRequest<Notification>).Raise(null));

      cb = new CommandBinding(ApplicationCommands.New, (sender, e) => (NewProjectRequest as InteractionRequest<Notification>).Raise(null));
      CommandBindings.Add(cb);

      cb = new CommandBinding(TeachBenchCommands.OpenProject,
        (sender, e) => (OpenProjectRequest as InteractionRequest<Notification>).Raise(ServiceLocator.Current.GetInstance<LoadProjectViewModel>()));
      CommandBindings.Add(cb);

      cb = new CommandBinding(TeachBenchCommands.OpenImage,
        (sender, e) => (OpenImageRequest as InteractionRequest<Notification>).Raise(ServiceLocator.Current.GetInstance<LoadImageViewModel>()));
      CommandBindings.Add(cb);

      // Closing a project switches to the project registered under the "Start" key rather than to
      // null. The command is enabled only when a project other than the start project is current.
      cb = new CommandBinding(TeachBenchCommands.CloseProject,
        (sender, e) =>
        {
          var instance = ServiceLocator.Current.GetInstance<ProjectManager>();
          var project = ServiceLocator.Current.GetInstance<IProject>("Start");

          instance.Current = project;
        },
        (sender, e) =>
        {
          var instance = ServiceLocator.Current.GetInstance<ProjectManager>();

          e.CanExecute = instance.Current != null && !(instance.Current is StartProject);
        });
      CommandBindings.Add(cb);

      // Save is enabled only when a current project exists and is dirty.
      cb = new CommandBinding(ApplicationCommands.Save,
        async (sender, e) =>
        {
          await ServiceLocator.Current.GetInstance<SaveProjectViewModel>().Save();
        },
        (sender, e) => { var pm = ServiceLocator.Current.GetInstance<ProjectManager>(); e.CanExecute = pm.Current != null && pm.Current.IsDirty; });
      CommandBindings.Add(cb);

      // Save As stays enabled with no current project and is disabled only for the start project.
      cb = new CommandBinding(ApplicationCommands.SaveAs, async (sender, e) =>
      {
        await ServiceLocator.Current.GetInstance<SaveProjectViewModel>().SaveAs();
      },
      (sender, e) =>
      {
        var instance = ServiceLocator.Current.GetInstance<ProjectManager>();
        e.CanExecute = !(instance.Current is StartProject);
      });
      CommandBindings.Add(cb);

      // Export needs a current project whose exact type is not StartProject.
      cb = new CommandBinding(TeachBenchCommands.ExportProject,
        (sender, e) =>
          (ExportProjectRequest as InteractionRequest<Notification>).Raise(null),
        (sender, e) =>
        {
          var pm = ServiceLocator.Current.GetInstance<ProjectManager>();
          e.CanExecute = pm.Current != null && pm.Current.GetType() != typeof(StartProject);
        });
      CommandBindings.Add(cb);

      cb = new CommandBinding(TeachBenchCommands.ImportProject, (sender, e) =>
      {
        (ImportProjectRequest as InteractionRequest<Notification>).Raise(null);
      });
      CommandBindings.Add(cb);
    }

    /// <summary>
    /// Reads the localized labels and tooltips again after a language switch. WindowTitle and
    /// WindowToolTip have no new value to set, so change notifications alone make bindings read
    /// them again, and WindowTitle's getter fetches the newly localized title.
    /// </summary>
    private void App_LanguageChangedEvent(object sender, EventArgs e)
    {
      MenuFileExit.Label = Localization.GetString("MenuFile_Exit_Header");
      MenuFileInfo.Label = Localization.GetString("MenuFile_Info_Header");
      MenuFileNew.Label = Localization.GetString("MenuFile_New_Header");
      MenuFileNew.ToolTipTitle = Localization.GetString("MenuFile_New_ToolTipTitle");
      MenuFileNew.ToolTipDescription = Localization.GetString("MenuFile_New_ToolTipDescription");
      MenuFileOpen.Label = Localization.GetString("MenuFile_Open_Header");
      MenuFileOpen.ToolTipTitle = Localization.GetString("MenuFile_Open_ToolTipTitle");
      MenuFileOpen.ToolTipDescription = Localization.GetString("MenuFile_Open_ToolTipDescription");
      MenuFileOptions.Label = Localization.GetString("MenuFile_Options_Header");
      MenuFileOptions.ToolTipTitle = Localization.GetString("MenuFile_Options_ToolTipTitle");
      MenuFileOptions.ToolTipDescription = Localization.GetString("MenuFile_Options_ToolTipDescription");

      MenuHomeCopy.Label = Localization.GetString("MenuHome_Copy_Header");
      MenuHomeCopy.ToolTipTitle = Localization.GetString("MenuHome_Copy_ToolTipTitle");
      MenuHomeCopy.ToolTipDescription = Localization.GetString("MenuHome_Copy_ToolTipDescription");
      MenuHomeCut.Label = Localization.GetString("MenuHome_Cut_Header");
      MenuHomeCut.ToolTipTitle = Localization.GetString("MenuHome_Cut_ToolTipTitle");
      MenuHomeCut.ToolTipDescription = Localization.GetString("MenuHome_Cut_ToolTipDescription");
      MenuHomePaste.Label = Localization.GetString("MenuHome_Paste_Header");
      MenuHomePaste.ToolTipTitle = Localization.GetString("MenuHome_Paste_ToolTipTitle");
      MenuHomePaste.ToolTipDescription = Localization.GetString("MenuHome_Paste_ToolTipDescription");
      MenuHomePasteToImagePool.Label = Localization.GetString("MenuHome_Paste_To_Image_Pool_Header");
      MenuHomePasteToImagePool.ToolTipTitle = Localization.GetString("MenuHome_Paste_To_Image_Pool_ToolTipTitle");
      MenuHomePasteToImagePool.ToolTipDescription = Localization.GetString("MenuHome_Paste_To_Image_Pool_ToolTipDescription");

      MenuHomeZoom.Label = Localization.GetString("MenuHome_Zoom_Header");
      MenuHomeZoom.ToolTipTitle = Localization.GetString("MenuHome_Zoom_ToolTipTitle");
      MenuHomeZoom.ToolTipDescription = Localization.GetString("MenuHome_Zoom_ToolTipDescription");
      MenuHomeZoomStretch.Label = Localization.GetString("MenuHome_ZoomStretch_Header");
      MenuHomeZoomStretch.ToolTipTitle = Localization.GetString("MenuHome_ZoomStretch_ToolTipTitle");
      MenuHomeZoomStretch.ToolTipDescription = Localization.GetString("MenuHome_ZoomStretch_ToolTipDescription");
      MenuHomeZoomIn.Label = Localization.GetString("MenuHome_ZoomIn_Header");
      MenuHomeZoomIn.ToolTipTitle = Localization.GetString("MenuHome_ZoomIn_ToolTipTitle");
      MenuHomeZoomIn.ToolTipDescription = Localization.GetString("MenuHome_ZoomIn_ToolTipDescription");
      MenuHomeZoomOut.Label = Localization.GetString("MenuHome_ZoomOut_Header");
      MenuHomeZoomOut.ToolTipTitle = Localization.GetString("MenuHome_ZoomOut_ToolTipTitle");
      MenuHomeZoomOut.ToolTipDescription = Localization.GetString("MenuHome_ZoomOut_ToolTipDescription");
      MenuHomeAcqStart.Label = Localization.GetString("MenuHome_AcqStart_Header");
      MenuHomeAcqStart.ToolTipTitle = Localization.GetString("MenuHome_AcqStart_ToolTipTitle");
      MenuHomeAcqStart.ToolTipDescription = Localization.GetString("MenuHome_AcqStart_ToolTipDescription");
      MenuHomeAcqStop.Label = Localization.GetString("MenuHome_AcqStop_Header");
      MenuHomeAcqStop.ToolTipTitle = Localization.GetString("MenuHome_AcqStop_ToolTipTitle");
      MenuHomeAcqStop.ToolTipDescription = Localization.GetString("MenuHome_AcqStop_ToolTipDescription");
      MenuHomeAcqSnapshot.Label = Localization.GetString("MenuHome_AcqSnapshot_Header");
      MenuHomeAcqSnapshot.ToolTipTitle = Localization.GetString("MenuHome_AcqSnapshot_ToolTipTitle");
      MenuHomeAcqSnapshot.ToolTipDescription = Localization.GetString("MenuHome_AcqSnapshot_ToolTipDescription");

      MenuImagePoolToMaskImage.Label = Localization.GetString("MenuImagePool_ToMaskImage_Header");
      MenuImagePoolToMaskImage.ToolTipTitle = Localization.GetString("MenuImagePool_ToMaskImage_ToolTipTitle");
      MenuImagePoolToMaskImage.ToolTipDescription = Localization.GetString("MenuImagePool_ToMaskImage_ToolTipDescription");
      MenuImagePoolCloneImage.Label = Localization.GetString("MenuImagePool_CloneImage_Header");
      MenuImagePoolCloneImage.ToolTipTitle = Localization.GetString("MenuImagePool_CloneImage_ToolTipTitle");
      MenuImagePoolCloneImage.ToolTipDescription = Localization.GetString("MenuImagePool_CloneImage_ToolTipDescription");

      MenuMaskEditorTool.Label = Localization.GetString("MenuMaskEditor_Tool_Header");
      MenuMaskEditorTool.ToolTipTitle = Localization.GetString("MenuMaskEditor_Tool_ToolTipTitle");
      MenuMaskEditorTool.ToolTipDescription = Localization.GetString("MenuMaskEditor_Tool_ToolTipDescription");
      MenuMaskEditorDraw.Label = Localization.GetString("MenuMaskEditor_ToolDraw_Header");
      MenuMaskEditorDraw.ToolTipTitle = Localization.GetString("MenuMaskEditor_ToolDraw_ToolTipTitle");
      MenuMaskEditorDraw.ToolTipDescription = Localization.GetString("MenuMaskEditor_ToolDraw_ToolTipDescription");
      MenuMaskEditorErase.Label = Localization.GetString("MenuMaskEditor_ToolErase_Header");
      MenuMaskEditorErase.ToolTipTitle = Localization.GetString("MenuMaskEditor_ToolErase_ToolTipTitle");
      MenuMaskEditorErase.ToolTipDescription = Localization.GetString("MenuMaskEditor_ToolErase_ToolTipDescription");
      MenuHelp.ToolTipTitle = Localization.GetString("Menu_Help_ToolTipTitle");
      MenuHelp.ToolTipDescription = Localization.GetString("Menu_Help_ToolTipDescription");

      #region Notifications
      OnPropertyChanged(() => WindowTitle);
      OnPropertyChanged(() => WindowToolTip);
      #endregion
    }
    #endregion

    /// <summary>
    /// CanExecute of ClosingCommand, so returning false stops the window from closing. PrepareClose
    /// runs before the dirty check. A dirty project prompts: Cancel keeps the window open, Yes
    /// saves the project and its companion data and then closes, and Discard closes without saving.
    /// </summary>
    private bool CanClose()
    {
      if (ProjectManager.Current != null)
      {
        ProjectManager.Current.PrepareClose();

        if (ProjectManager.Current.IsDirty)
        {
          switch (ShowSaveWindowDialog())
          {
            case SaveWindowResult.Cancel:
              return false;
            case SaveWindowResult.Yes:
              ProjectManager.Current.Save();

              SaveCompanionData();
              break;
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Unhooks the project events before clearing the current project, so setting Current to null
    /// at shutdown never reaches this class's ProjectChanging handler and its save prompt.
    /// </summary>
    private void MainView_Closed()
    {
      ProjectManager.ProjectChanging -= ProjectManager_ProjectChanging;
      ProjectManager.ProjectChanged -= ProjectManager_ProjectChanged;

      ProjectManager.Current = null;
    }

    /// <summary>
    /// Handles a pending project switch; only a dirty old project prompts. Cancel sets e.Cancel to
    /// refuse the switch. Yes saves the old project and then the companion data. Discard lets the
    /// switch go ahead unsaved.
    /// </summary>
    private void ProjectManager_ProjectChanging(object sender, ProjectChangeEventArgs e)
    {
      if (e.OldProject != null)
      {
        if (e.OldProject.IsDirty)
        {
          switch (ShowSaveWindowDialog())
          {
            case SaveWindowResult.Cancel:
              e.Cancel = true;
              break;
            case SaveWindowResult.Yes:
              e.OldProject.Save();
              SaveCompanionData();
              break;
          }
        }
      }
    }

    /// <summary>
    /// Selects the recent-project entry whose path equals the new project's folder plus name. The
    /// selection is cleared for no project, the start project, or a project not in the list. The
    /// title shows the project name, and the tooltip its full path, made absolute with GetFullPath.
    /// With no name, the title falls back to the bare application title and the tooltip is empty.
    /// </summary>
    private void ProjectManager_ProjectChanged(object sender, ProjectChangeEventArgs e)
    {
      if (e.NewProject == null || e.NewProject is StartProject)
      {
        RecentProjectGallery.SelectedValue = null;
      }
      else
      {
        RecentlyUsedFileInfo recent = RecentProjects.FirstOrDefault((d) => d.Path == Path.Combine(e.NewProject.LocationFolder, e.NewProject.Name));
        RecentProjectGallery.SelectedValue = recent;
      }

      WindowTitle = e.NewProject?.Name ?? string.Empty;

      if (string.IsNullOrEmpty(e.NewProject?.Name))
      {
        WindowToolTip = string.Empty;
      }
      else
      {
        WindowToolTip = Localization.GetString("ProjectIdentifier") + ": " + Path.GetFullPath(Path.Combine(e.NewProject.LocationFolder, e.NewProject.Name));
      }
    }

    /// <summary>
    /// Asks whether to save a dirty project and maps the answer: Confirmed null is Cancel, true is
    /// Yes, and false is Discard. The result starts as Cancel and is read right after Raise, so if
    /// the callback has not run by then, the answer counts as Cancel.
    /// </summary>
    public SaveWindowResult ShowSaveWindowDialog()
    {
      SaveWindowResult result = SaveWindowResult.Cancel;

      (ProjectDirtyRequest as InteractionRequest<CancelableConfirmation>).Raise(new CancelableConfirmation(), c =>
      {
        if (c.Confirmed == null)
        {
          result = SaveWindowResult.Cancel;
        }
        else if (c.Confirmed.Value)
        {
          result = SaveWindowResult.Yes;
        }
        else
        {
          result = SaveWindowResult.Discard;
        }

      });

      return result;
    }

    /// <summary>
    /// Loads each dropped file through FileLoadCommand, in drop order. A drop without file data, or
    /// any failure while loading, is swallowed, and the event is marked handled either way.
    /// </summary>
    private void Drop_File(DragEventArgs e)
    {
      try
      {
        foreach (string path in (string[])e.Data.GetData(DataFormats.FileDrop, false))
        {
          FileLoadCommand.Execute(path);
        }
      }
      catch
      { }
      finally
      {
        e.Handled = true;
      }
    }

    /// <summary>
    /// Sets the drag effect. Each path that is not an image, ".avi", MPEG or driver file counts as
    /// unsupported, since it may be a project. One such file with any number of images gives 1 and
    /// allows Copy; two or more give None. A drag without file data, or any exception, also gives
    /// None.
    /// </summary>
    private void Drag_Over(DragEventArgs e)
    {
      try
      {
        string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
        if (paths != null)
        {
          int notSupportedFileCount = 0;
          foreach (string path in paths)
          {
            if (!(ImageSourceCreator.IsImageFile(path)
            || Path.GetExtension(path) == ".avi"
            || Settings.Default.FileExtensionVideoMpeg.Contains(Path.GetExtension(path))
            || Settings.Default.FileExtensionDriver.Contains(Path.GetExtension(path))))
            {
              notSupportedFileCount++;
            }
          }

          if (notSupportedFileCount >= 2)//a project file can not be dropped in with other files
          {
            e.Effects = DragDropEffects.None;
          }
          else
          {
            e.Effects = DragDropEffects.Copy;
          }
        }
        else
        {
          e.Effects = DragDropEffects.None;
        }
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
  }
}
