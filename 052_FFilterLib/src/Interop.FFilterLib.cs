/*
 * Declares the managed side of a COM dispatch object that runs image filters, plus the plumbing
 * that delivers its two events to .NET delegates. Callers read and write properties on
 * FFilterClass and call Execute or UseImageOutAsImageIn, all dispatched through IDispatch by the
 * DispIds declared on _DFFilter. Events travel the other way: subscribing through
 * _DFFilterEvents_EventProvider finds a COM connection point and advises one
 * _DFFilterEvents_SinkHelper per delegate. The server then calls ImageUpdated or CVCError on that
 * helper, which invokes the stored delegate. The provider's connection point and helper list are
 * shared by both events, guarded by a lock on the provider, and dropped when the last helper is
 * removed.
 */
namespace FFilterLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    ///   <para>Dispatch interface for FFilter Class</para>
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("3D47ECEC-348F-4B76-ADEA-F741D75F4728")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _DFFilter {
        /// <summary>
        /// Members are bound by DispId, not by name or declaration order, so each number must match
        /// the one the server expects and the one repeated on FFilterClass. Ids 27 and 28 belong to
        /// Execute and UseImageOutAsImageIn, which is why the property ids jump from 26 to 29.
        /// </summary>
        [DispId(1)]
        long ImageIn { get; set; }
        /// <summary>
        /// Declared get-only, so managed callers can read this value but never assign it.
        /// </summary>
        [DispId(2)]
        long ImageOut { get; }
        [DispId(3)]
        bool Entire { get; set; }
        [DispId(4)]
        bool ResetCS { get; set; }
        [DispId(5)]
        double X0 { get; set; }
        [DispId(6)]
        double Y0 { get; set; }
        [DispId(7)]
        double X1 { get; set; }
        [DispId(8)]
        double Y1 { get; set; }
        [DispId(9)]
        double X2 { get; set; }
        [DispId(10)]
        double Y2 { get; set; }
        /// <summary>
        /// The enum crosses to the server as its integer value, so the numbers in TFilterType are
        /// what the server actually receives.
        /// </summary>
        [DispId(11)]
        TFilterType FilterType { get; set; }
        [DispId(12)]
        int Index { get; set; }
        /// <summary>
        /// Takes a TMorphologyMask; SquareMaskType and CannyEdgeFilterMethod below likewise take
        /// TSquareMaskType and TCannyEdgeFilter.
        /// </summary>
        [DispId(13)]
        TMorphologyMask MorphologyMask { get; set; }
        [DispId(14)]
        int MaskWidth { get; set; }
        [DispId(15)]
        int MaskHeight { get; set; }
        [DispId(16)]
        int MaskOffsetX { get; set; }
        [DispId(17)]
        int MaskOffsetY { get; set; }
        [DispId(18)]
        long MaskImage { get; set; }
        [DispId(19)]
        TSquareMaskType SquareMaskType { get; set; }
        [DispId(20)]
        int KernelColumn { get; set; }
        [DispId(21)]
        int KernelRow { get; set; }
        [DispId(22)]
        double KernelValue { get; set; }
        [DispId(23)]
        double ThresholdWiener { get; set; }
        [DispId(24)]
        int ThresholdUpper { get; set; }
        [DispId(25)]
        int ThresholdLower { get; set; }
        [DispId(26)]
        TCannyEdgeFilter CannyEdgeFilterMethod { get; set; }
        /// <summary>
        /// Ids 29 to 32 continue after the two method ids, so a new member needs an id not already
        /// used anywhere from 1 to 32.
        /// </summary>
        [DispId(29)]
        int TargetMax { get; set; }
        [DispId(30)]
        int TargetMin { get; set; }
        [DispId(31)]
        int TargetMean { get; set; }
        [DispId(32)]
        int TargetVariance { get; set; }

        
        /// <summary>
        /// Invoked as DispId 27; the bool it returns is whatever the server returns.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        bool Execute();
        
        /// <summary>
        /// Invoked as DispId 28; it takes no arguments and returns nothing.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void UseImageOutAsImageIn();
    }
    
    /// <summary>
    /// Handler shape for ImageUpdated; ComVisible(false) keeps this delegate type out of what COM
    /// sees.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DFFilterEvents_ImageUpdatedEventHandler();
    
    /// <summary>
    /// ErrorString arrives as a BSTR marshalled to a string, and Continue is passed by reference so
    /// a value the handler assigns flows back out.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DFFilterEvents_CVCErrorEventHandler(ErrorCode ErrorNumber, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ErrorString, ref bool Continue);
    
    /// <summary>
    ///   <para>Event interface for FFilter Class</para>
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("7C1ABD44-6B87-4984-AF02-5BB1E6B0DED8")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DFFilterEvents {
        
        /// <summary>
        /// The server fires events by invoking these DispIds on the sink object, so 1 and 2 must
        /// match its event ids.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void ImageUpdated();
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void CVCError(ErrorCode ErrorNumber, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ErrorString, ref bool Continue);
    }
    
    /// <summary>
    ///   <para>Sink helper that forwards events fired from unmanaged code to the registered delegates.</para>
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _DFFilterEvents_SinkHelper : _DFFilterEvents {
        
        /// <summary>
        /// Each helper is created for a single subscription, so only one of the two delegate fields
        /// is ever set; the other stays null from the constructor.
        /// </summary>
        public _DFFilterEvents_ImageUpdatedEventHandler m_ImageUpdatedDelegate;
        
        public _DFFilterEvents_CVCErrorEventHandler m_CVCErrorDelegate;
        
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this helper; the provider later passes it
        /// to Unadvise, so it must stay as issued.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Internal, so only code in this assembly, such as the event provider, can create helpers.
        /// </summary>
        internal _DFFilterEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_ImageUpdatedDelegate = null;
            this.m_CVCErrorDelegate = null;
        }
        
        /// <summary>
        /// The server calls this on every advised sink, including helpers that hold only a CVCError
        /// delegate; the null check turns those calls into no-ops.
        /// </summary>
        public void ImageUpdated() {
            if ((this.m_ImageUpdatedDelegate != null)) {
                this.m_ImageUpdatedDelegate();
            }
        }
        
        /// <summary>
        /// Continue is forwarded by reference, so the handler's value reaches the server; when no
        /// delegate is set, Continue is left as the server passed it.
        /// </summary>
        public void CVCError(ErrorCode ErrorNumber, string ErrorString, ref bool Continue) {
            if ((this.m_CVCErrorDelegate != null)) {
                this.m_CVCErrorDelegate(ErrorNumber, ErrorString, ref Continue);
            }
        }
    }
    
    /// <summary>
    ///   <para>FFilter Class implements Filter Library functions for CVC Image Processing</para>
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("104FD98C-521A-451C-A5E4-412A085853A0")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate | System.Runtime.InteropServices.TypeLibTypeFlags.FControl)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("FFilterLib._DFFilterEvents\0\0")]
    public class FFilterClass : _DFFilter, FFilter, _DFFilterEvents_Event {
        /// <summary>
        /// Each extern member is routed by the runtime to the COM object, using the same DispId as
        /// the matching member in _DFFilter.
        /// </summary>
        [DispId(1)]
        public virtual extern long ImageIn { get; set; }
        [DispId(2)]
        public virtual extern long ImageOut { get; }
        [DispId(3)]
        public virtual extern bool Entire { get; set; }
        [DispId(4)]
        public virtual extern bool ResetCS { get; set; }
        [DispId(5)]
        public virtual extern double X0 { get; set; }
        [DispId(6)]
        public virtual extern double Y0 { get; set; }
        [DispId(7)]
        public virtual extern double X1 { get; set; }
        [DispId(8)]
        public virtual extern double Y1 { get; set; }
        [DispId(9)]
        public virtual extern double X2 { get; set; }
        [DispId(10)]
        public virtual extern double Y2 { get; set; }
        [DispId(11)]
        public virtual extern TFilterType FilterType { get; set; }
        [DispId(12)]
        public virtual extern int Index { get; set; }
        [DispId(13)]
        public virtual extern TMorphologyMask MorphologyMask { get; set; }
        [DispId(14)]
        public virtual extern int MaskWidth { get; set; }
        [DispId(15)]
        public virtual extern int MaskHeight { get; set; }
        [DispId(16)]
        public virtual extern int MaskOffsetX { get; set; }
        [DispId(17)]
        public virtual extern int MaskOffsetY { get; set; }
        [DispId(18)]
        public virtual extern long MaskImage { get; set; }
        [DispId(19)]
        public virtual extern TSquareMaskType SquareMaskType { get; set; }
        [DispId(20)]
        public virtual extern int KernelColumn { get; set; }
        [DispId(21)]
        public virtual extern int KernelRow { get; set; }
        [DispId(22)]
        public virtual extern double KernelValue { get; set; }
        [DispId(23)]
        public virtual extern double ThresholdWiener { get; set; }
        [DispId(24)]
        public virtual extern int ThresholdUpper { get; set; }
        [DispId(25)]
        public virtual extern int ThresholdLower { get; set; }
        [DispId(26)]
        public virtual extern TCannyEdgeFilter CannyEdgeFilterMethod { get; set; }
        [DispId(29)]
        public virtual extern int TargetMax { get; set; }
        [DispId(30)]
        public virtual extern int TargetMin { get; set; }
        [DispId(31)]
        public virtual extern int TargetMean { get; set; }
        [DispId(32)]
        public virtual extern int TargetVariance { get; set; }
        /// <summary>
        /// The ComSourceInterfaces attribute names _DFFilterEvents as the outgoing interface; its
        /// string is a NUL-separated list of names ended by an extra NUL.
        /// </summary>
        public virtual extern event _DFFilterEvents_ImageUpdatedEventHandler ImageUpdated;
        public virtual extern event _DFFilterEvents_CVCErrorEventHandler CVCError;

        
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern bool Execute();
        
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void UseImageOutAsImageIn();
    }
    
    /// <summary>
    /// Helper class containing Connection Point services for _DFFilterEvents_Event. </summary>
    internal sealed partial class _DFFilterEvents_EventProvider : _DFFilterEvents_Event, System.IDisposable {
        
        /// <summary>
        /// Set once by the constructor; every call to Init asks it for the connection point again.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds the helpers for both events in one list; it is null before the first add and again
        /// after the last helper is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Shared by both events; add uses its null state to decide whether Init has to run first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Runs only from an add accessor, under the lock, while m_ConnectionPoint is null, and it
        /// always starts a fresh empty helper list.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp = null;
            // The Guid constructor requires exactly 16 bytes; the result is the interface id
            // handed to FindConnectionPoint.
            System.Guid tmp_guid = new System.Guid(new byte[] { 68, 189, 26, 124, 135, 107, 132, 73, 175, 2, 91, 177, 230, 176, 222, 216 });
            // A failing FindConnectionPoint throws, which leaves m_ConnectionPoint null, so the
            // next add calls Init again.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmp_guid, out tmp);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmp));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public event _DFFilterEvents_ImageUpdatedEventHandler ImageUpdated
        {
            add
            {
                // Locking on the provider serializes add and remove for both events, since all
                // four accessors touch the same list and connection point.
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    // A new helper per subscription means adding the same delegate twice advises
                    // two sinks, and the server then calls that delegate twice.
                    _DFFilterEvents_SinkHelper sinkHelper = new _DFFilterEvents_SinkHelper();
                    int cookie = 0;
                    // If Advise throws, the helper never reaches the list. The delegate is stored
                    // only after Advise returns, so an event fired in between finds a null
                    // delegate and is skipped.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_ImageUpdatedDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }

            // Removes only the first helper whose delegate equals value, using delegate equality.
            // Removing a delegate that was never added, or removing before any add, changes
            // nothing.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        // count is read before RemoveAt and includes helpers of both events, so it
                        // shows whether the removed helper was the last one of any kind.
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((index < count)) {
                            do {
                                _DFFilterEvents_SinkHelper sinkHelper = ((_DFFilterEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                if (((sinkHelper.m_ImageUpdatedDelegate != null) 
                                            && sinkHelper.m_ImageUpdatedDelegate.Equals(value))) {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    // Example: one ImageUpdated helper and one CVCError helper
                                    // give count 2, so removing the ImageUpdated one keeps the
                                    // connection point for the other. With count 1, the connection
                                    // point is released and both fields are reset, so the next add
                                    // runs Init.
                                    if ((count > 1)) {
                                        break;
                                    }
                                    // ReleaseComObject drops the runtime wrapper's reference to
                                    // the connection point; nulling the field afterwards keeps any
                                    // later call from using it.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// These accessors mirror ImageUpdated step for step, except that they set and compare
        /// m_CVCErrorDelegate.
        /// </summary>
        public event _DFFilterEvents_CVCErrorEventHandler CVCError
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _DFFilterEvents_SinkHelper sinkHelper = new _DFFilterEvents_SinkHelper();
                    int cookie = 0;
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_CVCErrorDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }

            remove
            {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((index < count)) {
                            do {
                                _DFFilterEvents_SinkHelper sinkHelper = ((_DFFilterEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Helpers created for ImageUpdated have a null m_CVCErrorDelegate
                                // and are passed over here.
                                if (((sinkHelper.m_CVCErrorDelegate != null) 
                                            && sinkHelper.m_CVCErrorDelegate.Equals(value))) {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if ((count > 1)) {
                                        break;
                                    }
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Only stores the container; no connection point is looked up until the first add. The
        /// cast queries the object for IConnectionPointContainer and throws InvalidCastException if
        /// it is not supported.
        /// </summary>
        public _DFFilterEvents_EventProvider(object container) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Runs the finalizer's cleanup directly and then suppresses the finalizer, so it runs once, on
        /// Dispose.
        /// </summary>
        public void Dispose() {
            this.ReleaseSinks();
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    ///   <para>ErrorCode is part of the CVCError event</para>
    /// </summary>
    public enum ErrorCode {
        
        /// <summary>
        /// Reaches handlers as the ErrorNumber argument of CVCError. The values are integers shared
        /// with the server, so each member must keep its number.
        /// </summary>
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
    ///   <para>TMorphologyMask helps to define morphology operators like dilate, erode</para>
    /// </summary>
    public enum TMorphologyMask {
        
        /// <summary>
        /// Assigned through MorphologyMask and passed as its integer value, so renumbering a member
        /// changes what the server receives.
        /// </summary>
        MM_CUSTOM = 0,
        
        MM_SQUARE = 1,
        
        MM_RECT = 2,
        
        MM_CROSS = 3,
        
        MM_CIRCLE = 4,
        
        MM_ELLIPSE = 5,
    }
    
    /// <summary>
    ///   <para>TCannyEdgeFilter chooses the different filter kernels used for a canny
    ///          edge detection process</para>
    /// </summary>
    public enum TCannyEdgeFilter {
        
        /// <summary>
        /// Assigned through CannyEdgeFilterMethod.
        /// </summary>
        CE_SCHARR = 0,
        
        CE_SOBEL = 1,
        
        CE_SOBEL_2ND = 2,
    }
    
    /// <summary>
    ///   <para>TFilterType sets different filter masks and parameters for a filter</para>
    /// </summary>
    public enum TFilterType {
        
        /// <summary>
        /// Assigned through FilterType; the values run from 0 to 29 without gaps.
        /// </summary>
        FT_ERODE = 0,
        
        FT_DILATE = 1,
        
        FT_OPENING = 2,
        
        FT_CLOSING = 3,
        
        FT_MEAN = 4,
        
        FT_MIN = 5,
        
        FT_MAX = 6,
        
        FT_MEDIAN = 7,
        
        FT_MEDIAN_COLOR = 8,
        
        FT_CUSTOM = 9,
        
        FT_WIENER = 10,
        
        FT_PREWITT_HORIZONTAL = 11,
        
        FT_PREWITT_VERTICAL = 12,
        
        FT_SCHARR_HORIZONTAL = 13,
        
        FT_SCHARR_VERTICAL = 14,
        
        FT_SOBEL_HORIZONTAL = 15,
        
        FT_SOBEL_VERTICAL = 16,
        
        FT_SOBEL_2ND_HORIZONTAL = 17,
        
        FT_SOBEL_2ND_VERTICAL = 18,
        
        FT_SOBEL_CROSS = 19,
        
        FT_ROBERTS_DOWN = 20,
        
        FT_ROBERTS_UP = 21,
        
        FT_LAPLACE = 22,
        
        FT_GAUSS = 23,
        
        FT_HIPASS = 24,
        
        FT_LOPASS = 25,
        
        FT_SHARPEN = 26,
        
        FT_CANNY = 27,
        
        FT_NORMALIZEMEANVARIANCE = 28,
        
        FT_NORMALIZEMINMAX = 29,
    }
    
    /// <summary>
    ///   <para>TSquareMaskType helps to define morphology operators like dilate, erode</para>
    /// </summary>
    public enum TSquareMaskType {
        
        /// <summary>
        /// Assigned through SquareMaskType.
        /// </summary>
        SM_3X3 = 0,
        
        SM_5X5 = 1,
        
        SM_7X7 = 2,
    }
}
