/*
 * Configures a file browser argument for processor stack XML files, with the first filter
 * preselected; SetPath only records the chosen path and never reads or writes the file.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using TeachBench.Base.Behaviors;
using TeachBench.Models;

namespace TeachBench.ViewModels
{
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class OpenSaveProcessorsViewModel
		: ShowFileBrowserFilteredActionArgument
	{
		public OpenSaveProcessorsViewModel()
			: base("Processor XML File (*.xml)|*.xml")
		{
			base.Title = "Processor Stack";
			base.FilterIndex = 0;
		}

		public override async Task SetPath(string path)
		{
			Path = path;
			await Task.Yield( );
		}
	}
}
