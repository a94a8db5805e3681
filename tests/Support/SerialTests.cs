// The programs under test read the process-wide CVB variable and answer their dialogs through
// Application.OpenForms, so test classes must not run at the same time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
