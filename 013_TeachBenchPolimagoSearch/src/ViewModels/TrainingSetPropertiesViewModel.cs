/*
 * Exposes a Minos training set's comment and its image and instance statistics to a property grid,
 * reading each value live from the set. Only the comment can be edited; writing it updates the set
 * and flags it as modified.
 */
using Attr = TeachBench.Base.Attributes;
using CMinos = Stemmer.Cvb.Minos;

namespace TeachBench.PolimagoSearch.ViewModels {
    class TrainingSetPropertiesViewModel {
        #region Data Members
        CMinos.TrainingSet _trainingSet = null;
        #endregion

        #region Constructor
        public TrainingSetPropertiesViewModel(CMinos.TrainingSet trainingSet) {
            _trainingSet = trainingSet;
        }
        #endregion

        #region Properties
        [Attr.LocalizedCategory("PolimagoSearch_PropsCategory_Miscellaneous")]
        [Attr.LocalizedDisplayName("PolimagoSearch_PropsName_Comment")]
        [Attr.LocalizedDescription("PolimagoSearch_PropsDesc_Comment")]
        public string Comment {
            get { return _trainingSet.Comment; }
            set {
                // Null becomes an empty string before the comparison. The set is marked modified
                // only when the text really changes, so entering the same comment again leaves
                // IsModified as it was.
                if (value == null) { value = string.Empty; }
                if (_trainingSet.Comment != value) {
                    _trainingSet.Comment = value;
                    _trainingSet.IsModified = true;
                }
            }
        }

        [Attr.LocalizedCategory("PolimagoSearch_PropsCategory_Statistics")]
        [Attr.LocalizedDisplayName("PolimagoSearch_PropsName_NumImages")]
        [Attr.LocalizedDescription("PolimagoSearch_PropsDesc_NumImages")]
        public int NumImages {
            // The counts are read at the moment of access. This class raises no change
            // notifications, so a grid shows new values only when it reads them again.
            get { return _trainingSet.Images.Count; }
        }

        [Attr.LocalizedCategory("PolimagoSearch_PropsCategory_Statistics")]
        [Attr.LocalizedDisplayName("PolimagoSearch_PropsName_TotalInstances")]
        [Attr.LocalizedDescription("PolimagoSearch_PropsDesc_TotalInstances")]
        public int TotalInstances {
            get { return _trainingSet.InstancesTotal; }
        }
        #endregion
    }
}
