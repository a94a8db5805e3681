/*
 * Evaluates a predictor at sampled positions of a test-image region and stores the results as a
 * multi-plane float image for heatmap display. The constructor picks one of three generators by
 * the predictor's runtime type. Each generator hands a shared routine three things: a factory for
 * the float image, a per-position action that writes predictor output, and a normalization step
 * that runs after the scan. The shared routine scans the region on a subsampled grid in parallel,
 * normalizes, then enlarges the result. Afterwards RawData, MinQuality and MaxQuality hold the
 * planes and the ranges they were normalized from.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;

namespace TeachBench.PolimagoSearch.ViewModels.HeatmapAnalysis
{
    public class AnalysisData
    {
        public AnalysisData(Image testImage, Rect roi, PredictorBase clf, Subsampling subsampling = Subsampling.None)
        {
            Predictor = clf;
            TestImage = testImage;
            Offset = roi.Location;

            // A predictor of none of these three types leaves RawData, MinQuality and MaxQuality
            // null. The Subsampling value is used directly as the grid step, with None equal to 1.
            if (clf is ClassificationPredictor) GenerateClassificationRawData(testImage, roi, (int)subsampling);
            else if (clf is RegressionPredictor) GenerateRegressionRawData(testImage, roi, (int)subsampling);
            else if (clf is SearchPredictor) GenerateSearchRawData(testImage, roi, (int)subsampling);
        }

        private void GenerateSearchRawData(Image testData, Rect roi, int subsampling)
        {
            var clf = Predictor as SearchPredictor;

            GenerateRawData(
                // raw data ctor
                testData, roi, subsampling, r => new Image(r.Size, clf.NumClassificationSteps + 2, DataTypes.Float32Bpp),
                // loop action
                (x, y, access, accX, accY) =>
                {
                    var result = clf.Inspect(testData, new Point2D(x, y), out var steps, out var history);
                    // Positions where the search finds nothing keep NaN in every plane.
                    if (result != SearchResult.None)
                    {
                        access[0][accX, accY] = steps;
                        access[1][accX, accY] = (float)result.Confidence;
                        for (int i=0; i<steps; i++)
                        {
                            access[i + 2][accX, accY] = (float)history[i].Confidence;
                        }
                    }
                },
                // normalization action
                () =>
                {
                    var minmax_0 = RawData.Planes[0].MinMax();
                    var minmax_1 = RawData.Planes[1].MinMax();
                    // Quality index 0 is the step-count range and index 1 the confidence range.
                    // Only plane 1 is normalized, so plane 0 keeps whole step counts and the
                    // per-step planes keep raw confidences.
                    MinQuality = new[] { minmax_0.Min, minmax_1.Min };
                    MaxQuality = new[] { minmax_0.Max, minmax_1.Max };

                    RawData.Planes[1].Normalize(MinQuality[1], MaxQuality[1]);
                }
            );
        }

        private void GenerateClassificationRawData(Image testData, Rect roi, int subsampling)
        {
            var clf = Predictor as ClassificationPredictor;

            // One slot per subsampled row, indexed by accY. Each parallel iteration handles a
            // single row, so no two threads write the same slot. Example: a height of 100 with
            // subsampling 3 gives 33 slots.
            var lineMax = new double[roi.Height / subsampling];
            var lineMin = new double[roi.Height / subsampling];
            // Extreme start values ensure the first sample in a row replaces them.
            for (int i=0; i<lineMax.Length; i++) { lineMax[i] = float.MinValue; lineMin[i] = float.MaxValue; }


            GenerateRawData(
                // raw data ctor
                testData, roi, subsampling, r => new Image(r.Size, clf.Classes.Count + 1, DataTypes.Float32Bpp),
                // loop action
                (x, y, access, accX, accY) =>
                {
                    clf.Classify(testData, new Point2D(x, y), out var confs);
                    for (int i = 0; i < clf.NumClasses; i++) access[i][accX, accY] = (float)confs[i];

                    var max = confs.Max();
                    access[clf.NumClasses][accX, accY] = (float)max;
                    if (lineMax[accY] < max) lineMax[accY] = max; // Min and max are tracked per line and combined for the normalization

                    var min = confs.Min();
                    if (lineMin[accY] > min) lineMin[accY] = min;
                },
                // normalization action
                () =>
                {
                    var globalMax = (float)lineMax.Max();
                    var globalMin = (float)lineMin.Min();

                    // Every plane, including the max-confidence plane, is scaled by the same
                    // global range, so values stay comparable across classes.
                    Parallel.For(0, RawData.Planes.Count, i => RawData.Planes[i].Normalize(globalMin, globalMax));

                    MinQuality = new[] { globalMin };
                    MaxQuality = new[] { globalMax };
                }
            );
        }

        private void GenerateRegressionRawData(Image testData, Rect roi, int subsampling)
        {
            var clf = Predictor as RegressionPredictor;

            GenerateRawData(
                // raw data ctor
                testData, roi, subsampling, r => new Image(r.Size, clf.RegressionDimension, DataTypes.Float32Bpp),
                // loop action
                (x, y, access, accX, accY) =>
                {
                    var reg = clf.PredictVector(testData, new Point2D(x, y));
                    for (int i = 0; i < access.Length; i++) access[i][accX, accY] = (float)reg[i];
                },
                // normalization action
                () =>
                {
                    var minmax = RawData.Planes.Select(p => p.MinMax()).ToArray(); // normalize all planes
                    MinQuality = minmax.Select(r => r.Min).ToArray();
                    MaxQuality = minmax.Select(r => r.Max).ToArray();

                    // Each plane uses its own range, so the quality arrays keep one entry per
                    // plane.
                    Parallel.For(0, RawData.Planes.Count, i => RawData.Planes[i].Normalize(MinQuality[i], MaxQuality[i]));
                }
            );
        }

        private void GenerateRawData(Image testData, Rect roi, int subsampling, Func<Rect, Image> rawDataCtor, Action<int, int, LinearAccessData<float>[], int, int> loopAction, Action normalizationAction)
        {
            var subsampledRoi = roi;
            // Example: a 100×60 ROI with subsampling 3 yields a 33×20 raw image.
            subsampledRoi.Width /= subsampling; subsampledRoi.Height /= subsampling;

            RawData = rawDataCtor(subsampledRoi);

            // Only window elements are filled with values and normalized. Other ones are set to NAN
            foreach (var p in RawData.Planes) p.Initialize(double.NaN);

            var rawDataAccess = RawData.Planes.Select(p => p.GetLinearAccess<float>()).ToArray();

            // Narrows the scan to positions where the predictor's feature window fits inside the
            // test image: the start is raised to the negated left and top extents, and the end is
            // lowered by the right and bottom extents. The +1 makes the ROI's right and bottom
            // edges inclusive.
            var minX = Math.Max(roi.Left, -Predictor.FeatureWindowExtent.Left);
            var minY = Math.Max(roi.Top, -Predictor.FeatureWindowExtent.Top);
            var maxX = Math.Min(roi.Right + 1, testData.Width - Predictor.FeatureWindowExtent.Right);
            var maxY = Math.Min(roi.Bottom + 1, testData.Height - Predictor.FeatureWindowExtent.Bottom);


            // Parallelizes over rows; the row count is the clamped height divided by the step,
            // rounded down.
            Parallel.For(0, (maxY - minY) / subsampling, yIn =>
            {
                var y = yIn * subsampling + minY;

                for (int x = minX; x < maxX; x += subsampling)
                {
                    // Raw-image coordinates are taken relative to the ROI's corner, not to minX
                    // and minY, so a clamped start leaves the leading rows and columns at NaN.
                    var accX = x - roi.Left; var accY = y - roi.Top;
                    if (subsampling > 1) {accX /= subsampling; accY /= subsampling;}

                    if (accX >= RawData.Width || accY >= RawData.Height) continue; // Due to the subsampling, the current position can now be outside of the new, smaller ROI

                    loopAction(x, y, rawDataAccess, accX, accY);
                }
            });

            // Normalization runs only after every row has finished, because it needs the minima
            // and maxima of the whole scan.
            normalizationAction();

            // Scales the subsampled map back up by the step, so it again covers about the ROI
            // size.
            if (subsampling > 1) { RawData = Process.LinearTransform(RawData, new Matrix2D(subsampling)); }
        }


        /// <summary>
        /// Location of the ROI, where the heatmap's top-left corner sits in the test image.
        /// </summary>
        public Point2D Offset { get; private set; }

        public Image TestImage { get; private set; }

        public PredictorBase Predictor { get; private set; }

        public Image RawData { get; private set; }

        public float[] MinQuality { get; private set; }

        public float[] MaxQuality { get; private set; }
    }
}
