using System;
using System.Windows.Input;

namespace DNCFind
{
    /// <summary>
    /// A command whose sole purpose is to 
    /// relay its functionality to other
    /// objects by invoking delegates. The
    /// default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    internal class DelegateCommand : ICommand
    {
        #region Fields

        /// <summary>
        /// When null, CanExecute always returns true.
        /// </summary>
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic (optional).</param>
        public DelegateCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion // Constructors

        #region ICommand Members

        /// <summary>Returns true/false (true when no predicate is given).</summary>
        /// <param name="parameter">Parameter passed to the predicate.</param>
        /// <returns>Result of the predicate, or true.</returns>
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>CanExecuteChanged event.</summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Nothing raises this automatically, so bound controls re-query CanExecute only when this
        /// is called.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Command execution.</summary>
        /// <param name="parameter">Parameter passed to the execution logic.</param>
        public void Execute(object parameter)
        {
            // The execute delegate is not null-checked here, so a command built with null throws
            // on its first Execute.
            _execute(parameter);
        }

        #endregion // ICommand Members
    }
}
