/*
 * Holds the output of one processing run: search hits, search time in milliseconds, per-hit
 * classification results and the average classification time per hit. All fields are readonly and
 * set once. The parameterless constructor leaves both arrays null and both times zero.
 */
using Stemmer.Cvb.Polimago;

namespace PolimagoSearchAndClassify
{
    class ProcessingResult
    {
        public readonly SearchResult[] SearchResults;
        public readonly double SearchTime;
        /// <summary>
        /// This array is either empty or the same length as SearchResults, with entry i classifying
        /// hit i.
        /// </summary>
        public readonly ClassificationResult[] ClassifResults;
        public readonly double ClassTimeAvg;

        public ProcessingResult(SearchResult[] sRes, double sTime, ClassificationResult[] cRes, double cTimeAvg)
        {
            SearchResults = sRes;
            SearchTime = sTime;
            ClassifResults = cRes;
            ClassTimeAvg = cTimeAvg;
        }

        public ProcessingResult()
        {
            SearchResults = null;
            SearchTime = 0;
            ClassifResults = null;
            ClassTimeAvg = 0;
        }
    }
}
