namespace ThresholdingLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of _DThresholdingEvents as .NET events; the coclass raises them, and the event
    /// provider joins each added handler to the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DThresholdingEvents), typeof(_DThresholdingEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DThresholdingEvents_Event
    {
        event _DThresholdingEvents_ImageUpdatedEventHandler ImageUpdated;
        event _DThresholdingEvents_CVCErrorEventHandler CVCError;
    }

    [ComImport]
    [Guid("EC9C01C4-363A-4D40-9DEA-9082FB50E6DA")]
    [CoClass(typeof(ThresholdingClass))]
    public interface Thresholding : _DThresholding, _DThresholdingEvents_Event
    {
    }

    internal sealed partial class _DThresholdingEvents_EventProvider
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
                foreach (_DThresholdingEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }

        ~_DThresholdingEvents_EventProvider()
        {
            // The control may be gone by the time the finalizer runs; there is nothing to
            // release then.
            try { ReleaseSinks(); } catch (Exception) { }
        }
    }
}
