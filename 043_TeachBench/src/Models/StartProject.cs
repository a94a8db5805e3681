using System;
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Regions;
using TeachBench.Base;
using System.Collections.Generic;
using TeachBench.Views;

namespace TeachBench.Models
{
    /// <summary>
    /// Exported as a named shared part, so every import of "Start" gets the same instance.
    /// </summary>
    [Export(ProjectName, typeof(IProject))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class StartProject : IProject
    {
        [Import] private StartView DetailView { get; set; }
        /// <summary>
        /// The shared region manager is needed, so that Present and Close act on the shell's own
        /// regions.
        /// </summary>
        [Import(RequiredCreationPolicy = CreationPolicy.Shared)] private IRegionManager RegionManager { get; set; }


        public const string ProjectName = "Start";

        /// <summary>
        /// Gets the companion data if there is any. The companion data might be named project settings.
        /// </summary>
        /// <returns>An instance of a class that implements the <see cref="ICompanionData"/> interface or <see langword="null"/>.</returns>
        public ICompanionData GetGetcompanionData()
        {
            return null;
        }

        /// <summary>
        /// Returns the companion data type, if one is provided or <see langword="null"/>.
        /// </summary>
        /// <returns></returns>
        public Type GetCompanionDataType()
        {
            return null;
        }

        /// <summary>
        /// Does nothing: the start page never becomes dirty, and IsDirty is always false.
        /// </summary>
        public void SetDirtyFlag()
        {
        }

        public void SuspendDirtyFlag()
        {
        }

        public void ResumeDirtyFlag()
        {
        }

        /// <summary>
        /// Gets or sets the project name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// A flag whether the project is dirty or not. 
        /// </summary>
        public bool IsDirty { get { return false; } }

        public event EventHandler Presented;
        /// <summary>
        /// Raises the <see cref="Presented"/> event.
        /// </summary>
        protected void OnPresented() { Presented?.Invoke(this, null); }

        /// <summary>
        /// Gets the info.
        /// </summary>
        public IProjectInfo Info { get { return null; } }

        public event EventHandler Closing;

        public event EventHandler Closed;

        [Import(typeof(IStatusReporter))]
        public IStatusReporter StatusReporter { get; private set; }

        public string LocationFolder { get; set; }

        /// <summary>
        /// Only raises Closing. Close does the real removal, and ProjectManager calls Close without
        /// calling this first.
        /// </summary>
        public void PrepareClose()
        {
            Closing?.Invoke(this, EventArgs.Empty);
        }

        public void New(string folder, string name)
        {
        }

        /// <summary>
        /// The async methods that do nothing yield once, so they still finish asynchronously.
        /// </summary>
        public async Task ExportAsync(string folder)
        {
            await Task.Yield();
            return;
        }

        public async Task ImportAsync(string folder)
        {
            await Task.Yield();
            return;
        }

        public void Load(string path)
        {
        }

        public async Task LoadAsync(string path)
        {
            await Task.Yield();
        }

        public async Task SaveAsync()
        {
            await Task.Yield();
        }

        /// <summary>
        /// Adds and activates the shared start view in the detail region, then reports ready.
        /// Presenting twice would add the same view again.
        /// </summary>
        public void Present()
        {
            var region = RegionManager.Regions["ProjectDetailRegion"];
            region.Add(DetailView);
            region.Activate(DetailView);

            this.OnPresented();
            StatusReporter.ReportStatus(Localization.GetString("ShellStatus_Ready"), TimeSpan.Zero);
        }

        /// <summary>
        /// Removes the view before Closed is raised. Removing a view that was never added throws.
        /// </summary>
        public void Close()
        {
            var region = RegionManager.Regions["ProjectDetailRegion"];
            region.Remove(DetailView);

            this.Closed?.Invoke(this, EventArgs.Empty);
        }

        public void Save()
        {
        }
    }
}
