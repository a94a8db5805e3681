/*
 * Holds the state the main window binds to: the source, the display mode and up to four display
 * images computed from the source with the polarization functions. Loading a source, changing the
 * mode or the resolution option, and each grabbed or snapped frame all lead to UpdateDisplayImage.
 * That method converts the source to polarization planes, then to Stokes images, then to the view
 * for the mode. The display setters dispose each image they replace, except the source image,
 * while _keptBuffer holds the planes or Stokes buffer that mapped views still read. The grab, stop
 * and snapshot commands are enabled according to the state of the source stream.
 */
using Polarization.Properties;
using Polarization.Utilities;
using Stemmer.Cvb;
using Stemmer.Cvb.Driver;
using Stemmer.Cvb.Utilities;
using Stemmer.Cvb.Wpf;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using static Stemmer.Cvb.Foundation.Polarization;

namespace Polarization
{
    public class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// These are the main image and three auxiliary slots. The auxiliaries are filled only in
        /// the ExtractedPlanes and StokesImages modes and are set to null in every other mode.
        /// </summary>
        private Image _displayImage, _displayImageAux1, _displayImageAux2, _displayImageAux3;
        /// <summary>
        /// This is the planes or Stokes image whose planes are mapped into the display slots, so it
        /// must outlive those views. UpdateDisplayImage disposes it once a different buffer, or
        /// none, takes its place.
        /// </summary>
        private Image _keptBuffer;
        public ImageSourceModel ImageSource { get; private set; }
        public Image DisplayImage 
        { 
            get
            {
                return _displayImage;
            }
            private set
            {
                // The old image is disposed only after the change has been raised, so bindings
                // move to the new image first. The source image is never disposed here, because
                // ImageSourceModel still holds it as the input for later updates.
                if (value == this._displayImage) return;
                var old = _displayImage;
                _displayImage = value;
                
                OnPropertyChanged();
                if(old != ImageSource.SourceImage)
                    old?.Dispose();
            } 
        }
        public Image DisplayImageAux1 
        { 
            get
            {
                return _displayImageAux1;
            }
            private set
            {
                // This follows the same replace-then-dispose rule as DisplayImage, so setting null
                // disposes the previous auxiliary image.
                if (value == this._displayImageAux1) return;
                var old = _displayImageAux1;
                _displayImageAux1 = value;
                
                OnPropertyChanged();
                if (old != ImageSource.SourceImage)
                    old?.Dispose();
            }
        }
        public Image DisplayImageAux2
        {
            get
            {
                return _displayImageAux2;
            }
            private set
            {
                // This follows the same replace-then-dispose rule as DisplayImage.
                if (value == this._displayImageAux2) return;
                var old = _displayImageAux2;
                _displayImageAux2 = value;
                
                OnPropertyChanged();
                if (old != ImageSource.SourceImage)
                    old?.Dispose();
            }
        }
        public Image DisplayImageAux3
        {
            get
            {
                return _displayImageAux3;
            }
            private set
            {
                // This follows the same replace-then-dispose rule as DisplayImage.
                if (value == this._displayImageAux3) return;
                var old = _displayImageAux3;
                _displayImageAux3 = value;
                
                OnPropertyChanged();
                if (old != ImageSource.SourceImage)
                    old?.Dispose();
            }
        }

        /// <summary>
        /// The numeric order of these members matters, because MainWindow casts the combo box
        /// SelectedIndex straight to this enum. Index 0 is Source, index 1 is ExtractedPlanes, and
        /// so on, so the items must be listed in this same order.
        /// </summary>
        public enum DisplayImageType
        {
            Source,
            ExtractedPlanes,
            StokesImages,
            ColorizedMode1,
            ColorizedMode2,
            AngleOfMeanPolarizationColorized,
            AngleOfMeanPolarizationMonochrome,
            DegreeOfLinearPolarization
        }

