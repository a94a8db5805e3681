/*
 * Supplies a property-grid editor for doubles that shows three decimals but steps by whole units,
 * with a lower bound of 0.001.
 */
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using Xceed.Wpf.Toolkit;
using System.Windows.Data;


namespace TeachBench.Base.PropertyEditors
{
    public class DoubleUpDownEditorLargeIncrementThreeDecimalPlaces : ITypeEditor
    {
        #region ITypeEditor Members

        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            // With Increment 1.000, a value of 2.345 steps to 3.345. "N3" keeps the three decimals
            // visible, e.g. "1,002.345" in an English culture.
            var updown = new DoubleUpDown
            {
                AutoSelectBehavior = AutoSelectBehavior.OnFocus,
                BorderThickness = new Thickness(),
                FormatString = "N3",
                Increment = 1.000,
                Minimum = 0.001,
                TextAlignment = TextAlignment.Left
            };
            // Edits flow back to the property unless the item is read-only, in which case the
            // binding is OneWay.
            BindingOperations.SetBinding(updown, DoubleUpDown.ValueProperty, new Binding("Value") { Source = propertyItem, ValidatesOnDataErrors = true, ValidatesOnExceptions = true, Mode = propertyItem.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay });
            return updown;
        }

        #endregion
    }
}
