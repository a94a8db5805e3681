/*
 * Registers the DNC module with Prism under the name Teach.DNC for on-demand loading. Its
 * initialization only registers the module's default localization strings.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using TeachBench.Base;
using TeachBench.DNC.Themes;

namespace TeachBench.DNC
{
    [ModuleExport( Name, typeof( DNCModule ), InitializationMode = InitializationMode.OnDemand )]
    class DNCModule : IModule
    {
        public const string Name = "Teach.DNC";

        public void Initialize()
        {
            Localization.RegisterDefaultLanguageDictionary( new Strings() );
        }
    }
}
