// Stand-in for Prism's Microsoft.Practices.Prism.Modularity and the MEF module export
// (Microsoft.Practices.Prism.MefExtensions.Modularity).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;

namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    public enum InitializationMode { WhenAvailable, OnDemand }

    public enum ModuleState { NotStarted, LoadingTypes, ReadyForInitialization, Initializing, Initialized }

    /// <summary>Describes a module: its name, its type and how far it is loaded.</summary>
    public class ModuleInfo
    {
        public ModuleInfo() { }

        public ModuleInfo(string name, string type)
        {
            ModuleName = name;
            ModuleType = type;
        }

        public string ModuleName { get; set; }

        /// <summary>The assembly-qualified name of the module class.</summary>
        public string ModuleType { get; set; }

        public InitializationMode InitializationMode { get; set; }

        public Collection<string> DependsOn { get; set; } = new Collection<string>();

        public ModuleState State { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
        void AddModule(ModuleInfo moduleInfo);
        void Initialize();
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules => _modules;

        public void AddModule(ModuleInfo moduleInfo)
        {
            // Rejects a duplicate name as soon as it is added, where Prism's AddModule just adds
            // it and reports duplicates later during validation.
            if (_modules.Any(m => m.ModuleName == moduleInfo.ModuleName))
                throw new InvalidOperationException("A module named '" + moduleInfo.ModuleName + "' is already in the catalog.");
            _modules.Add(moduleInfo);
        }

        /// <summary>
        /// Does nothing in this stub, while Prism's ModuleCatalog.Initialize loads the catalog and
        /// validates it, checking for duplicates, missing dependencies and cycles.
        /// </summary>
        public void Initialize() { }
    }

    public class LoadModuleCompletedEventArgs : EventArgs
    {
        public LoadModuleCompletedEventArgs(ModuleInfo moduleInfo, Exception error)
        {
            ModuleInfo = moduleInfo ?? throw new ArgumentNullException(nameof(moduleInfo));
            Error = error;
        }

        public ModuleInfo ModuleInfo { get; private set; }
        public Exception Error { get; private set; }
        public bool IsErrorHandled { get; set; }
    }

    public interface IModuleManager
    {
        void Run();
        void LoadModule(string moduleName);
        event EventHandler<LoadModuleCompletedEventArgs> LoadModuleCompleted;
    }

    /// <summary>Raised when a module name is not in the catalog.</summary>
    [Serializable]
    public class ModuleNotFoundException : Exception
    {
        public ModuleNotFoundException(string message) : base(message) { }
    }
}

namespace Microsoft.Practices.Prism.MefExtensions.Modularity
{
    using Microsoft.Practices.Prism.Modularity;

    /// <summary>The metadata a module export carries.</summary>
    public interface IModuleExport
    {
        string ModuleName { get; }
        Type ModuleType { get; }
        InitializationMode InitializationMode { get; }
        string[] DependsOnModuleNames { get; }
    }

    /// <summary>Exports a class as a Prism module under a module name.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute, IModuleExport
    {
        public ModuleExportAttribute(Type moduleType)
            : this(moduleType.Name, moduleType) { }

        public ModuleExportAttribute(string moduleName, Type moduleType)
            : base(typeof(IModule))
        {
            ModuleName = moduleName;
            ModuleType = moduleType;
        }

        public string ModuleName { get; private set; }
        public Type ModuleType { get; private set; }
        public InitializationMode InitializationMode { get; set; }
        public string[] DependsOnModuleNames { get; set; }
    }

    /// <summary>
    /// Fills the module catalog from the module exports in the container, initialises the
    /// WhenAvailable modules at start and the others when they are asked for by name.
    /// </summary>
    [Export(typeof(IModuleManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MefModuleManager : IModuleManager
    {
        private readonly IModuleCatalog _catalog;

        [ImportingConstructor]
        public MefModuleManager(IModuleCatalog moduleCatalog)
        {
            _catalog = moduleCatalog;
        }

        [ImportMany(AllowRecomposition = true)]
        public IEnumerable<Lazy<IModule, IModuleExport>> ImportedModules { get; set; }

        public event EventHandler<LoadModuleCompletedEventArgs> LoadModuleCompleted;

        public void Run()
        {
            foreach (var export in ImportedModules ?? Enumerable.Empty<Lazy<IModule, IModuleExport>>())
            {
                if (_catalog.Modules.Any(m => m.ModuleName == export.Metadata.ModuleName))
                    continue;
                var info = new ModuleInfo(export.Metadata.ModuleName, export.Metadata.ModuleType.AssemblyQualifiedName)
                {
                    InitializationMode = export.Metadata.InitializationMode,
                    State = ModuleState.ReadyForInitialization
                };
                foreach (var name in export.Metadata.DependsOnModuleNames ?? new string[0])
                    info.DependsOn.Add(name);
                _catalog.AddModule(info);
            }
            foreach (var info in _catalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable).ToList())
                Load(info);
        }

        public void LoadModule(string moduleName)
        {
            var info = _catalog.Modules.FirstOrDefault(m => m.ModuleName == moduleName);
            if (info == null)
                throw new ModuleNotFoundException("Module '" + moduleName + "' was not found in the catalog.");
            Load(info);
        }

        private void Load(ModuleInfo info)
        {
            Exception error = null;
            if (info.State != ModuleState.Initialized)
            {
                try
                {
                    foreach (var dependency in info.DependsOn)
                        LoadModule(dependency);
                    info.State = ModuleState.Initializing;
                    var export = ImportedModules.First(e => e.Metadata.ModuleName == info.ModuleName);
                    export.Value.Initialize();
                    info.State = ModuleState.Initialized;
                }
                catch (Exception ex)
                {
                    info.State = ModuleState.ReadyForInitialization;
                    error = ex;
                }
            }
            var args = new LoadModuleCompletedEventArgs(info, error);
            LoadModuleCompleted?.Invoke(this, args);
            // An unhandled failure is wrapped in InvalidOperationException here, whereas Prism
            // reports a failed module initialisation with ModuleInitializeException.
            if (error != null && !args.IsErrorHandled)
                throw new InvalidOperationException("Module '" + info.ModuleName + "' could not be initialized: " + error.Message, error);
        }
    }
}
