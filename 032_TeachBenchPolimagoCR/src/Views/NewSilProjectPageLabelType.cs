namespace TeachBench.PolimagoCR.Views
{
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Practices.Prism.Commands;
    using TeachBench.Base.Views;
    using TeachBench.PolimagoCR.ViewModels;

    /// <summary>
    /// Interaction logic for NewSilProjectPageLabelType.xaml
    /// </summary>
    [Export]
    [SuppressMessage(
        "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "The usage controls all WPF controls used in this class, so the coupling makes perfect sense.")]
    public partial class NewSilProjectPageLabelType : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NewSilProjectPageLabelType"/> class.
        /// </summary>
        public NewSilProjectPageLabelType()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the new SilProject context.
        /// </summary>
        [Import]
        public NewSilProjectViewModel ViewModel
        {
            get { return this.DataContext as NewSilProjectViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Handles the Checked event of the radio control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void radio_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire during InitializeComponent before MEF has set the view-model, so
            // the null check avoids writing to it too early.
            if (this.ViewModel == null)
                return;

            // Both radio buttons share this handler, and whichever is checked decides the label
            // type.
            if (this.radioStrings.IsChecked.GetValueOrDefault())
            {
                this.ViewModel.LabelType = SilLabelType.Strings;
            }
            else if (this.radioVectors.IsChecked.GetValueOrDefault())
            {
                this.ViewModel.LabelType = SilLabelType.Vectors;
            }
        }
    }
}
