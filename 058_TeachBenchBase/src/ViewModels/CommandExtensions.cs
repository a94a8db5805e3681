/*
 * Lets code that holds a plain ICommand ask it to re-query CanExecute; it returns false and does
 * nothing unless the command derives from Prism's DelegateCommandBase.
 */
using Microsoft.Practices.Prism.Commands;
using System.Windows.Input;

namespace TeachBench.Base.ViewModels
{
    public static class CommandExtensions
    {
        public static bool TryRaiseCanExecuteChanged(this ICommand cmd)
        {
            if (!(cmd is DelegateCommandBase delcmd))
                return false;

            delcmd.RaiseCanExecuteChanged();
            return true;
        }
    }
}
