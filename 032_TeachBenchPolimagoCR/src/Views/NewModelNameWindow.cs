using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;
using Stemmer.Cvb.SampleDatabase;
using TeachBench.Base.Views;
using TeachBench.PolimagoCR.ViewModels;

namespace TeachBench.PolimagoCR.Views
{
    /// <summary>
    /// Interaction logic for NewModelNameWindow.xaml.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "User Interface can not be de-coupled.")]
    [Export]
    public partial class NewModelNameWindow : ChildWindow
    {
        public NewModelNameWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view-model which will be displayed here.
        /// </summary>
        public SilViewModel ViewModel
        {
            get { return this.DataContext as SilViewModel; }
            set
            {
                this.DataContext = value;
                // A regression dimension below 1 means classification, so no vector input is shown
                // and Value returns null.
                if (this.ViewModel.RegressionDimension < 1)
                {
                    this.NewValue.ItemsSource = null;
                    return;
                }

                // One entry per regression dimension, each starting at 0; for a dimension of 3 the
                // editor starts as [0, 0, 0].
                var list = new ObservableCollection<float?>();
                for (var i = 0; i < this.ViewModel.RegressionDimension; i++)
                {
                    list.Add(0);
                }

                this.NewValue.ItemsSource = list;
            }
        }

        /// <summary>
        /// Gets the label of the new image as string.
        /// </summary>
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "Getter cannot be defined because it clutters the informatio >>with<< a summary text.")]
        public string Label
        {
            get
            {
                // A null Value means a classification sample, whose label is the typed text.
                if (this.Value == null)
                {
                    return this.NewLabel.Text;
                }

                return this.Value.ToLabelString();
            }
        }

        /// <summary>
        /// Gets the label of the new image as float vector.
        /// </summary>
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "Getter cannot be defined because it clutters the informatio >>with<< a summary text.")]
        public float[] Value
        {
            get
            {
                if (this.NewValue.ItemsSource == null)
                {
                    return null;
                }

                var value = this.NewValue.ItemsSource as ObservableCollection<float?>;
                // Cast<float> on a null entry throws, so every vector component must be filled
                // before the label is read.
                return value.Cast<float>().ToArray();
            }
        }

        /// <summary>
        /// Handles the Loaded event of the ModelNameWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ModelNameWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.ViewModel == null)
                return;

            // Focus goes to whichever input matches the list type, so typing can start at once.
            if (this.ViewModel.IsClassificationSil)
            {
                this.NewLabel.Focus();
            }

            if (this.ViewModel.IsRegressionSil)
            {
                this.NewValue.Focus();
            }
        }

        /// <summary>
        /// Handles the Click event of the Button control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Handles the PreviewKeyDown event of the TextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void NewLabel_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Return is always consumed. OK is invoked only when a label has been typed, and
                // it goes through the automation peer so the button's normal click path runs.
                e.Handled = true;
                if (!string.IsNullOrEmpty(this.NewLabel.Text))
                {
                    var buttonPeer = new ButtonAutomationPeer(this.OkButton);
                    var invokeProv = buttonPeer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                    invokeProv?.Invoke();
                }
            }
        }
    }
}
