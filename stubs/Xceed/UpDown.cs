// Stand-in for the Extended WPF Toolkit's numeric up-down controls: a text box that parses and
// formats its value, keeps it between Minimum and Maximum, and steps it by Increment with the
// arrow keys and the mouse wheel.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.PropertyGrid")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.PropertyGrid.Attributes")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/toolkit", "xctk")]

namespace Xceed.Wpf.Toolkit
{
    public enum AutoSelectBehavior { Never, OnFocus }

    public abstract class CommonNumericUpDown<T> : TextBox where T : struct, IFormattable, IComparable<T>
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(T?), typeof(CommonNumericUpDown<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(T?), typeof(CommonNumericUpDown<T>), new PropertyMetadata(null, OnLimitChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(T?), typeof(CommonNumericUpDown<T>), new PropertyMetadata(null, OnLimitChanged));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof(T?), typeof(CommonNumericUpDown<T>), new PropertyMetadata(null));

        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register(
            "FormatString", typeof(string), typeof(CommonNumericUpDown<T>), new PropertyMetadata(string.Empty, (d, e) => ((CommonNumericUpDown<T>)d).ShowValue()));

        public static readonly DependencyProperty AutoSelectBehaviorProperty = DependencyProperty.Register(
            "AutoSelectBehavior", typeof(AutoSelectBehavior), typeof(CommonNumericUpDown<T>), new PropertyMetadata(AutoSelectBehavior.OnFocus));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(CommonNumericUpDown<T>));

        private readonly Func<T, T, T> _add;
        private readonly Func<T, T, T> _subtract;

        protected CommonNumericUpDown(T increment, Func<T, T, T> add, Func<T, T, T> subtract)
        {
            _add = add;
            _subtract = subtract;
            Increment = increment;
        }

        public T? Value
        {
            get { return (T?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public T? Minimum
        {
            get { return (T?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public T? Maximum
        {
            get { return (T?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public T? Increment
        {
            get { return (T?)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        public AutoSelectBehavior AutoSelectBehavior
        {
            get { return (AutoSelectBehavior)GetValue(AutoSelectBehaviorProperty); }
            set { SetValue(AutoSelectBehaviorProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        private static object CoerceValue(DependencyObject d, object value)
        {
            var control = (CommonNumericUpDown<T>)d;
            if (value == null)
                return null;
            T v = (T)value;
            if (control.Minimum.HasValue && v.CompareTo(control.Minimum.Value) < 0)
                v = control.Minimum.Value;
            if (control.Maximum.HasValue && v.CompareTo(control.Maximum.Value) > 0)
                v = control.Maximum.Value;
            return v;
        }

        private static void OnLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (CommonNumericUpDown<T>)d;
            control.ShowValue();
            control.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        private void ShowValue()
        {
            Text = Value.HasValue ? Value.Value.ToString(FormatString, CultureInfo.CurrentCulture) : string.Empty;
        }

        protected abstract bool TryParse(string text, out T value);

        private void CommitText()
        {
            if (string.IsNullOrWhiteSpace(Text))
                Value = null;
            else if (TryParse(Text, out T parsed))
                Value = parsed;
            ShowValue();
        }

        private void Step(bool up)
        {
            if (IsReadOnly || !Increment.HasValue)
                return;
            CommitText();
            T current = Value ?? default(T);
            Value = up ? _add(current, Increment.Value) : _subtract(current, Increment.Value);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                Step(e.Key == Key.Up);
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                CommitText();
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (IsKeyboardFocusWithin)
            {
                Step(e.Delta > 0);
                e.Handled = true;
            }
            base.OnMouseWheel(e);
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (AutoSelectBehavior == AutoSelectBehavior.OnFocus)
                SelectAll();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            CommitText();
            base.OnLostKeyboardFocus(e);
        }
    }

    public class DoubleUpDown : CommonNumericUpDown<double>
    {
        public DoubleUpDown() : base(1.0, (a, b) => a + b, (a, b) => a - b) { }

        protected override bool TryParse(string text, out double value) =>
            double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out value);
    }

    public class DecimalUpDown : CommonNumericUpDown<decimal>
    {
        public DecimalUpDown() : base(1m, (a, b) => a + b, (a, b) => a - b) { }

        protected override bool TryParse(string text, out decimal value) =>
            decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out value);
    }

    public class IntegerUpDown : CommonNumericUpDown<int>
    {
        public IntegerUpDown() : base(1, (a, b) => a + b, (a, b) => a - b) { }

        protected override bool TryParse(string text, out int value) =>
            int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
    }
}
