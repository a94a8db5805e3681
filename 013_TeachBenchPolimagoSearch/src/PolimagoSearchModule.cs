/*
 * Exports the Polimago search module to Prism through MEF so that it is initialized on demand, and
 * registers the module's default localized strings when it is initialized.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;

namespace TeachBench.PolimagoSearch
{
    [ModuleExport(Name, typeof(TeachBench.PolimagoSearch.PolimagoSearchModule), InitializationMode = InitializationMode.OnDemand)]
    public class PolimagoSearchModule : IModule
    {
        /// <summary>
        /// This name is also the key CompanionData uses to find the settings container.
        /// </summary>
        public const string Name = "Teach.PolimagoSearch";

        public void Initialize()
        {
            TeachBench.Base.Localization.RegisterDefaultLanguageDictionary(
                new TeachBench.PolimagoSearch.Themes.Strings());
        }
    }
}
