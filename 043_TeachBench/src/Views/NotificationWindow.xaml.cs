/*
 * Child window that shows the notification bound as its DataContext; its only action is OK, which
 * closes it.
 */
using System.ComponentModel.Composition;
using System.Windows;
using TeachBench.Base.Views;

namespace TeachBench.Views
{
    /// <summary>
    /// Shows a DecoratedNotification: icon, header and text.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NotificationWindow : ChildWindow
    {
        public NotificationWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// There is no result to report, so OK only closes the window.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e) => Close();
    }
}
