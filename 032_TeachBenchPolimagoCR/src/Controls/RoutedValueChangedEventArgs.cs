/*
 * Routed event arguments holding which vector component changed and its old and new values,
 * unboxed from decimal and converted to float.
 */
using System.Windows;
using System.Windows.Controls;

namespace TeachBench.PolimagoCR.Controls
{
    public class RoutedValueChangedEventArgs : RoutedEventArgs
    {
        public RoutedValueChangedEventArgs(RoutedEvent evt, int component, RoutedPropertyChangedEventArgs<object> e) : base(evt)
        {
            Component = component;
            OldValue = (float) ((decimal) e.OldValue);
	        NewValue = (float) ((decimal) e.NewValue);
        }

        public int Component { get; private set; }
        public float NewValue { get; private set; }
        public float OldValue { get; private set; }
    }
}
