/*
 * Runs a Polimago classification, regression or search predictor over a region of a test image and
 * stores the per-position results as a multi-plane float image, along with the value ranges found.
 * The constructor picks a generator by predictor type. Each generator gives GenerateRawData three
 * things: an image factory that sets the plane count, a per-position action and a normalization
 * step. GenerateRawData allocates the image, fills it row by row in parallel, normalizes it, and
 * rescales it when subsampled. Save and FromFile go through XmlSerializer, which calls WriteXml
 * and ReadXml. These write the test image, raw data and predictor as sibling files and keep only
 * their names in the XML.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using ClassifierTests.Utilities;
using ClassifierTests.Properties;

namespace ClassifierTests.Models
{
    public class AnalysisData : IXmlSerializable
    {
        /// <summary>
        /// The names are written as the PredictorType attribute and parsed back with Enum.Parse, so
        /// renaming a member stops older files from loading.
        /// </summary>
        private enum PredictorType { Classification, Regression, Search }

        /// <summary>
        /// Set by Save only so that WriteXml, which the serializer calls back, knows the base file
        /// name and whether it may replace existing side files.
        /// </summary>
        private string _serializationFileName;
        private bool _overWrite;
        /// <summary>
        /// Static because ReadXml runs on an instance the serializer creates, so FromFile has to
        /// store the directory here before deserializing.
        /// </summary>
        private static string _dir;

        public AnalysisData() { }
        /// <summary>
        /// Predictor must be set before a generator runs, because the generators read it. A
        /// predictor of none of the three types leaves RawData, MinQuality and MaxQuality null.
        /// </summary>
        public AnalysisData(Image testImage, Rect roi, PredictorBase clf, int subsampling)
        {
            Predictor = clf;
            TestImage = testImage;
            Offset = roi.Location;
            if (clf is ClassificationPredictor)
            {
                GenerateClassificationRawData(testImage, roi, subsampling);
            }
            else if (clf is RegressionPredictor)
            {
                GenerateRegressionRawData(testImage, roi, subsampling);
            }
            else if (clf is SearchPredictor)
            {
                GenerateSearchRawData(testImage, roi, subsampling);
            }
        }

        public Point2D Offset { get; private set; }
        public Image TestImage { get; private set; }
        public PredictorBase Predictor { get; private set; }
        private Image _rawData;
        public Image RawData
        {
            get { return _rawData; }
            // A new image disposes the old one, and assigning the same reference is ignored so the
            // current image is not disposed while still in use.
            private set
            {
                if (value == _rawData) return;
                _rawData?.Dispose();
                _rawData = value;
            }
        }
        /// <summary>
        /// One entry per normalized range: one for classification, one per plane for regression,
        /// and step count plus confidence for search.
        /// </summary>
        public float[] MinQuality { get; private set; }
        public float[] MaxQuality { get; private set; }

        private void GenerateClassificationRawData(Image testData, Rect roi, int subsampling)
        {
            ClassificationPredictor clf = Predictor as ClassificationPredictor;
            // One slot per output row, so each parallel row iteration writes only its own entry
            // and needs no locking; distinct y values map to distinct accY.
            double[] lineMax = new double[roi.Height / subsampling];
            double[] lineMin = new double[roi.Height / subsampling];
            for (int yIn = 0; yIn < lineMax.Length; yIn++)
            {
                // Sentinels. A row that gets no position keeps them, and they then never win the
                // global Max or Min unless every row is empty.
                lineMax[yIn] = float.MinValue;
                lineMin[yIn] = float.MaxValue;
            }

            // One plane per class plus a last plane holding each position's best class value. For
            // values {0.2, 0.7, -0.1}, planes 0 to 2 get those, plane 3 gets 0.7, and the row
            // range widens to -0.1 and 0.7.
            GenerateRawData(testData, roi, subsampling,
                r => { return new Image(r.Size, clf.Classes.Count + 1, DataTypes.Float32Bpp); },
                (x, y, access, accX, accY) =>
                {
                    double[] values;
                    clf.Classify(testData, new Point2D(x, y), out values);
                    for (int i = 0; i < clf.NumClasses; i++)
                    {
                        access[i][accX, accY] = (float)values[i];
                    }
                    var max = values.Max();
                    access[clf.NumClasses][accX, accY] = (float)max;
                    if (lineMax[accY] < max) lineMax[accY] = max;
                    var min = values.Min();
                    if (lineMin[accY] > min) lineMin[accY] = min;
                },
                () =>
                {
                    // All planes, the max plane included, are normalized with one shared range so
                    // class planes stay comparable with each other.
                    float globalMax = (float)lineMax.Max();
                    float globalMin = (float)lineMin.Min();
                    var options = new ParallelOptions { MaxDegreeOfParallelism = Settings.Default.MaxDegreeOfParallelism };
                    Parallel.For(0, RawData.Planes.Count, options,
                        i => RawData.Planes[i].Normalize(globalMin, globalMax));
                    MinQuality = new[] { globalMin };
                    MaxQuality = new[] { globalMax };
                });
        }

        private void GenerateRegressionRawData(Image testData, Rect roi, int subsampling)
        {
            RegressionPredictor clf = Predictor as RegressionPredictor;
            GenerateRawData(testData, roi, subsampling,
                r => { return new Image(r.Size, clf.RegressionDimension, DataTypes.Float32Bpp); },
                (x, y, access, accX, accY) =>
                {
                    double[] values = clf.PredictVector(testData, new Point2D(x, y));
                    for (int i = 0; i < access.Length; i++)
                    {
                        access[i][accX, accY] = (float)values[i];
                    }
                },
                () =>
                {
                    // The ranges are taken before Normalize, so MinQuality and MaxQuality keep the
                    // raw per-plane ranges, and each plane is then scaled with its own range.
                    var minmax = RawData.Planes.Select(p => p.MinMax()).ToArray();
                    MinQuality = minmax.Select(r => r.Min).ToArray();
                    MaxQuality = minmax.Select(r => r.Max).ToArray();
                    var options = new ParallelOptions { MaxDegreeOfParallelism = Settings.Default.MaxDegreeOfParallelism };
                    Parallel.For(0, RawData.Planes.Count, options,
                        i => RawData.Planes[i].Normalize(MinQuality[i], MaxQuality[i]));
                });
        }

        private void GenerateSearchRawData(Image testData, Rect roi, int subsampling)
        {
            SearchPredictor clf = Predictor as SearchPredictor;
            GenerateRawData(testData, roi, subsampling,
                r => { return new Image(r.Size, clf.NumClassificationSteps + 2, DataTypes.Float32Bpp); },
                (x, y, access, accX, accY) =>
                {
                    SearchResult[] searchIntermediates;
                    int numSteps;
                    var searchResult = clf.Inspect(testData, new Point2D(x, y), out numSteps, out searchIntermediates);
                    // When the result is None, all planes at that position keep the NaN set by
                    // GenerateRawData.
                    if (searchResult != SearchResult.None)
                    {
                        access[0][accX, accY] = numSteps;
                        access[1][accX, accY] = (float)searchResult.Confidence;
                        for (int i = 0; i < numSteps; i++)
                        {
                            access[i + 2][accX, accY] = (float)searchIntermediates[i].Confidence;
                        }
                    }
                },
                () =>
                {
                    // Only plane 1 is normalized. Plane 0 keeps raw step counts, its range is
                    // recorded in entry 0, and the intermediate planes stay raw.
                    var minmaxSteps = RawData.Planes[0].MinMax();
                    var minmaxQual = RawData.Planes[1].MinMax();
                    MinQuality = new[] {minmaxSteps.Min, minmaxQual.Min};
                    MaxQuality = new[] {minmaxSteps.Max, minmaxQual.Max};
                    RawData.Planes[1].Normalize(MinQuality[1], MaxQuality[1]);
                });
        }

        private void GenerateRawData(Image testData, Rect roi, int subsampling, Func<Rect, Image> rawDataCtor,
            Action<int, int, LinearAccessData<float>[], int, int> loopAction, Action normalizationAction)
        {
            // Integer division truncates; a 101 by 50 region with subsampling 2 gives a 50 by 25
            // map.
            Rect rawDataDim = roi;
            rawDataDim.Width /= subsampling;
            rawDataDim.Height /= subsampling;
            RawData = rawDataCtor(rawDataDim);
            // NaN marks positions never evaluated, such as border positions the feature window
            // cannot reach.
            foreach (var plane in RawData.Planes) plane.Initialize(double.NaN);

            var rawDataAccess = RawData.Planes.Select(p => p.GetLinearAccess<float>()).ToArray();
            // Bounds are clipped so the predictor's feature window stays inside the image; the max
            // bounds are exclusive, hence roi.Right + 1. With a window Left extent of -8, x starts
            // at 8 at least, and with a Right extent of 8 on a 640-wide image, x stays below 632.
            int minX = Math.Max(roi.Left, -Predictor.FeatureWindowExtent.Left);
            int minY = Math.Max(roi.Top, -Predictor.FeatureWindowExtent.Top);
            int maxX = Math.Min(roi.Right + 1, testData.Width - Predictor.FeatureWindowExtent.Right);
            int maxY = Math.Min(roi.Bottom + 1, testData.Height - Predictor.FeatureWindowExtent.Bottom);

            var options = new ParallelOptions { MaxDegreeOfParallelism = Settings.Default.MaxDegreeOfParallelism };
            // The row count is truncated by the division, so a last partial step is dropped.
            Parallel.For(0, (maxY - minY) / subsampling, options, yIn =>
            {
                int y = yIn * subsampling + minY;
                for (int x = minX; x < maxX; x += subsampling)
                {
                    // Map indices are relative to the region and divided by the step. With region
                    // left 0, minX 8 and subsampling 2, the first x gives accX 4, so columns 0 to
                    // 3 stay NaN.
                    int accX = x - roi.Left;
                    int accY = y - roi.Top;
                    if (subsampling > 1)
                    {
                        accX /= subsampling;
                        accY /= subsampling;
                    }
                    // Skips positions past the truncated map size, so the per-row arrays and
                    // planes are never indexed out of range.
                    if (accX >= RawData.Width || accY >= RawData.Height) continue;
                    loopAction(x, y, rawDataAccess, accX, accY);
                }
            });

            // Runs only after every row is done, because the ranges it uses need all values.
            normalizationAction();

            if (subsampling > 1)
            {
                // The transformed image replaces RawData, and the setter disposes the subsampled
                // one.
                RawData = Process.LinearTransform(RawData, new Matrix2D(subsampling));
            }
        }

        public void Save(string fileName, bool overWrite)
        {
            // Only the XML file is checked here; WriteXml checks the three side files before
            // writing any of them.
            if (!overWrite && File.Exists(fileName)) throw new IOException("file " + fileName + " already exists");
            _serializationFileName = fileName;
            _overWrite = overWrite;
            using (StreamWriter writer = new StreamWriter(fileName, false))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AnalysisData));
                serializer.Serialize(writer, this);
            }
        }

        public static AnalysisData FromFile(string fileName)
        {
            // ReadXml resolves the stored file names against this directory.
            _dir = Path.GetDirectoryName(fileName);
            using (StreamReader reader = new StreamReader(fileName))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AnalysisData));
                return serializer.Deserialize(reader) as AnalysisData;
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Moves from the root element onto its first child. Elements must come in the order
            // WriteXml writes them: TestImage, RawData, Predictor, Offset, MinQuality, MaxQuality.
            reader.MoveToContent();
            if (!reader.Read()) throw new IOException();
            reader.ReadStartElement("TestImage");
            string path = XNode.ReadFrom(reader).ToString();
            // Stored names are bare file names, so they are joined to the XML file's directory
            // with a backslash.
            if (!string.IsNullOrEmpty(_dir)) path = _dir + "\\" + path;
            reader.ReadEndElement();
            TestImage = Image.FromFile(path);
            reader.ReadStartElement("RawData");
            path = XNode.ReadFrom(reader).ToString();
            if (!string.IsNullOrEmpty(_dir)) path = _dir + "\\" + path;
            reader.ReadEndElement();
            RawData = Image.FromFile(path);
            // Read before ReadStartElement, while the reader is still on the Predictor element; a
            // missing or unknown value makes Enum.Parse throw.
            string predictorType = reader.GetAttribute("PredictorType");
            reader.ReadStartElement("Predictor");
            path = XNode.ReadFrom(reader).ToString();
            var type = (PredictorType)Enum.Parse(typeof(PredictorType), predictorType);
            if (!string.IsNullOrEmpty(_dir)) path = _dir + "\\" + path;
            reader.ReadEndElement();
            switch (type)
            {
                case PredictorType.Classification:
                    Predictor = new ClassificationPredictor(path);
                    break;
                case PredictorType.Regression:
                    Predictor = new RegressionPredictor(path);
                    break;
                case PredictorType.Search:
                    Predictor = new SearchPredictor(path);
                    break;
            }

            var offsetSerializer = new XmlSerializer(typeof(Point2D));
            var minMaxSerializer = new XmlSerializer(typeof(float[]));

            // Each value sits inside a wrapper element written by WriteXml, so the typed
            // serializer is called between the start and end reads.
            reader.ReadStartElement("Offset");
            Offset = (Point2D)offsetSerializer.Deserialize(reader);
            reader.ReadEndElement();
            reader.ReadStartElement("MinQuality");
            MinQuality = (float[])minMaxSerializer.Deserialize(reader);
            reader.ReadEndElement();
            reader.ReadStartElement("MaxQuality");
            MaxQuality = (float[])minMaxSerializer.Deserialize(reader);
            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // derive file names
            string dir = Path.GetDirectoryName(_serializationFileName);
            // Side files are named after the XML file: saving run1.xml gives run1_rawdata.mio,
            // run1_testimg.mio and run1_classifier with pcc, prc or psc, in the same directory.
            string main = Path.GetFileNameWithoutExtension(_serializationFileName);
            string mask = main + "_rawdata.mio";
            if (!string.IsNullOrEmpty(dir)) mask = Path.Combine(dir, mask);
            if (!_overWrite && File.Exists(mask)) throw new IOException("file " + mask + " already exists");
            string img = main + "_testimg.mio";
            if (!string.IsNullOrEmpty(dir)) img = Path.Combine(dir, img);
            if (!_overWrite && File.Exists(img)) throw new IOException("file " + img + " already exists");
            // A predictor of none of the three types is recorded as Classification.
            PredictorType type = PredictorType.Classification;
            if (Predictor is ClassificationPredictor)
            {
                type = PredictorType.Classification;
            }
            else if (Predictor is RegressionPredictor)
            {
                type = PredictorType.Regression;
            }
            else if (Predictor is SearchPredictor)
            {
                type = PredictorType.Search;
            }
            string suffix = string.Empty;
            switch (type)
            {
                case PredictorType.Classification:
                    suffix = "pcc";
                    break;
                case PredictorType.Regression:
                    suffix = "prc";
                    break;
                case PredictorType.Search:
                    suffix = "psc";
                    break;
            }
            // Every existence check happens before any file is saved, so an existing file aborts
            // the save without touching the others when overwriting is off.
            string prd = main + "_classifier." + suffix;
            if (!string.IsNullOrEmpty(dir)) prd = Path.Combine(dir, prd);
            if (!_overWrite && File.Exists(prd)) throw new IOException("file " + prd + " already exists");

            // save files
            TestImage.Save(img);
            // The side files are written before any XML element is.
            RawData.Save(mask);
            Predictor.Save(prd);

            // write the stuff
            XmlSerializer offsetSerializer = new XmlSerializer(Offset.GetType());
            // The root element is written by XmlSerializer itself, so only its children are
            // written here, with just file names so the set can be moved as a group.
            XmlSerializer minMaxSerializer = new XmlSerializer(MinQuality.GetType());

            writer.WriteStartElement("TestImage");
            writer.WriteString(Path.GetFileName(img));
            writer.WriteEndElement();
            writer.WriteStartElement("RawData");
            writer.WriteString(Path.GetFileName(mask));
            writer.WriteEndElement();
            writer.WriteStartElement("Predictor");
            writer.WriteAttributeString("PredictorType", type.ToString());
            writer.WriteString(Path.GetFileName(prd));
            writer.WriteEndElement();
            writer.WriteStartElement("Offset");
            offsetSerializer.Serialize(writer, Offset);
            writer.WriteEndElement();
            writer.WriteStartElement("MinQuality");
            minMaxSerializer.Serialize(writer, MinQuality);
            writer.WriteEndElement();
            writer.WriteStartElement("MaxQuality");
            minMaxSerializer.Serialize(writer, MaxQuality);
            writer.WriteEndElement();
        }
    }
}
