namespace CVSHAPEFINDER2SEARCHLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of _DCvShapeFinder2SearchEvents as .NET events; the coclass raises them, and the
    /// event provider joins each added handler to the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DCvShapeFinder2SearchEvents), typeof(_DCvShapeFinder2SearchEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DCvShapeFinder2SearchEvents_Event
    {
        event _DCvShapeFinder2SearchEvents_ImageUpdatedEventHandler ImageUpdated;
        event _DCvShapeFinder2SearchEvents_CVCErrorEventHandler CVCError;
    }

    [ComImport]
    [Guid("B63EA504-3A88-4310-8B1B-CD5F13A332E4")]
    [CoClass(typeof(CvShapeFinder2SearchClass))]
    public interface CvShapeFinder2Search : _DCvShapeFinder2Search, _DCvShapeFinder2SearchEvents_Event
    {
    }

    internal sealed partial class _DCvShapeFinder2SearchEvents_EventProvider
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
                foreach (_DCvShapeFinder2SearchEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }

        ~_DCvShapeFinder2SearchEvents_EventProvider()
        {
            // The control may be gone by the time the finalizer runs; there is nothing to
            // release then.
            try { ReleaseSinks(); } catch (Exception) { }
        }
    }
}
