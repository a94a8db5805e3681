using Microsoft.Practices.Prism.ViewModel;
using System.Windows;

namespace TeachBench.ImageProcessors.Core.Models
{
	/// <summary>
	/// Used by the ImageResize processor to calculate the target size  to apply to the image   
	/// </summary>
	public interface ICalcSize
	{
		/// <summary>
		/// Gets Name of the size calculator, to be displayed in the ui
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Used to pass on the size of the input image to the calculator 
		/// </summary>
		Size HintSize { get; set; }

		/// <summary>
		/// Used to return errors when something is wrong with the settings
		/// </summary>
		ErrorsContainer<string> ErrorContainer { set; }	 

		/// <summary>
		/// Calculates the target size for a given image size 
		/// </summary> 
		/// <param name="source"> the size of the image to be resized </param>
		/// <returns> Returns a Size (with or without losses). If something is not valid NullSize will be returned </returns>
		Size CalculateSize(Size source);

	}
}
