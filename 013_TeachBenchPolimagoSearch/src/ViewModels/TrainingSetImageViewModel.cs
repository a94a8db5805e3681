/*
 * Wraps one training-set image for display and keeps two counts up to date: the number of
 * instances in the image and the number of distinct models those instances use. It subscribes to
 * the parent set's instance and model added and removed events and recomputes both counts after
 * each one. SetProperty raises a change notification only when a value actually differs.
 */
using Microsoft.Practices.Prism.Mvvm;
using S = Stemmer.Cvb;
using CMinos = Stemmer.Cvb.Minos;
using CMinosTs = Stemmer.Cvb.Minos.TrainingSet;
using Contracts = System.Diagnostics.Contracts;
using System.Collections.Generic;

namespace TeachBench.PolimagoSearch.ViewModels {
    public class TrainingSetImageViewModel : BindableBase {
        #region Data Members
        S.Image _image;
        int _instanceCount;
        int _modelCount;
        CMinosTs.ImageInfo _img;
        #endregion

        #region Constructor
        public TrainingSetImageViewModel(CMinosTs.ImageInfo img, CMinos.TrainingSet parentSet) {
            _img = img;
            Image = _img != null ? _img.Image : null;

            // Handlers are attached only when both the image and the parent set exist. Through
            // these lambdas, the parent set then holds a reference to this object.
            if ((_img != null) && (parentSet != null)) {
                parentSet.InstanceAdded += (s, e) => _UpdateStats();
                parentSet.InstanceRemoved += (s, e) => _UpdateStats();
                parentSet.ModelAdded += (s, e) => _UpdateStats();
                parentSet.ModelRemoved += (s, e) => _UpdateStats();
            }

            // Runs once here so the counts are correct before any event fires.
            _UpdateStats();
        }
        #endregion

        #region Methods
        void _UpdateStats() {
            InstanceCount = _img != null ? _img.Instances.Count : 0;

            if ((_img != null) && (_img.Instances != null)) {
                var numModels = new List<CMinosTs.ModelInfo>();
                // Distinct models are found with List.Contains, a linear search for each instance.
                // For example, instances of models A, A and B give ModelCount 2 and InstanceCount
                // 3.
                foreach (var inst in _img.Instances) {
                    if (!numModels.Contains(inst.Model)) {
                        numModels.Add(inst.Model);
                    }
                }
                ModelCount = numModels.Count;
            } else {
                ModelCount = 0;
            }
        }
        #endregion

        #region Properties
        public S.Image Image {
            get { return _image; }
            private set { SetProperty(ref _image, value); }
        }

        public int InstanceCount {
            get { return _instanceCount; }
            private set { SetProperty(ref _instanceCount, value); }
        }

        public int ModelCount {
            get { return _modelCount; }
            private set { SetProperty(ref _modelCount, value); }
        }

        public CMinosTs.ImageInfo TrainingSetImage {
            get { return _img; }
        }
        #endregion
    }
}
