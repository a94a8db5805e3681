namespace Movie2Lib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of _DMovie2Events as .NET events; the coclass raises them, and the event provider
    /// joins each added handler to the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DMovie2Events), typeof(_DMovie2Events_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DMovie2Events_Event
    {
        event _DMovie2Events_ImageUpdatedEventHandler ImageUpdated;
        event _DMovie2Events_CVCErrorEventHandler CVCError;
        event _DMovie2Events_ImageSnappedEventHandler ImageSnapped;
        event _DMovie2Events_ProvideMetaDataEventHandler ProvideMetaData;
    }

    [ComImport]
    [Guid("4E32F176-38BC-4BCC-A33C-017DC09D4205")]
    [CoClass(typeof(Movie2Class))]
    public interface Movie2 : _DMovie2, _DMovie2Events_Event
    {
    }

    internal sealed partial class _DMovie2Events_EventProvider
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
                foreach (_DMovie2Events_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }

        ~_DMovie2Events_EventProvider()
        {
            // The control may be gone by the time the finalizer runs; there is nothing to
            // release then.
            try { ReleaseSinks(); } catch (Exception) { }
        }
    }
}
