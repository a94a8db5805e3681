/*
 * Manages one Minos training-set project inside a Prism and MEF shell. It owns the current
 * TrainingSet and can load it, create it, save it, import it from a folder of 8-bit images with
 * XML instance files, and export it back to numbered .mio and .xml files plus an .emu list. The
 * CurrentTrainingSet setter moves the image and model change subscriptions onto each new set, so
 * this project's own events keep firing for whichever set is current. Present must run before
 * Close: it fills the region properties, composes the views into them and adds the Minos ribbon
 * tab, which Close later removes. The dirty state lives on the training set itself, so IsDirty and
 * the suspend/resume pair need a current set.
 */
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Serialization = System.Xml.Serialization;
using Stemmer.Cvb;
using Stemmer.Cvb.Minos;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;
using TB = TeachBench.Base;
using TeachBench.Minos.Views;
using System.Collections.Generic;
using System.Windows.Controls.Ribbon;
using System.Windows;
using TeachBench.Base;
using TeachBench.Base.Interactivity;
using TeachBench.Base.Serialization;
using TeachBench.Base.Progress;
using static Stemmer.Cvb.Minos.TrainingSet;

namespace TeachBench.Minos
{
    /// <summary>
    /// MEF exports this as an IProject under the contract name Teach.Minos. NonShared means each
    /// import gets its own Project instance, and the container fills the [Import] properties at the
    /// end of the class when it composes that instance.
    /// </summary>
    [Export("Teach.Minos", typeof(IProject))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class Project : IProject
    {
        /// <summary>
        /// Contract name under which Present exports this instance into the container that composes
        /// the views.
        /// </summary>
        public const string CURRENTPROJECTNAME = "Teach.Minos.CurrentProject";

        public Project()
        {
        }

        #region Properties

        public TrainingSet CurrentTrainingSet
        {
            get { return _currentTrainingSet; }
            // The incoming value is dereferenced without a check, so null is not accepted. The
            // handlers are detached from the previous set first, so the old set no longer raises
            // this project's events.
            private set
            {
                if (!ReferenceEquals(_currentTrainingSet, null))
                {
                    _currentTrainingSet.ImageAdded -= TrainingSetImageCollectionChanged;
                    _currentTrainingSet.ImageRemoved -= TrainingSetImageCollectionChanged;
                    _currentTrainingSet.ModelAdded -= TrainingSetModelCollectionChanged;
                    _currentTrainingSet.ModelRemoved -= TrainingSetModelCollectionChanged;
                }

                _currentTrainingSet = value;
                _currentTrainingSet.ImageAdded += TrainingSetImageCollectionChanged;
                _currentTrainingSet.ImageRemoved += TrainingSetImageCollectionChanged;
                _currentTrainingSet.ModelAdded += TrainingSetModelCollectionChanged;
                _currentTrainingSet.ModelRemoved += TrainingSetModelCollectionChanged;
            }
        }

        private void TrainingSetModelCollectionChanged(object sender, EventArgs e)
        {
            OnModelCollectionChanged();
        }

        private void TrainingSetImageCollectionChanged(object sender, EventArgs e)
        {
            OnTrainingSetImageCollectionChanged(sender, e);
        }

        public event EventHandler ImageCollectionChanged;

        /// <summary>
        /// Subscribers see this project as the sender, not the training set that raised the change;
        /// only the original args are passed on.
        /// </summary>
        protected virtual void OnTrainingSetImageCollectionChanged(object sender, EventArgs e)
        {
            if (!ReferenceEquals(ImageCollectionChanged, null))
            {
                ImageCollectionChanged(this, e);
            }
        }

        public event EventHandler ModelCollectionChanged;

        protected virtual void OnModelCollectionChanged()
        {
            if (!ReferenceEquals(ModelCollectionChanged, null))
            {
                // Passes null rather than EventArgs.Empty, so handlers must not dereference the
                // args.
                ModelCollectionChanged(this, null);
            }
        }

        public class InstanceCollectionChangedEventArgs : EventArgs
        {
            public InstanceCollectionChangedEventArgs(TrainingSet.ModelInfo model)
            {
                Model = model;
            }

            public TrainingSet.ModelInfo Model { get; private set; }
        }

        public event EventHandler<InstanceCollectionChangedEventArgs> InstanceCollectionChanged;

        protected virtual void OnInstanceCollectionChanged(TrainingSet.ModelInfo model)
        {
            // The args are built even when no handler is attached; they carry the model whose
            // instances changed.
            InstanceCollectionChangedEventArgs e = new InstanceCollectionChangedEventArgs(model);
            if (!ReferenceEquals(InstanceCollectionChanged, null))
            {
                InstanceCollectionChanged(this, e);
            }
        }

        public ImagesView ImagesView { get; private set; }
        public ModelsView ModelsView { get; private set; }
        public ImageDetailView ImageDetailView { get; private set; }
        public ModelDetailView ModelDetailView { get; private set; }
        public StatusView StatusView { get; private set; }
        public Microsoft.Practices.Prism.Regions.IRegion ProjectTopRegion { get; private set; }
        public Microsoft.Practices.Prism.Regions.IRegion ProjectLeftRegion { get; private set; }
        public Microsoft.Practices.Prism.Regions.IRegion ProjectDetailRegion { get; private set; }
        public Microsoft.Practices.Prism.Regions.IRegion StatusRegion { get; private set; }
        #endregion
        #region Methods

        /// <summary>
        /// Splits path into LocationFolder and Name, so Save's Path.Combine rebuilds the same path.
        /// A freshly loaded set is marked clean.
        /// </summary>
        public void Load(string path)
        {
            CurrentTrainingSet = new TrainingSet(path);
            LocationFolder = System.IO.Path.GetDirectoryName(path);
            Name = System.IO.Path.GetFileName(path);
            IsDirty = false;
        }

        /// <summary>
        /// Runs Load on a pool thread while the progress display is shown. Hide runs on failure
        /// too, and the status line is written only after a successful load, because an exception
        /// leaves before it.
        /// </summary>
        public async Task LoadAsync(string path)
        {
            ProgressManager.Show();
            try
            {
                await Task.Run(() => { Load(path); });
            }
            finally
            {
                ProgressManager.Hide();
            }
            StatusReporter.ReportStatus(string.Format(TB.Localization.GetString("MinosStatus_ProjectLoaded"), path));
        }

        /// <summary>
        /// Starts an empty set in memory only. It is flagged dirty because nothing has been written
        /// to folder and name yet.
        /// </summary>
        public void New(string folder, string name)
        {
            CurrentTrainingSet = new TrainingSet();
            LocationFolder = folder;
            Name = name;
            IsDirty = true;
            StatusReporter.ReportStatus(TB.Localization.GetString("MinosStatus_NewProject"));
        }

        /// <summary>
        /// Writes to LocationFolder combined with Name; for example, folder D:\Sets with name Parts
        /// gives D:\Sets\Parts.
        /// </summary>
        public void Save()
        {
            var path = System.IO.Path.Combine(LocationFolder, Name);
            CurrentTrainingSet.Save(path);
            IsDirty = false;
        }

        /// <summary>
        /// Same pattern as LoadAsync: progress is hidden even on failure, and the status reports
        /// the recombined path only after a successful save.
        /// </summary>
        public async Task SaveAsync()
        {
            ProgressManager.Show();
            try
            {
                await Task.Run(() => { Save(); });
            }
            finally
            {
                ProgressManager.Hide();
            }
            var path = System.IO.Path.Combine(LocationFolder, Name);
            StatusReporter.ReportStatus(string.Format(TB.Localization.GetString("MinosStatus_ProjectSaved"), path));
        }

        /// <summary>
        /// Reads and writes the current set's IsModified flag and has no value of its own. Load,
        /// New or ImportAsync must have set a training set first.
        /// </summary>
        public bool IsDirty {
            get { return CurrentTrainingSet.IsModified; }
            private set { CurrentTrainingSet.IsModified = value; } }

        public string LocationFolder { get; set; }
        public string Name { get; set; }


        /// <summary>
        /// Only raises Closing, before Close tears the views down.
        /// </summary>
        public void PrepareClose()
        {
            Closing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Relies on Present having filled the region properties and MinosRibbonTab. Closed is
        /// raised only after the views and the ribbon tab are removed.
        /// </summary>
        public void Close()
        {
            ProjectTopRegion.Remove(ImagesView);
            ProjectLeftRegion.Remove(ModelsView);
            ProjectDetailRegion.Remove(ImageDetailView);
            ProjectDetailRegion.Remove(ModelDetailView);
            StatusRegion.Remove(StatusView);
            ServiceLocator.Current.GetInstance<IMainView>().Ribbon.Items.Remove(MinosRibbonTab);
            Closed?.Invoke(this, EventArgs.Empty);
        }
        private TrainingSet _currentTrainingSet;
        /// <summary>
        /// Dirty state stored by SuspendDirtyFlag and written back by ResumeDirtyFlag.
        /// </summary>
        private bool _suspendedDirtyFlag;

        /// <summary>
        /// Replaces the current set with one built from every image file in folder and its
        /// same-named .xml instance file. Failures of single files or instances are collected and
        /// thrown together after the loop, so the good parts stay imported. An empty folder or a
        /// cancel throws at once.
        /// </summary>
        public async Task ImportAsync(string folder)
        {
            ProgressIndicator pi;
            // Fallback for the finally block. Once the set is replaced below, this holds the new
            // set's own starting threshold instead.
            double correlationThreshold = CurrentTrainingSet?.CorrelationThreshold ?? 0.0;
            try
            {
                bool cancelImport = false;
                // The cancel callback only sets a flag, which the loop checks before each file.
                ProgressManager.Show(() => cancelImport = true, out pi);

                string exceptionMessages = "";
                // One serializer is reused for every companion XML file; each file holds an array
                // of instance records.
                var kdcs = new DataContractSerializer(typeof(TB.Serialization.InstanceData[]));
                var imageFiles = Directory.GetFiles(folder).Where(p => CVBImageSources.IsImageFile(p));
                int prog = 0;
                int files = imageFiles.Count();
                if (files <= 0) throw new ArgumentException(string.Format(TB.Localization.GetString("MinosError_ImageImportFailedNoFiles"), folder));
                CurrentTrainingSet = new TrainingSet();
                // This is read before the loop starts. If the folder holds no images, the throw
                // above skips this line, and the finally writes the existing training set's own
                // threshold back onto it.
                correlationThreshold = CurrentTrainingSet.CorrelationThreshold;
                // The threshold is held at zero while models and instances are added, and the
                // finally block writes the saved value back.
                CurrentTrainingSet.CorrelationThreshold = 0.0;
                foreach (var f in imageFiles)
                {
                    // Cancelling throws out of the whole import; images already added stay in the
                    // new set, and the threshold is still restored.
                    if (cancelImport) throw new OperationCanceledException();

                    try
                    {
                        pi.Message = TB.Localization.GetString("Busy_Loading") + ": " + System.IO.Path.GetFileName(f);
                        var fileImage = await Task.Run(() => { return Stemmer.Cvb.Image.FromFile(f); });
                        // Only single-plane images with 8 bits per pixel are accepted. For
                        // example, a three-plane colour image is rejected, and the rejection is
                        // recorded as this file's error.
                        if (fileImage.Planes.Count != 1 || fileImage.Planes[0].DataType.BitsPerPixel != 8)
                            throw new Exception(TB.Localization.GetString("MinosError_ImageFalseFormat"));
                        // The image is added before its XML file is read. If the XML is missing or
                        // unreadable, the image stays in the set without instances while the error
                        // is recorded.
                        CurrentTrainingSet.Images.Add(fileImage);
                        // The companion file shares the image's path with only the extension
                        // swapped, so part01.bmp pairs with part01.xml.
                        var xmlFileName = System.IO.Path.ChangeExtension(fileImage.FileName, "xml");
                        TB.Serialization.InstanceData[] ids;
                        using (var stringReader = new System.IO.StreamReader(xmlFileName))
                        using (var xmlReader = System.Xml.XmlReader.Create(stringReader))
                            ids = (TB.Serialization.InstanceData[])kdcs.ReadObject(xmlReader);

                        foreach (var iD in ids)
                        {
                            try
                            {
                                // The extent is read as offsets relative to the instance location,
                                // in the order left, top, right, bottom.
                                Stemmer.Cvb.Rect roi = new Stemmer.Cvb.Rect(iD.Extent.ExtentLeft, iD.Extent.ExtentTop, iD.Extent.ExtentRight, iD.Extent.ExtentBottom);
                                // The location is truncated to integers for the bounds check and
                                // for a new model's origin.
                                Point2D loc = new Point2D((int)iD.Location.LocationX, (int)iD.Location.LocationY);

                                // The offset box must contain the location itself: left and top at
                                // most zero, right and bottom at least zero. For example, left
                                // -10, right 10 passes, but left 5 fails.
                                if (roi.Right < 0 || roi.Left > 0 || roi.Top > 0 || roi.Bottom < 0)
                                    throw new SerializationException(TB.Localization.GetString("MinosError_LocationOutsideAOI"));

                                // The box around the integer location must lie fully inside the
                                // image. Right and bottom may reach at most width - 1 and height -
                                // 1, and the location plus the negative left or top offset must
                                // not go below zero.
                                if (loc.X + roi.Right >= fileImage.Width || loc.X + roi.Left < 0 ||
                                    loc.Y + roi.Bottom >= fileImage.Height || loc.Y + roi.Top < 0)
                                    throw new SerializationException(TB.Localization.GetString("MinosError_AOIOutOfBounds"));

                                // The first instance of a name, anywhere in the set, defines a new
                                // model from the image just added, using the integer location and
                                // the offset box. Later instances of that name only add a real
                                // instance at the unrounded location. For example, location 100.6
                                // gives a model origin of 100 but an instance at 100.6.
                                if (!CurrentTrainingSet.Models.Contains(iD.Name))
                                    CurrentTrainingSet.Models.Add(CurrentTrainingSet.Images[CurrentTrainingSet.Images.Count - 1], iD.Name, loc, roi);
                                else
                                {
                                    var trainedLoc = new Point2Dd(iD.Location.LocationX, iD.Location.LocationY);
                                    CurrentTrainingSet.Images[CurrentTrainingSet.Images.Count - 1].Instances.Add(iD.Name, real: true, location: ref trainedLoc);
                                }
                            }
                            catch (Exception ex)
                            {
                                // An instance failure is recorded with its XML file name and
                                // instance name, and the file's remaining instances are still
                                // processed.
                                exceptionMessages += string.Format(
                                    TB.Localization.GetString("MinosError_InstanceImportFailed"),
                                    System.IO.Path.GetFileName(xmlFileName) + Environment.NewLine,
                                    iD.Name + Environment.NewLine,
                                    ex.Message + Environment.NewLine + Environment.NewLine
                                );
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure for this file, such as a wrong format or a missing XML file,
                        // is recorded, and the loop goes on to the next file.
                        exceptionMessages += string.Format(
                            TB.Localization.GetString("MinosError_ImageImportFailedSingleFile"),
                            System.IO.Path.GetFileName(f) + Environment.NewLine,
                            ex.Message + Environment.NewLine + Environment.NewLine
                        );
                    }
                    finally { pi.Value = ++prog * 100 / files; }
                }

                // All collected messages are thrown as one exception, only after every file has
                // been tried.
                if (exceptionMessages.Length > 0) throw new Exception(exceptionMessages);
            }
            finally
            {
                ProgressManager.Hide();
                // Restores the saved threshold on whichever set is current at this point, whether
                // the import finished or threw.
                if (CurrentTrainingSet != null)
                {
                    CurrentTrainingSet.CorrelationThreshold = correlationThreshold;
                }
            }
        }

        /// <summary>
        /// Writes each image of the current set to folder as a zero-padded .mio file with a
        /// matching .xml of its instances, then an .emu list. On any error or cancel, the user may
        /// have the created files deleted, and the collected messages are thrown as one exception.
        /// </summary>
        public async Task ExportAsync(string folder)
        {
            bool cancelExport = false;
            // The cancel callback sets a flag that is checked before each image.
            ProgressManager.Show(() => cancelExport = true, out ProgressIndicator pi);
            var kdcs = new DataContractSerializer(typeof(TB.Serialization.InstanceData[]));
            // Tracks every .mio and .xml file written, so they can be removed if the export fails.
            List<string> createdFiles = new List<string>();
            string exceptionMessages = string.Empty;
            try
            {
                try
                {
                    int files = CurrentTrainingSet.Images.Count;
                    int prog = 0;

                    // With no images the method returns here. The finally hides the progress, and
                    // no files or .emu list are written.
                    if (files == 0) return;

                    // The pad width is the digit count of the image count. For example, 120 images
                    // give floor(log10 120) + 1 = 3 digits, so index 7 becomes 007.
                    int zeros = (int)Math.Log10(files) + 1;
                    var zeroString = new string('0', zeros);

                    foreach (var info in CurrentTrainingSet.Images)
                    {
                        if (cancelExport) throw new OperationCanceledException();
                        try
                        {
                            pi.Message = TB.Localization.GetString("Busy_Saving") + ": " + info.Index.ToString(zeroString) + ".mio";
                            var filePath = System.IO.Path.Combine(folder, info.Index.ToString(zeroString) + ".mio");
                            await Task.Run(() => info.Image.Save(filePath));
                            // The image file is recorded as soon as it exists, so it is deleted
                            // with the rest even if writing its XML then fails.
                            createdFiles.Add(filePath);

                            // Instances are sorted by model name, so the XML order does not follow
                            // the set's own order.
                            InstanceData[] instanceData = info.Instances.Select(ii => Project.InstanceInfoToInstanceData(ii)).OrderBy(id => id.Name).ToArray();
                            filePath = System.IO.Path.Combine(folder, info.Index.ToString(zeroString) + ".xml");
                            using (StreamWriter streamWriter = new StreamWriter(filePath, false, System.Text.Encoding.UTF8))
                            using (XmlWriter writer = XmlWriter.Create(streamWriter, new XmlWriterSettings { Indent = true, NamespaceHandling = NamespaceHandling.OmitDuplicates, Encoding = System.Text.Encoding.UTF8 }))
                            {
                                kdcs.WriteObject(writer, instanceData);
                            }
                            createdFiles.Add(filePath);
                        }
                        catch (Exception ex)
                        {
                            // A failed image is recorded, and the export continues with the next
                            // one.
                            exceptionMessages += string.Format(
                                TB.Localization.GetString("MinosError_ImageExportFailed"),
                                info.Index.ToString(zeroString) + Environment.NewLine,
                                ex.Message + Environment.NewLine + Environment.NewLine
                            );
                        }
                        finally { pi.Value = ++prog * 100 / files; }
                    }
                }
                catch (OperationCanceledException ex)
                {
                    // A cancel becomes a collected message, so it goes through the same delete
                    // prompt and final exception as other errors.
                    exceptionMessages += ex.Message;
                }
            }
            finally { ProgressManager.Hide(); }

            try
            {
                // The .emu list is written even after errors or a cancel, and a failure here is
                // collected too.
                SaveEmuFile(folder);
            }
            catch (Exception ex)
            {
                exceptionMessages += string.Format(TB.Localization.GetString("MinosError_ErrorCreatingEmuFile"), ex.Message);
            }

            if (exceptionMessages.Length > 0)
            {
                // Deletion happens only if the user confirms. Files that cannot be deleted produce
                // one warning for all of them, and the .emu file is not in the list.
                if (DeleteCreatedFiles())
                {
                    bool presentError = false;
                    foreach (string fileName in createdFiles)
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                            presentError = true;
                        }
                    }
                    if (presentError)
                    {
                        ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").ShowMessage(NotificationIcon.Warning, TB.Localization.GetString("MinosError_ImageExportDeleteCreatedFilesErrorHeader"), TB.Localization.GetString("MinosError_ImageExportDeleteCreatedFilesErrorText"));
                    }
                }

                // Thrown whether or not the files were deleted, so callers always see the
                // collected messages.
                throw new Exception(exceptionMessages);
            }
        }

        /// <summary>
        /// The location comes from the instance, while the extent comes from its model's feature
        /// window, so every instance of one model is written with the same box.
        /// </summary>
        static InstanceData InstanceInfoToInstanceData(TrainingSet.InstanceInfo instanceInfo)
        {
            return new InstanceData(
                instanceInfo.Model.Name,
                instanceInfo.Location,
                instanceInfo.Model.FeatureWindow.Top,
                instanceInfo.Model.FeatureWindow.Left,
                instanceInfo.Model.FeatureWindow.Right,
                instanceInfo.Model.FeatureWindow.Bottom
            );
        }

        private void SaveEmuFile(string folder)
        {
            // Only images of the most frequent size go into the list; images of any other size are
            // named in a warning instead.
            if (CurrentTrainingSet.Images.Count > 0)
            {
                // Groups the images by size and picks the largest group. On a tie the size seen
                // first wins, because GroupBy keeps first-appearance order and OrderByDescending
                // is stable. For example, sizes 640x480, 800x600, 640x480 give 640x480.
                Size2D mostCommonImageSize = (CurrentTrainingSet.Images.GroupBy(img => img.Image.Size).OrderByDescending(group => group.Count()).First()).Key;
                // Same padding rule as ExportAsync, so the listed names match the files written
                // there.
                var zeroString = new string('0', (int)Math.Log10(CurrentTrainingSet.Images.Count) + 1);
                
                var emuFile = new EmuFile(folder + "//Export.emu");
                foreach (var image in CurrentTrainingSet.Images.Where(img => img.Image.Size == mostCommonImageSize))
                {
                    emuFile.AddImageFile(image.Index.ToString(zeroString) + ".mio");
                }
                string wrongSizedImages = string.Join(Environment.NewLine, CurrentTrainingSet.Images.Where(img => img.Image.Size != mostCommonImageSize).Select(image => image.Index.ToString(zeroString) + ".mio"));
                if (wrongSizedImages.Length > 0)
                {
                    ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").ShowMessage(NotificationIcon.Warning, TB.Localization.GetString("MinosError_UnableToAddToEmuHeader"), TB.Localization.GetString("MinosError_UnableToAddToEmuText") + Environment.NewLine + wrongSizedImages);
                }
            }
        }
        /// <summary>
        /// Asks the user whether to delete the export's files. Only an explicit Yes returns true;
        /// No or any other result keeps the files.
        /// </summary>
        private bool DeleteCreatedFiles()
        {
            var buttonSet = TB.ButtonSet.YesNo;
            var confirmationPresenter = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();
            bool cancellationAction = false;
            var dialogResult = confirmationPresenter.ShowConfirmationDialog(
                TB.Localization.GetString("MinosError_ImageExportConfirmDeleteCreatedFilesTitle"),
                TB.Localization.GetString("MinosError_ImageExportConfirmDeleteCreatedFilesHeader"),
                TB.Localization.GetString("MinosError_ImageExportConfirmDeleteCreatedFilesText"),
                null,
                buttonSet,
                ref cancellationAction);

            switch (dialogResult)
            {
                case System.Windows.Forms.DialogResult.Yes:
                    return true;
                case System.Windows.Forms.DialogResult.No:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Must run before Close. Looks up the four shell regions by name, then composes into its
        /// region each view that does not exist yet, so a second call reuses the existing views.
        /// </summary>
        public void Present()
        {
            ProjectLeftRegion = RegionManager.Regions["ProjectLeftRegion"];
            ProjectTopRegion = RegionManager.Regions["ProjectTopRegion"];
            ProjectDetailRegion = RegionManager.Regions["ProjectDetailRegion"];
            StatusRegion = RegionManager.Regions["StatusRegion"];

            // A new container over the imported catalog gets this instance exported under
            // CURRENTPROJECTNAME, so the views composed from it can import this project.
            CompositionContainer container = new CompositionContainer(Catalog);
            AttributedModelServices.ComposeExportedValue<Project>(container, CURRENTPROJECTNAME, this);

            if (ImagesView == null)
            {
                ImagesView = ProjectUtilities.ComposeAndAdd<ImagesView>(container, ProjectTopRegion);
            }
            if (ModelsView == null)
            {
                ModelsView = ProjectUtilities.ComposeAndAdd<ModelsView>(container, ProjectLeftRegion);
            }
            if (ImageDetailView == null)
            {
                ImageDetailView = ProjectUtilities.ComposeAndAdd<ImageDetailView>(container, ProjectDetailRegion);
            }
            if (ModelDetailView == null)
            {
                ModelDetailView = ProjectUtilities.ComposeAndAdd<ModelDetailView>(container, ProjectDetailRegion);
            }
            if (StatusView == null)
            {
                StatusView = ProjectUtilities.ComposeAndAdd<StatusView>(container, StatusRegion);
            }

            // Add Minos RibbonTab:
            MinosRibbonTab = new RibbonTab()
            {
                Header = Application.Current.FindResource("Minos_RibbonTabTitle") as string,
                KeyTip = Application.Current.FindResource("Minos_RibbonTabKeyTip") as string,
                Tag = "Minos"
            };
            // The tab is added to the main view's ribbon here, and Close removes it again.
            ServiceLocator.Current.GetInstance<IMainView>().Ribbon.Items.Add(MinosRibbonTab);
            MinosRibbonTab.IsSelected = true;

            // Preselect first model for better instance detail view...
            if (CurrentTrainingSet.Models.Count != 0)
            {
                (ImagesView.DataContext as TeachBench.Minos.ViewModels.TrainingSetViewModel).SelectedModel = CurrentTrainingSet.Models[0];
            }

            // Presented is raised only after the views, the ribbon tab and the model preselection
            // are in place.
            OnPresented();

            // Select RibbonTab whenever an instance or model gets selected:
            ProjectDetailRegion.ActiveViews.CollectionChanged += (s, e) =>
            {
                // Whenever the detail region shows either detail view, the Minos tab is selected
                // again.
                if (ProjectDetailRegion.ActiveViews.Contains(ImageDetailView) || ProjectDetailRegion.ActiveViews.Contains(ModelDetailView))
                {
                    MinosRibbonTab.IsSelected = true;
                }
            };

            TB.LicenseWarning.HeuristicToolCheck("MinosNT", "Minos");
        }

        public event EventHandler Presented;

        /// <summary>
        /// Passes null as args, like OnModelCollectionChanged.
        /// </summary>
        protected void OnPresented()
        {
            if (!ReferenceEquals(Presented, null))
            {
                Presented(this, null);
            }
        }

        public event EventHandler Closing;

        public event EventHandler Closed;

        public Type GetCompanionDataType()
        {
            return typeof(CompanionData);
        }

        /// <summary>
        /// Returns a new CompanionData on each call, matching the type reported by
        /// GetCompanionDataType.
        /// </summary>
        public TeachBench.Base.ICompanionData GetGetcompanionData()
        {
            return new CompanionData();
        }

        public void SetDirtyFlag()
        {
            IsDirty = true;
        }

        /// <summary>
        /// Only takes a snapshot and does not stop later changes from marking the set dirty.
        /// ResumeDirtyFlag writes the snapshot back and discards any change made in between: a set
        /// that was clean at suspend is clean again after resume.
        /// </summary>
        public void SuspendDirtyFlag()
        {
            _suspendedDirtyFlag = IsDirty;
        }

        public void ResumeDirtyFlag()
        {
            IsDirty = _suspendedDirtyFlag;
        }

        #endregion

        #region Import
        [Import(typeof(IStatusReporter))]
        public IStatusReporter StatusReporter { get; private set; }

        public RibbonTab MinosRibbonTab { get; private set; }

        /// <summary>
        /// Shared policy, so this receives the shell's single region manager, whose regions Present
        /// looks up.
        /// </summary>
        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        public IRegionManager RegionManager { get; private set; }

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        IRegionViewRegistry RegionViewRegistry { get; set; }

        [Import("Teach.Minos")]
        public IProjectInfo Info { get; private set; }

        [Import]
        public AggregateCatalog Catalog { get; private set; }

        #endregion
    }

}
