using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb;
using Stemmer.Cvb.Minos;

namespace TeachBench.Minos.ViewModels
{
    /// <summary>
    /// ViewModel for Minos image classes.
    /// </summary>
    public class TrainingSetImageViewModel : BindableBase
    {
        private Image _image;
        private int _instanceCount;
        private int _modelCount;
        private TrainingSet.ImageInfo _img;

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="img">Image to wrap.</param>
        /// <param name="parentSet">Minos training set the image is part of.</param>
        public TrainingSetImageViewModel(TrainingSet.ImageInfo img, TrainingSet parentSet)
        {
            _img = img;
            this.Image = _img != null ? _img.Image : null;

            // These handlers stay attached for as long as parentSet raises events, and this view
            // model is never detached from them.
            if ((null != _img) && (null != parentSet))
            {
                parentSet.InstanceAdded += (s, e) => { _UpdateStats(); };
                parentSet.InstanceRemoved += (s, e) => { _UpdateStats(); };
                parentSet.ModelAdded += (s, e) => { _UpdateStats(); };
                parentSet.ModelRemoved += (s, e) => { _UpdateStats(); };
            }

            // Runs once at construction so the counts are filled even when no training set events
            // are wired.
            _UpdateStats();
        }

        private void _UpdateStats()
        {
            this.InstanceCount = (_img != null) ? _img.Instances.Count : 0;

            if ((null != _img) && (null != _img.Instances))
            {
                // Collects each model once to count distinct models. An image with three instances
                // of one model counts 1.
                System.Collections.Generic.List<TrainingSet.ModelInfo> models = new System.Collections.Generic.List<TrainingSet.ModelInfo>();

                foreach (var inst in _img.Instances)
                {
                    if (!models.Contains(inst.Model))
                        models.Add(inst.Model);
                }

                this.ModelCount = models.Count;
            }
            else
                this.ModelCount = 0;
        }

        /// <summary>
        /// Gets the image instance within the ViewModel.
        /// </summary>
        public Image Image
        {
            get { return _image; }
            private set { SetProperty(ref _image, value); }
        }

        /// <summary>
        /// Gets the number of instances contained in the image.
        /// </summary>
        public int InstanceCount
        {
            get { return _instanceCount; }
            private set { SetProperty(ref _instanceCount, value); }
        }

        /// <summary>
        /// Gets the number of distinct models that have instances in the image.
        /// </summary>
        public int ModelCount
        {
            get { return _modelCount; }
            private set { SetProperty(ref _modelCount, value); }
        }

        /// <summary>
        /// Gets the Minos training set image handle.
        /// </summary>
        public TrainingSet.ImageInfo TrainingSetImage { get { return _img; } }
    }
}
