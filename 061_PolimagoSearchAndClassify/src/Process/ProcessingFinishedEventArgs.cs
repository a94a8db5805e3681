/*
 * Event arguments that carry one ProcessingResult, set at construction and exposed as a readonly
 * field to the handler receiving the event.
 */
using System;

namespace PolimagoSearchAndClassify.Process
{
    class ProcessingFinishedEventArgs : EventArgs
    {
        #region Public Fields

        public readonly ProcessingResult Result;

        #endregion

        #region Construction/Destruction

        public ProcessingFinishedEventArgs(ProcessingResult res)
        {
            Result = res;
        }

        #endregion
    }
}
