namespace FBLOBLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of _DFBlobEvents as .NET events; the coclass raises them, and the event provider
    /// joins each added handler to the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DFBlobEvents), typeof(_DFBlobEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DFBlobEvents_Event
    {
        event _DFBlobEvents_CVCErrorEventHandler CVCError;
        event _DFBlobEvents_ImageUpdatedEventHandler ImageUpdated;
        event _DFBlobEvents_BinaryImageUpdatedEventHandler BinaryImageUpdated;
    }

    [ComImport]
    [Guid("4F3F3F51-0CEA-4716-98B7-1286E9A9067F")]
    [CoClass(typeof(FBlobClass))]
    public interface FBlob : _DFBlob, _DFBlobEvents_Event
    {
    }

    internal sealed partial class _DFBlobEvents_EventProvider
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
                foreach (_DFBlobEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }

        ~_DFBlobEvents_EventProvider()
        {
            // The control may be gone by the time the finalizer runs; there is nothing to
            // release then.
            try { ReleaseSinks(); } catch (Exception) { }
        }
    }
}
