/*
 * Connects .NET event handlers to a native ICRDocumentEvents connection point. Each added handler
 * gets its own sink helper, advised with its own cookie, which forwards the three native callbacks
 * to the one delegate stored in it; removing a handler unadvises and disposes the first helper
 * holding an equal delegate. The connection point is looked up on the first add and released when
 * the last helper goes, so m_ConnectionPoint and m_aEventSinkHelpers are set or null together.
 * Every accessor and the finalizer lock the provider, and Dispose or the finalizer unadvise
 * whatever helpers remain.
 */
namespace GarroNo
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Security;
    
    /// <summary>
    /// ICRDocumentEvents helper class
    /// </summary>
    internal sealed class ICRDocumentEvents_SinkHelper : ICRDocumentEvents
    {
        /// <summary>
        /// The provider sets only one of these per helper, so a callback for an event the helper
        /// was not made for does nothing.
        /// </summary>
        public ICRDocumentEvents_OnProgressEventHandler m_OnProgressDelegate;
        public ICRDocumentEvents_OnPageProcessedEventHandler m_OnPageProcessedDelegate;
        public ICRDocumentEvents_OnWarningEventHandler m_OnWarningDelegate;

        /// <summary>
        /// Cookie returned by Advise; Unadvise needs it to detach this exact helper.
        /// </summary>
        public int m_dwCookie;

        internal ICRDocumentEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnProgressDelegate = null;
            m_OnWarningDelegate = null;
            m_OnPageProcessedDelegate = null;
        }

        public override void OnPageProcessed(CRDocument CRDocument, int index, PageProcessingStageEnum stage)
        {
            
            if (m_OnPageProcessedDelegate != null)
            {
                m_OnPageProcessedDelegate(CRDocument, index, stage);
            }
        }

        public override void OnProgress(CRDocument CRDocument, int percentage, ref bool cancel)
        {
            
            if (m_OnProgressDelegate != null)
            {
                // cancel is passed by reference, so a handler that sets it changes the caller's
                // variable.
                m_OnProgressDelegate(CRDocument, percentage, ref cancel);
            }
        }

        public override void OnWarning(CRDocument CRDocument, int pageIndex, string warning, ref bool cancel)
        {
            
            if (m_OnWarningDelegate != null)
            {
                m_OnWarningDelegate(CRDocument, pageIndex, warning, ref cancel);
            }
        }
    }

    /// <summary>
    /// Handles advising and unadvising of ICRDocumentEvents sinks,
    /// and provides instances of ICRDocumentEvents_SinkHelper
    /// to be used as ICRDocumentEvents event sinks.
    /// </summary>
    internal sealed class ICRDocumentEvents_EventProvider : ICRDocumentEvents_Event, IDisposable
    {
        private ConnectionPointContainerWrapper m_ConnectionPointContainer;
        private ConnectionPointWrapper m_ConnectionPoint;

        private List<ICRDocumentEvents_SinkHelper> m_aEventSinkHelpers;

        private bool isDisposed = false;

        public ICRDocumentEvents_EventProvider(object obj)
        {
            // Any other type throws InvalidCastException here, at construction.
            m_ConnectionPointContainer = (ConnectionPointContainerWrapper)obj;
        }

        event ICRDocumentEvents_OnProgressEventHandler ICRDocumentEvents_Event.OnProgress
        {
            add
            {
                // Locking the provider keeps list and connection point changes from interleaving
                // across add, remove and the finalizer.
                lock (this)
                {
                    // Adding the same delegate twice advises two helpers, so it runs twice per
                    // event and needs two removes.
                    ICRDocumentEvents_SinkHelper sinkHelper = AddNewSinkHelper();
                    sinkHelper.m_OnProgressDelegate = value;
                }
            }
            remove
            {
                lock (this)
                {
                    // Null means nothing is advised; removing a handler that was never added is
                    // ignored.
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (ICRDocumentEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            // Delegate Equals matches on target and method, so a fresh delegate
                            // for the same method removes an earlier subscription.
                            if (sinkHelper.m_OnProgressDelegate != null && sinkHelper.m_OnProgressDelegate.Equals(value))
                            {
                                DeleleSinkHelper(sinkHelper);

                                // Leaving the loop at once is required: DeleleSinkHelper changed
                                // the list, and the next foreach step would throw.
                                break;
                            }
                        }
                    }
                }
            }
        }

        event ICRDocumentEvents_OnPageProcessedEventHandler ICRDocumentEvents_Event.OnPageProcessed
        {
            add
            {
                lock (this)
                {
                    ICRDocumentEvents_SinkHelper sinkHelper = AddNewSinkHelper();
                    sinkHelper.m_OnPageProcessedDelegate = value;
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (ICRDocumentEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            if (sinkHelper.m_OnPageProcessedDelegate != null && sinkHelper.m_OnPageProcessedDelegate.Equals(value))
                            {
                                DeleleSinkHelper(sinkHelper);

                                break;
                            }
                        }
                    }
                }
            }
        }

        event ICRDocumentEvents_OnWarningEventHandler ICRDocumentEvents_Event.OnWarning
        {
            add
            {
                lock (this)
                {
                    ICRDocumentEvents_SinkHelper sinkHelper = AddNewSinkHelper();
                    sinkHelper.m_OnWarningDelegate = value;
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (ICRDocumentEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            if (sinkHelper.m_OnWarningDelegate != null && sinkHelper.m_OnWarningDelegate.Equals(value))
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
            Guid iid = typeof(ICRDocumentEvents).GUID;
            // The IID comes from the GUID attribute on ICRDocumentEvents; the container fills
            // m_ConnectionPoint with the matching point.
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out m_ConnectionPoint);

            m_aEventSinkHelpers = new List<ICRDocumentEvents_SinkHelper>();
        }

        private ICRDocumentEvents_SinkHelper AddNewSinkHelper()
        {
            // True on the first add and again after the last helper was removed.
            if (m_ConnectionPoint == null)
                Init(); // First Time

            ICRDocumentEvents_SinkHelper sinkHelper = new ICRDocumentEvents_SinkHelper();

            int dwCookie = 0;
            // The native side receives the helper's own pointer, not the delegate.
            m_ConnectionPoint.Advise(sinkHelper.__Instance, out dwCookie);
            sinkHelper.m_dwCookie = dwCookie;

            m_aEventSinkHelpers.Add(sinkHelper);

            return sinkHelper;
        }

        private void DeleleSinkHelper(ICRDocumentEvents_SinkHelper sinkHelper)
        {
            m_aEventSinkHelpers.Remove(sinkHelper);
            // The helper is unadvised before it is disposed.
            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

            sinkHelper.Dispose();

            
            // Releasing the point and nulling the list when it empties makes the next add run Init
            // again.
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
                        // Walking backwards matches removal from the end; when index 0 empties the
                        // list and nulls it, the loop has just ended, so the list is not read
                        // again.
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

        ~ICRDocumentEvents_EventProvider()
        {
            lock (this)
            {
                //
                // This will take care of the scenario where user did not explicitly unadvised
                // all or any of the event sinks. For instance if the client simply terminates the
                // process, the event sinks would still be around before CLR could shutdown. We need
                // to make sure that we release the event sinks.
                //
                if (m_ConnectionPoint != null)
                {
                    // Same backward walk as Dispose; SuppressFinalize in Dispose keeps this from
                    // running after an explicit Dispose.
                    for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--)
                    {
                        DeleleSinkHelper(m_aEventSinkHelpers[i]);
                    }
                }
            }
        }
    }
}
