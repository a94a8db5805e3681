using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using TeachBench.Base;
using TeachBench.Base.Converters;
using TeachBench.Base.Interactivity;
using TeachBench.Base.ViewModels;
using TeachBench.Models;
using TeachBench.ViewModels;

namespace TeachBench.ViewModels
{
    /// <summary>
    /// Contains a result of the processing of an original image by an <see cref="IImageProcessor"/> and the two of them combined.
    /// </summary>
    public class ProcessedImage : ProcessablePoolEntry<Stemmer.Cvb.Image, ImageFormat>, IImagePoolImage
    {
        #region Localization keys
        /// <summary>
        /// Resource identifier for the header of this <see cref="ProcessedImage"/> in the view <see cref="TeachBench.Views.ImagePoolView"/>.
        /// </summary>
        public const string HEADER = "_Header";

        /// <summary>
        /// Resource identifier for the tool tip description of the header of this <see cref="ProcessedImage"/> in the view <see cref="TeachBench.Views.ImagePoolView"/>.
        /// </summary>
        public const string TOOLTIP_DESCRIPTION = "_ToolTipDescription";

        /// <summary>
        /// Resource identifier for the context menu item "Open image" of the <see cref="TeachBench.Views.ImagePoolView"/>.
        /// </summary>
        public const string CONTEXTMENU_OPEN_IMAGE = "ImagePoolListView_ContextMenuOpenImage";

        /// <summary>
        /// Resource identifier for the context menu item "Save image" of the <see cref="TeachBench.Views.ImagePoolView"/>.
        /// </summary>
        public const string CONTEXTMENU_SAVE_IMAGE = "ImagePoolListView_ContextMenuSaveImage";

        /// <summary>
        /// Resource identifier for the context menu item "Save processed image" of the <see cref="TeachBench.Views.ImagePoolView"/>.
        /// </summary>
        public const string CONTEXTMENU_SAVE_PROCESSED_IMAGE = "ImagePoolListView_ContextMenuSaveProcessedImage";

        /// <summary>
        /// Resource identifier for the context menu item "Save original image with processors" of the <see cref="TeachBench.Views.ImagePoolView"/>.
        /// </summary>
        public const string CONTEXTMENU_SAVE_IMAGE_WITH_PROCESSORS = "ImagePoolListView_ContextMenuSaveImageWithProcessors";

        /// <summary>
        /// Resource identifier for the context menu item "Save processors" of the <see cref="TeachBench.Views.ImagePoolView"/>.
        /// </summary>
        public const string CONTEXTMENU_SAVE_PROCESSORS = "ImagePoolListView_ContextMenuSaveProcessors";

        /// <summary>
        /// Resource identifier for the context menu item "Load processors" of the <see cref="TeachBench.Views.ImagePoolView"/>.
        /// </summary>
        public const string CONTEXTMENU_LOAD_PROCESSORS = "ImagePoolListView_ContextMenuLoadProcessors";

        /// <summary>
        /// Resource identifier for the context menu item "Copy processor chain" of the <see cref="TeachBench.Views.ImagePoolView"/>.
        /// </summary>
        public const string CONTEXTMENU_COPY_PROCESSOR_CHAIN = "ImagePoolListView_ContextMenuCopyProcessorChain";

        /// <summary>
        /// Resource identifier for the context menu item "Paste processor chain" of the <see cref="TeachBench.Views.ImagePoolView"/>.
        /// </summary>
        public const string CONTEXTMENU_PASTE_PROCESSOR_CHAIN = "ImagePoolListView_ContextMenuPasteProcessorChain";
        #endregion Localization keys

        Stemmer.Cvb.Image _resultImage;

