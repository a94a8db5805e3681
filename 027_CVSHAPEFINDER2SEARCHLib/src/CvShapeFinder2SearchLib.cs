/*
 * Declares the .NET side of a COM control. CvShapeFinder2SearchClass passes its properties and
 * methods by DispId to the COM object, and its two events are carried over COM connection points.
 * On the first subscription, _DCvShapeFinder2SearchEvents_EventProvider looks up the connection
 * point. Each subscribed delegate then gets its own _DCvShapeFinder2SearchEvents_SinkHelper, which
 * is advised and kept in a list together with its cookie. The COM object calls ImageUpdated or
 * CVCError on every advised helper, and each helper forwards the call only to the delegate it
 * holds. Removing the last subscription unadvises and releases the connection point, so the next
 * subscription starts from scratch.
 */
namespace CVSHAPEFINDER2SEARCHLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The COM object calls back into this sink. Every helper receives both events, because each
    /// one is advised on the same connection point, but it holds only one delegate. The other
    /// delegate stays null, so that event is ignored.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DCvShapeFinder2SearchEvents_SinkHelper : _DCvShapeFinder2SearchEvents {
        
        /// <summary>
        /// Set only by the ImageUpdated add accessor. It stays null in helpers created for
        /// CVCError.
        /// </summary>
        public _DCvShapeFinder2SearchEvents_ImageUpdatedEventHandler m_ImageUpdatedDelegate;
        
        /// <summary>
        /// Set only by the CVCError add accessor. It stays null in helpers created for
        /// ImageUpdated.
        /// </summary>
        public _DCvShapeFinder2SearchEvents_CVCErrorEventHandler m_CVCErrorDelegate;
        
        /// <summary>
        /// The cookie returned by Advise. The remove accessors pass it to Unadvise to detach
        /// exactly this helper.
        /// </summary>
        public int m_dwCookie;
        
        internal _DCvShapeFinder2SearchEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_ImageUpdatedDelegate = null;
            this.m_CVCErrorDelegate = null;
        }
        
        public void ImageUpdated() {
            // The null check is needed for two reasons. The helper is advised before its delegate
            // is assigned, and a helper also receives calls for the event it does not carry.
            if ((this.m_ImageUpdatedDelegate != null)) {
                this.m_ImageUpdatedDelegate();
            }
        }
        
        /// <summary>
        /// continueProcessing is passed by reference. A value the handler writes reaches the COM
        /// caller.
        /// </summary>
        public void CVCError(ErrorCode errorCode, string errorString, ref bool continueProcessing) {
            if ((this.m_CVCErrorDelegate != null)) {
                this.m_CVCErrorDelegate(errorCode, errorString, ref continueProcessing);
            }
        }
    }
    
    internal sealed partial class _DCvShapeFinder2SearchEvents_EventProvider : _DCvShapeFinder2SearchEvents_Event, System.IDisposable {
        
        /// <summary>
        /// Set by the constructor. Init needs it to find the connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds one helper per subscription, in the order they were added. It is null before the
        /// first add and after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means not yet initialized or already released. Each add accessor checks it to
        /// decide whether Init must run first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the interface identified by g and starts an empty
        /// helper list. It assumes the constructor has already stored the container.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            System.Guid g = new System.Guid(new byte[] {
                        37, 
                        91, 
                        243, 
                        42, 
                        236, 
                        194, 
                        24, 
                        78, 
                        179, 
                        162, 
                        114, 
                        56, 
                        95, 
                        55, 
                        19, 
                        169});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public event _DCvShapeFinder2SearchEvents_ImageUpdatedEventHandler ImageUpdated
        {
            add
            {
                // Locks on the provider itself, so add and remove for both events never change the
                // list or the connection point at the same time.
                lock(this) {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _DCvShapeFinder2SearchEvents_SinkHelper helper = new _DCvShapeFinder2SearchEvents_SinkHelper();
                    int cookie = 0;
                    // Advise registers the helper with the COM object and hands back the cookie
                    // that Unadvise will need later.
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_ImageUpdatedDelegate = value;
                    // Adding the same delegate twice creates two helpers, so the handler runs
                    // twice per event. Each remove detaches only one of them.
                    this.m_aEventSinkHelpers.Add(helper);
                }
            }

            remove
            {
                lock(this) {
                    if ((this.m_aEventSinkHelpers != null)) {
                        // A linear search finds the first helper whose delegate equals value. If
                        // no helper matches, nothing changes.
                        int helperIndex = 0;
                        int count = this.m_aEventSinkHelpers.Count;
                        for (
                        ; (helperIndex < count); 
                        helperIndex = (helperIndex + 1)) {
                            _DCvShapeFinder2SearchEvents_SinkHelper helper = ((_DCvShapeFinder2SearchEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                            if (((helper.m_ImageUpdatedDelegate != null) 
                                && helper.m_ImageUpdatedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count was read before RemoveAt. A value of 1 therefore means the
                                // list is now empty, and releasing and nulling both fields makes
                                // the next add call Init again. For example, one subscriber plus
                                // one remove leads to Unadvise, then release, then both fields set
                                // to null.
                                if ((count == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Stopping here avoids indexing past the shortened list and
                                // ensures one remove call detaches at most one helper.
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        public event _DCvShapeFinder2SearchEvents_CVCErrorEventHandler CVCError
        {
            add
            {
                lock(this) {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _DCvShapeFinder2SearchEvents_SinkHelper helper = new _DCvShapeFinder2SearchEvents_SinkHelper();
                    int cookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_CVCErrorDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
            }

            remove
            {
                lock(this) {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int helperIndex = 0;
                        int count = this.m_aEventSinkHelpers.Count;
                        for (
                        ; (helperIndex < count); 
                        helperIndex = (helperIndex + 1)) {
                            _DCvShapeFinder2SearchEvents_SinkHelper helper = ((_DCvShapeFinder2SearchEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                            // Only helpers that carry a CVCError delegate can match, so removing a
                            // CVCError handler never detaches an ImageUpdated subscription.
                            if (((helper.m_CVCErrorDelegate != null) 
                                && helper.m_CVCErrorDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((count == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The cast requires pContainer to support IConnectionPointContainer. No connection work
        /// happens until the first event subscription.
        /// </summary>
        public _DCvShapeFinder2SearchEvents_EventProvider(object pContainer) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        
        /// <summary>
        /// Calls ReleaseSinks and then tells the garbage collector not to run a finalizer for this
        /// object.
        /// </summary>
        public void Dispose() {
            this.ReleaseSinks();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// A ComImport class whose extern members run on the COM object and are reached through their
    /// DispIds. The ComSourceInterfaces string lists the event interfaces, separated by null
    /// characters and ended by a double null.
    /// </summary>
    [
    TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [Guid("C8735067-7744-45C1-B219-E5AA80150682")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("CVSHAPEFINDER2SEARCHLib._DCvShapeFinder2SearchEvents\0\0")]
    [ComImport()]
public class CvShapeFinder2SearchClass : _DCvShapeFinder2Search, CvShapeFinder2Search, _DCvShapeFinder2SearchEvents_Event {
    [DispId(1)]
    public virtual extern long Image { get; set; }
    [DispId(2)]
    public virtual extern int PlaneIndex { get; set; }
    [DispId(3)]
    public virtual extern double X0 { get; set; }
    [DispId(4)]
    public virtual extern double Y0 { get; set; }
    [DispId(5)]
    public virtual extern double X1 { get; set; }
    [DispId(6)]
    public virtual extern double Y1 { get; set; }
    [DispId(7)]
    public virtual extern bool Entire { get; set; }
    [DispId(8)]
    public virtual extern string ClfName { get; set; }
    [DispId(9)]
    public virtual extern int MaxObjectCount { get; set; }
    [DispId(10)]
    public virtual extern int RelativeThreshold { get; set; }
    [DispId(11)]
    public virtual extern int MinimumThreshold { get; set; }
    [DispId(12)]
    public virtual extern int Locality { get; set; }
    [DispId(13)]
    public virtual extern PrecisionBooster PrecisionBooster { get; set; }
    [DispId(14)]
    public virtual extern long CLF { get; set; }
    /// <summary>
    /// PX through PScale and ObjectCount are read-only. ObjectIndex is writable alongside them.
    /// </summary>
    [DispId(15)]
    public virtual extern double PX { get; }
    [DispId(16)]
    public virtual extern double PY { get; }
    [DispId(17)]
    public virtual extern double PQuality { get; }
    [DispId(18)]
    public virtual extern double PAngle { get; }
    [DispId(19)]
    public virtual extern double PScale { get; }
    [DispId(20)]
    public virtual extern int ObjectCount { get; }
    [DispId(21)]
    public virtual extern int ObjectIndex { get; set; }
    [DispId(22)]
    public virtual extern bool AffectMatrix { get; set; }
    [DispId(23)]
    public virtual extern bool AffectOrigin { get; set; }
    [DispId(24)]
    public virtual extern bool ResetCS { get; set; }
    [DispId(25)]
    public virtual extern int BoosterMinQuality { get; set; }
    /// <summary>
    /// Subscribing to either event goes through the connection-point mechanism described above, not
    /// through a .NET field.
    /// </summary>
    public virtual extern event _DCvShapeFinder2SearchEvents_ImageUpdatedEventHandler ImageUpdated;
    public virtual extern event _DCvShapeFinder2SearchEvents_CVCErrorEventHandler CVCError;

        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(26)]
        public virtual extern bool Execute();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(27)]
        public virtual extern bool LoadClassifier([MarshalAs(UnmanagedType.BStr)] string Filename);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(28)]
        public virtual extern bool LoadClassifierByDialog();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        public virtual extern void AboutBox();
    }

    /// <summary>
    /// The dispatch interface through which the class's calls are made. Its DispIds must match the
    /// ones on CvShapeFinder2SearchClass for the calls to reach the same members.
    /// </summary>
    [Guid("B63EA504-3A88-4310-8B1B-CD5F13A332E4")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport()]
public interface _DCvShapeFinder2Search {
    [DispId(1)]
    long Image { get; set; }
    [DispId(2)]
    int PlaneIndex { get; set; }
    [DispId(3)]
    double X0 { get; set; }
    [DispId(4)]
    double Y0 { get; set; }
    [DispId(5)]
    double X1 { get; set; }
    [DispId(6)]
    double Y1 { get; set; }
    [DispId(7)]
    bool Entire { get; set; }
    [DispId(8)]
    string ClfName { get; set; }
    [DispId(9)]
    int MaxObjectCount { get; set; }
    [DispId(10)]
    int RelativeThreshold { get; set; }
    [DispId(11)]
    int MinimumThreshold { get; set; }
    [DispId(12)]
    int Locality { get; set; }
    [DispId(13)]
    PrecisionBooster PrecisionBooster { get; set; }
    [DispId(14)]
    long CLF { get; set; }
    [DispId(15)]
    double PX { get; }
    [DispId(16)]
    double PY { get; }
    [DispId(17)]
    double PQuality { get; }
    [DispId(18)]
    double PAngle { get; }
    [DispId(19)]
    double PScale { get; }
    [DispId(20)]
    int ObjectCount { get; }
    [DispId(21)]
    int ObjectIndex { get; set; }
    [DispId(22)]
    bool AffectMatrix { get; set; }
    [DispId(23)]
    bool AffectOrigin { get; set; }
    [DispId(24)]
    bool ResetCS { get; set; }
    [DispId(25)]
    int BoosterMinQuality { get; set; }


        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(26)]
        bool Execute();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(27)]
        bool LoadClassifier([MarshalAs(UnmanagedType.BStr)] string Filename);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(28)]
        bool LoadClassifierByDialog();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        void AboutBox();
    }

    /// <summary>
    /// The source interface the COM object calls. _DCvShapeFinder2SearchEvents_SinkHelper
    /// implements it, and its DispIds 1 and 2 select the ImageUpdated and CVCError callbacks.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("2AF35B25-C2EC-4E18-B3A2-72385F3713A9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport()]
public interface _DCvShapeFinder2SearchEvents {

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void ImageUpdated();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void CVCError(ErrorCode ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
    }

    /// <summary>
    /// The values are not contiguous. A number the COM object sends outside this list still
    /// converts to ErrorCode, but it has no named member.
    /// </summary>
    public enum ErrorCode {

        ER_UNKNOWN = 1,

        ER_PARAMETER = 2,

        ER_FILEIO = 3,

        ER_MEMORY = 5,

        ER_INVALIDPLANE = 6,

        ER_NOIMAGE = 16,
    }

    /// <summary>
    /// Three levels, numbered 0 through 2. The class exposes this type through its PrecisionBooster
    /// property.
    /// </summary>
    public enum PrecisionBooster {

        PRECISIONBOOSTER_OFF = 0,

        PRECISIONBOOSTER_LOW = 1,

        PRECISIONBOOSTER_HIGH = 2,
    }
    
    /// <summary>
    /// ComVisible(false) keeps these delegate types out of what is exposed to COM. They exist only
    /// for .NET subscribers.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCvShapeFinder2SearchEvents_ImageUpdatedEventHandler();
    
    /// <summary>
    /// Continue is a ref parameter, so a handler can change the flag the COM caller reads back
    /// after the event.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCvShapeFinder2SearchEvents_CVCErrorEventHandler(ErrorCode ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
}
