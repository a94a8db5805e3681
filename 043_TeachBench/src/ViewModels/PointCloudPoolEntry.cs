/*
 * Wraps a point cloud as a pool entry, with processing and result handling inherited from
 * ProcessablePoolEntry. PointCloud exposes the original. Setting a new ResultImage clears IsDirty,
 * raises a PointCloud change and fires DisplayPointCloudChanged. Entries without a file name get a
 * numbered "Pointcloud" name. Saving writes the result through the point-cloud pool; the other
 * save variants throw NotImplementedException. RebuildParentProcessors chains the processors
 * behind a root processor over the original.
 */
using Stemmer.Cvb;
using TeachBench.Base;
using TeachBench.Base.Interactivity;
using TeachBench.Base.ViewModels;
using Microsoft.Practices.ServiceLocation;
using System;
using System.ComponentModel.Composition;
using System.Text;
using System.Windows;

namespace TeachBench.ViewModels
{
    /// <summary>
    /// Represents a pool entry containing a cvb PointCloud.
    /// </summary>
    public class PointCloudPoolEntry : ProcessablePoolEntry<PointCloud, PointCloudFormat>, IPointCloudPoolEntry
    {
        /// <summary>
        /// Suffixes appended to a resource key prefix such as CONTEXTMENU_SAVE_IMAGE to look up the
        /// header and tooltip texts.
        /// </summary>
        public const string HEADER = "_Header";
        public const string TOOLTIP_DESCRIPTION = "_ToolTipDescription";

        private PointCloud _resultImage;
        public const string CONTEXTMENU_SAVE_IMAGE = "PointCloudPoolListView_ContextMenuSavePointCloud";

        public event EventHandler DisplayPointCloudChanged;

        public PointCloud PointCloud
        {
            get
            {
                return OriginalImage;
            }
        }

        public override PointCloud ResultImage
        {
            get
            {
                return _resultImage;
            }
            protected set
            {
                // The rest runs only when the value actually changes, so assigning the same result
                // raises nothing.
                if(SetProperty(ref _resultImage, value))
                {
                    IsDirty = false;

                    // If a listener throws on the change notification, the new result is disposed
                    // and replaced with a clone of the original, and listeners are notified again.
                    // Out-of-memory first shows a warning; other exceptions are absorbed without a
                    // message.
                    try
                    {
                        OnPropertyChanged(() => PointCloud);
                    }
                    catch (Exception e)
                    {
                        if(e is OutOfMemoryException)
                        {
                            ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").ShowMessage(NotificationIcon.Warning,
                                Localization.GetString("ProcessedImage_MemoryWarningHeader"),
                                Localization.GetString("ProcessedImage_MemoryWarningText"));
                        }

                        if (_resultImage != null)
                        {
                            _resultImage.Dispose();
                        }

                        _resultImage = MakeBrokenResult();

                        OnPropertyChanged(() => PointCloud);
                    }

                    // Fires after any replacement, so subscribers see the final result.
                    if(DisplayPointCloudChanged != null)
                    {
                        DisplayPointCloudChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Holds the fileName argument. From the one-argument constructor this is a generated name
        /// such as "Pointcloud1".
        /// </summary>
        public string Path { get; }

        public DateTime TimeStamp { get; }

        /// <summary>
        /// The name comes from the counter shared with ImageSourceCreator: the first such entry is
        /// "Pointcloud1", the next "Pointcloud2".
        /// </summary>
        public PointCloudPoolEntry(PointCloud pointCloud)
            : this(pointCloud, ImageSourceCreator.CreateNumberedPointCloudName("Pointcloud"))
        {

        }

        public PointCloudPoolEntry(PointCloud pointCloud, string fileName)
            : base(pointCloud)
        {
            this.Path = fileName;
            // Set once, in local time, when the entry is created.
            this.TimeStamp = DateTime.Now;

            InitializeContextMenuItems();
        }

        private void InitializeContextMenuItems()
        {
            this.SaveImageData = new ContextMenuMenuItemData()
            {
                Header = Localization.GetString(CONTEXTMENU_SAVE_IMAGE + HEADER),
                Command = this.SaveImageCommand,
                IconUri = new Uri("/TeachBench;component/Images/SavePointCloud_32x32.png", UriKind.Relative),
                ToolTipDescription = Localization.GetString(CONTEXTMENU_SAVE_IMAGE + TOOLTIP_DESCRIPTION),
            };

        }

        /// <summary>
        /// Saves the processed ResultImage, not the original, to Path via the point-cloud pool.
        /// </summary>
        protected override void SaveImage()
        {
            var pointCloudPoolVM = ServiceLocator.Current.GetInstance<PointCloudPoolViewModel>();
            var path = this.Path;
            pointCloudPoolVM.SavePointCloud(this.ResultImage, path);
        }

        protected override void SaveProcessedImage()
        {
            throw new NotImplementedException("Saving pointclouds is currently not supported.");
        }

        protected override void SaveImageWithProcessors()
        {
            throw new NotImplementedException("Saving pointclouds is currently not supported.");
        }

        protected override string CreateProcessorCallList(IProcessor<PointCloud, PointCloudFormat> processor)
        {
            return "";
        }

        /// <summary>
        /// Returns a fresh clone, so disposing a failed result elsewhere never touches the
        /// original.
        /// </summary>
        protected override PointCloud MakeBrokenResult()
        {
            return this.PointCloud.Clone();
        }

        /// <summary>
        /// Each processor's parent is the one before it, starting from a root over the original.
        /// With Processors A, B, A's parent is the root and B's parent is A. Nothing changes while
        /// OriginalImage is null.
        /// </summary>
        protected override void RebuildParentProcessors()
        {
            if (OriginalImage != null)
            {
                IProcessor<PointCloud, PointCloudFormat> pointCloudProcessor = new RootPointCloudProcessor(OriginalImage);

                foreach (IProcessor<PointCloud, PointCloudFormat> processor in Processors)
                {
                    processor.ParentProcessor = pointCloudProcessor;
                    pointCloudProcessor = processor;
                }
            }
        }
    }
}
