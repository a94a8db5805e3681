using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using System;
using System.Linq;

namespace TeachBench.PolimagoCR.ViewModels.HeatmapAnalysis
{
    /// <summary>
    /// General structure representing partial classification raw data, which can be passed from workspace to heatmap presentation.
    /// </summary>
    public class AnalysisData
    {
        /// <summary>
        /// Generate the heatmap raw data.
        /// </summary>
        public AnalysisData(Image testImage, Rect roi, PredictorBase clf, Subsampling subsampling = Subsampling.None)
        {
            // Predictor has to be set before the Generate methods run, since they read it back by
            // casting.
            Predictor = clf;
            TestImage = testImage;
            Offset = roi.Location;
            // Any other predictor type leaves RawData and the quality arrays null.
            if (clf is ClassificationPredictor)
                GenerateClassificationRawData(testImage, roi, (int)subsampling);
            else if (clf is RegressionPredictor)
                GenerateRegressionRawData(testImage, roi, (int)subsampling);
        }
        #region private data generation methods
        /// <summary>
        /// Private method to enclose raw data generation for the specific heatmap types.
        /// </summary>
        private void GenerateClassificationRawData(Image testData, Rect roi, int subsampling)
        {
            // One entry per output row keeps track of the extremes for normalization.
            ClassificationPredictor clf = Predictor as ClassificationPredictor;
            // collecting min and max values for normalization.
            double[] lineMax = new double[roi.Height/subsampling];
            double[] lineMin = new double[roi.Height/subsampling];
            // The float limits serve as starting values, so the first sample in a row always
            // replaces them.
            for (int i = 0; i < lineMax.Length; i++) { lineMax[i] = float.MinValue; lineMin[i] = float.MaxValue; }
            // Method bodies..
            Func<Rect, Image> rawDataCtor = (r) => {
                // There is one plane per class plus a final plane holding each pixel's maximum
                // confidence.
                return new Image(r.Size, clf.Classes.Count + 1, DataTypes.Float32Bpp);
            };
            Action<int, int, LinearAccessData<float>[], int, int> loopAction = (x, y, access, accX, accY) => {
                double[] rawPosteriors;
                // The body runs inside Parallel.For, and rows are split among threads by y.
                clf.Classify(testData, new Point2D(x, y), out rawPosteriors);
                // write per-class confidences
                for (int iClass = 0; iClass < clf.NumClasses; iClass++)
                    access[iClass][accX, accY] = (float)rawPosteriors[iClass];
                // max confidence is the last layer
                double dataMax = rawPosteriors.Max();
                // The maximum is written to the extra plane that follows the per-class planes.
                access[clf.NumClasses][accX, accY] = (float)dataMax;
                // collect min/max
                if (lineMax[accY] < dataMax)
                    lineMax[accY] = dataMax;
                // lineMin/lineMax entries are shared only by iterations with the same accY, and
                // each of those is handled by a single thread, so there is no race on them.
                double dataMin = rawPosteriors.Min();
                if (lineMin[accY] > dataMin)
                    lineMin[accY] = dataMin;
            };
            Action normalizationAction = () => {
                // A single global range is used for all planes, so confidences can be compared
                // between classes.
                float globalMax = (float)lineMax.Max();
                float globalMin = (float)lineMin.Min();
                // Planes are independent of each other, so each one can be normalized in parallel.
                System.Threading.Tasks.Parallel.For(0, RawData.Planes.Count, (i) => {
                    RawData.Planes[i].Normalize(globalMin, globalMax);
                });
                // Classification reports a single range, while regression reports one per plane.
                MinQuality = new float[] { globalMin };
                MaxQuality = new float[] { globalMax };
            };
            GenerateRawData(testData, roi, subsampling, rawDataCtor, loopAction, normalizationAction);
        }
        private void GenerateRegressionRawData(Image testData, Rect roi, int subsampling)
        {
            RegressionPredictor clf = Predictor as RegressionPredictor;
            Func<Rect, Image> rawDataCtor = (r) => {
                // There is one plane per regression output dimension.
                return new Image(r.Size, clf.RegressionDimension, DataTypes.Float32Bpp);
            };
            Action<int, int, LinearAccessData<float>[], int, int> loopAction = (x, y, access, accX, accY) => {
                // The plane count equals RegressionDimension, so the length of access matches the
                // predicted vector.
                double[] rawPosteriors = clf.PredictVector(testData, new Point2D(x, y));
                for (int i = 0; i < access.Length; i++)
                    access[i][accX, accY] = (float)rawPosteriors[i];
            };
            Action normalizationAction = () => {
                // Each plane gets its own range because regression dimensions can have different
                // scales.
                Stemmer.Cvb.ValueRange<float>[] ranges = new Stemmer.Cvb.ValueRange<float>[RawData.Planes.Count];
                System.Threading.Tasks.Parallel.For(0, RawData.Planes.Count, (i) => {
                    ranges[i] = RawData.Planes[i].MinMax();
                });
                // The ranges are stored before normalizing, so the raw values can still be
                // recovered when rendering.
                MinQuality = ranges.Select(r => r.Min).ToArray();
                MaxQuality = ranges.Select(r => r.Max).ToArray();
                System.Threading.Tasks.Parallel.For(0, RawData.Planes.Count, (i) => {
                    RawData.Planes[i].Normalize(MinQuality[i], MaxQuality[i]);
                });
            };
            GenerateRawData(testData, roi, subsampling, rawDataCtor, loopAction, normalizationAction);
        }
        /// <summary>
        /// Generalized functionality of test data generation; helps avoiding code duplications for different predictor types. Therefore the processing steps are pushed to delegates.
        /// </summary>
        private void GenerateRawData(Image testData, Rect roi, int subsampling, Func<Rect, Image> rawDataCtor, Action<int, int, LinearAccessData<float>[], int, int> loopAction, Action normalizationAction)
        {
            // create container for the "raw data" needed for heatmap..
            Rect effectiveRoi = roi;
            // The output grid is the roi divided by subsampling, e.g. 100x60 with subsampling 2
            // gives 50x30.
            effectiveRoi.Width /= subsampling;
            effectiveRoi.Height /= subsampling;
            // The subsampling value comes from the enum; a value of 0 would make these divisions
            // throw.
            RawData = rawDataCtor(effectiveRoi); // not a copy but new image..
            
            // faster reference for write access, using lookup table
            LinearAccessData<float>[] rawDataAccess = new LinearAccessData<float>[RawData.Planes.Count];
            for (int i = 0; i < rawDataAccess.Length; i++)
            {
                // NaN marks pixels that are never predicted, such as those too close to the border
                // for the feature window.
                RawData.Planes[i].Initialize(double.NaN);
                rawDataAccess[i] = RawData.Planes[i].GetLinearAccess<float>();
            }
            // the window
            int minX = Math.Max(roi.Left, -Predictor.FeatureWindowExtent.Left);
            int minY = Math.Max(roi.Top, -Predictor.FeatureWindowExtent.Top);
            // The +1 makes the right and bottom edges of the roi count as inclusive.
            int maxX = Math.Min(roi.Right + 1, testData.Width - Predictor.FeatureWindowExtent.Right);
            int maxY = Math.Min(roi.Bottom + 1, testData.Height - Predictor.FeatureWindowExtent.Bottom);

            // loop over image
            System.Threading.Tasks.Parallel.For(0, (maxY - minY)/subsampling, (yIn) => {
                int y = yIn * subsampling + minY;
                for (int x = minX; x < maxX; x += subsampling)
                {
                    // accX, accY is the position in the heatmap feedback, x & y are the actual positions used for classification..
                    int accX = x - roi.Left;
                    int accY = y - roi.Top;
                    // Dividing by subsampling maps the sample spacing onto consecutive output
                    // pixels.
                    if (subsampling > 1)
                    {
                        accX /= subsampling;
                        accY /= subsampling;
                    }
                    // With subsampling, a position near the roi's right or bottom edge can fall
                    // outside the smaller heatmap.
                    if (accX >= RawData.Width || accY >= RawData.Height) continue;
                    loopAction(x, y, rawDataAccess, accX, accY);
                }
            });

            // determine min/max and normalize all planes..
            normalizationAction();
            
            // finally modify the size of the heatmap if subsampling was applied.
            if (subsampling > 1)
                RawData = RawData.LinearTransform(new Matrix2D((double)subsampling));
        }
        #endregion

        #region public properties
        /// <summary>
        /// The position of the upper left corner whithin the test image;
        /// used to match the heatmap raw data to the image in later display.
        /// </summary>
        public Point2D Offset { get; private set; }
        /// <summary>
        /// The test image were the regression/classification has been done;<br />
        /// if you transfer information only, you can put the note of the old image
        /// containing the correct size info into this field..
        /// </summary>
        public Image TestImage { get; private set; }
        /// <summary>
        /// Type of the prediction algorithm, e.g. RegressionPredictor or ClassificationPredictor (sublcass of PredictorBase)
        /// </summary>
        public PredictorBase Predictor { get; private set; }
        /// <summary>
        /// The Quality "raw" data for heatmap view (normalized 2D) in the dimensions of the test image.
        /// </summary>
        public Image RawData  { get; private set; }
        /// <summary>
        /// Minimum quality values of each classification; needed for proper scaling while rendering final data.
        /// </summary>
        public float[] MinQuality { get; private set; }
        /// <summary>
        /// Maximum quality values for each classification,
        /// </summary>
        public float[] MaxQuality { get; private set; }
        #endregion
    }
}
