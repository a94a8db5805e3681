/*
 * Connects managed event handlers to the component's COM connection point. The constructor stores
 * the object as an IConnectionPointContainer. The first add to either event calls Init, which
 * finds the connection point by interface ID and starts an empty helper list. Each add Advises its
 * own new sink helper and keeps the returned cookie; a remove Unadvises the first helper that
 * holds an equal delegate. When the last helper goes, the connection point is released and both
 * fields are reset, so a later add runs Init again; every accessor locks on the instance.
 */
namespace CVEDGELib {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    using System.Runtime.InteropServices.ComTypes;

    internal sealed partial class _DCvEdgeEvents_EventProvider :
        _DCvEdgeEvents_Event, IDisposable
    {


        /// <summary>
        /// Set by the constructor and queried by Init.
        /// </summary>
        private IConnectionPointContainer
            m_ConnectionPointContainer;
        /// <summary>
        /// One helper per add, in add order. Null before the first add and after the last helper is
        /// removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not connected; the add accessors test it to decide whether to call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        void Init()
        {
            IConnectionPoint pCP = null;

            // The event interface ID is given as 16 raw bytes; FindConnectionPoint looks up the
            // connection point for it.
            Guid g = new Guid(new byte[] {20, 29, 116, 208, 191, 89, 134, 74, 161,
                                  130, 243, 225, 235, 239, 44, 78 });
            m_ConnectionPointContainer.FindConnectionPoint(
                ref g, out pCP);
            m_ConnectionPoint = (IConnectionPoint) pCP;

            m_aEventSinkHelpers = new ArrayList();
        }

        public event _DCvEdgeEvents_ImageUpdatedEventHandler ImageUpdated
        {
            add
            {
                lock(this)
                {
                    // Connects lazily, either on the first subscription or again after the last
                    // handler was removed.
                    if (m_ConnectionPoint == null)
                        Init();

                    int cookie;

                    // A new helper per add means adding the same delegate twice yields two cookies
                    // and two sinks; each remove takes away only one.
                    _DCvEdgeEvents_SinkHelper helper =
                        new _DCvEdgeEvents_SinkHelper();
                    // Advise registers the helper as a sink and returns the cookie that Unadvise
                    // needs later.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;

                    // Only the ImageUpdated delegate is set, so this helper ignores CVCError
                    // calls.
                    helper.m_ImageUpdatedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }

            remove
            {
                lock(this)
                {
                    // Null when nothing was ever added or all handlers were removed; removing then
                    // does nothing.
                    if (m_aEventSinkHelpers != null)
                    {
                        // m is the count before removal. With one helper, m is 1, so removing it
                        // empties the list and triggers the release below.
                        int m = m_aEventSinkHelpers.Count;
                        for (int i = 0; i < m; i++ )
                        {
                            _DCvEdgeEvents_SinkHelper s =
                                (_DCvEdgeEvents_SinkHelper)
                                m_aEventSinkHelpers[i];

                            // Delegate equality compares target and method, so a separate but
                            // equivalent delegate instance matches.
                            if ((s.m_ImageUpdatedDelegate != null) &&
                                 s.m_ImageUpdatedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(s.m_dwCookie);

                                if (m <= 1)
                                {
                                    Marshal.ReleaseComObject(
                                        m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Stop at the first match: RemoveAt has shifted the list, and an
                                // equal delegate added twice needs two removes.
                                break;
                            }
                        }
                    }
                }
            }
        }

        public event _DCvEdgeEvents_CVCErrorEventHandler CVCError
        {
            add
            {
                lock(this)
                {
                    // Both events share one connection point and one helper list, so either event
                    // can trigger Init.
                    if (m_ConnectionPoint == null)
                        Init();

                    int cookie;

                    _DCvEdgeEvents_SinkHelper helper =
                        new _DCvEdgeEvents_SinkHelper();
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;

                    // Only the CVCError delegate is set, so this helper ignores ImageUpdated
                    // calls.
                    helper.m_CVCErrorDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }

            remove
            {
                lock(this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int m = m_aEventSinkHelpers.Count;
                        for (int i = 0; i < m; i++ )
                        {
                            _DCvEdgeEvents_SinkHelper s =
                                (_DCvEdgeEvents_SinkHelper)
                                m_aEventSinkHelpers[i];

                            if ((s.m_CVCErrorDelegate != null) &&
                                 s.m_CVCErrorDelegate.Equals(value))
                            {
                                // Because the list is shared, removing the last CVCError handler
                                // while an ImageUpdated helper remains leaves m at 2 or more. The
                                // connection therefore stays open.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(s.m_dwCookie);

                                if (m <= 1)
                                {
                                    Marshal.ReleaseComObject(
                                        m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if obj is not an IConnectionPointContainer.
        /// </summary>
        public _DCvEdgeEvents_EventProvider(Object obj)
        {
            m_ConnectionPointContainer =
                (IConnectionPointContainer) obj;
        }

        public void Dispose()
        {
            // ReleaseSinks runs first; GC.SuppressFinalize then tells the runtime not to run a
            // finalizer for this instance.
            ReleaseSinks();
            GC.SuppressFinalize(this);
        }
    }

}
