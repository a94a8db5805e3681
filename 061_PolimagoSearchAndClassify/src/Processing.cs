/*
 * Runs the Polimago pipeline off the UI thread. The pipeline is a grid search with a search
 * predictor, which SearchAndClassify follows by classifying the image at each hit. Each heavy step
 * runs inside Task.Run and is timed with a StopWatch, and the caller awaits the ProcessingResult.
 * A missing predictor throws InvalidOperationException before any work starts. When the search
 * finds nothing, both methods return empty arrays with zero times.
 */
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Utilities;
using System;
using System.Threading.Tasks;

namespace PolimagoSearchAndClassify
{
    static class Processing
    {
        public static async Task<ProcessingResult> SearchAndClassify(Image searchImg, SearchPredictor searchCLF, ClassificationPredictor classCLF, SearchParameters searchParams)
        {
            if (searchCLF == null) throw new InvalidOperationException("No search CLF loaded.");
            if (classCLF == null) throw new InvalidOperationException("No classification CLF loaded.");

            double procTimeSearch = 0;
            // The Task.Run lambda assigns this, and the await ensures it is set before it is read
            // below.
            SearchResult[] searchResults = null;
            await Task.Run(() =>
            {
                using (var timer = new StopWatch())
                {
                    timer.Start();
                    searchResults = searchCLF.GridSearch(searchImg, searchParams.SearchROI, searchParams.GridStep, searchParams.Thresh, searchParams.Locality);
                    procTimeSearch = timer.TimeSpan.TotalMilliseconds;
                }

            });

            var classifResults = new ClassificationResult[searchResults.Length];
            double procTimeClass = 0;
            if (searchResults.Length != 0)
            {
                await Task.Run(() =>
                {
                    using (var timer = new StopWatch())
                    {
                        for (int i = 0; i < classifResults.Length; i++)
                        {                            
                            // The elapsed time read after each classification is summed. For
                            // example, readings of 4, 5 and 6 ms give a sum of 15 and an average
                            // of 5.
                            timer.Start();
                            // Convert.ToInt32 rounds the sub-pixel hit coordinates to the nearest
                            // integer, with halves going to the even value, to give the
                            // classification position.
                            classifResults[i] = classCLF.Classify(searchImg, new Point2D(Convert.ToInt32(searchResults[i].X), Convert.ToInt32(searchResults[i].Y)));
                            procTimeClass += timer.TimeSpan.TotalMilliseconds;
                        }
                    }
                });

                // In this branch there is at least one hit, so the divisor is never zero.
                double procTimeClassAvg = procTimeClass / classifResults.Length;
                return new ProcessingResult(searchResults, procTimeSearch, classifResults, procTimeClassAvg);
            }
            else
            {
                return new ProcessingResult(new SearchResult[0], 0, new ClassificationResult[0], 0);
            }
        }

        public static async Task<ProcessingResult> Search(Image searchImg, SearchPredictor searchCLF, SearchParameters searchParams)
        {
            if (searchCLF == null) throw new InvalidOperationException("No search CLF loaded.");

            double procTimeSearch = 0;
            SearchResult[] searchResults = null;
            await Task.Run(() =>
            {
                using (var timer = new StopWatch())
                {
                    timer.Start();                    
                    searchResults = searchCLF.GridSearch(searchImg, searchParams.SearchROI, searchParams.GridStep, searchParams.Thresh, searchParams.Locality);
                    procTimeSearch = timer.TimeSpan.TotalMilliseconds;
                }

            });

            // When there are no hits, the reported search time is 0 rather than the measured time.
            if (searchResults.Length != 0)
            {
                return new ProcessingResult(searchResults, procTimeSearch, new ClassificationResult[0], 0);
            }
            else
            {
                return new ProcessingResult(new SearchResult[0], 0, new ClassificationResult[0], 0);
            }
        }
    }
}
