/*
 * Supplies a property-grid editor for doubles: a borderless spinner showing three decimals that
 * steps by 0.01 and does not go below 0.001.
 */
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using Xceed.Wpf.Toolkit;
using System.Windows.Data;


namespace TeachBench.Base.PropertyEditors
{
    public class DoubleDecimalEditor : ITypeEditor
    {
        #region ITypeEditor Members

        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            // "N3" adds group separators, so 1234.5 shows as "1,234.500" in an English culture.
            // One step from 0.5 gives 0.51. OnFocus selects the text when the box gets focus.
            var updown = new DoubleUpDown
            {
                AutoSelectBehavior = AutoSelectBehavior.OnFocus,
                BorderThickness = new Thickness(),
                FormatString = "N3",
                Increment = 0.01,
                Minimum = 0.001,
                TextAlignment = TextAlignment.Left
            };
            // TwoWay writes edits back through the property item unless the item is read-only.
            // Invalid values are flagged through data-error and exception validation.
            BindingOperations.SetBinding(updown, DoubleUpDown.ValueProperty, new Binding("Value") { Source = propertyItem, ValidatesOnDataErrors = true, ValidatesOnExceptions = true, Mode = propertyItem.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay });
            return updown;
        }

        #endregion
    }
}
