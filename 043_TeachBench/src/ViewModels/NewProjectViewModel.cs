using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using System.Windows.Input;
using TeachBench.Base;
using TeachBench.Base.Interactivity;
using TeachBench.Models;
using TeachBench.ViewModels;

namespace TeachBench.ViewModels
{
    /// <summary>
    /// Presents a dialog that allows the user to select a project type as well as its localtion and name.
    /// </summary>
    [Export]
    public class NewProjectViewModel : BindableBase
    {
        /// <summary>
        /// Filename, that was auto-generated on an earlier basis.
        /// </summary>
        string _oldDefaultName = null;

        /// <summary>
        /// Gets the <see cref="AvailableProjectModules"/> holding all know Project types.
        /// </summary>
        [Import]
        public AvailableProjectModules AvailableProjectModules { get; private set; }

        /// <summary>
        /// Gets the <see cref="MainViewModel"/> that serves us and allows us to display information to the user.
        /// </summary>
        [Import]
        MainViewModel MainViewModel { get; set; }

        /// <summary>
        /// Gets the <see cref="IModuleManager"/> holding all locally loaded modules.
        /// </summary>
        [Import]
        IModuleManager ModuleManager { get; set; }

        /// <summary>
        /// Gets the <see cref="ProjectManager"/> holding the current <see cref="IProject"/>.
        /// </summary>
        [Import]
        ProjectManager ProjectManager { get; set; }

        #region ConfirmCommand
        private DelegateCommand _confirmCommand;

        /// <summary>
        /// Gets the command for confirming the dialog and accepting all the information the user has chosen.
        /// </summary>
        public ICommand ConfirmCommand { get { return _confirmCommand; } }

        /// <summary>
        /// Gets the command, that is invoced, when the user double clicks an entry of the <see cref="AvailableProjectModules.ProjectModules"/> collection.
        /// </summary>
        public ICommand ConfirmDClickCommand { get; private set; }
        #endregion ConfirmCommand

        #region ProjectLocationFolder
        private string _projectLocationFolder;

        /// <summary>
        /// Gets or sets the folder, in which the Project will be created.
        /// </summary>
        public string ProjectLocationFolder
        {
            get { return _projectLocationFolder; }
            set
            {
                if (SetProperty(ref _projectLocationFolder, value))
                {
                    _confirmCommand?.RaiseCanExecuteChanged();
                }
            }
        }
        #endregion ProjectLocationFolder

        #region ProjectName
        private string _projectName;

        /// <summary>
        /// Gets or sets the name of the Project to be created. This
        /// is combined with the <see cref="ProjectLocationFolder"/> to
        /// make a fully qualified filename. E.g. "ComputerScience"
        /// is combined with the default folder to "Documents\TeachBench\ComputerScience".
        /// </summary>
        public string ProjectName
        {
            get { return _projectName; }
            set
            {
                if (SetProperty(ref _projectName, value))
                {
                    _confirmCommand?.RaiseCanExecuteChanged();
                }
            }
        }
        #endregion ProjectName

        /// <summary>
        /// Gets all known Project types.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ProjectModuleInfo> Projects
        {
            get { return AvailableProjectModules.ProjectModules; }
        }

        #region SelectedProject
        private ProjectModuleInfo _selectedProject;

        /// <summary>
        /// Gets or sets the selected Project type from the <see cref="Projects"/> collection.
        /// </summary>
        public ProjectModuleInfo SelectedProject
        {
            get { return _selectedProject; }
            set { SetProperty(ref _selectedProject, value); }
        }
        #endregion SelectedProject

        /// <summary>
        /// Gets the <see cref="IInteractionRequest"/> for closing the view <see cref="TeachBench.Views.NewProjectView"/>.
        /// </summary>
        public IInteractionRequest CloseRequest { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NewProjectViewModel"/> class.
        /// </summary>
        public NewProjectViewModel()
        {
            // The default folder comes from a localized resource appended to the user's documents
            // folder, so the starting location follows the UI language.
            ProjectLocationFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Application.Current.FindResource("DefaultProjectLocation").ToString());
            if (!Directory.Exists(ProjectLocationFolder))
            {
                // A folder that cannot be created is not fatal here; the user can still pick
                // another location, and the project's own New call sees the problem later.
                try
                {
                    Directory.CreateDirectory(ProjectLocationFolder);
                }
                catch
                {
                    // Ignored
                }
            }
            CloseRequest = new InteractionRequest<Notification>();
            // Only the button command has a can-execute check; it is re-evaluated whenever the
            // name or folder changes.
            _confirmCommand = new DelegateCommand(ConfirmDialog, CanConfirmDialog);
            // The double-click command has no can-execute check, so ConfirmDialog must guard
            // against a missing selection itself.
            ConfirmDClickCommand = new DelegateCommand(ConfirmDialog);
            // Subscribed after the initial folder is set, so the first default name is generated
            // when a project type is first selected.
            PropertyChanged += NewProjectViewModel_PropertyChanged;
        }

