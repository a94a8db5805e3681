/*
 * Wraps a toolkit DoubleUpDown spinner inside a ribbon text box so that a floating-point spinner
 * can sit in a ribbon and be bound like the ribbon's own controls. Five dependency properties on
 * the outer control hold the range, value, step and format. Their change callbacks forward each
 * new value to the inner spinner once the template has supplied it. OnApplyTemplate copies all
 * five across in one pass and subscribes to the spinner's ValueChanged event. Values flow out to
 * the spinner through the callbacks and come back into Value through that event, so a binding on
 * Value also sees edits made with the spinner.
 */
using System.Windows;
using System.Windows.Controls.Ribbon;
using Xceed.Wpf.Toolkit;

namespace TeachBench.Base.Controls
{
    /// <summary>
    /// The style found through the default style key must template an element named
    /// PART_DoubleUpDown of type DoubleUpDown; without it every property lives only on this outer
    /// control.
    /// </summary>
    public class RibbonDoubleUpDown : RibbonTextBox
    {
        private const string PART_DoubleUpDown = "PART_DoubleUpDown";
        /// <summary>
        /// Spinner taken from the current template; it is null until OnApplyTemplate finds the
        /// part, which is why every change callback checks it first.
        /// </summary>
        private DoubleUpDown _doubleUpDown;

        #region Minimum

        /// <summary>
        /// With the defaults the spinner runs from 0 to 100, starts at 0 and steps by 0.1.
        /// </summary>
        private const double MINIMUM_DEFAULT = 0.0;
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        public static readonly DependencyProperty MinimumProperty = CreateMinimumProperty();
        private static DependencyProperty CreateMinimumProperty()
        {
            return DependencyProperty.Register("Minimum", typeof(double), typeof(RibbonDoubleUpDown), new PropertyMetadata(MINIMUM_DEFAULT, OnMinimumChanged));
        }
        private static void OnMinimumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var udsd = obj as RibbonDoubleUpDown;
            // Before the template is applied there is no spinner, so the new value is only stored
            // here and reaches the spinner later, when OnApplyTemplate copies it.
            if (udsd?._doubleUpDown != null)
            {
                udsd._doubleUpDown.Minimum = (double)args.NewValue;
            }
        }

        #endregion

        #region Maximum

        private const double MAXIMUM_DEFAULT = 100.0;
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        public static readonly DependencyProperty MaximumProperty = CreateMaximumProperty();
        private static DependencyProperty CreateMaximumProperty()
        {
            return DependencyProperty.Register("Maximum", typeof(double), typeof(RibbonDoubleUpDown), new PropertyMetadata(MAXIMUM_DEFAULT, OnMaximumChanged));
        }
        private static void OnMaximumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var udsd = obj as RibbonDoubleUpDown;
            if (udsd?._doubleUpDown != null)
            {
                udsd._doubleUpDown.Maximum = (double)args.NewValue;
            }
        }

        #endregion

        #region Value

        private const double VALUE_DEFAULT = 0.0;
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public static readonly DependencyProperty ValueProperty = CreateValueProperty();
        private static DependencyProperty CreateValueProperty()
        {
            return DependencyProperty.Register("Value", typeof(double), typeof(RibbonDoubleUpDown), new PropertyMetadata(VALUE_DEFAULT, OnValueChanged));
        }
        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var udsd = obj as RibbonDoubleUpDown;
            // When the change came from the spinner itself, the number written back equals the
            // spinner's current Value, so the spinner raises no further change and the two
            // handlers stop there.
            if (udsd?._doubleUpDown != null)
            {
                udsd._doubleUpDown.Value = (double)args.NewValue;
            }
        }

        #endregion

        #region Increment

        private const double INCREMENT_DEFAULT = 0.1;
        public double Increment
        {
            get { return (double)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }
        public static readonly DependencyProperty IncrementProperty = CreateIncrementProperty();
        private static DependencyProperty CreateIncrementProperty()
        {
            return DependencyProperty.Register("Increment", typeof(double), typeof(RibbonDoubleUpDown), new PropertyMetadata(INCREMENT_DEFAULT, OnIncrementChanged));
        }
        private static void OnIncrementChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var udsd = obj as RibbonDoubleUpDown;
            if (udsd?._doubleUpDown != null)
            {
                udsd._doubleUpDown.Increment = (double)args.NewValue;
            }
        }

        #endregion

        #region FormatString

        private const string FORMATSTRING_DEFAULT = "";
        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }
        public static readonly DependencyProperty FormatStringProperty = CreateFormatStringProperty();
        private static DependencyProperty CreateFormatStringProperty()
        {
            return DependencyProperty.Register("FormatString", typeof(string), typeof(RibbonDoubleUpDown), new PropertyMetadata(FORMATSTRING_DEFAULT, OnFormatStringChanged));
        }
        private static void OnFormatStringChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var udsd = obj as RibbonDoubleUpDown;
            if (udsd?._doubleUpDown != null)
            {
                udsd._doubleUpDown.FormatString = (string)args.NewValue;
            }
        }

        #endregion

        static RibbonDoubleUpDown()
        {
            // Points the default style key at this type so WPF looks up this control's own style,
            // which supplies the template holding the spinner, instead of the plain RibbonTextBox
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonDoubleUpDown), new FrameworkPropertyMetadata(typeof(RibbonDoubleUpDown)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The "as" cast yields null when the template has no element of that name or the
            // element is another type, and the control then runs without a spinner.
            var doubleUpDown = GetTemplateChild(PART_DoubleUpDown) as DoubleUpDown;
            if (doubleUpDown != _doubleUpDown)
            {
                _doubleUpDown = doubleUpDown;
            }

            if (_doubleUpDown != null)
            {
                // Minimum and Maximum go across before Value so the spinner already has this
                // control's range when the value arrives; values set before the template existed
                // reach the spinner here.
                _doubleUpDown.Minimum = Minimum;
                _doubleUpDown.Maximum = Maximum;
                _doubleUpDown.Value = Value;
                _doubleUpDown.Increment = Increment;
                _doubleUpDown.FormatString = FormatString;
                // Subscribed only after the copies above, so pushing the initial values does not
                // run the handler.
                _doubleUpDown.ValueChanged += DoubleUpDown_ValueChanged;
            }
        }

        private void DoubleUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The spinner reports its value boxed as object, so a null value fails the pattern and
            // Value keeps its last number.
            if (e.NewValue is double newValue)
            {
                Value = newValue;
            }
        }
    }
}
