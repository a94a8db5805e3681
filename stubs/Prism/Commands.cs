// Stand-in for Prism's Microsoft.Practices.Prism.Commands (DelegateCommand).
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>An ICommand whose Execute and CanExecute are delegates.</summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly Func<object, Task> _executeMethod;
        private readonly Func<object, bool> _canExecuteMethod;

        protected DelegateCommandBase(Func<object, Task> executeMethod, Func<object, bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        async void ICommand.Execute(object parameter)
        {
            await Execute(parameter);
        }

        bool ICommand.CanExecute(object parameter) => CanExecute(parameter);

        protected async Task Execute(object parameter)
        {
            await _executeMethod(parameter);
        }

        protected bool CanExecute(object parameter) => _canExecuteMethod(parameter);
    }

    public class DelegateCommand : DelegateCommandBase
    {
        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true) { }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(o => { executeMethod(); return Task.FromResult<object>(null); }, o => canExecuteMethod())
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
        }

        private DelegateCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod)
            : base(o => executeMethod(), o => canExecuteMethod()) { }

        public static DelegateCommand FromAsyncHandler(Func<Task> executeMethod) =>
            new DelegateCommand(executeMethod, () => true);

        public static DelegateCommand FromAsyncHandler(Func<Task> executeMethod, Func<bool> canExecuteMethod) =>
            new DelegateCommand(executeMethod, canExecuteMethod);

        public async Task Execute() => await Execute(null);

        public bool CanExecute() => CanExecute(null);
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, o => true) { }

        /// <summary>
        /// Prism throws InvalidCastException at construction when T is a value type that is not
        /// Nullable. This stub accepts any T, and Cast turns a null parameter into default(T), so
        /// an int command receives 0.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(o => { executeMethod(Cast(o)); return Task.FromResult<object>(null); }, o => canExecuteMethod(Cast(o)))
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
        }

        private DelegateCommand(Func<T, Task> executeMethod, Func<T, bool> canExecuteMethod)
            : base(o => executeMethod(Cast(o)), o => canExecuteMethod(Cast(o))) { }

        public static DelegateCommand<T> FromAsyncHandler(Func<T, Task> executeMethod) =>
            new DelegateCommand<T>(executeMethod, o => true);

        public static DelegateCommand<T> FromAsyncHandler(Func<T, Task> executeMethod, Func<T, bool> canExecuteMethod) =>
            new DelegateCommand<T>(executeMethod, canExecuteMethod);

        public async Task Execute(T parameter) => await base.Execute(parameter);

        public bool CanExecute(T parameter) => base.CanExecute(parameter);

        private static T Cast(object o) => o == null ? default(T) : (T)o;
    }
}