        /// <summary>
        /// Gets the result image of the <see cref="IImageProcessor.Process(Image)"/> method.
        /// </summary>
        public override Stemmer.Cvb.Image ResultImage
        {
            get { return _resultImage; }
            protected set
            {
                // Only a real change clears the dirty flag and refreshes the display.
                if (SetProperty(ref _resultImage, value))
                {
                    IsDirty = false;
                    try
                    {
                        // Notifying DisplayImage makes the view render the new image at once, so a
                        // failure during rendering surfaces here.
                        OnPropertyChanged(() => DisplayImage);
                    }
                    catch (Exception ex2)
                    {
                        // Memory shortage gets an extra message to the user; every other failure
                        // falls back silently to the broken image.
                        if (ex2 is OutOfMemoryException)
                        {
                            ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").ShowMessage(NotificationIcon.Information, Localization.GetString("ProcessedImage_MemoryWarningHeader"), Localization.GetString("ProcessedImage_MemoryWarningText"));
                        }
                        if (_resultImage != null)
                        {
                            // The failed result is released before being replaced, since it is
                            // never shown.
                            _resultImage.Dispose();
                        }
                        // Assigned to the field directly so that the setter, and with it this
                        // handler, does not run again.
                        _resultImage = new BrokenImageProcessor().Process(OriginalImage);
                        OnPropertyChanged(() => DisplayImage);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessedImage"/> class without a Path.
        /// </summary>
        /// <param name="originalImage">The original image from which this instance should be derived.</param>
        public ProcessedImage(Stemmer.Cvb.Image originalImage)
            : this(originalImage, CreateName(originalImage))
        {
            // A null name from a missing original image is turned into an empty path rather than
            // null; an empty path then gets a numbered default name.
            if (Path.Length == 0)
            {
                // Current as a default path when saving. A more meaningful value, 
                // such as the original file path when the image is loaded, should be given by derived classes.
                Path = ImageSourceCreator.CreateNumberedImageName("Image");
            }
        }

        /// <summary>
        /// Creates a name for the <see cref="ProcessedImage"/> based on <paramref name="image"/>.
        /// </summary>
        /// <param name="image">The corresponding cvb Image.</param>
        /// <returns>
        /// If <paramref name="image"/> is a <see cref="FileImage"/> then the image file path is returned.
        /// Otherwise a numbered image name is created.
        /// </returns>
        static string CreateName(Stemmer.Cvb.Image image)
        {
            if (image == null)
            {
                // Null makes the protected constructor throw ArgumentNullException, so an original
                // image is effectively required through this route.
                return null;
            }

            if (image is FileImage)
            {
                return (image as FileImage).FileName;
            }

            return ImageSourceCreator.CreateNumberedImageName("Image");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessedImage"/> class with the specified original image and path.
        /// When calling this constructor, the derived class MUST initialize all fields that are used by
        ///  overloads of the <see cref="ProcessablePoolEntry{T}.CreateResultImage"/> method.
        ///  Additionally, when calling this constructor, the derived class MUST call the <see cref="ProcessablePoolEntry{T}.Processors"/> setter..
        /// </summary>
        /// <param name="originalImage">The original image from which this instance should be derived.</param>
        /// <param name="path">The path <see cref="ProcessedImage.Path"/></param>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> was <c>null</c>.</exception>
        protected ProcessedImage(Stemmer.Cvb.Image originalImage, string path)
            : base(originalImage)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            TimeStamp = DateTime.Now;
            Path = path;
            // Must run after the base constructor, because the menu items capture the command
            // instances created there.
            InitializeContextMenuData();            
        }

        /// <summary>
        /// Initializes the properties, that describe context menu items.
        /// </summary>
        private void InitializeContextMenuData()
        {
            this.OpenImageData = new ContextMenuMenuItemData()
            {
                Header = Localization.GetString("ImagePoolListView_ContextMenuOpenImage_Header"),
                Command = TeachBenchCommands.OpenImage,
                IconUri = new Uri("/TeachBench;component/Images/OpenImage_16x16.png", UriKind.Relative),
                ToolTipDescription = Localization.GetString("ImagePoolListView_ContextMenuOpenImage_ToolTipDescription")
            };

            this.SaveImageData = new ContextMenuMenuItemData()
            {
                Header = Localization.GetString("ImagePoolListView_ContextMenuSaveImage_Header"),
                Command = SaveImageCommand,
                IconUri = new Uri("/TeachBench;component/Images/SaveImage_16x16.png", UriKind.Relative),
                ToolTipDescription = Localization.GetString("ImagePoolListView_ContextMenuSaveImage_ToolTipDescription")
            };

            this.SaveProcessedImageData = new ContextMenuMenuItemData()
            {
                Header = Localization.GetString("ImagePoolListView_ContextMenuSaveProcessedImage_Header"),
                Command = SaveProcessedImageCommand,
                IconUri = new Uri("/TeachBench;component/Images/SaveImage_16x16.png", UriKind.Relative),
                ToolTipDescription = Localization.GetString("ImagePoolListView_ContextMenuSaveProcessedImage_ToolTipDescription")
            };

            this.CopyProcessorChainData = new ContextMenuMenuItemData()
            {
                Header = Localization.GetString("ImagePoolListView_ContextMenuCopyProcessorChain_Header"),
                Command = CopyProcessorChainCommand,
                IconUri = new Uri("/TeachBench;component/Images/Paste_16x16.png", UriKind.Relative),
                ToolTipDescription = Localization.GetString("ImagePoolListView_ContextMenuCopyProcessorChain_ToolTipDescription")
            };

            this.PasteProcessorChainData = new ContextMenuMenuItemData()
            {
                Header = Localization.GetString("ImagePoolListView_ContextMenuPasteProcessorChain_Header"),
                Command = PasteProcessorChainCommand,
                IconUri = new Uri("/TeachBench;component/Images/CloneImage_16x16.png", UriKind.Relative),
                ToolTipDescription = Localization.GetString("ImagePoolListView_ContextMenuPasteProcessorChain_ToolTipDescription")
            };

            this.SaveImageWithProcessorsData = new ContextMenuMenuItemData()
            {
                Header = Localization.GetString("ImagePoolListView_ContextMenuSaveImageWithProcessors_Header"),
                Command = SaveImageWithProcessorsCommand,
                IconUri = new Uri("/TeachBench;component/Images/SaveImage_16x16.png", UriKind.Relative),
                ToolTipDescription = Localization.GetString("ImagePoolListView_ContextMenuSaveImageWithProcessors_ToolTipDescription")
            };

            this.SaveProcessorsData = new ContextMenuMenuItemData()
            {
                Header = Localization.GetString("ImagePoolListView_ContextMenuSaveProcessors_Header"),
                Command = SaveProcessorsCommand,
                IconUri = new Uri("/TeachBench;component/Images/SaveImage_16x16.png", UriKind.Relative),
                ToolTipDescription = Localization.GetString("ImagePoolListView_ContextMenuSaveProcessors_ToolTipDescription")
            };

            this.LoadProcessorsData = new ContextMenuMenuItemData()
            {
                Header = Localization.GetString("ImagePoolListView_ContextMenuLoadProcessors_Header"),
                Command = LoadProcessorsCommand,
                IconUri = new Uri("/TeachBench;component/Images/OpenImage_16x16.png", UriKind.Relative),
                ToolTipDescription = Localization.GetString("ImagePoolListView_ContextMenuLoadProcessors_ToolTipDescription")
            };
        }

        /// <summary>
        /// Gets the <see cref="ImageType"/>
        /// </summary>
        public virtual ImageType ImageType
        {
            get { return ImageType.Image; }
        }

        /// <summary>
        /// Gets the <see cref="Image"/> for display.
        /// </summary>
        public Stemmer.Cvb.Image DisplayImage
        {
            get { return ResultImage; }
        }

        /// <summary>
        /// Gets the <see cref="System.DateTime"/> instance corresponding to the time,
        /// when this image was created, i.e. when its original image was loaded.
        /// </summary>
        public DateTime TimeStamp { private set; get; }

        /// <summary>
        /// Gets a path to related data, such as the image file path or a name that can be used when saving this instance to disk.
        /// </summary>
        public string Path { private set; get; }

        /// <summary>
        /// Asks the user to save the Original <see cref="Image"/>.
        /// </summary>
        protected override void SaveImage()
        {
            var imageSaver = ServiceLocator.Current.GetInstance<IImageSaver>();
            var path = Path;
            // Path is passed as a suggestion only; the chosen path is discarded, so Path keeps its
            // original value.
            imageSaver.SaveImageByDialogWithHint(OriginalImage, ref path);
        }

        /// <summary>
        /// Asks the user to save the <see cref="ProcessedImage.ResultImage"/>.
        /// </summary>
        protected override void SaveProcessedImage()
        {
            var imageSaver = ServiceLocator.Current.GetInstance<IImageSaver>();
            var path = Path;
            imageSaver.SaveImageByDialogWithHint(ResultImage, ref path);
        }

        /// <summary>
        /// Asks the user to save the the Original <see cref="ProcessedImage.OriginalImage"/> and the <see cref="IImageProcessor"/>s used to manipulate this instance.
        /// </summary>
        protected override void SaveImageWithProcessors()
        {
            var imageSaver = ServiceLocator.Current.GetInstance<IImageSaver>();
            var path = Path;
            // The processor chain is written only when the user actually saved the image, and next
            // to it under the same name with an .xml extension.
            if (imageSaver.SaveImageByDialogWithHint(OriginalImage, ref path))
            {
                try
                {
                    // The file is overwritten, not appended to, and written as UTF-8.
                    using (var writer = new StreamWriter(System.IO.Path.ChangeExtension(path, ".xml"), false, System.Text.Encoding.UTF8))
                    {
                        ImageProcessorCollection<Stemmer.Cvb.Image, ImageFormat>.Create(this).Save(writer);
                    }
                }
                catch (Exception ex)
                {
                    // A failed chain write is reported, but the image file that was already saved
                    // stays on disk.
                    ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").ShowMessage(NotificationIcon.Error, Localization.GetString("SaveProcessorsWindow_ErrorHeader"), ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns an image to be used by the <see cref="ProcessedImage.ResultImage"/> setter whenever an exception has been caught.
        /// </summary>
        /// <returns>
        /// An instance of type <see cref="BrokenImageProcessor"/> is returned.
        /// </returns>
        protected override Stemmer.Cvb.Image MakeBrokenResult()
        {
            return new BrokenImageProcessor().Process(OriginalImage);
        }

        /// <summary>
        /// Creates a nested list of <see cref="IImageProcessor"/>s.
        /// </summary>
        /// <param name="processor">The last <see cref="IImageProcessor"/> in the list.</param>
        /// <returns>A string representing the nested call list of the <see cref="IImageProcessor"/>s</returns>
        protected override string CreateProcessorCallList(IProcessor<Stemmer.Cvb.Image, ImageFormat> processor)
        {
            ImageProcessorOutputConverter converter = new ImageProcessorOutputConverter() { NewLine = false };
            List<IProcessor<Stemmer.Cvb.Image, ImageFormat>> processors = new List<IProcessor<Stemmer.Cvb.Image, ImageFormat>>();

            // Walks from the failing processor back to the root, inserting at the front so the
            // list ends up in processing order.
            while (processor != null)
            {
                processors.Insert(0, processor);
                processor = processor.ParentProcessor;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("Original image → ");
            // The first entry is listed without a name and the last one is marked as the error.
            // For a chain of root, A, B this gives "Original image → root", "A → A output", "B →
            // Error!".
            sb.AppendLine(converter.Convert(processors.First(), typeof(string), null, null) as string);
            // The loop skips both ends, which are written separately before and after it.
            for (int i = 1; i < processors.Count - 1; i++)
            {
                sb.Append(processors[i].Name);
                sb.Append(" → ");
                sb.AppendLine(converter.Convert(processors[i], typeof(string), null, null) as string);
            }
            sb.Append(processors.Last().Name);
            sb.AppendLine(" → Error!");

            return sb.ToString();
        }

        /// <summary>
        /// Resets the parent processor values in <see cref="IProcessor{T}.ParentProcessor"/>.
        /// </summary>
        protected override void RebuildParentProcessors()
        {
            // Without an original image there is no root to link to, and the parent links are left
            // unchanged.
            if (OriginalImage != null)
            {
                // A fresh root wraps the original image, so the first processor's input is always
                // the current original.
                IProcessor<Stemmer.Cvb.Image, ImageFormat> lastProcessor = new RootImageProcessor(OriginalImage);

                foreach (var processor in Processors)
                {
                    processor.ParentProcessor = lastProcessor;
                    lastProcessor = processor;
                }
            }
        }

        /// <summary>
        /// Starts dragging the result image while the left mouse button is pressed.
        /// </summary>
        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Dragging starts only while the left button is down; other moves are ignored.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DataObject data = new DataObject();
                // The result image is what gets dragged, under a custom format name that drop
                // targets must ask for.
                data.SetData("CvbImage", ResultImage);
                DragDrop.DoDragDrop(sender as DependencyObject, data, DragDropEffects.Copy);
            }
        }
    }
}
