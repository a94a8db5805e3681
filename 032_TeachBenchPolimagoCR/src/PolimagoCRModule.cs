/*
 * Registers the module with MEF under the name "Teach.PolimagoCR" and loads it on demand. On
 * initialization it registers the module's default localized strings and merges its resource
 * dictionary into the application-wide resources.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using System.ComponentModel.Composition;

namespace TeachBench.PolimagoCR
{
	[ModuleExport("Teach.PolimagoCR", typeof(PolimagoCRModule), InitializationMode = InitializationMode.OnDemand)]
	public class PolimagoCRModule: IModule
	{
		/// <summary>
		/// Matches the name used in the export attribute and in the settings container lookup.
		/// </summary>
		public const string Name = "Teach.PolimagoCR";

		#region IModule Members
		public void Initialize()
		{
			TeachBench.Base.Localization.RegisterDefaultLanguageDictionary(
				new TeachBench.PolimagoCR.Themes.Strings()
			);

			System.Windows.Application.Current.Resources.MergedDictionaries.Add(
				new TeachBench.PolimagoCR.Themes.Resources());
		}
		#endregion
	}
}
