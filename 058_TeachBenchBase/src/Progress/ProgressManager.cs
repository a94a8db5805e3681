/*
 * Shows and hides an application-wide busy indicator. Every call is forwarded on the UI dispatcher
 * to one shared State object. Show only starts a 300 ms timer, so an operation that calls Hide
 * within that delay never touches any indicator. If the timer finds progress still enabled, it
 * resolves every registered IBusyIndicator through the service locator and pushes the stored
 * message, progress, mode and cancel action into each. Later Message and BusyProgress changes go
 * to that same set until Hide releases it and raises ProgressHidden.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Practices.ServiceLocation;

namespace TeachBench.Base.Progress
{
	public static class ProgressManager
	{
        internal class State
        {

            #region Data Members
            /// <summary>
            /// The lock object is static, so all reads and writes of the state fields are
            /// serialized on it.
            /// </summary>
            private static readonly object LockAnchor = new object();

            private bool _enabled;

            private readonly DispatcherTimer _timer;

            private IBusyIndicator[] _busyIndicators;

            private Action _cancelAction;

            private bool _isIndeterminate;

            private int _progressIndex;

            private string _progressMessage;

            #endregion

            #region Constructor
            public State()
            {
                _enabled = false;
                // The timer is tied to Application.Current's dispatcher, so its tick runs on the
                // UI thread. This also means Application.Current must exist when ProgressManager
                // is first used.
                _timer = new DispatcherTimer(TimeSpan.FromMilliseconds(300),
                    DispatcherPriority.Background, Timer_ShowTick,
                    Application.Current.Dispatcher);
                _busyIndicators = null;
            }
            #endregion

            #region Events
            public event EventHandler ProgressHidden;
            #endregion

            #region Implementation of IProgressService
            /// <summary>
            /// Does nothing while progress is already enabled, so a second Show neither resets
            /// progress nor replaces the cancel action. Otherwise it stores fresh state and starts
            /// the delay timer.
            /// </summary>
            public void Show(Action cancelAction, bool isIndeterminate = true)
            {
                lock (LockAnchor)
                {
                    if (_enabled)
                        return;
                    _progressIndex = 0;
                    _progressMessage = string.Empty;
                    _cancelAction = cancelAction;
                    _isIndeterminate = isIndeterminate;
                    _enabled = true;
                    _timer.Start();
                }
            }

            /// <summary>
            /// Stopping the timer first makes it a one-shot delay. The early returns skip the tick
            /// when Hide has already run or when the indicators have already been set up.
            /// </summary>
            private void Timer_ShowTick(object sender, EventArgs e)
            {
                _timer.Stop();
                lock (LockAnchor)
                {
                    if (!_enabled)
                        return;
                    if (_busyIndicators != null)
                        return;
                    _busyIndicators = ServiceLocator.Current.GetAllInstances<IBusyIndicator>().ToArray();
                    foreach (var busyIndicator in _busyIndicators)
                    {
                        busyIndicator.BusyMessage = _progressMessage;
                        busyIndicator.BusyCancelAction = _cancelAction;
                        busyIndicator.BusyProgress = _progressIndex;
                        busyIndicator.BusyIsIndeterminate = _isIndeterminate;
                        busyIndicator.IsApplicationBusy = true;
                    }
                }
            }

            /// <summary>
            /// Always starts in determinate mode and hands the caller a ProgressIndicator built on
            /// this state.
            /// </summary>
            public void Show(Action cancelAction, out ProgressIndicator indicator)
            {
                Show(cancelAction, false);
                indicator = new ProgressIndicator(this);
            }

            public int BusyProgress
            {
                get 
                {
                    lock (LockAnchor)
                    {
                        return _progressIndex;
                    }
                }
                // Clamps the value to 0 to 100 before storing it. For example, 150 becomes 100 and
                // -5 becomes 0. The value is stored even before the indicators exist, so the first
                // tick can pick it up.
                set
                {
                    if (value < 0)
                        value = 0;
                    if (value > 100)
                        value = 100;
                    lock (LockAnchor)
                    {
                        _progressIndex = value;
                        if (_busyIndicators == null)
                            return;
                        foreach (var busyIndicator in _busyIndicators)
                        {
                            busyIndicator.BusyProgress = value;
                        }       
                    }
                }
            }

            public string Message
            {
                get 
                {
                    lock (LockAnchor)
                    {
                        return _progressMessage;
                    }
                }
                set
                {
                    lock (LockAnchor)
                    {
                        _progressMessage = value;
                        if (_busyIndicators == null)
                            return;
                        foreach (var busyIndicator in _busyIndicators)
                        {
                            busyIndicator.BusyMessage = value;
                        }
                    }
                }
            }

            /// <summary>
            /// Returns if progress is not enabled. Otherwise it clears busy on the resolved
            /// indicators and drops them, so the next tick resolves them again. ProgressHidden is
            /// raised after the lock is released, and an exception thrown by a handler is
            /// swallowed.
            /// </summary>
            public void Hide()
            {
                lock (LockAnchor)
                {
                    if (!_enabled)
                        return;
                    _enabled = false;
                    if (_busyIndicators != null)
                    {
                        foreach (var busyIndicator in _busyIndicators)
                        {
                            busyIndicator.IsApplicationBusy = false;
                        }
                        _busyIndicators = null;
                    }
                }
                try
                {
                    ProgressHidden?.Invoke(this, EventArgs.Empty);
                }
                catch
                {
                }
            }

            #endregion
        }

	    /// <summary>
	    /// Built by the static initializer the first time ProgressManager is touched, and shared by
	    /// every call.
	    /// </summary>
	    private static readonly State _state = new State(); 

        public static void Show()
        {
            Show(null);
        }

        public static void Show(out ProgressIndicator indicator)
        {
            Show(null, out indicator);
        }

        /// <summary>
        /// From a background thread, this blocks on Dispatcher.Invoke until the state has been
        /// updated on the UI thread.
        /// </summary>
        public static void Show(Action cancelAction)
        {
            var dispatcher = Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(
                    () => { _state.Show(cancelAction); });
                return;
            }
            _state.Show(cancelAction);
        }

        /// <summary>
        /// The indicator is created on the UI thread and returned through Invoke's result, because
        /// an out parameter cannot be assigned inside the lambda.
        /// </summary>
        public static void Show(Action cancelAction, out ProgressIndicator indicator)
        {
            var dispatcher = Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
            {
                indicator = dispatcher.Invoke(
                    () =>
                        {
                            ProgressIndicator localIndicator;
                            _state.Show(cancelAction, out localIndicator);
                            return localIndicator;
                        });
                return;
            }
            _state.Show(cancelAction, out indicator);
        }

		/// <summary>
		/// Marshals to the UI thread in the same way as Show, so the indicators are always updated
		/// on the dispatcher thread.
		/// </summary>
		public static void Hide()
		{
		    var dispatcher = Application.Current.Dispatcher;
		    if (!dispatcher.CheckAccess())
		    {
		        dispatcher.Invoke(
                    _state.Hide);
                return;
		    }
            _state.Hide();
        }
    }
}
