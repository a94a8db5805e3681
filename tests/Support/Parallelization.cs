// The programs' forms share one WinForms message loop per thread under Mono: the test classes run one
// after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
