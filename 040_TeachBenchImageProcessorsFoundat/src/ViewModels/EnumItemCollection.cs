/*
 * Property-grid item source listing every value of enum T under its declared name. For example,
 * Orientation yields Horizontal and Vertical.
 */
using System;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.ImageProcessors.Foundation.ViewModels
{
    class EnumItemCollection<T> : IItemsSource
    {
        public ItemCollection GetValues()
        {
            var ic = new ItemCollection();
            foreach (object val in Enum.GetValues(typeof(T)))
            {
                ic.Add(val, Enum.GetName(typeof(T), val));
            }
            return ic;
        }
    }
}
