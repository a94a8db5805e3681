/*
 * Wraps a CVB image that has an overlay mask as an entry in the image pool. It adds a path, a
 * creation time, selection state, a save command, context menu items and drag support. The
 * constructor refuses images without a mask and gives a generated name to images not loaded from a
 * file. It creates the save command before the menu items that use it. Disposing releases the
 * wrapped image, and selection changes are reported through IsSelectedChanged.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.ServiceLocation;

using Stemmer.Cvb;

using TeachBench.Base;
using TeachBench.Base.ViewModels;

namespace TeachBench.ViewModels
{
    /// <summary>
    /// Pool entry for an image that carries an overlay mask.
    /// </summary>
    public class BitOverlayImage : IImagePoolImage, ISelectableObject, IDisposable
    {
        #region Members

        /// <summary>
        /// Generated name for images not loaded from a file; it stays null for a FileImage, whose
        /// own file name is used instead.
        /// </summary>
        private string _path;
        private bool _isSelected;

        #endregion Members
        #region Attributes

        /// <summary>
        /// Text for resource dictionary item.
        /// </summary>
        public const string HEADER = "_Header";

        /// <summary>
        /// Text for resource dictionary item.
        /// </summary>
        public const string TOOLTIP_DESCRIPTION = "_ToolTipDescription";

        /// <summary>
        /// Text for resource dictionary item.
        /// </summary>
        public const string CONTEXTMENU_OPEN_IMAGE = "ImagePoolListView_ContextMenuOpenImage";

        /// <summary>
        /// Text for resource dictionary item.
        /// </summary>
        public const string CONTEXTMENU_SAVE_IMAGE = "ImagePoolListView_ContextMenuSaveImage";

        #endregion Attributes
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="image">The image with an overlay mask.</param>
        public BitOverlayImage(Stemmer.Cvb.Image image)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }

            // An image without an overlay mask is refused, so every constructed instance holds a
            // masked image.
            if (!image.HasOverlayMask)
            {
                throw new ArgumentException("Not a bit overlay image", "image");
            }

            // Only images that are not a FileImage get a numbered name built from "MaskImage";
            // file images keep _path null so Path reads their file name.
            if (!(image is Stemmer.Cvb.FileImage))
            {
                _path = ImageSourceCreator.CreateNumberedImageName("MaskImage");
            }

            Image = image;

            // Local time of construction, kept for the pool entry.
            TimeStamp = DateTime.Now;

            // Must exist before InitializeContextMenuData runs, because the save menu item takes
            // this command when it is built.
            SaveImageCommand = new DelegateCommand(SaveImage);

            InitializeContextMenuData();
        }

        /// <summary>
        /// The finalizer passes false, and Dispose(bool) frees the image only when passed true, so
        /// finalization alone does not dispose the image.
        /// </summary>
        ~BitOverlayImage()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Image is set to null after disposing, so a second Dispose call does nothing.
            if (disposing && Image != null)
            {
                Image.Dispose();
                Image = null;
            }
        }

        #endregion Constructors
        #region Properties

        public Stemmer.Cvb.Image Image
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the image type of this object
        /// </summary>
        public ImageType ImageType
        {
            get
            {
                return ImageType.OverlayImage;
            }
        }

        /// <summary>
        /// The shown and dragged image is the wrapped image itself, with no separate rendering.
        /// </summary>
        public Stemmer.Cvb.Image DisplayImage
        {
            get
            {
                return Image;
            }
        }

        /// <summary>
        /// Gets the time stamp upon this object's creation time.
        /// </summary>
        public DateTime TimeStamp
        {
            get;
            private set;
        }

        public string Path
        {
            get
            {
                // Falls back to the FileImage file name whenever no generated name was set; the
                // constructor makes sure one of the two applies.
                return _path ?? ((Stemmer.Cvb.FileImage)Image).FileName;
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // The event fires only on a real change, so setting the same value twice raises it
                // once.
                if (IsSelected != value)
                {
                    _isSelected = value;

                    if (IsSelectedChanged != null)
                    {
                        IsSelectedChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the command that saves the image.
        /// </summary>
        public ICommand SaveImageCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Resolves the image saver from the service locator at each call and passes the current
        /// Path as the suggested name. The path goes through a local, so whatever the saver writes
        /// back leaves this entry's Path unchanged.
        /// </summary>
        private void SaveImage()
        {
            var imageSaver = ServiceLocator.Current.GetInstance<IImageSaver>();
            string path = Path;
            imageSaver.SaveImageByDialogWithHint(Image, ref path);
        }

        #endregion Properties
        #region ImageView_ContextMenu

        /// <summary>
        /// Gets or sets the context menu item for opening the image.
        /// </summary>
        public ContextMenuMenuItemData OpenImageData
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the context menu item for saving the image.
        /// </summary>
        public ContextMenuMenuItemData SaveImageData
        {
            get;
            private set;
        }

        private void InitializeContextMenuData()
        {
            // Resource keys are built by appending a suffix; for example, CONTEXTMENU_OPEN_IMAGE +
            // HEADER gives "ImagePoolListView_ContextMenuOpenImage_Header". The open item uses the
            // shared application command, and the save item uses this instance's own command.
            OpenImageData = new ContextMenuMenuItemData()
            {
                Header = Base.Localization.GetString(CONTEXTMENU_OPEN_IMAGE + HEADER),
                Command = TeachBenchCommands.OpenImage,
                IconUri = new Uri(@"/TeachBench;component/Images/OpenImage_16x16.png", UriKind.Relative),
                ToolTipDescription = Base.Localization.GetString(CONTEXTMENU_OPEN_IMAGE + TOOLTIP_DESCRIPTION),
            };

            SaveImageData = new ContextMenuMenuItemData()
            {
                Header = Base.Localization.GetString(CONTEXTMENU_SAVE_IMAGE + HEADER),
                Command = SaveImageCommand,
                IconUri = new Uri(@"/TeachBench;component/Images/SaveImage_16x16.png", UriKind.Relative),
                ToolTipDescription = Base.Localization.GetString(CONTEXTMENU_SAVE_IMAGE + TOOLTIP_DESCRIPTION),
            };
        }

        #endregion ImageView_ContextMenu
        #region CalculatorHistory_DragDrop

        /// <summary>
        /// While the left button is held, starts a copy-only drag with DisplayImage in the data
        /// object under the "CvbImage" format, using sender as the drag source.
        /// </summary>
        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var dataObject = new DataObject();

                dataObject.SetData("CvbImage", DisplayImage);

                DragDrop.DoDragDrop(sender as DependencyObject, dataObject, DragDropEffects.Copy);
            }
        }

        #endregion CalculatorHistory_DragDrop
        #region ISelectableObject Members

        public event EventHandler IsSelectedChanged;

        #endregion
    }
}
