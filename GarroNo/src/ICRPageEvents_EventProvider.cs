/*
 * Routes the four ICRPageEvents callbacks from a native connection point to .NET event handlers.
 * Every handler added creates a new sink helper, advises it on the connection point and keeps its
 * cookie; the helper forwards only the callback it was created for. Removal finds the first helper
 * with an equal delegate, unadvises it, disposes it and drops it from the list, and when the list
 * empties the connection point is released so the next add looks it up again. All accessors hold
 * the provider's lock.
 */
namespace GarroNo
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Security;
    
    /// <summary>
    /// ICRPageEvents helper class
    /// </summary>
    internal sealed class ICRPageEvents_SinkHelper : ICRPageEvents
    {
        /// <summary>
        /// One delegate per helper is non-null; the rest stay null and their callbacks return
        /// early.
        /// </summary>
        public ICRPageEvents_OnProgressEventHandler m_OnProgressDelegate;
        public ICRPageEvents_OnWarningEventHandler m_OnWarningDelegate;
        public ICRPageEvents_OnRegionProcessedEventHandler m_OnRegionProcessedDelegate;
        public ICRPageEvents_OnPageProcessedEventHandler m_OnPageProcessedDelegate;

        /// <summary>
        /// Advise cookie, handed back to Unadvise on removal.
        /// </summary>
        public int m_dwCookie;

        internal ICRPageEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnProgressDelegate = null;
            m_OnWarningDelegate = null;
            m_OnRegionProcessedDelegate = null;
            m_OnPageProcessedDelegate = null;
        }

        public override void OnPageProcessed(CRPage CRPage, PageProcessingStageEnum pageProcessingStageEnum)
        {
            if (m_OnPageProcessedDelegate == null)
                return;
            m_OnPageProcessedDelegate(CRPage, pageProcessingStageEnum);
        }

        public override void OnProgress(CRPage CRPage, int num, ref bool flagPointer)
        {
            if (m_OnProgressDelegate == null)
                return;
            // flagPointer travels by reference, so the handler's value goes back to the caller.
            m_OnProgressDelegate(CRPage, num, ref flagPointer);
        }

        public override void OnRegionProcessed(CRPage CRPage, int num, IRegion region, ref bool flagPointer)
        {
            // Same null test as the other callbacks, made through a helper method.
            if (!HasRegionProcessedDelegate())
                return;
            m_OnRegionProcessedDelegate(CRPage, num, region, ref flagPointer);
        }

        public override void OnWarning(CRPage CRPage, string str, ref bool flagPointer)
        {
            if (m_OnWarningDelegate == null)
                return;
            m_OnWarningDelegate(CRPage, str, ref flagPointer);
        }

        private bool HasRegionProcessedDelegate()
        {
            return m_OnRegionProcessedDelegate != null;
        }
    }

    /// <summary>
    /// Handles advising and unadvising of ICRPageEvents sinks,
    /// and provides instances of ICRPageEvents_SinkHelper
    /// to be used as ICRPageEvents event sinks.
    /// </summary>
    internal sealed class ICRPageEvents_EventProvider : ICRPageEvents_Event, IDisposable
    {
        private ConnectionPointContainerWrapper m_ConnectionPointContainer;
        private ConnectionPointWrapper m_ConnectionPoint;

        private List<ICRPageEvents_SinkHelper> m_aEventSinkHelpers;

        private bool isDisposed = false;

        public ICRPageEvents_EventProvider(object obj)
        {
            // The cast is done once here; a different type throws InvalidCastException.
            m_ConnectionPointContainer = (ConnectionPointContainerWrapper)obj;
        }

        event ICRPageEvents_OnPageProcessedEventHandler ICRPageEvents_Event.OnPageProcessed
        {
            add
            {
                // Serialises subscription changes with the other accessors and the finalizer.
                lock (this)
                {
                    // A handler added twice gets two helpers and is called twice per page event.
                    ICRPageEvents_SinkHelper sinkHelper = AddNewSinkHelper();
                    sinkHelper.m_OnPageProcessedDelegate = value;
                }
            }
            remove
            {
                lock (this)
                {
                    // Null list: nothing is advised, so removing an unknown handler changes
                    // nothing.
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (ICRPageEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            // Delegate equality uses target and method, so an equal but separate
                            // delegate instance still matches.
                            if (sinkHelper.m_OnPageProcessedDelegate != null && sinkHelper.m_OnPageProcessedDelegate.Equals(value))
                            {
                                DeleleSinkHelper(sinkHelper);

                                // The break is needed because the list was just modified under the
                                // foreach.
                                break;
                            }
                        }
                    }
                }
            }
        }

        event ICRPageEvents_OnProgressEventHandler ICRPageEvents_Event.OnProgress
        {
            add
            {
                lock (this)
                {
                    ICRPageEvents_SinkHelper sinkHelper = AddNewSinkHelper();
                    sinkHelper.m_OnProgressDelegate = value;
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (ICRPageEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            if (sinkHelper.m_OnProgressDelegate != null && sinkHelper.m_OnProgressDelegate.Equals(value))
                            {
                                DeleleSinkHelper(sinkHelper);

                                break;
                            }
                        }
                    }
                }
            }
        }

        event ICRPageEvents_OnRegionProcessedEventHandler ICRPageEvents_Event.OnRegionProcessed
        {
            add
            {
                lock (this)
                {
                    ICRPageEvents_SinkHelper sinkHelper = AddNewSinkHelper();
                    sinkHelper.m_OnRegionProcessedDelegate = value;
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (ICRPageEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            if (sinkHelper.m_OnRegionProcessedDelegate != null && sinkHelper.m_OnRegionProcessedDelegate.Equals(value))
                            {
                                DeleleSinkHelper(sinkHelper);

                                break;
                            }
                        }
                    }
                }
            }
        }

        event ICRPageEvents_OnWarningEventHandler ICRPageEvents_Event.OnWarning
        {
            add
            {
                lock (this)
                {
                    ICRPageEvents_SinkHelper sinkHelper = AddNewSinkHelper();
                    sinkHelper.m_OnWarningDelegate = value;
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (ICRPageEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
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
            Guid iid = typeof(ICRPageEvents).GUID;
            // Asks the container for the connection point matching the ICRPageEvents GUID.
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out m_ConnectionPoint);

            m_aEventSinkHelpers = new List<ICRPageEvents_SinkHelper>();
        }

        private ICRPageEvents_SinkHelper AddNewSinkHelper()
        {
            // Runs on the first subscription and again once the last one has been removed.
            if (m_ConnectionPoint == null)
                Init(); // First Time

            ICRPageEvents_SinkHelper sinkHelper = new ICRPageEvents_SinkHelper();

            int dwCookie = 0;
            // Advise receives the helper's native instance; the cookie it returns ties this
            // subscription to that helper.
            m_ConnectionPoint.Advise(sinkHelper.__Instance, out dwCookie);
            sinkHelper.m_dwCookie = dwCookie;

            m_aEventSinkHelpers.Add(sinkHelper);

            return sinkHelper;
        }

        private void DeleleSinkHelper(ICRPageEvents_SinkHelper sinkHelper)
        {
            m_aEventSinkHelpers.Remove(sinkHelper);
            // The helper leaves the list and is unadvised before it is disposed.
            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

            sinkHelper.Dispose();

            // With no helpers left the point is disposed and both fields go null, the state Init
            // expects to rebuild from.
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
                        // Index from the end down so each removal leaves earlier indices valid;
                        // the list turns null only after index 0, when the loop is done.
                        for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--)
                        {
                            DeleleSinkHelper(m_aEventSinkHelpers[i]);
                        }
                    }
                }
                // Set even when nothing was advised, so a second Dispose does nothing.
                isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // SuppressFinalize stops the finalizer from running Dispose(false) later.
            GC.SuppressFinalize(this);
        }

        ~ICRPageEvents_EventProvider()
        {
            lock (this)
            {
                // With disposing false, Dispose skips the unadvise loop and only sets isDisposed,
                // so helpers still advised at this point are not unadvised.
                Dispose(disposing: false);
            }
        }
    }
}
