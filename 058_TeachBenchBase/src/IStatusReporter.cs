namespace TeachBench.Base {
    /// <summary>
    /// Shows status messages; overloads differ only in whether the queue policy, the message
    /// duration, or both replace the current defaults.
    /// </summary>
    public interface IStatusReporter {
        /// <summary>
        /// Reports a status using the current policies.
        /// </summary>
        /// <param name="status">The status message</param>
        void ReportStatus(string status);

        /// <summary>
        /// Reports a status using a policy and the current default message duration
        /// </summary>
        /// <param name="status">The status message</param>
        /// <param name="pol">The queue policy</param>
        void ReportStatus(string status, StatusReportQueuePolicy pol);

        /// <summary>
        /// Reports a status using a custom message duration and the current default policy
        /// </summary>
        /// <param name="status">The status message</param>
        /// <param name="duration">The message duration</param>
        void ReportStatus(string status, System.TimeSpan duration);

        /// <summary>
        /// Reports a status using a custom message duration and policy
        /// </summary>
        /// <param name="status">The status message</param>
        /// <param name="pol">The queue policy</param>
        /// <param name="duration">The message duration</param>
        void ReportStatus(string status, StatusReportQueuePolicy pol, System.TimeSpan duration);
    }
}
