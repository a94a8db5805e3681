/*
 * Loads a dense point cloud from a TIFF file and a DNC classifier from a .dnc file, runs the
 * classifier's Finder over the cloud, and exposes the hits both as a list and as 3D coordinate
 * axes. Loading either input clears earlier results. SearchReady becomes true only when both a
 * cloud and a finder are held. The search settings live in one SearchParameters value, which the
 * bindable properties read and write directly, so Search uses whatever was last set. The cloud's
 * bounding-sphere radius sizes the origin axis and each result axis, and CVB errors are reported
 * through ErrorMessage and ShowErrorMessage.
 */
using HelixToolkit.Wpf.SharpDX;
using Microsoft.Win32;
using SharpDX;
using SharpDX.Direct2D1;
using Stemmer.Cvb;
using Stemmer.Cvb.Dnc;
using Stemmer.Cvb.Dnc.Search;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Color = SharpDX.Color;
using GradientStop = SharpDX.Direct2D1.GradientStop;
using Matrix = SharpDX.Matrix;
using Quaternion = System.Windows.Media.Media3D.Quaternion;

namespace DNCFind
{
    /// <summary>
    /// Bound as the main window's DataContext, so the view learns of changes through
    /// OnPropertyChanged in the property setters.
    /// </summary>
    class DNCViewModel : INotifyPropertyChanged
    {
        #region Private Fields

        // ViewModel
        private IEffectsManager _effectsManager;
        /// <summary>
        /// ClassifierReady and SearchReady are recomputed in the finally blocks of both load
        /// methods, so they also reflect an object kept from an earlier load.
        /// </summary>
        private bool _classifierReady;
        private bool _searchReady;
        private bool _resultsReady;
        private bool _newResults;
        private bool _isBusy;
        private bool _showErrorMessage;

        // CVB objects
        private Finder _myFinder; 
        /// <summary>
        /// The cloud and finder are owned here, and their property setters dispose the previous
        /// instance when a new one arrives.
        /// </summary>
        private DensePointCloud _myPointcloud;
        private TeachParameters _myTeachparameters;
        /// <summary>
        /// Filled directly as out arguments by GetTeachParameters, then re-published through
        /// Resolution and Fringe.
        /// </summary>
        private double _myResolution, _myFringe;
        private ObservableCollection<Element3D> _originAxis = new ObservableCollection<Element3D>();
        private ObservableCollection<Element3D> _resultAxis = new ObservableCollection<Element3D>();
        /// <summary>
        /// Starts at 10 on each axis and is set to a third of the cloud radius when a cloud loads.
        /// </summary>
        private ScaleTransform3D _originScale = new ScaleTransform3D(10.0, 10.0, 10.0);
        private PointGeometry3D _myPointGeometry3D;
        /// <summary>
        /// Bounding-sphere radius of the displayed cloud; it stays 0 until a cloud loads and sets
        /// the size of the origin and result axes.
        /// </summary>
        private float _cloudScale;
        /// <summary>
        /// The "---" placeholders are shown until a file is loaded.
        /// </summary>
        private string _pointcloudFilename = "---";
        private string _classifierFilename = "---";
        private string _elapsedTime = "Proc.Time = ---";
        private string _errorMessage = "";

        private ObservableCollection<DNCResult> _resultList = new ObservableCollection<DNCResult>();
        /// <summary>
        /// This one parameter set is changed by the search-parameter properties and passed to Find.
        /// </summary>
        private SearchParameters _mySearchparameters = SearchParameters.Default;

        #endregion //Private Fields

        #region Constructor

        public DNCViewModel()
        {
            // The effects manager must exist first, because the background bitmap is created
            // through the Effectsmanager property.
            _effectsManager = new DefaultEffectsManager();
            // Builds a 128x128 vertical gradient, running from (0,0) to (0,128), as the background
            // image.
            BackgroundTexture = BitmapExtensions.CreateLinearGradientBitmapStream(
                Effectsmanager, 128, 128, Direct2DImageFormat.Bmp, new Vector2(0, 0),
                new Vector2(0, 128), new GradientStop[]
                {
                    new GradientStop() { Color = Color.SteelBlue, Position = -1 },
                    new GradientStop() { Color = Color.DarkSlateBlue, Position = 1 }
                });

            // Passing a null result gives an axis labelled "Origin" with no transform, so the
            // scale argument of 0 is never applied.
            OriginAxis.Add(CreateCoordinateAxis(null, 0));

            // No predicate is passed to these commands, so CanExecute returns true for all of
            // them.
            LoadPointcloudCommand = new DelegateCommand(o => { LoadPointcloud(); });
            LoadClassifierCommand = new DelegateCommand(o => { LoadClassifier(); });
            SearchCommand = new DelegateCommand(o => { Search(); });
            ExitCommand = new DelegateCommand(o => { Exit(); });
            ErrorMsgDismissCommand = new DelegateCommand(o => { DismissErrorMessage(); });
        }

