/*
 * Exposes a COM thresholding component to .NET. ThresholdingClass is the imported class: its
 * Execute is reached through _DThresholding, and its ImageUpdated and CVCError events come from
 * the source interface _DThresholdingEvents. Subscribing through the event provider does several
 * things: it looks up the container's connection point on first use, creates a fresh sink helper,
 * advises the connection point with that helper, and stores the helper, carrying its cookie, in a
 * list. When the COM object calls the helper, the helper forwards the call to its stored delegate.
 * Unsubscribing finds a helper by delegate equality and unadvises it by cookie; when it was the
 * last helper counted, the provider also releases the connection point, so the next subscription
 * starts over. ErrorCode is the error number carried by CVCError.
 */
namespace ThresholdingLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Receives calls from the COM connection point for a single subscription. Each add accessor
    /// sets only one of the two delegate fields, so the other field stays null and this helper
    /// ignores that event.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DThresholdingEvents_SinkHelper : _DThresholdingEvents
    {
        public _DThresholdingEvents_ImageUpdatedEventHandler m_ImageUpdatedDelegate = null;
        public _DThresholdingEvents_CVCErrorEventHandler m_CVCErrorDelegate = null;
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this helper; the remove accessors pass it
        /// to Unadvise so that exactly this sink is detached, and it stays zero until the add
        /// accessor stores the real value.
        /// </summary>
        public int m_dwCookie = 0;

        /// <summary>
        /// Internal, so only code in this assembly, such as the provider's add accessors, can
        /// create helpers.
        /// </summary>
        internal _DThresholdingEvents_SinkHelper()
        {
        }

        /// <summary>
        /// Called when the COM object fires ImageUpdated; in a helper created for CVCError no
        /// delegate is stored here, so the call does nothing.
        /// </summary>
        public void ImageUpdated()
        {
            if (m_ImageUpdatedDelegate != null)
            {
                m_ImageUpdatedDelegate();
                return;
            }
        }

        /// <summary>
        /// The flag goes to the handler by reference, so a change the handler makes to
        /// continueProcessing flows back to the COM caller; with no delegate stored, the flag is
        /// left as the caller passed it.
        /// </summary>
        public void CVCError(ErrorCode errorNumber, string errorString, ref bool continueProcessing)
        {
            if (m_CVCErrorDelegate != null)
            {
                m_CVCErrorDelegate(errorNumber, errorString, ref continueProcessing);
                return;
            }
        }

    }

    [ComVisible(false)]
    public delegate void _DThresholdingEvents_ImageUpdatedEventHandler();

    /// <summary>
    /// ErrorString is marshaled as a BSTR and Continue is passed by reference, matching the event
    /// interface method, so a handler's write to Continue reaches the event source.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DThresholdingEvents_CVCErrorEventHandler(ErrorCode ErrorNumber, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);

    internal sealed partial class _DThresholdingEvents_EventProvider : _DThresholdingEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor from the object passed in; Init asks it for the connection
        /// point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per successful subscription, across both events; it is null until
        /// the first add and is set back to null when the last counted helper is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not connected; the add accessors test it to decide whether Init must run
        /// first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Finds the connection point for the event interface identified by the byte array below
        /// and starts an empty helper list; the add accessors call it under the lock, and only
        /// while m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tP = null;
            Guid tmpRiid = new Guid(new byte[] {
                                                62,
                                                235,
                                                byte.Parse("252"),
                                                235,
                                                129,
                                                63,
                                                130,
                                                72,
                                                190,
                                                89,
                                                89,
                                                39,
                                                byte.Parse("255"),
                                                13,
                                                139,
                                                83});
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpRiid, out tP);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tP;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public event _DThresholdingEvents_ImageUpdatedEventHandler ImageUpdated
        {
            add
            {
                // Locks on the provider itself, the same lock the CVCError accessors take, so
                // subscriptions and removals for either event cannot interleave with Init or with
                // changes to the shared list.
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                
                    // Each subscription gets a new helper, so adding the same delegate twice gives
                    // two sinks, each advised with its own cookie.
                    _DThresholdingEvents_SinkHelper tmpSinkHelper = new _DThresholdingEvents_SinkHelper();
                    int tmpCookie;
                    // Advise runs before the helper is stored; if Advise throws, the list is left
                    // unchanged and the finally block still releases the lock.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_ImageUpdatedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }

            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // A removal before any add, or after the last helper was released, finds a
                    // null list and does nothing.
                    if (m_aEventSinkHelpers != null)
                    {
                        int tmpCount = m_aEventSinkHelpers.Count;
                        // Scans in insertion order and stops at the first helper whose
                        // ImageUpdated delegate equals the given one, so a delegate that was added
                        // twice needs two removals; the null test skips helpers that only hold a
                        // CVCError delegate.
                        for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                        {
                            _DThresholdingEvents_SinkHelper tmpSinkHelper = (ThresholdingLib._DThresholdingEvents_SinkHelper)m_aEventSinkHelpers[tmpIndex];
                            if ((tmpSinkHelper.m_ImageUpdatedDelegate != null) && (tmpSinkHelper.m_ImageUpdatedDelegate.Equals(value)))
                            {
                                // The helper leaves the list before Unadvise, and the break right
                                // after stops the loop from indexing past the shortened list.
                                m_aEventSinkHelpers.RemoveAt(tmpIndex);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // tmpCount is the size before removal, so this branch runs only
                                // when the removed helper was the only one, whichever event it
                                // served. For example, with one ImageUpdated handler and one
                                // CVCError handler, the first removal sees tmpCount 2 and keeps
                                // the connection point.
                                if (tmpCount <= 1)
                                {
                                    // Releases the runtime wrapper for the connection point and
                                    // clears both fields, so the next add calls Init again.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                             
                                break;
                            } 
                        }
                    } 
                
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        /// <summary>
        /// Same scheme as ImageUpdated, sharing the lock, the connection point and the helper list,
        /// but it stores and matches m_CVCErrorDelegate instead.
        /// </summary>
        public event _DThresholdingEvents_CVCErrorEventHandler CVCError
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                
                    _DThresholdingEvents_SinkHelper tmpSinkHelper = new _DThresholdingEvents_SinkHelper();
                    int tmpCookie;
                    m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_CVCErrorDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }

            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int tmpCount = m_aEventSinkHelpers.Count;
                        for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                        {
                            _DThresholdingEvents_SinkHelper tmpSinkHelper = (ThresholdingLib._DThresholdingEvents_SinkHelper)m_aEventSinkHelpers[tmpIndex];
                            // A helper added for ImageUpdated has a null CVCError delegate, so
                            // removing a CVCError handler can never detach an ImageUpdated sink,
                            // even if the two delegates are equal.
                            if ((tmpSinkHelper.m_CVCErrorDelegate != null) && (tmpSinkHelper.m_CVCErrorDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(tmpIndex);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // As in the ImageUpdated remover, the count taken before RemoveAt
                                // decides whether this was the last helper for both events
                                // together.
                                if (tmpCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                             
                                break;
                            } 
                        }
                    } 
                
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        /// <summary>
        /// The cast requires the container to implement IConnectionPointContainer and throws
        /// InvalidCastException otherwise; nothing else is set up until the first subscription runs
        /// Init.
        /// </summary>
        public _DThresholdingEvents_EventProvider(object container)
            : base()
        {
            this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        /// <summary>
        /// If ReleaseSinks throws, GC.SuppressFinalize is skipped and a finalizer for this object,
        /// if any, can still run.
        /// </summary>
        public void Dispose()
        {
            ReleaseSinks();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// An imported COM class: creating it with new asks COM for the class with this GUID, and
    /// ComSourceInterfaces names _DThresholdingEvents as the interface its events are raised
    /// through.
    /// </summary>
    [Guid("7D160866-ACC3-401F-B1FC-0F1B18B0BB31")]
    [ComSourceInterfaces("ThresholdingLib._DThresholdingEvents\x0\x0")]
    [TypeLibType(34)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class ThresholdingClass : _DThresholding, Thresholding, _DThresholdingEvents_Event
    {
        public virtual extern event _DThresholdingEvents_ImageUpdatedEventHandler ImageUpdated;
        public virtual extern event _DThresholdingEvents_CVCErrorEventHandler CVCError;

        /// <summary>
        /// Shares dispatch id 16 with _DThresholding.Execute, so a call on the class and a call
        /// through the interface reach the same COM member; PreserveSig returns the bool directly
        /// instead of turning a failure result into an exception.
        /// </summary>
        [DispId(16)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern  bool Execute();

    }

    [Guid("EC9C01C4-363A-4D40-9DEA-9082FB50E6DA")]
    [InterfaceType(2)]
    [ComImport()]
    [TypeLibType(4096)]
    public interface _DThresholding
    {
        [DispId(16)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool Execute();
    }

    /// <summary>
    /// The COM object picks which sink method to call by dispatch ids 1 and 2, so these must stay
    /// in step with the component for ImageUpdated and CVCError to reach the right helper method.
    /// </summary>
    [InterfaceType(2)]
    [Guid("EBFCEB3E-3F81-4882-BE59-5927FF0D8B53")]
    [TypeLibType(4096)]
    [ComImport()]
    public interface _DThresholdingEvents
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ImageUpdated();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CVCError(
            [In] ErrorCode ErrorNumber
            , [In, MarshalAs(UnmanagedType.BStr)] string ErrorString
            , [In][Out] ref bool Continue);
    }

    /// <summary>
    /// Members after CVC_E_ERROR have no explicit number and count up from it, so CVC_E_PARAMETER
    /// is 2, CVC_E_FILEIO is 3 and CVC_E_TIMEOUT is 4; inserting or reordering a member shifts
    /// every later value that the CVCError event carries.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_OK = 0,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_ERROR = 1,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_PARAMETER,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_FILEIO,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_TIMEOUT,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_MEMORY,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_INVALIDPLANE,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_UNSUPPORTEDDATATYPE,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_INVALIDCAMERAPORT,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_BOARDSELECT,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_INVALIDTRIGGERMODE,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_PROPERTYREAD,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_PROPERTYWRITE,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_INVALIDPORT,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_PORTREAD,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_PORTWRITE,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOIMAGE,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOINTERFACE,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_BUSY,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOTSUPPORTED,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_GRABABORTED,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOPIXELLIST,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOTENOUGHDATA,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOTRANSFORMATION,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_LINEAR_ONLY,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_DIVISIONBYZERO,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_INVALIDDIMENSION,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_INVALIDCOLORMODEL,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_INVALIDDATATYPE,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_WRONGOBJECT,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOTREADY,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOANGLE,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOVECTOR2D,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOLINE2D,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_VECTOR2D_ZERO_LENGTH,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_VECTORS_IDENTICAL,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_LINE2D_VERTICAL,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_LINE2D_HORIZONTAL,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOARGUMENT,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_LINE2D_UNDEFINED,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOINTERSECTION,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOCLIPPING,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOTENOUGHLINES,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_OVERFLOW,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOCIRCLE,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_ACCESS,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_NOTPRESENT,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        CVC_E_UNSUPPORTEDFEATURE,
    }

    /// <summary>
    /// Numbered explicitly from 0 for TH_Less to 4 for TH_Greater, so reordering the members leaves
    /// their integer values unchanged.
    /// </summary>
    public enum TComparisonMode
    {
        /// <summary>
        ///An enumeration value|
        /// </summary>
        TH_Less = 0,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        TH_LessOrEqual = 1,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        TH_Equal = 2,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        TH_GreaterOrEqual = 3,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        TH_Greater = 4,
    }

    /// <summary>
    /// TM_Constant, TM_Dynamic and TM_Image are fixed at 0, 1 and 2; casting any other integer to
    /// this type still compiles but matches no named member.
    /// </summary>
    public enum TThresholdingMode
    {
        /// <summary>
        ///An enumeration value|
        /// </summary>
        TM_Constant = 0,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        TM_Dynamic = 1,

        /// <summary>
        ///An enumeration value|
        /// </summary>
        TM_Image = 2,
    }
}
