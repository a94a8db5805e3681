/*
 * Managed interop declarations for a COM blob-analysis class and its dispatch event interface,
 * plus the plumbing that turns COM connection-point callbacks into .NET events. A subscriber adds
 * a handler to an event on _DCVBlobEvents_EventProvider. On the first add, the provider finds the
 * connection point on the source object. Each add then creates a _DCVBlobEvents_SinkHelper holding
 * just that handler, advises it, and keeps it in a list with its cookie. When the COM source
 * raises an event it calls every advised sink, and each sink created by the provider forwards only
 * to the one delegate it holds. Removing the last handler unadvises its sink and releases the
 * connection point, so the next add starts over with Init.
 */
namespace CVBLOBLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Receives calls from the COM source as an implementation of _DCVBlobEvents and forwards them
    /// to managed delegates. The provider advises one instance per added handler and sets only one
    /// of the four delegate fields. An instance therefore receives every event call but passes on
    /// just one kind; the others find a null field and return.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DCVBlobEvents_SinkHelper : _DCVBlobEvents {

        /// <summary>
        /// Set only by the CVCError add accessor; the remove accessor matches handlers against this
        /// field.
        /// </summary>
        public _DCVBlobEvents_CVCErrorEventHandler m_CVCErrorDelegate;
        public _DCVBlobEvents_ImageUpdatedEventHandler m_ImageUpdatedDelegate;
        public _DCVBlobEvents_BinaryImageUpdatedEventHandler m_BinaryImageUpdatedDelegate;
        public _DCVBlobEvents_ResultImageUpdatedEventHandler m_ResultImageUpdatedDelegate;
        /// <summary>
        /// Token returned by IConnectionPoint.Advise for this sink; the remove accessors pass it to
        /// Unadvise so that exactly this sink is detached.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// shouldContinue is passed through by reference, so a handler that changes it changes the
        /// value the COM caller sees once the call returns.
        /// </summary>
        public void CVCError(ErrorCode errorNumber, string errorString, ref bool shouldContinue) {
            if ((this.m_CVCErrorDelegate != null)) {
                this.m_CVCErrorDelegate(errorNumber, errorString, ref shouldContinue);
            }
        }
        /// <summary>
        /// The null check makes this a no-op on sinks that were advised for a different event.
        /// </summary>
        public void ImageUpdated() {
            if ((this.m_ImageUpdatedDelegate != null)) {
                this.m_ImageUpdatedDelegate();
            }
        }
        public void BinaryImageUpdated() {
            if ((this.m_BinaryImageUpdatedDelegate != null)) {
                this.m_BinaryImageUpdatedDelegate();
            }
        }
        public void ResultImageUpdated() {
            if ((this.m_ResultImageUpdatedDelegate != null)) {
                this.m_ResultImageUpdatedDelegate();
            }
        }

        /// <summary>
        /// Internal, so only this assembly builds sinks. Every field starts cleared; the provider
        /// fills in one delegate and the cookie after Advise.
        /// </summary>
        internal _DCVBlobEvents_SinkHelper() {
            {
                this.m_dwCookie = 0;
                this.m_CVCErrorDelegate = null;
                this.m_ImageUpdatedDelegate = null;
                this.m_BinaryImageUpdatedDelegate = null;
                this.m_ResultImageUpdatedDelegate = null;
            }
        }
    }

    internal sealed partial class _DCVBlobEvents_EventProvider : _DCVBlobEvents_Event, System.IDisposable {

        /// <summary>
        /// Event source cast in the constructor; Init asks it for the connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One sink per added handler, in add order. It is null before the first add and again
        /// after the last remove, and Init recreates it.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means nothing is advised; the add accessors test it to decide whether Init must run
        /// first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Looks up the connection point for the 16-byte interface id built below and starts a
        /// fresh, empty sink list. It runs under the lock taken by an add accessor. If
        /// FindConnectionPoint fails, the COM error surfaces as an exception and m_ConnectionPoint
        /// stays null.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            {
                System.Guid tmpUUID;
                {
                    // Guid(byte[]) requires exactly 16 bytes.
                    byte[] tmpAry = new byte[16];
                    tmpAry[0] = 150;
                    tmpAry[1] = 249;
                    tmpAry[2] = 86;
                    tmpAry[3] = 91;
                    tmpAry[4] = 110;
                    tmpAry[5] = 27;
                    tmpAry[6] = 64;
                    tmpAry[7] = 67;
                    tmpAry[8] = 168;
                    tmpAry[9] = 137;
                    tmpAry[10] = 129;
                    tmpAry[11] = 179;
                    tmpAry[12] = 163;
                    tmpAry[13] = 186;
                    tmpAry[14] = 251;
                    tmpAry[15] = 141;
                    tmpUUID = new System.Guid(tmpAry);
                }
                // The id is passed by ref because the IConnectionPointContainer signature requires
                // it.
                this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpUUID, out tmpConnectionPoint);
                this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmpConnectionPoint));
                this.m_aEventSinkHelpers = new System.Collections.ArrayList();
            }
        }
        /// <summary>
        /// Each accessor locks on the provider itself. lockTaken lets the finally release the
        /// monitor only if Enter actually acquired it.
        /// </summary>
        public event _DCVBlobEvents_CVCErrorEventHandler CVCError {
            add {
                _DCVBlobEvents_SinkHelper tmpSink;
                int tmpCookie;
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    // Connects on first use, or again after the last handler was removed.
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    tmpSink = new _DCVBlobEvents_SinkHelper();
                    {
                        tmpCookie = 0;
                        // Advise runs before the sink is stored, so if it throws, no sink is added
                        // to the list and the lock is still released.
                        this.m_ConnectionPoint.Advise(((object)(tmpSink)), out tmpCookie);
                        tmpSink.m_dwCookie = tmpCookie;
                        tmpSink.m_CVCErrorDelegate = value;
                        this.m_aEventSinkHelpers.Add(((object)(tmpSink)));
                    }
                } finally {
                    if (lockTaken) {
                        System.Threading.Monitor.Exit(this);
                    }
                }
            }
            // A linear search for the first sink whose CVCError delegate equals value. Delegate
            // equality compares target and method, so a handler added twice is removed one sink
            // per call. Removing a handler that was never added, or removing with no sinks, does
            // nothing.
            remove {
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if ((this.m_aEventSinkHelpers != null)) {
                        int tmpCount;
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (int tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                            _DCVBlobEvents_SinkHelper tmpSink = ((_DCVBlobEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                            if (((tmpSink.m_CVCErrorDelegate != null) && tmpSink.m_CVCErrorDelegate.Equals(value))) {
                                // The sink leaves the list before Unadvise. tmpCount still holds
                                // the count from before the removal, so tmpCount <= 1 means the
                                // list is now empty. Example: with two sinks, the first removal
                                // sees 2 and keeps the connection point; the next sees 1 and
                                // releases it.
                                this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                                this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                                if ((tmpCount <= 1)) {
                                    // Releasing and nulling both fields returns the provider to
                                    // its starting state, so a later add calls Init again.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Stops right after RemoveAt, because the indices have shifted and
                                // tmpCount no longer matches the list.
                                break;
                            }
                        }
                    }
                } finally {
                    if (lockTaken) {
                        System.Threading.Monitor.Exit(this);
                    }
                }
            }
        }
        /// <summary>
        /// Same add and remove scheme as CVCError, but the sink holds an ImageUpdated handler.
        /// Remove matches only m_ImageUpdatedDelegate, so a handler added to another event is never
        /// removed here.
        /// </summary>
        public event _DCVBlobEvents_ImageUpdatedEventHandler ImageUpdated {
            add {
                _DCVBlobEvents_SinkHelper tmpSink;
                int tmpCookie;
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    tmpSink = new _DCVBlobEvents_SinkHelper();
                    {
                        tmpCookie = 0;
                        this.m_ConnectionPoint.Advise(((object)(tmpSink)), out tmpCookie);
                        tmpSink.m_dwCookie = tmpCookie;
                        tmpSink.m_ImageUpdatedDelegate = value;
                        this.m_aEventSinkHelpers.Add(((object)(tmpSink)));
                    }
                } finally {
                    if (lockTaken) {
                        System.Threading.Monitor.Exit(this);
                    }
                }
            }
            remove {
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if ((this.m_aEventSinkHelpers != null)) {
                        int tmpCount;
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (int tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                            _DCVBlobEvents_SinkHelper tmpSink = ((_DCVBlobEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                            // Only sinks carrying an ImageUpdated handler can match; the others
                            // have this field null.
                            if (((tmpSink.m_ImageUpdatedDelegate != null) && tmpSink.m_ImageUpdatedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                                this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                                if ((tmpCount <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                } finally {
                    if (lockTaken) {
                        System.Threading.Monitor.Exit(this);
                    }
                }
            }
        }
        /// <summary>
        /// Same scheme again, keyed on m_BinaryImageUpdatedDelegate.
        /// </summary>
        public event _DCVBlobEvents_BinaryImageUpdatedEventHandler BinaryImageUpdated {
            add {
                _DCVBlobEvents_SinkHelper tmpSink;
                int tmpCookie;
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    tmpSink = new _DCVBlobEvents_SinkHelper();
                    {
                        tmpCookie = 0;
                        this.m_ConnectionPoint.Advise(((object)(tmpSink)), out tmpCookie);
                        tmpSink.m_dwCookie = tmpCookie;
                        tmpSink.m_BinaryImageUpdatedDelegate = value;
                        this.m_aEventSinkHelpers.Add(((object)(tmpSink)));
                    }
                } finally {
                    if (lockTaken) {
                        System.Threading.Monitor.Exit(this);
                    }
                }
            }
            remove {
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if ((this.m_aEventSinkHelpers != null)) {
                        int tmpCount;
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (int tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                            _DCVBlobEvents_SinkHelper tmpSink = ((_DCVBlobEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                            if (((tmpSink.m_BinaryImageUpdatedDelegate != null) && tmpSink.m_BinaryImageUpdatedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                                this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                                if ((tmpCount <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                } finally {
                    if (lockTaken) {
                        System.Threading.Monitor.Exit(this);
                    }
                }
            }
        }
        /// <summary>
        /// Same scheme again, keyed on m_ResultImageUpdatedDelegate.
        /// </summary>
        public event _DCVBlobEvents_ResultImageUpdatedEventHandler ResultImageUpdated {
            add {
                _DCVBlobEvents_SinkHelper tmpSink;
                int tmpCookie;
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    tmpSink = new _DCVBlobEvents_SinkHelper();
                    {
                        tmpCookie = 0;
                        this.m_ConnectionPoint.Advise(((object)(tmpSink)), out tmpCookie);
                        tmpSink.m_dwCookie = tmpCookie;
                        tmpSink.m_ResultImageUpdatedDelegate = value;
                        this.m_aEventSinkHelpers.Add(((object)(tmpSink)));
                    }
                } finally {
                    if (lockTaken) {
                        System.Threading.Monitor.Exit(this);
                    }
                }
            }
            remove {
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if ((this.m_aEventSinkHelpers != null)) {
                        int tmpCount;
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (int tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                            _DCVBlobEvents_SinkHelper tmpSink = ((_DCVBlobEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                            if (((tmpSink.m_ResultImageUpdatedDelegate != null) && tmpSink.m_ResultImageUpdatedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                                this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                                // The last remaining sink for any event releases the shared
                                // connection point, because all four events share one sink list.
                                if ((tmpCount <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                } finally {
                    if (lockTaken) {
                        System.Threading.Monitor.Exit(this);
                    }
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if eventSource does not implement
        /// IConnectionPointContainer. No connection is made until the first handler is added.
        /// </summary>
        public _DCVBlobEvents_EventProvider(object eventSource) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(eventSource));
        }

        /// <summary>
        /// Invokes Object.Finalize through reflection, which dispatches to the most derived
        /// Finalize of this object. It then suppresses finalization so the GC does not run it
        /// again.
        /// </summary>
        public void Dispose() {
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Explicit values fix the integers that cross the COM boundary.
    /// </summary>
    public enum BlobSortMode {
        SORT_UNSORTED = 0,
        SORT_BY_SIZE = 1,
        SORT_BY_X_POSITION = 2,
        SORT_BY_Y_POSITION = 3,
        SORT_BY_DISTANCE = 4,
    }

    /// <summary>
    /// Runtime-callable wrapper for the COM class with this CLSID; constructing it activates the
    /// COM object. Its members are extern because calls go through the COM interfaces it
    /// implements. ComSourceInterfaces names _DCVBlobEvents as its outgoing event interface.
    /// </summary>
    [Guid("A2A5B1F7-2B46-415F-A9CE-DA04F1FEACD8")]
    [ComSourceInterfaces("CVBLOBLib._DCVBlobEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class CVBlobClass : _DCVBlob, CVBlob, _DCVBlobEvents_Event {
        /// <summary>
        /// Extern events: the COM interop layer supplies their add and remove.
        /// </summary>
        public virtual extern event _DCVBlobEvents_CVCErrorEventHandler CVCError;
        public virtual extern event _DCVBlobEvents_ImageUpdatedEventHandler ImageUpdated;
        public virtual extern event _DCVBlobEvents_BinaryImageUpdatedEventHandler BinaryImageUpdated;
        public virtual extern event _DCVBlobEvents_ResultImageUpdatedEventHandler ResultImageUpdated;


        /// <summary>
        /// The DispId must equal the one on _DCVBlob, because dispatch calls are routed by id.
        /// PreserveSig returns the bool result directly.
        /// </summary>
        [DispId(95)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern bool ExecuteBinarization();

        [DispId(96)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern bool Execute();

        [DispId(97)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern bool SortResults();
    }
    /// <summary>
    /// Values arrive as the first argument of CVCError. They are not contiguous, so compare against
    /// named members rather than ranges.
    /// </summary>
    public enum ErrorCode {
        ERROR_UNKNOWN = 1,
        ERROR_PARAMETER = 2,
        ERROR_NOIMAGE = 16,
        ERROR_INVALIDIMAGE = 17,
        ERROR_IMAGE_INCOMPATIBLE = 500,
        ERROR_INVALIDPLANE = 501,
        ERROR_INVALIDTHRESHOLD = 502,
        ERROR_INVALIDRESULTINDEX = 503,
        ERROR_INVALIDPOINTINDEX = 504,
    }

    /// <summary>
    /// A dispatch-only interface: calls go through IDispatch by DispId, so the ids, not declaration
    /// order, tie each method to the COM implementation.
    /// </summary>
    [Guid("E1FAD86D-B82E-4597-AAD6-86ACC2E59205")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport()]
    public interface _DCVBlob {
        [DispId(95)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool ExecuteBinarization();

        [DispId(96)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool Execute();

        [DispId(97)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool SortResults();
    }

    /// <summary>
    /// Outgoing interface that the COM source calls and the sink helper implements. Ids 1 to 4 are
    /// not in declaration order, which works because dispatch matches calls by id.
    /// </summary>
    [Guid("5B56F996-1B6E-4340-A889-81B3A3BAFB8D")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport()]
    public interface _DCVBlobEvents {
        /// <summary>
        /// Continue is by reference so that a handler can return a value to the source.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CVCError(ErrorCode ErrorNumber, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);

        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ImageUpdated();

        [DispId(3)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void BinaryImageUpdated();

        [DispId(4)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ResultImageUpdated();
    }

    /// <summary>
    /// Managed handler types for the four events; ComVisible(false) keeps them out of COM type
    /// export.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVBlobEvents_BinaryImageUpdatedEventHandler();

    [ComVisible(false)]
    public delegate void _DCVBlobEvents_CVCErrorEventHandler(ErrorCode ErrorNumber, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);

    [ComVisible(false)]
    public delegate void _DCVBlobEvents_ImageUpdatedEventHandler();

    [ComVisible(false)]
    public delegate void _DCVBlobEvents_ResultImageUpdatedEventHandler();
}
