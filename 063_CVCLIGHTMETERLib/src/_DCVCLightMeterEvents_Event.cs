namespace CVCLIGHTMETERLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of _DCVCLightMeterEvents as .NET events; the coclass raises them, and the event
    /// provider joins each added handler to the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DCVCLightMeterEvents), typeof(_DCVCLightMeterEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DCVCLightMeterEvents_Event
    {
        event _DCVCLightMeterEvents_CVCErrorEventHandler CVCError;
    }

    [ComImport]
    [Guid("B958A783-D154-11D2-8593-006008298923")]
    [CoClass(typeof(CVCLightMeterClass))]
    public interface CVCLightMeter : _DCVCLightMeter, _DCVCLightMeterEvents_Event
    {
    }

    internal sealed partial class _DCVCLightMeterEvents_EventProvider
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
                foreach (_DCVCLightMeterEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }

        ~_DCVCLightMeterEvents_EventProvider()
        {
            // The control may be gone by the time the finalizer runs; there is nothing to
            // release then.
            try { ReleaseSinks(); } catch (Exception) { }
        }
    }
}
