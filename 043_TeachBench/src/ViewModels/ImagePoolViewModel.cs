/*
 * Manages a shared pool of images: plain processed images, mask images with a bit overlay, and
 * device-backed video images, together with their selection, per-image processor chains, saved
 * macros, folder import and export, and camera acquisition. Adding an image to Images selects it
 * through the collection handler. The SelectedImage setter then rewires the processor-change
 * handlers, switches the ribbon tab groups and calls UpdateProcessorRelatedBindings, which
 * re-raises every enablement property and command CanExecute. The constructor builds the commands,
 * but LoadImageProcessors must run before AddProcessor can ever be enabled, and
 * LoadMaskEditorTools before the mask-editor tool handlers, since both fill lookups those handlers
 * read. Acquisition runs as an awaited loop guarded by the volatile _acqRunning flag, which
 * StopAcq and any selection change clear.
 */
using HelixToolkit.Wpf.SharpDX;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;
using Stemmer.Cvb.Async;
using Stemmer.Cvb.Driver;
using Stemmer.Cvb.Utilities;
using Stemmer.Cvb.Wpf;
using Stemmer.Cvb.Wpf.BitOverlays;
using Stemmer.Cvb.Wpf.Controls;
using Stemmer.Cvb.Wpf.ImageEditorTools;
using Stemmer.Cvb.Wpf.MaskEditorTools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using TeachBench.Base;
using TeachBench.Base.Behaviors;
using TeachBench.Base.Interactivity;
using TeachBench.Base.Progress;
using TeachBench.Base.Regions;
using TeachBench.Base.ViewModels;
using TeachBench.ViewModels.MaskEditorTools;
using TeachBench.Views;
using Application = System.Windows.Application;
using Binding = System.Windows.Data.Binding;
using Clipboard = Stemmer.Cvb.Wpf.Clipboard;
using Stream = Stemmer.Cvb.Driver.Stream;

namespace TeachBench.ViewModels
{
    /// <summary>
    /// MEF exports this shared instance under its own type, as the "ImagePool" IImageProvider and
    /// as IBusyIndicator, so importers of any of these contracts get the same object.
    /// </summary>
    [Export, Export("ImagePool", typeof(IImageProvider)), Export(typeof(IBusyIndicator)), PartCreationPolicy(CreationPolicy.Shared)]
    public class ImagePoolViewModel : CommandNotificationObject, IImageProvider, IBusyIndicator, IPoolViewModel
    {
        #region //// Pool /////////////////////////////////////////////////////

        public string PoolName => "Image Pool";

        /// <summary>
        /// Looked up through the service locator on every access; because the part is shared, each
        /// lookup yields the same container-held instance.
        /// </summary>
        public static ImagePoolViewModel Current => ServiceLocator.Current.GetInstance<ImagePoolViewModel>();

        #endregion

        #region //// Commands /////////////////////////////////////////////////

        #region AddProcessor

        public ICommand AddProcessor { get; private set; }

        /// <summary>
        /// The name parameter is a processor ID, the CommandParameter set on the ribbon buttons in
        /// LoadImageProcessors. Selected mask images are deselected first. Each selected
        /// ProcessedImage then gets the processor appended after the last one in its chain, or on a
        /// RootImageProcessor over the original image when the chain is empty. Settings are asked
        /// for once, and the result image is recomputed.
        /// </summary>
        private void AddProcessor_Executed(string name)
        {
            // Resolved by the ID string as the export key; the same ID is the key of
            // _knownProcessors, which the CanExecute predicate checks first.
            IProcessor<Image, ImageFormat> proc = ServiceLocator.Current.GetInstance<IProcessor<Image, ImageFormat>>(name);

            // Show message when there are mask images selected
            IEnumerable<BitOverlayImage> maskImages = SelectedImages.OfType<BitOverlayImage>();
            // maskImages is a lazy query over the current selection, so Count() and the foreach
            // below each evaluate it again against IsSelected.
            if (maskImages.Count() > 0)
            {
                var confirmPresenter = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();

                // The setting is passed to the dialog by ref, and whatever value the dialog leaves
                // there is written back below. When the setting is false, no dialog appears and
                // result stays OK.
                bool dontShowAgain = Properties.Settings.Default.ShowMaskImageSelectedWarning;

                DialogResult result = DialogResult.OK;
                if (dontShowAgain)
                {
                    result = confirmPresenter.ShowConfirmationDialog(
                        Localization.GetString("ImagePool_MaskImageSelected_Title"),
                        Localization.GetString("ImagePool_MaskImageSelected_Header"),
                        Localization.GetString("ImagePool_MaskImageSelected_Text"),
                        null,
                        ButtonSet.OK,
                        ref dontShowAgain);
                }

                // OK, whether clicked or implied by a skipped dialog, deselects the masks and
                // continues; any other result leaves the whole command without changes.
                if (result == DialogResult.OK)
                {
                    Properties.Settings.Default.ShowMaskImageSelectedWarning = dontShowAgain;

                    foreach (var mask in maskImages)
                    {
                        mask.IsSelected = false;
                    }
                }
                else
                {
                    return;
                }
            }

            // showSettingsDialog ends up meaning "settings confirmed". Trace for three selected
            // images and a processor with settings: the first image shows the dialog and a confirm
            // sets it true. The second and third take the else branch, which keeps it true, so
            // they get clones without a dialog. For a processor without settings the else branch
            // confirms at once.
            bool showSettingsDialog = false;
            bool firstImage = true;

            foreach (ProcessedImage image in SelectedImages.OfType<ProcessedImage>())
            {
                // Each image gets its own processor: the first the resolved one, the others a copy
                // of it (with the settings confirmed for the first), since a processor has one
                // parent.
                var imageProc = firstImage ? proc : (IProcessor<Image, ImageFormat>)proc.Clone();
                firstImage = false;
                bool autoProcess = image.AutoProcess;

                // AutoProcess is off while the chain changes, and UpdateResultImage is called
                // explicitly instead. The original flag is restored on cancel as well as after the
                // update; an exception skips only the add and update, not the restore.
                image.AutoProcess = false;
                // The new processor takes its input from the chain's current last processor, so
                // the chain grows at the end.
                if (image.Processors.Count > 0)
                {
                    var lastProcessor = image.Processors.Last();
                    imageProc.ParentProcessor = lastProcessor;
                }
                else
                {
                    imageProc.ParentProcessor = new RootImageProcessor(image.OriginalImage);
                }

                try
                {
                    // Only the first image with settings can reach the dialog; once confirmed,
                    // later images skip it.
                    if (!showSettingsDialog && imageProc.HasSettings)
                    {
                        showSettingsDialog = ShowProcessEdit(imageProc) == true;
                    }
                    else
                    {
                        showSettingsDialog = true;
                    }

                    if (!showSettingsDialog)
                    {
                        image.AutoProcess = autoProcess;
                        // Cancelling can only happen on the first image, before anything was
                        // added, so the return leaves every selected image unchanged.
                        return;
                    }

                    image.Processors.Add(imageProc);
                    image.UpdateResultImage();
                }
                catch (Exception e)
                {
                    // A failure in one image is reported and the loop goes on with the next image.
                    ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView")
                        .ShowMessage(NotificationIcon.Error, Localization.GetString("ImagePool_ImageProcessorError"), e.Message);
                }
                OnPropertyChanged(() => ProvidedImage);

                // Forced so the bindings refresh even while an acquisition loop is running.
                UpdateProcessorRelatedBindings(true);

                image.AutoProcess = autoProcess;
            }
        }

        #endregion

        #region CloseStackEditor

        public ICommand CloseStackEditor { get; private set; }

        private void StackPopupClose_Executed()
        {
            // Going through the property setter also ends deferred processing on the selected
            // image and reactivates the editor view.
            IsStackEditorPopupVisible = false;
        }

        #endregion

        #region ImageEditorChangeTool

        /// <summary>
        /// Owned by ImageEditor; its handler is a class-level binding for all ImageEditor
        /// instances, registered in InitializeCommandBindings.
        /// </summary>
        public static readonly RoutedCommand ImageEditorChangeToolCommand =
            new RoutedCommand("ImageEditorChangeTool", typeof(ImageEditor));

        #endregion

        #region ClearOverlay

        public static readonly RoutedCommand ClearOverlay =
            new RoutedCommand("ImagePoolMaskEditorClearOverlay", typeof(ImagePoolViewModel));

        private void ClearOverlay_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Clears the whole overlay of ProvidedImage, which is the first selected image's
            // display image, by filling its full bounds in Clear mode.
            OverlayBitDrawer.FillRectangle(ProvidedImage, OverlayBitDrawMode.Clear, ProvidedImage.Bounds);
        }

