/*
 * Code-behind of the main window that copies a bound overlay collection into the display control's
 * Items. The constructor binds the Overlays dependency property to the data context's Overlays.
 * Whenever the collection instance changes, Items is rebuilt and the change handler moves from the
 * old collection to the new one. After that, individual additions and removals are copied across
 * one by one. Application settings are saved when the window closes.
 */
using PolimagoSearchAndClassify.FileHandling;
using PolimagoSearchAndClassify.SearchConfig;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using PolimagoSearchAndClassify.Properties;
using Stemmer.Cvb.Wpf.Overlays;
using System.ComponentModel;
using Stemmer.Cvb.Wpf.Controls;

namespace PolimagoSearchAndClassify
{
    public partial class MainWindow
    {
        /// <summary>Dependency property holding a collection of overlays to be shown visually on the display</summary>
        public static readonly DependencyProperty OverlaysProperty = DependencyProperty.Register("Overlays", typeof(ObservableCollection<OverlayBase>), typeof(MainWindow), new PropertyMetadata(null, OnOverlaysChanged));

        /// <summary>Gets or sets the collection of overlays to be shown visually on the display</summary>
        public ObservableCollection<OverlayBase> Overlays
        {
            get { return (ObservableCollection<OverlayBase>)GetValue(OverlaysProperty); }
            set { SetValue(OverlaysProperty, value); }
        }

        static void OnOverlaysChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var win = d as MainWindow;
            // The old and new values are passed on as collections. A value of another type becomes
            // null, which UpdateOverlays treats as no collection.
            win.UpdateOverlays(e.OldValue as ObservableCollection<OverlayBase>, e.NewValue as ObservableCollection<OverlayBase>);
        }

        void UpdateOverlays(ObservableCollection<OverlayBase> oldValue, ObservableCollection<OverlayBase> newValue)
        {
            if (oldValue != null)
            {
                // Unsubscribing means later changes to the old collection no longer reach the
                // display.
                oldValue.CollectionChanged -= Overlays_CollectionChanged;
            }
            // Items is cleared and refilled in the collection's order, so the display matches the
            // new collection before incremental updates begin.
            display.Items.Clear();
            if (newValue != null)
            {
                foreach (OverlayBase ov in newValue)
                {
                    display.Items.Add(ov);
                }
                newValue.CollectionChanged += Overlays_CollectionChanged;
            }
        }

        void Overlays_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are copied to the display. Replace, Move and Reset, which Clear
            // raises, leave display.Items unchanged. MainViewModel changes the collection only
            // through Add and single removals.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                {
                    display.Items.Add(item);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                {
                    display.Items.Remove(item);
                }
            }
        }



        public MainWindow()
        {
            InitializeComponent();

            // This binds to the Overlays property of the window's DataContext, and
            // OnOverlaysChanged then fills the display.
            this.SetBinding(OverlaysProperty, "Overlays");
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Persists the application settings as the window closes.
            Settings.Default.Save();
        }
    }
}
