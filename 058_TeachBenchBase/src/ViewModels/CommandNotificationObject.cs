using Microsoft.Practices.Prism.Mvvm;
using System.Windows.Input;

namespace TeachBench.Base.ViewModels
{
    /// <summary>
    /// A bindable base class that holds a collection of command bindings.
    /// </summary>
    public class CommandNotificationObject : BindableBase
    {
        /// <summary>
        /// The collection is created once in the constructor and never replaced, so views can
        /// attach to it at any time.
        /// </summary>
        public CommandBindingCollection CommandBindings { get; private set; }

        public CommandNotificationObject()
        {
            this.CommandBindings = new CommandBindingCollection();
        }
    }
}
