/*
 * Wraps delegates as WPF commands. SimpleCommand runs an action synchronously; SimpleAsyncCommand
 * runs a Task-returning function and also exposes it for awaiting. Both cast the parameter to
 * TParam with "as", so a parameter of another type reaches the delegates as null. Both tie
 * CanExecuteChanged to CommandManager.RequerySuggested, so WPF re-queries them on its own input
 * events.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ClassifierTests.Utilities
{
    internal class SimpleCommand<TParam>: ICommand
        where TParam: class
    {
        private readonly Action<TParam> execute_;
        private readonly Predicate<TParam> canExecute_;

        public SimpleCommand(Action<TParam> action, Predicate<TParam> predicate = null)
        {
            // Without a predicate the command is always executable.
            if (predicate == null)
                predicate = x => true;

            canExecute_ = predicate;
            execute_ = action;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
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

    internal class SimpleAsyncCommand<TParam> : IAsyncCommand
		where TParam : class
	{
		private readonly Func<TParam, Task> execute_;
		private readonly Predicate<TParam> canExecute_;

		public SimpleAsyncCommand(Func<TParam, Task> action, Predicate<TParam> predicate = null)
		{
			if (predicate == null)
				predicate = x => true;

			canExecute_ = predicate;
			execute_ = action;
		}

		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public bool CanExecute(object parameter)
		{
			return canExecute_(parameter as TParam);
		}

		/// <summary>
		/// ICommand.Execute must return void. Callers that need to wait for completion use
		/// ExecuteAsync instead.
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
