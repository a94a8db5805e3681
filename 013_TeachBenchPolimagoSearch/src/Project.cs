/*
 * Holds one search project built around a single TrainingSet: creating, loading and saving it,
 * importing a folder of images with matching XML instance files, and exporting the set to numbered
 * BMP and XML files plus an image list file. The CurrentTrainingSet setter is the one place a set
 * is swapped in. It moves the collection event subscriptions, which are re-raised as this class's
 * own events, and copies two training values into the shared settings container. IsDirty has no
 * storage of its own and reads and writes the set's modified flag, so a set must be in place
 * before any dirty flag call. Present must run before Close, because Present looks up the regions
 * and composes the views and ribbon tab that Close removes. Import and export collect per-item
 * failures into one message and throw it as a single exception at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TeachBench.Base;
using TeachBench.PolimagoSearch.Views;
using System.Windows.Controls.Ribbon;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb.Minos;
using System.Runtime.Serialization;
using TeachBench.Base.Serialization;
using System.Xml;
using System.IO;
using Stemmer.Cvb;
using TeachBench.Base.Interactivity;
using TeachBench.Base.Progress;

namespace TeachBench.PolimagoSearch
{
    /// <summary>
    /// Exported as an IProject under a contract name. With the non-shared policy, every import of
    /// this contract builds a new Project, so each one keeps its own training set, views and ribbon
    /// tab.
    /// </summary>
    [Export("Teach.PolimagoSearch", typeof(IProject))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class Project : IProject
    {
         /// <summary>
         /// Contract name under which Present places this instance in its composition container, so
         /// the views composed there can import the current project by that name.
         /// </summary>
         public const string CURRENTPROJECTNAME = "Teach.PolimagoSearch.CurrentProject";

        /// <summary>
        /// Written only through the CurrentTrainingSet setter, which keeps the event subscriptions
        /// in step with the set held here.
        /// </summary>
        private TrainingSet _currentTrainingSet;

        /// <summary>
        /// Leaves every member unset. The imported properties are filled by composition, and a
        /// training set exists only after Load, New or ImportAsync.
        /// </summary>
        public Project()
        {
        }

        /// <summary>
        /// CurrentTrainingSet
        /// </summary>
        public TrainingSet CurrentTrainingSet
        {
            get
            {
                return _currentTrainingSet;
            }
            private set
            {
                // remove handlers from old set
                if (_currentTrainingSet != null)
                {
                    // Unhooking the old set stops its later changes from being re-raised by this
                    // project after it has been replaced.
                    _currentTrainingSet.ImageAdded -= TrainingSetImageCollectionChanged;
                    _currentTrainingSet.ImageRemoved -= TrainingSetImageCollectionChanged;
                    _currentTrainingSet.ModelAdded -= TrainingSetModelCollectionChanged;
                    _currentTrainingSet.ModelRemoved -= TrainingSetModelCollectionChanged;
                }

                // set new set
                _currentTrainingSet = value;

                // add handlers to new set
                _currentTrainingSet.ImageAdded += TrainingSetImageCollectionChanged;
                _currentTrainingSet.ImageRemoved += TrainingSetImageCollectionChanged;
                _currentTrainingSet.ModelAdded += TrainingSetModelCollectionChanged;
                _currentTrainingSet.ModelRemoved += TrainingSetModelCollectionChanged;

                // The settings container is resolved by contract name. It is updated only when it
                // is the concrete SettingsContainer; otherwise the set's values are not copied.
                var Settings = ServiceLocator.Current.GetInstance<ISettingsContainer>("Teach.PolimagoSearch") as SettingsContainer;
                if (Settings != null)
                {
                    Settings.TrainingCorrelationThreshold = _currentTrainingSet.CorrelationThreshold;
                    // The cast drops the fraction, so an expectation radius of 2.7 shows up in the
                    // settings as 2.
                    Settings.TrainingExpectationRadius = (int)_currentTrainingSet.ExpectationRadius;
                }
            }
        }

        /// <summary>
        /// Shrinks radius to the largest value, in units of instance image size, that keeps every
        /// instance's feature window inside its source image, then rounds down to a multiple of
        /// 0.05. The result comes back through the ref parameter. The return value tells whether
        /// the final radius equals the value passed in.
        /// </summary>
        public bool ExtractionRadiusInImageBounds(ref double radius)
        {
            double oldRadius = radius;
            foreach (TrainingSet.ModelInfo Models in CurrentTrainingSet.Models)
            {
                foreach (TrainingSet.InstanceInfo Instances in Models.Instances)
                {
                    //compute new extraction radius
                    Point2Dd imageSize = new Point2Dd(Instances.SourceImage.Image.Size.Width, Instances.SourceImage.Image.Size.Height);

                    Point2D modelSize = new Point2D(Instances.Image.Size.Width, Instances.Image.Size.Height);

                    // FeatureWindow edges are added to the instance location, so these four values
                    // are the window edges in image coordinates. A window left of -20 at X 100
                    // puts the left edge at 80.
                    double distL = Instances.Location.X + Instances.Model.FeatureWindow.Left;
                    double distU = Instances.Location.Y + Instances.Model.FeatureWindow.Top;
                    double distR = Instances.Location.X + Instances.Model.FeatureWindow.Right;
                    double distB = Instances.Location.Y + Instances.Model.FeatureWindow.Bottom;

                    // Free space on the nearer side, divided by the instance image size. Edges at
                    // 80 and 120 in a 640 wide image leave min(80, 520) = 80, and a 40 pixel wide
                    // instance image gives 2.0.
                    double maxRadiusX = Math.Min(distL, imageSize.X - distR) / modelSize.X;
                    double maxRadiusY = Math.Min(distU, imageSize.Y - distB) / modelSize.Y;

                    double newRadius = Math.Min(maxRadiusX, maxRadiusY);

                    // The radius only ever decreases, so the smallest limit over all models and
                    // instances wins. With no instances, the input passes through unchanged except
                    // for the rounding.
                    if (newRadius < radius)
                        radius = newRadius;
                }
            }
            // Rounds down to steps of 0.05: 1.234 becomes floor(24.68) / 20 = 1.2. Because
            // rounding happens before the comparison, an input of 1.23 that no instance limits
            // still returns false.
            radius = Math.Floor(radius * 20) / 20;
            return (oldRadius == radius);
        }

        /// <summary>
        /// Model additions and removals are re-raised as ModelCollectionChanged, with this project
        /// as sender and null arguments.
        /// </summary>
        private void TrainingSetModelCollectionChanged(object sender, EventArgs e)
        {
            OnModelCollectionChanged();
        }

        /// <summary>
        /// Image additions and removals go through the virtual method, which keeps the set's event
        /// arguments but replaces the sender with this project.
        /// </summary>
        private void TrainingSetImageCollectionChanged(object sender, EventArgs e)
        {
            OnTrainingSetImageCollectionChanged(sender, e);
        }

        public event EventHandler ImageCollectionChanged;
        protected virtual void OnTrainingSetImageCollectionChanged(object sender, EventArgs e)
        {
            if (ImageCollectionChanged != null)
                ImageCollectionChanged(this, e);
        }

        public event EventHandler ModelCollectionChanged;
        protected virtual void OnModelCollectionChanged()
        {
            if (ModelCollectionChanged != null)
                ModelCollectionChanged(this, null);
        }

        /// <summary>
        /// Raised only through OnInstanceCollectionChanged, which wraps the affected model in
        /// InstanceCollectionChangedEventArgs.
        /// </summary>
        public event EventHandler<InstanceCollectionChangedEventArgs> InstanceCollectionChanged;
        protected virtual void OnInstanceCollectionChanged(TrainingSet.ModelInfo model)
        {
            InstanceCollectionChangedEventArgs args = new InstanceCollectionChangedEventArgs(model);

            if (InstanceCollectionChanged != null)
                InstanceCollectionChanged(this, args);
        }

        /// <summary>
        /// Event arguments naming the model whose instance list changed. The model can be given
        /// only through the constructor.
        /// </summary>
        public class InstanceCollectionChangedEventArgs : EventArgs
        {
            public InstanceCollectionChangedEventArgs(TrainingSet.ModelInfo model)
            {
                this.Model = model;
            }

            public TrainingSet.ModelInfo Model { get; private set; }
        }

        /// <summary>
        /// ImagesView
        /// </summary>
        public ImagesView ImagesView
        {
            // Set only by Present, which composes the view once and keeps it across later Present
            // calls. Close removes it from its region but leaves this property assigned.
            get;
            private set;
        }

        /// <summary>
        /// ModelsView
        /// </summary>
        public ModelsView ModelsView
        {
            get;
            private set;
        }

        /// <summary>
        /// ImageDetailsView
        /// </summary>
        public ImageDetailView ImageDetailView
        {
            // ImageDetailView and ModelDetailView share ProjectDetailRegion, so Close removes both
            // from that one region.
            get;
            private set;
        }

        /// <summary>
        /// ModelDetailsView
        /// </summary>
        public ModelDetailView ModelDetailView
        {
            get;
            private set;
        }

        /// <summary>
        /// ProjectTopRegion
        /// </summary>
        public IRegion ProjectTopRegion
        {
            // The region properties are assigned only by Present. Close uses them directly, so it
            // needs Present to have run first.
            get;
            private set;
        }

        /// <summary>
        /// ProjectLeftRegion
        /// </summary>
        public IRegion ProjectLeftRegion
        {
            get;
            private set;
        }

        /// <summary>
        /// ProjectDetailRegion
        /// </summary>
        public IRegion ProjectDetailRegion
        {
            get;
            private set;
        }

        /// <summary>
        /// StatusRegion
        /// </summary>
        public IRegion StatusRegion
        {
            get;
            private set;
        }

        /// <summary>
        /// Loads a Teach polimago search project from a file.
        /// </summary>
        public void Load(string path)
        {
            // The training set must be assigned first, because the IsDirty setter below writes to
            // the new set's modified flag.
            CurrentTrainingSet = new TrainingSet(path);
            // Folder and file name are split from the path so that Save later writes back to the
            // same file.
            LocationFolder = Path.GetDirectoryName(path);
            Name = Path.GetFileName(path);
            IsDirty = false;
        }

        /// <summary>
        /// Runs Load on the thread pool while the progress indicator is up. The indicator is hidden
        /// even when loading throws. The loaded status is reported only on success, because an
        /// exception leaves the method before that line.
        /// </summary>
        public async Task LoadAsync(string path)
        {
            ProgressManager.Show();
            try
            {
                await Task.Run(() => this.Load(path));
            }
            finally
            {
                ProgressManager.Hide();
            }
            StatusReporter.ReportStatus(string.Format(Localization.GetString("PolimagoSearchStatus_ProjectLoaded"), path));
        }

        /// <summary>
        /// A new project starts dirty, so it counts as unsaved until the first Save. Nothing is
        /// written to disk here.
        /// </summary>
        public void New(string folder, string name)
        {
            CurrentTrainingSet = new TrainingSet();
            LocationFolder = folder;
            Name = name;
            IsDirty = true;
            StatusReporter.ReportStatus(Localization.GetString("PolimagoSearchStatus_NewProject"));
        }

        /// <summary>
        /// Saves a Teach polimago search project.
        /// </summary>
        public void Save()
        {
            // save to project file
            var filePath = Path.Combine(this.LocationFolder, Name);
            // If the set fails to save, the exception leaves before the dirty flag is cleared, so
            // the project stays marked as modified.
            CurrentTrainingSet.Save(filePath);

            IsDirty = false;
        }

        /// <summary>
        /// Follows the LoadAsync pattern: Save runs off the calling thread and the indicator is
        /// always hidden. The saved status with the full path is reported only after success.
        /// </summary>
        public async Task SaveAsync()
        {
            ProgressManager.Show();
            try
            {
                await Task.Run(() => this.Save());
            }
            finally
            {
                ProgressManager.Hide();
            }
            var filePath = Path.Combine(LocationFolder, Name);
            StatusReporter.ReportStatus(string.Format(Localization.GetString("PolimagoSearchStatus_ProjectSaved"), filePath));
        }

        /// <summary>
        /// IsDirty property
        /// </summary>
        public bool IsDirty
        {
            // There is no backing field. The dirty state lives in the current training set, so
            // replacing the set also replaces the flag.
            get
            {
                return CurrentTrainingSet.IsModified;
            }
            private set
            {
                CurrentTrainingSet.IsModified = value;
            }
        }

        /// <summary>
        /// LocationFolder property
        /// </summary>
        public string LocationFolder
        {
            // Set by Load and New, and combined with Name in Save to form the project file path.
            get;
            set;
        }

        /// <summary>
        /// Name of the project
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Only raises Closing, so listeners can act before Close tears down the views. It removes
        /// nothing itself.
        /// </summary>
        public void PrepareClose()
        {
            if (Closing != null)
                Closing(this, EventArgs.Empty);
        }

        public void Close()
        {
            // Undoes what Present added. The four views leave their regions and the ribbon tab
            // leaves the main ribbon, then Closed is raised.
            ProjectTopRegion.Remove(ImagesView);
            ProjectLeftRegion.Remove(ModelsView);
            ProjectDetailRegion.Remove(ImageDetailView);
            ProjectDetailRegion.Remove(ModelDetailView);
            ServiceLocator.Current.GetInstance<IMainView>().Ribbon.Items.Remove(PolimagoSearchRibbonTab);

            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Replaces the current set with one built from a folder. Each image file must be
        /// single-plane 8 bit and has an XML file of the same name listing instance records. The
        /// first instance name becomes the only model. Failures per image and per instance are
        /// gathered and thrown together once the loop ends.
        /// </summary>
        public async Task ImportAsync(string folder)
        {
            bool cancelImport = false;

            // ProgressManager.Show hands back the indicator through its out parameter. Its cancel
            // callback only sets cancelImport, which the loop checks before each file, so a file
            // already being loaded still finishes.
            ProgressIndicator progressIndicator = null;
            // Reads each XML file as an array of InstanceData; this one serializer serves every
            // file.
            DataContractSerializer x = new DataContractSerializer(typeof(InstanceData[]));
            // setup progress busy indicator
            ProgressManager.Show(() => cancelImport = true, out progressIndicator);
            string importFailures = "";

            try
            {
                // The set is replaced before any file is read, so a failed or cancelled import
                // leaves a partly filled new set, not the previous one.
                CurrentTrainingSet = new TrainingSet();

                var images = Directory.GetFiles(folder).Where(p => CVBImageSources.IsImageFile(p));

                int processedFiles = 0, totalCount = images.Count();

                // A folder with no image files ends the import at once; the outer finally still
                // hides the progress indicator.
                if (totalCount <= 0)
                    throw new ArgumentException(string.Format(Localization.GetString("PolimagoSearchError_ImageImportFailedNoFiles"), folder));

                foreach (string image in images)
                {
                    // The cancel exception is thrown outside the per-file try. It is therefore not
                    // recorded as a file failure, and it leaves the whole import after the
                    // indicator is hidden.
                    if (cancelImport)
                        throw new OperationCanceledException();

                    try
                    {
                        progressIndicator.Message = Localization.GetString("Busy_Loading") + ": " + Path.GetFileName(image);
                        // Only the file read runs on the thread pool; adding the image to the set
                        // happens back on the awaiting context.
                        FileImage img = await Task.Run(() => Image.FromFile(image));
                        // An image that is not one plane of 8 bits per pixel is rejected before it
                        // joins the set.
                        if (img.Planes.Count != 1 || img.Planes[0].DataType.BitsPerPixel != 8)
                            throw new Exception(Localization.GetString("PolimagoSearchError_ImageFalseFormat"));

                        // add to set
                        CurrentTrainingSet.Images.Add(img);

                        // read xml
                        string xmlFile = System.IO.Path.ChangeExtension(img.FileName, "xml");
                        // The image is already in the set at this point. If its XML file is
                        // missing or unreadable, the image stays without instances and the failure
                        // is logged for that file.
                        InstanceData[] DataSet;
                        using (StreamReader filereader = new StreamReader(xmlFile))
                        {
                            using (XmlReader reader = XmlReader.Create(filereader))
                            {
                                DataSet = (InstanceData[])x.ReadObject(reader);
                            }
                        }

                        // parse xml
                        foreach (InstanceData instance in DataSet)
                        {
                            try
                            {
                                // The extent values and the location are cast to int, so any
                                // fraction from the XML is dropped.
                                Rect extent = new Rect((int)instance.Extent.ExtentLeft, (int)instance.Extent.ExtentTop, (int)instance.Extent.ExtentRight, (int)instance.Extent.ExtentBottom);
                                Point2D location = new Point2D((int)instance.Location.LocationX, (int)instance.Location.LocationY);

                                // The extent is relative to the location and must contain it: left
                                // and top may not be above zero, and right and bottom may not be
                                // below zero. An extent with left 5 is rejected.
                                if (extent.Right < 0 || extent.Left > 0 || extent.Top > 0 || extent.Bottom < 0)
                                    throw new SerializationException(Localization.GetString("PolimagoSearchError_LocationOutsideAOI"));

                                // The window scaled by three around the location must stay inside
                                // the image. Otherwise the instance is rejected, e.g. location X
                                // 50 with left -20 needs 50 - 60 >= 0 and 50 + 3 * right < width.
                                if (location.X + 3 * extent.Right >= img.Width || location.X + 3 * extent.Left < 0 ||
                                    location.Y + 3 * extent.Bottom >= img.Height || location.Y + 3 * extent.Top < 0)
                                    throw new SerializationException(Localization.GetString("PolimagoSearchError_AOIOutOfBounds"));

                                // The first instance name seen creates the model from the image
                                // just added. Later instances of that name become extra instances
                                // on that image. A second distinct name is refused, and makes the
                                // whole import report a failure.
                                if (!CurrentTrainingSet.Models.Contains(instance.Name))
                                {
                                    // make sure only one model is included:
                                    if (CurrentTrainingSet.Models.Count > 0)
                                        throw new SerializationException(Localization.GetString("PolimagoSearchError_MoreThanOneModelIncluded"));

                                    // The model is created on the most recently added image, the
                                    // one this XML file belongs to, using the truncated integer
                                    // location.
                                    CurrentTrainingSet.Models.Add(CurrentTrainingSet.Images[CurrentTrainingSet.Images.Count - 1], instance.Name, location, extent);
                                }
                                else
                                {
                                    // Extra instances keep the unrounded location from the XML,
                                    // which Add takes by reference.
                                    Point2Dd location2d = new Point2Dd(instance.Location.LocationX, instance.Location.LocationY);
                                    CurrentTrainingSet.Images[CurrentTrainingSet.Images.Count - 1].Instances.Add(instance.Name, true, ref location2d);
                                }
                            }
                            catch (Exception e)
                            {
                                // A bad instance is logged with its XML file name and instance
                                // name, then skipped. The remaining instances of that file are
                                // still read.
                                importFailures += string.Format(Localization.GetString("PolimagoSearchError_InstanceImportFailed"),
                                                                Path.GetFileName(xmlFile) + Environment.NewLine,
                                                                instance.Name + Environment.NewLine,
                                                                e.Message + Environment.NewLine + Environment.NewLine);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure loading the image or reading its XML is logged for that file,
                        // and the loop moves on to the next one.
                        importFailures += string.Format(Localization.GetString("PolimagoSearchError_ImageImportFailedSingleFile"),
                                                        Path.GetFileName(image) + Environment.NewLine,
                                                        e.Message + Environment.NewLine + Environment.NewLine);
                    }
                    finally
                    {
                        // Runs for every file that entered the try, failed or not. File 3 of 8
                        // gives 300 / 8 = 37 in integer division.
                        progressIndicator.Value = ++processedFiles * 100 / totalCount;
                    }
                }
            }
            finally
            {
                ProgressManager.Hide();
            }

            // show error if any:
            if (importFailures.Length != 0)
                throw new Exception(importFailures);
        }

        /// <summary>
        /// Writes every image of the set as a zero-padded numbered BMP with an XML file of its
        /// instances, all under the first model's name and feature window, then writes the image
        /// list file. On any failure the user may have the created files deleted. The collected
        /// messages are then thrown as one exception.
        /// </summary>
        public async Task ExportAsync(string folder)
        {
            bool cancelExport = false;
            ProgressIndicator progressIndicator = null;
            // setup progress busy indicator
            ProgressManager.Show(() => cancelExport = true, out progressIndicator);
            DataContractSerializer x = new DataContractSerializer(typeof(InstanceData[]));
            // Every file written is recorded so it can be deleted if the export ends with
            // failures.
            List<string> createdFiles = new List<string>();
            string exportFailures = string.Empty;

            try
            {
                try
                {
                    // Every instance record below uses this model's name and feature window.
                    TrainingSet.ModelInfo model = CurrentTrainingSet.Models[0];

                    int processedImages = 0, totalCount = CurrentTrainingSet.Images.Count;

                    // With no images, the method returns from inside the try. The finally hides
                    // the indicator, and no image list file is written.
                    if (totalCount == 0)
                        return;

                    // The digit count of the image count sets the padding. For 120 images,
                    // floor(log10 120) + 1 = 3 digits, so index 7 is written as 007.
                    int numberLength = (int)Math.Log10((double)totalCount) + 1;
                    var numberFormat = new string('0', numberLength);

                    foreach (var info in CurrentTrainingSet.Images)
                    {
                        if (cancelExport)
                            throw new OperationCanceledException();

                        try
                        {
                            progressIndicator.Message = Localization.GetString("Busy_Saving") + ": " + info.Index.ToString(numberFormat) + ".bmp";
                            var filePath = Path.Combine(folder, info.Index.ToString(numberFormat) + ".bmp");

                            // save image
                            await Task.Run(() => info.Image.Save(filePath));
                            // The BMP is recorded as soon as it exists, so it is cleaned up even
                            // if its XML file then fails.
                            createdFiles.Add(filePath);

                            // convert instances
                            InstanceData[] DataSet = new InstanceData[info.Instances.Count];
                            // One record per instance of this image, each pairing the instance
                            // location with the same model window edges.
                            for (int i = 0; i < info.Instances.Count; i++)
                                DataSet[i] = new InstanceData(model.Name, info.Instances[i].Location,
                                                                model.FeatureWindow.Top, model.FeatureWindow.Left, model.FeatureWindow.Right, model.FeatureWindow.Bottom);

                            var xmlFile = Path.Combine(folder, info.Index.ToString(numberFormat) + ".xml");

                            //save xml data
                            using (StreamWriter writer = new StreamWriter(xmlFile, false, Encoding.UTF8))
                            {
                                // Produces indented UTF-8 output with duplicate namespace
                                // declarations left out.
                                XmlWriterSettings wrsettings = new XmlWriterSettings();
                                wrsettings.Indent = true;
                                wrsettings.NamespaceHandling = NamespaceHandling.OmitDuplicates;
                                wrsettings.Encoding = Encoding.UTF8;
                                using (XmlWriter wr = XmlWriter.Create(writer, wrsettings))
                                {
                                    x.WriteObject(wr, DataSet);
                                }
                            }

                            createdFiles.Add(xmlFile);
                        }
                        catch (Exception e)
                        {
                            // A failed image is logged by its padded number, and the export goes
                            // on with the next image.
                            exportFailures += string.Format(Localization.GetString("PolimagoSearchError_ImageExportFailed"),
                                                            info.Index.ToString(numberFormat) + Environment.NewLine,
                                                            e.Message + Environment.NewLine + Environment.NewLine);
                        }
                        finally
                        {
                            progressIndicator.Value = ++processedImages * 100 / totalCount;
                        }
                    }
                }
                catch (OperationCanceledException e)
                {
                    // Cancelling stops the loop and adds its message to the failures. A cancelled
                    // export therefore also reaches the delete prompt and the final exception.
                    exportFailures += e.Message;
                }
            }
            finally
            {
                ProgressManager.Hide();
            }

            try
            {
                // The image list file is attempted even after failures or cancelling. Its own
                // error is added to the message rather than thrown.
                SaveEmuFile(folder);
            }
            catch (Exception e)
            {
                exportFailures += string.Format(Localization.GetString("PolimagoSearchError_ErrorCreatingEmuFile"), e.Message);
            }

            if (exportFailures.Length != 0)
            {
                //check if user wants to delete created files
                if (DeleteCreatedFiles())
                {
                    // Deletion carries on past a file that cannot be removed. A single warning is
                    // shown at the end if any deletion failed.
                    bool deleteFailed = false;
                    foreach (string file in createdFiles)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch (Exception)
                        {
                            deleteFailed = true;
                        }
                    }
                    if (deleteFailed)
                        ServiceLocator.Current.GetInstance<IMessagePresenter>().ShowMessage(NotificationIcon.Warning,
                                    Localization.GetString("PolimagoSearchError_ImageExportDeleteCreatedFilesErrorHeader"), Localization.GetString("PolimagoSearchError_ImageExportDeleteCreatedFilesErrorText"));
                }

                // Thrown whether or not files were deleted, so the caller always receives the
                // collected failures.
                throw new Exception(exportFailures);
            }
        }

        /// <summary>
        /// Writes Export.emu in the folder, listing the exported BMP names, but only for images of
        /// the most common size. Other images are left out and named in a warning.
        /// </summary>
        private void SaveEmuFile(string folder)
        {
            if (CurrentTrainingSet.Images.Count > 0)
            {
                // Uses the same digit count as ExportAsync so the listed names match the files
                // written there.
                int numberLength = (int)Math.Log10((double)CurrentTrainingSet.Images.Count) + 1;
                var numberFormat = new string('0', numberLength);

                //make sure the .emu file only contains images with the same dimensions
                Size2D mostCommonImageSize = CurrentTrainingSet.Images.GroupBy(img => img.Image.Size).OrderByDescending(group => group.Count()).First().Key;
                EmuFile emfile = new EmuFile(folder + "//Export.emu");

                foreach (TrainingSet.ImageInfo info in CurrentTrainingSet.Images.Where(img => img.Image.Size == mostCommonImageSize))
                {
                    emfile.AddImageFile(info.Index.ToString(numberFormat) + ".bmp");
                }
                string rejectedImages = string.Join(Environment.NewLine, CurrentTrainingSet.Images.Where(img => img.Image.Size != mostCommonImageSize).Select(image => image.Index.ToString(numberFormat) + ".bmp"));
                if (rejectedImages.Length > 0)
                {
                    // The warning lists every left-out file name, one per line, after the
                    // localized text.
                    ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView")
                                                                   .ShowMessage(NotificationIcon.Warning,
                                                                                        Localization.GetString("PolimagoSearchError_UnableToAddToEmuHeader"),
                                                                                        Localization.GetString("PolimagoSearchError_UnableToAddToEmuText") + Environment.NewLine + rejectedImages);
                }
            }
        }

        /// <summary>
        /// Asks whether to delete the files written so far. Only an explicit Yes returns true; the
        /// do-not-show-again value from the dialog is not read.
        /// </summary>
        private bool DeleteCreatedFiles()
        {
            IConfirmationPresenter confirmationPresenter = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();

            bool doNotShowAgain = false;
            switch (confirmationPresenter.ShowConfirmationDialog(Localization.GetString("PolimagoSearchError_ImageExportConfirmDeleteCreatedFilesTitle"),
                                                          Localization.GetString("PolimagoSearchError_ImageExportConfirmDeleteCreatedFilesHeader"),
                                                          Localization.GetString("PolimagoSearchError_ImageExportConfirmDeleteCreatedFilesText"), null,
                                                          ButtonSet.YesNo, ref doNotShowAgain))
            {
                case System.Windows.Forms.DialogResult.Yes:
                    return true;
                case System.Windows.Forms.DialogResult.No:
                default:
                    return false;
            }
        }

        public void Present()
        {
            // Regions are looked up by name on every call, replacing what earlier calls set.
            ProjectLeftRegion = RegionManager.Regions["ProjectLeftRegion"];
            ProjectTopRegion = RegionManager.Regions["ProjectTopRegion"];
            ProjectDetailRegion = RegionManager.Regions["ProjectDetailRegion"];
            StatusRegion = RegionManager.Regions["StatusRegion"];

            // A child container over the imported catalog. This project is exported into it under
            // CURRENTPROJECTNAME, so the views composed below can import this instance.
            var container = new System.ComponentModel.Composition.Hosting.CompositionContainer(Catalog);

            AttributedModelServices.ComposeExportedValue(container, CURRENTPROJECTNAME, this);

            // Views are composed and added to their regions only on the first call; later calls
            // reuse them.
            if (ImagesView == null)
                ImagesView = ProjectUtilities.ComposeAndAdd<ImagesView>(container, ProjectTopRegion);

            if (ModelsView == null)
                ModelsView = ProjectUtilities.ComposeAndAdd<ModelsView>(container, ProjectLeftRegion);

            if (ImageDetailView == null)
                ImageDetailView = ProjectUtilities.ComposeAndAdd<ImageDetailView>(container, ProjectDetailRegion);

            if (ModelDetailView == null)
                ModelDetailView = ProjectUtilities.ComposeAndAdd<ModelDetailView>(container, ProjectDetailRegion);

            // A new ribbon tab is built on every call and replaces the stored one. Close removes
            // only the tab stored last.
            PolimagoSearchRibbonTab = new RibbonTab()
            {
                Header = System.Windows.Application.Current.FindResource("PolimagoSearch_RibbonTabTitle") as string,
                KeyTip = System.Windows.Application.Current.FindResource("PolimagoSearch_RibbonTabKeyTip") as string,
                Tag = "Polimago Search",
            };
            ServiceLocator.Current.GetInstance<IMainView>().Ribbon.Items.Add(PolimagoSearchRibbonTab);
            PolimagoSearchRibbonTab.IsSelected = true;

            // With at least one model, the first one is preselected in the view model behind
            // ImagesView, which this cast expects to be a TrainingSetViewModel.
            if (CurrentTrainingSet.Models.Count != 0)
                (ImagesView.DataContext as ViewModels.TrainingSetViewModel).SelectedModel = CurrentTrainingSet.Models[0];

            // Presented is raised once the views and tab are in place. The detail region handler
            // below is attached afterwards, on every call.
            OnPresented();

            // select Polimago Search tab if detail view is visible
            ProjectDetailRegion.ActiveViews.CollectionChanged += (s, e) =>
                { if (ProjectDetailRegion.ActiveViews.Contains(ImageDetailView) || ProjectDetailRegion.ActiveViews.Contains(ModelDetailView)) PolimagoSearchRibbonTab.IsSelected = true; };

            LicenseWarning.HeuristicToolCheck("Polimago", "Polimago");
        }

        /// <summary>
        /// Raised with null arguments, like ModelCollectionChanged.
        /// </summary>
        public event EventHandler Presented;
        protected void OnPresented()
        {
            if (Presented != null)
                Presented(this, null);
        }

        public event EventHandler Closing;
        public event EventHandler Closed;

        public Type GetCompanionDataType()
        {
            // Both companion members refer to CompanionData: this one gives the type, the next
            // returns a fresh instance on each call.
            return typeof(CompanionData);
        }

        public ICompanionData GetGetcompanionData()
        {
            return new CompanionData();
        }

        public void SetDirtyFlag()
        {
            // Marks the current set as modified. The flag is cleared again only by Save, Load or a
            // ResumeDirtyFlag that restores false.
            IsDirty = true;
        }

        /// <summary>
        /// Holds the state recorded by SuspendDirtyFlag until ResumeDirtyFlag writes it back. Calls
        /// do not nest: a second suspend overwrites the first.
        /// </summary>
        private bool _suspendedDirtyFlag;

        public void SuspendDirtyFlag()
        {
            _suspendedDirtyFlag = IsDirty;
        }

        /// <summary>
        /// Restores the recorded state, which undoes marks made in between, for example by
        /// SetDirtyFlag.
        /// </summary>
        public void ResumeDirtyFlag()
        {
            IsDirty = _suspendedDirtyFlag;
        }



        /// <summary>
        /// StatusReporter
        /// </summary>
        [Import(typeof(IStatusReporter))]
        public IStatusReporter StatusReporter
        {
            // Filled by composition. New, LoadAsync and SaveAsync report their status messages
            // through it.
            get;
            private set;
        }

        /// <summary>
        /// PolimagoSearchRibbonTab
        /// </summary>
        public RibbonTab PolimagoSearchRibbonTab
        {
            // Built by Present and removed from the main ribbon by Close.
            get;
            private set;
        }

        /// <summary>
        /// RegionManager
        /// </summary>
        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        public IRegionManager RegionManager
        {
            get;
            private set;
        }

        /// <summary>
        /// RegionViewRegistry
        /// </summary>
        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private IRegionViewRegistry RegionViewRegistry
        {
            get;
            set;
        }

        /// <summary>
        /// Info
        /// </summary>
        [Import("Teach.PolimagoSearch")]
        public IProjectInfo Info
        {
            // Imported under the same contract name the class itself is exported with.
            get;
            private set;
        }

        /// <summary>
        /// Catalog
        /// </summary>
        [Import]
        public System.ComponentModel.Composition.Hosting.AggregateCatalog Catalog
        {
            // Present builds its child composition container over this catalog.
            get;
            private set;
        }
    }
}
