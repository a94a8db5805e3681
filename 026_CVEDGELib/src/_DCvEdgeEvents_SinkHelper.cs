/*
 * Receives callbacks from the COM component and forwards each one to the delegate the event
 * provider stored, doing nothing when that delegate is null. The provider sets only one of the two
 * delegates on each helper.
 */
namespace CVEDGELib {
    using System.Runtime.InteropServices;
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _DCvEdgeEvents_SinkHelper : _DCvEdgeEvents {
        public _DCvEdgeEvents_ImageUpdatedEventHandler m_ImageUpdatedDelegate;
        public _DCvEdgeEvents_CVCErrorEventHandler m_CVCErrorDelegate;
        /// <summary>
        /// Cookie returned by Advise; the provider passes it to Unadvise when the handler is
        /// removed.
        /// </summary>
        public int m_dwCookie;
        public void ImageUpdated() {
            if (m_ImageUpdatedDelegate != null) {
                m_ImageUpdatedDelegate();
            }
        }
        public void CVCError(ErrorCode errorCode, string errorString, ref bool continueProcessing) {
            if (m_CVCErrorDelegate != null) {
                // continueProcessing is passed through by reference, so a change made by the
                // handler reaches the component.
                m_CVCErrorDelegate(errorCode, errorString, ref continueProcessing);
            }
        }
        /// <summary>
        /// Internal, so only code in this assembly can create helpers.
        /// </summary>
        internal _DCvEdgeEvents_SinkHelper() {
            m_dwCookie = 0;
            m_ImageUpdatedDelegate = null;
            m_CVCErrorDelegate = null;
        }
    }
}
