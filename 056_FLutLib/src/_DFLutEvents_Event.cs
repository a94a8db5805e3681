namespace FLutLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of _DFLutEvents as .NET events; the coclass raises them, and the event
    /// provider joins each added handler to the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DFLutEvents), typeof(_DFLutEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DFLutEvents_Event
    {
        event _DFLutEvents_ImageUpdatedEventHandler ImageUpdated;
        event _DFLutEvents_CVCErrorEventHandler CVCError;
    }

    [ComImport]
    [Guid("25AB3167-EB5A-4538-B75E-1291E630B017")]
    [CoClass(typeof(FLutClass))]
    public interface FLut : _DFLut, _DFLutEvents_Event
    {
    }

    internal sealed partial class _DFLutEvents_EventProvider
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
                foreach (_DFLutEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }

        ~_DFLutEvents_EventProvider()
        {
            // The control may be gone by the time the finalizer runs; there is nothing to
            // release then.
            try { ReleaseSinks(); } catch (Exception) { }
        }
    }
}
