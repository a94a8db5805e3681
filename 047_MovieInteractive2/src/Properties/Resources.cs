using System.Drawing;

namespace MovieInteractive2.Properties
{
    /// <summary>
    /// The tile pictures of the input panel; their art is missing, so each is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap EMU
        {
            get { return new Bitmap(32, 32); }
        }

        internal static Bitmap CVgrabber
        {
            get { return new Bitmap(32, 32); }
        }

        internal static Bitmap EMU11
        {
            get { return new Bitmap(32, 32); }
        }
    }
}
