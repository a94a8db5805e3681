namespace FArithmeticLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of _DFArithmeticEvents as .NET events; the coclass raises them, and the event
    /// provider joins each added handler to the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DFArithmeticEvents), typeof(_DFArithmeticEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DFArithmeticEvents_Event
    {
        event _DFArithmeticEvents_ImageUpdatedEventHandler ImageUpdated;
        event _DFArithmeticEvents_CVCErrorEventHandler CVCError;
    }

    internal sealed partial class _DFArithmeticEvents_EventProvider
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
                foreach (_DFArithmeticEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }

        ~_DFArithmeticEvents_EventProvider()
        {
            // The control may be gone by the time the finalizer runs; there is nothing to
            // release then.
            try { ReleaseSinks(); } catch (Exception) { }
        }
    }
}
