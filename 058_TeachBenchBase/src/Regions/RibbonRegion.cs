/*
 * Defines an attached string property that tags a UI element with a ribbon tab name, read and
 * written through static accessors that reject a null element.
 */
using System;
using System.Windows;

namespace TeachBench.Base.Regions
{
    public static class RibbonRegion
    {
        /// <summary>
        /// Registered without metadata, so an element that was never tagged reads back null from
        /// GetTabName.
        /// </summary>
        public static readonly DependencyProperty TabNameProperty =
                DependencyProperty.RegisterAttached("TabName", typeof(string), typeof(RibbonRegion));

        public static string GetTabName(UIElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            return element.GetValue(TabNameProperty) as string;
        }

        public static void SetTabName(UIElement element, string tab)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            element.SetValue(TabNameProperty, tab);
        }
    }
}
