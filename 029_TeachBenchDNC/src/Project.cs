using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Ribbon;
using TeachBench.Base;
using TeachBench.Base.Progress;
using TeachBench.DNC.Models;
using TeachBench.DNC.Views;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;

namespace TeachBench.DNC
{
    /// <summary>
    /// NonShared creation gives each opened project its own instance.
    /// </summary>
    [Export( DNCModule.Name, typeof( IProject ) )]
    [PartCreationPolicy( CreationPolicy.NonShared )]
    public class Project : IProject
    {
        /// <summary>
        /// key to recall the current project instance inside the Project Module.
        /// </summary>
        public const string CURRENTPROJECTNAME = "Teach.DNC.CurrentProject";

        /// <summary>
        /// DNC project class
        /// </summary>
        public DNCProject DNCProj { get; private set; }

        /// <summary>
        /// reference to view showing samples
        /// </summary>
        public SamplesView SamplesView { get; private set; }

        /// <summary>
        /// reference to view for displaying and editing a sample
        /// </summary>
        public SampleView SampleView { get; private set; }

        /// <summary>
        /// project module's top region.
        /// </summary>
        public IRegion ProjectTopRegion { get; private set; }

        /// <summary>
        /// project module's left region
        /// </summary>
        public IRegion ProjectLeftRegion { get; private set; }

        /// <summary>
        /// project module's detail region
        /// </summary>
        public IRegion ProjectDetailRegion { get; private set; }

        /// <summary>
        /// status region
        /// </summary>
        public IRegion StatusRegion { get; private set; }

        /// <summary>
        /// reference to the DNC ribbon tab.
        /// </summary>
        public RibbonTab DNCRibbonTab { get; private set; }

        [Import( typeof( IStatusReporter ) )]
        public IStatusReporter StatusReporter { get; private set; }

        /// <summary>
        /// region manager
        /// </summary>
        [Import( RequiredCreationPolicy = CreationPolicy.Shared )]
        public IRegionManager RegionManager { get; private set; }

        /// <summary>
        /// reference to the project info object
        /// </summary>
        [Import( DNCModule.Name )]
        public IProjectInfo Info { get; private set; }

        /// <summary>
        /// is set, if the project has unsaved changes.
        /// </summary>
        public bool IsDirty { get; private set; }

        /// <summary>
        /// composition catalog, used during presentation.
        /// </summary>
        [Import]
        public AggregateCatalog Catalog { get; private set; }

        /// <summary>
        /// location (folder) where the project file is stored.
        /// </summary>
        public string LocationFolder { get; set; }

        /// <summary>
        /// name of the project file containing the project's main data.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// event handler invoked after project view has been presented.
        /// </summary>
        public event EventHandler Presented;

        /// <summary>
        /// event handler invoked before project is closed.
        /// </summary>
        public event EventHandler Closing;

        /// <summary>
        /// event handler invoked after project is closed.
        /// </summary>
        public event EventHandler Closed;

        #region methods needed for IProject

        /// <summary>
        /// Tears down in reverse of Present: ribbon tab, then views, then the native project, then
        /// the Closed event.
        /// </summary>
        public void Close()
        {
            // remove project's direct ribbon addition
            ServiceLocator.Current.GetInstance<IMainView>().Ribbon.Items.Remove( DNCRibbonTab );

            // clear project's regions
            ProjectDetailRegion.Deactivate( SampleView );
            ProjectTopRegion.Deactivate( SamplesView );

            // Releases the DNCProject; it must not be used after Close.
            DNCProj.Dispose();

            // fire closed event
            Closed?.Invoke( this, EventArgs.Empty );

        }

        public Task ExportAsync( string folder )
        {
            // Import and export are not supported for this project type.
            throw new NotSupportedException();
        }

        public Type GetCompanionDataType()
        {
            return typeof( CompanionData );
        }

        /// <summary>
        /// Creates a snapshot of the current find parameters on each call.
        /// </summary>
        public ICompanionData GetGetcompanionData()
        {
            return new CompanionData();
        }

        public Task ImportAsync( string folder )
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Synchronous so LoadAsync can run it on a worker thread; a loaded project starts clean.
        /// </summary>
        public void Load( string path )
        {
            DNCProj = DNCProject.FromFile( path );
            LocationFolder = Path.GetDirectoryName( path );
            Name = Path.GetFileName( path );
            IsDirty = false;
        }

