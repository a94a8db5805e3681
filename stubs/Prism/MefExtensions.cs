// Stand-in for Prism's Microsoft.Practices.Prism.MefExtensions: the bootstrapper that builds the
// MEF container, the service locator over it, the shell and the modules.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.MefExtensions
{
    /// <summary>Resolves services from a MEF container.</summary>
    public class MefServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly CompositionContainer _container;

        public MefServiceLocatorAdapter(CompositionContainer compositionContainer)
        {
            _container = compositionContainer;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            var exports = _container.GetExports(serviceType, null, key).ToList();
            if (exports.Count > 0)
                return exports[0].Value;
            throw new ActivationException("No export for " + serviceType.FullName + (key == null ? "" : " named \"" + key + "\""));
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _container.GetExports(serviceType, null, null).Select(e => e.Value).ToList();
        }
    }

    /// <summary>Starts a Prism application on a MEF container.</summary>
    public abstract class MefBootstrapper
    {
        protected ILoggerFacade Logger { get; set; }
        protected IModuleCatalog ModuleCatalog { get; set; }
        protected DependencyObject Shell { get; set; }
        protected AggregateCatalog AggregateCatalog { get; set; }
        protected CompositionContainer Container { get; set; }

        /// <summary>
        /// Runs fewer steps than Prism's Run, which also logs each step, registers framework
        /// exception types and configures default region behaviours.
        /// </summary>
        public void Run()
        {
            Logger = CreateLogger();
            ModuleCatalog = CreateModuleCatalog();
            ConfigureModuleCatalog();
            AggregateCatalog = CreateAggregateCatalog();
            ConfigureAggregateCatalog();
            Container = CreateContainer();
            ConfigureContainer();
            ConfigureServiceLocator();
            ConfigureRegionAdapterMappings();
            Shell = CreateShell();
            if (Shell != null)
            {
                RegionManager.SetRegionManager(Shell, Container.GetExportedValue<IRegionManager>());
                InitializeShell();
            }
            InitializeModules();
        }

        protected virtual ILoggerFacade CreateLogger() => new TextLogger();

        protected virtual IModuleCatalog CreateModuleCatalog() => new ModuleCatalog();

        protected virtual void ConfigureModuleCatalog() { }

        protected virtual AggregateCatalog CreateAggregateCatalog() => new AggregateCatalog();

        /// <summary>Adds this assembly, which exports the region manager and the module manager.</summary>
        protected virtual void ConfigureAggregateCatalog()
        {
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(MefBootstrapper).Assembly));
        }

        protected virtual CompositionContainer CreateContainer() => new CompositionContainer(AggregateCatalog);

        protected virtual void ConfigureContainer()
        {
            Container.ComposeExportedValue<ILoggerFacade>(Logger);
            Container.ComposeExportedValue<IModuleCatalog>(ModuleCatalog);
            Container.ComposeExportedValue<IServiceLocator>(new MefServiceLocatorAdapter(Container));
            Container.ComposeExportedValue<AggregateCatalog>(AggregateCatalog);
        }

        protected virtual void ConfigureServiceLocator()
        {
            var locator = Container.GetExportedValue<IServiceLocator>();
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        protected virtual RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            var mappings = ServiceLocator.Current.GetInstance<RegionAdapterMappings>();
            // Only ContentControl and ItemsControl are mapped here; Prism's bootstrapper also maps
            // Selector to its own adapter.
            mappings.RegisterMapping(typeof(ContentControl), ServiceLocator.Current.GetInstance<ContentControlRegionAdapter>());
            mappings.RegisterMapping(typeof(ItemsControl), ServiceLocator.Current.GetInstance<ItemsControlRegionAdapter>());
            return mappings;
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell() { }

        protected virtual void InitializeModules()
        {
            ServiceLocator.Current.GetInstance<IModuleManager>().Run();
        }
    }
}
