/*
 * Gives each internal wrapper class a Dispose(bool) that does its work once: an _isDisposed flag
 * returns early on repeat calls, then the object calls Release once for every count in
 * __AddrefCallsCount, calls base.Dispose, and only then marks itself disposed. The collection
 * wrappers also get a GetEnumerator that throws after disposal and otherwise returns a new
 * EnumeratorImpl<T> built over the collection itself. ICRPagesInternal, ICRDocumentInternal and
 * ICRPageInternal send every event add and remove to their _eventProvider, and dispose it and
 * their _connectionPointContainer before releasing. ICRDocumentInternal also keeps the garbage
 * collector's memory pressure matched to the size GetAllocatedSize reports, and takes back
 * whatever is left when disposed.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using static GarroNo.GarroNoHelpers;
namespace GarroNo
{
	internal partial class IWriteStreamInternal : IWriteStream, IDisposable
	{
		/// <summary>
		/// Starts false and is set only as the last step of Dispose; every later Dispose call
		/// checks it and returns at once.
		/// </summary>
		private bool _isDisposed;
		/// <summary>
		/// Runs in a fixed order: return if already disposed, call Release once per count in
		/// __AddrefCallsCount, then base.Dispose(disposing), then set the flag. The disposing
		/// argument is only passed on to base.Dispose, so the release loop runs the same way
		/// whether it is true or false.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			// Counts down to zero. With __AddrefCallsCount at 3 the body runs three times, makes
			// three Release calls and leaves the counter at 0. A second pass through this loop
			// then makes no calls.
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			// Runs only after every counted Release call has been made, so the base cleanup sees a
			// counter of zero.
			base.Dispose(disposing);
			// Set after base.Dispose returns. If base.Dispose throws, the flag stays false and a
			// later Dispose call runs the steps again. The counter is already zero by then, so no
			// extra Release calls are made.
			_isDisposed = true;
		}
	}
	internal partial class ILayoutInternal : ILayout, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only sequence as IWriteStreamInternal.Dispose: release every counted
		/// reference, then base.Dispose, then set the flag.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ICRPagesInternal : CRPages, IIterable<CRPage>, IDisposable
	{
		/// <summary>
		/// Holds the subscribers for PageRemoved, PageAdded and PagesRenumbered. The event
		/// accessors below store no delegates on this object itself.
		/// </summary>
		private ICRPagesEvents_EventProvider _eventProvider;
		/// <summary>
		/// Has no use in this class apart from being disposed together with _eventProvider.
		/// </summary>
		private ConnectionPointContainerWrapper _connectionPointContainer;
		private bool _isDisposed;
		/// <summary>
		/// Every call creates a new EnumeratorImpl&lt;CRPage&gt; over this collection, so each
		/// foreach gets its own enumerator object. After Dispose it throws ObjectDisposedException
		/// instead of enumerating.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed) throw new System.ObjectDisposedException("ICRPages");
			return new EnumeratorImpl<CRPage>(this);
		}
		/// <summary>
		/// Adds steps before the common ones: it disposes the event provider and the connection
		/// point container, then makes the counted Release calls and calls base.Dispose. All of
		/// these sit behind the _isDisposed check, so a Dispose call that has completed is never
		/// repeated.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			_eventProvider.Dispose();
			_connectionPointContainer.Dispose();
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
		/// <summary>
		/// Both accessors give the handler to _eventProvider, seen as ICRPagesEvents_Event, so
		/// subscribing and unsubscribing change the provider's PageRemoved event. Removing a
		/// handler takes off its last matching subscription, which is the normal rule for
		/// delegates.
		/// </summary>
		public override event ICRPagesEvents_PageRemovedEventHandler PageRemoved
		{
			add
			{
				ICRPagesEvents_Event evt = this._eventProvider;
				evt.PageRemoved += value;
			}
			remove
			{
				ICRPagesEvents_Event evt = this._eventProvider;
				evt.PageRemoved -= value;
			}
		}
		/// <summary>
		/// Forwards to the provider's PageAdded in the same way as PageRemoved.
		/// </summary>
		public override event ICRPagesEvents_PageAddedEventHandler PageAdded
		{
			add
			{
				ICRPagesEvents_Event evt = this._eventProvider;
				evt.PageAdded += value;
			}
			remove
			{
				ICRPagesEvents_Event evt = this._eventProvider;
				evt.PageAdded -= value;
			}
		}
		/// <summary>
		/// Forwards to the provider's PagesRenumbered in the same way. All three events of this
		/// class share the one provider.
		/// </summary>
		public override event ICRPagesEvents_PagesRenumberedEventHandler PagesRenumbered
		{
			add
			{
				ICRPagesEvents_Event evt = this._eventProvider;
				evt.PagesRenumbered += value;
			}
			remove
			{
				ICRPagesEvents_Event evt = this._eventProvider;
				evt.PagesRenumbered -= value;
			}
		}
	}
	internal partial class IDocumentInformationDictionaryItemInternal : IDocumentInformationDictionaryItem, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same single-pass release-then-base sequence as the other wrappers.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IDocumentInformationDictionaryInternal : IDocumentInformationDictionary, IIterable<IDocumentInformationDictionaryItem>, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Throws after disposal; the exception carries the interface name. Otherwise it returns a
		/// new EnumeratorImpl over this dictionary, one per call.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed) throw new System.ObjectDisposedException("IDocumentInformationDictionary");
			return new EnumeratorImpl<IDocumentInformationDictionaryItem>(this);
		}
		/// <summary>
		/// The enumerator check above relies on this method setting _isDisposed as its last step.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IAuthorInfoInternal : IAuthorInfo, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same guarded release loop followed by base.Dispose.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IAuthorsListInternal : IAuthorsList, IIterable<IAuthorInfo>, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Each call returns a separate EnumeratorImpl&lt;IAuthorInfo&gt;; calling it after Dispose
		/// throws ObjectDisposedException.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed) throw new System.ObjectDisposedException("IAuthorsList");
			return new EnumeratorImpl<IAuthorInfo>(this);
		}
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IDocumentContentInfoInternal : IDocumentContentInfo, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IPlainTextInternal : IPlainText, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IBusinessCardFieldComponentInternal : IBusinessCardFieldComponent, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IBusinessCardFieldInternal : IBusinessCardField, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IBusinessCardInternal : IBusinessCard, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IBusinessCardsInternal : IBusinessCards, IIterable<IBusinessCard>, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// After disposal this throws before any EnumeratorImpl is built, so no enumerator is ever
		/// created over a disposed card list.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed) throw new System.ObjectDisposedException("IBusinessCards");
			return new EnumeratorImpl<IBusinessCard>(this);
		}
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IDetectedLanguageInternal : IDetectedLanguage, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IDetectedLanguagesInternal : IDetectedLanguages, IIterable<IDetectedLanguage>, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same disposal check, then a new EnumeratorImpl&lt;IDetectedLanguage&gt; for each call.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed) throw new System.ObjectDisposedException("IDetectedLanguages");
			return new EnumeratorImpl<IDetectedLanguage>(this);
		}
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ISplitRegionInternal : ISplitRegion, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ISplitRegionsInternal : ISplitRegions, IIterable<ISplitRegion>, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same disposal check, then a new EnumeratorImpl&lt;ISplitRegion&gt; for each call.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed) throw new System.ObjectDisposedException("ISplitRegions");
			return new EnumeratorImpl<ISplitRegion>(this);
		}
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IPDFAttachmentInternal : IPDFAttachment, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IPDFAttachmentsInternal : IPDFAttachments, IIterable<IPDFAttachment>, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same disposal check, then a new EnumeratorImpl&lt;IPDFAttachment&gt; for each call.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed) throw new System.ObjectDisposedException("IPDFAttachments");
			return new EnumeratorImpl<IPDFAttachment>(this);
		}
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IReadStreamInternal : IReadStream, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IFileWriterInternal : IFileWriter, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ICRDocumentInternal : CRDocument, IDisposable
	{
		/// <summary>
		/// Holds the subscribers for OnProgress, OnWarning and OnPageProcessed on this document.
		/// </summary>
		private ICRDocumentEvents_EventProvider _eventProvider;
		/// <summary>
		/// Disposed in Dispose right after _eventProvider.
		/// </summary>
		private ConnectionPointContainerWrapper _connectionPointContainer;
		private bool _isDisposed;
		/// <summary>
		/// Bytes currently reported to the garbage collector through GC.AddMemoryPressure.
		/// updateAllocatedSize keeps it equal to the last GetAllocatedSize result, and Dispose
		/// gives it all back.
		/// </summary>
		private long allocatedSize;
		/// <summary>
		/// Before the shared steps, it withdraws the memory pressure recorded in allocatedSize and
		/// sets the field to zero. It then disposes the event provider and connection point
		/// container, makes the counted Release calls and calls base.Dispose.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			// GC.RemoveMemoryPressure rejects zero or negative amounts, so the call is skipped
			// unless some pressure was actually added.
			if (allocatedSize > 0L)
			{
				GC.RemoveMemoryPressure(allocatedSize);
			}
			// After the removal no pressure is registered, and zero records that. If
			// updateAllocatedSize ran later, it would add the full new size again.
			allocatedSize = 0L;
			_eventProvider.Dispose();
			_connectionPointContainer.Dispose();
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
		/// <summary>
		/// Moves the registered pressure to the size GetAllocatedSize reports now, applying only
		/// the difference. For example, with allocatedSize at 1000 and a new size of 1500, delta is
		/// 500 and AddMemoryPressure(500) is called. A new size of 400 gives delta -600 and
		/// RemoveMemoryPressure(600). An unchanged size makes no call.
		/// </summary>
		private void updateAllocatedSize()
		{
			long newSize = GetAllocatedSize();
			long delta = newSize - allocatedSize;
			// Both GC methods need a positive amount, so the code splits on the sign and negates a
			// negative delta. A delta of zero goes into neither branch.
			if (delta < 0L)
			{
				GC.RemoveMemoryPressure(-delta);
			}
			else if (delta > 0L)
			{
				GC.AddMemoryPressure(delta);
			}
			// Recorded only after the GC call, so the field matches the pressure now registered.
			allocatedSize = newSize;
		}
		/// <summary>
		/// Like every event here, the add and remove accessors pass the handler to _eventProvider
		/// and keep no delegate field on the document.
		/// </summary>
		public override event ICRDocumentEvents_OnProgressEventHandler OnProgress
		{
			add
			{
				ICRDocumentEvents_Event evt = this._eventProvider;
				evt.OnProgress += value;
			}
			remove
			{
				ICRDocumentEvents_Event evt = this._eventProvider;
				evt.OnProgress -= value;
			}
		}
		/// <summary>
		/// Forwards to the provider's OnWarning.
		/// </summary>
		public override event ICRDocumentEvents_OnWarningEventHandler OnWarning
		{
			add
			{
				ICRDocumentEvents_Event evt = this._eventProvider;
				evt.OnWarning += value;
			}
			remove
			{
				ICRDocumentEvents_Event evt = this._eventProvider;
				evt.OnWarning -= value;
			}
		}
		/// <summary>
		/// Forwards to the provider's OnPageProcessed.
		/// </summary>
		public override event ICRDocumentEvents_OnPageProcessedEventHandler OnPageProcessed
		{
			add
			{
				ICRDocumentEvents_Event evt = this._eventProvider;
				evt.OnPageProcessed += value;
			}
			remove
			{
				ICRDocumentEvents_Event evt = this._eventProvider;
				evt.OnPageProcessed -= value;
			}
		}
	}
	internal partial class IEmptyPageDetectionParamsInternal : EmptyPageDetectionParams, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IMrzProcessingParamsInternal : MrzProcessingParams, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IMrzFieldInternal : IMrzField, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IMrzLineInternal : IMrzLine, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IMrzDataInternal : IMrzData, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ICRPageInternal : CRPage, IDisposable
	{
		/// <summary>
		/// Holds the subscribers for all four page events declared below.
		/// </summary>
		private ICRPageEvents_EventProvider _eventProvider;
		private ConnectionPointContainerWrapper _connectionPointContainer;
		private bool _isDisposed;
		/// <summary>
		/// Same order as the other event-raising wrappers: provider, then connection point
		/// container, then the counted Release calls, then base.Dispose, then the flag.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			_eventProvider.Dispose();
			_connectionPointContainer.Dispose();
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
		/// <summary>
		/// Forwards to the page provider's OnProgress through ICRPageEvents_Event.
		/// </summary>
		public override event ICRPageEvents_OnProgressEventHandler OnProgress
		{
			add
			{
				ICRPageEvents_Event evt = this._eventProvider;
				evt.OnProgress += value;
			}
			remove
			{
				ICRPageEvents_Event evt = this._eventProvider;
				evt.OnProgress -= value;
			}
		}
		/// <summary>
		/// Forwards to the provider's OnWarning.
		/// </summary>
		public override event ICRPageEvents_OnWarningEventHandler OnWarning
		{
			add
			{
				ICRPageEvents_Event evt = this._eventProvider;
				evt.OnWarning += value;
			}
			remove
			{
				ICRPageEvents_Event evt = this._eventProvider;
				evt.OnWarning -= value;
			}
		}
		/// <summary>
		/// Forwards to the provider's OnRegionProcessed.
		/// </summary>
		public override event ICRPageEvents_OnRegionProcessedEventHandler OnRegionProcessed
		{
			add
			{
				ICRPageEvents_Event evt = this._eventProvider;
				evt.OnRegionProcessed += value;
			}
			remove
			{
				ICRPageEvents_Event evt = this._eventProvider;
				evt.OnRegionProcessed -= value;
			}
		}
		/// <summary>
		/// Forwards to the provider's OnPageProcessed; this one is separate from the event of the
		/// same name on ICRDocumentInternal.
		/// </summary>
		public override event ICRPageEvents_OnPageProcessedEventHandler OnPageProcessed
		{
			add
			{
				ICRPageEvents_Event evt = this._eventProvider;
				evt.OnPageProcessed += value;
			}
			remove
			{
				ICRPageEvents_Event evt = this._eventProvider;
				evt.OnPageProcessed -= value;
			}
		}
	}
	internal partial class IFileAdapterInternal : IFileAdapter, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IImageSourceInternal : IImageSource, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IAsyncProcessingCallbackInternal : IAsyncProcessingCallback, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IBatchProcessorInternal : IBatchProcessor, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ITrainingImageInternal : ITrainingImage, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ITrainingImagesCollectionInternal : ITrainingImagesCollection, IIterable<ITrainingImage>, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same disposal check, then a new EnumeratorImpl&lt;ITrainingImage&gt; for each call.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed) throw new System.ObjectDisposedException("ITrainingImagesCollection");
			return new EnumeratorImpl<ITrainingImage>(this);
		}
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IMultipageImageWriterInternal : IMultipageImageWriter, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IPngExtendedParamsInternal : PngExtendedParams, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IParallelProcessingCallbackInternal : IParallelProcessingCallback, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IExportFileWriterInternal : IExportFileWriter, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IClassificationObjectInternal : IClassificationObject, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IClassificationObjectsInternal : IClassificationObjects, IIterable<IClassificationObject>, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same disposal check, then a new EnumeratorImpl&lt;IClassificationObject&gt; for each
		/// call.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed) throw new System.ObjectDisposedException("IClassificationObjects");
			return new EnumeratorImpl<IClassificationObject>(this);
		}
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ICategoryInternal : ICategory, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ICategoriesInternal : ICategories, IIterable<ICategory>, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same disposal check, then a new EnumeratorImpl&lt;ICategory&gt; for each call.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed) throw new System.ObjectDisposedException("ICategories");
			return new EnumeratorImpl<ICategory>(this);
		}
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ITrainingDataInternal : ITrainingData, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IClassificationResultInternal : IClassificationResult, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IClassificationResultsInternal : IClassificationResults, IIterable<IClassificationResult>, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same disposal check, then a new EnumeratorImpl&lt;IClassificationResult&gt; for each
		/// call.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed) throw new System.ObjectDisposedException("IClassificationResults");
			return new EnumeratorImpl<IClassificationResult>(this);
		}
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IModelInternal : IModel, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IConfusionMatrixInternal : IConfusionMatrix, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IValidationResultInternal : IValidationResult, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ITrainingResultInternal : ITrainingResult, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ITrainingResultsInternal : ITrainingResults, IIterable<ITrainingResult>, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same disposal check, then a new EnumeratorImpl&lt;ITrainingResult&gt; for each call.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed) throw new System.ObjectDisposedException("ITrainingResults");
			return new EnumeratorImpl<ITrainingResult>(this);
		}
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ITrainingParamsInternal : TrainingParams, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IValidationParamsInternal : ValidationParams, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ITrainerInternal : ITrainer, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IClassificationEngineInternal : IClassificationEngine, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IComparisonParamsInternal : ComparisonParams, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IChangePositionInternal : IChangePosition, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IChangeLocationInternal : IChangeLocation, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ITextChangeInternal : ITextChange, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IPictureChangeInternal : IPictureChange, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IChangeInternal : IChange, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IChangesInternal : IChanges, IIterable<IChange>, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same disposal check, then a new EnumeratorImpl&lt;IChange&gt; for each call.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed) throw new System.ObjectDisposedException("IChanges");
			return new EnumeratorImpl<IChange>(this);
		}
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IComparisonResultInternal : IComparisonResult, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IComparatorInternal : IComparator, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IMrzXmlExportParamsInternal : MrzXmlExportParams, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IMrzJsonExportParamsInternal : MrzJsonExportParams, IDisposable
	{
		private bool _isDisposed;
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IPnmExtendedParamsInternal : PnmExtendedParams, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IEngineInternal : IEngine, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence. No memory pressure or event provider is involved here,
		/// unlike ICRDocumentInternal.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class IImageDocumentEventsInternal : IImageDocumentEvents, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
	internal partial class ICRPagesEventsInternal : ICRPagesEvents, IDisposable
	{
		private bool _isDisposed;
		/// <summary>
		/// Same once-only release sequence. This events wrapper keeps no provider of its own,
		/// unlike ICRPagesInternal.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			while (__AddrefCallsCount > 0U)
			{
				Release(); __AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
}
