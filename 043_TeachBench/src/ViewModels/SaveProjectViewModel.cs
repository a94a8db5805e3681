using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.ServiceLocation;
using TeachBench.Base;
using TeachBench.Base.Behaviors;
using TeachBench.Base.Interactivity;
using TeachBench.Extensions;
using TeachBench.Models;

namespace TeachBench.ViewModels
{
    /// <summary>
    /// The ViewModel for saving the <see cref="IProject"/>.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SaveProjectViewModel : ShowFileBrowserFilteredActionArgument
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SaveProjectViewModel()
            : base("All Files (*.*)|*.*")
        {
        }

        /// <summary>
        /// Saves the current Project, asking for a name and location if none has been set yet.
        /// </summary>
        public Task Save()
        {
            var projectManager = ServiceLocator.Current.GetInstance<ProjectManager>();
            // A project still missing a name or folder has never been saved, so the user is asked
            // for a file name.
            if (string.IsNullOrEmpty(projectManager.Current.Name) || string.IsNullOrEmpty(projectManager.Current.LocationFolder))
            {
                return SaveAs();
            }
            return Save(projectManager.Current);
        }

        /// <summary>
        /// Saves the Project under a new name.
        /// </summary>
        public async Task SaveAs()
        {
            var projectManager = ServiceLocator.Current.GetInstance<ProjectManager>();
            var mvm = ServiceLocator.Current.GetInstance<MainViewModel>();
            // The dialog filter comes from the current project type and replaces the catch-all
            // filter set in the constructor.
            Filter = projectManager.Current.Info.FileSaveFilterString;
            (mvm.SaveProjectRequest as InteractionRequest<Notification>).Raise(this);
            // An empty path means the dialog was cancelled; the project stays unchanged.
            if (string.IsNullOrEmpty(Path))
            {
                return;
            }
            projectManager.Current.LocationFolder = System.IO.Path.GetDirectoryName(Path);
            projectManager.Current.Name = System.IO.Path.GetFileName(Path);
            await Save(projectManager.Current);
        }

        /// <summary>
        /// Saves the current <see cref="IProject"/> with the given filename.
        /// </summary>
        /// <param name="prj">Project to be saved</param>
        async Task Save(IProject prj)
        {
            if (!prj.Info.FileSaveExtensions.Match(prj.Name))
            {
                // Adds the project type's first save extension when the chosen name does not
                // already match one, e.g. "Lesson" becomes "Lesson." plus that extension.
                prj.Name = prj.Name + "." + prj.Info.FileSaveExtensions[0].Extensions[0];
            }

            try
            {
                await prj.SaveAsync();
                // Companion data and the recent-files entry are only updated when the save
                // succeeded.
                ServiceLocator.Current.GetInstance<MainViewModel>().SaveCompanionData();
                RecentFiles.AddEntry(System.IO.Path.Combine(prj.LocationFolder, prj.Name));
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").ShowMessage(NotificationIcon.Error, Localization.GetString("SaveProject_ErrorHeader"), ex.Message);
            }
        }

        /// <inheritdoc/>
        public override async Task SetPath(string path)
        {
            base.Path = path;
            // Path is set synchronously; the yield only makes the method behave as a real async
            // operation.
            await Task.Yield();
        }

        #region RecentProjects
        /// <summary>
        /// Gets the collection of recently used projects from the <see cref="ServiceLocator"/>.
        /// </summary>
        [Import]
        public RecentlyUsedFiles RecentFiles { get; private set; }
        #endregion RecentProjects
    }
}
