using System;
using Microsoft.Practices.Prism.ViewModel;

namespace TeachBench.ImageProcessors.Core.Models
{
	/// <summary>
	/// A colour-to-mono contract that exposes the red, green and blue weights it uses.
	/// </summary>
	public interface IImageRGBToMonoProcessor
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
        /// Red component weight when converting
        /// </summary>
        double RedComponent { get; }

        /// <summary>
        /// Green component weight when converting
        /// </summary>
        double GreenComponent { get; }

        /// <summary>
        /// Blue component weight when converting
        /// </summary>
        double BlueComponent { get; }


        /// <summary>
        /// Gets or sets the error container to write error messages to
        /// </summary>
        ErrorsContainer<string> ErrorContainer { set; }
        
        /// <summary>
        /// Returns a mono image made from image using the component weights above.
        /// </summary>
        Stemmer.Cvb.Image Convert(Stemmer.Cvb.Image image);
    }
}
