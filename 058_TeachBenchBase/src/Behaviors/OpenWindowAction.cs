/*
 * Opens a window that the service locator resolves by WindowType, either from an
 * interaction-request trigger or through Raise. The request's context becomes the window's
 * DataContext, and its callback becomes the close command, which Window_Closing runs before
 * letting the window close. Invoke and Window_Closing share IsOpen, which stops the action from
 * opening a second window while its window is still shown.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.ServiceLocation;

namespace TeachBench.Base.Behaviors
{
    /// <summary>
    /// Trigger action for Interaction Request that opens a window of the given type.
    /// The window is resolved by the service locator.
    /// </summary>
    public class OpenWindowAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CloseCommandProperty = DependencyProperty.Register("CloseCommand", typeof(ICommand), typeof(OpenWindowAction), new FrameworkPropertyMetadata(null));
        /// <summary>
        /// When true, Invoke blocks in ShowDialog until the window closes; otherwise it returns
        /// right after Show.
        /// </summary>
        public static readonly DependencyProperty IsModalProperty = DependencyProperty.Register("IsModal", typeof(bool), typeof(OpenWindowAction), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Optional: when unset, Invoke picks an owner itself, and the property is reset to null
        /// after every opening.
        /// </summary>
        public static readonly DependencyProperty OwnerProperty = DependencyProperty.Register("Owner", typeof(Window), typeof(OpenWindowAction), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty WindowTypeProperty = DependencyProperty.Register("WindowType", typeof(Type), typeof(OpenWindowAction), new FrameworkPropertyMetadata(null));

        public ICommand CloseCommand
        {
            get { return GetValue(CloseCommandProperty) as ICommand; }
            set { SetValue(CloseCommandProperty, value); }
        }

        public bool IsModal
        {
            get { return (bool)GetValue(IsModalProperty); }
            set { SetValue(IsModalProperty, value); }
        }

        public Window Owner
        {
            get { return GetValue(OwnerProperty) as Window; }
            set { SetValue(OwnerProperty, value); }
        }

        public Type WindowType
        {
            get { return GetValue(WindowTypeProperty) as Type; }
            set { SetValue(WindowTypeProperty, value); }
        }

        /// <summary>
        /// indicates that the window opened by this action is still shown
        /// </summary>
        private bool IsOpen { get; set; }

        /// <summary>
        /// opens the window directly, without a trigger
        /// </summary>
        public void Raise(object parameter)
        {
            Invoke(parameter);
        }

        protected override void Invoke(object parameter)
        {
            // Requests are ignored while this action's previous window, modal or modeless, is
            // still shown.
            if (IsOpen)
                return;

            Window window = ServiceLocator.Current.GetInstance(WindowType) as Window;
            InteractionRequestedEventArgs args = parameter as InteractionRequestedEventArgs;
            if (args != null)
            {
                // A DataContext the resolved window already has is kept; the request context only
                // fills an empty one.
                if (window.DataContext == null)
                    window.DataContext = args.Context;
                // An explicitly set CloseCommand wins over the request's callback. Window_Closing
                // clears the command again once the close goes ahead.
                if (CloseCommand == null)
                    CloseCommand = new DelegateCommand(args.Callback);
            }
            else if (parameter != null && window.DataContext == null)
                window.DataContext = parameter;

            if (Owner == null)
            {
                // Prefers the last listed open window that is neither the main window nor the new
                // one. A window opened from a secondary window is then owned by that window rather
                // than by the main window.
                Owner = Application.Current.Windows.OfType<Window>()
                    .Where(candidate => candidate != null && candidate != Application.Current.MainWindow && candidate != window)
                    .LastOrDefault();
                if (Owner == null)
                    Owner = Application.Current.MainWindow;
            }
            // The owner must already be shown and a window cannot own itself, so in those cases
            // the window opens without an owner.
            if (Owner.IsVisible && window != Owner)
                window.Owner = Owner;
            // Clearing Owner makes the next invocation choose the owner afresh.
            Owner = null;

            if (CloseCommand != null)
                window.Closing += Window_Closing;

            if (IsModal)
            {
                try
                {
                    IsOpen = true;
                    window.ShowDialog();
                }
                finally
                {
                    IsOpen = false;
                }
            }
            else
            {
                window.Show();
                // For modeless windows, IsOpen is cleared in Window_Closing when the close command
                // runs, or when the window closes if there is no close command.
                if (CloseCommand == null)
                    window.Closed += (s, e) => IsOpen = false;
                IsOpen = true;
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Window window = sender as Window;
            try
            {
                // The close goes ahead only if the command accepts the window's DialogResult, and
                // the command then runs with that same value.
                if (CloseCommand != null && CloseCommand.CanExecute(window.DialogResult))
                {
                    CloseCommand.Execute(window.DialogResult);
                    IsOpen = false;
                    return;
                }
                // Otherwise the close is cancelled and the handler stays attached, so the next
                // close attempt asks the command again.
                e.Cancel = true;
            }
            finally
            {
                // This runs once per window: the handler is detached and CloseCommand cleared
                // once the close goes ahead.
                if (!IsOpen)
                {
                    CloseCommand = null;
                    window.Closing -= Window_Closing;
                }
            }
        }
    }
}
