using System.ComponentModel.Composition;
using TeachBench.Base;
using Point3Df = Stemmer.Cvb.Point3Df;
using PointCloud = Stemmer.Cvb.PointCloud;

namespace TeachBench.ViewModels
{
    /// <summary>
    /// View model for a processor settings in the toolbars of point cloud views like the
    /// <see cref="PointCloudOverviewViewModel"/>.
    /// </summary>
    /// <remarks>
    /// Due to missing compositional support for multiple exports of this VM this class exists only to make default exports available.
    /// </remarks>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    class PointCloudProcessorSettingsViewModel : ProcessorSettingsViewModel<PointCloud, PointCloudFormat>
    {
        /// <summary>
        /// Creates a new <see cref="PointCloudProcessorSettingsViewModel"/> instance. 
        /// </summary>
        [ImportingConstructor]
        public PointCloudProcessorSettingsViewModel(PointCloudPoolViewModel pool) : base(pool.SelectedImage as ProcessablePoolEntry<PointCloud, PointCloudFormat>) { }
    }
}
