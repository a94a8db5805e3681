using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace TeachBench.ImageProcessors.Core.Views
{
    /// <summary>
    /// Settings view of the point-cloud croppers: the 3-D preview of the cloud and crop box, and
    /// the bounds.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PointCloudCropperView : UserControl
    {
        public PointCloudCropperView()
        {
            InitializeComponent();
        }
    }
}
