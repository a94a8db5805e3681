/*
 * Builds a read-only property-grid view of a collection property. It creates one TElementView per
 * element, sets the element as its DataContext and stacks the views vertically.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;


namespace TeachBench.Base.PropertyEditors
{
    public class ReadOnlyEnumerationEditor<TElementView> : ITypeEditor where TElementView : Control, new()
    {
        #region Implementation of ITypeEditor

        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            var container = new StackPanel { Orientation = Orientation.Vertical };
            // The value is read once through the descriptor instead of being bound, so later
            // changes to the collection do not update the panel until the editor is resolved
            // again.
            var children = propertyItem.PropertyDescriptor.GetValue(propertyItem.Instance) as IEnumerable;
            // A null value, or one that is not enumerable, yields an empty panel.
            foreach (var child in children ?? new object[0])
            {
                var outputView = new TElementView();
                outputView.DataContext = child;
                container.Children.Add(outputView);
            }
            return container;
        }

        #endregion
    }
}