        #endregion // Constructor

        #region ViewModelStuff

        /// <summary>
        /// Lets the user pick a TIFF cloud, clears earlier results, builds display geometry, sizes
        /// the origin axis and asks the view to zoom to fit; a cancelled dialog changes nothing.
        /// </summary>
        private void LoadPointcloud()
        {
            var dlg = new OpenFileDialog { Filter = "Pointclouds (*.tif)|*.tif|Pointclouds (*.tiff)|*.tiff" };
            if (dlg.ShowDialog() == true)
            {
                // Busy
                Mouse.OverrideCursor = Cursors.Wait;

                // Reset
                ResultsReady = false;
                // Old hits and axes belong to the previous cloud, so they are cleared before the
                // new one is loaded.
                NewResults = false;
                ResultList.Clear();
                ResultAxis.Clear();

                // Do
                try
                {
                    // Cast result to DensePointcloud (open only works for tiff files, otherwise it fails because result is still PointCloud)
                    MyPointcloud = PointCloud.FromFile(dlg.FileName) as DensePointCloud ?? throw new CvbException("The file holds no dense point cloud.");
                    // Only the file name is shown, not the full path.
                    PointcloudFilename = Path.GetFileName(dlg.FileName);
                    Cloud = GeneratePoints(MyPointcloud);
                    // The radius drives axis sizes: for a radius of 300 the origin axis gets a
                    // scale of 100 and each result axis 30.
                    _cloudScale = Cloud.BoundingSphere.Radius;
                    OriginScale.ScaleX = _cloudScale / 3;
                    OriginScale.ScaleY = _cloudScale / 3;
                    OriginScale.ScaleZ = _cloudScale / 3;

                    // Raised after Cloud is replaced so the viewport fits the new geometry.
                    ZoomExtents?.Invoke(this, EventArgs.Empty);
                }
                catch (CvbException ex)
                {
                    // Only CvbException is caught here; the failure is shown to the user instead
                    // of being thrown on.
                    ErrorMessage = $"CVB error: {ex.Message}";
                    ShowErrorMessage = true;
                }
                finally
                {
                    // After a failed load MyPointcloud still holds the previous cloud, because the
                    // exception fires before any assignment, so SearchReady can remain true.
                    SearchReady = (MyPointcloud != null) && ClassifierReady;
                    Mouse.OverrideCursor = null;
                }
            }
        }

        #endregion //ViewModelStuff

        #region CVBStuff

        /// <summary>
        /// Lets the user pick a .dnc file, loads it as a Finder, reads its teach parameters and
        /// updates the ready flags; a cancelled dialog changes nothing.
        /// </summary>
        private void LoadClassifier()
        {
            var dlg = new OpenFileDialog { Filter = "DNC classifier (*.dnc)|*.dnc" };

            if (dlg.ShowDialog() == true)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Reset
                ResultsReady = false;
                NewResults = false;
                ResultList.Clear();
                ResultAxis.Clear();

                // Do 
                try
                {
                    // The MyFinder setter disposes any previously loaded finder.
                    MyFinder = Finder.FromFile(dlg.FileName);
                    ClassifierFilename = Path.GetFileName(dlg.FileName);

                    // The out arguments write the backing fields directly and skip the setters, so
                    // the next two lines re-assign them to raise change notifications.
                    MyTeachparameters = MyFinder.GetTeachParameters(out _myResolution, out _myFringe);
                    Resolution = _myResolution;
                    Fringe = _myFringe;
                }
                catch (CvbException ex)
                {
                    ErrorMessage = $"CVB error: {ex.Message}";
                    ShowErrorMessage = true;
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                    // True whenever any finder is held, including one kept from an earlier load
                    // when this load failed.
                    ClassifierReady = (MyFinder != null);
                    SearchReady = (MyPointcloud != null) && ClassifierReady;
                }
            }
        }

