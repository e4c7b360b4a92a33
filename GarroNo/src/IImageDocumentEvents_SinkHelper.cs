/*
 * Bridges a native connection point to a .NET event. Each handler added to TransformationMade gets
 * its own sink object, which is advised on the connection point and forwards the native callback
 * to that handler. The provider finds the connection point lazily on the first subscription and
 * keeps the sinks in a list. When the last sink goes, it drops both the connection point and the
 * list, so a later subscription starts over. Add and remove take a lock on the provider, and the
 * helper methods rely on that lock.
 */
using System;
using System.Collections.Generic;
using GarroNo;

namespace GarroNo
{
    internal sealed class IImageDocumentEvents_SinkHelper : IImageDocumentEvents
    {
        /// <summary>
        /// Cookie from Advise, needed later to Unadvise this sink; it stays 0 until the sink is
        /// advised.
        /// </summary>
        public int m_dwCookie;
        public IImageDocumentEvents_TransformationMadeEventHandler m_TransformationMadeDelegate;

        internal IImageDocumentEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_TransformationMadeDelegate = null;
        }

        public override void TransformationMade(RotationTypeEnum rotationTypeEnum, bool wasMirrored, bool wasInverted)
        {
            // A sink with no handler ignores the callback instead of throwing.
            if (m_TransformationMadeDelegate == null) return;
            m_TransformationMadeDelegate(rotationTypeEnum, wasMirrored, wasInverted); 
        }
    }

    internal sealed class IImageDocumentEvents_EventProvider : IImageDocumentEvents_Event, IDisposable
    {
        public IImageDocumentEvents_EventProvider(Object obj)
        {
            // The cast throws InvalidCastException if obj is not a
            // ConnectionPointContainerWrapper.
            m_ConnectionPointContainer = (ConnectionPointContainerWrapper)obj;
        }

        #region Private Implementation

        event IImageDocumentEvents_TransformationMadeEventHandler IImageDocumentEvents_Event.TransformationMade
        {
            add
            {
                lock (this)
                {
                    IImageDocumentEvents_SinkHelper newSink = this.AddNewSinkHelper();
                    newSink.m_TransformationMadeDelegate = value;
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    foreach (IImageDocumentEvents_SinkHelper helper in m_aEventSinkHelpers)
                    {
                        // Delegate equality compares target and method, and the loop stops at the
                        // first matching sink. Adding one handler twice makes two sinks, and each
                        // remove drops one of them.
                        if ((helper.m_TransformationMadeDelegate != null) && helper.m_TransformationMadeDelegate.Equals(value))
                        {
                            DeleleSinkHelper(helper);
                            break;
                        }
                    }
                }
            }
        }

        void Init() // non thread-safe
        {
            Guid tmpGuid = typeof(IImageDocumentEvents).GUID;
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out m_ConnectionPoint);
            m_aEventSinkHelpers = new List<IImageDocumentEvents_SinkHelper>();
        }


        IImageDocumentEvents_SinkHelper AddNewSinkHelper() // non thread-safe
        {
            // A null connection point means no sinks exist yet, or the last one was removed, so
            // Init looks it up again and makes a fresh list.
            if (m_ConnectionPoint == null)
            {
                Init();
            }
            IImageDocumentEvents_SinkHelper eventSinkHelper = new IImageDocumentEvents_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(eventSinkHelper.__Instance, out cookie);
            eventSinkHelper.m_dwCookie = cookie;
            m_aEventSinkHelpers.Add(eventSinkHelper);
            return eventSinkHelper;
        }

        void DeleleSinkHelper(IImageDocumentEvents_SinkHelper sinkHelper) // non thread-safe
        {
            // The sink leaves the list before Unadvise. Once the list is empty, the connection
            // point is disposed and both fields go null, so AddNewSinkHelper re-runs Init.
            m_aEventSinkHelpers.Remove(sinkHelper);
            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
            sinkHelper.Dispose();
            if (m_aEventSinkHelpers.Count == 0)
            {
                m_ConnectionPoint.Dispose();
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }


        ConnectionPointContainerWrapper m_ConnectionPointContainer;
        ConnectionPointWrapper m_ConnectionPoint;
        List<IImageDocumentEvents_SinkHelper> m_aEventSinkHelpers;
        bool isDisposed = false;

        #region IDisposable Support
        private void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if(disposing)
                {
                    if (m_ConnectionPoint != null)
                    {
                        // Walks backwards because DeleleSinkHelper removes each entry and nulls
                        // the list at the last one; the loop ends before reading the list again.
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
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(false) only marks the provider disposed; sinks are unadvised only by an explicit
        /// Dispose.
        /// </summary>
        ~IImageDocumentEvents_EventProvider()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            lock (this) Dispose(false);            
        }
        #endregion
        #endregion
    }
}
