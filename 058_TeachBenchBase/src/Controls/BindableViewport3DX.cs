/*
 * Mirrors a bindable collection into the viewport's Items. Whenever ItemsSource is replaced, Items
 * is cleared and refilled with the Element3D entries of the new collection, and entries of any
 * other type are skipped. If the collection raises change notifications, the control subscribes to
 * them and applies later Add and Remove actions one by one, disposing each removed element. Other
 * actions such as Replace, Move or Reset leave Items as it is.
 */
using HelixToolkit.Wpf.SharpDX;

using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;


namespace TeachBench.Base.Controls
{
    public class BindableViewport3DX : Viewport3DX
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource",
            typeof(IEnumerable),
            typeof(BindableViewport3DX),
            new PropertyMetadata(null, ItemsSourceProperty_PropertyChanged));


        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }


        private static void ItemsSourceProperty_PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var source = obj as BindableViewport3DX;
            if (source == null)
            {
                return;
            }

            // Items is cleared before anything else, so setting ItemsSource to null leaves the
            // viewport empty.
            source.Items.Clear();

            if (e.NewValue != null)
            {
                if (e.NewValue is INotifyCollectionChanged)
                {
                    (e.NewValue as INotifyCollectionChanged).CollectionChanged += source.ItemsSource_CollectionChanged;
                }

                // Since we now use "Item.Add(i);" insted of "Children.Add(i);",
                // Dispose method is not called. And, since we change the EffectMap and so on,
                // it is necessary to call Dispose.
                foreach (var i in (e.NewValue as IEnumerable).OfType<Element3D>())
                {
                    source.Items.Add(i);
                }
            }

            // Unsubscribing from the previous collection stops it from pushing its later changes
            // into this viewport.
            if (e.OldValue != null && e.OldValue is INotifyCollectionChanged)
            {
                (e.OldValue as INotifyCollectionChanged).CollectionChanged -= source.ItemsSource_CollectionChanged;
            }
        }


        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var i in e.NewItems.OfType<Element3D>())
                {
                    Items.Add(i);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var i in e.OldItems.OfType<Element3D>())
                {
                    // Each removed element is disposed before it is taken out of Items, and it is
                    // only removed if it is an Element3D.
                    i.Dispose();
                    Items.Remove(i);
                }
            }
        }
    }
}
