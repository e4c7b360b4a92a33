/*
 * Gives each wrapper class here a Dispose(bool) override that does its work at most once per
 * successful run. A private _isDisposed flag is checked first and set last, so later calls return
 * at once. In between, the object calls Release once for each count held in __AddrefCallsCount,
 * bringing that counter to zero, and then hands off to base.Dispose. The collection wrappers also
 * override GetEnumerator: after disposal it throws ObjectDisposedException, and otherwise it
 * passes the collection itself to EnumeratorImpl<T> typed to its element. The image document
 * wrapper first disposes its event provider and connection point container, and routes
 * TransformationMade subscriptions through that provider.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace GarroNo
{
	internal partial class IPictureResolutionParamsInternal: PictureResolutionParams, IDisposable
	{
		/// <summary>
		/// Starts false and becomes true only after the release loop and base.Dispose have both
		/// returned, so it marks a finished disposal rather than one in progress.
		/// </summary>
		private bool _isDisposed;

		/// <summary>
		/// Because this is an override, a call made through the base type's Dispose(bool) also
		/// lands here. The release loop therefore runs on every first disposal, whichever caller
		/// starts it.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Worked example: with __AddrefCallsCount at 2, Release runs twice and the counter
			// ends at 0. At 0 the body never runs and control goes straight to base.Dispose.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			// If base.Dispose throws, the flag stays false. A later Dispose call then finds the
			// counter already at 0, makes no further Release calls and reaches base.Dispose again.
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IPDFPictureCompressionParamsInternal: PDFPictureCompressionParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The counter drops only after Release returns. If Release throws, that count stays in
			// place and a later Dispose attempt calls Release for it again.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ICRRectangleInternal: ICRRectangle, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The disposing argument does not gate this loop. References are released whether the
			// caller passes true or false, and the same value is then forwarded unchanged to
			// base.Dispose.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IRegionInternal: IRegion, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			// This is the last write in the method, after both the release loop and the base call
			// have returned normally.
			_isDisposed = true;
		}
	}

	internal partial class IImageModificationInternal: IImageModification, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The test is greater than zero, not inequality. A negative counter value skips
			// Release entirely and goes straight to base.Dispose.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IImageInternal: IImage, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			// A repeat call stops here without reading the counter or calling into the base class
			// again.
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ICoordinatesConverterInternal: ICoordinatesConverter, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Release always runs before base.Dispose, so the base class is disposed only once
			// every counted reference has been handed back.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IRegionsCollectionInternal: IRegionsCollection, IIterable<IRegion>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// Lets foreach run over the collection. After Dispose it throws ObjectDisposedException
		/// naming IRegionsCollection instead of creating an enumerator.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("IRegionsCollection");

			// The enumerator receives this collection object itself and is typed to IRegion
			// elements. The disposal check above runs once, when the enumerator is requested.
			return new EnumeratorImpl<IRegion>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// A collection wrapper drains its own counter exactly as the single-object wrappers
			// do. Enumerators created earlier are not reached by this loop.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IImageDocumentInternal: ImageDocument, IDisposable
	{
		/// <summary>
		/// Holds the TransformationMade subscriptions. Both event accessors forward to it, and
		/// Dispose disposes it before any Release call.
		/// </summary>
		private IImageDocumentEvents_EventProvider _eventProvider;
		/// <summary>
		/// Disposed right after _eventProvider, while the counted references are still held, and
		/// before the release loop runs.
		/// </summary>
		private ConnectionPointContainerWrapper _connectionPointContainer;
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Neither field is tested for null. Both must therefore be assigned before the first
			// Dispose call, or the resulting exception ends disposal before any Release and leaves
			// the flag false.
			_eventProvider.Dispose();
			_connectionPointContainer.Dispose();
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}

		/// <summary>
		/// Handlers are not stored on this object. Both add and remove forward the handler to
		/// _eventProvider, so the provider alone decides which handlers are attached.
		/// </summary>
		public override event IImageDocumentEvents_TransformationMadeEventHandler TransformationMade
		{
			add
			{
				// Assigning to this interface-typed local reaches TransformationMade as declared
				// on IImageDocumentEvents_Event, including when the provider implements that event
				// explicitly.
				IImageDocumentEvents_Event w = _eventProvider;
				w.TransformationMade += value;
			}

			remove
			{
				// Removal goes to the same provider as add. Unlike the collections' GetEnumerator,
				// neither accessor checks _isDisposed.
				IImageDocumentEvents_Event w = _eventProvider;
				w.TransformationMade -= value;
			}
		}
	}

	internal partial class IPointInternal: IPoint, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Worked example: with a count of 1, one Release call is made and the counter reaches
			// 0 before base.Dispose runs.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IPDFPictureInternal: IPDFPicture, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			// Repeated disposal is harmless here: the second call returns before any Release, so
			// no reference is released twice.
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IPDFPicturesInternal: IPDFPictures, IIterable<IPDFPicture>, IDisposable
	{
		private bool _isDisposed;

		public override IEnumerator GetEnumerator()
		{
			// The exception names IPDFPictures, the same type name given as the base of this
			// wrapper.
			if (_isDisposed)
				throw new ObjectDisposedException("IPDFPictures");

			// Elements are typed as IPDFPicture, matching the IIterable<IPDFPicture> this class
			// declares.
			return new EnumeratorImpl<IPDFPicture>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IPDFExportParamsInternal: PDFExportParams, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// The base here is PDFExportParams rather than an I-prefixed name, but disposal follows
		/// the same steps as every other wrapper.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IPictureExportParamsInternal: PictureExportParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Worked example: a count of 5 produces five Release calls, one per pass, with the
			// counter stepping 5, 4, 3, 2, 1 and then stopping at 0.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IPageMarginsInternal: IPageMargins, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			// Each instance has its own flag, so disposing one export-parameter wrapper has no
			// effect on any other instance of this class.
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IRTFExportParamsInternal: RTFExportParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				// Each pass calls Release and then decrements, so the number of Release calls
				// equals the counter's value when the loop starts.
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ITextExportParamsInternal: TextExportParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Once the counter reaches zero, base.Dispose is the only remaining step.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IXLExportParamsInternal: XLExportParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Release is called with no arguments, one call per counted reference.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IHTMLExportParamsInternal: HTMLExportParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The loop makes no Release call when the counter is already 0 on entry.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IXMLExportParamsInternal: XMLExportParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			// An early return leaves the counter and the base object exactly as the first
			// successful Dispose left them.
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IPPTExportParamsInternal: PPTExportParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Draining the counter comes before the base call, never after it.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IAltoExportParamsInternal: AltoExportParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			// The check comes before any side effect, so an extra call makes no change at all.
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IEBookExportParamsInternal: EBookExportParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// When the loop ends, __AddrefCallsCount is 0 unless it started at a negative value.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IXPSExportParamsInternal: XPSExportParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The base call is the last step before the flag is set, after every Release.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ICharacterRecognitionVariantInternal: ICharacterRecognitionVariant, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// A single-variant wrapper releases only its own counted references. Variants fetched
			// from a collection each carry their own count.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ICharacterRecognitionVariantsInternal: ICharacterRecognitionVariants, IIterable<ICharacterRecognitionVariant>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// Throws ObjectDisposedException naming ICharacterRecognitionVariants once this collection
		/// has been disposed. Otherwise it yields ICharacterRecognitionVariant elements through
		/// EnumeratorImpl.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("ICharacterRecognitionVariants");

			return new EnumeratorImpl<ICharacterRecognitionVariant>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IWordRecognitionVariantInternal: IWordRecognitionVariant, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The loop condition is re-read on every pass, so the count in effect when the loop
			// exits is what the base class sees.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IWordRecognitionVariantsInternal: IWordRecognitionVariants, IIterable<IWordRecognitionVariant>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// Creating an enumerator on a disposed IWordRecognitionVariants fails immediately, before
		/// any element is read.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("IWordRecognitionVariants");

			// The enumerator is typed to IWordRecognitionVariant, the element type this class
			// declares through IIterable.
			return new EnumeratorImpl<IWordRecognitionVariant>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IFontStyleInternal: IFontStyle, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Worked example: starting from 3, the loop calls Release three times and exits with
			// the counter at 0.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ICharParamsInternal: ICharParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Release always runs before the base class is disposed.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IParagraphParamsInternal: ParagraphParams, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// The base is ParagraphParams, but the disposal sequence is identical: guard, release
		/// loop, base call, flag.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IStringsCollectionInternal: IStringsCollection, IIterable<String>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// Fails with ObjectDisposedException naming IStringsCollection when called after Dispose.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("IStringsCollection");

			// The lowercase string keyword is an alias for System.String, so this enumerator's
			// element type matches the IIterable<String> declared above.
			return new EnumeratorImpl<string>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IScanSourceCapabilitiesInternal: IScanSourceCapabilities, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// A capabilities wrapper hands back its counted references before the base object is
			// disposed.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IScanSourceSettingsInternal: ScanSourceSettings, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The count is consumed one reference per pass until nothing counted remains.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IScanCallbackInternal: IScanCallback, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Callback objects follow the same single-run rule: a second Dispose returns before
			// touching any reference.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IScanSourceInternal: IScanSource, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The counter is decremented only after each Release call returns.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IScanSourcesInternal: IScanSources, IIterable<IScanSource>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// Once disposed, enumeration over the scan sources fails with ObjectDisposedException
		/// naming IScanSources.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("IScanSources");

			// Each element produced is typed as IScanSource, matching IIterable<IScanSource>.
			return new EnumeratorImpl<IScanSource>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IScanManagerInternal: IScanManager, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Releasing in a loop rather than once matters when several references were counted. A
			// count of 4 needs four calls.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IEnumDictionaryWordsInternal: IEnumDictionaryWords, IDisposable
	{
		/// <summary>
		/// IEnumDictionaryWords is used here as a base class with an overridable Dispose, and this
		/// wrapper adds only the disposal sequence.
		/// </summary>
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IDictionaryInternal: IDictionary, IDisposable
	{
		/// <summary>
		/// IDictionary here must be a class with a virtual Dispose(bool), because this method
		/// overrides it. The System.Collections.IDictionary interface could not be overridden this
		/// way.
		/// </summary>
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ILanguageDatabaseInternal: ILanguageDatabase, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The order of steps is fixed: no base disposal happens while __AddrefCallsCount is
			// still positive.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IParagraphLineInternal: IParagraphLine, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// A count of 0 on entry means the loop is skipped and only base.Dispose runs.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IParagraphLinesInternal: IParagraphLines, IIterable<IParagraphLine>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// After disposal, IParagraphLines refuses enumeration by throwing ObjectDisposedException.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("IParagraphLines");

			// Hands this object to EnumeratorImpl typed to IParagraphLine elements.
			return new EnumeratorImpl<IParagraphLine>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IWordInternal: IWord, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Worked example: a count of 2 gives Release, decrement to 1, Release, decrement to 0,
			// and the loop exits.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IWordsInternal: IWords, IIterable<IWord>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// Enumeration over IWords throws ObjectDisposedException once Dispose has completed.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("IWords");

			// Yields IWord elements, the type given to IIterable in this class's declaration.
			return new EnumeratorImpl<IWord>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ITabPositionInternal: ITabPosition, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The loop runs only while the counter is positive.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ITabPositionsInternal: ITabPositions, IIterable<ITabPosition>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// A disposed ITabPositions collection cannot start a new enumeration. The check throws
		/// before any enumerator exists.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("ITabPositions");

			// Elements come back typed as ITabPosition.
			return new EnumeratorImpl<ITabPosition>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IHyperlinkInternal: IHyperlink, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Each counted reference is matched by exactly one Release call.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IParagraphStyleInternal: IParagraphStyle, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Release is never called after base.Dispose has run.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IListLevelInternal: IListLevel, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// A list-level wrapper drains its counter before its base class is disposed, the same
			// as the enclosing list.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IListInternal: IList, IIterable<IListLevel>, IDisposable
	{
		/// <summary>
		/// IList here resolves to a base class with an overridable GetEnumerator, not to the
		/// System.Collections.IList interface. Its items are IListLevel values.
		/// </summary>
		private bool _isDisposed;

		public override IEnumerator GetEnumerator()
		{
			// The name in the exception is IList, matching the base type of this wrapper.
			if (_isDisposed)
				throw new ObjectDisposedException("IList");

			return new EnumeratorImpl<IListLevel>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IListParamsInternal: ListParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Worked example: with a count of 6, six Release calls are made before base.Dispose.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IParagraphInternal: IParagraph, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Only after this loop finishes does control reach the base class.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IParagraphsInternal: IParagraphs, IIterable<IParagraph>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// After Dispose, requesting an enumerator throws ObjectDisposedException naming
		/// IParagraphs.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("IParagraphs");

			// Yields IParagraph elements over this collection object.
			return new EnumeratorImpl<IParagraph>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ITextOrientationInternal: ITextOrientation, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The counter is brought to zero one step at a time.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ITextInternal: IText, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// When the loop exits, no counted references remain to be released.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ITextBlockAnalysisParamsInternal: TextBlockAnalysisParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The base is TextBlockAnalysisParams, and the disposal steps match the other
			// parameter wrappers.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ITextBlockInternal: ITextBlock, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Release calls come strictly before base.Dispose.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IBarcodeSymbolInternal: IBarcodeSymbol, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// A count of 1 needs exactly one pass through the loop.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IBarcodeTextInternal: IBarcodeText, IIterable<IBarcodeSymbol>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// An IBarcodeText enumerates IBarcodeSymbol items and refuses to do so after disposal.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("IBarcodeText");

			// The element type here is IBarcodeSymbol, not IBarcodeText.
			return new EnumeratorImpl<IBarcodeSymbol>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IBarcodeBlockInternal: IBarcodeBlock, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Barcode block wrappers drain their counter the same way text blocks do.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IRasterPictureBlockInternal: IRasterPictureBlock, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// No Release call is made when the counter is not positive.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ITableCellInternal: ITableCell, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// A single cell releases only the references counted on this cell object.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ITableCellsInternal: ITableCells, IIterable<ITableCell>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// Throws ObjectDisposedException naming ITableCells after disposal. Otherwise it
		/// enumerates ITableCell elements.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("ITableCells");

			return new EnumeratorImpl<ITableCell>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ITableSeparatorInternal: ITableSeparator, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The counter is decremented once per Release, so the two always stay in step.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ITableSeparatorsInternal: ITableSeparators, IIterable<ITableSeparator>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// Enumerating a disposed ITableSeparators throws instead of yielding ITableSeparator
		/// elements.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("ITableSeparators");

			return new EnumeratorImpl<ITableSeparator>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ITableBlockInternal: ITableBlock, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Release happens first and base.Dispose second.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ICheckmarkTrainingDataInternal: ICheckmarkTrainingData, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Worked example: a count of 3 means three Release calls before the base object is
			// disposed.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ICheckmarkBlockInternal: ICheckmarkBlock, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Each checkmark block keeps its own counter and flag, separate from any group it
			// belongs to.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ICheckmarkGroupInternal: ICheckmarkGroup, IIterable<ICheckmarkBlock>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// An ICheckmarkGroup enumerates ICheckmarkBlock items and throws ObjectDisposedException
		/// once disposed.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("ICheckmarkGroup");

			return new EnumeratorImpl<ICheckmarkBlock>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ISeparatorBlockInternal: ISeparatorBlock, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The loop exits as soon as the counter reaches 0.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ISeparatorGroupInternal: ISeparatorGroup, IIterable<ISeparatorBlock>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// Enumeration over an ISeparatorGroup yields ISeparatorBlock items and fails after
		/// disposal.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("ISeparatorGroup");

			return new EnumeratorImpl<ISeparatorBlock>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IVectorPictureBlockInternal: IVectorPictureBlock, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Vector picture blocks use the same release loop as raster picture blocks.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IAutoAnalysisBlockInternal: IAutoAnalysisBlock, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Nothing else is torn down here besides the counted references and the base object.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class IBlockInternal: IBlock, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The generic block wrapper follows the same sequence as each specialised block
			// wrapper.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ILayoutBlocksInternal: ILayoutBlocks, IIterable<IBlock>, IDisposable
	{
		private bool _isDisposed;

		/// <summary>
		/// An ILayoutBlocks collection yields IBlock elements and throws ObjectDisposedException
		/// once disposed.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if (_isDisposed)
				throw new ObjectDisposedException("ILayoutBlocks");

			return new EnumeratorImpl<IBlock>(this);
		}

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The collection's own counted references are released here, apart from any references
			// held by its blocks.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}

	internal partial class ISortingBlocksParamsInternal: SortingBlocksParams, IDisposable
	{
		private bool _isDisposed;

		public override void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// The base is SortingBlocksParams, and disposal ends, as in every wrapper here, by
			// calling base.Dispose and then setting the flag.
			while (__AddrefCallsCount > 0)
			{
				Release();
				__AddrefCallsCount--;
			}
			base.Dispose(disposing);
			_isDisposed = true;
		}
	}
}
