/*
 * Drives opening a project file. It builds a dialog filter from the filters of all project
 * modules, picks exactly one module for the chosen file by extension and selected filter, resolves
 * that module's IProject, loads it and makes it current. After loading, companion data is loaded
 * through MainViewModel with the project's dirty flag suspended, and the file is added to the
 * recently used list.
 */
using TeachBench.Base.Behaviors;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading.Tasks;
using TeachBench.Base;
using TeachBench.Models;
using TeachBench.Extensions;

namespace TeachBench.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LoadProjectViewModel : ShowFileBrowserFilteredActionArgument
    {
        [ImportingConstructor]
        public LoadProjectViewModel(ICollection<ProjectModuleInfo> modules)
            : base("All Files (*.*)|*.*")
        {
            // With no modules the base filter "All Files (*.*)|*.*" stays and modules_ remains
            // null.
            if (modules == null || modules.Count == 0)
            {
                return;
            }

            string filter = String.Empty;
            foreach (var module in modules)
            {
                if (filter.Length > 0)
                {
                    filter += "|";
                }
                filter += module.FileOpenFilterString;
            }

            // Filter strings alternate description and pattern, so the odd indexes hold the
            // patterns. For example, modules giving "A (*.a)|*.a" and "B (*.b)|*.b" produce the
            // filter "A (*.a)|*.a|B (*.b)|*.b" and exts "*.a; *.b".
            string exts = String.Empty;
            var filterStrs = filter.Split('|');
            for (int i = 1; i < filterStrs.Length; i += 2)
            {
                if (exts.Length > 0)
                {
                    exts += "; ";
                }

                exts += filterStrs[i];
            }

            // A combined entry covering all module patterns is placed first, ahead of each
            // module's own entries.
            this.Filter = Localization.GetString("OpenProjectWindow_AllProjectFiles") + "|" + exts + "|" + filter;

            this.modules_ = modules;
        }
        private ICollection<ProjectModuleInfo> modules_;
        
        /// <summary>
        /// Does nothing when the path equals the current one. LoadProject reports its own errors,
        /// so the companion-data step and the Path update also run after a failed load. The ?.
        /// calls skip the dirty-flag bracketing when no project is current.
        /// </summary>
        public override async Task SetPath(string path)
        {
            if (this.Path != path)
            {
                await LoadProject(path);

                this.MainViewModel.ProjectManager.Current?.SuspendDirtyFlag();

                this.MainViewModel.LoadCompanionData();

                this.MainViewModel.ProjectManager.Current?.ResumeDirtyFlag();

                this.Path = path;
            }
        }

        [Import] // to make it available public to discover the currently active project
        public ProjectManager ProjectManager { get; private set; }

        [Import]
        public MainViewModel MainViewModel { get; private set; }

        [Import]
        public Models.RecentlyUsedFiles RecentlyUsed { get; private set; }

        private async Task LoadProject(string path)
        {
            try
            {
                string ext = System.IO.Path.GetExtension(path);
                string[] strs = this.Filter.Split('|');
                string preferredFilter = null;
                // FilterIndex is treated as 1-based. Index 1 is the combined entry and yields no
                // preference, index 2 selects strs[2]|strs[3] (the first module's pair), index 3
                // the second module's pair, and so on.
                if (FilterIndex > 1)
                {
                    preferredFilter = strs[(FilterIndex - 1) * 2] + "|" + strs[(FilterIndex - 1) * 2 + 1];
                }
                // Exactly one handling module is required; finding none or several throws, and the
                // catch turns either case into an error message.
                ProjectModuleInfo[] matches = modules_.FromFileNameAndFilter(ext, preferredFilter, FileBrowserMode.Open);
                if (matches == null || matches.Length < 1)
                    throw new Exception(string.Format(Localization.GetString("OpenProjectWindow_NoExtensionHandler"), ext));
                else if (matches.Length > 1)
                    throw new Exception(string.Format(Localization.GetString("OpenProjectWindow_AmbiguousHandler"), ext));

                // The project instance is resolved by the matching module's name and becomes
                // current only after LoadAsync completes.
                var project = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IProject>(matches[0].ModuleInfo.ModuleName);
                await project.LoadAsync(path);

                this.ProjectManager.Current = project;

                if (this.RecentlyUsed != null)
                {
                    this.RecentlyUsed.AddEntry(System.IO.Path.Combine(project.LocationFolder, project.Name));
                }
            }
            catch (Exception ex)
            {
                this.MainViewModel.ShowMessage(Base.Interactivity.NotificationIcon.Error, Localization.GetString("OpenProjectWindow_ErrorHeader"), ex.Message);
            }
        }
    }
}
