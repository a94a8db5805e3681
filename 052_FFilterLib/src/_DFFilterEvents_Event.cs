namespace FFilterLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of _DFFilterEvents as .NET events; the coclass raises them, and the event
    /// provider joins each added handler to the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DFFilterEvents), typeof(_DFFilterEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DFFilterEvents_Event
    {
        event _DFFilterEvents_ImageUpdatedEventHandler ImageUpdated;
        event _DFFilterEvents_CVCErrorEventHandler CVCError;
    }

    [ComImport]
    [Guid("3D47ECEC-348F-4B76-ADEA-F741D75F4728")]
    [CoClass(typeof(FFilterClass))]
    public interface FFilter : _DFFilter, _DFFilterEvents_Event
    {
    }

    internal sealed partial class _DFFilterEvents_EventProvider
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
                foreach (_DFFilterEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }

        ~_DFFilterEvents_EventProvider()
        {
            // The control may be gone by the time the finalizer runs; there is nothing to
            // release then.
            try { ReleaseSinks(); } catch (Exception) { }
        }
    }
}
