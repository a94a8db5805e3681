namespace FColorSpaceLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of _DColorSpaceEvents as .NET events; the coclass raises them, and the event
    /// provider joins each added handler to the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DColorSpaceEvents), typeof(_DColorSpaceEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DColorSpaceEvents_Event
    {
        event _DColorSpaceEvents_ImageUpdatedEventHandler ImageUpdated;
        event _DColorSpaceEvents_CVCErrorEventHandler CVCError;
    }

    [ComImport]
    [Guid("38C85320-050E-40DF-8777-915683591746")]
    [CoClass(typeof(ColorSpaceClass))]
    public interface ColorSpace : _DColorSpace, _DColorSpaceEvents_Event
    {
    }

    internal sealed partial class _DColorSpaceEvents_EventProvider
    {
        /// <summary>
        /// Unadvises every sink still connected and releases the connection point. The container
        /// is kept, so a later add connects again.
        /// </summary>
        private void ReleaseEventSinks()
        {
            lock (this)
            {
                if (m_ConnectionPoint == null) return;
                foreach (_DColorSpaceEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }

        ~_DColorSpaceEvents_EventProvider()
        {
            // The control may be gone by the time the finalizer runs; there is nothing to
            // release then.
            try { ReleaseEventSinks(); } catch (Exception) { }
        }
    }
}
