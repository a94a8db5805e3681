// Stand-in for Prism's Microsoft.Practices.Prism.Logging.
using System.Diagnostics;

namespace Microsoft.Practices.Prism.Logging
{
    public enum Category { Debug, Exception, Info, Warn }

    public enum Priority { None, High, Medium, Low }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }

    /// <summary>Writes each entry to the trace listeners.</summary>
    public class TextLogger : ILoggerFacade
    {
        public void Log(string message, Category category, Priority priority)
        {
            // Uses Trace instead of Prism's console writer, and adds no timestamp.
            Trace.WriteLine(string.Format("{0}: {1}. Priority: {2}.", category.ToString().ToUpperInvariant(), message, priority));
        }
    }
}
