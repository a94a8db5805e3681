/*
 * Declares a managed binding to a COM movie-recording control and its dispatch event interface,
 * and routes COM event callbacks to .NET delegates. Calls on Movie2Class go to the COM object by
 * DispId through the IDispatch interface _DMovie2. For events, the provider class looks up one
 * connection point on the COM object when the first handler is added. For each added handler it
 * then creates a fresh sink helper, advises it, and keeps it in a shared list with its cookie.
 * When the COM side fires an event it invokes the sink's method, which forwards the arguments to
 * that sink's delegate if one is set; removing the last handler unadvises and releases the
 * connection point, so the next add starts over.
 */
namespace Movie2Lib {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;

    /// <summary>
    /// The source interface is named by its full managed name in a null-separated list ending in
    /// two null characters, so this string has to follow any rename of _DMovie2Events or its
    /// namespace.
    /// </summary>
    [ComSourceInterfaces("Movie2Lib._DMovie2Events\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1671509E-0744-44BC-8DF8-03DC00FBBA4C")]
    [ComImport]
    public class Movie2Class : _DMovie2, Movie2, _DMovie2Events_Event {
        /// <summary>
        /// Each get or set here is an IDispatch call by number, so these DispIds must equal those
        /// in _DMovie2. They do not follow declaration order: NumCompressors is 10 while
        /// GetCompressorName, declared further down, is 11.
        /// </summary>
        [DispId(1)]
        public virtual extern long Image { get; set; }
        [DispId(9)]
        public virtual extern Movie2_Acq_Mode AcquisitionMode { get; set; }
        [DispId(10)]
        public virtual extern int NumCompressors { get; }
        [DispId(12)]
        public virtual extern double FrameRate { get; set; }
        [DispId(13)]
        public virtual extern bool IsRecording { get; }
        [DispId(14)]
        public virtual extern int NumAcquiredFrames { get; }
        [DispId(15)]
        public virtual extern int NumDroppedFrames { get; }
        [DispId(16)]
        public virtual extern Movie2_Sync_Mode SynchronizationMode { get; set; }
        [DispId(17)]
        public virtual extern string TargetFileName { get; set; }
        [DispId(18)]
        public virtual extern bool UseMetaData { get; set; }
        [DispId(19)]
        public virtual extern int CompressionCodecIndex { get; set; }
        /// <summary>
        /// The four events are extern like the other members; the provider class below implements
        /// the same event interface and serves subscriptions by advising one sink per handler.
        /// </summary>
        public virtual extern event _DMovie2Events_ImageUpdatedEventHandler ImageUpdated;
        public virtual extern event _DMovie2Events_CVCErrorEventHandler CVCError;
        public virtual extern event _DMovie2Events_ImageSnappedEventHandler ImageSnapped;
        public virtual extern event _DMovie2Events_ProvideMetaDataEventHandler ProvideMetaData;

