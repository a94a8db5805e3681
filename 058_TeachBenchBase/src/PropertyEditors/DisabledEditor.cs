/*
 * Supplies a property-grid editor that shows the value greyed out in a borderless, read-only text
 * box, so it can be seen but not typed into.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;


namespace TeachBench.Base.PropertyEditors
{
    public class DisabledEditor : ITypeEditor
    {
        #region ITypeEditor Members

        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            var textBox = new TextBox
            {
                Foreground = SystemColors.GrayTextBrush,
                BorderThickness = new Thickness(),
                IsReadOnly = true
            };
            // The binding is TwoWay unless the item is read-only, but IsReadOnly on the text box
            // already stops typing. Validation errors and exceptions from the source surface on
            // the box.
            BindingOperations.SetBinding(textBox, TextBox.TextProperty, new Binding("Value") { Source = propertyItem, ValidatesOnDataErrors = true, ValidatesOnExceptions = true, Mode = propertyItem.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay });
            return textBox;
        }

        #endregion
    }
}
