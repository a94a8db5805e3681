// Stand-in for the Extended WPF Toolkit's property grid: lists the properties of SelectedObject
// by category with an editor each (a type editor named by [Editor], a choice list from
// [ItemsSource], or one by the property's type), expands [ExpandableObject] properties into their
// own properties, and raises PropertyValueChanged when a value changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    public delegate void PropertyValueChangedEventHandler(object sender, PropertyValueChangedEventArgs e);

    public class PropertyValueChangedEventArgs : RoutedEventArgs
    {
        public PropertyValueChangedEventArgs(RoutedEvent routedEvent, object source, object oldValue, object newValue)
            : base(routedEvent, source)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }
        public object NewValue { get; private set; }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((PropertyValueChangedEventHandler)genericHandler)(genericTarget, this);
        }
    }

    public class PropertyItemCollection : ReadOnlyObservableCollection<PropertyItem>
    {
        public PropertyItemCollection(ObservableCollection<PropertyItem> items) : base(items) { }
    }

    /// <summary>A row of the grid that holds a value.</summary>
    public abstract class CustomPropertyItem : ContentControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(CustomPropertyItem),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        internal PropertyGrid Grid { get; set; }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CustomPropertyItem)d).Grid?.RaisePropertyValueChanged((CustomPropertyItem)d, e.OldValue, e.NewValue);
        }

        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewGotKeyboardFocus(e);
            if (Grid != null)
                Grid.SelectedPropertyItem = this;
        }
    }

    /// <summary>The row of one property of an object.</summary>
    public class PropertyItem : CustomPropertyItem
    {
        private readonly ObservableCollection<PropertyItem> _properties = new ObservableCollection<PropertyItem>();
        private readonly Expander _expander;

        internal PropertyItem(PropertyGrid grid, object instance, PropertyDescriptor descriptor)
        {
            Instance = instance;
            PropertyDescriptor = descriptor;
            Properties = new PropertyItemCollection(_properties);
            IsReadOnly = descriptor.IsReadOnly;
            IsExpandable = descriptor.Attributes.OfType<ExpandableObjectAttribute>().Any();
            ToolTip = string.IsNullOrEmpty(descriptor.Description) ? null : descriptor.Description;

            BindingOperations.SetBinding(this, ValueProperty, new Binding(descriptor.Name)
            {
                Source = instance,
                Mode = IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                ValidatesOnDataErrors = true,
                ValidatesOnExceptions = true,
                NotifyOnValidationError = true
            });
            // Joined to the grid after the first value arrives, so building the rows raises no
            // PropertyValueChanged.
            Grid = grid;

            var row = new System.Windows.Controls.Grid();
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var label = new TextBlock { Text = DisplayName, Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Center };
            var editor = ResolveEditor();
            System.Windows.Controls.Grid.SetColumn(editor, 1);
            row.Children.Add(label);
            row.Children.Add(editor);

            if (IsExpandable)
            {
                _expander = new Expander { Header = row };
                _expander.Expanded += (s, e) => FillProperties();
                Content = _expander;
            }
            else
            {
                Content = row;
            }
        }

        public PropertyDescriptor PropertyDescriptor { get; private set; }
        public object Instance { get; private set; }
        public bool IsReadOnly { get; private set; }
        public bool IsExpandable { get; private set; }
        public IList Properties { get; private set; }
        public string DisplayName => PropertyDescriptor.DisplayName;
        public string Category => PropertyDescriptor.Category;

        public bool IsExpanded
        {
            get { return _expander != null && _expander.IsExpanded; }
            set
            {
                if (_expander != null)
                    _expander.IsExpanded = value;
            }
        }

        private void FillProperties()
        {
            var panel = new StackPanel { Margin = new Thickness(12, 0, 0, 0) };
            _properties.Clear();
            if (Value != null)
            {
                foreach (var item in PropertyGrid.CreateItems(Grid, Value))
                {
                    _properties.Add(item);
                    panel.Children.Add(item);
                }
            }
            _expander.Content = panel;
        }

        private FrameworkElement ResolveEditor()
        {
            var editorAttribute = PropertyDescriptor.Attributes.OfType<EditorAttribute>().FirstOrDefault();
            var editorType = editorAttribute == null ? null : Type.GetType(editorAttribute.EditorTypeName);
            if (editorType != null && typeof(ITypeEditor).IsAssignableFrom(editorType))
                return ((ITypeEditor)Activator.CreateInstance(editorType)).ResolveEditor(this);

            var valueBinding = new Binding("Value") { Source = this, Mode = IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay };
            var itemsSource = PropertyDescriptor.Attributes.OfType<ItemsSourceAttribute>().FirstOrDefault();
            Type type = Nullable.GetUnderlyingType(PropertyDescriptor.PropertyType) ?? PropertyDescriptor.PropertyType;
            if (itemsSource != null || type.IsEnum)
            {
                var combo = new ComboBox { IsEnabled = !IsReadOnly, DisplayMemberPath = "DisplayName", SelectedValuePath = "Value" };
                if (itemsSource != null)
                    combo.ItemsSource = ((IItemsSource)Activator.CreateInstance(itemsSource.Type)).GetValues();
                else
                    combo.ItemsSource = Enum.GetValues(type).Cast<object>().Select(v => new Item { Value = v, DisplayName = v.ToString() }).ToList();
                BindingOperations.SetBinding(combo, System.Windows.Controls.Primitives.Selector.SelectedValueProperty, valueBinding);
                return combo;
            }
            if (type == typeof(bool))
            {
                var check = new CheckBox { IsEnabled = !IsReadOnly, VerticalAlignment = VerticalAlignment.Center };
                BindingOperations.SetBinding(check, System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, valueBinding);
                return check;
            }
            if (type == typeof(int))
            {
                var updown = new IntegerUpDown { IsReadOnly = IsReadOnly };
                BindingOperations.SetBinding(updown, IntegerUpDown.ValueProperty, valueBinding);
                return updown;
            }
            // Here float properties share the double editor, whereas the toolkit gives float its
            // own single-precision up-down editor.
            if (type == typeof(double) || type == typeof(float))
            {
                var updown = new DoubleUpDown { IsReadOnly = IsReadOnly };
                BindingOperations.SetBinding(updown, DoubleUpDown.ValueProperty, valueBinding);
                return updown;
            }
            // Every other type, including the other numeric types, dates and colours, gets a plain
            // text box in this stub, whereas the toolkit has editors for these types.
            var text = new TextBox { IsReadOnly = IsReadOnly || IsExpandable };
            BindingOperations.SetBinding(text, TextBox.TextProperty, valueBinding);
            return text;
        }
    }

    public class PropertyGrid : ContentControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
            "SelectedObject", typeof(object), typeof(PropertyGrid),
            new PropertyMetadata(null, (d, e) => ((PropertyGrid)d).OnSelectedObjectChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty SelectedPropertyItemProperty = DependencyProperty.Register(
            "SelectedPropertyItem", typeof(object), typeof(PropertyGrid), new PropertyMetadata(null));

        /// <summary>
        /// Only stored here: this stub draws no search box, whereas the toolkit's grid shows a
        /// filter box above the rows while this is true.
        /// </summary>
        public static readonly DependencyProperty ShowSearchBoxProperty = DependencyProperty.Register(
            "ShowSearchBox", typeof(bool), typeof(PropertyGrid), new PropertyMetadata(true));

        /// <summary>
        /// Only stored here: this stub shows no sort buttons and always groups rows by category,
        /// whereas the toolkit's grid shows buttons to switch between categorized and alphabetical
        /// order.
        /// </summary>
        public static readonly DependencyProperty ShowSortOptionsProperty = DependencyProperty.Register(
            "ShowSortOptions", typeof(bool), typeof(PropertyGrid), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register(
            "ShowTitle", typeof(bool), typeof(PropertyGrid), new PropertyMetadata(true, (d, e) => ((PropertyGrid)d).Build()));

        public static readonly RoutedEvent PropertyValueChangedEvent = EventManager.RegisterRoutedEvent(
            "PropertyValueChanged", RoutingStrategy.Bubble, typeof(PropertyValueChangedEventHandler), typeof(PropertyGrid));

        private readonly ObservableCollection<PropertyItem> _properties = new ObservableCollection<PropertyItem>();

        public PropertyGrid()
        {
            Properties = new PropertyItemCollection(_properties);
        }

        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        public object SelectedPropertyItem
        {
            get { return GetValue(SelectedPropertyItemProperty); }
            set { SetValue(SelectedPropertyItemProperty, value); }
        }

        public bool ShowSearchBox
        {
            get { return (bool)GetValue(ShowSearchBoxProperty); }
            set { SetValue(ShowSearchBoxProperty, value); }
        }

        public bool ShowSortOptions
        {
            get { return (bool)GetValue(ShowSortOptionsProperty); }
            set { SetValue(ShowSortOptionsProperty, value); }
        }

        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }

        public IList Properties { get; private set; }

        public event PropertyValueChangedEventHandler PropertyValueChanged
        {
            add { AddHandler(PropertyValueChangedEvent, value); }
            remove { RemoveHandler(PropertyValueChangedEvent, value); }
        }

        protected virtual void OnSelectedObjectChanged(object oldValue, object newValue)
        {
            Build();
        }

        public void ExpandAllProperties()
        {
            foreach (PropertyItem item in _properties)
                Expand(item);
        }

        private static void Expand(PropertyItem item)
        {
            if (!item.IsExpandable)
                return;
            item.IsExpanded = true;
            foreach (PropertyItem child in item.Properties)
                Expand(child);
        }

        internal void RaisePropertyValueChanged(CustomPropertyItem item, object oldValue, object newValue)
        {
            item.RaiseEvent(new PropertyValueChangedEventArgs(PropertyValueChangedEvent, item, oldValue, newValue));
        }

        /// <summary>The browsable properties of an object, by category, then PropertyOrder, then name.</summary>
        internal static IEnumerable<PropertyItem> CreateItems(PropertyGrid grid, object instance)
        {
            return TypeDescriptor.GetProperties(instance, new Attribute[] { BrowsableAttribute.Yes })
                .Cast<PropertyDescriptor>()
                .OrderBy(p => p.Category)
                .ThenBy(p => p.Attributes.OfType<PropertyOrderAttribute>().Select(a => a.Order).DefaultIfEmpty(0).First())
                .ThenBy(p => p.DisplayName)
                .Select(p => new PropertyItem(grid, instance, p))
                .ToList();
        }

        private void Build()
        {
            SelectedPropertyItem = null;
            _properties.Clear();
            var panel = new StackPanel();
            var selected = SelectedObject;
            if (selected != null)
            {
                // The title in this stub is only the selected object's type name, whereas the
                // toolkit's title also shows the object's name.
                if (ShowTitle)
                    panel.Children.Add(new TextBlock { Text = selected.GetType().Name, FontWeight = FontWeights.Bold, Margin = new Thickness(2) });
                foreach (var category in CreateItems(this, selected).GroupBy(i => i.Category))
                {
                    var items = new StackPanel();
                    foreach (var item in category)
                    {
                        _properties.Add(item);
                        items.Children.Add(item);
                    }
                    panel.Children.Add(new Expander { Header = category.Key, IsExpanded = true, Content = items });
                }
            }
            Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Editors
{
    /// <summary>Builds the editor of a property row.</summary>
    public interface ITypeEditor
    {
        FrameworkElement ResolveEditor(PropertyItem propertyItem);
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }

    /// <summary>Shows the property's own properties beneath it.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ExpandableObjectAttribute : Attribute
    {
    }

    /// <summary>Names the IItemsSource whose values the property may take.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ItemsSourceAttribute : Attribute
    {
        public ItemsSourceAttribute(Type type)
        {
            if (!typeof(IItemsSource).IsAssignableFrom(type))
                throw new ArgumentException("Type must implement the IItemsSource interface.", nameof(type));
            Type = type;
        }

        public Type Type { get; set; }
    }

    public interface IItemsSource
    {
        ItemCollection GetValues();
    }

    public class Item
    {
        public string DisplayName { get; set; }
        public object Value { get; set; }
    }

    public class ItemCollection : List<Item>
    {
        public void Add(object value)
        {
            Add(new Item { Value = value, DisplayName = value?.ToString() });
        }

        public void Add(object value, string displayName)
        {
            Add(new Item { Value = value, DisplayName = displayName });
        }
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Converters
{
    internal static class NamespaceMarker { }
}
