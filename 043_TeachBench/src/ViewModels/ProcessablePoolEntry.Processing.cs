using System;
using System.Linq;
using TeachBench.Base;

namespace TeachBench.ViewModels
{
	/// <summary>
	/// The other half of <see cref="ProcessablePoolEntry{ResultType, Format}"/>: processing an image
	/// at once, and releasing the entry's images.
	/// </summary>
	public abstract partial class ProcessablePoolEntry<ResultType, Format> : IDisposable
	{
		/// <summary>
		/// Runs the processor chain on <paramref name="image"/> on the calling thread and makes the
		/// outcome the result (on the UI thread). A failing processor gives the broken result and
		/// is reported.
		/// </summary>
		public void UpdateResultImage(ResultType image)
		{
			ResultType result = image;
			Exception error = null;
			try
			{
				foreach (var processor in Processors.ToList())
					result = processor.Process(result);
			}
			catch (Exception ex)
			{
				error = ex;
			}
			_uiReporter.Invoke(() =>
			{
				if (error == null)
				{
					ResultImage = result;
				}
				else
				{
					ResultImage = MakeBrokenResult();
					ReportProcessFailedAction(error);
				}
				UpdateCommandsCanExecute();
			});
		}

		/// <summary>
		/// Releases the original and the result image; an explicit Dispose also detaches the entry
		/// from the application.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (System.Windows.Application.Current is ITeachBenchApp app)
					app.ClipboardUpdated -= App_ClipboardUpdated;
				(ResultImage as IDisposable)?.Dispose();
				(OriginalImage as IDisposable)?.Dispose();
			}
		}
	}
}
