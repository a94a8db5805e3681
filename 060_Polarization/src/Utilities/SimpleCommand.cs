/*
 * Provides minimal ICommand implementations that wrap an action and an optional predicate. The
 * parameter is cast to TParam with "as", so a parameter of another type reaches them as null.
 * CanExecuteChanged is forwarded to CommandManager.RequerySuggested, so WPF re-queries CanExecute
 * on its own input events rather than the view model raising the event. The async variant exposes
 * ExecuteAsync for callers that await, while Execute starts it without waiting.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Polarization.Utilities
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync(object param);
    }
    class SimpleCommand<TParam> : System.Windows.Input.ICommand where TParam : class
    {
        readonly Predicate<TParam> canExecute_;
        readonly Action<TParam> execute_;

        public SimpleCommand(Action<TParam> action, Predicate<TParam> predicate = null)
        {
            // With no predicate given, the command is always enabled.
            if (predicate == null) predicate = x => true;
            canExecute_ = predicate;
            execute_ = action;
        }

        public event EventHandler CanExecuteChanged
        {
            // Nothing in these classes raises the event; CommandManager decides when handlers run.
            add { System.Windows.Input.CommandManager.RequerySuggested += value; }
            remove { System.Windows.Input.CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute_(parameter as TParam);
        }

        public void Execute(object parameter)
        {
            execute_(parameter as TParam);
        }
    }
    class SimpleAsyncCommand<TParam> : IAsyncCommand where TParam : class
    {
        readonly Predicate<TParam> canExecute_;
        readonly Func<TParam, Task> execute_;

        public SimpleAsyncCommand(Func<TParam, Task> action, Predicate<TParam> predicate = null)
        {
            if (predicate == null) predicate = x => true;
            canExecute_ = predicate;
            execute_ = action;
        }

        public event EventHandler CanExecuteChanged
        {
            add { System.Windows.Input.CommandManager.RequerySuggested += value; }
            remove { System.Windows.Input.CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute_(parameter as TParam);
        }

        /// <summary>
        /// ICommand.Execute must return void, so this starts ExecuteAsync and returns to the caller
        /// at its first incomplete await.
        /// </summary>
        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }
        public async Task ExecuteAsync(object param)
        {
            await execute_(param as TParam);
        }
    }
}