        private DisplayImageType _selectedDisplayImageType = DisplayImageType.Source;
        public DisplayImageType SelectedDisplayImageType
        {
            get
            {
                return this._selectedDisplayImageType;
            }
            set
            {
                if (value == this._selectedDisplayImageType) return;
                _selectedDisplayImageType = value;

                OnPropertyChanged();
                // ExtractedPlanes and StokesImages fill all four slots and get a span of 1. Every
                // other mode leaves the auxiliaries empty and takes a span of 2.
                switch (value)
                {
                    case DisplayImageType.ExtractedPlanes:
                    case DisplayImageType.StokesImages:
                        MainDisplayGridSpan = 1;
                        break;
                    case DisplayImageType.Source:
                    case DisplayImageType.ColorizedMode1:
                    case DisplayImageType.ColorizedMode2:
                    case DisplayImageType.AngleOfMeanPolarizationColorized:
                    case DisplayImageType.AngleOfMeanPolarizationMonochrome:
                    case DisplayImageType.DegreeOfLinearPolarization:
                    default:
                        MainDisplayGridSpan = 2;
                        break;
                }

                // The images are recomputed at once from the current source. If no source is
                // loaded yet, this does nothing.
                this.UpdateDisplayImage();
            }
        }

        private bool _preserveResolution = false;
        public bool PreserveResolution
        {
            get
            {
                return this._preserveResolution;
            }
            set
            {
                if (value == this._preserveResolution) return;
                _preserveResolution = value;

                OnPropertyChanged();
                // The flag selects the resolution argument passed to ConvertToPlanes, so toggling
                // it recomputes every displayed image.
                this.UpdateDisplayImage();
            }
        }

        private int _mainDisplayGridSpan = 2;
        public int MainDisplayGridSpan 
        { 
            get
            {
                return this._mainDisplayGridSpan;
            }
            set
            {
                if (value == this._mainDisplayGridSpan) return;
                _mainDisplayGridSpan = value;

                OnPropertyChanged();
            }
        }

        public ICommand LoadImageSourceCommand { get; private set; }

        public MainViewModel()
        {
            ImageSource = new ImageSourceModel();
            ImageSource.ImageSnapped += this.OnImageSnapped;

            // The command parameter names the kind of source: "driver" opens a device, and any
            // other value loads an image file.
            LoadImageSourceCommand = new SimpleCommand<string>(x => { this.OnLoadImageSource(x); });
            SaveCurrentDisplayImageCommand = new SimpleCommand<string>(x => { this.OnSaveCurrentDisplayImage(); }, x => this.CanSaveCurrentDisplayImage());
            SnapshotCommand = new SimpleCommand<object>(x => { this.OnSnapshot(); }, x => this.CanSnapshot());
            StartGrabCommand = new SimpleCommand<object>(x => { this.OnStartGrab(); }, x => this.CanStartGrab());
            StopGrabCommand = new SimpleCommand<object>(x => { this.OnStopGrab(); }, x => this.CanStopGrab());
        }

