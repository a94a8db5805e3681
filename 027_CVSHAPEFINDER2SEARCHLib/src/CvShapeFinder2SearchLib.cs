namespace CVSHAPEFINDER2SEARCHLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DCvShapeFinder2SearchEvents_SinkHelper : _DCvShapeFinder2SearchEvents {
        
        /// <summary>
        /// A helper carries only one of the two delegates. The other stays null, so that event is
        /// ignored by this helper.
        /// </summary>
        public _DCvShapeFinder2SearchEvents_ImageUpdatedEventHandler m_ImageUpdatedDelegate;
        
        public _DCvShapeFinder2SearchEvents_CVCErrorEventHandler m_CVCErrorDelegate;
        
        public int m_dwCookie;
        
        /// <summary>
        /// A cookie of 0 stands until Advise assigns the real one in the add methods.
        /// </summary>
        internal _DCvShapeFinder2SearchEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_ImageUpdatedDelegate = null;
            this.m_CVCErrorDelegate = null;
        }
        
        public void ImageUpdated() {
            if ((this.m_ImageUpdatedDelegate != null)) {
                this.m_ImageUpdatedDelegate();
            }
        }
        
        /// <summary>
        /// continueProcessing is passed by ref so a handler's choice goes back to the component.
        /// With no handler attached, the value the component passed in is left as it was.
        /// </summary>
        public void CVCError(ErrorCode errorCode, string errorString, ref bool continueProcessing) {
            if ((this.m_CVCErrorDelegate != null)) {
                this.m_CVCErrorDelegate(errorCode, errorString, ref continueProcessing);
            }
        }
    }
    
    internal sealed partial class _DCvShapeFinder2SearchEvents_EventProvider : _DCvShapeFinder2SearchEvents_Event, System.IDisposable {
        
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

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
            // The container is asked for the connection point of the outgoing interface identified
            // by g. The result is cast and kept for Advise and Unadvise.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public void add_ImageUpdated(_DCvShapeFinder2SearchEvents_ImageUpdatedEventHandler handler) {
            // Locking on this instance makes add and remove run one at a time, so Init, the helper
            // list and the connection point always change together.
            lock(this) {
                // The lookup is lazy. It runs on the first subscription and again after the last
                // subscription has been removed.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DCvShapeFinder2SearchEvents_SinkHelper helper = new _DCvShapeFinder2SearchEvents_SinkHelper();
                int cookie = 0;
                // Each handler gets its own sink object and its own Advise cookie. The cookie
                // stored on the helper is the only way to Unadvise that sink later.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_ImageUpdatedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
        }
        
        public void remove_ImageUpdated(_DCvShapeFinder2SearchEvents_ImageUpdatedEventHandler handler) {
            lock(this) {
                // A null list means no handler was ever added, or all have been removed, so there
                // is nothing to detach.
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperIndex = 0;
                    int count = this.m_aEventSinkHelpers.Count;
                    for (
                    ; (helperIndex < count); 
                    helperIndex = (helperIndex + 1)) {
                        _DCvShapeFinder2SearchEvents_SinkHelper helper = ((_DCvShapeFinder2SearchEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        if (((helper.m_ImageUpdatedDelegate != null) 
                            && helper.m_ImageUpdatedDelegate.Equals(handler))) {
                            // Only the first helper holding an equal delegate is detached, and the
                            // break stops the loop from indexing into the shortened list. A
                            // handler added twice therefore needs two removes.
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was read before RemoveAt, so 1 means the list has just become
                            // empty. The connection point is then released and both fields are
                            // nulled, so the next add goes through Init again and looks the
                            // connection point up afresh.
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
        
        public void add_CVCError(_DCvShapeFinder2SearchEvents_CVCErrorEventHandler handler) {
            lock(this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DCvShapeFinder2SearchEvents_SinkHelper helper = new _DCvShapeFinder2SearchEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_CVCErrorDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
        }
        
        public void remove_CVCError(_DCvShapeFinder2SearchEvents_CVCErrorEventHandler handler) {
            lock(this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperIndex = 0;
                    int count = this.m_aEventSinkHelpers.Count;
                    for (
                    ; (helperIndex < count); 
                    helperIndex = (helperIndex + 1)) {
                        _DCvShapeFinder2SearchEvents_SinkHelper helper = ((_DCvShapeFinder2SearchEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        if (((helper.m_CVCErrorDelegate != null) 
                            && helper.m_CVCErrorDelegate.Equals(handler))) {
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
        
        /// <summary>
        /// Only the container is stored here. No connection is made until the first handler is
        /// added.
        /// </summary>
        public _DCvShapeFinder2SearchEvents_EventProvider(object pContainer) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// ComSourceInterfaces ties the class's events to _DCvShapeFinder2SearchEvents. The double
    /// terminator ends the list of source interface names.
    /// </summary>
    [
    TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [Guid("C8735067-7744-45C1-B219-E5AA80150682")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("CVSHAPEFINDER2SEARCHLib._DCvShapeFinder2SearchEvents\0\0")]
    [ComImport()]
public class CvShapeFinder2SearchClass : _DCvShapeFinder2Search, CvShapeFinder2Search, _DCvShapeFinder2SearchEvents_Event {
        
        /// <summary>
        /// With PreserveSig, the method's result is the return value itself. It is not converted
        /// into an exception.
        /// </summary>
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

    [Guid("B63EA504-3A88-4310-8B1B-CD5F13A332E4")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport()]
public interface _DCvShapeFinder2Search {

        /// <summary>
        /// The DispIds here must match the class members above, because calls through IDispatch are
        /// routed by id, not by name.
        /// </summary>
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

    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("2AF35B25-C2EC-4E18-B3A2-72385F3713A9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport()]
public interface _DCvShapeFinder2SearchEvents {

        /// <summary>
        /// The dispatch ids 1 and 2 are what the component uses to fire these events to the sink
        /// helper.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void ImageUpdated();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void CVCError(ErrorCode ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
    }

    /// <summary>
    /// These values are the component's own codes and must not be renumbered. Numbers that are not
    /// listed, such as 4, have no named member.
    /// </summary>
    public enum ErrorCode {

        ER_UNKNOWN = 1,

        ER_PARAMETER = 2,

        ER_FILEIO = 3,

        ER_MEMORY = 5,

        ER_INVALIDPLANE = 6,

        ER_NOIMAGE = 16,
    }

    public enum PrecisionBooster {

        PRECISIONBOOSTER_OFF = 0,

        PRECISIONBOOSTER_LOW = 1,

        PRECISIONBOOSTER_HIGH = 2,
    }
    
    /// <summary>
    /// ComVisible(false) keeps these delegate types from being exported to COM. They are used only
    /// on the .NET side of the event bridge.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCvShapeFinder2SearchEvents_ImageUpdatedEventHandler();
    
    [ComVisible(false)]
    public delegate void _DCvShapeFinder2SearchEvents_CVCErrorEventHandler(ErrorCode ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
}
