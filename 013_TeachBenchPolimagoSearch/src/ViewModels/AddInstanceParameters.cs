/*
 * Bundles the inputs for adding an instance: a training-set image, a model name, a position in
 * that image and a reporting policy. The constructors store these values as given, and the private
 * setters keep them fixed afterwards.
 */
using Cvb = Stemmer.Cvb;
using CMinos = Stemmer.Cvb.Minos;
using CMinosTs = Stemmer.Cvb.Minos.TrainingSet;
using TB = TeachBench.Base;

namespace TeachBench.PolimagoSearch.ViewModels {
    public class AddInstanceParameters {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AddInstanceParameters"/> class.
        /// </summary>
        public AddInstanceParameters(CMinosTs.ImageInfo img, string name, Cvb.Point2Dd position)
            : this(img, name, position, TB.ReportingPolicy.Always) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddInstanceParameters"/> class.
        /// </summary>
        public AddInstanceParameters(CMinosTs.ImageInfo img, string name, Cvb.Point2Dd position, TB.ReportingPolicy reportingPolicy) {
            // No argument is checked, so a null image or name is stored as it is. The shorter
            // constructor passes ReportingPolicy.Always here.
            Image = img;
            ModelName = name;
            Position = position;
            ReportingPolicy = reportingPolicy;
        }
        #endregion

        #region Properties
        public CMinosTs.ImageInfo Image { get; private set; }
        public string ModelName { get; private set; }
        public Cvb.Point2Dd Position { get; private set; }
        public TB.ReportingPolicy ReportingPolicy { get; private set; }
        #endregion
    }
}
