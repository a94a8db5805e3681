namespace TeachBench.Base {
    /// <summary>
    /// An enumeration of various reporting policies that can be applied to a status report.
    /// </summary>
    public enum ReportingPolicy {
        /// <summary>
        /// Report is the first member, so it is the default value of an uninitialised field.
        /// </summary>
        Report, DontReport,
        // The other spellings the callers use.
        Always = Report, Normal = Report, Default = Report, ReportInUi = Report, RP_Exclusive = Report,
        DoNotReportInUi = DontReport
    }
}
