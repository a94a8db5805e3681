/*
 * Puts a toolkit IntegerUpDown spinner inside a ribbon text box and keeps the two in step, giving
 * the ribbon a whole-number spinner. The outer control owns five dependency properties: range,
 * value, step and format. Each property's change callback passes the new value to the inner
 * spinner when one exists. When the template is applied, all five are copied over and the
 * spinner's ValueChanged event is wired back into Value. The spinner found in the template is the
 * state the callbacks, the template step and the event handler all share.
 */
using System.Windows;
using System.Windows.Controls.Ribbon;
using Xceed.Wpf.Toolkit;

namespace TeachBench.Base.Controls
{
    /// <summary>
    /// The template must contain an IntegerUpDown named PART_IntegerUpDown; that name is looked up
    /// in OnApplyTemplate.
    /// </summary>
    public class RibbonIntegerUpDown : RibbonTextBox
    {
        private const string PART_IntegerUpDown = "PART_IntegerUpDown";
        /// <summary>
        /// Null until a template with the spinner part is applied; all forwarding is skipped while
        /// it is null.
        /// </summary>
        private IntegerUpDown _intUpDown;

        #region Minimum

        /// <summary>
        /// Defaults give a range of 0 to 100, a start of 0 and a step of 1.
        /// </summary>
        private const int MINIMUM_DEFAULT = 0;
        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        public static readonly DependencyProperty MinimumProperty = CreateMinimumProperty();
        private static DependencyProperty CreateMinimumProperty()
        {
            return DependencyProperty.Register("Minimum", typeof(int), typeof(RibbonIntegerUpDown), new PropertyMetadata(MINIMUM_DEFAULT, OnMinimumChanged));
        }
        private static void OnMinimumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The pattern test also covers the time before OnApplyTemplate, when the field is
            // still null and the value simply waits in the dependency property.
            if (obj is RibbonIntegerUpDown uds && uds._intUpDown != null)
            {
                uds._intUpDown.Minimum = (int)args.NewValue;
            }
        }

        #endregion

        #region Maximum

        private const int MAXIMUM_DEFAULT = 100;
        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        public static readonly DependencyProperty MaximumProperty = CreateMaximumProperty();
        private static DependencyProperty CreateMaximumProperty()
        {
            return DependencyProperty.Register("Maximum", typeof(int), typeof(RibbonIntegerUpDown), new PropertyMetadata(MAXIMUM_DEFAULT, OnMaximumChanged));
        }
        private static void OnMaximumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is RibbonIntegerUpDown uds && uds._intUpDown != null)
            {
                uds._intUpDown.Maximum = (int)args.NewValue;
            }
        }

        #endregion

        #region Value

        private const int VALUE_DEFAULT = 0;
        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public static readonly DependencyProperty ValueProperty = CreateValueProperty();
        private static DependencyProperty CreateValueProperty()
        {
            return DependencyProperty.Register("Value", typeof(int), typeof(RibbonIntegerUpDown), new PropertyMetadata(VALUE_DEFAULT, OnValueChanged));
        }
        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // A write coming back from the spinner's own ValueChanged carries the number the
            // spinner already holds, so setting it again raises no new change and the round trip
            // ends.
            if (obj is RibbonIntegerUpDown uds && uds._intUpDown != null)
            {
                uds._intUpDown.Value = (int)args.NewValue;
            }
        }

        #endregion

        #region Increment

        private const int INCREMENT_DEFAULT = 1;
        public int Increment
        {
            get { return (int)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }
        public static readonly DependencyProperty IncrementProperty = CreateIncrementProperty();
        private static DependencyProperty CreateIncrementProperty()
        {
            return DependencyProperty.Register("Increment", typeof(int), typeof(RibbonIntegerUpDown), new PropertyMetadata(INCREMENT_DEFAULT, OnIncrementChanged));
        }
        private static void OnIncrementChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is RibbonIntegerUpDown uds && uds._intUpDown != null)
            {
                uds._intUpDown.Increment = (int)args.NewValue;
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
            return DependencyProperty.Register("FormatString", typeof(string), typeof(RibbonIntegerUpDown), new PropertyMetadata(FORMATSTRING_DEFAULT, OnFormatStringChanged));
        }
        private static void OnFormatStringChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is RibbonIntegerUpDown uds && uds._intUpDown != null)
            {
                uds._intUpDown.FormatString = (string)args.NewValue;
            }
        }

        #endregion

        static RibbonIntegerUpDown()
        {
            // The style key override makes WPF use the style defined for this type, and that
            // style's template is what provides the spinner part.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonIntegerUpDown), new FrameworkPropertyMetadata(typeof(RibbonIntegerUpDown)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Gives null if the part is missing or is not an IntegerUpDown, which leaves every
            // property unforwarded.
            var intUpDown = GetTemplateChild(PART_IntegerUpDown) as IntegerUpDown;
            if (intUpDown != _intUpDown)
            {
                _intUpDown = intUpDown;
            }

            if (_intUpDown != null)
            {
                // The range goes across before Value so the spinner holds this control's limits
                // when the value is set; this is also where values stored before templating reach
                // the spinner.
                _intUpDown.Minimum = Minimum;
                _intUpDown.Maximum = Maximum;
                _intUpDown.Value = Value;
                _intUpDown.Increment = Increment;
                _intUpDown.FormatString = FormatString;
                // Attached after the initial copies, so those assignments do not echo back through
                // the handler.
                _intUpDown.ValueChanged += IntUpDown_ValueChanged;
            }
        }

        private void IntUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A non-int boxed value, such as null, fails the pattern and leaves Value unchanged.
            if (e.NewValue is int newValue)
            {
                Value = newValue;
            }
        }
    }
}
