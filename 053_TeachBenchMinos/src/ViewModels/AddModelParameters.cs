using System.Windows;

using Stemmer.Cvb;
using static Stemmer.Cvb.Minos.TrainingSet;

using TeachBench.Base;

using Microsoft.Practices.Prism.Commands;
using Stemmer.Cvb.Minos;
using TeachBench.Base.ViewModels;

namespace TeachBench.Minos.ViewModels
{
    /// <summary>
    /// Parameters for AddModel command.
    /// </summary>
    public class AddModelParameters
    {
        /// <summary>
        /// Gets the name of the model.
        /// </summary>
        public string ModelName { get; private set; }

        /// <summary>
        /// Gets the location.
        /// </summary>
        public System.Windows.Point Location { get; private set; }

        /// <summary>
        /// Gets the feature window.
        /// </summary>
        public Stemmer.Cvb.Rect FeatureWindow { get; private set; }

        /// <summary>
        /// Gets the image that is used to define the model.
        /// </summary>
        public ImageInfo Image { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddModelParameters"/> class.
        /// </summary>
        /// <param name="name">name.</param>
        /// <param name="image">image.</param>
        /// <param name="location">location.</param>
        /// <param name="featureWindow">feature window.</param>
        public AddModelParameters(string name, ImageInfo image, System.Windows.Point location, Stemmer.Cvb.Rect featureWindow)
        {
            // Values are stored exactly as given, with no check for a null or empty name, a null
            // image, or an empty feature window. Callers must validate before building the
            // parameters.
            ModelName = name;
            Location = location;
            // The feature window is a Stemmer.Cvb.Rect while the location is a WPF Point, so the
            // two use different types and any conversion between them is left to the consumer.
            FeatureWindow = featureWindow;
            Image = image;
        }
    }
}
