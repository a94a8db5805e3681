using System.Windows;

namespace TeachBench.ImageProcessors.Core.Models
{
	/// <summary>
	/// A resize contract. The target size usually comes from an ICalcSize.
	/// </summary>
	public interface IImageResizerProcessor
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
		/// Returns the image resized to targetSize.
		/// </summary>
		Stemmer.Cvb.Image Transform(Stemmer.Cvb.Image image, Size targetSize);
	}
}