        /// <summary>
        /// Disposes the effects manager before shutting the application down.
        /// </summary>
        private void Exit()
        {
            _effectsManager?.Dispose();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Runs the finder on the loaded cloud, adds a DNCResult and a scaled, posed axis for each
        /// hit, and reports the elapsed time whether or not the search succeeded.
        /// </summary>
        private void Search()
        {
            // Reset
            ResultList.Clear();
            // Results and flags are reset before the search, so an earlier result set is not shown
            // while a new one is running.
            ResultAxis.Clear();
            ResultsReady = false;
            NewResults = false;

            // Busy
            IsBusy = true;

            // The timing covers both Find and the building of the result axes.
            var stopwatch = Stopwatch.StartNew();
            try
            {
                // Search
    
                foreach (var hypo in MyFinder.Find(MyPointcloud, _mySearchparameters))
                {
                    // store results
                    var d = new DNCResult(hypo, ResultList.Count);
                    // The list count is taken before the add, so indices run from 0 in the order
                    // Find returns them.
                    ResultList.Add(d);
                    // Result axes are a tenth of the cloud radius; a radius of 300 gives axes 30
                    // units long.
                    ResultAxis.Add(CreateCoordinateAxis(d, _cloudScale/10));
                }

                // Reached only if enumeration finishes without a CvbException; on failure, any
                // hits added so far stay in the list but ResultsReady stays false.
                ResultsReady = true;
                NewResults = true;
            }
            catch (CvbException ex)
            {
                ErrorMessage = $"CVB error: {ex.Message}";
                ShowErrorMessage = true;
            }
            finally
            {
                stopwatch.Stop();
                // Set in finally, so a failed search also reports its time.
                ElapsedTime = $"Proc.Time={stopwatch.ElapsedMilliseconds}ms";
                IsBusy = false;
            }
        }

        private void DismissErrorMessage()
        {
            // Only hides the message; ErrorMessage keeps its text until the next error replaces
            // it.
            ShowErrorMessage = false;
        }

        #endregion //CVBStuff

        #region Public Properties

        // 3D Stuff
        public Stream BackgroundTexture { get; private set; }

        /// <summary>
        /// Update UI when property changed
        /// </summary>
        /// <param name="propertyName">Property name which is changed</param>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the name of the calling property, so the setters pass no
            // argument.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
       
        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand LoadPointcloudCommand { get; }

        public ICommand LoadClassifierCommand { get; }

        public ICommand ExitCommand { get; }

        public ICommand SearchCommand { get; }

        public ICommand ErrorMsgDismissCommand { get; }

        public string PointcloudFilename
        {
            get => _pointcloudFilename;
            private set { _pointcloudFilename = value; OnPropertyChanged(); }
        }

        public string ClassifierFilename
        {
            get => _classifierFilename;
            private set { _classifierFilename = value; OnPropertyChanged(); }
        }

        public string ElapsedTime
        {
            get => _elapsedTime;
            private set { _elapsedTime = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get => _isBusy;
            private set { _isBusy = value; OnPropertyChanged(); }
        }

        public bool ClassifierReady
        {
            get => _classifierReady;
            private set { _classifierReady = value; OnPropertyChanged(); }
        }

        public bool SearchReady
        {
            get => _searchReady;
            private set { _searchReady = value; OnPropertyChanged(); }
        }

        public bool ResultsReady
        {
            get => _resultsReady;
            private set { _resultsReady = value; OnPropertyChanged(); }
        }

        public bool NewResults
        {
            get => _newResults;
            private set { _newResults = value; OnPropertyChanged(); }
        }

        public bool ShowErrorMessage
        {
            get => _showErrorMessage;
            private set { _showErrorMessage = value; OnPropertyChanged(); }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            private set { _errorMessage = value; OnPropertyChanged(); }
        }

        // Search parameters
        public double HypothesesThreshold
        {
            get => _mySearchparameters.HypothesesThreshold;
            // The search-parameter setters write straight into _mySearchparameters, so the next
            // Search picks up the change with no separate apply step.
            set { _mySearchparameters.HypothesesThreshold = value; OnPropertyChanged(); }
        }

        public int DerivativePatchSize
        {
            get => _mySearchparameters.DerivativePatchSize;
            set { _mySearchparameters.DerivativePatchSize = value; OnPropertyChanged();}
        }

        public double IndifferentRadius
        {
            get => _mySearchparameters.IndifferentRadius;
            set { _mySearchparameters.IndifferentRadius = value; OnPropertyChanged(); }
        }

        public int PartsToFind
        {
            get => _mySearchparameters.PartsToFind;
            set { _mySearchparameters.PartsToFind = value; OnPropertyChanged(); }
        }

        public bool RawResultsOnly
        {
            get => _mySearchparameters.RawResultsOnly;
            // VerifyHypotheses is derived as the negation of this flag, so its change is raised
            // here as well.
            set { _mySearchparameters.RawResultsOnly = value; OnPropertyChanged(); OnPropertyChanged(nameof(VerifyHypotheses)); }
        }

        public int ICPShrink
        {
            get => _mySearchparameters.ICPShrink;
            set { _mySearchparameters.ICPShrink = value; OnPropertyChanged(); }
        }

        public int ICPMaxIterations
        {
            get => _mySearchparameters.ICPMaxIterations;
            set { _mySearchparameters.ICPMaxIterations = value; OnPropertyChanged(); }
        }

        public double PrecisionThreshold
        {
            get => _mySearchparameters.PrecisionThreshold;
            set { _mySearchparameters.PrecisionThreshold = value; OnPropertyChanged(); }
        }

        public double MinCoverage
        {
            get => _mySearchparameters.MinCoverage;
            set { _mySearchparameters.MinCoverage = value; OnPropertyChanged(); }
        }

        public double MaxOcclusion
        {
            get => _mySearchparameters.MaxOcclusion;
            set { _mySearchparameters.MaxOcclusion = value; OnPropertyChanged(); }
        }

        public double MaxInconsistency
        {
            get => _mySearchparameters.MaxInconsistency;
            set { _mySearchparameters.MaxInconsistency = value; OnPropertyChanged(); }
        }

        public double MinScore
        {
            get => _mySearchparameters.MinScore;
            set { _mySearchparameters.MinScore = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Has no setter; it changes only when RawResultsOnly is set.
        /// </summary>
        public bool VerifyHypotheses => !_mySearchparameters.RawResultsOnly;

        // Results
        public ObservableCollection<DNCResult> ResultList
        {
            get => _resultList;
            private set { _resultList = value; OnPropertyChanged(); }
        }

        // CVB Objects
        public DensePointCloud MyPointcloud
        {
            get => _myPointcloud;
            private set
            {
                // A null value is ignored, so once a cloud is loaded this property cannot be
                // cleared.
                if (value == null)
                    return;
                // The old cloud is disposed before the new one is stored; on first load the field
                // is null and nothing is disposed.
                _myPointcloud?.Dispose();
                _myPointcloud = value;
                OnPropertyChanged();
            }
        }

        public Finder MyFinder
        {
            get => _myFinder;
            private set
            {
                // Same rule as MyPointcloud: null is ignored and the old finder is disposed before
                // it is replaced.
                if (value == null)
                    return;
                _myFinder?.Dispose();
                _myFinder = value;
                OnPropertyChanged();
            }
        }

        public TeachParameters MyTeachparameters
        {
            get => _myTeachparameters;
            private set
            {
                _myTeachparameters = value;
                OnPropertyChanged();
            }
        }

        public double Resolution
        {
            get => _myResolution;
            private set
            {
                // Setting these fields again after GetTeachParameters has already written them
                // still raises the notification the view needs.
                _myResolution = value;
                OnPropertyChanged();
            }
        }

        public double Fringe
        {
            get => _myFringe;
            private set
            {
                _myFringe = value;
                OnPropertyChanged();
            }
        }

        public IEffectsManager Effectsmanager
        {
            get => _effectsManager;
            protected set
            {
                _effectsManager = value;
                OnPropertyChanged();
            }
        }

        public PointGeometry3D Cloud
        {
            get => _myPointGeometry3D;
            // The whole geometry is replaced on each load, not edited in place, so one
            // notification refreshes the view.
            private set
            {
                _myPointGeometry3D = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<Element3D> OriginAxis
        {
            get => _originAxis;
            private set
            {
                _originAxis = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<Element3D> ResultAxis
        {
            get => _resultAxis;
            private set
            {
                _resultAxis = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// LoadPointcloud changes ScaleX, ScaleY and ScaleZ on the existing instance rather than
        /// replacing it, so PropertyChanged is not raised for OriginScale.
        /// </summary>
        public ScaleTransform3D OriginScale
        {
            get => _originScale;
            private set
            {
                _originScale = value;
                OnPropertyChanged();
            }
        }

        #endregion //PublicProperties

        #region Private Methods

        /// <summary>
        /// Raised by LoadPointcloud after new geometry is set; App handles it by zooming the
        /// viewport to fit.
        /// </summary>
        public delegate void ZoomExtentsHandler(object sender, EventArgs args);

        // Add specific event, which will tell viewport to zoom
        public event ZoomExtentsHandler ZoomExtents;

        /// <summary>
        /// Returns a point geometry containing all points of the pointcloud
        /// </summary>
        /// <param name="cloud"></param>
        /// <returns>Point geometry of the points</returns>
        private PointGeometry3D GeneratePoints(PointCloud cloud)
        {
            // Throws ArgumentNullException for a null cloud.
            if (cloud == null)
                throw new ArgumentNullException(nameof(cloud));

            PointGeometry3D result;

            // If the cloud has a confidence component, only points with confidence above 0 are
            // kept; otherwise every point is used.
            if (cloud.PointComponents.Confidence != null)
            {
                var data = cloud.TryEnumeratePointsAs<Point3Dcf>().Where(p => p.C > 0).Select(p => new SharpDX.Vector3(p.X, p.Y, p.Z));
                result = new PointGeometry3D { Positions = new Vector3Collection(data) };
            }
            else
            {
                var data = cloud.TryEnumeratePointsAs<Point3Df>().Select(p => new SharpDX.Vector3(p.X, p.Y, p.Z));
                result = new PointGeometry3D { Positions = new Vector3Collection(data) };
            }

            // One index per position, 0 to n-1; for 5 points this gives 0, 1, 2, 3, 4, and an
            // empty cloud gives no indices.
            result.Indices = new IntCollection(Enumerable.Range(0, result.Positions.Count));

            return result;
        }

        /// <summary>
        /// Builds three unit lines from the origin for X, Y and Z with end labels, plus a name
        /// label at the origin, and for a result scales, rotates and moves them to the hit's pose.
        /// </summary>
        private GroupModel3D CreateCoordinateAxis(DNCResult result, float scale)
        {
            var lb = new LineBuilder();
            lb.AddLine(Vector3.Zero, Vector3.UnitX * 1);
            lb.AddLine(Vector3.Zero, Vector3.UnitY * 1);
            lb.AddLine(Vector3.Zero, Vector3.UnitZ * 1);

            // The line colours below set vertex pairs 0-1, 2-3 and 4-5 to red, green and blue,
            // matching the X, Y and Z lines in the order they were added.
            var lmesh = lb.ToLineGeometry3D(false);

            lmesh.Colors = new Color4Collection(Enumerable.Repeat<Color4>(Color.White, 6));
            lmesh.Colors[0] = lmesh.Colors[1] = Color.Red;
            lmesh.Colors[2] = lmesh.Colors[3] = Color.Green;
            lmesh.Colors[4] = lmesh.Colors[5] = Color.Blue;

            var tmesh = new BillboardText3D();

            // The name label sits at the local origin and reads "Origin" for the reference axis or
            // "Index n" for a hit.
            if (result == null)
            {
                tmesh.TextInfo.Add(new TextInfo("Origin", Vector3.Zero) { Foreground = Color.White, Scale = 0.5f });
            }
            else
            {
                tmesh.TextInfo.Add(new TextInfo($"Index {result.Index}", Vector3.Zero) { Foreground = Color.White, Scale = 0.5f });
            }
            
            // Axis labels sit at the unit line ends, so the transform scales them along with the
            // lines.
            tmesh.TextInfo.Add(new TextInfo("X", Vector3.UnitX * 1) {Foreground = Color.White, Scale = 0.5f});
            tmesh.TextInfo.Add(new TextInfo("Y", Vector3.UnitY * 1) {Foreground = Color.White, Scale = 0.5f});
            tmesh.TextInfo.Add(new TextInfo("Z", Vector3.UnitZ * 1) {Foreground = Color.White, Scale = 0.5f});

            tmesh.Colors = new Color4Collection(Enumerable.Repeat<Color4>(Color.White, 6));

            var model = new GroupModel3D();

            model.Children.Add(new LineGeometryModel3D { Geometry = lmesh, Color = Colors.White});
            model.Children.Add(new BillboardTextModel3D { Geometry = tmesh });

            // Only result axes get a transform; the origin axis stays at unit size here.
            if (result != null)
            {
                // put it all together in a space
                var s = new System.Windows.Media.Media3D.Matrix3D();
                // Matrix3D appends each operation, so points are scaled first, then rotated, then
                // translated; with a scale of 30, each unit line becomes 30 long, is turned Angle
                // degrees about (RotX, RotY, RotZ) and is moved to (PosX, PosY, PosZ).
                s.Scale(new Vector3D(scale, scale, scale));
                // This WPF Quaternion constructor takes its angle in degrees, which matches Angle
                // coming from Theta.Deg.
                s.Rotate(new Quaternion(new Vector3D(result.RotX, result.RotY, result.RotZ), result.Angle));
                s.Translate(new Vector3D(result.PosX, result.PosY, result.PosZ));

                model.Transform = new MatrixTransform3D(s);
            }

            return model;
        }
        
        #endregion Methods
    }
}
