/*
 * Loads a sample image and two Polimago classifiers when the form is built, then runs a two-stage
 * pipeline. First, a grid search over the bounding box of the display's selected area finds object
 * positions, and each hit is outlined on the display as a transformed polygon. Then a second
 * classifier labels each hit position with a class name. Execute runs both stages, times them and
 * writes the result to the status text; the constructor, the search button and a snap all call it.
 * The display's overlays and labels are the shared state, and ClearDisplay removes both before a
 * new run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cvb;
using IMG = Cvb.Image.IMG;
using TArea = Cvb.Image.TArea;
using TMatrix = Cvb.Image.TMatrix;
using TSearchResult = Cvb.Polimago.TSearchResult;
using TTrainParams = Cvb.Polimago.TTrainParams;
using TTrainSearchParams = Cvb.Polimago.TTrainSearchParams;
using TPolyLinePlugInData = Cvb.Plugin.TPolyLinePlugInData;
using TPenStyle = Cvb.Plugin.TPenStyle;

namespace CSCookies
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Serves the grid search and also supplies each hit's location, matrix and training
        /// feature window; Dispose releases it.
        /// </summary>
        private SharedPolimagoSearchClf _searchCLF;
        private SharedPolimagoClf _classificationCLF;

        public MainForm()
        {
            InitializeComponent();
            // Each path resolves the CVB environment variable, so the tutorial files must exist
            // under that install directory.
            axCVimage.LoadImage(Environment.ExpandEnvironmentVariables("%CVB%\\Tutorial\\Polimago\\Images\\Cookies\\_LoadMe.emu"));
            _searchCLF = Polimago.OpenSearchClf(Environment.ExpandEnvironmentVariables("%CVB%\\Tutorial\\Polimago\\Images\\Cookies\\Cookies.psc"));
            _classificationCLF = Polimago.OpenClf(Environment.ExpandEnvironmentVariables("%CVB%\\Tutorial\\Polimago\\Images\\Cookies\\CookieType.pcc"));
            Execute();
        }

        private void Execute()
        {
            TSearchResult[] searchResults = null;
            // The lambda assigns searchResults through the closure, so Time can return only the
            // duration.
            var searchDuration = Time(() => { searchResults = ExecuteGridSearch(_searchCLF, (IMG)axCVimage.Image, GetSelectedArea(), GridSearchSettings.Default); });
            
            // ExecuteGridSearch turns a null result into an empty array, so Length is safe here.
            if (searchResults.Length == 0)
            {
                axCVdisplay.StatusUserText = " No search results found. Nothing to classify.";
                return;
            }

            ShowSearchResults(searchResults);
            Dictionary<Point, string> classificationResults = null;
            var classificationDuration = Time(() => { classificationResults = ExecuteClassification(_searchCLF, _classificationCLF, (IMG)axCVimage.Image, searchResults); });
            
            if (classificationResults.Count == 0)
            {
                axCVdisplay.StatusUserText = " Search results have not been classified.";
                return;
            }
            DrawClassificationLabels(classificationResults);
            axCVdisplay.StatusUserText = string.Format(" In average, search took {0}ms, classification {1}ms to execute.", (int)searchDuration.TotalMilliseconds, (int)classificationDuration.TotalMilliseconds);
        }

        private TArea GetSelectedArea()
        {
            TArea aoi = default(TArea);
            // Fills the three corner points of the selected area into the struct's fields by
            // reference, starting from an all-default TArea.
            axCVdisplay.GetSelectedArea(ref aoi.X0, ref aoi.Y0, ref aoi.X1, ref aoi.Y1, ref aoi.X2, ref aoi.Y2);
            return aoi;
        }

        private static TSearchResult[] ExecuteGridSearch(SharedPolimagoSearchClf classifer, IMG image, TArea aoi, GridSearchSettings settings)
        {
            int count;
            TSearchResult[] results;
            // The search window is the axis-aligned bounding box of the three corners; for example
            // X0=10, X1=200, X2=10 gives left 10 and right 200. The int casts drop the fractional
            // part.
            classifer.GridSearch(image,
                                    (int) Math.Min(aoi.X0, Math.Min(aoi.X1, aoi.X2)),
                                    (int) Math.Min(aoi.Y0, Math.Min(aoi.Y1, aoi.Y2)),
                                    (int) Math.Max(aoi.X0, Math.Max(aoi.X1, aoi.X2)),
                                    (int) Math.Max(aoi.Y0, Math.Max(aoi.Y1, aoi.Y2)),
                                    settings.GridStepSize,
                                    settings.Threshold,
                                    settings.Locality,
                                    settings.MaxResults,
                                    out results,
                                    out count);
            // Callers test Length, so a null array from the search is replaced by an empty one.
            if (results == null) return new TSearchResult[0];
            return results;
        }

        private static Dictionary<Point, string> ExecuteClassification(SharedPolimagoSearchClf searchClf, SharedPolimagoClf classificationClf, IMG image, TSearchResult[] searchResults)
        {
            var results = new Dictionary<Point, string>();
            // These two variables are reused as ref arguments on every iteration; only the class
            // name is stored.
            string @class = null;
            double confidence = 0;
            foreach (var result in searchResults)
            {
                Point resultLocation = (Point)searchClf.GetResultLocation(result);
                classificationClf.Classify(image, resultLocation.X, resultLocation.Y, ref @class, ref confidence);
                // Results are keyed by location truncated to whole pixels, so of two hits landing on
                // the same pixel the later one gives the label.
                results[resultLocation] = @class;
            }
            return results;
        }

        /// <summary>
        /// Measures wall-clock time with DateTime.Now, so resolution follows the system clock. A
        /// null action throws before timing starts.
        /// </summary>
        public static TimeSpan Time(Action action)
        {
            if (action == null) throw new ArgumentNullException("action");
            var startTime = DateTime.Now;
            action();
            return DateTime.Now - startTime;
        }

        private void ClearDisplay()
        {
            axCVdisplay.RemoveAllOverlayObjects();
            axCVdisplay.RemoveAllLabels();
        }

        private void ShowSearchResults(TSearchResult[] searchResults)
        {
            // Only overlays are removed here; DrawClassificationLabels removes labels on its own.
            axCVdisplay.RemoveAllOverlayObjects();

            TTrainParams trainParams;
            TTrainSearchParams trainSearchParams;
            _searchCLF.GetTrainingParams(out trainParams, out trainSearchParams);

            // Corners of the training feature window relative to the object position, in the order
            // top-left, top-right, bottom-right, bottom-left, so consecutive points trace the
            // rectangle's outline.
            PointD[] originalCoordinates = new[] 
            { 
                new PointD(trainParams.FeatureMap.FWL, trainParams.FeatureMap.FWT), 
                new PointD(trainParams.FeatureMap.FWR, trainParams.FeatureMap.FWT), 
                new PointD(trainParams.FeatureMap.FWR, trainParams.FeatureMap.FWB),
                new PointD(trainParams.FeatureMap.FWL, trainParams.FeatureMap.FWB)
            };

            for (int i = 0; i < searchResults.Length; i++)
            {
                double scale, angle;
                _searchCLF.GetScaleAngle(searchResults[i], out scale, out angle);
                TMatrix transformation = new TMatrix();
                _searchCLF.GetMatrix(searchResults[i], ref transformation);
                angle = angle * 180 / Math.PI;
                PointD position = _searchCLF.GetResultLocation(searchResults[i]);

                PointD[] transformedCoordinates = new PointD[4];
                for (int index = 0; index < 4; index++)
                    transformedCoordinates[index] = transformation * originalCoordinates[index] + position;

                // The result index becomes the overlay id, so every hit gets its own polygon.
                AddPolygon(transformedCoordinates, i, Plugin.ColorToInt32(Color.Lime));
            }
        }

        private void AddPolygon(PointD[] vertices, int id, int color)
        {
            // Guards against an empty array, since the first vertex is read again below to close
            // the shape.
            if (vertices.Length < 1) return;

            // The pixel list is two-dimensional (x, y), and the using block frees it after the
            // overlay has been added.
            using (var points = new SharedPixelList(Cvb.Image.CreatePixelList(2)))
            {
                foreach (var vertex in vertices) Cvb.Image.AddPixel((Cvb.Image.PIXELLIST)points, new double[] { vertex.X, vertex.Y });
                // Appending the first vertex closes the polyline, so four corners become five
                // points.
                Cvb.Image.AddPixel((Cvb.Image.PIXELLIST)points, new double[] { vertices[0].X, vertices[0].Y });

                var data = new TPolyLinePlugInData(TPenStyle.SOLID, 1, 5);
                // The pixel list handle and the plugin data pointer are passed as raw 64-bit
                // values.
                axCVdisplay.AddOverlayObjectNET2("PolyLine",
                                 "GridSearch result " + id,
                                 false, 
                                 false, 
                                 color, 
                                 Plugin.ColorToInt32(Color.Lime),
                                 false, 
                                 id, 
                                 (long)points, 
                                 data.ToIntPtr().ToInt64());
            }
        }

        private void DrawClassificationLabels(Dictionary<Point, string> results)
        {
            axCVdisplay.RemoveAllLabels();
            // Label ids count up from 1000 in dictionary enumeration order, so the third label
            // gets id 1002.
            int index = 0;
            foreach (var result in results)
            {
                DrawLabel(result.Value, result.Key.X, result.Key.Y, index + 1000, Plugin.ColorToInt32(Color.Lime));
                index++;
            }
        }

        private void DrawLabel(string classLabel, int xPos, int yPos, int id, int color)
        {
            axCVdisplay.AddLabel(classLabel, false, color, id, xPos, yPos);
        }

        #region UI listeners

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // A cancelled dialog leaves the display and buttons unchanged.
            if (!axCVimage.LoadImageByDialog()) return;
            ClearDisplay();
            // Grab and snap only make sense for a grabber source, so they are disabled for a still
            // image.
            if (!axCVimage.IsGrabber)
            {
                cbGrab.Enabled = false;
                btnSnap.Enabled = false;
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            ClearDisplay();
            Execute();
        }

        private void axCVimage_ImageUpdated(object sender, EventArgs e)
        {
            // Keeps the display showing whatever image the image control now holds.
            axCVdisplay.Image = axCVimage.Image;
        }

        private void axCVimage_ImageSnapped(object sender, EventArgs e)
        {
            ClearDisplay();
            // Without both classifiers there is nothing to run, so the display is only refreshed.
            if (_searchCLF == null || _classificationCLF == null) axCVdisplay.Refresh();
            else Execute();
        }

        private void cbGrab_Click(object sender, EventArgs e)
        {
            axCVimage.Grab = cbGrab.Checked;
        }

        private void btnSnap_Click(object sender, EventArgs e)
        {
            // Live acquisition is stopped, and the checkbox is unchecked to match, before a single
            // frame is taken.
            cbGrab.Checked = false;
            axCVimage.Grab = false;
            axCVimage.Snap();
            // The snapped handler is called directly with null arguments, which it does not read,
            // so a manual snap also clears the display and runs the pipeline.
            axCVimage_ImageSnapped(null, null);
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops acquisition before the form and its controls go away.
            axCVimage.Grab = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The classifiers are released only on a managed dispose, together with the
                // designer components.
                if (_searchCLF != null) _searchCLF.Dispose();
                if (_classificationCLF != null) _classificationCLF.Dispose();
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
