/*
 * Backs a dialog that imports an external project. The user picks a project type, a target
 * location folder, a name and a folder to import from; Confirm is enabled only when all four are
 * set. Confirming ensures the selected project module is loaded. It then resolves an IProject by
 * module name, imports from ImportLocationFolder, sets the project's location and name, and makes
 * it the current project. The view is hidden while the import and any error dialog run, shown
 * again afterwards, and closed only on success. The project name follows a generated default until
 * the user types a different one.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using System.IO;
using TeachBench.Models;
using System.Windows;
using System.Windows.Forms;
using System.Text;
using Application = System.Windows.Application;
using TeachBench.Base;
using TeachBench.Base.Interactivity;
using TeachBench.Extensions;

namespace TeachBench.ViewModels
{
    /// <summary>
    /// Represents a dialog view to import an external project.
    /// </summary>
    [Export]
    public class ImportProjectViewModel : BindableBase
    {
        /// <summary>
        /// The last name generated by UpdateProjectName; comparing ProjectName against it tells
        /// whether the user has edited the name.
        /// </summary>
        private string _oldDefaultName;
        private DelegateCommand _cancelCommand, _confirmCommand;
        private string _projectLocationFolder;
        private string _importLocationFolder;
        private string _projectName;
        private ProjectModuleInfo _selectedProject;

        /// <summary>
        /// Projects reads straight from this import, so it must be satisfied before Projects is
        /// read.
        /// </summary>
        [Import]
        public AvailableProjectModules AvailableProjectModules { get; private set; }

        [Import]
        private MainViewModel MainViewModel { get; set; }

        [Import]
        private IModuleManager ModuleManager { get; set; }

        [Import]
        private ProjectManager ProjectManager { get; set; }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand { get { return _cancelCommand; } }

        /// <summary>
        /// Gets the confirm command.
        /// </summary>
        public ICommand ConfirmCommand { get { return _confirmCommand; } }

        /// <summary>
        /// Gets the confirm double click command.
        /// </summary>
        public ICommand ConfirmDClickCommand { get; private set; }

        /// <summary>
        /// Gets or sets the input location folder.
        /// </summary>
        public string ProjectLocationFolder
        {
            get { return _projectLocationFolder; }
            set
            {
                if (SetProperty(ref _projectLocationFolder, value))
                {
                    // The null check is needed because the constructor sets ProjectLocationFolder
                    // before the commands exist. After that, any change re-evaluates
                    // CanConfirmDialog.
                    if (_confirmCommand != null)
                        _confirmCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the output location folder.
        /// </summary>
        public string ImportLocationFolder
        {
            get { return _importLocationFolder; }
            set
            {
                if (SetProperty(ref _importLocationFolder, value))
                {
                    if (_confirmCommand != null)
                        _confirmCommand.RaiseCanExecuteChanged();
                }
            }   
        }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        public string ProjectName
        {
            get { return _projectName; }
            set
            {
                if (SetProperty(ref _projectName, value))
                {
                    if (_confirmCommand != null)
                        _confirmCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Gets the list of all loaded projects.
        /// </summary>
        public ObservableCollection<ProjectModuleInfo> Projects { get { return AvailableProjectModules.ProjectModules; } }
        
        /// <summary>
        /// Gets or sets the currently selected project type.
        /// </summary>
        public ProjectModuleInfo SelectedProject
        {
            get { return _selectedProject; }
            // Raises no CanExecuteChanged itself. The PropertyChanged handler calls
            // UpdateProjectName, and that refreshes Confirm only if it changes ProjectName.
            set { SetProperty(ref _selectedProject, value); }
        }

        public IInteractionRequest CloseRequest { get; private set; }

        public IInteractionRequest HideRequest { get; private set; }

        public IInteractionRequest ShowRequest { get; private set; }

        /// <summary>
        /// The default location is the Personal folder combined with the DefaultProjectLocation
        /// resource. Failure to create it is ignored, so the dialog still opens.
        /// </summary>
        public ImportProjectViewModel()
        {
            // This assignment happens before the PropertyChanged handler is attached, so no
            // default name is generated yet.
            ProjectLocationFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), 
                Application.Current.FindResource("DefaultProjectLocation").ToString());

            if (!Directory.Exists(ProjectLocationFolder))
            {
                try
                {
                    Directory.CreateDirectory(ProjectLocationFolder);
                }
                catch
                {
                }
            }

            CloseRequest = new InteractionRequest<Notification>();
            HideRequest = new InteractionRequest<Notification>();
            ShowRequest = new InteractionRequest<Notification>();

            // The Confirm button is gated by CanConfirmDialog. The double-click command has no
            // such check, and ConfirmDialog itself tests only SelectedProject.
            _confirmCommand = new DelegateCommand(ConfirmDialog, CanConfirmDialog);
            _cancelCommand = new DelegateCommand(()=> CloseView());

            ConfirmDClickCommand = new DelegateCommand(ConfirmDialog);

            // From here on, changes to SelectedProject or ProjectLocationFolder regenerate the
            // default name.
            PropertyChanged += ImportProjectViewModel_PropertyChanged;
        }

        private bool CanConfirmDialog()
        {
            return SelectedProject != null && !String.IsNullOrEmpty(ProjectName) 
                && !String.IsNullOrEmpty(ProjectLocationFolder) && !String.IsNullOrEmpty(ImportLocationFolder);
        }

        /// <summary>
        /// The three requests are raised with a null notification; the view's interaction triggers
        /// close, hide or show the window.
        /// </summary>
        private void CloseView()
        {
            (CloseRequest as InteractionRequest<Notification>).Raise(null);
        }

        private void HideView()
        {
            (HideRequest as InteractionRequest<Notification>).Raise(null);
        }

        private void ShowView()
        {
            (ShowRequest as InteractionRequest<Notification>).Raise(null);
        }

        /// <summary>
        /// The work is done in a LoadModuleCompleted handler. It is called directly when the module
        /// is already initialized; otherwise it runs when the module manager reports the load.
        /// </summary>
        private void ConfirmDialog()
        {
            if (SelectedProject == null)
                return;

            EventHandler<LoadModuleCompletedEventArgs> moduleLoadCompleted = null;
            // The module name is captured now because the handler may run later, after
            // SelectedProject has changed.
            string selectedModuleName = SelectedProject.ModuleInfo.ModuleName;
            // The handler ignores events of other modules and detaches itself on the selected
            // module's event, so it runs only once per confirmation.
            moduleLoadCompleted = async (sender, e) =>
            {
                if (e.ModuleInfo.ModuleName != selectedModuleName)
                    return;
                ModuleManager.LoadModuleCompleted -= moduleLoadCompleted;
                // Starts as the module-load error. It is replaced by any import exception, so one
                // error path handles both.
                var error = e.Error;
                HideView();
                try
                {
                    if (error == null)
                    {
                        try
                        {
                            // The IProject is resolved by the module name used as its contract
                            // key.
                            IProject newProject = ServiceLocator.Current.GetInstance<IProject>(e.ModuleInfo.ModuleName);

                            // LocationFolder and Name are set after ImportAsync completes. Current
                            // is assigned last, so the project becomes current only once fully set
                            // up.
                            await newProject.ImportAsync(ImportLocationFolder);
                            newProject.LocationFolder = ProjectLocationFolder;
                            newProject.Name = ProjectName;

                            ServiceLocator.Current.GetInstance<IStatusReporter>().ReportStatus(String.Format(Localization.GetString("ImportProjectWindow_ImportSuccess"), ImportLocationFolder));
                            ProjectManager.Current = newProject;
                        }
                        catch (OperationCanceledException)
                        {
                            // A cancelled import returns silently. The finally block still shows
                            // the view, but CloseView is skipped, so the dialog stays open.
                            return;
                        }
                        catch (Exception ex)
                        {
                            error = ex;
                        }
                    }

                    if(error != null)
                    {
                        // The message is the localized error text with the import folder set off
                        // by line breaks, followed by the exception message. The same text is
                        // offered for saving.
                        string message = String.Format(Localization.GetString("ImportProjectWindow_ImportError"),
                                Environment.NewLine + ImportLocationFolder + Environment.NewLine + Environment.NewLine) + error.Message;
                        bool dummy = false;
                        if (MainViewModel.ShowConfirmationDialog(Localization.GetString("ImportProjectWindow_ErrorHeader"),
                            Localization.GetString("ImportProjectWindow_ImportErrorSaveConfirmation"), message, DecoratedNotification.GetImageSourceForIconInfo(NotificationIcon.Error), ButtonSet.YesNo, ref dummy) == DialogResult.Yes)
                        {
                            // Failures of the save dialog or the write are shown as a message and
                            // do not escape the handler.
                            SaveFileDialog saveFileDialog = new SaveFileDialog();
                            saveFileDialog.Filter = "Text Files|*.txt";
                            try
                            {
                                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                                {
                                    // Overwrites any existing file (append false) and writes the
                                    // message as UTF-8.
                                    using (var sw = new StreamWriter(saveFileDialog.FileName, false, Encoding.UTF8))
                                    {
                                        sw.Write(message);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                MainViewModel.ShowMessage(NotificationIcon.Error, Localization.GetString("ImportProjectWindow_ErrorHeader"), ex.Message);
                            }
                        }
                    }
                }
                finally
                {
                    ShowView();
                }

                // Only a successful import closes the dialog; after an error it is shown again so
                // the user can retry.
                if (error == null)
                    CloseView();
            };

            // An initialized module gets synthetic completion args with no error. Otherwise the
            // handler is attached before LoadModule, so a completion raised during that call is
            // not missed.
            if (SelectedProject.ModuleInfo.State == ModuleState.Initialized)
            {
                moduleLoadCompleted(ModuleManager, new LoadModuleCompletedEventArgs(SelectedProject.ModuleInfo, null));
            }
            else
            {
                ModuleManager.LoadModuleCompleted += moduleLoadCompleted;
                ModuleManager.LoadModule(SelectedProject.ModuleInfo.ModuleName);
            }
        }

        /// <summary>
        /// The extension is the first extension of the type's first FileOpenExtensions entry. With
        /// a type whose ToString is "My Type" and extension "abc", it tries MyType1.abc,
        /// MyType2.abc and so on in the location, and returns the first name with no existing file.
        /// A null type gives "".
        /// </summary>
        private static string GenerateDefaultName(string location, ProjectModuleInfo projectType)
        {
            if (projectType == null)
                return "";

            int i = 1;
            string extension = "." + projectType.FileOpenExtensions[0].Extensions[0];
            string title = projectType.ToString().Replace(" ", "");
            string projectTitle;
            do
            {
                projectTitle = title + (i++).ToString();
            }
            while (File.Exists(Path.Combine(location, projectTitle + extension)));

            return projectTitle;
        }

        void ImportProjectViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Setting ProjectName from UpdateProjectName raises PropertyChanged again, but
                // that property is not handled here, so there is no recursion.
                case nameof(SelectedProject):
                case nameof(ProjectLocationFolder):
                    UpdateProjectName();
                    break;
            }
        }

        private void UpdateProjectName()
        {
            // Keeps a name the user typed. It returns only after a default has been generated and
            // the current name differs from it and is not empty. So with default "MyType1" and a
            // typed "Line", a type change keeps "Line", while clearing the name brings a fresh
            // default back.
            if (_oldDefaultName != null && _oldDefaultName != ProjectName && ProjectName.Length != 0)
                return;

            string defaultName = GenerateDefaultName(ProjectLocationFolder, SelectedProject);
            ProjectName = defaultName;
            _oldDefaultName = defaultName;
        }
    }
}
