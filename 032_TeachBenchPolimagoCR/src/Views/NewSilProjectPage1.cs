/*
 * Code-behind for the first new Sil project page, which keeps its feature window selector in step
 * with NewSilProjectViewModel. A class-level DataContext callback moves the PropertyChanged and
 * ShowHintPopupRequest subscriptions from the old view model to the new one on every data context
 * change, including when MEF sets ViewModel. The selector maps index 0 and 1 to dimensions 1 and
 * 3, and view model changes push the index back.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using TeachBench.PolimagoCR.ViewModels;

namespace TeachBench.PolimagoCR.Views
{
    /// <summary>
    /// Interaction logic for NewSilProjectPage1.xaml.
    /// </summary>
    [Export]
    [SuppressMessage(
        "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "The usage controls all WPF controls used in this class, so the coupling makes perfect sense.")]
    public partial class NewSilProjectPage1 : UserControl
    {
        static NewSilProjectPage1()
        {
            // Overriding the metadata for this type adds OnDataContextChanged as a callback, so
            // every instance tracks its view model without per-instance wiring.
            FrameworkElement.DataContextProperty.OverrideMetadata(
                typeof(NewSilProjectPage1), new FrameworkPropertyMetadata((object)null, OnDataContextChanged));
        }

        private static void OnDataContextChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var view = d as NewSilProjectPage1;
            if (view != null)
            {
                // Detaching from the old object first keeps a replaced view model from still
                // driving this view or holding a reference to it through its event.
                var oldValueINotifyPropertyChanged = e.OldValue as INotifyPropertyChanged;
                if (oldValueINotifyPropertyChanged != null)
                {
                    oldValueINotifyPropertyChanged.PropertyChanged
                        -= view.DataContext_PropertyChanged;
                }

                // A hint request opens the hint popup, placed by the view model's HintPopupData.
                var oldViewModel = e.OldValue as NewSilProjectViewModel;
                if (oldViewModel != null)
                {
                    oldViewModel.ShowHintPopupRequest.Raised -= view.ShowHintPopupRequest_Raised;
                }
                var newViewModel = e.NewValue as NewSilProjectViewModel;
                if (newViewModel != null)
                {
                    newViewModel.ShowHintPopupRequest.Raised += view.ShowHintPopupRequest_Raised;
                }

                var newValueINotifyPropertyChanged = e.NewValue as INotifyPropertyChanged;
                if (newValueINotifyPropertyChanged != null)
                {
                    newValueINotifyPropertyChanged.PropertyChanged
                        += view.DataContext_PropertyChanged;
                }
            }
        }

        public NewSilProjectPage1()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the new SilProject context.
        /// </summary>
        [Import]
        public NewSilProjectViewModel ViewModel
        {
            get { return this.DataContext as NewSilProjectViewModel; }
            private set { this.DataContext = value; }
        }

        /// <summary>
        /// Handles changes of the DataContext.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event argument.</param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "0",
            Justification = "Property is initialized before event is available")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "1",
            Justification = "Property is initialized before event is available")]
        private void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // ViewModel is null whenever DataContext is not a NewSilProjectViewModel.
            if (this.ViewModel == null)
            {
                return;
            }

            if (e.PropertyName == "FeatureWindowDimension")
            {
                // Any dimension above 1 selects the second item, so 3 gives index 1 and 1 gives
                // index 0. If the index actually changes, featureWindowDimension_SelectionChanged
                // writes 1 or 3 back, so a value such as 5 that arrives while index 0 is selected
                // becomes 3.
                if (this.ViewModel.FeatureWindowDimension > 1)
                {
                    this.featureWindowDimension.SelectedIndex = 1;
                }
                else
                {
                    this.featureWindowDimension.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// The event arguments are ignored, and each raised request only sets IsOpen.
        /// </summary>
        private void ShowHintPopupRequest_Raised(object sender, Microsoft.Practices.Prism.Interactivity.InteractionRequest.InteractionRequestedEventArgs e)
        {
            this.hintPopup.IsOpen = true;
        }

        private void featureWindowDimension_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.ViewModel == null)
                return;

            // Any other index, such as -1 when nothing is selected, leaves FeatureWindowDimension
            // unchanged.
            switch (this.featureWindowDimension.SelectedIndex)
            {
                case 0:
                    this.ViewModel.FeatureWindowDimension = 1;
                    break;
                case 1:
                    this.ViewModel.FeatureWindowDimension = 3;
                    break;
            }
        }
    }
}
