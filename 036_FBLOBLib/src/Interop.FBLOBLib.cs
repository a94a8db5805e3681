/*
 * Bridges the native object's connection-point events to .NET delegates.
 * _DFBlobEvents_EventProvider holds the object's IConnectionPointContainer and, on the first
 * subscription, looks up the connection point for the event interface. Each add then creates one
 * _DFBlobEvents_SinkHelper holding a single delegate, advises it on that point and keeps it, with
 * its cookie, in a shared list. Each remove unadvises the first helper holding an equal delegate;
 * when that was the last helper, it releases the connection point and drops the list, so the next
 * add initializes again. All adds and removes for the three events lock the provider instance.
 */
namespace FBLOBLib
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// One instance is advised per subscribed delegate, and each receives calls for all three event
    /// methods. Only the field set by the add accessor that created it is non-null, so it forwards
    /// exactly one event kind.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DFBlobEvents_SinkHelper : _DFBlobEvents
    {
        
        /// <summary>
        /// Assigned only by the CVCError add accessor, and only after Advise has returned.
        /// </summary>
        public _DFBlobEvents_CVCErrorEventHandler m_CVCErrorDelegate;
        
        public _DFBlobEvents_ImageUpdatedEventHandler m_ImageUpdatedDelegate;
        
        public _DFBlobEvents_BinaryImageUpdatedEventHandler m_BinaryImageUpdatedDelegate;
        
        /// <summary>
        /// Cookie returned by Advise; Unadvise needs the same value to detach this helper.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Continue is passed by ref, so a handler's change to it goes back to the native caller.
        /// </summary>
        public void CVCError(FBLOBLib.ErrorCode ErrorNumber, string ErrorString, ref bool Continue)
        {
            // A helper advised for ImageUpdated or BinaryImageUpdated also receives this call; the
            // null check makes it ignore the call.
            if ((this.m_CVCErrorDelegate != null))
            {
                this.m_CVCErrorDelegate.Invoke(ErrorNumber, ErrorString, ref Continue);
            }
        }
        
        public void ImageUpdated()
        {
            if ((this.m_ImageUpdatedDelegate != null))
            {
                this.m_ImageUpdatedDelegate.Invoke();
            }
        }
        
        public void BinaryImageUpdated()
        {
            if ((this.m_BinaryImageUpdatedDelegate != null))
            {
                this.m_BinaryImageUpdatedDelegate.Invoke();
            }
        }
        
        /// <summary>
        /// Internal, so only this assembly creates helpers. The assignments restate the default
        /// field values.
        /// </summary>
        internal _DFBlobEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_CVCErrorDelegate = null;
            this.m_ImageUpdatedDelegate = null;
            this.m_BinaryImageUpdatedDelegate = null;
        }
    }
    
    internal sealed partial class _DFBlobEvents_EventProvider : _DFBlobEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// Set once in the constructor; Init needs it non-null to find the connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Null until the first Init, and reset to null after the last helper is removed. Every
        /// remove accessor checks for that null.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null both before the first subscription and after the last removal; the add accessors
        /// use that null to decide when to run Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Called only from the add accessors while the lock is held. It also replaces the helper
        /// list, so it must not run while helpers are still recorded.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // The interface id passed to FindConnectionPoint to select which of the object's
            // connection points to use.
            System.Guid g = new System.Guid(new byte[] {
                        239,
                        119,
                        129,
                        178,
                        108,
                        76,
                        86,
                        78,
                        142,
                        23,
                        221,
                        10,
                        6,
                        241,
                        204,
                        179});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            // A fresh list is created on each Init, matching the new connection point.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Subscribing creates a new helper and advise on each call, even when the same delegate is
        /// added twice.
        /// </summary>
        public event _DFBlobEvents_CVCErrorEventHandler CVCError
        {
            add
            {
                // Locks the provider itself, so add and remove for all three events are serialized
                // against each other.
                System.Threading.Monitor.Enter(this);
                try
                {
                    // True on the first add and again after the last remove has released the
                    // point.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    FBLOBLib._DFBlobEvents_SinkHelper sinkHelper = new _DFBlobEvents_SinkHelper();
                    int cookie = 0;
                    // Advise runs before the helper is recorded. If it throws, the helper is never
                    // listed, and the finally block still releases the lock.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    // The delegate is set after Advise, so a callback arriving in between finds
                    // the field null and is dropped.
                    sinkHelper.m_CVCErrorDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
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
                    // Null when nothing was ever added or after the last helper was removed;
                    // removal is then a no-op.
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // cnt is captured before RemoveAt, but the loop breaks right after a
                        // removal, so it never reads a shifted index.
                        int cnt = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; (i < cnt); i = (i + 1))
                        {
                            FBLOBLib._DFBlobEvents_SinkHelper sinkHelper = ((FBLOBLib._DFBlobEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Delegate Equals compares target and method, so a handler added twice
                            // needs two removes, each detaching one helper.
                            if (((sinkHelper.m_CVCErrorDelegate != null) 
                                        && sinkHelper.m_CVCErrorDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // cnt counts helpers for all three events, so the connection point
                                // stays alive while any event still has a subscriber.
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                // Reached only when the removed helper was the sole entry. Nulling
                                // both fields lets the next add run Init again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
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
        /// Same pattern as CVCError, filling m_ImageUpdatedDelegate instead.
        /// </summary>
        public event _DFBlobEvents_ImageUpdatedEventHandler ImageUpdated
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    FBLOBLib._DFBlobEvents_SinkHelper sinkHelper = new _DFBlobEvents_SinkHelper();
                    int cookie = 0;
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_ImageUpdatedDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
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
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        int cnt = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; (i < cnt); i = (i + 1))
                        {
                            FBLOBLib._DFBlobEvents_SinkHelper sinkHelper = ((FBLOBLib._DFBlobEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // A helper made for another event has a null ImageUpdated field and is
                            // skipped.
                            if (((sinkHelper.m_ImageUpdatedDelegate != null) 
                                        && sinkHelper.m_ImageUpdatedDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // As above, other helpers of any event kind keep the shared
                                // connection point alive.
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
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
        /// Same pattern again, filling m_BinaryImageUpdatedDelegate.
        /// </summary>
        public event _DFBlobEvents_BinaryImageUpdatedEventHandler BinaryImageUpdated
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    FBLOBLib._DFBlobEvents_SinkHelper sinkHelper = new _DFBlobEvents_SinkHelper();
                    int cookie = 0;
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_BinaryImageUpdatedDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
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
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        int cnt = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; (i < cnt); i = (i + 1))
                        {
                            FBLOBLib._DFBlobEvents_SinkHelper sinkHelper = ((FBLOBLib._DFBlobEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Matches only helpers created by this event's add accessor.
                            if (((sinkHelper.m_BinaryImageUpdatedDelegate != null) 
                                        && sinkHelper.m_BinaryImageUpdatedDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((cnt > 1))
                                {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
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
        /// Only stores the container; no connection point is looked up until the first add. The
        /// cast throws if the object does not support IConnectionPointContainer.
        /// </summary>
        public _DFBlobEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Calls ReleaseSinks first, then tells the garbage collector to skip finalizing this
        /// instance.
        /// </summary>
        public void Dispose()
        {
            this.ReleaseSinks();
            System.GC.SuppressFinalize(this);
        }
    }
}
