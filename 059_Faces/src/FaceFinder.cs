using System;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb;
using Stemmer.Cvb.Utilities;

namespace Faces
{
    // This encapsulates the functionality of finding and classifying faces in an image.
    // We split the code out of the main VM so that it's not so big (still not that small),
    // and so we can more easily change over when we upgrade from search to detect.

    class FaceFinder
    {
        private readonly SearchPredictor _faceFinder;
        private readonly ClassificationPredictor _faceClassifier;

        private readonly StopWatch _stopWatch;
        private readonly int _fringe;

        public FaceFinder(SearchPredictor faceFinder, ClassificationPredictor faceClassifier, int fringe)
        {
            _faceFinder = faceFinder;
            _faceClassifier = faceClassifier;
            // One stopwatch serves both calls, so FindFace and ClassifyFace must not run at the
            // same time.
            _stopWatch = new StopWatch(StopWatchMode.Event);
            _fringe = fringe;
        }

        /// <summary>
        /// Returns the fringe-widened box of the best-quality hit, its quality and the search time
        /// in milliseconds.
        /// </summary>
        public Tuple<Rect, double, double> FindFace(Image image)
        {
            _stopWatch.Start();
            // The search area spans the whole image minus its last row and column; results outside
            // the feature window fit are not guaranteed.
            SearchResult[] searchResults = _faceFinder.GridSearch(image, new Rect(0, 0, image.Width - 1, image.Height - 1), 0.33333, 0.1, 1.0);
            double ms = _stopWatch.TimeSpan.TotalMilliseconds;

            // With no hit, an empty rect with zero quality and zero time is returned, so callers
            // must handle Rect.Empty.
            if (searchResults.Length == 0) return Tuple.Create(Rect.Empty, 0.0, 0.0);

            // Keeps the first of equal-quality results, since only a strictly higher quality
            // replaces it.
            SearchResult bestResult = searchResults[0];
            for (int i = 1; i < searchResults.Length; i++)
            {
                if (searchResults[i].Quality > bestResult.Quality) bestResult = searchResults[i];
            }

            // The box is the predictor's feature window placed at the hit position and widened by
            // the fringe on every side. With a window from -56 to 55 and a fringe of 12, it spans
            // 112 + 24 = 136 px.
            Rect rect = new Rect()
            {
                Width = _faceFinder.FeatureWindowExtent.Right - _faceFinder.FeatureWindowExtent.Left + 1 + 2 * _fringe,
                Height = _faceFinder.FeatureWindowExtent.Bottom - _faceFinder.FeatureWindowExtent.Top + 1 + 2 * _fringe,
                Left = (int)bestResult.X + _faceFinder.FeatureWindowExtent.Left - _fringe,
                Top = (int)bestResult.Y + _faceFinder.FeatureWindowExtent.Top - _fringe,
                Right = (int)bestResult.X + _faceFinder.FeatureWindowExtent.Right + _fringe,
                Bottom = (int)bestResult.Y + _faceFinder.FeatureWindowExtent.Bottom + _fringe
            };

            return Tuple.Create(rect, bestResult.Quality, ms);
        }

        /// <summary>
        /// Returns the class name, the per-class confidences and the elapsed milliseconds.
        /// </summary>
        public Tuple<string, double[], double> ClassifyFace(Image image)
        {
            _stopWatch.Start();
            // Classifies at the search hit, which lies in the cut-out at the feature window's
            // extent plus the fringe from its top left corner. For an extent Left of -56 and a fringe
            // of 12, x is 56 + 12 = 68.
            ClassificationResult result = _faceClassifier.Classify(image, new Point2D(-_faceFinder.FeatureWindowExtent.Left + _fringe, -_faceFinder.FeatureWindowExtent.Top + _fringe), out double[] confidences);
            double ms = _stopWatch.TimeSpan.TotalMilliseconds;
            return Tuple.Create(result.Name, confidences, ms);
        }
    }
}
