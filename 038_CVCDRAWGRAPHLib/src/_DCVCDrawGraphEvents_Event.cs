namespace CVCDRAWGRAPHLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of _DCVCDrawGraphEvents as .NET events; the coclass raises them, and the event
    /// provider joins each added handler to the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DCVCDrawGraphEvents), typeof(_DCVCDrawGraphEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DCVCDrawGraphEvents_Event
    {
        event _DCVCDrawGraphEvents_CVCErrorEventHandler CVCError;
    }

    [ComImport]
    [Guid("E6702123-E4FE-11D2-B41A-444553540000")]
    [CoClass(typeof(CVCDrawGraphClass))]
    public interface CVCDrawGraph : _DCVCDrawGraph, _DCVCDrawGraphEvents_Event
    {
    }

    internal sealed partial class _DCVCDrawGraphEvents_EventProvider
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
                foreach (_DCVCDrawGraphEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }

        ~_DCVCDrawGraphEvents_EventProvider()
        {
            // The control may be gone by the time the finalizer runs; there is nothing to
            // release then.
            try { ReleaseSinks(); } catch (Exception) { }
        }
    }
}
