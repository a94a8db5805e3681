/*
 * Each button hands its answer to Answer, which writes it to the CancelableConfirmation held in
 * DataContext and then closes the window.
 */
using System.ComponentModel.Composition;
using System.Windows;
using TeachBench.Base.Interactivity;
using TeachBench.Base.Views;

namespace TeachBench.Views
{
    /// <summary>
    /// Asks whether to save a changed project: Save (Confirmed true), Don't Save (false) or
    /// Cancel (null).
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SaveChangesWindow : ChildWindow
    {
        public SaveChangesWindow()
        {
            InitializeComponent();
        }

        private void Answer(bool? confirmed)
        {
            // With no confirmation in DataContext the answer is dropped, yet the window still
            // closes, so the caller only sees a Confirmed value it set beforehand.
            if (DataContext is CancelableConfirmation confirmation)
                confirmation.Confirmed = confirmed;
            Close();
        }

        private void Save_Click(object sender, RoutedEventArgs e) => Answer(true);

        private void Discard_Click(object sender, RoutedEventArgs e) => Answer(false);

        private void Cancel_Click(object sender, RoutedEventArgs e) => Answer(null);
    }
}
