using System.IO;
using System.Reflection;
using System.Windows;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.ServiceLocation;
using TeachBench.Base.Regions;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Modularity;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using TeachBench.Base;
using System.Windows.Controls.Ribbon;

namespace TeachBench
{
    internal class Bootstrapper : MefBootstrapper
    {
        /// <summary>
        /// Set once in the static constructor to a subfolder of the application directory named
        /// after the application.
        /// </summary>
        public static string ModulesDirectory { get; private set; }

        static Bootstrapper()
        {
            ModulesDirectory = Path.Combine(App.Directory, App.Name);
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();

            // Registers the container itself as an export, so parts can import the
            // CompositionContainer.
            AttributedModelServices.ComposeExportedValue(Container, Container);
        }

        protected override void ConfigureAggregateCatalog()
        {
            base.ConfigureAggregateCatalog();
            // The shell, base and core image processor assemblies are always in the catalog.
            // Plug-in modules come only from the directory scan below.
            this.AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Bootstrapper).Assembly));
            this.AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(TeachBench.Base.IProject).Assembly));
#if CORE_PROCESSORS
            this.AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(TeachBench.ImageProcessors.Core.ViewModels.ImageResizer).Assembly));
#endif
            // If the modules directory is missing or unreadable, startup goes on without plug-ins
            // instead of failing, and no error is reported.
            try
            {
                var directoryCatalog = new DirectoryCatalog(ModulesDirectory);
                this.AggregateCatalog.Catalogs.Add(directoryCatalog);
            }
            catch { }           
        }

        protected override RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            RegionAdapterMappings mappings = base.ConfigureRegionAdapterMappings();
            // Lets a Ribbon host a Prism region through RibbonRegionAdapter, which is resolved
            // from the container already configured at this point.
            mappings.RegisterMapping(typeof(Ribbon), ServiceLocator.Current.GetInstance<RibbonRegionAdapter>());
            return mappings;
        }

        protected override DependencyObject CreateShell()
        {
            return ServiceLocator.Current.GetInstance<MainWindow>();
        }

        protected override void InitializeShell()
        {
            Application.Current.MainWindow = this.Shell as Window;
            Application.Current.MainWindow.Show();
        }
    }
}
