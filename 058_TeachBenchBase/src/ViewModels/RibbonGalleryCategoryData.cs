using System.Collections.ObjectModel;

namespace TeachBench.Base.ViewModels
{
    /// <summary>
    /// Data class for a ribbon gallery category. Defines a ribbon gallery category.
    /// </summary>
    public class RibbonGalleryCategoryData<T> : RibbonControlData
    {
        /// <summary>
        /// The item list is created once and never replaced.
        /// </summary>
        public ObservableCollection<T> GalleryItemDataCollection { get; private set; }

        public RibbonGalleryCategoryData()
        {
            this.GalleryItemDataCollection = new ObservableCollection<T>();
        }
    }

    /// <summary>
    /// Non-generic form using standard gallery item data.
    /// </summary>
    public class RibbonGalleryCategoryData : RibbonGalleryCategoryData<RibbonGalleryItemData>
    {
    }
}
