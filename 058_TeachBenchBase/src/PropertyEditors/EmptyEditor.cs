/*
 * Supplies a property-grid editor that shows an empty, borderless, read-only text box; it has no
 * binding, so the property's value never appears.
 */
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;


namespace TeachBench.Base.PropertyEditors
{
    public class EmptyEditor : ITypeEditor
    {
        #region Implementation of ITypeEditor

        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            return new TextBox { BorderThickness = new Thickness(), IsReadOnly = true };
        }

        #endregion
    }
}
