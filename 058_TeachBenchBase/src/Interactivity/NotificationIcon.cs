namespace TeachBench.Base.Interactivity {
    /// <summary>
    /// Icon shown with a notification; Information is the default value.
    /// </summary>
    public enum NotificationIcon {
        Information, Warning, Error,
        // The other spellings the callers use.
        Info = Information, Done = Information, Exclamation = Warning
    }
}
