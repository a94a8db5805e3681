using System.ComponentModel.Composition;
using System.Windows;
using TeachBench.Base.Interactivity;
using TeachBench.Base.Views;

namespace TeachBench.Views
{
    /// <summary>
    /// Edits the settings of a processor (the request's Content is the processor settings view
    /// model); OK confirms when the settings have no errors, Cancel drops the changes.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ProcessorSettingsWindow : ChildWindow
    {
        public ProcessorSettingsWindow()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is CancelableConfirmation confirmation))
                return;
            var settings = confirmation.Content;
            if (settings?.GetType().GetProperty("HasErrors")?.GetValue(settings) is true)
                return;
            confirmation.Confirmed = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is CancelableConfirmation confirmation)
                confirmation.Confirmed = false;
            Close();
        }
    }
}
