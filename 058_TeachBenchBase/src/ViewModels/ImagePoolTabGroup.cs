/*
 * Single shared, MEF-exported contextual ribbon tab group headed "Image Pool", hidden until
 * something sets IsVisible.
 */
using System.ComponentModel.Composition;

namespace TeachBench.Base.ViewModels
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class ImagePoolTabGroup : RibbonContextualTabGroupData
    {
        public const string Name = "Image Pool";

        public ImagePoolTabGroup()
        {
            this.Header = Name;
            this.IsVisible = false;
        }
    }
}
