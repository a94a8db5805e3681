using System;
using System.ComponentModel.Composition;
using System.Text;
using System.Threading.Tasks;
using TeachBench.Base;
using TeachBench.Base.Behaviors;
using TeachBench.Base.Interactivity;
using TeachBench.Base.ViewModels;
using TeachBench.Properties;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;
using Stemmer.Cvb.Utilities;

namespace TeachBench.ViewModels
{
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class SaveImageViewModel
		: ShowFileBrowserFilteredActionArgument
	{
		public SaveImageViewModel()
			: base(SystemInfo.ImageFileSaveFormatFilter)
		{
			// A dialog filter string holds description|pattern pairs, so the pair count is half
			// the number of segments.
			var exts = base.Filter.Split(new[] { '|' }).Length / 2;
			base.FilterIndex = 0;

			// Status starts false and only becomes true after a successful save.
			Status = false;
		}

		/// <summary>
		/// Sets <see cref="ShowFileBrowserFilteredActionArgument.Path"/>
		/// and saves resulting image.
		/// </summary>
		/// <param name="path">The path to the file to be saved (with extension).</param>
		public override Task SetPath(string path)
		{
			// When no image is set, nothing is saved and Path and Status stay unchanged.
			if (Image != null)
			{
				try
				{
					// The lossy quality setting comes from application settings. Path and Status
					// are set only after Save succeeds.
					Image.Save(path, TeachBench.Properties.Settings.Default.LossyFormatSaveQuality);
					base.Path = path;
					Status = true;
					ServiceLocator.Current.GetInstance<IStatusReporter>().ReportStatus(String.Format(Localization.GetString("ShellStatus_ImageSaved"), path));
				}
				catch (Exception ex)
				{
					ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").
						ShowMessage(NotificationIcon.Error, Localization.GetString("SaveImageVideoDriverWindow_ErrorHeader"), ex.Message);
				}
			}

			return Task.Delay(0);
		}

		/// <summary>
		/// The image object to be saved.
		/// </summary>
		public Image Image { get; set; }

		/// <summary>
		/// Returns <c>true</c> when the action successfully saved the image.
		/// </summary>
		public bool Status { get; private set; }
	}
}
