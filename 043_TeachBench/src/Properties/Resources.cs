namespace TeachBench.Properties
{
    /// <summary>
    /// Texts of the shell that are not localized.
    /// </summary>
    internal static class Resources
    {
        /// <summary>The name of the shell's page in the options dialog.</summary>
        internal static string SettingsName => "TeachBench";
    }
}
