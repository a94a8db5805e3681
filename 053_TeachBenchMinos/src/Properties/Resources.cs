namespace TeachBench.Minos.Properties
{
    using System.Drawing;

    /// <summary>
    /// Texts and images of the Minos module that are not localized.
    /// </summary>
    internal static class Resources
    {
        /// <summary>The name of the module's page in the options dialog.</summary>
        internal static string SettingsName => "Minos";

        /// <summary>The project type's icon (a blank placeholder).</summary>
        internal static Bitmap Minos_32x32 => new Bitmap(32, 32);
    }
}
