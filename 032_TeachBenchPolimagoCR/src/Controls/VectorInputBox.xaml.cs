/*
 * Code-behind for a control that edits a vector through decimal up-down fields, where each field's
 * Tag holds its component index. When a field changes, DecimalUpDown_ValueChanged writes the new
 * value as a float into ItemsSource if that is a float or nullable-float list. It then raises the
 * direct routed ValueChanged event with the index and the old and new values. ItemIndex hands out
 * increasing indices, and setting ItemsSource through the CLR setter resets it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TeachBench.PolimagoCR.Controls
{
    public partial class VectorInputBox : UserControl
    {
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.RegisterAttached(
            "Maximum", typeof (decimal), typeof (VectorInputBox),
            new FrameworkPropertyMetadata(decimal.MaxValue));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof (decimal), typeof (VectorInputBox),
            new FrameworkPropertyMetadata(decimal.MinValue));

        /// <summary>
        /// Default step is 0.01, and Minimum and Maximum default to the ends of the decimal range.
        /// </summary>
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof (decimal), typeof (VectorInputBox),
            new FrameworkPropertyMetadata(0.01M));

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof (IEnumerable), typeof (VectorInputBox),
            new FrameworkPropertyMetadata(null));

        public decimal Maximum
        {
            get { return (decimal)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        public decimal Minimum
        {
            get { return (decimal)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        public decimal Increment
        {
            get { return (decimal)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set
            {
                // Resets the counter so that ItemIndex starts at 0 again for the new source; a
                // binding or SetValue call that bypasses this setter leaves the counter unchanged.
                SetValue(ItemsSourceProperty, value);
                ItemIndex = 0;
            }
        }

        private int _itemIndex = 0;
        public int ItemIndex
        {
            get
            {
                // Each read returns the current value and then increments it, so successive reads
                // give 0, 1, 2, and any extra read, such as from a debugger, shifts the numbering.
                return _itemIndex++;
            }
            private set { _itemIndex = value; }
        }

        public VectorInputBox()
        {
            InitializeComponent();
        }

        public delegate void RoutedValueChangedEventHandler(object sender, RoutedValueChangedEventArgs e);

        private void DecimalUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var cntl = sender as Xceed.Wpf.Toolkit.DecimalUpDown;
            // Tag must be a boxed int, and the same index selects the list element and is reported
            // in the event.
            var re = new RoutedValueChangedEventArgs(ValueChangedEvent, (int) cntl.Tag, e);
            try
            {
                // Only a list of floats is updated, and other source types are left alone. Any
                // exception from the write, such as an index out of range, is swallowed so that
                // the event is still raised.
                var items = ItemsSource as IList<float>;
                if (items != null) items[(int) cntl.Tag] = (float) ((decimal) e.NewValue);
            }
            catch { }
            try
            {
                // The same write is tried for a list of nullable floats.
                var items2 = ItemsSource as IList<float?>;
                if (items2 != null) items2[(int) cntl.Tag] = (float)((decimal) e.NewValue);
            }
            catch { }
            // Raised after the source list is updated, so handlers find the new value already
            // stored.
            RaiseEvent(re);
        }

        #region RoutedValueChangedEvent

        /// <summary>
        /// Direct strategy: only handlers on this control receive the event, and it does not
        /// bubble.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged",
                                                                                                RoutingStrategy.Direct,
                                                                                                typeof(
                                                                                                    RoutedValueChangedEventHandler),
                                                                                                typeof(VectorInputBox));

        public event RoutedValueChangedEventHandler ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }
        #endregion
    }
}