        public async Task LoadAsync( string path )
        {
            ProgressManager.Show();
            try
            {
                await Task.Run( () =>
                {
                    Load( path );
                } );
                // Reached only if loading succeeded; a failure propagates after the progress
                // display is hidden.
                StatusReporter.ReportStatus( string.Format( Localization.GetString( "DNC_Status_ProjectLoaded" ), path ) );

            }
            finally
            {
                ProgressManager.Hide();
            }
        }

        /// <summary>
        /// Marks the project dirty immediately, since a new project has never been saved.
        /// </summary>
        public void New( string folder, string name )
        {
            LocationFolder = folder;
            Name = name;
            IsDirty = true;

            // request CAD Model file etc. 
            NewDNCProjectView view = ServiceLocator.Current.GetInstance<NewDNCProjectView>();
            view.ShowDialog();
            // Closing the dialog without confirming yields null, which counts as cancel.
            if ( !view.DialogResult.GetValueOrDefault() )
            {
                // user did not set a model file and a resolution
                throw new OperationCanceledException();
            }

            // Model, resolution and fringe come from the dialog the user confirmed.
            DNCProj = new DNCProject( view.ViewModel.Model, view.ViewModel.Resolution, view.ViewModel.Fringe );
        }

        public void PrepareClose()
        {
            // dispatch close event to project model
            Closing?.Invoke( this, EventArgs.Empty );
            
        }

        /// <summary>
        /// Views are composed only once per instance, but a fresh ribbon tab is created on each
        /// call.
        /// </summary>
        public void Present()
        {
            // retrieve regions
            ProjectLeftRegion = RegionManager.Regions["ProjectLeftRegion"];
            ProjectTopRegion = RegionManager.Regions["ProjectTopRegion"];
            ProjectDetailRegion = RegionManager.Regions["ProjectDetailRegion"];

            // compose views and add them the corresponding regions
            CompositionContainer container = new CompositionContainer( Catalog );
            // Exports this instance under CURRENTPROJECTNAME so the composed views can import the
            // current project.
            AttributedModelServices.ComposeExportedValue( container, CURRENTPROJECTNAME, this );

            if ( SamplesView == null )
                SamplesView = container.ComposeAndAdd<SamplesView>( ProjectTopRegion );

            if ( SampleView == null )
                SampleView = container.ComposeAndAdd<SampleView>( ProjectDetailRegion );

            // set up the ribbon tab for this project

            DNCRibbonTab = new RibbonTab
            {
                Header = Localization.GetString( "DNC_RibbonTabTitle" ),
                KeyTip = Localization.GetString( "DNC_RibbonTabKeyTip" ),
                Tag = "DNC"
            };
            ServiceLocator.Current.GetInstance<IMainView>()
                .Ribbon.Items.Add( DNCRibbonTab );
            // Selecting the tab brings the project's ribbon commands to front.
            DNCRibbonTab.IsSelected = true;

            // fire presented event
            Presented?.Invoke( this, EventArgs.Empty );
        }

        public void Save()
        {
            // The project file path is the folder combined with the file name, e.g. "C:\p" and
            // "a.dnc" give "C:\p\a.dnc".
            string file = Path.Combine( LocationFolder, Name );
            DNCProj.Save( file );
            IsDirty = false;
        }

        public async Task SaveAsync()
        {
            ProgressManager.Show();
            try
            {
                await Task.Run( () =>
                {
                    Save();
                } );
                string foldername = Path.Combine( LocationFolder, Name );
                StatusReporter.ReportStatus( string.Format( Localization.GetString( "DNC_Status_ProjectSaved" ), foldername ) );

            }
            finally
            {
                ProgressManager.Hide();
            }
        }

        /// <summary>
        /// flags document as having an unsaved changes.
        /// </summary>
        public void SetDirtyFlag()
        {

            IsDirty = true;
        }

        /// <summary>
        /// Holds only one saved value, so nested suspend calls overwrite each other.
        /// </summary>
        private bool _suspendedDirtyFlag;
        /// <summary>
        /// suspend the dirty flag, i.e. store the current value until ResumeDirtyFlag() is called.
        /// </summary>
        public void SuspendDirtyFlag()
        {
            _suspendedDirtyFlag = IsDirty;
        }

        /// <summary>
        /// resume the dirty flag, i.e. - restore the stored value
        /// </summary>
        public void ResumeDirtyFlag()
        {
            IsDirty = _suspendedDirtyFlag;
        }

        #endregion
    }
}
