namespace CVEDGELib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of _DCvEdgeEvents as .NET events; the coclass raises them, and the event provider
    /// joins each added handler to the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DCvEdgeEvents), typeof(_DCvEdgeEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DCvEdgeEvents_Event
    {
        event _DCvEdgeEvents_ImageUpdatedEventHandler ImageUpdated;
        event _DCvEdgeEvents_CVCErrorEventHandler CVCError;
    }

    [ComImport]
    [Guid("AD056753-4E0C-4D3E-B304-23441F4C3CEE")]
    [CoClass(typeof(CvEdgeClass))]
    public interface CvEdge : _DCvEdge, _DCvEdgeEvents_Event
    {
    }

    internal sealed partial class _DCvEdgeEvents_EventProvider
    {
        /// <summary>
        /// Unadvises every sink still connected and releases the connection point. The container
        /// is kept, so a later add connects again.
        /// </summary>
        private void ReleaseSinks()
        {
            lock (this)
            {
                if (m_ConnectionPoint == null) return;
                foreach (_DCvEdgeEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }

        ~_DCvEdgeEvents_EventProvider()
        {
            // The control may be gone by the time the finalizer runs; there is nothing to
            // release then.
            try { ReleaseSinks(); } catch (Exception) { }
        }
    }
}
