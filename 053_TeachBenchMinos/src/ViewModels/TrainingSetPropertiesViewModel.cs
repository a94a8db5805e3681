using Stemmer.Cvb.Minos;
using TeachBench.Base.Attributes;

namespace TeachBench.Minos.ViewModels
{
    /// <summary>
    /// ViewModel class for Minos training set properties.
    /// </summary>
    internal class TrainingSetPropertiesViewModel
    {
        private TrainingSet _trainingSet;

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="trainingSet">Training set to wrap.</param>
        public TrainingSetPropertiesViewModel(TrainingSet trainingSet)
        {
            _trainingSet = trainingSet;
        }

        /// <summary>
        /// Gets or sets a custom comment string.
        /// </summary>
        [LocalizedCategory("Minos_PropsCategory_Miscellaneous"), LocalizedDisplayName("Minos_PropsName_Comment"), LocalizedDescription("Minos_PropsDesc_Comment")]
        public string Comment
        {
            get { return _trainingSet.Comment; }
            set
            {
                // Null is stored as an empty string, so the comparison below treats null and "" as
                // equal.
                if (value == null) value = string.Empty;

                if (_trainingSet.Comment != value)
                {
                    _trainingSet.Comment = value;
                    // The set is flagged as modified only when the text actually changes.
                    _trainingSet.IsModified = true;
                }
            }
        }

        /// <summary>
        /// Gets the number of images contained in the training set.
        /// </summary>
        [LocalizedCategory("Minos_PropsCategory_Statistics"), LocalizedDisplayName("Minos_PropsName_NumImages"), LocalizedDescription("Minos_PropsDesc_NumImages")]
        public int NumImages { get { return _trainingSet.Images.Count; } }

        /// <summary>
        /// Gets the number of models defined within the training set.
        /// </summary>
        [LocalizedCategory("Minos_PropsCategory_Statistics"), LocalizedDisplayName("Minos_PropsName_NumModels"), LocalizedDescription("Minos_PropsDesc_NumModels")]
        public int NumModels { get { return _trainingSet.Models.Count; } }

        /// <summary>
        /// Gets the total number of instances defined within the training set.
        /// </summary>
        [LocalizedCategory("Minos_PropsCategory_Statistics"), LocalizedDisplayName("Minos_PropsName_TotalInstances"), LocalizedDescription("Minos_PropsDesc_TotalInstances")]
        public int TotalInstances { get { return _trainingSet.InstancesTotal; } }
    }
}
