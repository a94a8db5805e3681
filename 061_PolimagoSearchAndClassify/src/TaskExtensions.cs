/*
 * Extension method Forget takes a task and returns without awaiting or inspecting it.
 */
using System.Threading.Tasks;

namespace PolimagoSearchAndClassify
{
    public static class TaskExtensions
    {
        public static void Forget(this Task task)
        { }
    }
}
