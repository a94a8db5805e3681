/*
 * Dialog window that writes which answer button was pressed into the ConfirmationViewModel bound
 * as its DataContext, then closes, so the caller can read ReturnStatus afterwards.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using TeachBench.Base.Views;
using TeachBench.ViewModels;

namespace TeachBench.Views
{
    /// <summary>
    /// Asks the question of a ConfirmationViewModel; the pressed button becomes its ReturnStatus.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ConfirmationWindow : ChildWindow
    {
        public ConfirmationWindow()
        {
            InitializeComponent();
        }

        private void Answer_Click(object sender, RoutedEventArgs e)
        {
            // Each answer button's Tag holds the name of a WinForms DialogResult member, such as
            // "No", and Enum.Parse turns it into the value; with any other DataContext the window
            // only closes.
            if (DataContext is ConfirmationViewModel vm)
                vm.ReturnStatus = (System.Windows.Forms.DialogResult)Enum.Parse(typeof(System.Windows.Forms.DialogResult), (string)((FrameworkElement)sender).Tag);
            Close();
        }
    }
}
