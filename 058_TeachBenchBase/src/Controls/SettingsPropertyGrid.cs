/*
 * Extends the toolkit property grid with automatic expansion and two ways to refresh. A handler
 * added in the constructor watches value edits. When the edited property carries a
 * GridUpdateBehaviorAttribute asking for Reload, the handler rebuilds the grid by reassigning
 * SelectedObject. That reassignment runs OnSelectedObjectChanged, which expands everything when
 * AutoExpand is set. UpdateAll keeps the existing items and only re-reads their bound values from
 * the source.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Converters;
using TeachBench.Base.Attributes;

namespace TeachBench.Base.Controls
{
    public class SettingsPropertyGrid : PropertyGrid
    {
        /// <summary>
        /// Gets or sets whether all properties should be expanded automatically when a new settings object is selected
        /// </summary>
        public bool AutoExpand
        {
            get { return (bool)GetValue(AutoExpandProperty); }
            set { SetValue(AutoExpandProperty, value); }
        }

        public static readonly DependencyProperty AutoExpandProperty =
            DependencyProperty.Register(
                "AutoExpand",
                typeof(bool),
                typeof(SettingsPropertyGrid),
                new PropertyMetadata(false)
                );

        /// <summary>
        /// Initializes a <see cref="SettingsPropertyGrid"/>.
        /// </summary>
        public SettingsPropertyGrid()
        {
            // A local captured by the handler, so each grid has its own flag; it keeps value
            // changes raised during a Reload from re-entering this handler.
            var recursionGuard = false;
            // The final true registers the handler for events already marked handled as well, so
            // edits are seen even when the grid's own handling marks them.
            AddHandler(PropertyValueChangedEvent, new PropertyValueChangedEventHandler((sender, e) =>
            {
                if (recursionGuard)
                {
                    return;
                }
                try
                {
                    recursionGuard = true;
                    if (SelectedPropertyItem is PropertyItem pi && e.NewValue != e.OldValue)
                    {
                        var attributes = pi.PropertyDescriptor.Attributes.OfType<GridUpdateBehaviorAttribute>();
                        // Only the first such attribute on the property decides; a property
                        // without one never triggers a reload.
                        if (attributes.Count() > 0 && attributes.First().Behavior == UpdateBehavior.Reload)
                        {
                            Reload();
                        }
                    }
                }
                finally
                {
                    // Cleared in finally so an exception from Reload does not leave the guard set
                    // and silence every later edit.
                    recursionGuard = false;
                }

            }), true);
        }

        /// <summary>
        /// Resets the SelectedObject.
        /// </summary>
        public void Reload()
        {
            var obj = SelectedObject;
            // Passing through null makes the grid drop its items and build new ones from the same
            // object; with AutoExpand on, the second assignment sees an old value of null and a
            // new object, so the rebuilt items are expanded again.
            SelectedObject = null;
            SelectedObject = obj;
        }

        private void UpdateAllHelper(PropertyItemCollection properties)
        {
            foreach (PropertyItem prop in properties)
            {
                // UpdateTarget re-reads the source for any binding on the item's Value. Expandable
                // items are walked recursively so nested settings are refreshed too.
                var bee = BindingOperations.GetBindingExpressionBase(prop, CustomPropertyItem.ValueProperty);
                bee?.UpdateTarget();
                if (prop.IsExpandable)
                {
                    UpdateAllHelper(prop.Properties as PropertyItemCollection);
                }
            }
        }

        /// <summary>
        /// Updates all bindings in the propertygrid.
        /// </summary>
        public void UpdateAll()
        {
            UpdateAllHelper(Properties as PropertyItemCollection);
        }

        /// <summary>
        /// Called when the value of the SelectedObject changes
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected override void OnSelectedObjectChanged(object oldValue, object newValue)
        {
            base.OnSelectedObjectChanged(oldValue, newValue);
            if (AutoExpand && newValue != null && oldValue != newValue)
            {
                ExpandAllProperties();
            }
        }
    }
}
