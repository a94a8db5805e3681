/*
 * Exports the Teach.Minos module to Prism through MEF so it loads only on demand, and on
 * initialization it registers its Strings resources as the default language dictionary.
 */
namespace TeachBench.Minos {
    using Microsoft.Practices.Prism.MefExtensions.Modularity;
    using Microsoft.Practices.Prism.Modularity;

    using TeachBench.Minos.Themes;

    [ModuleExport(Name, typeof(MinosModule), InitializationMode = InitializationMode.OnDemand)]
    public class MinosModule : IModule {
        public const string Name = "Teach.Minos";

        public void Initialize() {
            Base.Localization.RegisterDefaultLanguageDictionary(new Strings());
        }
    }
}
