/*
 * Bridges .NET event subscription to a COM connection point. Each handler added to CVCError gets
 * its own sink helper registered with Advise, and the returned cookie is kept so remove can
 * Unadvise exactly that helper. The connection point is looked up lazily on the first add. It is
 * released when the last helper is removed, after which the next add looks it up again. Add and
 * remove both lock on the provider itself, so they run one at a time.
 */
namespace CVCDRAWGRAPHLib
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class _DCVCDrawGraphEvents_EventProvider : _DCVCDrawGraphEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor; Init asks it for the connection point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One sink helper per add. It is null before the first Init and again after the last
        /// remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add and after the last remove; add tests it to decide whether Init
        /// must run.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint point = null;
            // The Guid built from this byte table selects which connection point
            // FindConnectionPoint returns.
            Guid guid = new Guid(new byte[] { 0x24, 0x21, 0x70, 230, 0xfe, 0xe4, 210, 0x11, 180, 0x1a, 0x44, 0x45, 0x53, 0x54, 0, 0 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out point);
            this.m_ConnectionPoint = point;
            // A fresh list is created on every Init. Init only runs when the connection point is
            // null, which is also when the list has been discarded.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public event _DCVCDrawGraphEvents_CVCErrorEventHandler CVCError
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _DCVCDrawGraphEvents_SinkHelper helper = new _DCVCDrawGraphEvents_SinkHelper();
                    int pdwCookie = 0;
                    // Advise registers this helper as a sink; the cookie is kept so remove can
                    // Unadvise this one registration.
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    // The delegate is set after Advise. SinkHelper.CVCError checks for null, so a
                    // callback arriving before this line does nothing.
                    helper.m_CVCErrorDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        // Only the first helper whose delegate equals value is removed, then the
                        // loop breaks, so RemoveAt shifting later indexes cannot skip an entry. If
                        // the same delegate was added twice, each remove drops one registration.
                        for (int i = 0; i < count; i++)
                        {
                            _DCVCDrawGraphEvents_SinkHelper helper = (_DCVCDrawGraphEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_CVCErrorDelegate != null) && helper.m_CVCErrorDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count was taken before RemoveAt, so count <= 1 means the list is
                                // now empty. For example, with two helpers, removing one sees
                                // count 2 and keeps the connection point; removing the last sees
                                // count 1 and releases it.
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Hands cleanup to ReleaseSinks, then stops the finalizer from running for this object.
        /// </summary>
        public void Dispose()
        {
            this.ReleaseSinks();
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// The cast throws InvalidCastException if container does not implement
        /// IConnectionPointContainer. No connection point is looked up until the first add.
        /// </summary>
        public _DCVCDrawGraphEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }
    }
}
