/*
 * Wraps a native document object in an abstract managed class whose instances hold the native
 * pointer in __Instance. Native pointers become wrappers through __GetOrCreateInstance, which
 * reuses a live wrapper from a static weak-reference map or builds an ICRDocumentInternal through
 * one of two factories and registers it. Managed acquisitions, as opposed to calls from hooks, are
 * counted in __AddrefCallsCount. The public surface is a set of abstract operations plus
 * properties that forward every read and write to the matching Get or Put method. Each native slot
 * also has a static delegate field and a hook that returns E_NOTIMPL, and equality and hashing go
 * by the native pointer rather than by wrapper identity.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Collections.Concurrent;
    using System.Security;

    public unsafe abstract partial class ICRDocument : IDisposable
    {
        /// <summary>
        /// Mirrors the native object's layout as 8 bytes with a single pointer-sized field at
        /// offset 0, so a wrapped native pointer can be read as this struct.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Entry point in the native GarroNo library, called with Cdecl; it receives the memory
            /// to build in as __instance and returns a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRDocument@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// The cctor entry takes the target memory plus a second native pointer _0 and returns
            /// a pointer, with the same library and calling convention as ctor.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRDocument@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;
        /// <summary>
        /// The native pointer this wrapper stands for; ==, GetHashCode and
        /// __UnregisterManagedInstance all key on it. Only this class and derived classes in the
        /// same assembly can set it, because the setter is private protected.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Builds a fresh wrapper without reading or updating NativeToManagedMap, so two calls with
        /// one pointer give two distinct wrappers; __GetOrCreateInstance is the path that keeps one
        /// registered wrapper per pointer.
        /// </summary>
        internal static ICRDocument __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICRDocumentInternal((void*) native, skipVTables, calledFromHook: false);
        }

        /// <summary>
        /// Differs from the no-hook factory only in passing calledFromHook: true to the
        /// ICRDocumentInternal constructor; __GetOrCreateInstance chooses it when its own
        /// calledFromHook flag is set.
        /// </summary>
        internal static ICRDocument __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICRDocumentInternal((void*) native, skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Static map from native pointer to wrapper, shared by every ICRDocument wrapper in the
        /// process. Weak references let a listed wrapper still be collected; its entry then fails
        /// TryGetTarget and is overwritten the next time that pointer is wrapped.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<ICRDocument>> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<ICRDocument>>();

        /// <summary>
        /// Returns the registered wrapper for a native pointer, creating one on first use. Example
        /// with pointer P: a first managed call finds no entry, creates a wrapper, raises its count
        /// to 1 and registers it; a second managed call finds the live entry and raises the count
        /// to 2; a call from a hook then returns that same wrapper and leaves the count at 2.
        /// </summary>
        internal static ICRDocument __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // Zero maps to null, not to a wrapper, so callers must handle a null result.
            if (native == global::System.IntPtr.Zero)
                return null;
            // Both checks must pass; an entry whose wrapper has been collected falls through to
            // creation as if the pointer were new.
            if (NativeToManagedMap.TryGetValue(native, out var reference) && reference.TryGetTarget(out var instance))
            {
                // Calls from a hook do not raise the count on reuse, while managed callers do.
                // A new wrapper made from a hook is not counted either.
                if (!calledFromHook) instance.__AddrefCallsCount++;
                return instance;
            }
            // The flag picks the factory, which passes it on to the ICRDocumentInternal
            // constructor.
            if (calledFromHook)
                instance = __CreateInstanceFromHook(native);
            else
                instance = __CreateInstanceNoHook(native);
            if (!calledFromHook)
                instance.__AddrefCallsCount++;
            // Registration runs after counting, and the indexer in __RegisterManagedInstance
            // replaces any stale entry for this pointer.
            __RegisterManagedInstance(native, instance);
            return instance;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, ICRDocument @managed)
        {
            // Indexer assignment adds or overwrites, so if two wrappers are registered for one
            // pointer, the later one is the one later lookups find.
            NativeToManagedMap[native] = new global::System.WeakReference<ICRDocument>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<ICRDocument> ignored;
            // Removes the entry keyed by this wrapper's own __Instance; a missing key is not an
            // error, since TryRemove then just returns false.
            NativeToManagedMap.TryRemove(__Instance, out ignored);
        }

        /// <summary>
        /// Raised by __GetOrCreateInstance for managed acquisitions only; volatile makes each read
        /// see the latest written value from any thread.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>Class finalizer. Called automatically when the current instance is garbage collected.</summary>
        ~ICRDocument()
        {
            // Runs only when Dispose() was not called, because Dispose() suppresses finalization;
            // passes false to the Dispose overload.
            Dispose(false);
        }

        /// <summary>Explicitly release object (use the "using" statement), so that it cannot not wait until the Garbage Collector kicks in.</summary>
        public void Dispose() {
            // Calls the overload with true first, then suppresses finalization so the finalizer
            // does not run the cleanup a second time.
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The operations below have no body here; the concrete subclass the factories create,
        /// ICRDocumentInternal, supplies them.
        /// </summary>
        public abstract void Export(string FileName, FileExportFormatEnum Format, object ExportParams);

        /// <summary>
        /// Implementations must assign both out collections before returning, as C# requires for
        /// out parameters.
        /// </summary>
        public abstract void ExportPages(string ExportFileName, FileExportFormatEnum Format, object ExportParams, IIntsCollection PageIndices, out IStringsCollection AdditionalFiles, out IStringsCollection AdditionalDirectories);

        public abstract void ExportToMemory(IFileWriter FileWriter, FileExportFormatEnum Format, object ExportParams);

        public abstract IEngine GetApplication();

        /// <summary>
        /// Defaults of null are fixed at each call site, so callers may omit any trailing
        /// parameters.
        /// </summary>
        public abstract void Process(DocumentProcessingParams DocumentProcessingParams = null);

        public abstract void ProcessPages(IIntsCollection PageIndices, DocumentProcessingParams DocumentProcessingParams = null);

        public abstract void Preprocess(PagePreprocessingParams PreprocessingParams = null, ObjectsExtractionParams ExtractionParams = null, RecognizerParams RecognizerParams = null, PageSplittingParams SplittingParams = null);

        public abstract void PreprocessPages(IIntsCollection PageIndices, PagePreprocessingParams PreprocessingParams = null, ObjectsExtractionParams ExtractionParams = null, RecognizerParams RecognizerParams = null, PageSplittingParams SplittingParams = null);

        public abstract void Analyze(PageAnalysisParams AnalysisParams = null, ObjectsExtractionParams ExtractionParams = null, RecognizerParams RecognizerParams = null);

        public abstract void AnalyzePages(IIntsCollection PageIndices, PageAnalysisParams AnalysisParams = null, ObjectsExtractionParams ExtractionParams = null, RecognizerParams RecognizerParams = null);

        public abstract void Recognize(SynthesisParamsForPage SynthesisParamsForPage = null, ObjectsExtractionParams ExtractionParams = null);

        public abstract void RecognizePages(IIntsCollection PageIndices, SynthesisParamsForPage SynthesisParamsForPage = null, ObjectsExtractionParams ExtractionParams = null);

        public abstract void Synthesize(SynthesisParamsForDocument SynthesisParamsForDocument = null);

        public abstract void SynthesizePages(IIntsCollection PageIndices, SynthesisParamsForDocument SynthesisParamsForDocument = null);

        public abstract void AddImageFile(string ImageFileName, PrepareImageMode PrepareMode = null, IIntsCollection PageIndices = null);

        public abstract void AddImageFileWithPassword(string ImageFileName, string Password, PrepareImageMode PrepareMode = null, IIntsCollection PageIndices = null);

        public abstract void AddImageFileWithPasswordCallback(string ImageFileName, IImagePasswordCallback Callback, PrepareImageMode PrepareMode = null, IIntsCollection PageIndices = null);

        public abstract void AddImageDocument(ImageDocument ImageDocument);

        /// <summary>
        /// HGlobal is passed as a long, and its hook takes it as a long too, not as a pointer.
        /// </summary>
        public abstract void AddImageFileFromMemory(long HGlobal, IImagePasswordCallback Callback = null, PrepareImageMode PrepareMode = null, IIntsCollection PageIndices = null, string FileName = null);

        public abstract CRPages GetPages();

        public abstract string GetTempDir();

        public abstract void PutTempDir(string TempDirPath);

        public abstract IDocumentContentInfo GetDocumentContentInfo();

        public abstract void PutDocumentContentInfo(IDocumentContentInfo Value);

        public abstract PageFlushingPolicyEnum GetPageFlushingPolicy();

        public abstract void PutPageFlushingPolicy(PageFlushingPolicyEnum Value);

        public abstract IPlainText GetPlainText();

        public abstract void Close();

        public abstract void SaveToFolder(string Path);

        public abstract void LoadFromFolder(string Path);

        public abstract void AddPage(CRPage Page);

        public abstract IBusinessCards GetBusinessCards();

        public abstract bool GetDocumentStructureOutOfDate();

        public abstract string GetBasicLanguage();

        public abstract IDetectedLanguages GetDetectedLanguages();

        public abstract ISplitRegions SplitPages(IIntsCollection PageIndices, PageSplittingParams PageSplittingParams, ObjectsExtractionParams ExtractionParams);

        public abstract bool GetSourceHasTextualContent();

        public abstract IPDFAttachments GetPDFAttachments();

        public abstract IStringsCollection GetPDFFontNames();

        public abstract void AddImageFileFromStream(IReadStream Stream, IImagePasswordCallback Callback = null, PrepareImageMode PrepareMode = null, IIntsCollection PageIndices = null, string FileName = null);

        public abstract void ConvertFromOldVersion(string Path, GarroNoVersionEnum CreVersion);

        public abstract bool GetSourceHasDigitalSignature();

        public abstract bool CheckTextLayer(CheckingTextModeEnum CheckingMode, IIntsCollection PageIndices = null);

        public abstract long GetAllocatedSize();

        public abstract void AddImageFileFromAttachment(IPDFAttachment Attachment, IImagePasswordCallback Callback = null, PrepareImageMode PrepareMode = null, IIntsCollection PageIndices = null);

        /// <summary>
        /// Each property below forwards to its Get or Put method on every access and caches
        /// nothing, so two reads of, for example, Pages make two calls to GetPages.
        /// </summary>
        public IEngine Application
        {
            get => GetApplication();
        }

        public CRPages Pages
        {
            get => GetPages();
        }

        /// <summary>
        /// One of the few read-write properties here: the getter calls GetTempDir and the setter
        /// hands value to PutTempDir unchanged.
        /// </summary>
        public string TempDir
        {
            get => GetTempDir();
            set => PutTempDir(value);
        }

        public IDocumentContentInfo DocumentContentInfo
        {
            get => GetDocumentContentInfo();
            set => PutDocumentContentInfo(value);
        }

        public PageFlushingPolicyEnum PageFlushingPolicy
        {
            get => GetPageFlushingPolicy();
            set => PutPageFlushingPolicy(value);
        }

        public IPlainText PlainText
        {
            get => GetPlainText();
        }

        public IBusinessCards BusinessCards
        {
            get => GetBusinessCards();
        }

        public bool DocumentStructureOutOfDate
        {
            get => GetDocumentStructureOutOfDate();
        }

        public string BasicLanguage
        {
            get => GetBasicLanguage();
        }

        public IDetectedLanguages DetectedLanguages
        {
            get => GetDetectedLanguages();
        }

        public bool SourceHasTextualContent
        {
            get => GetSourceHasTextualContent();
        }

        public IPDFAttachments PDFAttachments
        {
            get => GetPDFAttachments();
        }

        public IStringsCollection PDFFontNames
        {
            get => GetPDFFontNames();
        }

        public bool SourceHasDigitalSignature
        {
            get => GetSourceHasDigitalSignature();
        }

        public long AllocatedSize
        {
            get => GetAllocatedSize();
        }

        /// <summary>
        /// Static delegate field for the GetApplication slot, shared by all ICRDocument wrappers,
        /// paired with the hook beside it; the remaining slots follow the same pattern.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Each hook in this class has this shape: it ignores its arguments, writes nothing through
        /// any result pointer, and returns the E_NOTIMPL HRESULT, so a native caller of the slot
        /// gets a failure code and no output.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr _ProcessDelegateInstance;

        private static int _ProcessDelegateHook(global::System.IntPtr __instance, global::System.IntPtr DocumentProcessingParams)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr _ProcessPagesDelegateInstance;

        private static int _ProcessPagesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr PageIndices, global::System.IntPtr DocumentProcessingParams)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr _PreprocessDelegateInstance;

        private static int _PreprocessDelegateHook(global::System.IntPtr __instance, global::System.IntPtr PreprocessingParams, global::System.IntPtr ExtractionParams, global::System.IntPtr RecognizerParams, global::System.IntPtr SplittingParams)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr _PreprocessPagesDelegateInstance;

        private static int _PreprocessPagesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr PageIndices, global::System.IntPtr PreprocessingParams, global::System.IntPtr ExtractionParams, global::System.IntPtr RecognizerParams, global::System.IntPtr SplittingParams)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr _AnalyzeDelegateInstance;

        private static int _AnalyzeDelegateHook(global::System.IntPtr __instance, global::System.IntPtr AnalysisParams, global::System.IntPtr ExtractionParams, global::System.IntPtr RecognizerParams)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr _AnalyzePagesDelegateInstance;

        private static int _AnalyzePagesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr PageIndices, global::System.IntPtr AnalysisParams, global::System.IntPtr ExtractionParams, global::System.IntPtr RecognizerParams)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr _RecognizeDelegateInstance;

        private static int _RecognizeDelegateHook(global::System.IntPtr __instance, global::System.IntPtr SynthesisParamsForPage, global::System.IntPtr ExtractionParams)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr _RecognizePagesDelegateInstance;

        private static int _RecognizePagesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr PageIndices, global::System.IntPtr SynthesisParamsForPage, global::System.IntPtr ExtractionParams)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr _SynthesizeDelegateInstance;

        private static int _SynthesizeDelegateHook(global::System.IntPtr __instance, global::System.IntPtr SynthesisParamsForDocument)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr _SynthesizePagesDelegateInstance;

        private static int _SynthesizePagesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr PageIndices, global::System.IntPtr SynthesisParamsForDocument)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_charPtr_IntPtr_IntPtr _AddImageFileDelegateInstance;

        private static int _AddImageFileDelegateHook(global::System.IntPtr __instance, string ImageFileName, global::System.IntPtr PrepareMode, global::System.IntPtr PageIndices)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_charPtr_charPtr_IntPtr_IntPtr _AddImageFileWithPasswordDelegateInstance;

        private static int _AddImageFileWithPasswordDelegateHook(global::System.IntPtr __instance, string ImageFileName, string Password, global::System.IntPtr PrepareMode, global::System.IntPtr PageIndices)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_charPtr_IntPtr_IntPtr_IntPtr _AddImageFileWithPasswordCallbackDelegateInstance;

        private static int _AddImageFileWithPasswordCallbackDelegateHook(global::System.IntPtr __instance, string ImageFileName, global::System.IntPtr Callback, global::System.IntPtr PrepareMode, global::System.IntPtr PageIndices)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr _AddImageDocumentDelegateInstance;

        private static int _AddImageDocumentDelegateHook(global::System.IntPtr __instance, global::System.IntPtr ImageDocument)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_long_IntPtr_IntPtr_IntPtr_charPtr _AddImageFileFromMemoryDelegateInstance;

        private static int _AddImageFileFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal, global::System.IntPtr Callback, global::System.IntPtr PrepareMode, global::System.IntPtr PageIndices, string FileName)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetPagesDelegateInstance;

        private static int _GetPagesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetTempDirDelegateInstance;

        /// <summary>
        /// The string result is declared as ref string on the hook side, and the hook leaves it as
        /// it was.
        /// </summary>
        private static int _GetTempDirDelegateHook(global::System.IntPtr __instance, ref string TempDirPath)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutTempDirDelegateInstance;

        private static int _PutTempDirDelegateHook(global::System.IntPtr __instance, string TempDirPath)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetDocumentContentInfoDelegateInstance;

        private static int _GetDocumentContentInfoDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutDocumentContentInfoDelegateInstance;

        private static int _PutDocumentContentInfoDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_GarroNo_PageFlushingPolicyEnumPtr _GetPageFlushingPolicyDelegateInstance;

        /// <summary>
        /// The enum result arrives through a typed pointer, while PutPageFlushingPolicy takes the
        /// enum by value; both hooks return E_NOTIMPL.
        /// </summary>
        private static int _GetPageFlushingPolicyDelegateHook(global::System.IntPtr __instance, global::GarroNo.PageFlushingPolicyEnum* Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_GarroNo_PageFlushingPolicyEnum _PutPageFlushingPolicyDelegateInstance;

        private static int _PutPageFlushingPolicyDelegateHook(global::System.IntPtr __instance, global::GarroNo.PageFlushingPolicyEnum Value)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetPlainTextDelegateInstance;

        private static int _GetPlainTextDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr _CloseDelegateInstance;

        private static int _CloseDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_charPtr _SaveToFolderDelegateInstance;

        private static int _SaveToFolderDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFolderDelegateInstance;

        private static int _LoadFromFolderDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr _AddPageDelegateInstance;

        private static int _AddPageDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Page)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetBusinessCardsDelegateInstance;

        private static int _GetBusinessCardsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDocumentStructureOutOfDateDelegateInstance;

        /// <summary>
        /// Boolean results cross to native code as a short written through a pointer, while the
        /// managed GetDocumentStructureOutOfDate returns bool; the same pairing holds for the
        /// textual-content and digital-signature hooks.
        /// </summary>
        private static int _GetDocumentStructureOutOfDateDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetBasicLanguageDelegateInstance;

        private static int _GetBasicLanguageDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetDetectedLanguagesDelegateInstance;

        private static int _GetDetectedLanguagesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr _SplitPagesDelegateInstance;

        /// <summary>
        /// The managed SplitPages returns ISplitRegions, but its hook takes the result as a fourth
        /// pointer after the three inputs.
        /// </summary>
        private static int _SplitPagesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr PageIndices, global::System.IntPtr PageSplittingParams, global::System.IntPtr ExtractionParams, global::System.IntPtr SplitRegions)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetSourceHasTextualContentDelegateInstance;

        private static int _GetSourceHasTextualContentDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetPDFAttachmentsDelegateInstance;

        private static int _GetPDFAttachmentsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetPDFFontNamesDelegateInstance;

        private static int _GetPDFFontNamesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr_charPtr _AddImageFileFromStreamDelegateInstance;

        private static int _AddImageFileFromStreamDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Stream, global::System.IntPtr Callback, global::System.IntPtr PrepareMode, global::System.IntPtr PageIndices, string FileName)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_charPtr_GarroNo_GarroNoVersionEnum _ConvertFromOldVersionDelegateInstance;

        private static int _ConvertFromOldVersionDelegateHook(global::System.IntPtr __instance, string Path, global::GarroNo.GarroNoVersionEnum CreVersion)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetSourceHasDigitalSignatureDelegateInstance;

        private static int _GetSourceHasDigitalSignatureDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_GarroNo_CheckingTextModeEnum_IntPtr_shortPtr _CheckTextLayerDelegateInstance;

        /// <summary>
        /// Takes the checking mode by value and the page indices as a pointer, and returns its bool
        /// result through a short pointer, which stays unwritten here.
        /// </summary>
        private static int _CheckTextLayerDelegateHook(global::System.IntPtr __instance, global::GarroNo.CheckingTextModeEnum CheckingMode, global::System.IntPtr PageIndices, short* Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_longPtr _GetAllocatedSizeDelegateInstance;

        /// <summary>
        /// The allocated size comes back through a long pointer, matching the long that
        /// GetAllocatedSize returns.
        /// </summary>
        private static int _GetAllocatedSizeDelegateHook(global::System.IntPtr __instance, long* Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr _AddImageFileFromAttachmentDelegateInstance;

        /// <summary>
        /// Last hook in the table; like the others it returns E_NOTIMPL without touching
        /// Attachment, Callback, PrepareMode or PageIndices.
        /// </summary>
        private static int _AddImageFileFromAttachmentDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Attachment, global::System.IntPtr Callback, global::System.IntPtr PrepareMode, global::System.IntPtr PageIndices)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        /// <summary>
        /// Equality is by native pointer, so two distinct wrappers over the same __Instance compare
        /// equal. Example: two nulls give true; when only obj2 is null, the second check returns
        /// false before __Instance is read, so no null is dereferenced.
        /// </summary>
        public static bool operator==(ICRDocument obj1, ICRDocument obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        /// <summary>
        /// Defined as the negation of ==, so the two operators cannot disagree.
        /// </summary>
        public static bool operator!=(ICRDocument obj1, ICRDocument obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// An object that is not an ICRDocument becomes null from the as cast and gives false;
        /// otherwise the result comes from the pointer comparison in ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            var arg = obj as ICRDocument;
            return !ReferenceEquals(arg, null) && arg == this;
        }

        /// <summary>
        /// Hashes the native pointer, consistent with ==, so wrappers that are equal by pointer
        /// also hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Static pointer arrays shared by every ICRDocument wrapper.
        /// </summary>
        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;
    }
}
