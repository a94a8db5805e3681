// The programs under test share one process: the CVB environment variable their start reads, the
// open forms that Dialogs.Dismiss answers and the WinForms message loop. Their tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
