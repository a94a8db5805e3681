/*
 * Pairs a Prism module description with the project information that module provides. Every
 * project-info member is forwarded to the wrapped IProjectInfo, so a list of these can be filtered
 * by file extension or shown by name, as the module extensions do. Access to the module itself
 * stays available through ModuleInfo. Neither argument is checked for null. A null project info
 * only fails when a forwarded member or ToString is used.
 */
namespace TeachBench.Models
{
    using System.Collections.ObjectModel;
    using Microsoft.Practices.Prism.Modularity;
    using System.Windows.Media.Imaging;
    using Base;

    /// <summary>
    /// Provides information about a project assembly module.
    /// </summary>
    public class ProjectModuleInfo : IProjectInfo
    {
        #region Constructors
        /// <summary>
        /// Creates a project assembly module info item.
        /// </summary>
        /// <param name="projectInfo"></param>
        /// <param name="moduleInfo"></param>
        public ProjectModuleInfo(
            IProjectInfo projectInfo,
            ModuleInfo moduleInfo)
        {
            this.ModuleInfo = moduleInfo;
            // Held only to forward reads, and never replaced after construction.
            this.projectInfo_ = projectInfo;
        }
        #endregion Constructors

        #region Methods
        public override string ToString()
        {
            // Displays as the wrapped project info, so lists and combo boxes show the project's
            // text, not the module's.
            return projectInfo_.ToString();
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// The module's info
        /// </summary>
        public ModuleInfo ModuleInfo { get; private set; }

        public string Name => projectInfo_.Name;

        public string Description => projectInfo_.Description;

        public string Category => projectInfo_.Category;

        /// <summary>
        /// Read by ModuleInfoExtensions when the file browser is in Open mode, and
        /// FileSaveExtensions when it is in Save mode.
        /// </summary>
        public ReadOnlyCollection<FileNameExtensions> FileOpenExtensions => projectInfo_.FileOpenExtensions;

        public ReadOnlyCollection<FileNameExtensions> FileSaveExtensions => projectInfo_.FileSaveExtensions;

        public BitmapSource ProjectIcon => projectInfo_.ProjectIcon;

        public string FileOpenFilterString => projectInfo_.FileOpenFilterString;

        public string FileSaveFilterString => projectInfo_.FileSaveFilterString;

        public string FallbackHelpKeyword => projectInfo_.FallbackHelpKeyword;
        #endregion Properties

        #region Data
        private IProjectInfo projectInfo_;
        #endregion Data
    }
}
