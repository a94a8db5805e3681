namespace TeachBench.Base {
    /// <summary>
    /// Keep is the default value; Flush presumably discards queued messages before showing the new
    /// one.
    /// </summary>
    public enum StatusReportQueuePolicy {
        Keep, Flush,
        // The other spellings the callers use: Flush drops the pending messages and shows the new
        // one at once.
        KeepMessage = Keep, IgnoreLater = Keep, ClearPendingMessages = Flush, PreferNewStatusOverOld = Flush
    }
}
