using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit.Abstractions;
using Xunit.Sdk;

// The programs under test share one process: the CVB environment variable their start reads, the
// open forms that Dialogs.Dismiss answers and the WinForms message loop. Their tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: Xunit.TestFramework("Tests.Support.UIThreadFramework", "Tests")]
[assembly: Tests.Support.UIThreadFramework.TestContext]

namespace Tests.Support
{
  /// <summary>
  /// Runs every test on one thread that pumps the WinForms messages, as the programs run on theirs:
  /// Mono's WinForms synchronization context, timers and windows belong to the thread that made them.
  /// </summary>
  public class UIThreadFramework : XunitTestFramework
  {
    public UIThreadFramework(IMessageSink messageSink) : base(messageSink) { }

    protected override ITestFrameworkExecutor CreateExecutor(AssemblyName assemblyName) =>
      new Executor(assemblyName, SourceInformationProvider, DiagnosticMessageSink);

    /// <summary>
    /// A test runs under the context its class left, the WinForms one once it made a form; else under
    /// none, so that what it awaits goes on in the thread pool, as without the loop.
    /// </summary>
    public class TestContextAttribute : BeforeAfterTestAttribute
    {
      public override void Before(MethodInfo methodUnderTest)
      {
        if (SynchronizationContext.Current is Loop)
          SynchronizationContext.SetSynchronizationContext(null);
      }

      public override void After(MethodInfo methodUnderTest)
      {
        if (SynchronizationContext.Current == null)
          SynchronizationContext.SetSynchronizationContext(Loop.Running);
      }
    }

    private class Executor : XunitTestFrameworkExecutor
    {
      public Executor(AssemblyName assemblyName, ISourceInformationProvider sourceInformationProvider, IMessageSink diagnosticMessageSink)
        : base(assemblyName, sourceInformationProvider, diagnosticMessageSink) { }

      protected override void RunTestCases(IEnumerable<IXunitTestCase> testCases, IMessageSink executionMessageSink, ITestFrameworkExecutionOptions executionOptions)
      {
        new Thread(() =>
        {
          var loop = Loop.Running = new Loop();
          SynchronizationContext.SetSynchronizationContext(loop);
          using (var runner = new XunitTestAssemblyRunner(TestAssembly, testCases, DiagnosticMessageSink, executionMessageSink, executionOptions))
            loop.RunUntil(runner.RunAsync());
        }) { Name = "UI" }.Start();
      }
    }

    /// <summary>
    /// Runs what is posted to it on its own thread, and once a test has made a form the WinForms
    /// messages while idle; a send runs on the caller.
    /// </summary>
    private class Loop : SynchronizationContext
    {
      public static Loop Running;

      private readonly BlockingCollection<Action> posted = new BlockingCollection<Action>();
      private bool forms;

      public override void Post(SendOrPostCallback d, object state) => posted.Add(() => d(state));

      public void RunUntil(Task task)
      {
        while (!task.IsCompleted)
        {
          Action next;
          if (posted.TryTake(out next, 1))
          {
            // A form made by the last test may have put the WinForms context in its place.
            SetSynchronizationContext(this);
            next();
            forms |= SynchronizationContext.Current is WindowsFormsSynchronizationContext;
          }
          else if (forms)
            Application.DoEvents();
        }
      }
    }
  }
}
