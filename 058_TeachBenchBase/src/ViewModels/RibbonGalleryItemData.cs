using Stemmer.Cvb;

namespace TeachBench.Base.ViewModels
{
    /// <summary>
    /// Data class for a ribbon gallery item. Defines a ribbon gallery item.
    /// </summary>
    public class RibbonGalleryItemData : RibbonControlData
    {
    }
}
