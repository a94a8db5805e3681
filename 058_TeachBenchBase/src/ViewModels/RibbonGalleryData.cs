/*
 * Generic ribbon gallery model whose categories each hold items of type T, with filter and column
 * settings and the selected value; the non-generic form fixes T to the standard gallery item data.
 */
using System.Collections.ObjectModel;

namespace TeachBench.Base.ViewModels
{
    /// <summary>
    /// Data class for a ribbon gallery. Defines a ribbon gallery with categories.
    /// </summary>
    public class RibbonGalleryData<T> : RibbonControlData
    {
        private bool _canUserFilter;
        public bool CanUserFilter
        {
            get { return this._canUserFilter; }
            set
            {
                SetProperty(ref this._canUserFilter, value);
            }
        }

        /// <summary>
        /// Created once in the constructor and exposed with a private setter, so views always bind
        /// to the same collection instance.
        /// </summary>
        public ObservableCollection<RibbonGalleryCategoryData<T>> CategoryDataCollection { get; private set; }

        /// <summary>
        /// Starts at 1, so items are laid out in a single column until a larger count is set.
        /// </summary>
        private int _maxColumnCount = 1;
        public int MaxColumnCount
        {
            get { return this._maxColumnCount; }
            set
            {
                SetProperty(ref this._maxColumnCount, value);
            }
        }

        private T _selectedValue;
        public T SelectedValue
        {
            get { return this._selectedValue; }
            set
            {
                SetProperty(ref this._selectedValue, value);
            }
        }

        public RibbonGalleryData()
        {
            this.CategoryDataCollection = new ObservableCollection<RibbonGalleryCategoryData<T>>();
        }
    }

    public class RibbonGalleryData : RibbonGalleryData<RibbonGalleryItemData>
    {
    }
}
