/*
 * Wraps an asynchronous delegate as an ICommand for WPF bindings. FromSync adapts a synchronous
 * action by running it and returning an already completed task. Execute starts the delegate and
 * does not wait for the task it returns.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;


namespace PolimagoSearchAndClassify
{
    class DelegateCommand : ICommand
    {
        private event EventHandler _canExecuteChanged;

        private readonly Func<Task> _action;

        public static DelegateCommand FromSync(Action action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));

            return new DelegateCommand(() =>
            {
                action();
                // Task.FromResult gives a completed task, which satisfies the Func<Task> signature
                // that the private constructor expects.
                return Task.FromResult(true);
            });
        }

        public static DelegateCommand FromAsync(Func<Task> action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));

            return new DelegateCommand(action);
        }

        private DelegateCommand(Func<Task> action)
        {
            _action = action;
        }

        public void Execute(object parameter)
        {
            _action();
        }

        event EventHandler ICommand.CanExecuteChanged
        {
            // Handlers are stored in the private event, so WPF can subscribe through the
            // interface.
            add { _canExecuteChanged += value; }
            remove { _canExecuteChanged -= value; }
        }

        bool ICommand.CanExecute(object parameter)
        {
            // The command always reports that it can run, so controls bound to it stay enabled.
            return true;
        }
    }
}
