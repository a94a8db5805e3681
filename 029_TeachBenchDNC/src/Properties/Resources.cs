namespace TeachBench.DNC.Properties
{
    /// <summary>
    /// The module's embedded images (Resources.resx).
    /// </summary>
    internal static class Resources
    {
        private static readonly global::System.Resources.ResourceManager ResourceManager =
            new global::System.Resources.ResourceManager("TeachBench.DNC.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>The project type's icon.</summary>
        internal static System.Drawing.Bitmap DNC_32x32 => (System.Drawing.Bitmap)ResourceManager.GetObject("DNC_32x32");
    }
}
