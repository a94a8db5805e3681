/*
 * Carries the inputs for creating a new model: its name, the training-set image, a location and a
 * feature window. All are stored unchecked by the constructor and stay read-only afterwards.
 */
using Cvb = Stemmer.Cvb;
using CMinos = Stemmer.Cvb.Minos;
using CMinosTs = Stemmer.Cvb.Minos.TrainingSet;
using System.Windows;

namespace TeachBench.PolimagoSearch.ViewModels {
    public class AddModelParameters {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AddModelParameters"/> class.
        /// </summary>
        public AddModelParameters(string name, CMinosTs.ImageInfo image, Point location, Cvb.Rect featureWindow) {
            ModelName = name;
            Location = location;
            FeatureWindow = featureWindow;
            Image = image;
        }
        #endregion

        #region Properties
        public string ModelName { get; private set; }
        /// <summary>
        /// Location uses the WPF Point type, which has double coordinates, while FeatureWindow uses
        /// the library's own Rect.
        /// </summary>
        public Point Location { get; private set; }
        public Cvb.Rect FeatureWindow { get; private set; }
        public CMinosTs.ImageInfo Image { get; private set; }
        #endregion
    }
}
