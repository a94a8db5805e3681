/*
 * Holds the inputs passed to SearchPredictor.GridSearch: the region to scan, the grid step, the
 * acceptance threshold and the locality. They are set once in the constructor and are read-only
 * from outside.
 */
using Stemmer.Cvb;

namespace PolimagoSearchAndClassify
{
    class SearchParameters
    {
        public Rect SearchROI { get; private set; }
        public double GridStep { get; private set; }
        public double Thresh { get; private set; }
        public double Locality { get; private set; }

        public SearchParameters(Rect roi, double step, double thresh, double local)
        {
            SearchROI = roi;
            GridStep = step;
            Thresh = thresh;
            Locality = local;
        }
    }
}
