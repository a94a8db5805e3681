/*
 * Event data carrying the new busy flag, raised through BaseViewModel.OnBusyStatusChanged.
 */
using System;

namespace PolimagoSearchAndClassify
{
    class BusyStatusChangedEventArgs : EventArgs
    {
        public readonly bool IsBusy;

        public BusyStatusChangedEventArgs(bool IsBusy)
        {
            this.IsBusy = IsBusy;
        }
    }
}
