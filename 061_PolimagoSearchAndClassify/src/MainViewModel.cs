/*
 * Top-level view model that combines the file-handling, search-configuration and processing view
 * models and turns their events into bindable state for the main window. It forwards status text
 * and busy flags from its children and exposes the current image. It also holds an overlay
 * collection containing an orange search-ROI rectangle, bound to the SearchConfigVM ROI values.
 * When a new image arrives, result overlays are cleared and the ROI is reset to cover the full
 * image. When a search or search-and-classify run finishes, the result overlays are replaced with
 * lime rectangles positioned and transformed from each search result.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using PolimagoSearchAndClassify.FileHandling;
using PolimagoSearchAndClassify.Process;
using PolimagoSearchAndClassify.SearchConfig;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Wpf.Overlays;

namespace PolimagoSearchAndClassify
{
    class MainViewModel : BaseViewModel
    {
        private FileHandlingViewModel _fileHandlingVM;
        private SearchConfigViewModel _searchConfigVM;
        private ProcessingViewModel _processVM;
        private ObservableCollection<OverlayBase> _overlays;
        private string _statusMessage;
        private bool _isBusy;
        /// <summary>
        /// The search region the user can move and resize. It is the first item added to Overlays.
        /// </summary>
        private readonly RectangleOverlay _searchROI;

        public FileImage CurrentImage
        {
            get { return FileHandlingVM.CurrentImage; }
        }

        public bool CanProcess
        {
            get { return FileHandlingVM.CanProcess; }
        }

        public FileHandlingViewModel FileHandlingVM
        {
            get { return _fileHandlingVM; }
            // Hooks status, image and can-process events to this view model's handlers before
            // announcing the new instance.
            private set
            {
                _fileHandlingVM = value;
                _fileHandlingVM.ReportStatus += VM_ReportStatus;
                _fileHandlingVM.CurrentImageChanged += FileHandlingVM_CurrentImageChanged;
                _fileHandlingVM.CanProcessChanged += FileHandlingVM_CanProcessChanged;
                OnPropertyChanged();
            }
        }

        public SearchConfigViewModel SearchConfigVM
        {
            get { return _searchConfigVM; }
            private set
            {
                _searchConfigVM = value;
                OnPropertyChanged();
            }
        }

        public ProcessingViewModel ProcessVM
        {
            get { return _processVM; }
            private set
            {
                _processVM = value;
                _processVM.ReportStatus += VM_ReportStatus;
                _processVM.BusyStatusChanged += VM_BusyStatusChanged;
                _processVM.SearchProcFinished += ProcessVM_SearchProcFinished;
                _processVM.SearchAndClassProcFinished += ProcessVM_SearchAndClassProcFinished;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<OverlayBase> Overlays
        {
            get { return _overlays; }
            private set
            {
                // These equality checks, like those in the other setters, skip PropertyChanged
                // when the value has not changed.
                if (Overlays != value)
                {
                    _overlays = value;
                    OnPropertyChanged();
                }
            }
        }

        public string StatusMessage
        {
            get { return _statusMessage; }
            private set
            {
                if (StatusMessage != value)
                {
                    _statusMessage = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            private set
            {
                if (IsBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged();
                }
            }
        }

        public MainViewModel()
        {
            _searchROI = new RectangleOverlay
            {
                Stroke = new SolidColorBrush(Colors.Orange),
                StrokeThickness = 2,
                CanCenterDrag = true,
                Movable = true,
                Resizable = true
            };
            // The collection is created before the child view models, so the ROI overlay exists
            // when their events start arriving.
            Overlays = new ObservableCollection<OverlayBase> { _searchROI };

            FileHandlingVM = new FileHandlingViewModel();
            SearchConfigVM = new SearchConfigViewModel();
            // FileHandlingVM and SearchConfigVM must be assigned first, because
            // ProcessingViewModel receives both instances in its constructor.
            ProcessVM = new ProcessingViewModel(FileHandlingVM, SearchConfigVM);

            // The binding paths are resolved against the overlay's data context, so the rectangle
            // tracks SearchConfigVM.SearchROIX, SearchROIY, SearchROIHeight and SearchROIWidth.
            _searchROI.SetBinding(OverlayBase.OverlayXProperty, "SearchConfigVM.SearchROIX");
            _searchROI.SetBinding(OverlayBase.OverlayYProperty, "SearchConfigVM.SearchROIY");
            _searchROI.SetBinding(OverlayBase.OverlayHeightProperty, "SearchConfigVM.SearchROIHeight");
            _searchROI.SetBinding(OverlayBase.OverlayWidthProperty, "SearchConfigVM.SearchROIWidth");

            StatusMessage = "application started";
        }

        /// <summary>
        /// Builds a labelled rectangle the size of the search predictor's feature window. It is
        /// placed around the hit point and rendered with the linear part of the hit's matrix, with
        /// no translation. The matrix elements A12 and A21 are swapped when the Matrix2D is built.
        /// </summary>
        private ModelRectOverlay CreateResultOverlay(SearchResult sRes, string label)
        {
            var extent = FileHandlingVM.SearchCLF.FeatureWindowExtent;
            var matrix = new Matrix2D(sRes.Matrix.A11, sRes.Matrix.A21, sRes.Matrix.A12, sRes.Matrix.A22);
            // This is the fraction of the window at which the hit point lies, so the transform
            // pivots about the hit. For example, Left=-20 and Width=41 give 20/40 = 0.5, the
            // centre.
            double originX = Math.Abs((double)extent.Left) / (extent.Width - 1);
            double originY = Math.Abs((double)extent.Top) / (extent.Height - 1);

            var overlay = new ModelRectOverlay();
            // Extent offsets are relative to the hit. For example, X=100 and Left=-20 put the
            // rectangle's left edge at 80, and the anchor at 20 marks the hit inside it.
            overlay.OverlayX = sRes.X + extent.Left;
            overlay.OverlayY = sRes.Y + extent.Top;
            overlay.OverlayWidth = extent.Width;
            overlay.OverlayHeight = extent.Height;
            overlay.AnchorX = -extent.Left;
            overlay.AnchorY = -extent.Top;
            overlay.Stroke = new SolidColorBrush(Colors.Lime);
            overlay.RenderTransform = new MatrixTransform(matrix.A11, matrix.A12, matrix.A21, matrix.A22, 0, 0);
            overlay.RenderTransformOrigin = new System.Windows.Point(originX, originY);
            overlay.StrokeThickness = 2;
            overlay.Foreground = Brushes.Lime;
            overlay.Text = label;
            return overlay;
        }

        private void VM_ReportStatus(object sender, StatusEventArgs e)
        {
            StatusMessage = e.NewStatus;
        }

        private void VM_BusyStatusChanged(object sender, BusyStatusChangedEventArgs e)
        {
            IsBusy = e.IsBusy;
        }

        /// <summary>
        /// A new image makes earlier results meaningless. Result rectangles are removed and the ROI
        /// is set to the whole image before CurrentImage is announced.
        /// </summary>
        private void FileHandlingVM_CurrentImageChanged(object sender, EventArgs e)
        {
            Overlays.RemoveOverlaysOfType<ModelRectOverlay>();
            _searchROI.OverlayX = 0;
            _searchROI.OverlayY = 0;
            _searchROI.OverlayWidth = FileHandlingVM.CurrentImage.Width;
            _searchROI.OverlayHeight = FileHandlingVM.CurrentImage.Height;
            OnPropertyChanged(nameof(CurrentImage));
        }

        private void FileHandlingVM_CanProcessChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(CanProcess));
        }

        /// <summary>
        /// Replaces earlier result rectangles with one rectangle labelled "object" per hit. An
        /// empty result only clears the old rectangles.
        /// </summary>
        private void ProcessVM_SearchProcFinished(object sender, ProcessingFinishedEventArgs e)
        {
            Overlays.RemoveOverlaysOfType<ModelRectOverlay>();
            if (e.Result.SearchResults.Length != 0)
            {
                foreach (var searchResult in e.Result.SearchResults)
                {
                    Overlays.Add(CreateResultOverlay(searchResult, "object"));
                }
            }
        }

        private void ProcessVM_SearchAndClassProcFinished(object sender, ProcessingFinishedEventArgs e)
        {
            Overlays.RemoveOverlaysOfType<ModelRectOverlay>();
            if (e.Result.SearchResults.Length != 0)
            {
                // Index i is used for both arrays, relying on Processing.SearchAndClassify
                // producing one classification per search hit in the same order.
                for (int i = 0; i < e.Result.ClassifResults.Length; i++)
                {
                    var classResult = e.Result.ClassifResults[i];
                    // The label shows the class name and the quality to two decimals. For example,
                    // a quality of 0.876 is shown as "conf.: 0.88".
                    Overlays.Add(CreateResultOverlay(e.Result.SearchResults[i], string.Format("{0}, conf.: {1:0.00}", classResult.Name, classResult.Quality)));
                }
            }
        }
    }
}
