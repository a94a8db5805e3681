using Xunit;

// The programs' forms share one Windows Forms message loop and one list of open forms, and the dialog
// helpers answer whatever window opens meanwhile: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
