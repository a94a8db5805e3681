/*
 * Exposes the search region and the search tuning values to the view. The four ROI coordinates
 * live in this object and are combined into an integer rectangle each time ROI is read. Grid step
 * size, threshold and locality are read from and written straight to the user-scoped application
 * settings through Default. Each tunable value accepts a new value only inside the inclusive range
 * given by its own Min and Max settings, so the stored value stays within those bounds. Every
 * setter raises PropertyChanged only when the value actually changes.
 */
using Stemmer.Cvb.Wpf;
using Stemmer.Cvb.Utilities;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;

using static PolimagoSearchAndClassify.Properties.Settings;

namespace PolimagoSearchAndClassify.SearchConfig
{
    class SearchConfigViewModel : BaseViewModel
    {
        #region Private Variables

        private double _searchROIX;
        private double _searchROIY;
        private double _searchROIHeight;
        private double _searchROIWidth;

        #endregion

        #region Public Properties

        /// <summary>
        /// Built anew on each read by truncating the doubles: X 10.9, Y 4.2, width 20.5 and height
        /// 7.99 give a rectangle at (10, 4) of size 20 by 7.
        /// </summary>
        public Rect ROI
        {
            get
            {
                return new Rect(new Point2D((int)SearchROIX, (int)SearchROIY), new Size2D((int)SearchROIWidth, (int)SearchROIHeight));
            }
        }

        public double SearchROIX
        {
            get { return _searchROIX; }
            set
            {
                if (SearchROIX != value)
                {
                    _searchROIX = value;
                    OnPropertyChanged("SearchROIX");
                    // ROI has no setter, so each coordinate setter announces that it changed as
                    // well.
                    OnPropertyChanged("ROI");
                }
            }
        }

        public double SearchROIY
        {
            get { return _searchROIY; }
            set
            {
                if (SearchROIY != value)
                {
                    _searchROIY = value;
                    OnPropertyChanged("SearchROIY");
                    OnPropertyChanged("ROI");
                }
            }
        }

        public double SearchROIHeight
        {
            get { return _searchROIHeight; }
            set
            {
                if (SearchROIHeight != value)
                {
                    _searchROIHeight = value;
                    OnPropertyChanged("SearchROIHeight");
                    OnPropertyChanged("ROI");
                }
            }
        }

        public double SearchROIWidth
        {
            get { return _searchROIWidth; }
            set
            {
                if (SearchROIWidth != value)
                {
                    _searchROIWidth = value;
                    OnPropertyChanged("SearchROIWidth");
                    OnPropertyChanged("ROI");
                }
            }
        }

        /// <summary>
        /// Values outside the range are dropped with no notification. With the default bounds of
        /// 0.01 to 2, setting 2.5 keeps the stored value, which starts at 0.5.
        /// </summary>
        public double GridStepSize
        {
            get { return Default.GridStepSize; }
            set
            {
                if (GridStepSize != value && (value <= GridStepSizeMax && value >= GridStepSizeMin))
                {
                    // Written into the shared settings instance, so every reader of
                    // Settings.Default sees the new step size at once.
                    Default.GridStepSize = value;
                    OnPropertyChanged("GridStepSize");
                }
            }
        }

        /// <summary>
        /// The bounds come from the settings, have private setters, and are used as inclusive
        /// limits by the GridStepSize setter.
        /// </summary>
        public double GridStepSizeMax
        {
            get { return Default.GridStepSizeMax; }
            private set
            {
                if (GridStepSizeMax != value)
                {
                    Default.GridStepSizeMax = value;
                    OnPropertyChanged("GridStepSizeMax");
                }
            }
        }

        public double GridStepSizeMin
        {
            get { return Default.GridStepSizeMin; }
            private set
            {
                if (GridStepSizeMin != value)
                {
                    Default.GridStepSizeMin = value;
                    OnPropertyChanged("GridStepSizeMin");
                }
            }
        }

        public double Threshold
        {
            get { return Default.Threshold; }
            set
            {
                // Uses the same inclusive check. With the default bounds of 0 and 1, both ends are
                // accepted, while -0.1 or 1.2 is ignored.
                if (Threshold != value && (value <= ThresholdMax && value >= ThresholdMin))
                {
                    Default.Threshold = value;
                    OnPropertyChanged("Threshold");
                }
            }
        }

        public double ThresholdMax
        {
            get { return Default.ThresholdMax; }
            private set
            {
                if (ThresholdMax != value)
                {
                    Default.ThresholdMax = value;
                    OnPropertyChanged("ThresholdMax");
                }
            }
        }

        public double ThresholdMin
        {
            get { return Default.ThresholdMin; }
            private set
            {
                if (ThresholdMin != value)
                {
                    Default.ThresholdMin = value;
                    OnPropertyChanged("ThresholdMin");
                }
            }
        }

        public double Locality
        {
            get { return Default.Locality; }
            set
            {
                // The accepted range defaults to 0.01 through 2, and the starting value is 0.5.
                if (Locality != value && (value <= LocalityMax && value >= LocalityMin))
                {
                    Default.Locality = value;
                    OnPropertyChanged("Locality");
                }
            }
        }

        public double LocalityMax
        {
            get { return Default.LocalityMax; }
            private set
            {
                if (LocalityMax != value)
                {
                    Default.LocalityMax = value;
                    OnPropertyChanged("LocalityMax");
                }
            }
        }

        public double LocalityMin
        {
            get { return Default.LocalityMin; }
            private set
            {
                if (LocalityMin != value)
                {
                    Default.LocalityMin = value;
                    OnPropertyChanged("LocalityMin");
                }
            }
        }

        #endregion
    }
}