        /// <summary>
        /// The DispIds here must match those in _DMovie2, since calls go through IDispatch by
        /// number.
        /// </summary>
        [DispId(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool AddFrame();
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(3)]
        public virtual extern bool PreStartRecording();
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(4)]
        public virtual extern void ResetAcquiredFramesCounter();
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(5)]
        public virtual extern void ResetDroppedFramesCounter();
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(6)]
        public virtual extern bool ShowCodecPropertyPage();
        [DispId(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool StartRecording();
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(8)]
        public virtual extern bool StopRecording();
        /// <summary>
        /// The return value is marshaled as a BSTR and converted to a managed string.
        /// </summary>
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern string GetCompressorName(int CompressorIndex);
    }

    /// <summary>
    /// Members have no explicit values, so they take 0, 1 and 2 in declaration order; that integer
    /// is what crosses the COM boundary, so reordering or inserting members changes the mode the
    /// control receives.
    /// </summary>
    public enum Movie2_Acq_Mode
    {
        Movie2_Acq_AddFrame,
        Movie2_Acq_Synchronous,
        Movie2_Acq_Asynchronous
    }

    /// <summary>
    /// Implicit values again: Movie2_Sync_Never is 0, Movie2_Sync_BeforeCopy 1,
    /// Movie2_Sync_AfterCopy 2.
    /// </summary>
    public enum Movie2_Sync_Mode
    {
        Movie2_Sync_Never,
        Movie2_Sync_BeforeCopy,
        Movie2_Sync_AfterCopy
    }

    /// <summary>
    /// Values are implicit and consecutive from zero: CVC_E_OK is 0, CVC_E_ERROR 1, CVC_E_PARAMETER
    /// 2, up to CVC_E_UNSUPPORTEDFEATURE at 47. CVCError delivers its code as a plain int, so a
    /// handler can cast it to this enum, and inserting or reordering members would shift every
    /// later value.
    /// </summary>
    public enum ErrorCode
    {
        CVC_E_OK, 
        CVC_E_ERROR, 
        CVC_E_PARAMETER,
        CVC_E_FILEIO,
        CVC_E_TIMEOUT,
        CVC_E_MEMORY,
        CVC_E_INVALIDPLANE,
        CVC_E_UNSUPPORTEDDATATYPE,
        CVC_E_INVALIDCAMERAPORT,
        CVC_E_BOARDSELECT,
        CVC_E_INVALIDTRIGGERMODE,
        CVC_E_PROPERTYREAD,
        CVC_E_PROPERTYWRITE,
        CVC_E_INVALIDPORT,
        CVC_E_PORTREAD,
        CVC_E_PORTWRITE,
        CVC_E_NOIMAGE,
        CVC_E_NOINTERFACE,
        CVC_E_BUSY,
        CVC_E_NOTSUPPORTED,
        CVC_E_GRABABORTED,
        CVC_E_NOPIXELLIST,
        CVC_E_NOTENOUGHDATA,
        CVC_E_NOTRANSFORMATION,
        CVC_E_LINEAR_ONLY,
        CVC_E_DIVISIONBYZERO,
        CVC_E_INVALIDDIMENSION,
        CVC_E_INVALIDCOLORMODEL,
        CVC_E_INVALIDDATATYPE,
        CVC_E_WRONGOBJECT,
        CVC_E_NOTREADY,
        CVC_E_NOANGLE,
        CVC_E_NOVECTOR2D,
        CVC_E_NOLINE2D,
        CVC_E_VECTOR2D_ZERO_LENGTH,
        CVC_E_VECTORS_IDENTICAL,
        CVC_E_LINE2D_VERTICAL,
        CVC_E_LINE2D_HORIZONTAL,
        CVC_E_NOARGUMENT,
        CVC_E_LINE2D_UNDEFINED,
        CVC_E_NOINTERSECTION,
        CVC_E_NOCLIPPING,
        CVC_E_NOTENOUGHLINES,
        CVC_E_OVERFLOW,
        CVC_E_NOCIRCLE,
        CVC_E_ACCESS,
        CVC_E_NOTPRESENT,
        CVC_E_UNSUPPORTEDFEATURE
    }
    
    /// <summary>
    /// A pure dispatch interface: calls go through IDispatch::Invoke, so only the DispIds, not
    /// member order, tie each member to the COM side.
    /// </summary>
    [ComImport]
    [Guid("4E32F176-38BC-4BCC-A33C-017DC09D4205")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DMovie2 {
        [DispId(1)]
        long Image { get; set; }
        [DispId(9)]
        Movie2_Acq_Mode AcquisitionMode { get; set; }
        [DispId(10)]
        int NumCompressors { get; }
        [DispId(12)]
        double FrameRate { get; set; }
        [DispId(13)]
        bool IsRecording { get; }
        [DispId(14)]
        int NumAcquiredFrames { get; }
        [DispId(15)]
        int NumDroppedFrames { get; }
        [DispId(16)]
        Movie2_Sync_Mode SynchronizationMode { get; set; }
        [DispId(17)]
        string TargetFileName { get; set; }
        [DispId(18)]
        bool UseMetaData { get; set; }
        [DispId(19)]
        int CompressionCodecIndex { get; set; }

        [DispId(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool AddFrame();
        [DispId(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool PreStartRecording();
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(4)]
        void ResetAcquiredFramesCounter();
        [DispId(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ResetDroppedFramesCounter();
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(6)]
        bool ShowCodecPropertyPage();
        [DispId(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool StartRecording();
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(8)]
        bool StopRecording();
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        string GetCompressorName(int CompressorIndex);
    }

    /// <summary>
    /// The callback interface the COM object invokes on each advised sink; the DispIds 1 to 4
    /// select which sink method runs.
    /// </summary>
    [ComImport]
    [Guid("43862EE7-65FE-45BF-8DBE-BAF3D1358BDB")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DMovie2Events {
        [DispId(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ImageUpdated();
        /// <summary>
        /// Continue is passed by reference, so a handler can change it and the new value is
        /// returned to the COM caller.
        /// </summary>
        [DispId(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void CVCError(int ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(3)]
        void ImageSnapped();
        /// <summary>
        /// DataString is passed by reference so a handler can supply a replacement string, while
        /// bufferSize arrives by value only.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(4)]
        void ProvideMetaData([MarshalAs(UnmanagedType.BStr)] ref string DataString, int bufferSize);
    }
    
    /// <summary>
    /// One instance is created per added handler and only one of its four delegate fields is ever
    /// set. Since each sink is advised for the whole interface, it also receives the other three
    /// events and ignores them because their delegates are null.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DMovie2Events_SinkHelper : _DMovie2Events {
        public _DMovie2Events_ImageUpdatedEventHandler m_ImageUpdatedDelegate;
        public _DMovie2Events_CVCErrorEventHandler m_CVCErrorDelegate;
        public _DMovie2Events_ImageSnappedEventHandler m_ImageSnappedDelegate;
        public _DMovie2Events_ProvideMetaDataEventHandler m_ProvideMetaDataDelegate;
        /// <summary>
        /// Cookie returned by Advise; remove passes it to Unadvise to end exactly this sink's
        /// subscription.
        /// </summary>
        public int m_dwCookie;
 
        public void ImageUpdated() {
            // A null delegate makes the callback a no-op, which is the normal case for the three
            // events this sink was not created for.
            if (m_ImageUpdatedDelegate != null)
                m_ImageUpdatedDelegate();
        }
 
        /// <summary>
        /// The flag is forwarded by reference, so a change made by the delegate reaches the COM
        /// caller unchanged.
        /// </summary>
        public void CVCError(int ErrorCode, string ErrorString, ref bool Continue) {
            if (m_CVCErrorDelegate != null)
                m_CVCErrorDelegate(ErrorCode, ErrorString, ref Continue);
        }
 
        public void ImageSnapped() {
            if (m_ImageSnappedDelegate != null)
                m_ImageSnappedDelegate();
        }
 
        /// <summary>
        /// The string is forwarded by reference, so a replacement assigned by the delegate goes
        /// back through this sink to the COM caller.
        /// </summary>
        public void ProvideMetaData(ref string DataString, int bufferSize) {
            if (m_ProvideMetaDataDelegate != null)
                m_ProvideMetaDataDelegate(ref DataString, bufferSize);
        }
 
        /// <summary>
        /// Internal, so only code in this assembly, such as the event provider, creates sinks;
        /// every field starts empty until an add assigns the cookie and one delegate.
        /// </summary>
        internal _DMovie2Events_SinkHelper() {
            m_dwCookie = 0;
            m_ImageUpdatedDelegate = null;
            m_CVCErrorDelegate = null;
            m_ImageSnappedDelegate = null;
            m_ProvideMetaDataDelegate = null;
        }
    }

    /// <summary>
    /// ComVisible(false) keeps these delegates out of COM; their parameters mirror _DMovie2Events
    /// exactly, so each sink method can forward its arguments unchanged, including the ref ones.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DMovie2Events_ImageUpdatedEventHandler();
    [ComVisible(false)]
    public delegate void _DMovie2Events_CVCErrorEventHandler(int ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
    [ComVisible(false)]
    public delegate void _DMovie2Events_ImageSnappedEventHandler();
    [ComVisible(false)]
    public delegate void _DMovie2Events_ProvideMetaDataEventHandler([MarshalAs(UnmanagedType.BStr)] ref string DataString, int bufferSize);

    internal sealed partial class _DMovie2Events_EventProvider : _DMovie2Events_Event, System.IDisposable {
        /// <summary>
        /// Set once by the constructor and used only when Init runs.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds the sinks of all four events mixed together; it is null before the first add and
        /// again after the last handler is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A null value means not initialised; every add checks it and calls Init first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
 
        /// <summary>
        /// Add calls this only when m_ConnectionPoint is null, which is also the state after the
        /// last removal, so the connection point and the sink list are always rebuilt together.
        /// </summary>
        private void Init() {
            IConnectionPoint pCP = null;
            Guid IID_Dmovie2Events = new Guid(new byte[] {231, 46, 134, 67, 254, 101, 191, 69, 141, 190, 186, 243, 209, 53, 139, 219});
            // A failing result here surfaces as an exception before m_ConnectionPoint is set, so
            // the provider stays uninitialised and the next add tries again.
            m_ConnectionPointContainer.FindConnectionPoint(ref IID_Dmovie2Events, out pCP);
 
            m_ConnectionPoint = (IConnectionPoint)pCP;			
            m_aEventSinkHelpers = new ArrayList();
        }
 
        public event _DMovie2Events_ImageUpdatedEventHandler ImageUpdated
        {
            add
            {
                // Locking the provider itself serialises add and remove across all four events,
                // because they share the list and the connection point.
                lock(this) {
                    if (m_ConnectionPoint == null)
                        Init();
 
                    _DMovie2Events_SinkHelper sinkHelper = new _DMovie2Events_SinkHelper();
                    int dwCookie = 0;
                    // Each handler gets its own Advise, so two handlers mean two subscriptions and
                    // the COM object calls both sinks. The sink is advised before its delegate is
                    // assigned, so an event fired in between reaches it with a null delegate and
                    // is dropped.
                    m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                    sinkHelper.m_dwCookie = dwCookie;
                    sinkHelper.m_ImageUpdatedDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }

            remove
            {
                lock(this) {
                    // A removal before any add, or after the last handler was already removed,
                    // finds no list and does nothing.
                    if (m_aEventSinkHelpers == null)
                        return;
                    
                    int iSink = 0;
                    // The count is taken before RemoveAt and is used below to tell whether this
                    // removal empties the list.
                    int count = m_aEventSinkHelpers.Count;
                    for (; iSink < count; iSink++) {
                        _DMovie2Events_SinkHelper sinkHelper = (_DMovie2Events_SinkHelper) m_aEventSinkHelpers[iSink];  
                        // Delegate Equals matches on the same method and target, and the loop
                        // stops at the first match, so a handler added twice needs two removes. A
                        // handler that was never added leaves everything unchanged.
                        if (sinkHelper.m_ImageUpdatedDelegate != null && sinkHelper.m_ImageUpdatedDelegate.Equals(value)) {
                            m_aEventSinkHelpers.RemoveAt(iSink);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // With 3 sinks, count is 3, the loop stops and 2 sinks remain advised.
                            // With exactly 1 the list is now empty, so the connection point is
                            // released and both fields are nulled, letting the next add call Init
                            // again.
                            if (count > 1)
                                break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
 
        public event _DMovie2Events_CVCErrorEventHandler CVCError
        {
            // Same pattern as ImageUpdated: lazy Init under the lock, then one newly advised sink
            // that carries only the CVCError delegate.
            add
            {
                lock(this) {
                    if (m_ConnectionPoint == null)
                        Init();
 
                    _DMovie2Events_SinkHelper sinkHelper = new _DMovie2Events_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                    sinkHelper.m_dwCookie = dwCookie;
                    sinkHelper.m_CVCErrorDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }

            remove
            {
                lock(this) {
                    if (m_aEventSinkHelpers == null)
                        return;
                    
                    int iSink = 0;
                    int count = m_aEventSinkHelpers.Count;
                    for (; iSink < count; iSink++) {
                        _DMovie2Events_SinkHelper sinkHelper = (_DMovie2Events_SinkHelper) m_aEventSinkHelpers[iSink];  
                        // Only sinks whose CVCError delegate matches are candidates; sinks created
                        // for other events have this field null and are skipped.
                        if (sinkHelper.m_CVCErrorDelegate != null && sinkHelper.m_CVCErrorDelegate.Equals(value)) {
                            m_aEventSinkHelpers.RemoveAt(iSink);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // As for ImageUpdated, the connection point is released only when this
                            // sink was the last one in the shared list, whichever events the
                            // earlier sinks served.
                            if (count > 1)
                                break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
 
        public event _DMovie2Events_ImageSnappedEventHandler ImageSnapped
        {
            // Same add pattern, with the new sink carrying only the ImageSnapped delegate.
            add
            {
                lock(this) {
                    if (m_ConnectionPoint == null)
                        Init();
 
                    _DMovie2Events_SinkHelper sinkHelper = new _DMovie2Events_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                    sinkHelper.m_dwCookie = dwCookie;
                    sinkHelper.m_ImageSnappedDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }

            remove
            {
                lock(this) {
                    if (m_aEventSinkHelpers == null)
                        return;
                    
                    int iSink = 0;
                    int count = m_aEventSinkHelpers.Count;
                    for (; iSink < count; iSink++) {
                        _DMovie2Events_SinkHelper sinkHelper = (_DMovie2Events_SinkHelper) m_aEventSinkHelpers[iSink];  
                        // Matching compares only the ImageSnapped field, so a delegate instance
                        // that is also subscribed to another event is unaffected here.
                        if (sinkHelper.m_ImageSnappedDelegate != null && sinkHelper.m_ImageSnappedDelegate.Equals(value)) {
                            m_aEventSinkHelpers.RemoveAt(iSink);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (count > 1)
                                break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
 
        public event _DMovie2Events_ProvideMetaDataEventHandler ProvideMetaData
        {
            // Same add pattern, with the new sink carrying only the ProvideMetaData delegate.
            add
            {
                lock(this) {
                    if (m_ConnectionPoint == null)
                        Init();
 
                    _DMovie2Events_SinkHelper sinkHelper = new _DMovie2Events_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                    sinkHelper.m_dwCookie = dwCookie;
                    sinkHelper.m_ProvideMetaDataDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }

            remove
            {
                lock(this) {
                    if (m_aEventSinkHelpers == null)
                        return;
                    
                    int iSink = 0;
                    int count = m_aEventSinkHelpers.Count;
                    for (; iSink < count; iSink++) {
                        _DMovie2Events_SinkHelper sinkHelper = (_DMovie2Events_SinkHelper) m_aEventSinkHelpers[iSink];  
                        if (sinkHelper.m_ProvideMetaDataDelegate != null && sinkHelper.m_ProvideMetaDataDelegate.Equals(value)) {
                            m_aEventSinkHelpers.RemoveAt(iSink);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Same last-sink rule: release happens only when the shared list held
                            // a single sink before this removal.
                            if (count > 1)
                                break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
 
        /// <summary>
        /// The cast queries the container for IConnectionPointContainer and throws if it is not
        /// supported; no connection point is looked up until the first handler is added.
        /// </summary>
        public _DMovie2Events_EventProvider(object container) {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }
 
        /// <summary>
        /// Calls ReleaseSinks and then GC.SuppressFinalize, so the runtime will not run a finalizer
        /// for this provider afterwards.
        /// </summary>
        public void Dispose() {
            ReleaseSinks();
            System.GC.SuppressFinalize(this);
        }
    }
}
