namespace CVBLOBLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of _DCVBlobEvents as .NET events; the coclass raises them, and the event provider
    /// joins each added handler to the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DCVBlobEvents), typeof(_DCVBlobEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DCVBlobEvents_Event
    {
        event _DCVBlobEvents_CVCErrorEventHandler CVCError;
        event _DCVBlobEvents_ImageUpdatedEventHandler ImageUpdated;
        event _DCVBlobEvents_BinaryImageUpdatedEventHandler BinaryImageUpdated;
        event _DCVBlobEvents_ResultImageUpdatedEventHandler ResultImageUpdated;
    }

    [ComImport]
    [Guid("E1FAD86D-B82E-4597-AAD6-86ACC2E59205")]
    [CoClass(typeof(CVBlobClass))]
    public interface CVBlob : _DCVBlob, _DCVBlobEvents_Event
    {
    }

    internal sealed partial class _DCVBlobEvents_EventProvider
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
                foreach (_DCVBlobEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }

        ~_DCVBlobEvents_EventProvider()
        {
            // The control may be gone by the time the finalizer runs; there is nothing to
            // release then.
            try { ReleaseSinks(); } catch (Exception) { }
        }
    }
}