        /// <summary>
        /// Determines, whether the dialog can be confirmed currently.
        /// </summary>
        /// <returns><c>true</c>, if the dialog can be confirmed, <c>false</c> otherwise.</returns>
        bool CanConfirmDialog()
        {
            return
                SelectedProject != null &&
                ProjectName != null && ProjectName.Length > 0 &&
                ProjectLocationFolder != null && ProjectLocationFolder.Length > 0;
        }

        /// <summary>
        /// Closes this dialog.
        /// </summary>
        void CloseView()
        {
            (CloseRequest as InteractionRequest<Notification>).Raise(null);
        }

        /// <summary>
        /// Confirms this dialog and accepts all information the user has chosen.
        /// </summary>
        void ConfirmDialog()
        {
            // Reached from the double-click command, which may fire with no project type selected.
            if (SelectedProject == null)
            {
                return;
            }

            // Declared first and assigned afterwards so the handler can refer to itself and
            // unsubscribe after one use.
            string moduleName = SelectedProject.ModuleInfo.ModuleName;
            EventHandler<LoadModuleCompletedEventArgs> moduleLoadCompleted = null;
            moduleLoadCompleted = (sender, e) =>
            {
                // Completions of other modules are skipped; once the selected module completes,
                // the handler unsubscribes so a later load cannot run it again.
                if (e.ModuleInfo.ModuleName != moduleName)
                {
                    return;
                }
                ModuleManager.LoadModuleCompleted -= moduleLoadCompleted;

                Exception error = e.Error;
                if (error == null)
                {
                    try
                    {
                        // The project instance is looked up under the module name, so each project
                        // module must register its IProject export under that same name.
                        IProject prj = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<TeachBench.Base.IProject>(e.ModuleInfo.ModuleName);
                        prj.New(ProjectLocationFolder, ProjectName);
                        // The manager may refuse or replace the new project; the dialog only
                        // closes when the assignment actually took effect.
                        ProjectManager.Current = prj;
                        if (ProjectManager.Current == prj)
                        {
                            CloseView();
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                }
                if (error != null)
                {
                    MainViewModel.ShowMessage(NotificationIcon.Error, Localization.GetString("NewProjectWindow_ErrorHeader"), error.Message);
                }
            };
            // An already initialized module is not loaded again; the handler is invoked directly
            // with a synthetic completion that carries no error.
            if (SelectedProject.ModuleInfo.State == ModuleState.Initialized)
            {
                moduleLoadCompleted(ModuleManager, new LoadModuleCompletedEventArgs(SelectedProject.ModuleInfo, null));
            }
            else
            {
                // Subscribed before LoadModule so that a load completing synchronously is not
                // missed.
                ModuleManager.LoadModuleCompleted += moduleLoadCompleted;
                ModuleManager.LoadModule(SelectedProject.ModuleInfo.ModuleName);
            }
        }

        /// <summary>
        /// Generates a default name for a Project with the given project type in the specified location.
        /// This name does not yet contain the location.
        /// </summary>
        /// <param name="location">The location, where the new project will be created.</param>
        /// <param name="projectType">Information about the type of Project to be created.</param>
        /// <returns>Filename of the new project (without folder) that is as unique in the given location as possible.</returns>
        static string GenerateDefaultName(string location, ProjectModuleInfo projectType)
        {
            if (projectType == null)
            {
                // With no project type there is nothing to name; the empty result leaves
                // ProjectName empty, which keeps confirming disabled.
                return "";
            }

            int i = 1;
            // Uses the first extension of the first open filter; a module without any would throw
            // here.
            string extension = "." + projectType.FileOpenExtensions[0].Extensions[0];
            string proposal = projectType.ToString().Replace(" ", "");
            do
            {
                // Numbering starts at 1 and counts up until no file exists, e.g. "Image Project"
                // becomes "ImageProject1", or "ImageProject2" if "ImageProject1" plus the
                // extension is already taken.
                proposal = projectType.ToString().Replace(" ", "") + (i++).ToString();
            }
            while (File.Exists(System.IO.Path.Combine(location, proposal + extension)));

            return proposal;
        }

        /// <summary>
        /// Updates the <see cref="ProjectName"/> in reaction to the selected project type and location.
        /// </summary>
        /// <param name="sender">The sender of the notification.</param>
        /// <param name="e">Information about the notification.</param>
        void NewProjectViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(SelectedProject):
                case nameof(ProjectLocationFolder):
                    UpdateProjectName();
                    break;
            }
        }

        /// <summary>
        /// Generated a new default name and updates the <see cref="ProjectName"/>.
        /// </summary>
        void UpdateProjectName()
        {
            // Only overwrites a name the user has not edited: it must still equal the last
            // generated one, or be empty, or never have been generated.
            if (_oldDefaultName == null || _oldDefaultName == ProjectName || ProjectName.Length == 0)
            {
                var newName = GenerateDefaultName(ProjectLocationFolder, SelectedProject);
                ProjectName = newName;
                _oldDefaultName = newName;
            }
        }
    }
}
