/*
 * Single shared, MEF-exported contextual ribbon tab group headed "PointCloud Pool", hidden until
 * something sets IsVisible.
 */
using System.ComponentModel.Composition;

namespace TeachBench.Base.ViewModels
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class PointCloudPoolTabGroup : RibbonContextualTabGroupData
    {
        public const string Name = "PointCloud Pool";

        public PointCloudPoolTabGroup()
        {
            this.Header = Name;
            this.IsVisible = false;
        }
    }
}
