/*
 * Runs delegates and continuations on one task scheduler, normally the UI's. BeginInvoke queues
 * work and returns its task, and Invoke also waits for it. The RegisterContinuation methods run an
 * action on that scheduler after other tasks finish, passing results where typed.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace TeachBench.Base.Tasks
{
    public class UIReporter
    {
        public TaskScheduler UIScheduler { get; private set; }


        /// <summary>
        /// Captures the synchronization context of the calling thread, so this constructor must run
        /// on the UI thread. Without a current context, FromCurrentSynchronizationContext throws
        /// InvalidOperationException.
        /// </summary>
        public UIReporter() : this(TaskScheduler.FromCurrentSynchronizationContext()) { }


        public UIReporter(TaskScheduler uiScheduler)
        {
            UIScheduler = uiScheduler;
        }


        public Task BeginInvoke(Action action)
        {
            return Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, UIScheduler);
        }


        /// <summary>
        /// The value is handed to the action as its object state; TParam only fixes the argument's
        /// static type.
        /// </summary>
        public Task BeginInvoke<TParam>(Action<object> action, TParam value)
        {
            return Task.Factory.StartNew(action, value, CancellationToken.None, TaskCreationOptions.None, UIScheduler);
        }


        public Task<TResult> BeginInvoke<TResult>(Func<TResult> action)
        {
            return Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, UIScheduler);
        }


        public void Invoke(Action action)
        {
            // Blocks until the action has run. An exception from the action arrives wrapped in an
            // AggregateException.
            BeginInvoke(action).Wait();
        }


        public TResult Invoke<TResult>(Func<TResult> action)
        {
            return BeginInvoke(action).Result;
        }


        public Task RegisterContinuationWhenAll(Task[] tasks, Action action)
        {
            return RegisterContinuationWhenAll(tasks, action, TaskContinuationOptions.None);
        }


        public Task RegisterContinuationWhenAll(Task[] tasks, Action action, TaskContinuationOptions options)
        {
            // The action runs however the tasks ended unless the options restrict it, and it does
            // not see their outcomes.
            return Task.Factory.ContinueWhenAll(tasks, _ => { action(); }, CancellationToken.None, options, UIScheduler);
        }


        public Task RegisterContinuationWhenAll<TResult>(Task<TResult>[] tasks, Action<TResult[]> action)
        {
            return RegisterContinuationWhenAll(tasks, action, TaskContinuationOptions.None);
        }


        public Task RegisterContinuationWhenAll<TResult>(Task<TResult>[] tasks, Action<TResult[]> action, TaskContinuationOptions options)
        {
            // Results are passed in the order of the input array. Reading Result on a faulted or
            // cancelled task throws inside the continuation, so the action is not called.
            return Task.Factory.ContinueWhenAll(tasks, t => { action(t.Select(task => task.Result).ToArray()); }, CancellationToken.None, options, UIScheduler);
        }


        public Task RegisterContinuationWith(Task task, Action action)
        {
            return RegisterContinuationWith(task, action, TaskContinuationOptions.None);
        }


        public Task RegisterContinuationWith(Task task, Action action, TaskContinuationOptions options)
        {
            return task.ContinueWith(_ => { action(); }, CancellationToken.None, options, UIScheduler);
        }


        public Task RegisterContinuationWith<TResult>(Task<TResult> task, Action<TResult> action)
        {
            return RegisterContinuationWith(task, action, TaskContinuationOptions.None);
        }


        public Task RegisterContinuationWith<TResult>(Task<TResult> task, Action<TResult> action, TaskContinuationOptions options)
        {
            // Reading t.Result rethrows a fault of the original task inside the continuation, so
            // the action is skipped and the returned task faults.
            return task.ContinueWith(t => { action(t.Result); }, CancellationToken.None, options, UIScheduler);
        }
    }
}
