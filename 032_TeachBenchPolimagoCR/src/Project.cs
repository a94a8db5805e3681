/*
 * Holds one Polimago sample image list and handles its whole life cycle. New builds the list from
 * a dialog, Load reads it from a file with a fallback importer, Save writes it back, and
 * ImportAsync and ExportAsync convert it from and to pairs of image and XML annotation files.
 * Present puts two views into Prism regions and adds a ribbon tab. Close takes them out again,
 * disposes the list and raises Closed. The Async wrappers run Load and Save on a worker thread
 * behind a progress overlay, and IsDirty stays true from construction until a Load or Save
 * succeeds.
 */
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Controls.Ribbon;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using Stemmer.Cvb;
using Stemmer.Cvb.SampleDatabase;
using TeachBench.Base;
using TeachBench.Base.Interactivity;
using TeachBench.Base.Progress;
using TeachBench.PolimagoCR.ViewModels;

namespace TeachBench.PolimagoCR
{
    using Views;

    /// <summary>
    /// Exported to MEF under a contract name with NonShared creation, so each import of this
    /// contract gets a new Project.
    /// </summary>
    [Export("Teach.PolimagoCR", typeof(IProject))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class Project : IProject, IDisposable
    {
        /// <summary>
        /// Contract name under which Present exports this instance into its child container, so
        /// that the composed views can import the current project.
        /// </summary>
        public const string CURRENTPROJECTNAME = "Teach.PolimagoCR.CurrentProject";

        #region Construction

        public Project()
        {
            // A fresh project counts as unsaved until Load or Save clears the flag.
            IsDirty = true;
            // Taken from the service locator here, because MEF sets imported properties only after
            // the constructor returns.
            StatusReporter = ServiceLocator.Current.GetInstance<IStatusReporter>();
        }

        /// <summary>
        /// Null until Load, New or the first successfully imported image in ImportAsync sets it.
        /// </summary>
        public SampleImageList CurrentSil { get; private set; }

        public RibbonTab PolimagoCRRibbonTab { get; private set; }

        /// <summary>
        /// Tries the native format first and falls back to the Manto importer. The result must be
        /// an image list, and only then are CurrentSil, LocationFolder and Name set and the dirty
        /// flag cleared.
        /// </summary>
        public void Load(string path)
        {
            SampleList sil = null;

            try
            {
                sil = SampleList.FromFile(path);
            }
            catch
            {
                // Reached on any exception from FromFile. An exception thrown by the importer
                // itself goes to the caller.
                sil = SampleClassificationImageList.ImportMantoSil(path);
            }

            var isil = sil as SampleImageList;

            // A list that loaded but is not an image list is disposed before the throw, so its
            // resources are released.
            if (isil == null)
            {
                if (sil != null)
                {
                    sil.Dispose();
                }

                throw new InvalidDataException(
                        string.Format(
                        Localization.GetString("PolimagoCR_Exception_InvalidFileType"),
                        path)
                );
            }

            // A path folder\set.sil gives LocationFolder "folder" and Name "set.sil", which Save
            // joins again.
            CurrentSil = isil;
            LocationFolder = Path.GetDirectoryName(path);
            Name = Path.GetFileName(path);
            IsDirty = false;
        }

        /// <summary>
        /// Load runs on a thread-pool thread. The progress overlay is hidden in finally even when
        /// loading throws, and the status line is reported only after success.
        /// </summary>
        public async Task LoadAsync(string path)
        {
            ProgressManager.Show();

            try
            {
                await Task.Run(() => Load(path));
            }
            finally
            {
                ProgressManager.Hide();
            }

            StatusReporter.ReportStatus(string.Format(Localization.GetString("PolimagoCR_Status_ProjectLoaded"), path));
        }

        /// <summary>
        /// LocationFolder and Name are set before the modal dialog opens, so after a cancel they
        /// keep the new values while CurrentSil is unchanged.
        /// </summary>
        public void New(string folder, string name)
        {
            LocationFolder = folder;
            Name = name;

            var view = ServiceLocator.Current.GetInstance<NewSilProjectView>();
            view.ShowDialog();

            if (!(view.DialogResult.GetValueOrDefault()))
            {
                throw new OperationCanceledException();
            }

            var viewModel = view.ViewModel as NewSilProjectViewModel;
            // Centres the feature window in the image with integer division. A 640 by 480 image
            // with a 64 by 32 window gives (288, 224).
            var imageCenter = new Point2D((viewModel.ImageWidth - viewModel.FeatureWindowWidth) / 2,
                                          (viewModel.ImageHeight - viewModel.FeatureWindowHeight) / 2);
            // Every new list uses 8-bit unsigned pixel data, whatever the dialog offers.
            var imageDataType = new SampleListImageDataType(
                                        new Size2D(viewModel.ImageWidth, viewModel.ImageHeight),
                                        viewModel.FeatureWindowDimension,
                                        DataTypes.Int8BppUnsigned,
                                        imageCenter,
                                        new Size2D(viewModel.FeatureWindowWidth, viewModel.FeatureWindowHeight),
                                        new Point2D(viewModel.FeatureWindowOriginX, viewModel.FeatureWindowOriginY));

            // String labels give a classification list and vector labels a regression list with
            // the chosen label dimension. Any other label type leaves CurrentSil as it was.
            switch (viewModel.LabelType)
            {
                case SilLabelType.Strings:
                    CurrentSil = new SampleClassificationImageList(imageDataType);
                    break;
                case SilLabelType.Vectors:
                    CurrentSil = new SampleRegressionImageList(imageDataType, viewModel.VectorLabelDimension);
                    break;
            }
        }

        /// <summary>
        /// Needs LocationFolder and Name to be set. The dirty flag is cleared only if the list
        /// saves without throwing.
        /// </summary>
        public void Save()
        {
            var filename = Path.Combine(LocationFolder, Name);
            CurrentSil.Save(filename);
            IsDirty = false;
        }

        /// <summary>
        /// Same pattern as LoadAsync. The file name is built again here only for the status
        /// message.
        /// </summary>
        public async Task SaveAsync()
        {
            ProgressManager.Show();

            try
            {
                await Task.Run(() => Save());
            }
            finally
            {
                ProgressManager.Hide();
            }

            var filename = Path.Combine(LocationFolder, Name);
            StatusReporter.ReportStatus(string.Format(Localization.GetString("PolimagoCR_Status_ProjectSaved"), filename));
        }

        public bool IsDirty
        {
            get;
            private set;
        }

        public string LocationFolder
        {
            get; set;
        }

        public string Name
        {
            get; set;
        }

        /// <summary>
        /// Only notifies subscribers. The actual teardown happens in Close.
        /// </summary>
        public void PrepareClose()
        {
            if (Closing != null)
            {
                Closing(this, EventArgs.Empty);
            }
        }

        public void Close()
        {
            // Views and the ribbon tab are removed before the list is disposed, and Closed is
            // raised last. The regions are null on a project that was never presented.
            if (ProjectLeftRegion != null)
            {
                // Present assigns both regions together, so checking the left region is enough to
                // know the detail region is set.
                ProjectLeftRegion.Remove(ClassesView);
                ProjectDetailRegion.Remove(ClassDetailView);
            }

            // The ribbon tab added by Present is taken off the main window's ribbon.
            var mainViewSrvc = ServiceLocator.Current.GetInstance<IMainView>();
            mainViewSrvc.Ribbon.Items.Remove(PolimagoCRRibbonTab);

            if (CurrentSil != null)
            {
                CurrentSil.Dispose();
            }

            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds a new classification list from every image file directly in the folder, each
        /// paired with an .xml annotation of the same base name. Errors in single files are
        /// collected and thrown as one Exception after all files are processed. An empty folder
        /// throws ArgumentException, and a cancel throws OperationCanceledException.
        /// </summary>
        public async Task ImportAsync(string folder)
        {
            var cancelImport = false;
            var ea = string.Empty;
            var xmlSerializer = new DataContractSerializer(typeof(TeachBench.Base.Serialization.InstanceData));

            ProgressIndicator progressIndicator;
            // The cancel callback only sets a flag. The loop checks it before each file, so a file
            // already being loaded completes first.
            ProgressManager.Show(() => cancelImport = true, out progressIndicator);

            try
            {
                SampleClassificationImageList sil = null;
                // GetFiles reads the folder once. Count and the foreach each run the Where filter
                // over that array.
                var images = Directory.GetFiles(folder).Where(p => CVBImageSources.IsImageFile(p));
                int i = 0;
                int cnt = images.Count();
                if (cnt <= 0)
                {
                    throw new ArgumentException(
                            string.Format(
                            Localization.GetString("PolimagoCRError_ImageImportFailedNoFiles"),
                            folder));
                }

                foreach (string f in images)
                {
                    if (cancelImport)
                    {
                        throw new OperationCanceledException();
                    }

                    try
                    {
                        progressIndicator.Message = Localization.GetString("Busy_Loading") +
                                                    ": " + Path.GetFileName(f);

                        // Only the image decoding runs on the worker thread. The annotation is
                        // read on the calling thread.
                        var image = await Task.Run(() => Image.FromFile(f));

                        TeachBench.Base.Serialization.InstanceData data;

                        // A missing or unreadable annotation throws here and is recorded like any
                        // other per-file failure. The image is then not added.
                        using (var sr = new StreamReader(Path.ChangeExtension(f, "xml")))
                        {
                            using (XmlReader reader = XmlReader.Create(sr))
                            {
                                data = (TeachBench.Base.Serialization.InstanceData)xmlSerializer.ReadObject(reader);
                            }
                        }

                        if (sil == null)
                        {
                            // The first successfully read annotation fixes the geometry of the
                            // whole new list, and later images are added against it. For example,
                            // Location (100, 80) with ExtentLeft -20 and ExtentTop -10 gives
                            // shiftIn (80, 70). ExtentRight 20 and ExtentBottom 10 then give
                            // shiftOut (20 + 20, 10 + 10) = (40, 20), width before height.
                            var shiftIn = new Point2D(((int)data.Location.LocationX) + data.Extent.ExtentLeft, ((int)data.Location.LocationY) + data.Extent.ExtentTop);
                            var shiftOut = new Size2D(data.Extent.ExtentRight + (Math.Abs(data.Extent.ExtentLeft)), data.Extent.ExtentBottom + (Math.Abs(data.Extent.ExtentTop)));
                            // The origin is relative to the feature window, as New() gives it.
                            var shiftCenter = new Point2D((int)data.Location.LocationX - shiftIn.X, (int)data.Location.LocationY - shiftIn.Y);
                                        
                            // Pixel size, plane count and data type of the first plane are also
                            // taken from the first image, so later images are added against its
                            // format.
                            var sdt = new SampleListImageDataType(
                                image.Size,
                                image.Planes.Count,
                                image.Planes[0].DataType,
                                shiftIn,
                                shiftOut,
                                shiftCenter);

                            sil = new SampleClassificationImageList(sdt);

                            // CurrentSil is replaced as soon as the first image succeeds. A later
                            // failure or cancel therefore leaves the partly filled list as the
                            // current one.
                            CurrentSil = sil;
                        }

                        // Images are grouped into classes by annotation name. A new name creates a
                        // class holding this image, and a known name adds the image to that class.
                        // Both extract the sample at (0, 0) in Center mode.
                        if (!sil.Classes.Any(x => x.Label == data.Name))
                        {
                            sil.Classes.Add(data.Name, image, new Point2D(0, 0), SampleExtractionMode.Center); 
                        }
                        else
                        {
                            sil.Classes.Where(x => x.Label == data.Name).FirstOrDefault().Add(image, new Point2D(0, 0), SampleExtractionMode.Center);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Each failure adds the file name and the error message, each followed by
                        // line breaks, to the collected text.
                        ea += string.Format(
                            Localization.GetString("PolimagoCRError_ImageImportFailedSingleFile"),
                                                Path.GetFileName(f) + Environment.NewLine,
                                                ex.Message + Environment.NewLine + Environment.NewLine);
                    }

                    finally
                    {
                        // Runs in finally, so failed files also advance the progress. With three
                        // files it shows 33, 66 and 100 through integer division.
                        progressIndicator.Value = ++i * 100 / cnt;
                    }
                }
                
            }
            finally
            {
                ProgressManager.Hide();
            }

            // Raised only after the overlay is hidden and every file has been tried.
            if (ea.Length != 0)
            {
                throw new Exception(ea);
            }
        }

        /// <summary>
        /// Writes every sample as Label_index.png plus an .xml annotation, then writes Export.emu.
        /// If anything fails or the export is cancelled, the user is asked whether to delete the
        /// files written so far, and the collected errors are then thrown as one Exception.
        /// </summary>
        public async Task ExportAsync(string folder)
        {
            var cancelExport = false;
            var ea = string.Empty;
            var xmlSerializer = new DataContractSerializer(typeof(TeachBench.Base.Serialization.InstanceData));
            List<string> createdFilesList = new List<string>();

            ProgressIndicator progressIndicator;
            ProgressManager.Show(() => cancelExport = true, out progressIndicator);

            try
            {
                var sil = CurrentSil as SampleClassificationImageList;

                var i = 0;
                var cnt = sil.Classes.Sum(c => c.Samples.Count);

                if (cnt == 0)
                {
                    // An empty list writes nothing, not even the emu file. The finally block still
                    // hides the progress overlay.
                    return; 
                }

                // The index width comes from the total sample count across all classes. For 250
                // samples, Log10 gives 2.39, so the width is 3 and fmt is "000".
                var decs =  (int)Math.Log10(cnt) + 1;
                var fmt = new string('0', decs);

                foreach (var c in sil.Classes)
                {
                    var j = 0;

                    foreach (var sample in c.Samples)
                    {
                        if (cancelExport)
                        {
                            throw new OperationCanceledException();
                        }

                        // Label "A" with j = 7 and fmt "000" gives "A_007". j restarts at zero for
                        // each class.
                        var cfile = c.Label + "_" + j.ToString(fmt);

                        try
                        {
                            progressIndicator.Message = Localization.GetString("Busy_Saving") + ": " + cfile + ".png";

                            var image = Path.Combine(folder, cfile + ".png");
                            // The path is recorded only after the save returns, so a file that
                            // failed to save is not in the list offered for deletion.
                            await Task.Run(() => sample.Save(image));

                            createdFilesList.Add(image);

                            // The location is the origin in image coordinates and the extents
                            // run from it (top, left, right, bottom), as ImportAsync reads them.
                            var offsetX = -sil.FeatureWindowOrigin.Y;
                            var offsetY = -sil.FeatureWindowOrigin.X;
                            var sizeX = sil.FeatureWindowSize.Width - sil.FeatureWindowOrigin.X;
                            var sizeY = sil.FeatureWindowSize.Height - sil.FeatureWindowOrigin.Y;

                            var data = new TeachBench.Base.Serialization.InstanceData(c.Label, new Point2Dd(sil.FeatureWindowLocation.X + sil.FeatureWindowOrigin.X, sil.FeatureWindowLocation.Y + sil.FeatureWindowOrigin.Y),
                                                                                       offsetX, offsetY,
                                                                                       sizeX, sizeY);

                            var xml = Path.Combine(folder, cfile + ".xml");
                            // Overwrites any existing file of the same name, writing UTF-8.
                            using (var sw = new StreamWriter(xml, false, Encoding.UTF8))
                            {
                                using (XmlWriter writer = XmlWriter.Create(sw, new XmlWriterSettings { Indent = true, NamespaceHandling = NamespaceHandling.OmitDuplicates, Encoding = Encoding.UTF8}))
                                {   

                                   xmlSerializer.WriteObject(writer, data);

                                }
                            }

                            createdFilesList.Add(xml);
                        }
                        catch (Exception ex)
                        {
                            ea += string.Format(
                                Localization.GetString("PolimagoCRError_ImageExportFailedSingleFile"),
                                                        cfile + ".png" + Environment.NewLine,
                                                        ex.Message + Environment.NewLine + Environment.NewLine);
                        }

                        finally
                        {
                            // Incremented in finally, so numbering advances even for failed
                            // samples. This keeps the names in step with SaveEmuFile, which
                            // numbers every sample.
                            ++j;
                            progressIndicator.Value = ++i * 100 / cnt;
                        }
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // A cancel is turned into collected error text, so it takes the same path as other
                // failures: emu file, delete prompt, then a thrown Exception.
                ea += ex.Message;
            }

            finally
            {
                ProgressManager.Hide();
            }

            
            // Runs even after errors or a cancel. A failure here is added to the collected text as
            // well.
            try
            {
                SaveEmuFile(folder);
            }
            catch (Exception ex)
            {
                ea += string.Format(
                        Localization.GetString("PolimagoCRError_ErrorCreatingEmuFile"),
                        ex.Message);
            }

            if (ea.Length != 0)
            {
                // Files are deleted only when the user answers Yes. Any deletion failure is shown
                // once in a message box, and the export errors are still thrown afterwards.
                if (DeleteCreatedFiles())
                {
                    var deleteError = false;

                    foreach (var f in createdFilesList)
                    {
                        try
                        {
                            File.Delete(f);
                        }
                        catch (Exception)
                        {
                            deleteError = true;
                        }
                    }

                    if (deleteError)
                    {
                        ServiceLocator.Current.GetInstance<IMessagePresenter>().ShowMessage(
                                    NotificationIcon.Error,
                                    Localization.GetString("PolimagoCRError_ImageExportDeleteCreatedFilesErrorHeader"),
                                    Localization.GetString("PolimagoCRError_ImageExportDeleteCreatedFilesErrorText")
                            );
                    }
                }

                throw new Exception(ea);
            }
        }

        /// <summary>
        /// Rebuilds the same Label_index names as ExportAsync, with the same width and the same
        /// order over classes and samples, and adds each .png name to an EmuFile for Export.emu in
        /// the folder. An empty list returns before the EmuFile is created.
        /// </summary>
        private void SaveEmuFile(string folder)
        {
            var sil = CurrentSil as SampleClassificationImageList;
            var cnt = sil.Classes.Sum(c => c.Samples.Count);

            if (cnt == 0)
            {
                return;
            }

            var decs = (int)Math.Log10(cnt) + 1;
            var fmt = new string('0', decs);

            var emuFile = new TeachBench.Base.EmuFile(folder + "//Export.emu");
            

            foreach (var c in sil.Classes)
            {
                var j = 0;

                foreach (var sample in c.Samples)
                {
                    var cfile = c.Label + "_" + j.ToString(fmt);
                    emuFile.AddImageFile(cfile + ".png");

                    j++;
                }
            }
        }

        /// <summary>
        /// Shows a Yes/No confirmation. Only Yes returns true; No, Cancel and any other result
        /// return false.
        /// </summary>
        private bool DeleteCreatedFiles()
        {
            var buttons = ButtonSet.Yes | ButtonSet.No;
            var cop = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();
            var dr = false;

            switch (
                    cop.ShowConfirmationDialog(Localization.GetString("PolimagoCRError_ImageExportConfirmDeleteCreatedFilesTitle"),
                                               Localization.GetString("PolimagoCRError_ImageExportConfirmDeleteCreatedFilesHeader"),
                                               Localization.GetString("PolimagoCRError_ImageExportConfirmDeleteCreatedFilesText"),
                                               null, buttons, ref dr)
                    )
            {
                case DialogResult.Yes:
                    return true;
                case DialogResult.No:
                    return false;
                case DialogResult.Cancel:
                default:
                    return false;
            }
        }
        #endregion

        #region Customization

        /// <summary>
        /// Imported from the shared MEF part, so every project uses the same region manager.
        /// </summary>
        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private IRegionManager RegionManager
        {
            get; set;
        }

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private IRegionViewRegistry RegionViewRegistry
        {
            get; set;
        }

        /// <summary>
        /// Created on the first Present and reused on later calls.
        /// </summary>
        public ClassesView ClassesView { get; private set; }

        public ClassDetailView ClassDetailView { get; private set; }

        public IRegion ProjectLeftRegion { get; private set; }
        public IRegion ProjectDetailRegion { get; private set; }
        
        /// <summary>
        /// Looks up the two named regions, composes the views through a child container over the
        /// imported catalog, and adds a newly created ribbon tab each time it runs. Each call also
        /// subscribes one more handler to the detail region's active views.
        /// </summary>
        public void Present()
        {
            ProjectLeftRegion = RegionManager.Regions["ProjectLeftRegion"];
            ProjectDetailRegion = RegionManager.Regions["ProjectDetailRegion"];

            // The child container draws on the catalog, so parts composed here can import this
            // project through CURRENTPROJECTNAME.
            var container = new CompositionContainer(Catalog);
            
            // Append project to service container for global availability.
            container.ComposeExportedValue(CURRENTPROJECTNAME, this);

            // Add Views to regions.
            if (ClassesView == null)
            {
                ClassesView = ProjectUtilities.ComposeAndAdd<ClassesView>(container, ProjectLeftRegion);
            }


            if (ClassDetailView == null)
            {
                ClassDetailView = ProjectUtilities.ComposeAndAdd<ClassDetailView>(container, ProjectDetailRegion);
            }

            // Create and add tab to ribbon.
            PolimagoCRRibbonTab = new RibbonTab()
            {
                Header = Localization.GetString("PolimagoCR_RibbonTabTitle"),
                KeyTip = Localization.GetString("PolimagoCR_RibbonTabKeyTip"),
                Tag = "Polimago Classification/Regression"
            };

            var mainViewSrvc = ServiceLocator.Current.GetInstance<IMainView>();

            mainViewSrvc.Ribbon.Items.Add(PolimagoCRRibbonTab);

            //Select tab when new project is created.
            PolimagoCRRibbonTab.IsSelected = true;

            // Raised after the tab is added and selected, but before the region handler below is
            // attached.
            OnPresented();

            //Insure PolimagoCR Ribbon is shown when PolimagoCR View is selected.
            ProjectDetailRegion.ActiveViews.CollectionChanged +=
                (s, e) =>
                {
                    // Whenever the class detail view becomes active again, the project's ribbon
                    // tab is selected along with it.
                    if (ProjectDetailRegion.ActiveViews.Contains(ClassDetailView))
                    {
                        PolimagoCRRibbonTab.IsSelected = true;
                    }
                };

            // The license check runs last, after the views and the tab are in place.
            LicenseWarning.HeuristicToolCheck("Polimago", "Polimago");
        }
        
        public event EventHandler Presented;

        protected void OnPresented()
        {
            if (Presented != null)
            {
                // Raised with null event arguments, not EventArgs.Empty, so handlers must not rely
                // on the argument.
                Presented(this, null);
            }
        }

        #endregion

        #region IProject

        /// <summary>
        /// Imported under the same contract name that this class is exported under.
        /// </summary>
        [Import("Teach.PolimagoCR")]
        public IProjectInfo Info { get; private set; }

        /// <summary>
        /// Importing the AggregateCatalog will trigger MEF to create one.
        /// This will be used to include other MEF controls in the 'Region'
        /// that are instantiated later using the MEF container.
        /// </summary>
        [Import]
        public AggregateCatalog Catalog { get; private set; }

        /// <summary>
        /// Set once in the constructor and used by LoadAsync and SaveAsync after their work
        /// completes.
        /// </summary>
        public IStatusReporter StatusReporter { get; private set; }

        public event EventHandler Closing;
        public event EventHandler Closed;

        /// <summary>
        /// Reports the type of the companion data that GetGetcompanionData creates.
        /// </summary>
        public Type GetCompanionDataType()
        {
            return typeof(TeachBench.PolimagoCR.CompanionData);
        }

        public ICompanionData GetGetcompanionData()
        {
            return new TeachBench.PolimagoCR.CompanionData();
        }

        #region IDirtible Members

        public void SetDirtyFlag()
        {
            IsDirty = true;
        }

        /// <summary>
        /// Holds IsDirty as it was at SuspendDirtyFlag, and ResumeDirtyFlag restores it. For
        /// example, if a clean project is suspended, marked dirty and then resumed, it is clean
        /// again. A second suspend overwrites the stored value, so calls do not nest.
        /// </summary>
        private bool _suspendedDirtyFlag;

        public void SuspendDirtyFlag()
        {
            _suspendedDirtyFlag = this.IsDirty;
        }

        public void ResumeDirtyFlag()
        {
            this.IsDirty = _suspendedDirtyFlag;
        }

        #endregion

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Delegates to Close, so disposing also removes the views and the tab, disposes the list
        /// and raises Closed.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion
    }
}
