namespace TeachBench.Models
{
    /// <summary>
    /// Texts of the log entries written for the recently used files list.
    /// </summary>
    internal static class LogMessages
    {
        public const string ErrorCreatingMRUListDirectory = "The folder of the recently used files list could not be created.";
        public const string ErrorWritingMRUList = "The recently used files list could not be written.";
        public const string ErrorReadingMRUList = "The recently used files list could not be read.";
    }
}
