namespace TeachBench.Base {
    /// <summary>
    /// Keep is the default value; Flush presumably discards queued messages before showing the new
    /// one.
    /// </summary>
    public enum StatusReportQueuePolicy {
        Keep, Flush
    }
}
