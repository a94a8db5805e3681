/*
 * Holds the file side of the UI: the current image, a list of files from its folder with a
 * position in it, and the two loaded Polimago predictors with their file names. The constructor
 * builds five commands that send button presses to private loaders. Each loader reports success or
 * failure through OnReportStatus rather than throwing. Loading an image by dialog also builds the
 * navigation list, and the next and previous commands then step through that list, reading each
 * file from disk. CurrentImageChanged fires whenever the image reference changes, and
 * CanProcessChanged fires after any successful dialog load so listeners can re-read CanProcess.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Utilities;
using Stemmer.Cvb.Wpf;

namespace PolimagoSearchAndClassify.FileHandling
{
    class FileHandlingViewModel : BaseViewModel
    {
        #region Events

        /// <summary>
        /// Raised from the CurrentImage setter, before its PropertyChanged notification, for dialog
        /// loads and navigation steps alike.
        /// </summary>
        public event EventHandler CurrentImageChanged;
        /// <summary>
        /// Raised after a successful image, search predictor or classification predictor load;
        /// navigation steps do not raise it.
        /// </summary>
        public event EventHandler CanProcessChanged;

        #endregion

        #region Private Variables

        private ICommand _loadImageCommand;
        private ICommand _loadSearchCLFCommand;
        private ICommand _loadClassCLFCommand;

        /// <summary>
        /// Image now shown; replaced on each dialog load or navigation step.
        /// </summary>
        private FileImage _image;
        private string _imageFileName;
        private string _searchCLFFileName;
        private string _classCLFFileName;
        private SearchPredictor _searchCLF;
        private ClassificationPredictor _classCLF;

        /// <summary>
        /// Files in the loaded image's folder and its subfolders that have that image's extension;
        /// null until the first successful dialog load.
        /// </summary>
        private string[] _fileList;
        private string _currentFolderPath;
        /// <summary>
        /// Position of the current image in _fileList; NextImage and PrevImage wrap it so it stays
        /// within the list.
        /// </summary>
        private int _currentFileIndex;

        private ICommand _nextImageCommand;
        private ICommand _prevImageCommand;

        #endregion

        #region Construction/Destruction

        public FileHandlingViewModel()
        {
            LoadImageCommand = DelegateCommand.FromSync(() => Load());
            LoadSearchCLFCommand = DelegateCommand.FromSync(() => LoadSearchCLF());
            LoadClassCLFCommand = DelegateCommand.FromSync(() => LoadClassifCLF());
            NextImageCommand = DelegateCommand.FromSync(() => NextImage());
            PrevImageCommand = DelegateCommand.FromSync(() => PrevImage());
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// True once both an image and a search predictor are loaded; the classification predictor
        /// is not needed. It raises no change itself, so the loaders announce it through
        /// OnPropertyChanged or CanProcessChanged.
        /// </summary>
        public bool CanProcess
        {
            get { return CurrentImage != null && SearchCLF != null; }
        }

        /// <summary>
        /// Navigation needs more than one listed file; reads _fileList, which InitImageList fills
        /// on each dialog image load.
        /// </summary>
        public bool CanNextPrev
        {
            get { return CurrentImage != null && _fileList.Length > 1; }
        }

        #region Commands

        public ICommand LoadImageCommand
        {
            get { return _loadImageCommand; }
            private set
            {
                if (LoadImageCommand != value)
                {
                    _loadImageCommand = value;
                    OnPropertyChanged("LoadImageCommand");
                }
            }
        }

        public ICommand LoadSearchCLFCommand
        {
            get { return _loadSearchCLFCommand; }
            private set
            {
                if (_loadSearchCLFCommand != value)
                {
                    _loadSearchCLFCommand = value;
                    OnPropertyChanged("LoadSearchCLFCommand");
                }
            }
        }

        public ICommand LoadClassCLFCommand
        {
            get { return _loadClassCLFCommand; }
            private set
            {
                if (LoadImageCommand != value)
                {
                    _loadClassCLFCommand = value;
                    OnPropertyChanged("LoadClassCLFCommand");
                }
            }
        }

        #endregion

        public FileImage CurrentImage
        {
            get { return _image; }
            private set
            {
                if (CurrentImage != value)
                {
                    _image = value;
                    // CurrentImageChanged handlers run before bindings receive the PropertyChanged
                    // for the same image.
                    CurrentImageChanged?.Invoke(this, EventArgs.Empty);
                    OnPropertyChanged("CurrentImage");
                }
            }
        }

        public string ImageFileName
        {
            get { return _imageFileName; }
            private set
            {
                if (ImageFileName != value)
                {
                    _imageFileName = value;
                    OnPropertyChanged("ImageFileName");
                }
            }
        }

        public string SearchCLFFileName
        {
            get { return _searchCLFFileName; }
            private set
            {
                if (SearchCLFFileName != value)
                {
                    _searchCLFFileName = value;
                    OnPropertyChanged("SearchCLFFileName");
                }
            }
        }

        public string ClassCLFFileName
        {
            get { return _classCLFFileName; }
            private set
            {
                if (ClassCLFFileName != value)
                {
                    _classCLFFileName = value;
                    OnPropertyChanged("ClassCLFFileName");
                }
            }
        }

        public SearchPredictor SearchCLF
        {
            get { return _searchCLF; }
            private set
            {
                if (SearchCLF != value)
                {
                    _searchCLF = value;
                    OnPropertyChanged("SearchCLF");
                }
            }
        }

        public ClassificationPredictor ClassCLF
        {
            get { return _classCLF; }
            private set
            {
                if (ClassCLF != value)
                {
                    _classCLF = value;
                    OnPropertyChanged("ClassCLF");
                }
            }
        }

        /// <summary>
        /// FileList, CurrentFolderPath and CurrentFileIndex raise no PropertyChanged, and the
        /// methods below write their backing fields directly.
        /// </summary>
        public string[] FileList
        {
            get => _fileList;
            private set
            {
                if (FileList != value)
                {
                    _fileList = value;
                }
            }
        }

        public string CurrentFolderPath
        {
            get => _currentFolderPath;
            private set
            {
                if (CurrentFolderPath != value)
                {
                    _currentFolderPath = value;
                }
            }
        }

        public int CurrentFileIndex
        {
            get => _currentFileIndex;
            private set
            {
                if (CurrentFileIndex != value)
                {
                    _currentFileIndex = value;
                }
            }
        }

        public ICommand NextImageCommand
        {
            get { return _nextImageCommand; }
            private set
            {
                if (NextImageCommand != value)
                {
                    _nextImageCommand = value;
                    OnPropertyChanged("NextImageCommand");
                }
            }
        }

        public ICommand PrevImageCommand
        {
            get { return _prevImageCommand; }
            private set
            {
                if (PrevImageCommand != value)
                {
                    _prevImageCommand = value;
                    OnPropertyChanged("PrevImageCommand");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens a dialog and reads the chosen file as an image; a read failure is reported and
        /// leaves all state as it was.
        /// </summary>
        private void Load()
        {
            FileImage fi = null;
            try
            {
                fi = FileDialogs.LoadByDialog(fileName => FileImage.FromFile(fileName),
                    "Load Image File",
                    SystemInfo.ImageFileLoadFormatFilter);
            }
            catch (Exception ex)
            {
                OnReportStatus("Error loading image. " + ex.Message);
                return;
            }

            // A null result leaves the image, the list and the flags unchanged.
            if (fi != null)
            {
                CurrentImage = fi;
                ImageFileName = Path.GetFileName(CurrentImage.FileName);
                // Rebuilds the navigation list around the new image before the navigation and
                // processing flags are announced again.
                InitImageList(CurrentImage.FileName);
                OnPropertyChanged("CanNextPrev");
                OnPropertyChanged("CanProcess");
                CanProcessChanged?.Invoke(this, EventArgs.Empty);
                OnReportStatus("image file loaded");
            }
        }

        /// <summary>
        /// Collects every file under the image's folder, recursively, whose extension equals the
        /// image's, then finds the image's own position in that list. Extensions are matched with
        /// plain string equality, so ".png" and ".PNG" count as different.
        /// </summary>
        private void InitImageList(string imagePath)
        {
            try
            {
                _fileList = Directory.GetFiles(Path.GetDirectoryName(imagePath), "*.*", SearchOption.AllDirectories).Where(s => Path.GetExtension(s) == Path.GetExtension(imagePath)).ToArray();
                // First throws when no entry equals imagePath exactly, which sends control to the
                // fallback below, as any directory access error does too.
                _currentFileIndex = Array.IndexOf(_fileList, _fileList.First(i => i == imagePath));
            }
            catch (Exception ex)
            {
                // The fallback is a one-entry list, so CanNextPrev is false and navigation stays
                // on this image.
                _fileList = new[] { imagePath };
                _currentFileIndex = 0;
                OnReportStatus("Could not list image folder. " + ex.Message);
            }
            // Set on both the normal path and the fallback path.
            _currentFolderPath = Path.GetDirectoryName(imagePath);
        }

        #region Navigation
        public void NextImage()
        {
            // Wraps at the end: with 3 files, index 2 goes to 0.
            _currentFileIndex = _currentFileIndex >= _fileList.Count() - 1 ? 0 : _currentFileIndex + 1;
            LoadImage();
        }

        public void PrevImage()
        {
            // Wraps at the start: with 3 files, index 0 goes to 2.
            _currentFileIndex = _currentFileIndex <= 0 ? _fileList.Count() - 1 : _currentFileIndex - 1;
            LoadImage();
        }

        /// <summary>
        /// Reads the file at _currentFileIndex. On failure it only sends a status message and
        /// leaves the shown file name as it was.
        /// </summary>
        private void LoadImage()
        {
            try
            {
                CurrentImage = FileImage.FromFile(_fileList[_currentFileIndex]);
            }
            catch (Exception ex)
            {
                OnReportStatus("Error loading image. " + ex.Message);
                return;
            }
            // Updated only after the file was read successfully.
            ImageFileName = Path.GetFileName(_fileList[_currentFileIndex]);
        }

        #endregion
        /// <summary>
        /// Loads a search predictor chosen by dialog. LoadByDialog returns only the predictor, so
        /// the lambda records the chosen path in a captured local, which is read after the call
        /// returns.
        /// </summary>
        private void LoadSearchCLF()
        {
            string tempSearchCLFFileName = null;
            SearchPredictor searchCLF = null;

            LoadConstructor<SearchPredictor> lp = fileName =>
            {
                tempSearchCLFFileName = fileName;
                return new SearchPredictor(fileName);
            };

            try
            {
                searchCLF = FileDialogs.LoadByDialog(
                    lp,
                    "Load Search Classifier File",
                    "Polimago Search Classifier(*.psc) | *.psc;| All files(*.*) | *.*");


                // A null result leaves the previous predictor and file name in place.
                if (searchCLF != null)
                {
                    SearchCLF = searchCLF;
                    SearchCLFFileName = Path.GetFileName(tempSearchCLFFileName);
                    OnReportStatus("search CLF loaded");
                    CanProcessChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                // Dialog or constructor exceptions become a status message, and the previous
                // predictor stays loaded.
                OnReportStatus("Classifier could not be loaded. " + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same pattern as LoadSearchCLF, for the classification predictor and its file
        /// name.
        /// </summary>
        private void LoadClassifCLF()
        {
            string tempSearchCLFFileName = null;
            ClassificationPredictor classCLF = null;

            LoadConstructor<ClassificationPredictor> lp = fileName =>
            {
                tempSearchCLFFileName = fileName;
                return new ClassificationPredictor(fileName);
            };

            try
            {
                classCLF = FileDialogs.LoadByDialog(
                    lp,
                    "Load Classification Classifier File",
                    "Polimago Classification Classifier(*.pcc) | *.pcc;| All files(*.*) | *.*");


                if (classCLF != null)
                {
                    ClassCLF = classCLF;
                    ClassCLFFileName = Path.GetFileName(tempSearchCLFFileName);
                    OnReportStatus("classification CLF loaded");
                    // CanProcess does not read ClassCLF, so this event only prompts listeners to
                    // check again.
                    CanProcessChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                OnReportStatus("Classifier could not be loaded. " + ex.Message);
            }
        }

        #endregion
    }
}
