/*
 * Drives a face-search demo UI. Each new image from the image source is searched for a face, the
 * hit is drawn as an overlay and labelled, and the cut-out around it is classified into two
 * confidences shown as female and male. Images arrive through ImageSource's NewImageEvent, raised
 * either by a single snap or by a grab loop, and GrabOrStepCommand chooses which. Process then
 * rewrites the bound properties, whose setters raise change notifications only when the value
 * differs.
 */
using System;
using System.Windows.Input;
using ClassifierTests.ViewModels;
using DNCFind;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;

namespace Faces
{
    public enum Gender { Male, Female }

    // Provides data for the UI
    public class FacesViewModel : ViewModelBase
    {
        /// <summary>
        /// Forwards to the image source, where switching to true starts its grab loop
        /// synchronously. That loop's first image, and so a first Process run, arrives before the
        /// Grabbing change is announced here.
        /// </summary>
        public bool Grabbing { get { return _imageSource.Grabbing; } set { if (_imageSource.Grabbing != value) { _imageSource.Grabbing = value; OnPropertyChanged("Grabbing"); } } }
        /// <summary>
        /// Has no change notification of its own; ImageSource_NewImageEvent raises it by name so
        /// bindings re-read the image.
        /// </summary>
        public Image CurrentImage { get { return _imageSource.CurrentImage; } }
        private Image _foundFaceSubimage;
        public Image FoundFaceSubimage
        {
            get { return _foundFaceSubimage; }
            set
            {
                if (_foundFaceSubimage != value)
                {
                    _foundFaceSubimage = value;
                    OnPropertyChanged("FoundFaceSubimage");
                }
            }
        }
        private string _finderLabel;
        public string FinderLabel
        {
            get { return _finderLabel; }
            set
            {
                if (_finderLabel != value)
                {
                    _finderLabel = value;
                    OnPropertyChanged("FinderLabel");
                }
            }
        }
        private string _classifierLabel;
        public string ClassifierLabel
        {
            get { return _classifierLabel; }
            set
            {
                if (_classifierLabel != value)
                {
                    _classifierLabel = value;
                    OnPropertyChanged("ClassifierLabel");
                }
            }
        }
        private bool _singleImageMode;
        public bool SingleImageMode
        {
            get { return _singleImageMode; }
            set
            {
                if (_singleImageMode != value)
                {
                    _singleImageMode = value;
                    OnPropertyChanged("SingleImageMode");
                }
            }
        }
        private double _overlayX;
        public double OverlayX
        {
            get { return _overlayX; }
            set
            {
                if (_overlayX != value)
                {
                    _overlayX = value;
                    OnPropertyChanged("OverlayX");
                }
            }
        }
        private double _overlayY;
        public double OverlayY
        {
            get { return _overlayY; }
            set
            {
                if (_overlayY != value)
                {
                    _overlayY = value;
                    OnPropertyChanged("OverlayY");
                }
            }
        }
        private double _overlayHeight;
        public double OverlayHeight
        {
            get { return _overlayHeight; }
            set
            {
                if (_overlayHeight != value)
                {
                    _overlayHeight = value;
                    OnPropertyChanged("OverlayHeight");
                }
            }
        }
        private double _overlayWidth;
        public double OverlayWidth
        {
            get { return _overlayWidth; }
            set
            {
                if (_overlayWidth != value)
                {
                    _overlayWidth = value;
                    OnPropertyChanged("OverlayWidth");
                }
            }
        }
        private string _confidenceMale;
        public string ConfidenceMale
        {
            get { return _confidenceMale; }
            set
            {
                if (_confidenceMale != value)
                {
                    _confidenceMale = value;
                    OnPropertyChanged("ConfidenceMale");
                }
            }
        }
        private string _confidenceFemale;
        public string ConfidenceFemale
        {
            get { return _confidenceFemale; }
            set
            {
                if (_confidenceFemale != value)
                {
                    _confidenceFemale = value;
                    OnPropertyChanged("ConfidenceFemale");
                }
            }
        }
        private Gender _higherConfidence;
        public Gender HigherConfidence
        {
            get { return _higherConfidence; }
            set
            {
                if (_higherConfidence != value)
                {
                    _higherConfidence = value;
                    OnPropertyChanged("HigherConfidence");
                }
            }
        }

