/*
 * Base class for view models that raises three events: property-change notifications for data
 * binding, status text, and busy-state flags. Each helper builds the matching event args and
 * raises its event only when a handler is attached. MainViewModel subscribes to the status and
 * busy events of its child view models.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PolimagoSearchAndClassify
{
    class BaseViewModel : INotifyPropertyChanged, IReportStatus
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a setter can call this with no
        /// argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string caller = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(caller));
        }

        public event EventHandler<StatusEventArgs> ReportStatus;

        protected void OnReportStatus(string status)
        {
            ReportStatus?.Invoke(this, new StatusEventArgs(status));
        }

        public event EventHandler<BusyStatusChangedEventArgs> BusyStatusChanged;

        protected void OnBusyStatusChanged(bool IsBusy)
        {
            BusyStatusChanged?.Invoke(this, new BusyStatusChangedEventArgs(IsBusy));
        }
    }
}
