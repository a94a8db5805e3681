using System;

namespace MovieInteractive2PlugIn
{
    /// <summary>
    /// This interface must be provided by the host to let the plugins communicate with the host
    /// </summary>
    public interface IPlugInHost
    {
        /// <summary>
        /// Lets a plugin report back to the host, passing itself as sender.
        /// </summary>
        void Feedback(String Feedback, IMovieInteractive2PlugIn Plugin);
    }
}
