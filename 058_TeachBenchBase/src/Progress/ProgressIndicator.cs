/*
 * Lets code on any thread update the message and numeric progress of a state object shared with
 * ProgressManager. Setters write on the WPF application dispatcher and block through Invoke when
 * called off the UI thread. Once the state raises ProgressHidden, the indicator unsubscribes and
 * drops its reference. After that, getters return null and 0 and setters do nothing.
 */
using System;
using System.Windows;


namespace TeachBench.Base.Progress
{
    public class ProgressIndicator
    {
        ProgressManager.State _state;

        /// <summary>
        /// Subscribing here lets the indicator detach itself as soon as the progress is hidden.
        /// </summary>
        internal ProgressIndicator(ProgressManager.State state)
        {
            _state = state;
            state.ProgressHidden += State_ProgressHidden;
        }


        public string Message
        {
            get
            {
                return _state?.Message;
            }
            set
            {
                if (_state != null)
                {
                    var ui = Application.Current.Dispatcher;
                    if (!ui.CheckAccess())
                    {
                        ui.Invoke(() =>
                        {
                            // Checked again inside the delegate because ProgressHidden may have
                            // cleared the state before the dispatcher ran it.
                            if (_state != null)
                                _state.Message = value;
                        });
                        return;
                    }
                    _state.Message = value;
                    return;
                }
            }
        }


        public int Value
        {
            get
            {
                return _state?.BusyProgress ?? 0;
            }
            set
            {
                // An unchanged value returns early, so no dispatcher round trip is made for
                // repeated reports of the same number.
                if (_state == null || _state.BusyProgress == value)
                    return;

                var ui = Application.Current.Dispatcher;
                if (!ui.CheckAccess())
                {
                    ui.Invoke(() =>
                    {
                        if (_state != null)
                            _state.BusyProgress = value;
                    });
                    return;
                }
                _state.BusyProgress = value;
                return;
            }
        }


        void State_ProgressHidden(object sender, EventArgs e)
        {
            _state.ProgressHidden -= State_ProgressHidden;
            _state = null;
        }
    }
}
