/*
 * Single shared, MEF-exported contextual ribbon tab group headed "Mask Editor", hidden until
 * something sets IsVisible.
 */
using System.ComponentModel.Composition;

namespace TeachBench.Base.ViewModels
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class MaskEditorTabGroup : RibbonContextualTabGroupData
    {
        public const string Name = "Mask Editor";

        public MaskEditorTabGroup()
        {
            this.Header = Name;
            this.IsVisible = false;
        }
    }
}
