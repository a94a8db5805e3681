// The programs read process-wide state (the CVB environment variable, static settings) and Mono's
// WinForms runs one message loop per thread: test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
