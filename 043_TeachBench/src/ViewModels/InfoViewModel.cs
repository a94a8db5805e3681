/*
 * Collects display information for an about-style view: the version of each catalogued module and,
 * once per process, the version and build year of the assembly holding this class. The static
 * constructor fills the two static strings before any instance or static property is used. The
 * instance constructor walks the Prism module catalog and parses each module's type string,
 * keeping only the entries that parse.
 */
using Stemmer.Cvb.Driver;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using TeachBench.Base;

namespace TeachBench.ViewModels
{
    [Export]
    class InfoViewModel
    {
        public struct ModuleTypeInfo
        {
            public string Name { get; set; }
            public Version Version { get; set; }

            public override string ToString()
            {
                return Name + ", Version=" + Version.ToString();
            }
        }

        public ModuleTypeInfo[] Modules { get; private set; }
        private static readonly string _assemblyVersion;
        private static readonly string _assemblyYear;

        public static string AssemblyVersion
        {
            get { return _assemblyVersion; }
        }
        public static string AssemblyYear
        {
            get { return _assemblyYear; }
        }

        [ImportingConstructor]
        public InfoViewModel(Microsoft.Practices.Prism.Modularity.IModuleCatalog moduleCatalog)
        {
            var modules = new List<ModuleTypeInfo>();
            foreach (var module in moduleCatalog.Modules)
            {
                try
                {
                    // A malformed version in a module's type string makes ParseTypeVersion throw,
                    // and the empty catch then drops that module from the list instead of failing
                    // construction.
                    modules.Add(new ModuleTypeInfo() { Name = module.ModuleName, Version = ParseTypeVersion(module.ModuleType) });
                }
                catch
                {
                }
            }

            Modules = modules.ToArray();
        }
        
        static InfoViewModel()
        {
            var asmlyAssembly = typeof(InfoViewModel).Assembly;
            _assemblyVersion = asmlyAssembly.GetName().Version.ToString();
            _assemblyYear = RetrieveLinkerTimestamp(asmlyAssembly.Location).Year.ToString();
        }
        
        /// <summary>
        /// Reads the link time from the PE file header. The int at offset 60 is the offset of the
        /// PE signature, and 8 bytes past it (4-byte signature, 2-byte machine, 2-byte section
        /// count) lies the COFF TimeDateStamp, in seconds since 1970-01-01 UTC. Only the first 2048
        /// bytes are read, so that header must start within them.
        /// </summary>
        private static DateTime RetrieveLinkerTimestamp(string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                var buffer = new byte[2048];
                stream.Read(buffer, 0, 2048);
                var dt = new DateTime(1970, 1, 1, 0, 0, 0);
                var peHeader = BitConverter.ToInt32(buffer, 60);
                var linkTimeStamp = BitConverter.ToInt32(buffer, peHeader + 8);
                dt = dt.AddSeconds(linkTimeStamp);
                var localTimeOffset = TimeZone.CurrentTimeZone.GetUtcOffset(dt);
                // Only the hour part of the local UTC offset is added, so the result is an
                // approximate local time; the caller uses only its Year.
                return dt.AddHours(localTimeOffset.Hours);
            }
        }

        private static readonly string VERKEY = "Version=";
        private static Version ParseTypeVersion(string typeString)
        {
            int index = typeString.IndexOf(VERKEY);
            if (index < 0)
            {
                return new Version();
            }

            index += VERKEY.Length;
            int index2 = typeString.IndexOf(',', index);
            string version;
            if (index2 < 0)
            {
                version = typeString.Substring(index);
            }
            else
            {
                version = typeString.Substring(index, index2 - index);
            }

            return new Version(version);
        }
    }
}
