namespace TeachBench.Base.Interactivity {
    /// <summary>
    /// Icon shown with a notification; Information is the default value.
    /// </summary>
    public enum NotificationIcon { Information, Warning, Error }
}
