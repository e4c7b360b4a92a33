/*
 * Forwards the ICRPagesEvents callbacks PageAdded, PageRemoved and PagesRenumbered from a native
 * connection point to .NET handlers. Each add creates and advises its own sink helper holding a
 * single delegate; each remove unadvises and disposes the first helper whose delegate is equal.
 * The connection point is fetched on the first add and released together with the helper list once
 * the list empties. Accessors lock the provider; explicit Dispose unadvises any remaining helpers.
 */
namespace GarroNo
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Security;
    
    /// <summary>
    /// ICRPagesEvents helper class
    /// </summary>
    internal sealed class ICRPagesEvents_SinkHelper : ICRPagesEvents
    {
        /// <summary>
        /// Only the delegate for the event the helper was added for is set; the callbacks test for
        /// null and return.
        /// </summary>
        public ICRPagesEvents_PageRemovedEventHandler m_PageRemovedDelegate;
        public ICRPagesEvents_PageAddedEventHandler m_PageAddedDelegate;
        public ICRPagesEvents_PagesRenumberedEventHandler m_PagesRenumberedDelegate;

        /// <summary>
        /// Cookie from Advise, needed to unadvise this helper.
        /// </summary>
        public int m_dwCookie;

        internal ICRPagesEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_PageRemovedDelegate = null;
            m_PageAddedDelegate = null;
            m_PagesRenumberedDelegate = null;
        }

        public override void PageAdded(CRPages fRPages, int num)
        {
            if (m_PageAddedDelegate == null)
                return;
            m_PageAddedDelegate(fRPages, num);
        }

        public override void PageRemoved(CRPages fRPages, CRPage fRPage, int num)
        {
            // PageRemoved checks through HasPageRemovedDelegate, which is the same null test.
            if (!HasPageRemovedDelegate())
                return;
            m_PageRemovedDelegate(fRPages, fRPage, num);
        }

        public override void PagesRenumbered(CRPages fRPages)
        {
            if (m_PagesRenumberedDelegate == null)
                return;
            m_PagesRenumberedDelegate(fRPages);
        }

        private bool HasPageRemovedDelegate()
        {
            return m_PageRemovedDelegate != null;
        }
    }

    /// <summary>
    /// Handles advising and unadvising of ICRPagesEvents sinks,
    /// and provides instances of ICRPagesEvents_SinkHelper
    /// to be used as ICRPagesEvents event sinks.
    /// </summary>
    internal sealed class ICRPagesEvents_EventProvider : ICRPagesEvents_Event, IDisposable
    {
        private ConnectionPointContainerWrapper m_ConnectionPointContainer;
        private ConnectionPointWrapper m_ConnectionPoint;

        private List<ICRPagesEvents_SinkHelper> m_aEventSinkHelpers;

        private bool isDisposed = false;

        public ICRPagesEvents_EventProvider(object obj)
        {
            // Casting at construction means a wrong type fails here with InvalidCastException
            // rather than on the first add.
            m_ConnectionPointContainer = (ConnectionPointContainerWrapper)obj;
        }

        event ICRPagesEvents_PageAddedEventHandler ICRPagesEvents_Event.PageAdded
        {
            add
            {
                // All subscription changes and the finalizer take this lock.
                lock (this)
                {
                    // Every add advises a new helper, so one delegate added twice is called twice
                    // per event.
                    ICRPagesEvents_SinkHelper sinkHelper = AddNewSinkHelper();
                    sinkHelper.m_PageAddedDelegate = value;
                }
            }
            remove
            {
                lock (this)
                {
                    // A null list means no helper is advised; removing then does nothing.
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (ICRPagesEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            // Equals on delegates compares target and method, so a different
                            // instance for the same method still matches.
                            if (sinkHelper.m_PageAddedDelegate != null && sinkHelper.m_PageAddedDelegate.Equals(value))
                            {
                                DeleleSinkHelper(sinkHelper);

                                // DeleleSinkHelper edits the list, so the foreach must stop here.
                                break;
                            }
                        }
                    }
                }
            }
        }

        event ICRPagesEvents_PageRemovedEventHandler ICRPagesEvents_Event.PageRemoved
        {
            add
            {
                lock (this)
                {
                    ICRPagesEvents_SinkHelper sinkHelper = AddNewSinkHelper();
                    sinkHelper.m_PageRemovedDelegate = value;
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (ICRPagesEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            if (sinkHelper.m_PageRemovedDelegate != null && sinkHelper.m_PageRemovedDelegate.Equals(value))
                            {
                                DeleleSinkHelper(sinkHelper);

                                break;
                            }
                        }
                    }
                }
            }
        }

        event ICRPagesEvents_PagesRenumberedEventHandler ICRPagesEvents_Event.PagesRenumbered
        {
            add
            {
                lock (this)
                {
                    ICRPagesEvents_SinkHelper sinkHelper = AddNewSinkHelper();
                    sinkHelper.m_PagesRenumberedDelegate = value;
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (ICRPagesEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            if (sinkHelper.m_PagesRenumberedDelegate != null && sinkHelper.m_PagesRenumberedDelegate.Equals(value))
                            {
                                DeleleSinkHelper(sinkHelper);

                                break;
                            }
                        }
                    }
                }
            }
        }

        private void Init()
        {
            Guid iid = typeof(ICRPagesEvents).GUID;
            // Looks up the connection point for the ICRPagesEvents GUID from the container given
            // to the constructor.
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out m_ConnectionPoint);

            m_aEventSinkHelpers = new List<ICRPagesEvents_SinkHelper>();
        }

        private ICRPagesEvents_SinkHelper AddNewSinkHelper()
        {
            // Reached on the first add and after the last removal nulled the point.
            if (m_ConnectionPoint == null)
                Init(); // First Time

            ICRPagesEvents_SinkHelper sinkHelper = new ICRPagesEvents_SinkHelper();

            int dwCookie = 0;
            // The native side gets the helper's __Instance; the cookie it hands back identifies
            // this subscription.
            m_ConnectionPoint.Advise(sinkHelper.__Instance, out dwCookie);
            sinkHelper.m_dwCookie = dwCookie;

            m_aEventSinkHelpers.Add(sinkHelper);

            return sinkHelper;
        }

        private void DeleleSinkHelper(ICRPagesEvents_SinkHelper sinkHelper)
        {
            // Order: drop from the list, unadvise by cookie, then dispose the helper.
            m_aEventSinkHelpers.Remove(sinkHelper);
            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
            sinkHelper.Dispose();
            // An empty list releases the connection point and nulls both fields, so a later add
            // starts over through Init.
            if (m_aEventSinkHelpers.Count == 0)
            {
                m_ConnectionPoint.Dispose();
                m_ConnectionPoint = null;

                m_aEventSinkHelpers = null;
            }
        }

        private void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    if (m_ConnectionPoint != null)
                    {
                        // Backwards so each removal leaves lower indices in place; the list is
                        // nulled only as index 0 is removed, which ends the loop.
                        for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--)
                        {
                            DeleleSinkHelper(m_aEventSinkHelpers[i]);
                        }
                    }
                }
                isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        ~ICRPagesEvents_EventProvider()
        {
            lock (this)
            {
                // Dispose(false) skips the unadvise loop, so finalization only sets isDisposed.
                Dispose(disposing: false);
            }
        }
    }
}
