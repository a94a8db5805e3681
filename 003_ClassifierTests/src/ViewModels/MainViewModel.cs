/*
 * Holds the inputs for an analysis (test image, region of interest, predictor and subsampling
 * factor) and exposes commands that fill them from file dialogs. A calculation runs on a worker
 * thread and builds analysis data from these inputs. A loaded analysis file takes the same path
 * after that: the predictor's runtime type chooses a result view model, which is published through
 * NewAnalysisDataAvailable on the UI thread. Failures are never thrown to the caller; they end up
 * in StatusMessage. Setting TestImage also resets RegionOfInterest to the image bounds.
 */
namespace ClassifierTests.ViewModels
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using ClassifierTests.Models;
    using ClassifierTests.Properties;
    using ClassifierTests.Utilities;
    using Stemmer.Cvb;
    using Stemmer.Cvb.Polimago;
    using Stemmer.Cvb.Utilities;
    using Stemmer.Cvb.Wpf;

    public class MainViewModel : ViewModelBase
    {

        /// <summary>
        /// A public delegate field rather than an event, so any holder can assign or replace it as
        /// well as add handlers.
        /// </summary>
        public EventHandler<NewAnalysisDataEventArgs> NewAnalysisDataAvailable;

        public class NewAnalysisDataEventArgs : EventArgs
        {
            public ViewModelBase DataViewModel { get; private set; }

            public NewAnalysisDataEventArgs(ResultViewModelBase data)
            {
                this.DataViewModel = data;
            }
        }

        protected void OnNewAnalysisDataAvailable(ResultViewModelBase data)
        {
            // Marshals to the UI thread and blocks until the handlers finish, because they touch
            // controls. When the caller is already on the UI thread, it runs at once.
            Application.Current.Dispatcher.Invoke(() =>
                                                      {
                                                          this.NewAnalysisDataAvailable?.Invoke(
                                                              this,
                                                              new NewAnalysisDataEventArgs(data));
                                                      });
        }

        /// <summary>
        /// Upper bound for Subsampling. The setter rejects values outside 1..MaxSubSampling.
        /// </summary>
        private const int MaxSubSampling = 4;

        private bool _disableVisualization;
        private Image _testImage;
        private PredictorBase _predictor;
        private Stemmer.Cvb.Rect _regionOfInterest;
        private int _subsampling = 1;
        private string _statusMessage = "Ready.";

        public int Subsampling
        {
            get { return this._subsampling; }
            set
            {
                // An unchanged value returns before the range checks. The value 0 or 5 throws
                // ArgumentException.
                if (value == this._subsampling)
                {
                    return;
                }

                if (value < 1)
                {
                    throw new ArgumentException("factors < 1 are not allowed", nameof(this.Subsampling));
                }
                else if (value > MaxSubSampling)
                {
                    throw new ArgumentException($"factors > { MaxSubSampling} are not allowed", nameof(this.Subsampling));
                }

                this._subsampling = value;
                this.OnPropertyChanged(nameof(this.Subsampling));
            }
        }

        public bool DisableVisualization
        {
            get { return this._disableVisualization; }
            private set
            {
                if (value == this._disableVisualization)
                {
                    return;
                }

                this._disableVisualization = value;
                this.OnPropertyChanged(nameof(this.DisableVisualization));
            }
        }

        public string StatusMessage
        {
            get { return this._statusMessage; }
            private set
            {
                // A null or empty message is ignored, so the previous text stays.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                if (value == this._statusMessage)
                {
                    return;
                }

                this._statusMessage = value;
                this.OnPropertyChanged(nameof(this.StatusMessage));
            }
        }

        public Image TestImage
        {
            get { return this._testImage; }
            private set
            {
                if (value == this._testImage)
                {
                    return;
                }
                this._testImage = value;
                this.OnPropertyChanged(nameof(this.TestImage));
                // A new image resets the region to the full image bounds. The only caller in this
                // view model passes a non-null image.
                this.RegionOfInterest = this._testImage.Bounds;
            }
        }

        public PredictorBase Predictor
        {
            get { return this._predictor; }
            private set
            {
                if (value == this._predictor)
                {
                    return;
                }

                this._predictor = value;
                this.OnPropertyChanged(nameof(this.Predictor));
            }
        }

        public Stemmer.Cvb.Rect RegionOfInterest
        {
            get { return this._regionOfInterest; }
            set
            {
                if (value == this._regionOfInterest)
                {
                    return;
                }
                this._regionOfInterest = value;
                this.OnPropertyChanged(nameof(this.RegionOfInterest));
            }
        }

        #region Load image

        public ICommand LoadImageCommand { get; private set; }

        /// <summary>
        /// Any exception while loading only shows as the status message; a cancelled dialog (null)
        /// keeps the current image.
        /// </summary>
        private void OnLoadImage()
        {
            try
            {
                FileImage image = FileDialogs.LoadByDialog<FileImage>(
                    x => Image.FromFile(x),
                    SystemInfo.ImageFileLoadFormatFilter);
                if (image == null)
                {
                    return;
                }

                this.TestImage = image;
                this.StatusMessage = "Loaded image file '" + image.FileName + "'";
            }
            catch (Exception e)
            {
                this.StatusMessage = e.Message;
            }
        }

        #endregion Load image

        #region Load predictor

        public ICommand LoadClassificationPredictorCommand { get; private set; }

        /// <summary>
        /// Each of the three predictor loaders passes its own constructor and file filter to
        /// OnLoadPredictor.
        /// </summary>
        private void OnLoadClassificationPredictor()
        {
            this.OnLoadPredictor<ClassificationPredictor>(
                x => new ClassificationPredictor(x),
                "Polimago Classification Predictor (*.pcc)|*.pcc|All Files (*.*)|*.*");
        }

        public ICommand LoadRegressionPredictorCommand { get; private set; }

        private void OnLoadRegressionPredictor()
        {
            this.OnLoadPredictor<RegressionPredictor>(
                x => new RegressionPredictor(x),
                "Polimago Regression Predictor (*.prc)|*.prc|All Files (*.*)|*.*");
        }

        public ICommand LoadSearchPredictorCommand { get; private set; }

        private void OnLoadSearchPredictor()
        {
            this.OnLoadPredictor<SearchPredictor>(
                x => new SearchPredictor(x),
                "Polimago Search Predictor (*.psc)|*.psc|All Files (*.*)|*.*");
        }
        /// <summary>
        /// Shared by the three predictor commands. Any failure, including the cast to read
        /// FileName, lands in the catch and shows as the status message.
        /// </summary>
        private void OnLoadPredictor<TPredictor>(LoadConstructor<TPredictor> ctor, string filter)
            where TPredictor : PredictorBase
        {
            try
            {
                TPredictor predictor = FileDialogs.LoadByDialog(ctor, filter);
                // A cancelled dialog (null) keeps the current predictor.
                if (predictor == null)
                {
                    return;
                }

                this.Predictor = predictor;
                this.StatusMessage = "Loaded predictor '" + ((PolimagoFactoryCreatedObject)this.Predictor).FileName + "'";
            }
            catch (Exception e)
            {
                this.StatusMessage = e.Message;
            }
        }
        #endregion Load predictor

        #region Load analysis data

        public ICommand LoadAnalysisCommand { get; private set; }

        /// <summary>
        /// The dialog callback's return value is discarded. LoadAnalysis does the work and handles
        /// its own errors.
        /// </summary>
        protected void OnLoadAnalysis()
        {
            FileDialogs.LoadByDialog<string>(
                s =>
                    {
                        this.LoadAnalysis(s);
                        return string.Empty;
                    },
                "Load Analysis Data",
                "Analysis Data (*.xml)|*.xml|All Files (*.*)|*.*");
        }

        public void LoadAnalysis(string fileName)
        {
            // Expands %NAME% tokens, such as the one in the startup path, before the file is
            // opened.
            fileName = Environment.ExpandEnvironmentVariables(fileName);
            try
            {
                // Exceptions from reading the file or from building and publishing the result view
                // model both become the error status.
                this.ShowAnalysisData(AnalysisData.FromFile(fileName));

                this.StatusMessage = "Successfully loaded analysis data from " + fileName;
            }
            catch (Exception e)
            {
                this.StatusMessage = "Error loading analysis data: " + e.Message;
            }
        }

        private void ShowAnalysisData(AnalysisData analysisData)
        {
            ResultViewModelBase viewModel = null;

            // Picks the result view model by the predictor's runtime type. If none matches, null
            // is published.
            if (analysisData.Predictor is ClassificationPredictor)
            {
                viewModel = new ClassificationResultViewModel(analysisData);
            }
            else if (analysisData.Predictor is RegressionPredictor)
            {
                viewModel = new RegressionResultViewModel(analysisData);

            }
            else if (analysisData.Predictor is SearchPredictor)
            {
                viewModel = new SearchResultViewModel(analysisData);
            }

            this.OnNewAnalysisDataAvailable(viewModel);
        }

        #endregion Load analysis data

        #region Apply Classifier

        public ICommand CalculateResultDataCommand { get; private set; }

        private Task OnCalculateResultData()
        {
            // Moves the calculation off the UI thread, and the async command receives the task.
            return Task.Run(() => { this.OnCalculateClassificationResult(); });
        }

        private void OnCalculateClassificationResult()
        {
            // Set from the worker thread. It is reset through the dispatcher after the try/catch,
            // whether the calculation succeeded or failed.
            this.DisableVisualization = true;

            try
            {
                Stopwatch watch = new Stopwatch();


                watch.Start();
                // Constructing AnalysisData does the calculation, so the stopwatch times this
                // call.
                AnalysisData analysisData = new AnalysisData(
                    this.TestImage,
                    this.RegionOfInterest,
                    this.Predictor,
                    this.Subsampling);

                // F0 rounds to whole seconds, so 1499 ms shows as 1s.
                double seconds = watch.ElapsedMilliseconds / 1000.0;
                Application.Current.Dispatcher.Invoke(
                    () => this.StatusMessage = $"Classifier analysis data calculated ({seconds:F0}s)");

                // Called on the worker thread; OnNewAnalysisDataAvailable marshals to the UI
                // thread.
                this.ShowAnalysisData(analysisData);
            }
            catch (Exception e)
            {
                Application.Current.Dispatcher.Invoke(() => this.StatusMessage = "Unable to calculate data: " + e.Message);
            }

            Application.Current.Dispatcher.Invoke(() => this.DisableVisualization = false);
        }

        private bool OnCanExecuteCalculateResultData()
        {
            // Needs both an image and a predictor, and the predictor must accept the image.
            return this.TestImage != null && this.Predictor != null && this.Predictor.IsCompatible(this.TestImage);
        }

        #endregion Apply Classifier

        public MainViewModel()
        {
            this.LoadAnalysisCommand = new SimpleCommand<object>(x => this.OnLoadAnalysis());
            this.LoadImageCommand = new SimpleCommand<object>(x => this.OnLoadImage());
            this.LoadClassificationPredictorCommand = new SimpleCommand<object>(x => this.OnLoadClassificationPredictor());
            this.LoadRegressionPredictorCommand =     new SimpleCommand<object>(x => this.OnLoadRegressionPredictor());
            this.LoadSearchPredictorCommand =         new SimpleCommand<object>(x => this.OnLoadSearchPredictor());

            // The can-execute delegate enables calculation only when
            // OnCanExecuteCalculateResultData allows it.
            this.CalculateResultDataCommand = new SimpleAsyncCommand<object>(
                x => this.OnCalculateResultData(),
                x => this.OnCanExecuteCalculateResultData());
        }
    }
}
