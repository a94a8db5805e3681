/*
 * Wraps a Cvb Rect so a property grid shows its edges and area as read-only rows. Each row reads
 * straight from the stored rectangle. The Localized attributes supply the category, label and
 * description, and PropertyOrder fixes the sequence Left, Top, Right, Bottom, Area.
 */
using System;
using System.ComponentModel;
using Stemmer.Cvb;
using TeachBench.Base.Attributes;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;


namespace TeachBench.Base.PropertyAdaptors
{
    public class RectReadOnlyAdaptor
    {
        public RectReadOnlyAdaptor(Rect rect)
        {
            Rectangle = rect;
        }


        /// <summary>
        /// Returns an empty string so any place that shows the adaptor itself as text shows
        /// nothing, leaving only its rows.
        /// </summary>
        public override string ToString()
        {
            return String.Empty;
        }


        /// <summary>
        /// Hidden from the grid so that only the five derived rows appear; the setter is private,
        /// so the rectangle is fixed after construction.
        /// </summary>
        [Browsable(false)]
        public Rect Rectangle { get; private set; }


        [LocalizedCategory("Base_RectCategory")]
        [LocalizedDisplayName("Base_RectLeft")]
        [LocalizedDescription("Base_RectLeftDescription")]
        [PropertyOrder(0)]
        public int Left { get { return Rectangle.Left; } }


        [LocalizedCategory("Base_RectCategory")]
        [LocalizedDisplayName("Base_RectTop")]
        [LocalizedDescription("Base_RectTopDescription")]
        [PropertyOrder(1)]
        public int Top { get { return Rectangle.Top; } }


        [LocalizedCategory("Base_RectCategory")]
        [LocalizedDisplayName("Base_RectRight")]
        [LocalizedDescription("Base_RectRightDescription")]
        [PropertyOrder(2)]
        public int Right { get { return Rectangle.Right; } }


        [LocalizedCategory("Base_RectCategory")]
        [LocalizedDisplayName("Base_RectBottom")]
        [LocalizedDescription("Base_RectBottomDescription")]
        [PropertyOrder(3)]
        public int Bottom { get { return Rectangle.Bottom; } }


        /// <summary>
        /// The only row typed double; it passes on whatever Rect.Area computes.
        /// </summary>
        [LocalizedCategory("Base_RectCategory")]
        [LocalizedDisplayName("Base_RectArea")]
        [LocalizedDescription("Base_RectAreaDescription")]
        [PropertyOrder(4)]
        public double Area { get { return Rectangle.Area; } }
    }
}
