using Microsoft.Practices.Prism.ViewModel;

namespace TeachBench.ImageProcessors.Core.Models
{
	/// <summary>
	/// A plane extraction contract that reports errors through the assigned ErrorContainer.
	/// </summary>
	public interface IImagePlaneExtractorProcessor
	{

		/// <summary>
		/// Gets a value whether or not a license for this processor is available.
		/// Can be used to display limited label in the UI or to display a hint to obtain the license
		/// </summary>
		bool HasLicense { get; }

		/// <summary>
		/// Gets the name of the processor
		/// </summary>
		string Name { get; }

        /// <summary>
        /// Gets or sets the error container to write error messages to
        /// </summary>
        ErrorsContainer<string> ErrorContainer { set; }

        /// <summary>
        /// Returns the plane of the image selected by index.
        /// </summary>
        Stemmer.Cvb.Image Extract(Stemmer.Cvb.Image image, int index);
	}
}
