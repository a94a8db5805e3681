/*
 * Supplies a property-grid editor that shows a fraction as a percentage with two decimals and
 * steps it in tenths of the whole.
 */
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using Xceed.Wpf.Toolkit;
using System.Windows.Data;


namespace TeachBench.Base.PropertyEditors
{
    public class PercentageEditor : ITypeEditor
    {
        #region ITypeEditor Members

        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            // "P2" multiplies by 100 for display, so a stored 0.25 shows as "25.00 %". Increment
            // 0.100 moves it by ten percentage points. Minimum 0.0001 is 0.01 %.
            var updown = new DoubleUpDown
            {
                AutoSelectBehavior = AutoSelectBehavior.OnFocus,
                BorderThickness = new Thickness(),
                FormatString = "P2",
                Increment = 0.100,
                Minimum = 0.0001,
            };
            BindingOperations.SetBinding(updown, DoubleUpDown.ValueProperty, new Binding("Value") { Source = propertyItem, ValidatesOnDataErrors = true, ValidatesOnExceptions = true, Mode = propertyItem.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay });
            return updown;
        }

        #endregion
    }
}
