/*
 * Keeps two parallel lists of the modules that export an IProjectInfo under their own module name,
 * and opens project files through them. Whenever MEF supplies a different module catalog, both
 * lists are cleared and rebuilt from it, and any module whose lookup fails is skipped. Opening a
 * file matches its extension against each module's FileOpenExtensions in list order, resolves an
 * IProject under the matching module's name, loads the file, and records the path as recently
 * used. Both lists are exported as ICollection so other parts can import them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.ServiceLocation;
using TeachBench.Base;
using TeachBench.Models;

namespace TeachBench
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AvailableProjectModules : BindableBase
    {
        /// <summary>
        /// Backing field for ModuleCatalog; it changes only through that property's setter, which
        /// triggers the rebuild.
        /// </summary>
        private IModuleCatalog _moduleCatalog;

        /// <summary>
        /// Entries come in catalog order, and that order decides which module wins when several
        /// accept the same extension.
        /// </summary>
        [Export(typeof(ICollection<ProjectModuleInfo>))]
        public ObservableCollection<ProjectModuleInfo> ProjectModules { get; private set; }

        [Export(typeof(ICollection<IProjectInfo>))]
        public ObservableCollection<IProjectInfo> Projects { get; private set; }

        public AvailableProjectModules()
        {
            this.ProjectModules = new ObservableCollection<ProjectModuleInfo>();
            this.Projects = new ObservableCollection<IProjectInfo>();
        }

        /// <summary>
        /// Clearing first keeps entries from piling up when the catalog is replaced. Items are
        /// added in pairs, so ProjectModules[i] and Projects[i] share the same IProjectInfo.
        /// </summary>
        private void ReEvaluate()
        {
            this.Projects.Clear();
            this.ProjectModules.Clear();

            foreach (var moduleInfo in this.ModuleCatalog.Modules)
            {
                try
                {
                    // The module name is used as the export contract name; a module with no such
                    // export throws here, and the catch skips it.
                    var projectInfo = ServiceLocator.Current.GetInstance<IProjectInfo>(moduleInfo.ModuleName);

                    if (projectInfo != null)
                    {
                        this.ProjectModules.Add(new ProjectModuleInfo(projectInfo, moduleInfo));
                        this.Projects.Add(projectInfo);
                    }
                }
                catch
                {
                    // This is just a catch-all for when the modules are returned but there is no
                    // IProjectInfo interface.
                    continue;
                }
            }
        }

        /// <summary>
        /// AllowRecomposition lets MEF assign this again later; the reference check in the setter
        /// means assigning the same catalog does not rebuild.
        /// </summary>
        [Import(AllowRecomposition = true)]
        private IModuleCatalog ModuleCatalog
        {
            get { return this._moduleCatalog; }
            set
            {
                if (this._moduleCatalog != value)
                {
                    this._moduleCatalog = value;
                    this.ReEvaluate();
                }
            }
        }        

        /// <summary>
        /// Throws when no module accepts the extension. The path is recorded as recently used only
        /// after LoadAsync completes, so a load that throws is not recorded.
        /// </summary>
        public async Task<IProject> CreateProjectFromFileAsync(string path)
        {
            var handler = this.FindProjectOpenHandler(path);
            if (handler == null)
            {
                throw new Exception(String.Format(Localization.GetString("OpenProjectWindow_NoExtensionHandler"), Path.GetExtension(path)));
            }
            var project = ServiceLocator.Current.GetInstance<IProject>(handler.ModuleInfo.ModuleName);
            await project.LoadAsync(path);
            ServiceLocator.Current.GetInstance<RecentlyUsedFiles>().AddEntry(path);
            return project;
        }

        /// <summary>
        /// Blocking counterpart of CreateProjectFromFileAsync, following the same steps in the same
        /// order.
        /// </summary>
        public IProject CreateProjectFromFile(string path)
        {
            var handler = this.FindProjectOpenHandler(path);

            if (handler == null)
            {
                throw new Exception(String.Format(Localization.GetString("OpenProjectWindow_NoExtensionHandler"), Path.GetExtension(path)));
            }

            var project = ServiceLocator.Current.GetInstance<IProject>(handler.ModuleInfo.ModuleName);
            project.Load(path);
            ServiceLocator.Current.GetInstance<RecentlyUsedFiles>().AddEntry(path);

            return project;
        }

        /// <summary>
        /// Returns the first module in list order that accepts the file's extension, or null when
        /// none does.
        /// </summary>
        public ProjectModuleInfo FindProjectOpenHandler(string fileName)
        {
            foreach (var projectModule in this.ProjectModules)
            {
                if (this.FindProjectHandler(fileName, projectModule.FileOpenExtensions))
                {
                    return projectModule;
                }
            }

            return null;
        }

        /// <summary>
        /// Example: "Scan.JPG" gives ".JPG", then "jpg", which must equal a stored extension
        /// exactly, so stored extensions only match when lowercase and without the dot. A name with
        /// no extension, such as "README" or "scan.", returns false.
        /// </summary>
        private bool FindProjectHandler(string fileName, ReadOnlyCollection<FileNameExtensions> extensions)
        {
            var extension = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }
            extension = extension.Substring(1).ToLower();

            foreach (var item in extensions)
            {
                foreach(var ext in item.Extensions)
                {
                    if (ext == extension)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
