/*
 * Connects .NET events to a COM object's connection-point events. The constructor keeps the source
 * object as an IConnectionPointContainer. The first handler added to any event makes Init look up
 * the connection point for one fixed interface id and start an empty helper list. Each add
 * accessor advises a new sink helper that carries only that handler, stores the cookie the source
 * returns, and appends the helper to the list that all thirty events share. A remove accessor
 * finds the first helper whose field for that event equals the handler and unadvises it by its
 * cookie; if it was the only helper left, the connection point is released and both fields are
 * cleared, so the next add starts over. All accessors lock on the provider instance, and Dispose
 * calls ReleaseSinks before it suppresses finalization.
 */
namespace CVDISPLAYLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;

    internal sealed partial class _DCVdisplayEvents_EventProvider : _DCVdisplayEvents_Event, IDisposable
    {
        /// <summary>
        /// Set by the constructor. Init asks it for the connection point whenever an add finds
        /// m_ConnectionPoint null, so it has to outlive any release of the connection point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds the sink helpers currently advised, for all thirty events below together. It is
        /// null before the first add and again after the last helper is removed, so a non-null list
        /// means Init has run and found a connection point.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// The source's connection point for the event interface. Add accessors test it for null to
        /// decide whether Init must run, and the release path in the remove accessors sets it back
        /// to null.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Called only from add accessors, with the lock held and m_ConnectionPoint null. It asks
        /// the container for the connection point of the fixed interface id and then starts a new,
        /// empty helper list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            // The id is built from its int, two short and eight byte parts, and it goes into a
            // local because FindConnectionPoint takes it by ref.
            Guid tmpIID = new Guid(0x289a0005, 0x32dd, 0x11d3, 0x98, 0xf3, 0, 0x60, 0x08, 0x2c, 0x35, 0xe6);
            // If the source has no connection point for this id, the interop call throws.
            // m_ConnectionPoint then stays null and no list is created, so the add that called
            // Init fails and the next add tries the lookup again.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            // Stored only after the lookup has succeeded, so a failed lookup leaves the provider
            // exactly as it was.
            m_ConnectionPoint = tmpConnectionPoint;
            // Created after the connection point is stored, which is why a non-null list implies a
            // found connection point. The calling add appends the first helper right away.
            m_aEventSinkHelpers = new ArrayList();
        }
        /// <summary>
        /// This event and the twenty-nine that follow share the same add and remove pair. They
        /// differ only in which delegate field of the helper is written and compared; here it is
        /// m_ImageUpdatedDelegate.
        /// </summary>
        public event _DCVdisplayEvents_ImageUpdatedEventHandler ImageUpdated
        {
            add
            {
                // The lock is taken on the provider itself. Adds and removes for all thirty events
                // therefore run one at a time, and they also wait for any other code that locks
                // this same instance.
                lock (this)
                {
                    // A null connection point means either the very first add or the first add
                    // after the last handler of any event was removed. Init runs in both cases.
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    // Each add gets a new helper, so each handler has its own registration and
                    // cookie. That is what lets a remove end exactly one of them.
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    // Advise registers the helper as a sink with the source and returns a cookie
                    // that names this registration. If it throws, no helper is listed and no
                    // cookie is kept, but a successful Init just before it stays in effect.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    // The cookie is the only handle Unadvise accepts later, so it is stored on the
                    // helper that remove will find by its delegate.
                    helper.m_dwCookie = cookie;
                    // Every add creates a separate helper and a separate advise on the source, even
                    // for a delegate that was already added. Adding the same handler twice makes it
                    // run twice, and each remove call takes away one of them. A null value is advised and
                    // stored too, but no remove call can match it later.
                    helper.m_ImageUpdatedDelegate = value;
                    // The helper joins the list only after Advise has succeeded, so every listed
                    // helper holds a cookie from a successful Advise.
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    // A null list means no handler of any event is attached, which includes the
                    // state before the first add. Removing in that state does nothing.
                    if (m_aEventSinkHelpers == null) return;
                    // The count is read before any removal. A value of 1 means the helper matched
                    // below is the last one across all events, not only the last one for this
                    // event.
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        // Only add accessors put items into this list, and each adds a
                        // _DCVdisplayEvents_SinkHelper, so this cast holds for every entry.
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // Each helper carries exactly one delegate, set by the add method of its own
                        // event, so the null check skips helpers that belong to other events. Delegate
                        // Equals compares target and method, so a new delegate instance built from the
                        // same method and object still matches. Removing a null value matches nothing and
                        // does nothing.
                        if ((null != helper.m_ImageUpdatedDelegate) && (helper.m_ImageUpdatedDelegate.Equals(value)))
                        {
                            // RemoveAt comes before Unadvise. If Unadvise throws, the helper is
                            // already out of the list and the release step below is skipped.
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: with one ImageUpdated handler and one Click handler
                            // attached, cnt is 2 here and nothing is released. Removing the Click
                            // handler afterwards sees cnt 1 and releases.
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                // ReleaseComObject drops the runtime wrapper's reference to the
                                // connection point. The container is still held in
                                // m_ConnectionPointContainer for a later Init.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // Clearing the list as well makes later removes return at the null
                                // check until an add runs Init again.
                                m_aEventSinkHelpers = null;
                            }
                            // Only the first match is removed per call. cnt is stale once RemoveAt
                            // has shortened the list, so the loop has to stop here and not keep
                            // indexing.
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handlers for AreaDrag are kept in the m_AreaDragDelegate field of their own helper.
        /// Apart from that field, both accessors follow ImageUpdated step for step.
        /// </summary>
        public event _DCVdisplayEvents_AreaDragEventHandler AreaDrag
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_AreaDragDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    // The list can exist and still be empty, when Init ran but the Advise right
                    // after it threw. cnt is then 0, the loop body never runs and nothing is
                    // released.
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_AreaDragDelegate) && (helper.m_AreaDragDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses m_AreaDragedDelegate, a different field from the one AreaDrag writes, so handlers
        /// of these two similarly named events are stored and matched apart.
        /// </summary>
        public event _DCVdisplayEvents_AreaDragedEventHandler AreaDraged
        {
            add
            {
                // The lock is held across Init and Advise, so a second thread adding a handler
                // waits until this helper has its cookie and is in the list.
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_AreaDragedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // For a multicast value, Equals compares whole invocation lists. A
                        // combined delegate that was added is removed only by an equal combined
                        // delegate, not by one of its parts.
                        if ((null != helper.m_AreaDragedDelegate) && (helper.m_AreaDragedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// RectDrag handlers go into m_RectDragDelegate; the rest of the pair matches the events
        /// above.
        /// </summary>
        public event _DCVdisplayEvents_RectDragEventHandler RectDrag
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    // Advise puts the helper among the connection point's sinks for the whole
                    // event interface. Setting m_RectDragDelegate next is what ties this helper to
                    // RectDrag inside this provider.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_RectDragDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // The scan starts at index 0. When the same handler was added more than
                        // once, the registration made earliest is the one that ends first.
                        if ((null != helper.m_RectDragDelegate) && (helper.m_RectDragDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// RectDraged handlers go into m_RectDragedDelegate, apart from those of RectDrag.
        /// </summary>
        public event _DCVdisplayEvents_RectDragedEventHandler RectDraged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // Init is reached from here only while no handler of any event is
                        // attached, because the remove accessors clear the connection point only
                        // when the last helper goes.
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_RectDragedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_RectDragedDelegate) && (helper.m_RectDragedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: adding a RectDraged handler and then a MouseMove handler
                            // gives two helpers. Removing the RectDraged one sees cnt 2 and keeps
                            // the connection point; removing the MouseMove one later sees cnt 1
                            // and releases it.
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// CSChanged uses m_CSChangedDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_CSChangedEventHandler CSChanged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // The cookie is stored before the delegate, and the helper is listed last. A
                    // helper in the list therefore holds both a cookie and the handler it was
                    // advised for.
                    helper.m_CSChangedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_CSChangedDelegate) && (helper.m_CSChangedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            // Unadvise gets the cookie from the add that created this helper, so
                            // only that one registration ends. Other CSChanged handlers keep
                            // theirs.
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// CSClicked uses m_CSClickedDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_CSClickedEventHandler CSClicked
        {
            add
            {
                lock (this)
                {
                    // After the last handler of every event has been removed, this test is true
                    // again. Init then asks the same container for the connection point once more
                    // and starts a new list.
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_CSClickedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    // A second remove of a handler that was added once finds either a null list,
                    // if the first removal released everything, or no matching helper. Either way
                    // it returns without any change.
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_CSClickedDelegate) && (helper.m_CSClickedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// EndDraw uses m_EndDrawDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_EndDrawEventHandler EndDraw
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    // The connection point keeps this helper registered as a sink until Unadvise
                    // is called with the cookie returned here.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_EndDrawDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    // The scan covers the helpers of all events. With n handlers attached in
                    // total, a removal checks up to n entries before it finds a match or gives up.
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_EndDrawDelegate) && (helper.m_EndDrawDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// LabelClicked uses m_LabelClickedDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_LabelClickedEventHandler LabelClicked
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // If Init throws because the lookup failed, the exception leaves this
                        // accessor before any helper is made. The lock statement releases the
                        // monitor as it unwinds.
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_LabelClickedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_LabelClickedDelegate) && (helper.m_LabelClickedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            // A helper matched here is gone from the list for good. Adding the
                            // same handler again creates and advises a new helper with a new
                            // cookie.
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Click uses m_ClickDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_ClickEventHandler Click
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // One handler on Click and another on DblClick give two helpers in the shared
                    // list. They are advised separately, and this accessor fills in only the Click
                    // field of its own helper.
                    helper.m_ClickDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_ClickDelegate) && (helper.m_ClickDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // cnt counts helpers of every event. Removing the last Click handler
                            // keeps the connection point while a handler of any other event is
                            // still attached.
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// DblClick uses m_DblClickDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_DblClickEventHandler DblClick
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // Whenever Init runs from an add, the code above has left the list null:
                        // it is null at the start and after a release, and a failed lookup never
                        // creates one. Starting a new list here therefore drops no helpers.
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_DblClickDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // Removing a DblClick handler that was never added scans the whole list,
                        // matches nothing, and leaves every cookie and the connection point
                        // untouched.
                        if ((null != helper.m_DblClickDelegate) && (helper.m_DblClickDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// KeyDown uses m_KeyDownDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_KeyDownEventHandler KeyDown
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    // cookie is an out variable that Advise must assign before it is copied to the
                    // helper. If Advise throws, the copy never happens.
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_KeyDownDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_KeyDownDelegate) && (helper.m_KeyDownDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // When cnt is 1 here, the helper just removed was the only one in the
                            // list. After RemoveAt the list is empty, so it can be dropped
                            // together with the connection point.
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// KeyPress uses m_KeyPressDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_KeyPressEventHandler KeyPress
        {
            add
            {
                // The lock is on this instance, not on a private object. Code outside the class
                // that locks the same provider also blocks KeyPress subscription until it lets go.
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_KeyPressDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // RemoveAt shifts the later entries down one place but keeps their order,
                        // so the list stays in the order in which the remaining handlers were
                        // added.
                        if ((null != helper.m_KeyPressDelegate) && (helper.m_KeyPressDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// KeyUp uses m_KeyUpDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_KeyUpEventHandler KeyUp
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    // Advise and Add run inside the same lock. Two threads adding KeyUp handlers
                    // at the same time therefore get separate cookies and separate list entries.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_KeyUpDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_KeyUpDelegate) && (helper.m_KeyUpDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            // Unadvise is issued while the lock is still held. No add on another
                            // thread can run Init or Advise between this removal and the release
                            // check below.
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// MouseDown uses m_MouseDownDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_MouseDownEventHandler MouseDown
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // Only the add that finds the connection point null pays for the
                        // FindConnectionPoint call. Later adds reuse the stored connection point
                        // until it is released.
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_MouseDownDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_MouseDownDelegate) && (helper.m_MouseDownDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: three helpers in the list give cnt 3 here. The matched
                            // helper is unadvised, but the connection point and the list stay;
                            // only a removal that sees cnt 1 clears them.
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// MouseUp uses m_MouseUpDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_MouseUpEventHandler MouseUp
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // The MouseUp field is set on a new helper. The same handler method added to
                    // MouseDown would sit in a different helper with its own cookie.
                    helper.m_MouseUpDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_MouseUpDelegate) && (helper.m_MouseUpDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The release branch runs after Unadvise, so the connection point is
                            // still held when the last cookie is handed back to it.
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// LabelDrag uses m_LabelDragDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_LabelDragEventHandler LabelDrag
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // If Init succeeds but the Advise after it throws, the connection point
                        // and an empty list stay set. The next add then skips Init and tries only
                        // Advise again.
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_LabelDragDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // Removal is matched on the delegate alone. The cookie is read from the
                        // helper only after it has been chosen.
                        if ((null != helper.m_LabelDragDelegate) && (helper.m_LabelDragDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// LabelDraged uses m_LabelDragedDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_LabelDragedEventHandler LabelDraged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    // Adding n LabelDraged handlers makes n Advise calls and n list entries;
                    // nothing here merges them into one registration.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_LabelDragedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    // The null check must come before Count is read, because the list is null both
                    // before the first add and after the last removal.
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_LabelDragedDelegate) && (helper.m_LabelDragedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// UserObjectClick uses m_UserObjectClickDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_UserObjectClickEventHandler UserObjectClick
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // Init runs under the same lock as Advise. Two threads that both reach
                        // this test cannot both run Init; the second one sees the connection point
                        // the first one stored.
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_UserObjectClickDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_UserObjectClickDelegate) && (helper.m_UserObjectClickDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                // ReleaseComObject runs only on this branch, after the final
                                // Unadvise. While any helper of any event remains, the wrapper is
                                // kept for that helper's later Unadvise.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// UserObjectDrag uses m_UserObjectDragDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_UserObjectDragEventHandler UserObjectDrag
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // UserObjectDrag and UserObjectDraged write different fields. Adding one
                    // handler method to both events creates two helpers and two registrations at
                    // the source.
                    helper.m_UserObjectDragDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_UserObjectDragDelegate) && (helper.m_UserObjectDragDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                // Because the scan stops at the first match, a UserObjectDrag
                                // remove makes at most one Unadvise call and at most one release.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// UserObjectDraged uses m_UserObjectDragedDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_UserObjectDragedEventHandler UserObjectDraged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // Whichever event is subscribed first triggers Init. The provider does not
                        // need UserObjectDraged, or any other particular event, to be added first.
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_UserObjectDragedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // A remove for UserObjectDraged changes only the list entry and the one
                        // registration it ends. Handlers attached to other events keep their own
                        // helpers and cookies.
                        if ((null != helper.m_UserObjectDragedDelegate) && (helper.m_UserObjectDragedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// MouseMove uses m_MouseMoveDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_MouseMoveEventHandler MouseMove
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    // Advise is a call into the source object made while the lock is held. Any
                    // other add or remove on this provider waits for it to return.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_MouseMoveDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // The list mixes MouseMove entries with those of other events. Where a
                        // match sits depends on when its handler was added relative to handlers of
                        // every event.
                        if ((null != helper.m_MouseMoveDelegate) && (helper.m_MouseMoveDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// UserPaint uses m_UserPaintDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_UserPaintEventHandler UserPaint
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // Right after a successful Init the list is empty, and this add leaves it
                        // holding exactly one helper.
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_UserPaintDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_UserPaintDelegate) && (helper.m_UserPaintDelegate.Equals(value)))
                        {
                            // The index passed to RemoveAt is the one just read. No other thread
                            // can change the list in between, because both steps happen under the
                            // lock.
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// CVCError uses m_CVCErrorDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_CVCErrorEventHandler CVCError
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    // If the source rejects this sink, Advise throws. A CVCError handler that
                    // fails to attach leaves no helper behind, though an Init done just before
                    // stays in effect.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_CVCErrorDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_CVCErrorDelegate) && (helper.m_CVCErrorDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: with a single CVCError handler and nothing else attached,
                            // cnt is 1. This removal unadvises it, releases the connection point
                            // and clears the list, which leaves only the container from the
                            // constructor.
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// OverlayObjectClick uses m_OverlayObjectClickDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_OverlayObjectClickEventHandler OverlayObjectClick
        {
            add
            {
                lock (this)
                {
                    // A provider whose connection point was released by an earlier removal is
                    // brought back here without a new constructor call, because the container
                    // reference is kept.
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OverlayObjectClickDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // The null test comes first in the && so that Equals is never called on an
                        // empty field. A helper set up for another event fails here without
                        // raising NullReferenceException.
                        if ((null != helper.m_OverlayObjectClickDelegate) && (helper.m_OverlayObjectClickDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// OverlayObjectDrag uses m_OverlayObjectDragDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_OverlayObjectDragEventHandler OverlayObjectDrag
        {
            add
            {
                lock (this)
                {
                    // Once an Init has succeeded, adds of every event skip this call until a
                    // removal releases the connection point.
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OverlayObjectDragDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_OverlayObjectDragDelegate) && (helper.m_OverlayObjectDragDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            // This release check looks only at the count taken before removal.
                            // Adding a handler to another event is blocked by the lock, so it
                            // cannot slip in between the read and this test.
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// OverlayObjectDraged uses m_OverlayObjectDragedDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_OverlayObjectDragedEventHandler OverlayObjectDraged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // A failed Init leaves the connection point null. The next add of
                        // OverlayObjectDraged, or of any other event, then tries the lookup again.
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OverlayObjectDragedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // This test reads m_OverlayObjectDragedDelegate. Helpers whose field for
                        // this event is empty cost only the null test.
                        if ((null != helper.m_OverlayObjectDragedDelegate) && (helper.m_OverlayObjectDragedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// LayoutChanged uses m_LayoutChangedDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_LayoutChangedEventHandler LayoutChanged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // Init is inside the lock. A LayoutChanged subscriber on one thread and a
                        // subscriber to another event on a second thread cannot both look up the
                        // connection point.
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_LayoutChangedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_LayoutChangedDelegate) && (helper.m_LayoutChangedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                // Example: after a single LayoutChanged handler is removed with
                                // cnt 1, both fields are null. A later remove of the same handler
                                // returns at the list check, and a later add runs Init again.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// RubberDrag uses m_RubberDragDelegate on its helpers.
        /// </summary>
        public event _DCVdisplayEvents_RubberDragEventHandler RubberDrag
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // If the source has no connection point for the interface id, subscribing
                        // to RubberDrag fails on every attempt, because each failure leaves
                        // m_ConnectionPoint null.
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_RubberDragDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // A combined delegate added once is one entry. Removing it with an equal
                        // combined delegate takes all of its targets off together with a single
                        // Unadvise.
                        if ((null != helper.m_RubberDragDelegate) && (helper.m_RubberDragDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// RubberDragged uses m_RubberDraggedDelegate on its helpers; like every event here, it
        /// shares only the connection point and the list with the others.
        /// </summary>
        public event _DCVdisplayEvents_RubberDraggedEventHandler RubberDragged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DCVdisplayEvents_SinkHelper helper = new _DCVdisplayEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // The delegate goes onto a helper that already holds its cookie, so the entry
                    // appended next is complete.
                    helper.m_RubberDraggedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++)
                    {
                        _DCVdisplayEvents_SinkHelper helper = (_DCVdisplayEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if ((null != helper.m_RubberDraggedDelegate) && (helper.m_RubberDraggedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // m_ConnectionPoint is non-null at this point. The list was non-null
                            // to get here, Init sets the connection point before it creates the
                            // list, and the release branch clears both together.
                            if (1 == cnt)   // If it was the last one then we can release the RCW as well.
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Stores the source and nothing else; no lookup or advise happens until the first add.
        /// </summary>
        public _DCVdisplayEvents_EventProvider(Object objSource)
        {
            // A source that does not implement IConnectionPointContainer makes this cast throw
            // InvalidCastException. A null source passes the cast, and the first add then fails
            // inside Init with NullReferenceException.
            m_ConnectionPointContainer = (IConnectionPointContainer)objSource;
        }
        /// <summary>
        /// ReleaseSinks runs first and GC.SuppressFinalize second. If ReleaseSinks throws, the
        /// suppress call is never reached.
        /// </summary>
        public void Dispose()
        {
            ReleaseSinks();
            // Tells the runtime not to call a finalizer for this instance once Dispose has
            // finished.
            GC.SuppressFinalize(this);
        }
    }
}