        private void ClearOverlay_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled whenever any image is selected.
            e.CanExecute = SelectedImage != null;
        }

        #endregion

        #region CloneImage

        public ICommand CloneImage { get; private set; }

        private void CloneImage_Executed()
        {
            // The clone goes through AddImage, so it becomes a mask entry if the clone has an
            // overlay mask, and the collection handler makes it the new selection.
            AddImage(SelectedImage.DisplayImage.Clone());
        }

        #endregion

        #region DeleteMacro

        public ICommand DeleteMacro { get; private set; }

        /// <summary>
        /// The index is 1-based, so 1 removes the first macro. The save button properties are
        /// re-raised because removing one can bring the list back under the five-macro limit.
        /// </summary>
        private void DeleteMacro_Executed(object index)
        {
            MacroList.RemoveAt((int)index - 1);
            OnPropertyChanged(() => IsSaveMacroButtonEnabled);
            OnPropertyChanged(() => SaveMacroButtonToolTip);
        }

        #endregion

        #region DeleteProcessor

        public ICommand DeleteProcessor { get; private set; }

        /// <summary>
        /// Expects a ProcessedImage selection and a processor index inside its chain;
        /// IsDeleteProcessorEnabled carries the index part of that condition.
        /// </summary>
        private void DeleteProcessor_Executed()
        {
            ProcessedImage image = SelectedImage as ProcessedImage;
            image.Processors.RemoveAt(SelectedProcessorIndex);
            OnPropertyChanged(() => ProvidedImage);

            UpdateProcessorRelatedBindings(true);
        }

        public bool IsDeleteProcessorEnabled
        {
            // Checks only that some processor row is selected; -1 means none.
            get { return SelectedProcessorIndex >= 0; }
        }

        #endregion

        #region ClearProcessors

        public ICommand ClearProcessors { get; private set; }

        private void ClearProcessors_Executed()
        {
            ProcessedImage image = SelectedImage as ProcessedImage;
            image.Processors.Clear();
            OnPropertyChanged(() => ProvidedImage);

            UpdateProcessorRelatedBindings(true);
        }

        public bool IsClearProcessorsEnabled
        {
            get
            {
                ProcessedImage image = SelectedImage as ProcessedImage;
                // Needs a processed image with at least one processor; for no selection or a
                // mask-only selection it is false.
                return image != null && image.Processors.Count > 0;
            }
        }

        #endregion

        #region EditProcessor

        public ICommand EditProcessor { get; private set; }

        private void EditProcessor_Executed()
        {
            ImageProcessorSettingsViewModel model = ServiceLocator.Current.GetInstance<ImageProcessorSettingsViewModel>();
            // The settings view model is told which processor of the chain to edit by its index.
            model.EditedProcessorIndex = SelectedProcessorIndex;

            // The stack popup is hidden while the edit interaction is raised and restored in the
            // finally block, even when Raise throws. Hiding it through the setter also clears
            // deferred processing and reactivates the editor view.
            bool previousPopupState = IsStackEditorPopupVisible;

            try
            {
                if (previousPopupState)
                {
                    IsStackEditorPopupVisible = false;
                }

                ((InteractionRequest<CancelableConfirmation>)EditProcessorRequest).Raise(new CancelableConfirmation { Content = model });
                OnPropertyChanged(() => ProvidedImage);

                UpdateProcessorRelatedBindings(true);
            }
            finally
            {
                if (previousPopupState)
                {
                    IsStackEditorPopupVisible = true;
                }
            }
        }

        public bool IsEditProcessorEnabled
        {
            get
            {
                ProcessedImage image = SelectedImage as ProcessedImage;
                // All four checks must hold: a processed image, a selected row, an index inside
                // the chain, and a processor with settings. The order keeps the indexer from being
                // reached with an out-of-range index.
                return image != null
                    && SelectedProcessorIndex >= 0
                    && SelectedProcessorIndex < image.Processors.Count
                    && image.Processors[SelectedProcessorIndex].HasSettings;
            }
        }

        #endregion

        #region ExecuteMacro

        public ICommand ExecuteMacro { get; private set; }

        /// <summary>
        /// The index is 1-based. The macro flags and whether any selected image already has
        /// processors decide the behaviour. If both modes are allowed: with processors, Yes
        /// overwrites, No appends and Cancel aborts; without processors it overwrites silently. If
        /// only overwrite is allowed, it asks only when processors exist. If only append is
        /// allowed, it always asks. If neither is allowed, it appends without a prompt.
        /// </summary>
        private void ExecuteMacro_Executed(object index)
        {
            MacroString macro = MacroList[(int)index - 1];
            ApplyMacroBehaviour behaviour = ApplyMacroBehaviour.Append;

            // Only ProcessedImage items in the selection count; mask or other entries are ignored.
            bool imagesHaveProcessors = SelectedImages.OfType<ProcessedImage>().Any(i => i.Processors.Count > 0);

            if (macro.CanMacroOverwrite && macro.CanMacroAppend)
            {
                if (imagesHaveProcessors)
                {
                    var confirmPresenter = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();

                    bool dontShowAgain = false;
                    DialogResult result = confirmPresenter.ShowConfirmationDialog(
                        Localization.GetString("ImagePool_ApplyProcessorChainDialogTitle"),
                        Localization.GetString("ImagePool_ApplyProcessorChainDialogHeader"),
                        Localization.GetString("ImagePool_ApplyProcessorChainDialogText"),
                        null,
                        ButtonSet.YesNoCancel,
                        ref dontShowAgain);

                    if (result == DialogResult.Yes)
                    {
                        behaviour = ApplyMacroBehaviour.Overwrite;
                    }
                    else if (result == DialogResult.No)
                    {
                        behaviour = ApplyMacroBehaviour.Append;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    behaviour = ApplyMacroBehaviour.Overwrite;
                }
            }
            else if (macro.CanMacroOverwrite)
            {
                if (imagesHaveProcessors)
                {
                    var confirmPresenter = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();

                    bool dontShowAgain = false;
                    if (confirmPresenter.ShowConfirmationDialog(
                            Localization.GetString("ImagePool_ApplyProcessorChainDialogTitle"),
                            Localization.GetString("ImagePool_ApplyProcessorChainOverwriteDialogHeader"),
                            Localization.GetString("ImagePool_ApplyProcessorChainOverwriteDialogText"),
                            null,
                            ButtonSet.YesNo,
                            ref dontShowAgain) == DialogResult.Yes)
                    {
                        behaviour = ApplyMacroBehaviour.Overwrite;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    behaviour = ApplyMacroBehaviour.Overwrite;
                }
            }
            else if (macro.CanMacroAppend)
            {
                var confirmPresenter = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();

                bool dontShowAgain = false;
                if (confirmPresenter.ShowConfirmationDialog(
                        Localization.GetString("ImagePool_ApplyProcessorChainDialogTitle"),
                        Localization.GetString("ImagePool_ApplyProcessorChainAppendDialogHeader"),
                        Localization.GetString("ImagePool_ApplyProcessorChainAppendDialogText"),
                        null,
                        ButtonSet.YesNo,
                        ref dontShowAgain) == DialogResult.Yes)
                {
                    behaviour = ApplyMacroBehaviour.Append;
                }
                else
                {
                    return;
                }
            }

            // The same serialized chain is applied to every selected processed image with the
            // chosen behaviour.
            foreach (ProcessedImage img in SelectedImages.OfType<ProcessedImage>())
            {
                img.SetSerializedProcessors(macro.XMLString, behaviour);
            }
        }

        #endregion

        #region MacroList

        /// <summary>
        /// Holds at most five macros in practice, because SaveMacro is disabled once five exist.
        /// </summary>
        private ObservableCollection<MacroString> _makroList = new ObservableCollection<MacroString>();
        public ObservableCollection<MacroString> MacroList
        {
            get
            {
                return _makroList;
            }
            private set
            {
                _makroList = value;
            }
        }

        #endregion

        #region ImportImagePool

        public ICommand ImportImagePoolCommand { get; private set; }

        /// <summary>
        /// Loads every top-level file of the chosen folder on a pool thread and skips files
        /// Image.FromFile cannot read. It then asks, if the pool is not empty, whether to replace
        /// the existing images: Yes removes them all first, and No appends. The progress indicator
        /// is hidden in the finally block whatever happens.
        /// </summary>
        public async Task ImportImagePool()
        {
            using (var fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        ProgressManager.Show();

                        // Filled only inside the background task and read only after it completes,
                        // so the list is never touched from two threads at once.
                        var images = new List<Image>();

                        await Task.Run(() =>
                            {
                                foreach (string filePath in Directory.GetFiles(fbd.SelectedPath))
                                {
                                    try
                                    {
                                        // Directory.GetFiles without a pattern lists only the
                                        // folder's own files, not its subfolders. Any file that
                                        // fails to load, such as a text file, is dropped by the
                                        // empty catch.
                                        images.Add((Image)Image.FromFile(filePath));
                                    }
                                    catch
                                    {
                                    }
                                }
                            });

                        IStatusReporter reporter = ServiceLocator.Current.GetInstance<IStatusReporter>();

                        if (images.Count > 0)
                        {
                            if (Images.Count > 0)
                            {
                                IConfirmationPresenter confirm = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();
                                bool dontShowAgain = false;
                                DialogResult result = confirm.ShowConfirmationDialog(
                                    Localization.GetString("ImagePool_ImportImagePool_ExistingImages_Title"),
                                    Localization.GetString("ImagePool_ImportImagePool_ExistingImages_Title"),
                                    Localization.GetString("ImagePool_ImportImagePool_ExistingImages_Message"),
                                    null,
                                    ButtonSet.YesNo,
                                    ref dontShowAgain);

                                if (result == DialogResult.Yes)
                                {
                                    // Iterates a snapshot array because RemovePoolImage removes
                                    // from Images during the loop.
                                    foreach (IImagePoolImage image in Images.ToArray())
                                    {
                                        RemovePoolImage(image);
                                    }
                                }
                            }

                            foreach (Image img in images)
                            {
                                // Each add selects the new image through the collection handler,
                                // so the last imported file ends up selected.
                                AddImage(img);
                            }

                            reporter.ReportStatus(string.Format(Localization.GetString("ImagePool_ImportImagePool_ImportedImages"), images.Count));
                        }
                        else
                        {
                            reporter.ReportStatus(Localization.GetString("ImagePool_ImportImagePool_NoCompatibleImages"));
                        }
                    }
                    finally
                    {
                        ProgressManager.Hide();
                    }
                }
            }
        }

        #endregion

        #region ExportImagePool

        public ICommand ExportImagePoolCommand { get; private set; }

        /// <summary>
        /// Writes the display image of every pool entry into the chosen folder on a pool thread,
        /// then reports how many saves succeeded.
        /// </summary>
        public async Task ExportImagePool()
        {
            using (var fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        ProgressManager.Show();

                        int exportedImages = 0;

                        await Task.Run(() =>
                        {
                            int nextFileNumber = 0;
                            foreach (IImagePoolImage img in Images)
                            {
                                try
                                {
                                    string filePath;
                                    if (string.IsNullOrEmpty(img.Path) || !ImageSourceCreator.IsImageFile(img.Path))
                                    {
                                        // Unnamed images, generated ones ("Image1") and device
                                        // images get numbered names such as Image_000.bmp.
                                        // The counter advances for every image, including failures
                                        // and named ones, so numbers can have gaps.
                                        filePath = Path.Combine(fbd.SelectedPath, "Image_" + nextFileNumber.ToString("000") + ".bmp");
                                    }
                                    else
                                    {
                                        filePath = Path.Combine(fbd.SelectedPath, Path.GetFileName(img.Path));
                                    }

                                    // A failed save falls into the empty catch and is not counted,
                                    // but the finally block still advances the file number.
                                    img.DisplayImage.Save(filePath);
                                    exportedImages++;
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    nextFileNumber++;
                                }
                            }
                        });

                        IStatusReporter reporter = ServiceLocator.Current.GetInstance<IStatusReporter>();
                        // The reported count includes only images whose Save returned without
                        // throwing.
                        reporter.ReportStatus(string.Format(Localization.GetString("ImagePool_ExportImagePool_ExportedImages"), exportedImages));
                    }
                    finally
                    {
                        ProgressManager.Hide();
                    }
                }
            }
        }

        #endregion

        #region MoveProcessorDown

        public ICommand MoveProcessorDown { get; private set; }

        private void MoveProcessorDown_Executed()
        {
            ProcessedImage image = SelectedImage as ProcessedImage;
            // With SelectedProcessorIndex 1 in a three-processor chain, the processor moves to
            // position 2. The refresh is not forced, so it is skipped while acquisition runs.
            image.Processors.Move(SelectedProcessorIndex, SelectedProcessorIndex + 1);
            OnPropertyChanged(() => ProvidedImage);

            UpdateProcessorRelatedBindings();
        }

        public bool IsMoveProcessorDownEnabled
        {
            get
            {
                ProcessedImage image = SelectedImage as ProcessedImage;
                if (image == null || SelectedProcessorIndex < 0)
                {
                    return false;
                }

                int count = image.Processors.Count;
                // For a chain of 3, indices 0 and 1 can move down and index 2, the last one,
                // cannot.
                return SelectedProcessorIndex < count - 1;
            }
        }

        #endregion

        #region MoveProcessorUp

        public ICommand MoveProcessorUp { get; private set; }

        private void MoveProcessorUp_Executed()
        {
            ProcessedImage image = SelectedImage as ProcessedImage;
            // Moves the processor one place toward the front of the chain;
            // IsMoveProcessorUpEnabled requires the index to be above 0.
            image.Processors.Move(SelectedProcessorIndex, SelectedProcessorIndex - 1);
            OnPropertyChanged(() => ProvidedImage);

            UpdateProcessorRelatedBindings();
        }

        public bool IsMoveProcessorUpEnabled
        {
            // Index 0 is already first, so only indices greater than 0 enable moving up.
            get { return SelectedImage is ProcessedImage && SelectedProcessorIndex > 0; }
        }

        #endregion

        #region SaveMacroButton

        public ICommand SaveMacro { get; private set; }

        private void SaveMacro_Executed()
        {
            var image = (SelectedImage as ProcessedImage);
            // Serializes the selected processed image's current chain. The view model is handed to
            // the MacroString, and UpdateProcessorRelatedBindings later asks each macro to
            // recompute UpdateCanMacroExecute.
            MacroList.Add(new MacroString(image.GetSerializedProcessors(), this));
            OnPropertyChanged(() => IsSaveMacroButtonEnabled);
            OnPropertyChanged(() => SaveMacroButtonToolTip);
        }

        /// <summary>
        /// Limits the list to five macros; the tooltip below switches text at the same limit.
        /// </summary>
        public bool IsSaveMacroButtonEnabled { get { return MacroList.Count < 5; } }

        public string SaveMacroButtonToolTip
        {
            get
            {
                if (MacroList.Count < 5)
                {
                    return Localization.GetString("ImagePool_ProcessorStackPopUpSaveMacro");
                }
                else
                {
                    return Localization.GetString("ImagePool_ProcessorStackPopUpSaveMacroDisabled");
                }
            }
        }

        #endregion

        #region RemoveSelectedPoolImagesCommand

        public ICommand RemoveSelectedPoolImagesCommand { get; private set; }

        public void RemoveSelectedPoolImages()
        {
            // ToList takes a snapshot because SelectedImages is a lazy query over Images, which
            // RemovePoolImage changes.
            foreach (IImagePoolImage img in SelectedImages.ToList())
            {
                RemovePoolImage(img);
            }
        }

        #endregion

        #region DeletePoolImageCommand

        public ICommand RemovePoolImageCommand { get; private set; }

        public void RemovePoolImage(IImagePoolImage img)
        {
            // The removal fires the collection handler, which unsubscribes the image's
            // IsSelectedChanged event.
            Images.Remove(img);

            if (img is IDisposable)
            {
                // Disposal is queued on the UI dispatcher at Background priority, so it runs after
                // the pending dispatcher work of higher priority that the removal triggers, such
                // as binding updates.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => (img as IDisposable).Dispose()),
                    DispatcherPriority.Background);
            }
        }

        #endregion

        #region ShowEditor

        public ICommand ShowEditorCommand { get; private set; }

        private void ShowEditor()
        {
            // Both the region and the view are looked up lazily and cached by the properties near
            // the end of the class.
            ProjectDetailRegion.Activate(ImagePoolEditorView);
        }

        #endregion

        #region IsStackEditorPopupVisible

        private bool _stackEditorPopupVisible = false;

        public bool IsStackEditorPopupVisible
        {
            get
            {
                // The getter reports false while the application is busy but keeps the stored
                // value. The IsApplicationBusy setter re-raises this property, so the popup comes
                // back when the busy state ends.
                return _stackEditorPopupVisible && !IsApplicationBusy;
            }
            set
            {
                // Runs only on a real change. Hiding the popup switches a deferred image back to
                // automatic processing, which starts an update if its result is dirty, and
                // reactivates the editor view.
                if (SetProperty(ref _stackEditorPopupVisible, value, nameof(IsStackEditorPopupVisible)))
                {
                    if (!value)
                    {
                        if (IsProcessingDeferred)
                        {
                            IsProcessingDeferred = false;
                        }

                        ShowEditor();
                    }
                }
            }
        }

        #endregion

        #region IsStackButtonEnabled

        public bool IsStackButtonEnabled
        {
            get
            {
                // A multiple selection disables the stack button, because the stack editor works
                // on one image's chain.
                if (SelectedImages.Count() > 1)
                {
                    return false;
                }

                ProcessedImage image = SelectedImage as ProcessedImage;
                return image != null && image.Processors.Count > 0;
            }
        }

        #endregion

        #region ShowStackEditor

        public ICommand ShowStackEditor { get; private set; }

        private void ShowStackEditor_Executed()
        {
            ProcessedImage image = SelectedImage as ProcessedImage;
            if (image == null)
            {
                return;
            }
            if (image.Processors.Count > 0)
            {
                IsStackEditorPopupVisible = true;
            }
        }

        #endregion

        #region Snapshot

        public ICommand SnapshotCommand { get; private set; }

        /// <summary>
        /// The guard also stops a second snapshot while one is still in progress, since the button
        /// stays disabled until the finally block.
        /// </summary>
        private async void Snapshot_Executed()
        {
            if (!MenuHomeAcqSnapshot.IsEnabled)
            {
                return; // Guard necessary when triggered by keyboard shortcut
            }

            try
            {
                MenuHomeAcqSnapshot.IsEnabled = false;
                MenuHomeAcqStart.IsEnabled = false;

                VideoProcessedImage vidImage = SelectedImage as VideoProcessedImage;
                if (vidImage != null)
                {
                    // HandleAcquisition disposes the returned frame at once. A timeout only
                    // reports a status message, and for other errors the user's continue answer is
                    // not used here.
                    await HandleAcquisition(() => vidImage.Stream.GetTimedSnapshotAsync(AcquisitionTimeout));
                }
            }
            finally
            {
                MenuHomeAcqSnapshot.IsEnabled = true;
                MenuHomeAcqStart.IsEnabled = true;
            }
        }

        #endregion

        #region ToggleAcquisition

        /// <summary>
        /// Starts acquisition if no loop is running and otherwise only clears the flag; nothing
        /// happens unless a video image is selected.
        /// </summary>
        public async Task ToggleAcqAsync()
        {
            if (SelectedImage is VideoProcessedImage)
            {
                if (!_acqRunning)
                {
                    await StartAcq_Executed();
                }
                else
                {
                    StopAcq_Executed();
                }
            }
        }

        #endregion

        #region StartAcq

        public ICommand StartAcqCommand { get; private set; }

        /// <summary>
        /// Runs the acquisition loop on the calling context, awaiting one frame per pass with
        /// AcquisitionTimeout. The loop ends when _acqRunning is cleared by StopAcq or a selection
        /// change, or when HandleAcquisition returns false because the user declined to continue
        /// after an error. The stream is stopped in the inner finally block, and the ribbon buttons
        /// are restored in the outer one.
        /// </summary>
        private async Task StartAcq_Executed()
        {
            try
            {
                MenuHomeAcqSnapshot.IsEnabled = false;
                MenuHomeAcqStart.IsVisible = false;
                MenuHomeAcqStop.IsVisible = true;

                var vidImage = SelectedImage as VideoProcessedImage;
                if (vidImage != null)
                {
                    // Set before the stream starts; the SelectedImage setter clears it, so
                    // choosing another image ends the loop after the current wait.
                    _acqRunning = true;

                    // The frame-rate setting is applied through a static member at each start, so
                    // a changed setting takes effect on the next start.
                    VideoProcessedImage.UpdateMaxAcqFrameRate(Properties.Settings.Default.ImageAcquisitionMaximumFrameRate);

                    Stream stream = vidImage.Stream;
                    try
                    {
                        stream.Start();

                        while (_acqRunning)
                        {
                            // Timeouts make HandleAcquisition return true, so the loop keeps
                            // waiting; only a declined error dialog returns false.
                            if (!await HandleAcquisition(() => stream.WaitForAsync(AcquisitionTimeout)))
                            {
                                _acqRunning = false;
                            }
                        }
                    }
                    finally
                    {
                        stream.Stop();
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView")
                    .ShowMessage(NotificationIcon.Error, Localization.GetString("ImagePool_AcquisitionError"), ex.Message);
            }
            finally
            {
                MenuHomeAcqSnapshot.IsEnabled = true;
                MenuHomeAcqStart.IsVisible = true;
                MenuHomeAcqStop.IsVisible = false;
            }
        }

        #endregion

        #region StopAcq

        public ICommand StopAcqCommand { get; private set; }

        private void StopAcq_Executed()
        {
            // Only clears the flag; the running loop notices after its current wait returns, which
            // can take up to AcquisitionTimeout.
            _acqRunning = false;
        }

        #endregion

        #region ToMaskImage

        public ICommand ToMaskImage { get; private set; }

        private void ToMaskImage_Executed()
        {
            // The overlay-capable copy has an overlay mask, so AddImage wraps it as a
            // BitOverlayImage and selects it. The first mask editor tab is then activated.
            AddImage(Transformations.CreateOverlayCapableCopy(SelectedImage.DisplayImage));
            OnPropertyChanged(() => ProvidedImage);
            if (MenuMaskEditorTabGroup.TabDataCollection != null && MenuMaskEditorTabGroup.TabDataCollection[0] != null)
            {
                MenuMaskEditorTabGroup.TabDataCollection[0].IsSelected = true;
            }
        }

        #endregion

        #region SelectFirstImage

        public ICommand SelectFirstImageCommand { get; private set; }

        public void SelectFirstImage()
        {
            // Navigation uses the order of the Images collection itself, not the sorted default
            // view set up in the constructor.
            SelectedImage = Images.FirstOrDefault();
        }

        #endregion

        #region SelectPreviousImage

        public ICommand SelectPreviousImageCommand { get; private set; }

        public void SelectPreviousImage()
        {
            // With no selection IndexOf gives -1, so index - 1 is -2 and nothing changes. On the
            // first image it gives 0 and also stops.
            int index = Images.IndexOf(SelectedImage);
            if (index - 1 < 0)
            {
                return;
            }
            SelectedImage = Images[index - 1];
        }

        #endregion

        #region SelectLastImage

        public ICommand SelectLastImageCommand { get; private set; }

        public void SelectLastImage()
        {
            SelectedImage = Images.LastOrDefault();
        }

        #endregion

        #region SelectNextImage

        public ICommand SelectNextImageCommand { get; private set; }

        public void SelectNextImage()
        {
            // With no selection IndexOf gives -1, so index + 1 is 0 and the first image is
            // selected, provided the pool is not empty.
            int index = Images.IndexOf(SelectedImage);
            if (index + 1 >= Images.Count)
            {
                return;
            }
            SelectedImage = Images[index + 1];
        }

        #endregion

        #endregion

        #region //// Constructor //////////////////////////////////////////////

        /// <summary>
        /// The collection handler is attached before any command exists, but it uses
        /// ExportImagePoolCommand. No image is added until InitializeCommandBindings has run below.
        /// </summary>
        public ImagePoolViewModel()
        {
            Images = new ObservableCollection<IImagePoolImage>();
            Images.CollectionChanged +=
                (sender, e) =>
                    {
                        if (e.Action == NotifyCollectionChangedAction.Add)
                        {
                            // Only the last of a batch of new items becomes the selection; every
                            // new item gets the selection-change subscription.
                            SelectedImage = e.NewItems[e.NewItems.Count - 1] as IImagePoolImage;
                            foreach (IImagePoolImage newImg in e.NewItems.OfType<IImagePoolImage>())
                            {
                                newImg.IsSelectedChanged += ImagePoolImage_IsSelectedChanged;
                            }

                            // Each add also brings the image pool editor view to the front of the
                            // detail region.
                            ShowEditor();
                        }
                        else if (e.Action == NotifyCollectionChangedAction.Remove)
                        {
                            foreach (IImagePoolImage oldImg in e.OldItems.OfType<IImagePoolImage>())
                            {
                                oldImg.IsSelectedChanged -= ImagePoolImage_IsSelectedChanged;
                            }
                        }

                        // NumImages is raised and the export command re-queried for every kind of
                        // change, including Reset and Move.
                        OnPropertyChanged(() => NumImages);

                        ExportImagePoolCommand.TryRaiseCanExecuteChanged();
                    };

            // Views bound to the default collection view show images grouped by ImageType and then
            // by TimeStamp, while Images itself keeps insertion order.
            ListCollectionView view = CollectionViewSource.GetDefaultView(Images) as ListCollectionView;
            view.SortDescriptions.Clear();
            view.SortDescriptions.Add(new SortDescription("ImageType", ListSortDirection.Ascending));
            view.SortDescriptions.Add(new SortDescription("TimeStamp", ListSortDirection.Ascending));

            InitializeCommandBindings();
            InitializeContextMenuData();

            EditProcessorRequest = new InteractionRequest<CancelableConfirmation>();

            OpenProcessorsRequest = new InteractionRequest<Microsoft.Practices.Prism.Interactivity.InteractionRequest.Notification>();
            SaveProcessorsRequest = new InteractionRequest<Microsoft.Practices.Prism.Interactivity.InteractionRequest.Notification>();

            // Forwards HighBitScaleMode setting changes to bindings through
            // Settings_PropertyChanged.
            Properties.Settings.Default.PropertyChanged += Settings_PropertyChanged;
        }

        #endregion

        #region //// Methods //////////////////////////////////////////////////

        /// <summary>
        /// Raised by every pool image whose IsSelected flag changes, including the deselection done
        /// inside the SelectedImage setter. Multi-selection dependants are refreshed here, and
        /// IImageProvider consumers are told through ProvidedImagesChanged.
        /// </summary>
        private void ImagePoolImage_IsSelectedChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(() => SelectedImages);
            OnPropertyChanged(() => NumSelectedImages);

            UpdateProcessorRelatedBindings();

            ProvidedImagesChanged?.Invoke(this, EventArgs.Empty);
        }

        #region AddImage

        public void AddImage(Image image)
        {
            // An image with an overlay mask becomes a mask-editing entry, and any other image a
            // processable one. Either way the collection handler selects it.
            if (image.HasOverlayMask)
            {
                Images.Add(new BitOverlayImage(image));
            }
            else
            {
                Images.Add(new ProcessedImage(image));
            }
        }

        #endregion

        #region AddDevice

        /// <summary>
        /// Keeps at most one pool entry per device added through here; adding a known device again
        /// only selects its existing entry.
        /// </summary>
        public void AddDevice(Device device)
        {
            // Check if an image from this device exists
            if (TrySelectExistingDevice(device))
            {
                return;
            }

            var image = new VideoProcessedImage(device);
            try
            {
                // Takes one test snapshot with a one-second timeout and disposes it at once. Any
                // failure is swallowed, so the device is added even when the snapshot fails.
                image.Stream.GetTimedSnapshot(UsTimeSpan.FromSeconds(1)).Dispose();
            }
            catch
            {
            }

            Images.Add(image);
        }

        private bool TrySelectExistingDevice(Device device)
        {
            // Finds the first video entry whose Device compares equal to the given one.
            var vImage = Images.OfType<VideoProcessedImage>().FirstOrDefault(img => img.Device == device);
            if (vImage == null)
            {
                return false;
            }

            SelectedImage = vImage;
            return true;
        }

        #endregion

        #endregion

        #region //// Fields ///////////////////////////////////////////////////

        /// <summary>
        /// Volatile because it is written by StopAcq and the selection setter and read by the
        /// acquisition loop across awaits, so each read sees the latest write.
        /// </summary>
        private volatile bool _acqRunning;

        /// <summary>
        /// -1 means no processor row is selected; the Is...Enabled getters treat any negative value
        /// as no selection.
        /// </summary>
        private int _selectedProcessorIndex = -1;

        /// <summary>
        /// The chain collection currently subscribed to, kept so it can be unsubscribed when the
        /// selected image replaces its Processors collection or the selection changes.
        /// </summary>
        private ObservableCollection<IProcessor<Image, ImageFormat>> _selectedProcessors;

        private IRegion _projectDetailRegion;
        private object _imagePoolEditorView;

        /// <summary>
        /// Maps each mask-editor tool type to its settings ribbon groups; filled by
        /// LoadMaskEditorTools, and an entry's array may be null.
        /// </summary>
        private Dictionary<Type, RibbonGroup[]> _toolRibbonGroups = new Dictionary<Type, RibbonGroup[]>();
        /// <summary>
        /// Processor lookup by ID, built at the end of LoadImageProcessors; until then
        /// AddProcessor's CanExecute returns false.
        /// </summary>
        private Dictionary<string, IProcessor<Image, ImageFormat>> _knownProcessors;

        private bool _isApplicationBusy;

        #endregion

        #region //// Properties ///////////////////////////////////////////////

        /// <summary>
        /// The stored setting is converted to the acquisition library's time span type on every
        /// read, so changes apply to the next wait.
        /// </summary>
        public UsTimeSpan AcquisitionTimeout => (UsTimeSpan)Properties.Settings.Default.ImagePoolAcquisitionTimeout;

        public ObservableCollection<IImagePoolImage> Images { get; private set; }

        public int SelectedProcessorIndex
        {
            get { return _selectedProcessorIndex; }
            set
            {
                // The enablement properties are re-raised only when the index really changed.
                if (SetProperty(ref _selectedProcessorIndex, value, nameof(SelectedProcessorIndex)))
                {
                    OnPropertyChanged(() => IsDeleteProcessorEnabled);
                    OnPropertyChanged(() => IsEditProcessorEnabled);
                    OnPropertyChanged(() => IsMoveProcessorDownEnabled);
                    OnPropertyChanged(() => IsMoveProcessorUpEnabled);
                }
            }
        }

        public IEnumerable<IImagePoolImage> SelectedImages
        {
            // A lazy query re-evaluated on each enumeration, so every Count() walks the whole
            // pool.
            get { return Images.Where(i => i.IsSelected); }
        }

        public int NumSelectedImages
        {
            get
            {
                return SelectedImages?.Count() ?? 0;
            }
        }

        public int NumImages => Images?.Count ?? 0;

        private IImagePoolImage _selectedImage;
        /// <summary>
        /// Selecting deselects only the previous SelectedImage; other images stay selected in a
        /// multiple selection. The steps in order: deselect the old image, move the processor
        /// handlers to the new one, stop acquisition, store and mark the new image, switch the
        /// ribbon tab groups, close the stack popup and refresh the bindings.
        /// </summary>
        public IImagePoolImage SelectedImage
        {
            get
            {
                return _selectedImage;
            }
            set
            {
                if (_selectedImage != value)
                {
                    // Deselecting fires ImagePoolImage_IsSelectedChanged while _selectedImage
                    // still holds the old image.
                    if (SelectedImage != null)
                    {
                        SelectedImage.IsSelected = false;
                    }

                    if (_selectedImage is ProcessedImage)
                    {
                        ((ProcessedImage)_selectedImage).Processors.CollectionChanged -= Processors_CollectionChanged;
                        ((ProcessedImage)_selectedImage).PropertyChanged -= ProcessedImage_PropertyChanged;
                    }

                    if (value is ProcessedImage)
                    {
                        _selectedProcessors = ((ProcessedImage)value).Processors;
                        _selectedProcessors.CollectionChanged += Processors_CollectionChanged;
                        ((ProcessedImage)value).PropertyChanged += ProcessedImage_PropertyChanged;
                    }
                    else
                    {
                        _selectedProcessors = null;
                    }

                    // Any selection change stops a running acquisition loop after its current
                    // wait.
                    _acqRunning = false;

                    _selectedImage = value;

                    if (_selectedImage != null)
                    {
                        _selectedImage.IsSelected = true;
                    }

                    // The tab groups are MEF imports and can still be null if selection happens
                    // before imports are satisfied.
                    if (MenuMaskEditorTabGroup != null)
                    {
                        bool isVisible = value is BitOverlayImage;
                        MenuMaskEditorTabGroup.IsVisible = isVisible;
                    }

                    if (MenuImagePoolTabGroup != null)
                    {
                        bool isVisible = value is ProcessedImage;
                        MenuImagePoolTabGroup.IsVisible = isVisible;
                    }

                    // Closing the popup runs the setter's side effects only if it was open.
                    IsStackEditorPopupVisible = false;
                    UpdateProcessorRelatedBindings();
                }
            }
        }

        #region IImageProvider

        public event EventHandler ProvidedImagesChanged;

        public IEnumerable<Image> ProvidedImages
        {
            get
            {
                // Lazy projection of the selected images' display images, in collection order.
                return SelectedImages.Select(i => i.DisplayImage);
            }
        }

        /// <summary>
        /// The first selected image in collection order, which need not be SelectedImage when
        /// several images are selected.
        /// </summary>
        public Image ProvidedImage => ProvidedImages.FirstOrDefault();

        #endregion

        #region RegionManager

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private IRegionManager RegionManager { get; set; }

        [Import]
        private ImagePoolTabGroup MenuImagePoolTabGroup { get; set; }

        [Import]
        private MaskEditorTabGroup MenuMaskEditorTabGroup { get; set; }

        #endregion

        private IRegion ProjectDetailRegion
        {
            get
            {
                // The region is looked up once RegionManager has been imported and cached after
                // the first successful lookup.
                if (_projectDetailRegion == null && RegionManager != null)
                {
                    _projectDetailRegion = RegionManager.Regions["ProjectDetailRegion"];
                }

                return _projectDetailRegion;
            }
        }

        private object ImagePoolEditorView
        {
            get
            {
                // Found by view name in the detail region; it stays uncached and null while the
                // region is not available.
                if (_imagePoolEditorView == null && ProjectDetailRegion != null)
                {
                    _imagePoolEditorView = ProjectDetailRegion.GetView(TeachBench.Views.ImagePoolEditorView.ViewName);
                }

                return _imagePoolEditorView;
            }
        }

        #region IsProcessingDeferred

        /// <summary>
        /// Deferred processing is the inverse of the selected processed image's AutoProcess flag,
        /// and it is false when no processed image is selected.
        /// </summary>
        public bool IsProcessingDeferred
        {
            get
            {
                ProcessedImage image = SelectedImage as ProcessedImage;
                if (image == null)
                {
                    return false;
                }

                return !image.AutoProcess;
            }
            set
            {
                ProcessedImage image = SelectedImage as ProcessedImage;

                if (image == null)
                {
                    // Without a processed image, a request to defer only re-raises the property,
                    // so a bound toggle reads false again.
                    if (value)
                    {
                        OnPropertyChanged(() => IsProcessingDeferred);
                    }
                    return;
                }

                // AutoProcess equal to the requested value means the requested state differs from
                // the current one. For example, value true with AutoProcess true switches
                // AutoProcess to false.
                if (image.AutoProcess == value)
                {
                    image.AutoProcess = !value;
                    OnPropertyChanged(() => IsProcessingDeferred);

                    if (!value && image.IsDirty)
                    {
                        // Leaving deferred mode starts an update of a dirty result without
                        // awaiting it.
                        image.UpdateResultImageAsync();
                    }
                }
            }
        }
        #endregion

        #region InteractionRequest

        public IInteractionRequest EditProcessorRequest { get; private set; }

        #endregion

        /// <summary>
        /// Subscribed only for the selected processed image. A new display image refreshes the
        /// bindings. A replaced Processors collection moves the collection handler to the new chain
        /// and runs it once, with null arguments the handler ignores, to refresh enablement.
        /// </summary>
        private void ProcessedImage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DisplayImage")
            {
                OnPropertyChanged(() => ProvidedImage);

                UpdateProcessorRelatedBindings();
            }
            else if (e.PropertyName == "Processors")
            {
                if (_selectedProcessors != null)
                {
                    _selectedProcessors.CollectionChanged -= Processors_CollectionChanged;

                    _selectedProcessors = ((ProcessedImage)SelectedImage).Processors;
                    _selectedProcessors.CollectionChanged += Processors_CollectionChanged;

                    Processors_CollectionChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Besides refreshing enablement, an emptied chain closes the stack editor popup, since
        /// there is nothing left to show.
        /// </summary>
        private void Processors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(() => IsStackButtonEnabled);
            OnPropertyChanged(() => IsDeleteProcessorEnabled);
            OnPropertyChanged(() => IsEditProcessorEnabled);
            OnPropertyChanged(() => IsMoveProcessorDownEnabled);
            OnPropertyChanged(() => IsMoveProcessorUpEnabled);

            ProcessedImage image = SelectedImage as ProcessedImage;
            if (image != null && image.Processors.Count == 0)
            {
                IsStackEditorPopupVisible = false;
            }
        }

        /// <summary>
        /// Returns true without a dialog for processors without settings. Otherwise it returns the
        /// confirmation's Confirmed value, or null if the callback never ran; AddProcessor_Executed
        /// compares with true, so null counts as cancel.
        /// </summary>
        private bool? ShowProcessEdit(IProcessor<Image, ImageFormat> processor)
        {
            if (!processor.HasSettings)
            {
                return true;
            }

            bool? result = null;

            ImageProcessorSettingsViewModel model = ServiceLocator.Current.GetInstance<ImageProcessorSettingsViewModel>();
            model.EditedProcessor = processor;
            var request = (InteractionRequest<CancelableConfirmation>)EditProcessorRequest;

            // The popup is hidden during the interaction and restored in the finally block, as in
            // EditProcessor_Executed.
            bool previousPopupState = IsStackEditorPopupVisible;

            try
            {
                if (previousPopupState)
                {
                    IsStackEditorPopupVisible = false;
                }

                request.Raise(new CancelableConfirmation { Content = model }, c => result = c.Confirmed);
            }
            finally
            {
                if (previousPopupState)
                {
                    IsStackEditorPopupVisible = true;
                }
            }

            return result;
        }

        #region Open and save

        public IInteractionRequest OpenProcessorsRequest { get; private set; }

        /// <summary>
        /// A null Path on the shared open/save view model means the user cancelled; otherwise the
        /// chosen path is returned through the out parameter.
        /// </summary>
        public bool ShowOpenProcessors(out string path)
        {
            var request = (InteractionRequest<Microsoft.Practices.Prism.Interactivity.InteractionRequest.Notification>)OpenProcessorsRequest;

            var model = new OpenSaveProcessorsViewModel();
            request.Raise(model);
            path = model.Path;
            return model.Path != null;
        }

        public IInteractionRequest SaveProcessorsRequest { get; private set; }

        public bool ShowSaveProcessors(out string path)
        {
            var request = (InteractionRequest<Microsoft.Practices.Prism.Interactivity.InteractionRequest.Notification>)SaveProcessorsRequest;

            var model = new OpenSaveProcessorsViewModel();
            request.Raise(model);
            path = model.Path;
            return model.Path != null;
        }

        #endregion

        #region ContextMenu

        /// <summary>
        /// These suffixes combine with CONTEXTMENU_OPEN_IMAGE into the localization keys used for
        /// the Open Image menu item, for example the key ending in "_Header".
        /// </summary>
        public const string HEADER = "_Header";
        public const string TOOLTIP_DESCRIPTION = "_ToolTipDescription";
        public const string CONTEXTMENU_OPEN_IMAGE = "ImagePoolListView_ContextMenuOpenImage";

        public ContextMenuMenuItemData OpenImageData
        {
            get; private set;
        }


        private void InitializeContextMenuData()
        {
            // Built once from the constructor; the menu item runs the application-wide OpenImage
            // command.
            OpenImageData = new ContextMenuMenuItemData
            {
                Header = Localization.GetString("ImagePoolListView_ContextMenuOpenImage_Header"),
                Command = TeachBenchCommands.OpenImage,
                IconUri = new Uri("/TeachBench;component/Images/OpenImage_16x16.png", UriKind.Relative),
                ToolTipDescription = Localization.GetString("ImagePoolListView_ContextMenuOpenImage_ToolTipDescription")
            };
        }

        #endregion

        private void InitializeCommandBindings()
        {
            // Copy puts ProvidedImage, the first selected display image, on the clipboard and is
            // enabled only while such an image exists; errors are shown, not thrown.
            CommandBindings.Add(new CommandBinding(
                    ApplicationCommands.Copy,
                    (sender, e) =>
                    {
                        try
                        {
                            Clipboard.SetImage(ProvidedImage);
                        }
                        catch (Exception ex)
                        {
                            ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView")
                                .ShowMessage(NotificationIcon.Error, Localization.GetString("ImagePool_CopyError"), ex.Message);
                        }
                    },
                    (sender, e) => { e.CanExecute = ProvidedImage != null; }
                ));

            // Paste adds the clipboard image through AddImage, so it becomes a mask or processed
            // entry and the new selection.
            CommandBindings.Add(new CommandBinding(
                    ApplicationCommands.Paste,
                    (sender, e) =>
                    {
                        try
                        {
                            AddImage(Clipboard.GetImage());
                        }
                        catch (Exception ex)
                        {
                            ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView")
                                .ShowMessage(NotificationIcon.Error, Localization.GetString("ImagePool_PasteError"), ex.Message);
                        }
                    },
                    (sender, e) => { e.CanExecute = Clipboard.ContainsImage(); }
                ));

            CommandBindings.Add(new CommandBinding(ClearOverlay, ClearOverlay_Executed, ClearOverlay_CanExecute));

            // Global handler for mask editor drawing tools
            CommandManager.RegisterClassCommandBinding(
                typeof(ImageEditor),
                new CommandBinding(
                    ImageEditorChangeToolCommand,
                    (sender, e) =>
                    {
                        // Both the Execute and the CanExecute handlers assign the tool, so a
                        // CanExecute query alone already puts the chosen tool on the editor.
                        MaskEditorToolsItemData tool = e.Parameter as MaskEditorToolsItemData;
                        AssignToolIfNeeded(sender as ImageEditor, tool);
                        if (tool != null && tool.Tool != null)
                        {
                            RibbonGroup[] groups = _toolRibbonGroups[tool.ToolInfo.ToolType];
                        }
                    },
                    (sender, e) =>
                    {
                        ImageEditor editor = sender as ImageEditor;

                        AssignToolIfNeeded(editor, e.Parameter as MaskEditorToolsItemData);

                        // Enabled only for an editor whose image carries an overlay mask.
                        e.CanExecute = editor != null && editor.Image != null && editor.Image.HasOverlayMask;
                    }));

            // These predicates are re-evaluated when UpdateProcessorRelatedBindings calls
            // TryRaiseCanExecuteChanged.
            SnapshotCommand = new DelegateCommand(Snapshot_Executed,
                                                  () => SelectedImage is VideoProcessedImage);

            StartAcqCommand = DelegateCommand.FromAsyncHandler(StartAcq_Executed,
                                                               () => SelectedImage is VideoProcessedImage);

            StopAcqCommand = new DelegateCommand(StopAcq_Executed);

            ToMaskImage = new DelegateCommand(ToMaskImage_Executed,
                                                  () => SelectedImage is ProcessedImage);

            CloneImage = new DelegateCommand(CloneImage_Executed,
                                                  () => SelectedImage != null);

            // Enabled only for a known processor ID that accepts the current result image format
            // of every selected processed image. With no processed image selected, the loop does
            // not run and the command is enabled.
            AddProcessor = new DelegateCommand<string>(AddProcessor_Executed,
                                                    name =>
                                                    {
                                                        if (_knownProcessors == null || !_knownProcessors.ContainsKey(name))
                                                        {
                                                            return false;
                                                        }

                                                        foreach (ProcessedImage image in SelectedImages.OfType<ProcessedImage>())
                                                        {
                                                            if (!_knownProcessors[name].IsAcceptableInput(new ImageFormat(image.ResultImage)))
                                                            {
                                                                return false;
                                                            }
                                                        }

                                                        return true;
                                                    });

            // These commands have no CanExecute predicate; the matching Is...Enabled properties
            // hold their conditions.
            DeleteProcessor = new DelegateCommand(DeleteProcessor_Executed);
            ClearProcessors = new DelegateCommand(ClearProcessors_Executed);
            EditProcessor = new DelegateCommand(EditProcessor_Executed);

            MoveProcessorDown = new DelegateCommand(MoveProcessorDown_Executed);
            MoveProcessorUp = new DelegateCommand(MoveProcessorUp_Executed);

            RemoveSelectedPoolImagesCommand = new DelegateCommand(RemoveSelectedPoolImages);
            RemovePoolImageCommand = new DelegateCommand<IImagePoolImage>(RemovePoolImage);

            ShowStackEditor = new DelegateCommand(ShowStackEditor_Executed);
            ShowEditorCommand = new DelegateCommand(ShowEditor);

            CloseStackEditor = new DelegateCommand(StackPopupClose_Executed);

            SaveMacro = new DelegateCommand(SaveMacro_Executed);
            DeleteMacro = new DelegateCommand<object>(DeleteMacro_Executed);
            ExecuteMacro = new DelegateCommand<object>(ExecuteMacro_Executed);

            ImportImagePoolCommand = DelegateCommand.FromAsyncHandler(ImportImagePool);
            // Export is enabled only while the pool has images; the Images collection handler
            // re-queries it on every change.
            ExportImagePoolCommand = DelegateCommand.FromAsyncHandler(ExportImagePool, () => Images.Count > 0);

            SelectFirstImageCommand = new DelegateCommand(SelectFirstImage);
            SelectPreviousImageCommand = new DelegateCommand(SelectPreviousImage);
            SelectNextImageCommand = new DelegateCommand(SelectNextImage);
            SelectLastImageCommand = new DelegateCommand(SelectLastImage);
        }

        /// <summary>
        /// Creates one ribbon group on the image pool tab for each processor group, sorted by group
        /// and then by name. Each group has one button per processor that runs AddProcessor with
        /// the processor ID, and unlicensed processors get disabled buttons. A group named
        /// "Filter", for instance, uses the key "ImageProcessors_Filter_Name" and the icons
        /// GroupFilter_16x16.png and GroupFilter_32x32.png.
        /// </summary>
        internal void LoadImageProcessors()
        {
            BitmapImage toolSmallImg = new BitmapImage(new Uri("/TeachBench;component/Images/Tool_16x16.png", UriKind.Relative));
            BitmapImage toolDefaultImg = new BitmapImage(new Uri("/TeachBench;component/Images/Tool_32x32.png", UriKind.Relative));

            // The enumerable of all processor instances is evaluated here once for the lookup and
            // again for the dictionary at the end.
            var processors = ServiceLocator.Current.GetAllInstances<IProcessor<Image, ImageFormat>>();

            var groupLookup = processors.OrderBy(p => p.Group)
                                        .ThenBy(p => p.Name)
                                        .ToLookup(p => p.Group);

            foreach (string group in from gp in groupLookup
                                     select gp.Key)
            {
                var ribbonGroup = new RibbonGroup
                {
                    Header = Localization.GetString("ImageProcessors_" + group + "_Name"),
                    SmallImageSource = new BitmapImage(new Uri(string.Format("/TeachBench;component/Images/Group{0}_16x16.png", group), UriKind.Relative)),
                    LargeImageSource = new BitmapImage(new Uri(string.Format("/TeachBench;component/Images/Group{0}_32x32.png", group), UriKind.Relative))
                };
                RibbonRegion.SetTabName(ribbonGroup, "imagePoolTab");

                foreach (var proc in groupLookup[group])
                {
                    var button = new RibbonButton
                    {
                        Command = AddProcessor,
                        CommandParameter = proc.ID,
                        LargeImageSource = proc.LargeIcon ?? toolDefaultImg,
                        SmallImageSource = proc.SmallIcon ?? toolSmallImg,
                        IsEnabled = proc.HasLicense
                    };
                    // Label and tooltips are bound to the processor, so they follow Name and the
                    // descriptions if the processor raises change notifications.
                    button.SetBinding(RibbonButton.LabelProperty, new Binding { Source = proc, Path = new PropertyPath("Name") });
                    button.SetBinding(RibbonButton.ToolTipTitleProperty, new Binding { Source = proc, Path = new PropertyPath("DescriptionTitle") });
                    button.SetBinding(RibbonButton.ToolTipDescriptionProperty, new Binding { Source = proc, Path = new PropertyPath("Description") });

                    ribbonGroup.Items.Add(button);
                }

                RegionManager.AddToRegion("RibbonRegion", ribbonGroup);
            }

            // Built last, so AddProcessor stays disabled until every ribbon button exists;
            // ToDictionary throws if two processors share an ID.
            _knownProcessors = processors.ToDictionary(p => p.ID);
        }

        /// <summary>
        /// Fills the mask editor gallery with one category of tools sorted by name and registers
        /// each tool's settings groups on the mask editor tab. It then selects the first tool and
        /// shows only its settings groups. The gallery is stored first because the getter lambda
        /// and UpdateToolSettingsVisibility read it.
        /// </summary>
        internal void LoadMaskEditorTools(RibbonGalleryData<MaskEditorToolsItemData> menuMaskEditorToolGallery)
        {
            MenuMaskEditorToolGallery = menuMaskEditorToolGallery;

            // Handed to every tool's settings groups, so their controls act on whichever tool is
            // selected when they run, or on nothing when no gallery item is selected.
            Func<BitOverlayBase> currentToolGetter = () =>
                {
                    if (MenuMaskEditorToolGallery.SelectedValue == null)
                    {
                        return null;
                    }
                    return MenuMaskEditorToolGallery.SelectedValue.Tool as BitOverlayBase;
                };

            var toolSmallImg = new Uri("/TeachBench;component/Images/BrushTool_16x16.png", UriKind.Relative);

            #region Mask Editor

            var tools = ServiceLocator.Current.GetAllInstances<IMaskEditorTool>()
                                       .OrderBy(e => e.Name)
                                       .ToArray();

            var category = new RibbonGalleryCategoryData<MaskEditorToolsItemData>();

            foreach (var tool in tools)
            {
                var item = new MaskEditorToolsItemData(tool);
                if (item.SmallImage == null)
                {
                    item.SmallImage = toolSmallImg;
                }

                category.GalleryItemDataCollection.Add(item);

                var ribbonGroups = tool.CreateToolSettingsGroups(currentToolGetter);
                // Stored even when null. Adding a second tool with the same ToolType throws,
                // because dictionary keys must be unique.
                _toolRibbonGroups.Add(tool.ToolType, ribbonGroups);
                if (ribbonGroups != null)
                {
                    foreach (RibbonGroup group in ribbonGroups)
                    {
                        RibbonRegion.SetTabName(group, "maskEditorTab");

                        RegionManager.AddToRegion("RibbonRegion", group);
                    }
                }
            }

            MenuMaskEditorToolGallery.CategoryDataCollection.Add(category);

            if (category.GalleryItemDataCollection.Count > 0)
            {
                // Selecting the first tool by default gives the editor a tool once
                // AssignToolIfNeeded runs.
                MenuMaskEditorToolGallery.SelectedValue = category.GalleryItemDataCollection[0];
            }

            UpdateToolSettingsVisibility();

            #endregion
        }

        [Import]
        private Lazy<MainViewModel> MainViewModel { get; set; }

        /// <summary>
        /// The acquisition ribbon buttons belong to the main view model; this class only toggles
        /// their enabled and visible state.
        /// </summary>
        public RibbonButtonData MenuHomeAcqSnapshot => MainViewModel.Value.MenuHomeAcqSnapshot;

        public RibbonButtonData MenuHomeAcqStart => MainViewModel.Value.MenuHomeAcqStart;

        public RibbonButtonData MenuHomeAcqStop => MainViewModel.Value.MenuHomeAcqStop;

        private OverlayBitDrawMode MenuMaskEditorDrawMode
        {
            get { return MainViewModel.Value.MenuMaskEditorDrawMode; }
            set { MainViewModel.Value.MenuMaskEditorDrawMode = value; }
        }

        private RibbonGalleryData<MaskEditorToolsItemData> MenuMaskEditorToolGallery { get; set; }

        public bool CanAcquireFromCurrentImage
        {
            get
            {
                // Acquisition is offered only for a single selection of a video image.
                if (SelectedImages.Count() > 1)
                {
                    return false;
                }

                return SelectedImage is VideoProcessedImage;
            }
        }

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only HighBitScaleMode is forwarded; other setting changes are ignored here.
            if (e.PropertyName == "HighBitScaleMode")
            {
                OnPropertyChanged(() => HighBitScaleMode);
            }
        }

        public HighBitScaleMode HighBitScaleMode => Properties.Settings.Default.HighBitScaleMode;

        /// <summary>
        /// Returns true on a frame or a timeout and false only when the user declines to continue
        /// after another error. A received frame is disposed immediately by the using block. The UI
        /// work is marshalled to the dispatcher: the status message asynchronously, and the error
        /// dialog synchronously, because its answer is the return value.
        /// </summary>
        private async Task<bool> HandleAcquisition(Func<Task<StreamImage>> func)
        {
            try
            {
                using (await func())
                {
                    return true;
                }
            }
            catch (TimeoutException)
            {
                // Acquisition did not return a frame, ignore exception
                var reporter = ServiceLocator.Current.GetInstance<IStatusReporter>();

                // The status stays visible 500 ms less than the timeout, but at least one second.
                // A 3 s timeout gives 2.5 s, and a 1 s timeout gives 0.5 s, which is raised to 1
                // s.
                TimeSpan displayTime = (TimeSpan)AcquisitionTimeout - TimeSpan.FromMilliseconds(500);
                if (displayTime < TimeSpan.FromSeconds(1))
                {
                    displayTime = TimeSpan.FromSeconds(1);
                }

                var task = new Action(() =>
                    reporter.ReportStatus(Localization.GetString("ImagePool_AcquisitionTimeout") + AcquisitionTimeout, displayTime));

                if (Application.Current.Dispatcher.CheckAccess())
                {
                    task.Invoke();
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(task);
                }

                return true;
            }
            catch (Exception ex)
            {
                var reporter = ServiceLocator.Current.GetInstance<IConfirmationPresenter>();

                Func<bool> task = () =>
                {
                    bool dontShow = false;
                    return reporter.ShowConfirmationDialog(
                            Localization.GetString("ImagePool_AcquisitionError"),
                            Localization.GetString("ImagePool_AcquisitionError"),
                            ex.Message + Environment.NewLine + Environment.NewLine + Localization.GetString("ImagePool_ContinueAcquisition"),
                            (ImageSource)Application.Current.FindResource("ErrorIcon"),
                            ButtonSet.YesNo,
                            ref dontShow) == DialogResult.Yes;
                };

                if (Application.Current.Dispatcher.CheckAccess())
                {
                    return task();
                }
                else
                {
                    return Application.Current.Dispatcher.Invoke(task);
                }
            }
        }

        /// <summary>
        /// Without force, nothing is raised while acquisition runs. DisplayImage changes of the
        /// selected image call this without force, while chain edits force it.
        /// </summary>
        private void UpdateProcessorRelatedBindings(bool force = false)
        {
            if (_acqRunning && !force)
            {
                return;
            }

            OnPropertyChanged(() => SelectedImage);
            OnPropertyChanged(() => ProvidedImage);
            OnPropertyChanged(() => IsStackButtonEnabled);
            OnPropertyChanged(() => IsDeleteProcessorEnabled);
            OnPropertyChanged(() => IsClearProcessorsEnabled);
            OnPropertyChanged(() => IsProcessingDeferred);
            OnPropertyChanged(() => CanAcquireFromCurrentImage);

            // Makes WPF re-query routed commands such as Copy, Paste, ClearOverlay and the tool
            // change command, which are not covered by the TryRaiseCanExecuteChanged calls.
            CommandManager.InvalidateRequerySuggested();

            AddProcessor.TryRaiseCanExecuteChanged();
            ToMaskImage.TryRaiseCanExecuteChanged();
            CloneImage.TryRaiseCanExecuteChanged();
            StartAcqCommand.TryRaiseCanExecuteChanged();
            SnapshotCommand.TryRaiseCanExecuteChanged();

            // Each macro recomputes its own CanMacroExecute against the new selection.
            foreach (MacroString macro in MacroList)
            {
                macro.UpdateCanMacroExecute();
            }
        }

        /// <summary>
        /// Clears the editor's tool when no tool data is given or the editor is marked as having no
        /// tool. Otherwise it creates a new tool instance only when the editor's tool differs from
        /// the one recorded in the tool data. Storing the new instance back in the tool data makes
        /// later queries find a match and keep it. New tools get the current UI settings, and the
        /// settings groups are re-shown.
        /// </summary>
        private void AssignToolIfNeeded(ImageEditor editor, MaskEditorToolsItemData toolData)
        {
            if (toolData == null || ImageEditorNoToolBehavior.GetNoTool(editor))
            {
                editor.Tool = null;
                return;
            }

            if (editor.Tool == null || editor.Tool != toolData.Tool)
            {
                // Instantiate newly selected tool
                editor.Tool = ImageEditorExtensions.CreateTool(editor, toolData.ToolInfo);
                toolData.Tool = editor.Tool;

                ApplyToolSettingsFromUI(toolData.Tool as BitOverlayBase);
                UpdateToolSettingsVisibility();
            }
        }

        /// <summary>
        /// Applies relevant tool settings from the UI.
        /// </summary>
        /// <param name="tool">Bit overlay tool.</param>
        private void ApplyToolSettingsFromUI(BitOverlayBase tool)
        {
            // Returns early before LoadMaskEditorTools has filled the gallery.
            if (tool == null || MenuMaskEditorToolGallery.CategoryDataCollection.Count == 0)
            {
                return;
            }

            var toolType = tool.GetType();
            // Finds the gallery entry by the tool's runtime type; First throws if no entry has
            // that type.
            var curretToolData = MenuMaskEditorToolGallery.CategoryDataCollection[0]
                .GalleryItemDataCollection
                .First(data => data.ToolInfo.ToolType == toolType);

            if (toolType == null)
            {
                throw new ArgumentException("No UI present for tool", "tool");
            }

            // Apply general settings
            tool.DrawMode = MenuMaskEditorDrawMode;

            // Apply tool specific settings
            RibbonGroup[] toolRibbonGroups = _toolRibbonGroups[toolType];
            // Tool-specific values are read from the ribbon groups registered for this tool type.
            curretToolData.ToolInfo.ApplyToolSettingsFromUI(toolRibbonGroups, tool);
        }

        /// <summary>
        /// Makes ribbon groups for currently selected tool visible, while hiding them for others.
        /// </summary>
        private void UpdateToolSettingsVisibility()
        {
            // Returns early before LoadMaskEditorTools has added the category.
            if (MenuMaskEditorToolGallery.CategoryDataCollection.Count == 0)
            {
                return;
            }

            MaskEditorToolsItemData tool = MenuMaskEditorToolGallery.SelectedValue;
            foreach (MaskEditorToolsItemData galleryItem in MenuMaskEditorToolGallery.CategoryDataCollection[0].GalleryItemDataCollection)
            {
                RibbonGroup[] ribbonGroups = _toolRibbonGroups[galleryItem.ToolInfo.ToolType];
                // Compared by reference, so exactly the selected gallery item's groups are shown
                // and all others hidden.
                bool isVisible = tool == galleryItem;
                galleryItem.ToolInfo.SetToolSettingsIsVisible(ribbonGroups, isVisible);
            }
        }

        #region Busy indicator


        public bool IsApplicationBusy
        {
            get
            {
                return _isApplicationBusy;
            }
            set
            {
                // Re-raises IsStackEditorPopupVisible because its getter depends on the busy
                // state.
                if (SetProperty(ref _isApplicationBusy, value, nameof(IsApplicationBusy)))
                {
                    OnPropertyChanged(() => IsStackEditorPopupVisible);
                }
            }
        }

        /// <summary>
        /// These IBusyIndicator values are plain auto-properties and raise no change notification
        /// when set.
        /// </summary>
        public bool BusyIsIndeterminate { get; set; }

        public int BusyProgress { get; set; }

        public TimeSpan TimeElapsed { get; set; }

        public TimeSpan TimeRemaining { get; set; }

        public Action BusyCancelAction { get; set; }

        public string BusyMessage { get; set; }

        #endregion


        #endregion
    }
}
