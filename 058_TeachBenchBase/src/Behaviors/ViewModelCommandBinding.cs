using System;
using System.Windows;
using System.Windows.Input;

namespace TeachBench.Base.Behaviors
{
    /// <summary>
    /// allows the passing of the current CommandBindingCollection down to the
    /// user controle. This allowes the viewmodel to add CommandBindings in a MVVM style.
    /// use
    ///         xmlns:behaviors="clr-namespace:TeachBench.Base.Behaviors;assembly=TeachBench.Base"
    ///         behaviors:ViewModelCommandBinding.Register="{Binding CommandBindings}"
    ///         
    /// where "CommandBindings" is a public member of the viewmodel
    /// </summary>
    public static class ViewModelCommandBinding
    {
        public static readonly DependencyProperty RegisterProperty = CreateRegisterProperty();

        private static DependencyProperty CreateRegisterProperty()
        {
            return DependencyProperty.RegisterAttached("Register", typeof(CommandBindingCollection),
                typeof(ViewModelCommandBinding), new PropertyMetadata(null, OnRegisterChanged));
        }

        public static void SetRegister(UIElement element, CommandBindingCollection collection)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            element.SetValue(RegisterProperty, collection);
        }
        public static CommandBindingCollection GetRegister(UIElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            return (CommandBindingCollection)element.GetValue(RegisterProperty);
        }

        private static void OnRegisterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = d as UIElement;
            if (element != null)
            {
                // All command bindings already on the element are removed first, including any
                // declared in XAML, before the new collection is copied in.
                element.CommandBindings.Clear();
                CommandBindingCollection newValue = e.NewValue as CommandBindingCollection;
                // The bindings are copied at the moment the property changes, so later additions
                // to the view model's collection are not picked up. A null value leaves the
                // element with no bindings.
                if (newValue != null)
                    element.CommandBindings.AddRange(newValue);
            }
        }
    }
}
