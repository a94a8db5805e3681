/*
 * Sizes an items control to its widest item. While AdjustWidthFromItems is true, a handler
 * measures every item whenever the control's item container generator changes status, and writes
 * the maximum width to the control. The handler is kept in a private attached property on the same
 * control, so switching the property off removes exactly the delegate that was added.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace TeachBench.Base.Behaviors
{
    public static class WidthFromItemsBehavior
    {
        #region Properties of the dependency object this class is attached to

        /// <summary>
        /// AdjustWidthFromItems Attached Dependency Property
        /// </summary>
        public static readonly DependencyProperty AdjustWidthFromItemsProperty =
            DependencyProperty.RegisterAttached("AdjustWidthFromItems", typeof(bool), typeof(WidthFromItemsBehavior),
                new PropertyMetadata(false, new PropertyChangedCallback(OnAdjustWidthFromItemsChanged)));

        /// <summary>
        /// holds the status handler attached to an items control
        /// </summary>
        private static readonly DependencyProperty AdjustWidthHandlerProperty =
            DependencyProperty.RegisterAttached("AdjustWidthHandler", typeof(EventHandler), typeof(WidthFromItemsBehavior),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets the AdjustWidthFromItems property.
        /// </summary>
        public static bool GetAdjustWidthFromItems(ItemsControl obj)
        {
            return (bool)obj.GetValue(AdjustWidthFromItemsProperty);
        }

        /// <summary>
        /// Sets the value of the AdjustWidthFromItems property.
        /// </summary>
        public static void SetAdjustWidthFromItems(ItemsControl obj, bool value)
        {
            obj.SetValue(AdjustWidthFromItemsProperty, value);
        }
        #endregion

        private static void OnAdjustWidthFromItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // An unbounded size lets each item report its full natural width rather than one
            // clipped to the available space.
            Size infinitSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
            ItemsControl itemsControl = d as ItemsControl;
            if(itemsControl != null)
            {
                EventHandler closureAction = delegate (object sender, EventArgs ea)
                {
                    ItemContainerGenerator generator = sender as ItemContainerGenerator;
                    if (generator != null)
                    {
                        double width = 0;
                        // Each item is measured through its generated container, or itself when it is a control.
                        // With no items the width stays 0.
                        foreach (object item in generator.Items)
                        {
                            // Items that have no generated container yet and are not controls
                            // themselves are skipped. For example, measured widths of 80, 120 and
                            // 95 give 120.
                            Control c = (generator.ContainerFromItem(item) as Control) ?? (item as Control);
                            if (c == null) continue;
                            c.Measure(infinitSize);
                            double candidate = c.DesiredSize.Width;
                            if (candidate > width) width = candidate;
                        }

                        RibbonComboBox ribbonComboBox = itemsControl as RibbonComboBox;
                        if (ribbonComboBox != null) /*normal Width property in ribbon combobox is over-compensating the size */
                            ribbonComboBox.SelectionBoxWidth = width;
                        else
                            itemsControl.Width = width;
                    }
                };
                if ((bool)e.NewValue)
                {
                    // Storing the handler before subscribing lets a later false value find and
                    // remove it.
                    itemsControl.SetValue(AdjustWidthHandlerProperty, closureAction);
                    itemsControl.ItemContainerGenerator.StatusChanged += closureAction;
                    // Running the handler right away sizes the control for items already present,
                    // since StatusChanged fires only on later generator changes.
                    closureAction.Invoke(itemsControl.ItemContainerGenerator, EventArgs.Empty); /* invoke once for the initial variant */
                }
                else
                {
                    // Every change creates a new closure, so removal must use the stored one;
                    // subtracting this call's closureAction would remove nothing.
                    EventHandler previous = itemsControl.GetValue(AdjustWidthHandlerProperty) as EventHandler;
                    if (previous != null)
                        itemsControl.ItemContainerGenerator.StatusChanged -= previous;
                    // Clearing the stored delegate releases it, along with the closure's reference
                    // to the control.
                    itemsControl.ClearValue(AdjustWidthHandlerProperty);
                }
            }
        }
    }
}
