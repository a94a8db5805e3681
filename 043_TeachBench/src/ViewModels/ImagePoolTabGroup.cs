using System.ComponentModel.Composition;
using TeachBench.Base.ViewModels;

namespace TeachBench.ViewModels
{
    /// <summary>
    /// Contextual tab group for the image pool ribbon tab.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ImagePoolTabGroup : RibbonContextualTabGroupData
    {
        /// <summary>
        /// Name of this tab group.
        /// </summary>
        public const string Name = "Image Pool";

        /// <summary>
        /// Creates a new instance of <see cref="ImagePoolTabGroup"/>.
        /// </summary>
        public ImagePoolTabGroup()
        {
            Header = Name;
            // The group starts hidden; it is shown from elsewhere when the image pool is in use.
            IsVisible = false;
        }
    }
}