        protected void OnLoadImageSource(string type)
        {
            string driverFilterString = "All Files (*.*)|*.*";
            // "bitmap" and "driver" get the SDK's file filters. Any other type keeps the all-files
            // filter.
            if (type == "bitmap") driverFilterString = SystemInfo.ImageFileLoadFormatFilter;
            if (type == "driver") driverFilterString = SystemInfo.DeviceFileLoadFormatFilter;

            // After showing an error, the loader returns null, so a failed open leaves the current
            // source and display unchanged.
            Image newImageSource = FileDialogs.LoadByDialog<Image>(fileName =>
            {
                try
                {
                    switch (type)
                    {
                        case "driver":
                            Device device = Stemmer.Cvb.DeviceFactory.Open(fileName, AcquisitionStack.PreferVin);
                            // Only this DeviceImage path gives ImageSourceModel a non-null
                            // SourceStream. A file image cannot be grabbed or snapped.
                            return device.DeviceImage;
                        default:
                            return Stemmer.Cvb.Image.FromFile(fileName); 
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("Unable to open image source " + fileName + ": " + ex.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                return null;
            }, "Open " + type + " File", driverFilterString);

            if (newImageSource != null)
            {
                // Setting SourceImage aborts a grab on the previous device's stream before the new
                // image is shown.
                this.ImageSource.SourceImage = newImageSource;
                this.UpdateDisplayImage();
            }
        }

        public ICommand SaveCurrentDisplayImageCommand { get; private set; }
        public bool CanSaveCurrentDisplayImage()
        {
            // The four-view modes are excluded because DisplayImage then holds only one of the
            // mapped planes. A disposed image cannot be saved either.
            return this.DisplayImage != null && this.SelectedDisplayImageType != DisplayImageType.ExtractedPlanes && this.SelectedDisplayImageType != DisplayImageType.StokesImages && !this.DisplayImage.IsDisposed;
        }
        protected void OnSaveCurrentDisplayImage()
        {
            try
            {
                FileDialogs.SaveByDialog<Image>(DisplayImage, (Image obj, string fileName) => { obj.Save(fileName); }, "Save Current Image", SystemInfo.ImageFileSaveFormatFilter);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Unable to save current display image: " + ex.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        public ICommand StartGrabCommand { get; private set; }
        public bool CanStartGrab()
        {
            // Grab is offered only for a device source that is not already streaming. CanStopGrab
            // is the exact opposite.
            return this.ImageSource.SourceStream != null && !this.ImageSource.SourceStream.IsRunning;
        }
        protected void OnStartGrab()
        {
            // StartGrabAsync is async void, so this returns once the loop reaches its first wait.
            // Frames then arrive later through ImageSnapped.
            ImageSource.StartGrabAsync();
        }
        public ICommand StopGrabCommand { get; private set; }
        public bool CanStopGrab()
        {
            return this.ImageSource.SourceStream != null && this.ImageSource.SourceStream.IsRunning;
        }
        protected void OnStopGrab()
        {
            this.ImageSource.StopGrab();
        }
        public ICommand SnapshotCommand { get; private set; }
        public bool CanSnapshot()
        {
            // Snapshot needs only a device source and stays enabled while grabbing, since
            // SnapAsync stops the grab itself.
            return this.ImageSource.SourceStream != null;
        }
        protected void OnSnapshot()
        {
            this.ImageSource.SnapAsync();
        }

        protected void UpdateDisplayImage()
        {
            if (this.ImageSource.SourceImage == null) return;

            if (this.SelectedDisplayImageType == DisplayImageType.Source)
            {
                // Here the source image itself is shown, and the setters never dispose it because
                // it equals SourceImage. Clearing the auxiliaries disposes any images left from a
                // four-view mode.
                DisplayImage = this.ImageSource.SourceImage;
                DisplayImageAux1 = null;
                DisplayImageAux2 = null;
                DisplayImageAux3 = null;
            }
            else
            {
                // A three-plane source is treated as an RGB polarization pattern and anything else
                // as the standard pattern. For example, a one-plane image uses Pattern.Standard.
                Pattern pattern = ImageSource.SourceImage.Planes.Count == 3 ? Pattern.RGB : Pattern.Standard;
                ImageResolution preserveResolution = PreserveResolution ? ImageResolution.PreserveResolution : ImageResolution.Reduced;

                Image planes = null, stokes = null;
                try
                {
                    //Calculate Planes
                    planes = this.ImageSource.SourceImage.ConvertToPlanes(pattern, preserveResolution);
                    if (this.SelectedDisplayImageType == DisplayImageType.ExtractedPlanes)
                    {
                        #region Planes
                        // Map creates views onto the planes buffer, so that buffer is kept in
                        // _keptBuffer instead of being disposed in the finally block.
                        DisplayImage = planes.Planes[0].Map();
                        DisplayImageAux1 = planes.Planes[1].Map();
                        DisplayImageAux2 = planes.Planes[2].Map();
                        DisplayImageAux3 = planes.Planes[3].Map(); 
                        #endregion
                    }
                    else
                    {
                        //Calculate Stokes
                        stokes = planes.CalculateStokesImage();
                        if (this.SelectedDisplayImageType == DisplayImageType.StokesImages)
                        {
                            #region Stokes
                            // Three Stokes planes are shown as views. The fourth slot takes a
                            // min-reflection image computed from the planes, which the setter owns
                            // and disposes like any other.
                            DisplayImage = stokes.Planes[0].Map();
                            DisplayImageAux1 = stokes.Planes[1].Map();
                            DisplayImageAux2 = stokes.Planes[2].Map();
                            DisplayImageAux3 = planes.CalculateMinReflectionImage();
                            #endregion
                        }
                        else
                        {
                            // Colorized modes produce one new image, so the auxiliaries are
                            // cleared first, and their setters dispose whatever they held before.
                            DisplayImageAux1 = null;
                            DisplayImageAux2 = null;
                            DisplayImageAux3 = null;
                            switch (this.SelectedDisplayImageType)
                            {
                                #region Colorized
                                case DisplayImageType.ColorizedMode1:
                                    DisplayImage = stokes.Colorize(PseudoColorMode.Mode1);
                                    break;
                                case DisplayImageType.ColorizedMode2:
                                    DisplayImage = stokes.Colorize(PseudoColorMode.Mode2);
                                    break;
                                case DisplayImageType.AngleOfMeanPolarizationColorized:
                                    DisplayImage = stokes.Colorize(PseudoColorMode.AoPLinear);
                                    break;
                                case DisplayImageType.AngleOfMeanPolarizationMonochrome:
                                    DisplayImage = stokes.Colorize(PseudoColorMode.AoP);
                                    break;
                                case DisplayImageType.DegreeOfLinearPolarization:
                                    DisplayImage = stokes.Colorize(PseudoColorMode.Dolp);
                                    break;
                                    #endregion
                            }
                        }
                    }
                }
                finally
                {
                    // A buffer is disposed unless the current mode shows views onto it. Planes are
                    // kept for ExtractedPlanes and Stokes for StokesImages. Each kept buffer is
                    // disposed once a later update has replaced the views onto it.
                    if (this.SelectedDisplayImageType != DisplayImageType.ExtractedPlanes) planes?.Dispose();
                    if (this.SelectedDisplayImageType != DisplayImageType.StokesImages) stokes?.Dispose();
                }
                // Example: switching from ExtractedPlanes to StokesImages keeps the new Stokes
                // image. The old planes buffer differs from it and is disposed here, after the
                // setters above have already replaced the views onto it. In the colorized modes
                // keptBuffer is null, so any buffer kept earlier is disposed.
                Image keptBuffer = this.SelectedDisplayImageType == DisplayImageType.ExtractedPlanes ? planes : this.SelectedDisplayImageType == DisplayImageType.StokesImages ? stokes : null;
                if (_keptBuffer != keptBuffer) _keptBuffer?.Dispose();
                _keptBuffer = keptBuffer;
            }

            // This is raised even when the setters skipped notifying because the reference did not
            // change, as in Source mode where DisplayImage stays the same source object.
            OnPropertyChanged("DisplayImage");
        }

        private void OnImageSnapped(object sender, EventArgs e)
        {
            // In Source mode the display already is the source image, so a new frame needs no
            // recompute. Invoke runs the update on the UI thread, where the bound display
            // properties are read.
            if (this.SelectedDisplayImageType != DisplayImageType.Source)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() => UpdateDisplayImage());
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called from a setter with no argument, CallerMemberName fills in the property's own
        /// name.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string caller = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(caller));
        }
    }
}
