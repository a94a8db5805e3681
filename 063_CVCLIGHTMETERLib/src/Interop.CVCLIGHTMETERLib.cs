/*
 * Managed COM interop bindings for a dispatch-based control. CVCLightMeterClass is the creatable
 * class: its extern members are carried out by the runtime through the _DCVCLightMeter dispatch
 * interface, matched by DispId. Event wiring goes through _DCVCLightMeterEvents_EventProvider. On
 * the first handler it finds a connection point on the container object, then advises one
 * _DCVCLightMeterEvents_SinkHelper per handler and tracks each by its cookie. When the COM side
 * calls CVCError on a sink, the sink forwards the code and text to its delegate. ErrorCode names
 * integer codes 0 through 47.
 */
namespace CVCLIGHTMETERLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// Each instance is the COM-facing callback object for exactly one managed handler. It is
    /// hidden from type-library browsers and exposes no class interface, so COM sees it only
    /// through _DCVCLightMeterEvents.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DCVCLightMeterEvents_SinkHelper : _DCVCLightMeterEvents
    {
        /// <summary>
        /// Set by the event provider after Advise succeeds; it is compared with Equals when a
        /// handler is removed.
        /// </summary>
        public _DCVCLightMeterEvents_CVCErrorEventHandler m_CVCErrorDelegate;
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise; Unadvise needs it to detach this exact sink.
        /// </summary>
        public int m_dwCookie;

        public void CVCError(int errorCode, string errorString)
        {
            // The delegate is assigned only after Advise returns, so a callback arriving in that
            // window finds null and is dropped instead of throwing.
            if (this.m_CVCErrorDelegate != null)
            {
                this.m_CVCErrorDelegate(errorCode, errorString);
            }
        }

        /// <summary>
        /// Internal so only the provider creates sinks; it starts with no cookie and no handler
        /// until Advise fills them in.
        /// </summary>
        internal _DCVCLightMeterEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_CVCErrorDelegate = null;
        }
    }

    internal sealed partial class _DCVCLightMeterEvents_EventProvider : _DCVCLightMeterEvents_Event, IDisposable
    {
        /// <summary>
        /// One sink per added handler, in add order. It is null until Init runs and again after the
        /// last handler is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// The COM object passed to the constructor; it is kept for the provider's lifetime so Init
        /// can run again after a full teardown.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Non-null means the connection is live; the add accessor uses it as the flag that decides
        /// whether Init is needed.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Lazily finds the event connection point and starts an empty sink list; called from add
        /// whenever m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            IConnectionPoint point = null;
            Guid guid = new Guid(new byte[] {0x84, 0xa7, 0x58, 0xb9, 0x54, 0xd1, 210, 0x11, 0x85, 0x93, 0, 0x60, 8, 0x29, 0x89, 0x23});
            // The connection point is found by the identifier built just above; whatever point
            // comes back becomes the live connection.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out point);
            this.m_ConnectionPoint = point;
            // A new list each time, so after teardown nulls it the next add starts clean rather
            // than reusing stale sinks.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public event _DCVCLightMeterEvents_CVCErrorEventHandler CVCError
        {
            add
            {
                // Serialises add and remove so Init, Advise and list updates from different
                // threads do not interleave.
                lock (this)
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    // Every add makes a new sink and a new Advise, even for a delegate already
                    // added; adding the same handler twice yields two sinks and two cookies.
                    _DCVCLightMeterEvents_SinkHelper element = new _DCVCLightMeterEvents_SinkHelper();
                    int pdwCookie = 0;
                    // Advise runs before the cookie and delegate are stored. If it throws, nothing
                    // is added to the list.
                    this.m_ConnectionPoint.Advise(element, out pdwCookie);
                    element.m_dwCookie = pdwCookie;
                    element.m_CVCErrorDelegate = value;
                    this.m_aEventSinkHelpers.Add(element);
                }
            }

            remove
            {
                lock (this)
                {
                    // Null when no handler was ever added or after the last one was removed;
                    // removing then does nothing.
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _DCVCLightMeterEvents_SinkHelper helper = (_DCVCLightMeterEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // Delegate Equals matches on target and method, so an equal delegate
                            // instance created elsewhere still matches. Only the first match is
                            // taken.
                            if ((helper.m_CVCErrorDelegate != null) && helper.m_CVCErrorDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count was read before RemoveAt, so count <= 1 means the list is
                                // now empty. Example: two handlers added, count 2 on the first
                                // removal keeps the connection; the second removal sees count 1,
                                // releases the connection point and nulls both fields.
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Returning here removes one sink per call, so a handler added
                                // twice must be removed twice.
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The cast queries the object for IConnectionPointContainer; an object without it fails
        /// here, before any handler is added.
        /// </summary>
        public _DCVCLightMeterEvents_EventProvider(object pContainer)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) pContainer;
        }

        /// <summary>
        /// ReleaseSinks detaches the sinks. Finalization is then suppressed because nothing is left
        /// to clean up.
        /// </summary>
        public void Dispose()
        {
            this.ReleaseSinks();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Runtime-implemented wrapper for the COM class; ComSourceInterfaces names the event interface
    /// in a double-null-terminated list so its events surface as .NET events.
    /// </summary>
    [ComImport, Guid("B958A785-D154-11D2-8593-006008298923"), ComSourceInterfaces("CVCLIGHTMETERLib._DCVCLightMeterEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ClassInterface(ClassInterfaceType.None)]
    public class CVCLightMeterClass : _DCVCLightMeter, CVCLightMeter, _DCVCLightMeterEvents_Event
    {
        /// <summary>
        /// Each DispId must match the same member in _DCVCLightMeter; a wrong id would call a
        /// different dispatch member.
        /// </summary>
        [DispId(1)]
        public virtual extern long Image { get; set; }
        [DispId(2)]
        public virtual extern int ImageDimension { get; set; }
        [DispId(3)]
        public virtual extern int PlaneIndex { get; set; }
        [DispId(4)]
        public virtual extern int ProcessFlag { get; set; }
        [DispId(5)]
        public virtual extern uint GraphColor { get; set; }
        [DispId(6)]
        public virtual extern double AreaX0 { get; set; }
        [DispId(7)]
        public virtual extern double AreaX1 { get; set; }
        [DispId(8)]
        public virtual extern double AreaX2 { get; set; }
        [DispId(9)]
        public virtual extern double AreaY0 { get; set; }
        [DispId(10)]
        public virtual extern double AreaY1 { get; set; }
        [DispId(11)]
        public virtual extern double AreaY2 { get; set; }
        [DispId(12)]
        public virtual extern int Density { get; set; }
        /// <summary>
        /// Read-only on the COM side; only a getter is mapped.
        /// </summary>
        [DispId(13)]
        public virtual extern long DataBuffer { get; }
        [DispId(14)]
        public virtual extern int DataBufferEntries { get; set; }
        [DispId(15)]
        public virtual extern int DataBufferEntrySize { get; }
        [DispId(16)]
        public virtual extern int DataType { get; set; }
        [DispId(17)]
        public virtual extern double SVTotal { get; set; }
        [DispId(18)]
        public virtual extern double SVMean { get; set; }
        [DispId(19)]
        public virtual extern double SVMode { get; set; }
        [DispId(20)]
        public virtual extern double SVMin { get; set; }
        [DispId(21)]
        public virtual extern double SVMax { get; set; }
        [DispId(22)]
        public virtual extern double SVVariance { get; set; }
        [DispId(23)]
        public virtual extern double SVStdDev { get; set; }
        [DispId(24)]
        public virtual extern long DGSList { get; }
        [DispId(29)]
        public virtual extern int EntireImage { get; set; }
        [DispId(30)]
        public virtual extern int ResetCS { get; set; }
        /// <summary>
        /// Subscribing goes through the runtime's COM event support rather than a managed field.
        /// </summary>
        public virtual extern event _DCVCLightMeterEvents_CVCErrorEventHandler CVCError;

        /// <summary>
        /// PreserveSig hands back the declared return value as-is instead of turning a failure
        /// HRESULT into an exception.
        /// </summary>
        [PreserveSig, DispId(0x19), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Execute();
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(-552)]
        public virtual extern void AboutBox();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1a), PreserveSig]
        public virtual extern double GetStopWatch(int lIndex);
        [DispId(0x1b), PreserveSig, MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern double GetSVPixelInLimits(double dLowerLimit, double dUpperLimit);
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)]
        public virtual extern double GetSingleHistogramEntry(int lEntryIndex);
        /// <summary>
        /// Result arrives through the ref parameter, so the caller must pass a variable whose value
        /// is overwritten.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(0x1f)]
        public virtual extern int GetDLLHandle(ref long plDllHandle);
    }

    /// <summary>
    /// Dispatch-only interface: calls are resolved by DispId at run time, not by vtable slot, so
    /// the ids carry the binding.
    /// </summary>
    [ComImport, Guid("B958A783-D154-11D2-8593-006008298923"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DCVCLightMeter
    {
        [DispId(1)]
        long Image { get; set; }
        [DispId(2)]
        int ImageDimension { get; set; }
        [DispId(3)]
        int PlaneIndex { get; set; }
        [DispId(4)]
        int ProcessFlag { get; set; }
        [DispId(5)]
        uint GraphColor { get; set; }
        [DispId(6)]
        double AreaX0 { get; set; }
        [DispId(7)]
        double AreaX1 { get; set; }
        [DispId(8)]
        double AreaX2 { get; set; }
        [DispId(9)]
        double AreaY0 { get; set; }
        [DispId(10)]
        double AreaY1 { get; set; }
        [DispId(11)]
        double AreaY2 { get; set; }
        [DispId(12)]
        int Density { get; set; }
        [DispId(13)]
        long DataBuffer { get; }
        [DispId(14)]
        int DataBufferEntries { get; set; }
        [DispId(15)]
        int DataBufferEntrySize { get; }
        [DispId(16)]
        int DataType { get; set; }
        [DispId(17)]
        double SVTotal { get; set; }
        [DispId(18)]
        double SVMean { get; set; }
        [DispId(19)]
        double SVMode { get; set; }
        [DispId(20)]
        double SVMin { get; set; }
        [DispId(21)]
        double SVMax { get; set; }
        [DispId(22)]
        double SVVariance { get; set; }
        [DispId(23)]
        double SVStdDev { get; set; }
        [DispId(24)]
        long DGSList { get; }
        [DispId(29)]
        int EntireImage { get; set; }
        [DispId(30)]
        int ResetCS { get; set; }

        /// <summary>
        /// Ids 0x19 to 0x1c and 0x1f belong to methods, while 29 and 30 belong to properties; each
        /// id is used only once.
        /// </summary>
        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        int Execute();
        [PreserveSig, DispId(-552), MethodImpl(MethodImplOptions.InternalCall)]
        void AboutBox();
        [PreserveSig, DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)]
        double GetStopWatch(int lIndex);
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(0x1b)]
        double GetSVPixelInLimits(double dLowerLimit, double dUpperLimit);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c), PreserveSig]
        double GetSingleHistogramEntry(int lEntryIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f), PreserveSig]
        int GetDLLHandle(ref long plDllHandle);
    }

    /// <summary>
    /// Source interface the control calls back on; _DCVCLightMeterEvents_SinkHelper implements it.
    /// </summary>
    [ComImport, Guid("B958A784-D154-11D2-8593-006008298923"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DCVCLightMeterEvents
    {
        /// <summary>
        /// The error text is marshalled as a BSTR into a managed string.
        /// </summary>
        [PreserveSig, DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void CVCError(int ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString);
    }

    /// <summary>
    /// Hidden from COM because only the managed event side uses it; the parameter order matches
    /// _DCVCLightMeterEvents.CVCError.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVCLightMeterEvents_CVCErrorEventHandler(int ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString);

    /// <summary>
    /// Members are listed alphabetically, not by value. The 48 values cover 0 through 47, with no
    /// gaps or repeats.
    /// </summary>
    public enum ErrorCode
    {
        CVC_E_ACCESS = 0x2d,
        CVC_E_BOARDSELECT = 9,
        CVC_E_BUSY = 0x12,
        CVC_E_DIVISIONBYZERO = 0x19,
        CVC_E_ERROR = 1,
        CVC_E_FILEIO = 3,
        CVC_E_GRABABORTED = 20,
        CVC_E_INVALIDCAMERAPORT = 8,
        CVC_E_INVALIDCOLORMODEL = 0x1b,
        CVC_E_INVALIDDATATYPE = 0x1c,
        CVC_E_INVALIDDIMENSION = 0x1a,
        CVC_E_INVALIDPLANE = 6,
        CVC_E_INVALIDPORT = 13,
        CVC_E_INVALIDTRIGGERMODE = 10,
        CVC_E_LINE2D_HORIZONTAL = 0x25,
        CVC_E_LINE2D_UNDEFINED = 0x27,
        CVC_E_LINE2D_VERTICAL = 0x24,
        CVC_E_LINEAR_ONLY = 0x18,
        CVC_E_MEMORY = 5,
        CVC_E_NOARGUMENT = 0x26,
        CVC_E_NOCIRCLE = 0x2c,
        CVC_E_NOCLIPPING = 0x29,
        CVC_E_NOIMAGE = 0x10,
        CVC_E_NOINTERFACE = 0x11,
        CVC_E_NOINTERSECTION = 40,
        CVC_E_NOLINE2D = 0x21,
        CVC_E_NOPIXELLIST = 0x15,
        CVC_E_NOTENOUGHDATA = 0x16,
        CVC_E_NOTENOUGHLINES = 0x2a,
        CVC_E_NOTPRESENT = 0x2e,
        CVC_E_NOTREADY = 30,
        CVC_E_NOTRANSFORMATION = 0x17,
        CVC_E_NOTSUPPORTED = 0x13,
        CVC_E_NOVECTOR2D = 0x20,
        CVC_E_NOANGLE = 0x1f,
        /// <summary>
        /// Zero is the only non-error value.
        /// </summary>
        CVC_E_OK = 0,
        CVC_E_OVERFLOW = 0x2b,
        CVC_E_PARAMETER = 2,
        CVC_E_PORTREAD = 14,
        CVC_E_PORTWRITE = 15,
        CVC_E_PROPERTYREAD = 11,
        CVC_E_PROPERTYWRITE = 12,
        CVC_E_TIMEOUT = 4,
        CVC_E_UNSUPPORTEDDATATYPE = 7,
        CVC_E_UNSUPPORTEDFEATURE = 0x2f,
        CVC_E_VECTOR2D_ZERO_LENGTH = 0x22,
        CVC_E_VECTORS_IDENTICAL = 0x23,
        CVC_E_WRONGOBJECT = 0x1d
    }
}
