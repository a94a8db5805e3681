/*
 * Prism module, exported through MEF to load when available, whose only startup work is
 * registering this assembly's localized strings.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Cvb = Stemmer.Cvb;
using TeachBench.Base;
using System.Windows;

namespace TeachBench.ImageProcessors.Foundation
{
    [ModuleExport(FoundationModule.Name, typeof(FoundationModule), InitializationMode = InitializationMode.WhenAvailable)]
    class FoundationModule : IModule
    {
        public const string Name = "Teach.Foundation";

        public void Initialize()
        {
            // Makes this assembly's Strings resource dictionary the default-language source for
            // Localization lookups by key.
            Localization.RegisterDefaultLanguageDictionary(new Themes.Strings());
        }

    }
}
