using System;
using static Cvb.Image;
namespace MovieInteractive2PlugIn
{
    /// <summary>
    /// This interface has to be implemented by every plugin
    /// </summary>
    public interface IMovieInteractive2PlugIn : IDisposable
    {
        /// <summary>
        /// Host property gives plugin a link to its host
        /// </summary>
        IPlugInHost Host
        {
            get;
            set;
        }

        string Name
        {
            get;
        }

        string Tooltip
        {
            get;
        }

        string Author
        {
            get;
        }

        /// <summary>
        /// Image-based initialization; returns success and hands back an output image.
        /// </summary>
        bool Initialize(IMG imgIn, out IMG imgOut);

        /// <summary>
        /// Called by the host right after Host is set.
        /// </summary>
        void Initialize();

        bool ShowConfigurationDialog(IMG AImage);

        bool Execute(IMG ASourceImage, IMG AImageIn, out IMG AImageOut);
    }
}
