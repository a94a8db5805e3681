/*
 * Holds the current project for the application as a single shared MEF export. Assigning Current
 * raises ProjectChanging first, and any handler can cancel the switch there. If it is not
 * cancelled, the old project is closed, the new one presented and stored. The selection of the
 * shared recently-used-files view is then synced before ProjectChanged is raised. Both events get
 * the same args object, carrying the old and new project.
 */
namespace TeachBench.Models
{
    using System;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Windows.Data;
    using Microsoft.Practices.ServiceLocation;
    using TeachBench.Base;

    /// <summary>
    /// Project manager. Stores the current project.
    /// </summary>
    [Export]
    [Export(typeof(IProjectManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ProjectManager : IProjectManager
    {
        #region Properties
        public IProject Current { get => _current; set => SetCurrentProject(value); }
        #endregion Properties

        #region Events
        public event EventHandler<ProjectChangeEventArgs> ProjectChanging;
        public event EventHandler<ProjectChangeEventArgs> ProjectChanged;
        #endregion Events

        #region Methods
        protected void OnProjectChange(ProjectChangeEventArgs e)
        {
            if (ProjectChanging != null)
            {
                // Handlers can set Cancel on the shared args. SetCurrentProject reads that flag
                // after this returns.
                ProjectChanging(this, e);
            }
        }

        protected void OnProjectChanged(ProjectChangeEventArgs e)
        {
            if(ProjectChanged != null)
            {
                ProjectChanged(this, e);
            }
        }

        /// <summary>
        /// Sets the current project.
        /// </summary>
        /// <param name="project"></param>
        private void SetCurrentProject(IProject project)
        {
            // Assigning the project already current does nothing, so neither event is raised and
            // the project is not presented again.
            if (_current != project)
            {
                var args = new ProjectChangeEventArgs(_current, project);
                OnProjectChange(args);
                if (!args.Cancel)
                {
                    // close old project, present new project
                    if (_current != null)
                    {
                        // The old project is closed before the new one is presented, so the two
                        // never hold the shared view regions at once.
                        _current.Close();
                    }
                    if (project != null)
                    {
                        project.Present();
                    }
                    // Must be assigned before UpdateRecentFilesDefaultViewSource, which reads
                    // Current to find the matching recent entry.
                    _current = project;
                    UpdateRecentFilesDefaultViewSource();
                    OnProjectChanged(args);
                }
            }
        }

        public void UpdateRecentFilesDefaultViewSource()
        {
            var recentlyUsedFiles = ServiceLocator.Current.GetInstance<RecentlyUsedFiles>();

            RecentlyUsedFileInfo current = null;
            if (Current != null && Current.LocationFolder != null && Current.Name != null)
            {
                // The project file path is LocationFolder joined with Name. Both sides are
                // normalized with GetFullPath, so relative or differently written paths to the
                // same file still match.
                var fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(Current.LocationFolder, Current.Name));
                foreach (var fileInfo in recentlyUsedFiles)
                {
                    if (System.IO.Path.GetFullPath(fileInfo.Path) == fullPath)
                    {
                        current = fileInfo;
                        break;
                    }
                }
            }
            // If no entry matches, or there is no current project, current stays null and the view
            // is moved to no selection.
            CollectionViewSource.GetDefaultView(recentlyUsedFiles).MoveCurrentTo(current);
        }
        #endregion Methods

        #region Data
        private IProject _current;
        #endregion Data
    }
}
