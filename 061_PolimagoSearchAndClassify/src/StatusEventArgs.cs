/*
 * Event data holding the status text that MainViewModel displays as StatusMessage.
 */
using System;

namespace PolimagoSearchAndClassify
{
    class StatusEventArgs : EventArgs
    {
        public readonly string NewStatus;

        public StatusEventArgs(string status)
        {
            NewStatus = status;
        }
    }
}