        public ICommand GrabOrStepCommand { get; }

        private readonly FaceFinder _faces;
        private readonly ImageSource _imageSource;

        public FacesViewModel()
        {
            SearchPredictor faceFinder = new SearchPredictor(@"%CVB%\Tutorial\Polimago\Images\Faces\Faces.psc");
            ClassificationPredictor faceClassifier = new ClassificationPredictor(@"%CVB%\Tutorial\Polimago\Images\Faces\Gender.pcc");
            // The fringe of 12 widens the found rectangle on every side and also sets where
            // ClassifyFace looks inside the cut-out, so finding and classifying must share this
            // one FaceFinder.
            _faces = new FaceFinder(faceFinder, faceClassifier, 12);

            // Must exist before Process runs, since CurrentImage reads from it. It loads its first
            // image in its constructor without raising NewImageEvent, which is why the constructor
            // ends by calling Process directly.
            _imageSource = new ImageSource();

            GrabOrStepCommand = new DelegateCommand(o => GrabOrStep());

            _imageSource.NewImageEvent += ImageSource_NewImageEvent;

            Process();
        }

        public void Process()
        {
            // Item1 is the rectangle including the fringe, Item2 the best search quality and Item3
            // the search time in milliseconds.
            Tuple<Rect, double, double> result = _faces.FindFace(CurrentImage);
            // show the top-left without fringe, for more intuitive reading of the ROI;
            // add the amount the top-left is moved inward by the fringe, which is 68 px
            FinderLabel = $"face @ {(result.Item1.Location.X + 68):F2} | {(result.Item1.Location.Y + 68):F2} (conf.: {result.Item2:F2}; {result.Item3:F2}ms)";
            // The overlay uses the fringed rectangle as is, so it frames the same area that is cut
            // out below.
            OverlayX = result.Item1.Location.X;
            OverlayY = result.Item1.Location.Y;
            OverlayHeight = result.Item1.Size.Height;
            OverlayWidth = result.Item1.Size.Width;

            // extract found face
            if (result.Item1.Size.Width <= 0 || result.Item1.Size.Height <= 0) { FoundFaceSubimage = null; return; }
            // Reached only with a rectangle of positive size. When no face is found, the overlay
            // values above are still written and the cut-out is cleared, but the classification
            // labels keep their previous text.
            FoundFaceSubimage = CurrentImage.SubImage(result.Item1);

            // Classifies the cut-out rather than the full image, so the classifier's position is
            // relative to the cut-out's top-left corner.
            Tuple<string, double[], double> classificationResult = _faces.ClassifyFace(FoundFaceSubimage);
            ClassifierLabel = $"Classification took {classificationResult.Item3:F2}ms";
            // Confidence index 0 is shown as female and index 1 as male, matching the comparison
            // below.
            ConfidenceFemale = $"Female ({classificationResult.Item2[0]:F3})";
            ConfidenceMale = $"Male ({classificationResult.Item2[1]:F3})";
            // Only a strictly higher female value selects Female, so ties go to Male; for example
            // 0.5 and 0.5 gives Male.
            if (classificationResult.Item2[0] > classificationResult.Item2[1]) HigherConfidence = Gender.Female;
            else HigherConfidence = Gender.Male;
        }

        public void GrabOrStep()
        {
            // In single-image mode a press first stops any running grab loop, so the loop does not
            // replace the snapped image at its next pass, and then loads exactly one image.
            // Otherwise each press toggles continuous grabbing.
            if (SingleImageMode)
            {
                if (Grabbing) Grabbing = false;
                _imageSource.Snap();
            }
            else Grabbing = !Grabbing;
        }

        /// <summary>
        /// Process runs synchronously inside Snap or the grab loop, so each image is searched and
        /// classified before the next one is loaded.
        /// </summary>
        private void ImageSource_NewImageEvent(object sender, EventArgs e)
        {
            OnPropertyChanged("CurrentImage");
            Process();
        }
    }
}
