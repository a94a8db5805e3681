/*
 * Wraps a COM color-space component for .NET. ColorSpaceClass and the _DColorSpace dispatch
 * interface forward Execute to the component, and events come back through the _DColorSpaceEvents
 * source interface. On the first subscription to ImageUpdated or CVCError, the event provider
 * looks up the component's connection point. Each subscription then gets a new sink helper that
 * holds that one delegate; the helper is advised and its cookie is kept. Removing a handler
 * unadvises the matching sink, and once the last sink is gone the connection point is released so
 * the next subscription starts again from Init.
 */
#pragma warning disable 1591

namespace FColorSpaceLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Each instance serves one subscription: the provider sets only one of its two delegates, so
    /// the other stays null.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DColorSpaceEvents_SinkHelper : _DColorSpaceEvents
    {
        /// <summary>
        /// Set by the provider's ImageUpdated add accessor; it stays null on helpers created for
        /// CVCError subscriptions.
        /// </summary>
        public _DColorSpaceEvents_ImageUpdatedEventHandler m_ImageUpdatedDelegate;

        public _DColorSpaceEvents_CVCErrorEventHandler m_CVCErrorDelegate;

        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this helper object; the remove accessors
        /// pass it to Unadvise to detach exactly this sink.
        /// </summary>
        public int m_dwCookie;

        public void ImageUpdated()
        {
            // Skipped when null, so a callback reaching a helper advised for CVCError does
            // nothing.
            if (m_ImageUpdatedDelegate != null)
            {
                m_ImageUpdatedDelegate();
            }

            return;
        }

        /// <summary>
        /// Because shouldContinue is passed by ref, a handler can change it and the new value goes
        /// back to the COM caller. With no delegate set, the caller's value comes back unchanged.
        /// </summary>
        public void CVCError(ErrorCode errorNumber, string errorString, ref bool shouldContinue)
        {
            if (m_CVCErrorDelegate != null)
            {
                m_CVCErrorDelegate(errorNumber, errorString, ref shouldContinue);
            }

            return;
        }

        /// <summary>
        /// Internal, so only code in this assembly, such as the event provider, creates helpers.
        /// </summary>
        internal _DColorSpaceEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_ImageUpdatedDelegate = null;
            m_CVCErrorDelegate = null;
        }
    }

    internal sealed partial class _DColorSpaceEvents_EventProvider : _DColorSpaceEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Set by the constructor cast, which throws InvalidCastException if the object does not
        /// implement IConnectionPointContainer.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Every currently advised helper for both events; null before the first add and after the
        /// last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means not yet initialized or already released; the add accessors test it to decide
        /// whether to call Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Finds the connection point for the event interface identified by riid and starts an
        /// empty helper list. It runs lazily from an add accessor under the lock, so no COM lookup
        /// happens until someone subscribes.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            System.Guid riid = new System.Guid(new byte[]{
                204,
                40,
                103,
                203,
                246,
                62,
                63,
                79,
                167,
                82,
                224,
                135,
                180,
                218,
                56,
                1});
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out connectionPoint);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)(connectionPoint);
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public event _DColorSpaceEvents_ImageUpdatedEventHandler ImageUpdated
        {
            add
            {
                // Locks on the provider itself, which serializes adds and removes for both events
                // with each other and with Init.
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        this.Init();
                    }

                    _DColorSpaceEvents_SinkHelper sinkHelper = new _DColorSpaceEvents_SinkHelper();
                    int cookie;
                    // The helper is advised before its delegate is set and before it joins the
                    // list; if Advise throws, the list is unchanged and finally still releases the
                    // lock.
                    m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_ImageUpdatedDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }

                return;
            }

            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Null means nothing was subscribed or every sink was already released, so the
                    // remove does nothing.
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _DColorSpaceEvents_SinkHelper sinkHelper = (_DColorSpaceEvents_SinkHelper)(m_aEventSinkHelpers[index]);
                                // Matches by delegate equality and stops at the first match, so a
                                // handler added twice needs two removes. CVCError helpers have a
                                // null ImageUpdated delegate and are passed over.
                                if (sinkHelper.m_ImageUpdatedDelegate != null && sinkHelper.m_ImageUpdatedDelegate.Equals(value))
                                {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    // count is the size before RemoveAt. Example: with one
                                    // ImageUpdated and one CVCError helper, count is 2, so
                                    // removing the ImageUpdated handler leaves the connection
                                    // point open for the CVCError sink. With count 1 the list is
                                    // now empty, so the connection point is released below.
                                    if (count > 1)
                                    {
                                        break;
                                    }

                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    // Clearing both fields puts the provider back in its initial
                                    // state; the next add calls Init again.
                                    m_aEventSinkHelpers = null;
                                    break;
                                }

                                index++;
                            } while (index < count);
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }

                return;
            }
        }

        public event _DColorSpaceEvents_CVCErrorEventHandler CVCError
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        this.Init();
                    }

                    _DColorSpaceEvents_SinkHelper sinkHelper = new _DColorSpaceEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_CVCErrorDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }

                return;
            }

            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _DColorSpaceEvents_SinkHelper sinkHelper = (_DColorSpaceEvents_SinkHelper)(m_aEventSinkHelpers[index]);
                                // Same removal as for ImageUpdated but matched on the CVCError
                                // delegate; ImageUpdated helpers are passed over because this
                                // field is null on them.
                                if (sinkHelper.m_CVCErrorDelegate != null && sinkHelper.m_CVCErrorDelegate.Equals(value))
                                {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if (count > 1)
                                    {
                                        break;
                                    }

                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                    break;
                                }

                                index++;
                            } while (index < count);
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }

                return;
            }
        }

        public _DColorSpaceEvents_EventProvider(object connectionPointContainer)
        {
            // Only stores the container; no COM call happens until the first subscription.
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(connectionPointContainer);
        }

        public void Dispose()
        {
            // ReleaseEventSinks runs first, then the GC is told not to call a finalizer for this
            // object.
            this.ReleaseEventSinks();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// ComSourceInterfaces takes a null-separated list of names ending in a double null; here it
    /// names _DColorSpaceEvents as the event source behind the ImageUpdated and CVCError events.
    /// </summary>
    [ComImport]
    [Guid("91E4D13F-0A24-4AE4-8BB3-04384D023EA3")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("FColorSpaceLib._DColorSpaceEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    public class ColorSpaceClass : _DColorSpace, ColorSpace, _DColorSpaceEvents_Event
    {
        public virtual extern event _DColorSpaceEvents_ImageUpdatedEventHandler ImageUpdated;
        public virtual extern event _DColorSpaceEvents_CVCErrorEventHandler CVCError;

        /// <summary>
        /// DispId 10 matches _DColorSpace.Execute, so both paths invoke the same dispatch member.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern bool Execute();
    }

    /// <summary>
    /// The component reports these numbers in CVCError, so each name must keep its integer value;
    /// CVC_E_OK is zero.
    /// </summary>
    public enum ErrorCode
    {
        CVC_E_OK = 0,
        CVC_E_ERROR = 1,
        CVC_E_PARAMETER = 2,
        CVC_E_FILEIO = 3,
        CVC_E_TIMEOUT = 4,
        CVC_E_MEMORY = 5,
        CVC_E_INVALIDPLANE = 6,
        CVC_E_UNSUPPORTEDDATATYPE = 7,
        CVC_E_INVALIDCAMERAPORT = 8,
        CVC_E_BOARDSELECT = 9,
        CVC_E_INVALIDTRIGGERMODE = 10,
        CVC_E_PROPERTYREAD = 11,
        CVC_E_PROPERTYWRITE = 12,
        CVC_E_INVALIDPORT = 13,
        CVC_E_PORTREAD = 14,
        CVC_E_PORTWRITE = 15,
        CVC_E_NOIMAGE = 16,
        CVC_E_NOINTERFACE = 17,
        CVC_E_BUSY = 18,
        CVC_E_NOTSUPPORTED = 19,
        CVC_E_GRABABORTED = 20,
        CVC_E_NOPIXELLIST = 21,
        CVC_E_NOTENOUGHDATA = 22,
        CVC_E_NOTRANSFORMATION = 23,
        CVC_E_LINEAR_ONLY = 24,
        CVC_E_DIVISIONBYZERO = 25,
        CVC_E_INVALIDDIMENSION = 26,
        CVC_E_INVALIDCOLORMODEL = 27,
        CVC_E_INVALIDDATATYPE = 28,
        CVC_E_WRONGOBJECT = 29,
        CVC_E_NOTREADY = 30,
        CVC_E_NOANGLE = 31,
        CVC_E_NOVECTOR2D = 32,
        CVC_E_NOLINE2D = 33,
        CVC_E_VECTOR2D_ZERO_LENGTH = 34,
        CVC_E_VECTORS_IDENTICAL = 35,
        CVC_E_LINE2D_VERTICAL = 36,
        CVC_E_LINE2D_HORIZONTAL = 37,
        CVC_E_NOARGUMENT = 38,
        CVC_E_LINE2D_UNDEFINED = 39,
        CVC_E_NOINTERSECTION = 40,
        CVC_E_NOCLIPPING = 41,
        CVC_E_NOTENOUGHLINES = 42,
        CVC_E_OVERFLOW = 43,
        CVC_E_NOCIRCLE = 44,
        CVC_E_ACCESS = 45,
        CVC_E_NOTPRESENT = 46,
        CVC_E_UNSUPPORTEDFEATURE = 47,
    }

    /// <summary>
    /// Passed to and from the component as integers, so the values must not change; the two Guess
    /// entries are the only negative ones.
    /// </summary>
    public enum OCXColorModel
    {
        CM_Guess_RGB = -2,
        CM_Guess_Mono = -1,
        CM_CUSTOM = 0,
        CM_Mono = 1,
        CM_RGB = 2,
        CM_YUV = 3,
        CM_HSI = 4,
        CM_YCbCr = 5,
        CM_LUV = 6,
        CM_Lab = 7,
        CM_HLS = 8,
        CM_YCC = 9,
        CM_HSV = 10,
        CM_XYZ = 11,
    }

    [ComImport]
    [Guid("38C85320-050E-40DF-8777-915683591746")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DColorSpace
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(10)]
        bool Execute();
    }

    [ComImport]
    [Guid("CB6728CC-3EF6-4F3F-A752-E087B4DA3801")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DColorSpaceEvents
    {
        /// <summary>
        /// The event source picks the sink method by DispId, 1 for ImageUpdated and 2 for CVCError.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void ImageUpdated();
        /// <summary>
        /// ErrorString arrives marshaled from a BSTR, and Continue is passed by reference so the
        /// sink's value returns to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void CVCError(ErrorCode ErrorNumber, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
    }

    /// <summary>
    /// Mirrors the CVCError sink signature so the helper can pass all three arguments, including
    /// the ref flag, straight to handlers.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DColorSpaceEvents_CVCErrorEventHandler(ErrorCode ErrorNumber, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);

    [ComVisible(false)]
    public delegate void _DColorSpaceEvents_ImageUpdatedEventHandler();
}
