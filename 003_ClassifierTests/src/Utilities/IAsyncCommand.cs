/*
 * Extends ICommand with an awaitable ExecuteAsync that takes the command parameter.
 */
using System.Windows.Input;
using System.Threading.Tasks;

namespace ClassifierTests.Utilities
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync(object param);
    }
}
