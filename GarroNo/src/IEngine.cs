/*
 * Wraps an engine object from the GarroNo native library in an abstract managed class. Its
 * properties and abstract methods cover settings, licensing, factories for parameter and document
 * objects, image loading, logging and pattern training. Wrappers are found by native pointer in a
 * process-wide map of weak references: __GetOrCreateInstance returns the live wrapper for a
 * pointer, or builds an IEngineInternal, registers it and counts the hand-out. Each native method
 * has a static delegate field typed by its native signature and a static hook that only returns
 * E_NOTIMPL. Equality and hashing go by the native pointer, so wrappers over one native object
 * compare equal.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using IntPtr = System.IntPtr;

namespace GarroNo
{
    public abstract unsafe partial class IEngine : IDisposable
    {
        /// <summary>
        /// Native object layout as seen from managed code: 8 bytes with a single pointer at offset
        /// 0. That matches one pointer on a 64-bit process, and any memory handed to ctor or cctor
        /// must be at least this large.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            /// <summary>
            /// Offset 0 holds the native object's virtual table pointer, so reading this field
            /// yields the address of the table of native method entries for the instance.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Runs the native constructor that takes only the instance pointer, using the entry
            /// point named below with the Cdecl convention. It writes into the memory at __instance
            /// and returns a pointer. SuppressUnmanagedCodeSecurity skips the per-call security
            /// stack walk on runtimes that perform one.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IEngine@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Native constructor taking a second object pointer _0 besides the target __instance.
            /// Both pointers must refer to live native memory of at least the 8 bytes described by
            /// __Internal, or the native side reads or writes out of bounds.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IEngine@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        /// <summary>
        /// Per-instance state that derived wrappers such as IEngineInternal can set. private
        /// protected limits access to subclasses declared in this assembly.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Standard COM HRESULT for "not implemented". unchecked is required because 0x80004001 is
        /// larger than int.MaxValue and must wrap to a negative int; HRESULT failure codes have the
        /// high bit set.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>
        /// One static delegate per native engine method, each named after that method and typed by
        /// its native signature: an int HRESULT return, the instance pointer first, then the
        /// arguments. Out-values are passed as pointers, as in MessagesLanguageEnumPtr here.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_MessagesLanguageEnumPtr _GetMessagesLanguageDelegateInstance;
        /// <summary>
        /// Setters take the value itself rather than a pointer. The Get/Put delegate pairs line up
        /// with the read/write properties declared further down.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_MessagesLanguageEnum _PutMessagesLanguageDelegateInstance;
        private static Delegates.Func_int_IntPtr_longPtr _GetParentWindowDelegateInstance;
        private static Delegates.Func_int_IntPtr_long _PutParentWindowDelegateInstance;
        /// <summary>
        /// Strings cross as char pointers. Getters take a pointer to a pointer, so the native side
        /// writes a string pointer back rather than filling a caller buffer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetApplicationTitleDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _PutApplicationTitleDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetPathDelegateInstance;
        /// <summary>
        /// A bare IntPtr in last position is the slot that receives an interface pointer for the
        /// object the native call returns.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetMultiProcessingParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetPredefinedLanguagesDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetRecognitionSpeedLimitDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutRecognitionSpeedLimitDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetTotalObjectsCountDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetVersionDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetAvailablePredefinedLanguagesDelegateInstance;
        /// <summary>
        /// Booleans cross the boundary as 16-bit short values. The bool properties and the Is...
        /// checks are converted to and from this width.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetAutoCleanRecognizerSessionDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutAutoCleanRecognizerSessionDelegateInstance;
        /// <summary>
        /// Only the instance pointer: the native call has no arguments and reports nothing but its
        /// HRESULT.
        /// </summary>
        private static Delegates.Func_int_IntPtr _CleanRecognizerSessionDelegateInstance;
        /// <summary>
        /// The widest engine signature: two path strings, then six pointers in the same order as
        /// InjectTextLayer's optional arguments, ending with the TextLayerInjectionParams pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr_charPtr_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr _InjectTextLayerDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetCurrentLicenseDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr_charPtr_IntPtr _GetAvailableLicensesDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr_short _SetCurrentLicenseDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _SetLicensingConnectionRecoveryCallbackDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _RestartLicensingDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateDocumentProcessingParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreatePageProcessingParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreatePagePreprocessingParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreatePageAnalysisParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateTableAnalysisParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateRecognizerParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateBarcodeParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateImageProcessingParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateSynthesisParamsForPageDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateSynthesisParamsForDocumentDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateObjectsExtractionParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateOrientationDetectionParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreatePrepareImageModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateJpegExtendedParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateTiffExtendedParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreatePDFExportParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateRTFExportParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateTextExportParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateXLExportParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateHTMLExportParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateXMLExportParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreatePPTExportParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateAltoExportParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateEBookExportParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateXPSExportParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateRegionDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateImageModificationDelegateInstance;
        /// <summary>
        /// Four ints passed by value in Left, Top, Right, Bottom order before the result slot, the
        /// same order as CreateRectangle.
        /// </summary>
        private static Delegates.Func_int_IntPtr_int_int_int_int_IntPtr _CreateRectangleDelegateInstance;
        private static Delegates.Func_int_IntPtr_int_int_IntPtr _CreatePointDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateCharParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateParagraphParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateStringsCollectionDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateIntsCollectionDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateRegionsCollectionDelegateInstance;
        private static Delegates.Func_int_IntPtr_short_IntPtr _CreateScanManagerDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateLanguageDatabaseDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateBatchProcessorDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateCRDocumentDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr_IntPtr_IntPtr _CreateCRDocumentFromImageDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateDocumentInformationDictionaryDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateTrainingImageDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateTrainingImagesCollectionDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateTextOrientationDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateHyperlinkDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _CreateEmptyUserPatternDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreatePageSplittingParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateEmptyPageDetectionParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreatePngExtendedParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _SetParallelProcessingCallbackDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateTextLayerInjectionParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr_IntPtr _LoadImageDocDelegateInstance;
        /// <summary>
        /// Bitmap handles and raw data addresses are carried as long, so a full 64-bit value fits
        /// without truncation.
        /// </summary>
        private static Delegates.Func_int_IntPtr_long_charPtr_int_int_IntPtr _PrepareBitmapDelegateInstance;
        private static Delegates.Func_int_IntPtr_long_int_int_IntPtr_IntPtr _OpenBitmapDelegateInstance;
        /// <summary>
        /// The format enum comes first, then five ints (Width, Height, ByteWidth and the two
        /// resolutions), then the data address as a long, the destination folder string and the
        /// PrepareMode pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_BitmapBitsFormatEnum_int_int_int_int_int_long_charPtr_IntPtr _PrepareBitmapBitsDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_BitmapBitsFormatEnum_int_int_int_int_int_long_IntPtr_IntPtr _OpenBitmapBitsDelegateInstance;
        private static Delegates.Func_int_IntPtr_long_charPtr_int_int_IntPtr _PrepareDibDelegateInstance;
        private static Delegates.Func_int_IntPtr_long_int_int_IntPtr_IntPtr _OpenDibDelegateInstance;
        private static Delegates.Func_int_IntPtr_long_IntPtr _LoadImageDocFromMemoryDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr_IntPtr _LoadImageDocFromFileDelegateInstance;
        private static Delegates.Func_int_IntPtr_long_IntPtr_IntPtr_charPtr_IntPtr _OpenImageFileFromMemoryDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr_short _StartLoggingDelegateInstance;
        private static Delegates.Func_int_IntPtr _StopLoggingDelegateInstance;
        private static Delegates.Func_int_IntPtr _ResetTimersDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _DumpTimersDelegateInstance;
        /// <summary>
        /// Conversions take one identifier by value and return the other through a pointer, so
        /// success and value are reported separately.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_LanguageIdEnum_intPtr _ConvertLanguageIdToLCIDDelegateInstance;
        private static Delegates.Func_int_IntPtr_int_GarroNo_LanguageIdEnumPtr _ConvertLCIDToLanguageIdDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr_IntPtr_intPtr _GetNumberOfPagesInImageFileDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _EditUserPatternDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr_IntPtr_charPtr_int_GarroNo_TextTypeEnum _TrainUserPatternDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr_charPtr _MergePatternsDelegateInstance;
        /// <summary>
        /// The module enum is passed by value as LoadFlags.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_GarroNoModuleEnum _LoadModuleDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _LoadProfileDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _LoadPredefinedProfileDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr_IntPtr_shortPtr _IsPdfWithTextualContentDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_shortPtr _IsPdfWithTextualContentFromStreamDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateClassificationEngineDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateMrzProcessingParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateSortingBlocksParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateComparatorDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateMrzXmlExportParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateMrzJsonExportParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreatePageMarginsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr _CreateLayoutFromStreamDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreateBusinessCardSynthesisParamsDelegateInstance;
        /// <summary>
        /// The int timeout goes in and the bool answer comes back through short*.
        /// </summary>
        private static Delegates.Func_int_IntPtr_int_shortPtr _ReleaseOnlineLicenseDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr_IntPtr_shortPtr _IsPdfPortfolioDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_shortPtr _IsPdfPortfolioFromStreamDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CreatePnmExtendedParamsDelegateInstance;

        /// <summary>
        /// Abstract. A subclass supplies the body. ExtendedParams is typed as object, so any
        /// format-specific params object can be passed for the chosen FileFormat.
        /// </summary>
        public abstract IMultipageImageWriter CreateMultipageImageWriter(string FileName, ImageFileFormatEnum FileFormat, object ExtendedParams);

        /// <summary>
        /// Abstract. As with CreateMultipageImageWriter, Params is object, so the params instance
        /// can be chosen to match ExportFormat.
        /// </summary>
        public abstract IExportFileWriter CreateExportFileWriter(string FileName, FileExportFormatEnum ExportFormat, object Params);

        /// <summary>
        /// Abstract. It takes an input path, preparation and processing settings, an export format
        /// with its params as object, a password callback and an output path.
        /// </summary>
        public abstract void RecognizeImageFile(string ImageFileName, IPrepareImageMode PrepareMode, IDocumentProcessingParams DocumentProcessingParams, FileExportFormatEnum ExportFormat, object ExportParams, IImagePasswordCallback PasswordCallback, string OutputFileName);

        /// <summary>
        /// Native pointer this wrapper stands for. The == operator and GetHashCode use it as
        /// identity, and the setter is private protected so only derived wrappers assign it.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Raised by __GetOrCreateInstance each time it returns this wrapper on the non-hook path,
        /// and once when the wrapper is first created. volatile makes writes visible across
        /// threads.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Builds an IEngineInternal over native without touching NativeToManagedMap. The final
        /// false marks it as not created from a hook, and skipVTables is passed through unchanged.
        /// </summary>
        internal static unsafe IEngine __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IEngineInternal((void*) native, skipVTables, false);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook, but it passes true as the last argument to mark a
        /// wrapper built on the hook path.
        /// </summary>
        internal static unsafe IEngine __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IEngineInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Process-wide map from native pointer to wrapper. WeakReference lets a wrapper be
        /// collected while still listed. Such an entry then fails TryGetTarget and is overwritten
        /// on the next lookup for that pointer.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IEngine>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IEngine>>();

        /// <summary>
        /// Returns the registered wrapper for native, creating one when needed. Example: the first
        /// call with pointer P misses, builds a wrapper, sets its count to 1 and registers it. A
        /// second plain call finds it and raises the count to 2. A call with calledFromHook true
        /// returns the same wrapper and leaves the count at 2.
        /// </summary>
        internal static IEngine __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer maps to no wrapper, so callers receive null instead of a wrapper over
            // nothing.
            if (native == System.IntPtr.Zero)
                return null;
            System.WeakReference<IEngine> result;
            IEngine managedResult;
            // Both conditions must hold: the key must be present and its weak target must still be
            // alive. Otherwise the code falls through to create a new wrapper.
            if (NativeToManagedMap.TryGetValue(native, out result)
                && result.TryGetTarget(out managedResult))
            {
                // Hook-path lookups reuse the existing wrapper without counting; only ordinary
                // lookups increment it.
                if (!calledFromHook)
                    managedResult.__AddrefCallsCount++;
                return managedResult;
            }

            // Reached when no entry exists or its target was collected. calledFromHook decides
            // which factory, and so which final flag, builds the wrapper.
            if (calledFromHook)
                managedResult = __CreateInstanceFromHook(native);
            else
                managedResult = __CreateInstanceNoHook(native);
            // A newly built wrapper is counted once on both the hook and the non-hook path, unlike
            // a cached hit on the hook path, which adds nothing.
            managedResult.__AddrefCallsCount++;
            // Registration uses indexer assignment, so a stale entry whose target was collected is
            // replaced rather than causing a duplicate-key failure.
            __RegisterManagedInstance(native, managedResult);
            return managedResult;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IEngine managed)
        {
            // Indexer assignment replaces any existing entry for native, so the wrapper registered
            // last is the one later lookups return.
            NativeToManagedMap[native] = new System.WeakReference<IEngine>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's __Instance. TryRemove simply returns false
        /// when no such key exists.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// Finalizer route: passes disposing false so the Dispose overload can tell it is running
        /// from the garbage collector, when other managed objects may already be finalized.
        /// </summary>
        ~IEngine() { Dispose(disposing: false); }

        /// <summary>
        /// Explicit disposal passes true, then SuppressFinalize removes this object from
        /// finalization so the cleanup path does not run a second time from ~IEngine.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The properties below only forward to the abstract Get/Put methods. Every read or write
        /// goes to the subclass, and nothing is cached in this class.
        /// </summary>
        public MessagesLanguageEnum MessagesLanguage
        {
            get => GetMessagesLanguage();
            set => PutMessagesLanguage(value);
        }

        public long ParentWindow
        {
            get => GetParentWindow();
            set => PutParentWindow(value);
        }

        public string ApplicationTitle
        {
            get => GetApplicationTitle();
            set => PutApplicationTitle(value);
        }

        /// <summary>
        /// Read-only properties forward just a getter, since no Put method exists to pair with
        /// them.
        /// </summary>
        public string Path
        {
            get => GetPath();
        }

        public IMultiProcessingParams MultiProcessingParams
        {
            get => GetMultiProcessingParams();
        }

        public IPredefinedLanguages PredefinedLanguages
        {
            get => GetPredefinedLanguages();
        }

        public int RecognitionSpeedLimit
        {
            get => GetRecognitionSpeedLimit();
            set => PutRecognitionSpeedLimit(value);
        }

        public int TotalObjectsCount
        {
            get => GetTotalObjectsCount();
        }

        public string Version
        {
            get => GetVersion();
        }

        public IPredefinedLanguages AvailablePredefinedLanguages
        {
            get => GetAvailablePredefinedLanguages();
        }

        /// <summary>
        /// Exposed as bool although the matching hook signatures carry it as a 16-bit short.
        /// </summary>
        public bool AutoCleanRecognizerSession
        {
            get => GetAutoCleanRecognizerSession();
            set => PutAutoCleanRecognizerSession(value);
        }

        public ILicense CurrentLicense
        {
            get => GetCurrentLicense();
        }

        /// <summary>
        /// Hook for the native getter slot. It returns E_NOTIMPL without writing *Result, so any
        /// caller must check the HRESULT before reading the value.
        /// </summary>
        static int _GetMessagesLanguageDelegateHook(IntPtr __instance, MessagesLanguageEnum* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Abstract. The concrete wrapper supplies the value behind the MessagesLanguage property.
        /// </summary>
        public abstract MessagesLanguageEnum GetMessagesLanguage();

        static int _PutMessagesLanguageDelegateHook(IntPtr __instance, MessagesLanguageEnum Value)
        {
            return E_NOTIMPL;
        }

        public abstract void PutMessagesLanguage(MessagesLanguageEnum Value);

        static int _GetParentWindowDelegateHook(IntPtr __instance, long* Result)
        {
            return E_NOTIMPL;
        }

        public abstract long GetParentWindow();

        static int _PutParentWindowDelegateHook(IntPtr __instance, long Value)
        {
            return E_NOTIMPL;
        }

        public abstract void PutParentWindow(long Value);

        /// <summary>
        /// String hooks take ref string. This one leaves Result unchanged and only reports
        /// E_NOTIMPL.
        /// </summary>
        static int _GetApplicationTitleDelegateHook(IntPtr __instance, ref string Result)
        {
            return E_NOTIMPL;
        }

        public abstract string GetApplicationTitle();

        static int _PutApplicationTitleDelegateHook(IntPtr __instance, string Value)
        {
            return E_NOTIMPL;
        }

        public abstract void PutApplicationTitle(string Value);

        static int _GetPathDelegateHook(IntPtr __instance, ref string Result)
        {
            return E_NOTIMPL;
        }

        public abstract string GetPath();

        /// <summary>
        /// Result is the slot for an interface pointer. The hook never writes to it, so it keeps
        /// whatever the caller placed there.
        /// </summary>
        static int _GetMultiProcessingParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IMultiProcessingParams GetMultiProcessingParams();

        static int _GetPredefinedLanguagesDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IPredefinedLanguages GetPredefinedLanguages();

        static int _GetRecognitionSpeedLimitDelegateHook(IntPtr __instance, int* Result)
        {
            return E_NOTIMPL;
        }

        public abstract int GetRecognitionSpeedLimit();

        static int _PutRecognitionSpeedLimitDelegateHook(IntPtr __instance, int Value)
        {
            return E_NOTIMPL;
        }

        public abstract void PutRecognitionSpeedLimit(int Value);

        static int _GetTotalObjectsCountDelegateHook(IntPtr __instance, int* Result)
        {
            return E_NOTIMPL;
        }

        public abstract int GetTotalObjectsCount();

        static int _GetVersionDelegateHook(IntPtr __instance, ref string Result)
        {
            return E_NOTIMPL;
        }

        public abstract string GetVersion();

        static int _GetAvailablePredefinedLanguagesDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IPredefinedLanguages GetAvailablePredefinedLanguages();

        /// <summary>
        /// short* rather than bool*, matching the 16-bit boolean width used by the native
        /// signatures.
        /// </summary>
        static int _GetAutoCleanRecognizerSessionDelegateHook(IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        public abstract bool GetAutoCleanRecognizerSession();

        static int _PutAutoCleanRecognizerSessionDelegateHook(IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        public abstract void PutAutoCleanRecognizerSession(bool Value);

        /// <summary>
        /// No arguments beyond the instance pointer. Like every hook here, it returns E_NOTIMPL
        /// unconditionally.
        /// </summary>
        static int _CleanRecognizerSessionDelegateHook(IntPtr __instance)
        {
            return E_NOTIMPL;
        }

        public abstract void CleanRecognizerSession();

        /// <summary>
        /// The eight arguments after the instance mirror InjectTextLayer. The callback, mode,
        /// params, page list and events arrive as raw pointers, which the hook ignores.
        /// </summary>
        static int _InjectTextLayerDelegateHook(IntPtr __instance, string SourcePdfFile, string TargetPdfFile, IntPtr PasswordCallback, IntPtr PrepareMode, IntPtr DocumentProcessingParams, IntPtr PageIndices, IntPtr ProcessingEvents, IntPtr TextLayerInjectionParams)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Only the two PDF paths are required. The six remaining arguments default to null when
        /// omitted.
        /// </summary>
        public abstract void InjectTextLayer(string SourcePdfFile, string TargetPdfFile, IImagePasswordCallback PasswordCallback = null, PrepareImageMode PrepareMode = null, DocumentProcessingParams DocumentProcessingParams = null, IIntsCollection PageIndices = null, IProcessingEvents ProcessingEvents = null, TextLayerInjectionParams TextLayerInjectionParams = null);

        static int _GetCurrentLicenseDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract ILicense GetCurrentLicense();

        static int _GetAvailableLicensesDelegateHook(IntPtr __instance, string CustomerProjectId, string Reserved, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Reserved defaults to null, so a caller normally passes only CustomerProjectId.
        /// </summary>
        public abstract ILicenses GetAvailableLicenses(string CustomerProjectId, string Reserved = null);

        static int _SetCurrentLicenseDelegateHook(IntPtr __instance, IntPtr TargetLicense, short IsSharedCPUCoresMode)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// IsSharedCPUCoresMode defaults to false. In the hook signature it crosses as a short.
        /// </summary>
        public abstract void SetCurrentLicense(ILicense TargetLicense, bool IsSharedCPUCoresMode = false);

        static int _SetLicensingConnectionRecoveryCallbackDelegateHook(IntPtr __instance, IntPtr Callback)
        {
            return E_NOTIMPL;
        }

        public abstract void SetLicensingConnectionRecoveryCallback(ILicensingConnectionRecoveryCallback Callback);

        static int _RestartLicensingDelegateHook(IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Returns the flag that the hook signature carries through short* Result.
        /// </summary>
        public abstract bool RestartLicensing();

        static int _CreateDocumentProcessingParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Factory methods from here on are abstract, so the subclass obtains each object. Each
        /// matching hook returns E_NOTIMPL and produces no object.
        /// </summary>
        public abstract DocumentProcessingParams CreateDocumentProcessingParams();

        static int _CreatePageProcessingParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract PageProcessingParams CreatePageProcessingParams();

        static int _CreatePagePreprocessingParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract PagePreprocessingParams CreatePagePreprocessingParams();

        static int _CreatePageAnalysisParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract PageAnalysisParams CreatePageAnalysisParams();

        static int _CreateTableAnalysisParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract TableAnalysisParams CreateTableAnalysisParams();

        static int _CreateRecognizerParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract RecognizerParams CreateRecognizerParams();

        static int _CreateBarcodeParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract BarcodeParams CreateBarcodeParams();

        static int _CreateImageProcessingParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract ImageProcessingParams CreateImageProcessingParams();

        static int _CreateSynthesisParamsForPageDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract SynthesisParamsForPage CreateSynthesisParamsForPage();

        static int _CreateSynthesisParamsForDocumentDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract SynthesisParamsForDocument CreateSynthesisParamsForDocument();

        static int _CreateObjectsExtractionParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract ObjectsExtractionParams CreateObjectsExtractionParams();

        static int _CreateOrientationDetectionParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract OrientationDetectionParams CreateOrientationDetectionParams();

        static int _CreatePrepareImageModeDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract PrepareImageMode CreatePrepareImageMode();

        static int _CreateJpegExtendedParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract JpegExtendedParams CreateJpegExtendedParams();

        static int _CreateTiffExtendedParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract TiffExtendedParams CreateTiffExtendedParams();

        static int _CreatePDFExportParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract PDFExportParams CreatePDFExportParams();

        static int _CreateRTFExportParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract RTFExportParams CreateRTFExportParams();

        static int _CreateTextExportParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract TextExportParams CreateTextExportParams();

        static int _CreateXLExportParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract XLExportParams CreateXLExportParams();

        static int _CreateHTMLExportParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract HTMLExportParams CreateHTMLExportParams();

        static int _CreateXMLExportParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract XMLExportParams CreateXMLExportParams();

        static int _CreatePPTExportParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract PPTExportParams CreatePPTExportParams();

        static int _CreateAltoExportParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract AltoExportParams CreateAltoExportParams();

        static int _CreateEBookExportParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract EBookExportParams CreateEBookExportParams();

        static int _CreateXPSExportParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract XPSExportParams CreateXPSExportParams();

        static int _CreateRegionDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IRegion CreateRegion();

        static int _CreateImageModificationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IImageModification CreateImageModification();

        /// <summary>
        /// Rectangle hook: four edge ints by value, then the result slot, which it leaves
        /// untouched.
        /// </summary>
        static int _CreateRectangleDelegateHook(IntPtr __instance, int Left, int Top, int Right, int Bottom, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// All four edges default to 0, so CreateRectangle() with no arguments passes 0, 0, 0, 0.
        /// </summary>
        public abstract ICRRectangle CreateRectangle(int Left = 0, int Top = 0, int Right = 0, int Bottom = 0);

        static int _CreatePointDelegateHook(IntPtr __instance, int X, int Y, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// X and Y both default to 0.
        /// </summary>
        public abstract IPoint CreatePoint(int X = 0, int Y = 0);

        static int _CreateCharParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract ICharParams CreateCharParams();

        static int _CreateParagraphParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract ParagraphParams CreateParagraphParams();

        static int _CreateStringsCollectionDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IStringsCollection CreateStringsCollection();

        static int _CreateIntsCollectionDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IIntsCollection CreateIntsCollection();

        static int _CreateRegionsCollectionDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IRegionsCollection CreateRegionsCollection();

        static int _CreateScanManagerDelegateHook(IntPtr __instance, short WriteScanLog, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// WriteScanLog defaults to true, so callers must pass false explicitly to turn it off. It
        /// crosses as a short at the native boundary.
        /// </summary>
        public abstract IScanManager CreateScanManager(bool WriteScanLog = true);

        static int _CreateLanguageDatabaseDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract ILanguageDatabase CreateLanguageDatabase();

        static int _CreateBatchProcessorDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IBatchProcessor CreateBatchProcessor();

        static int _CreateCRDocumentDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract CRDocument CreateCRDocument();

        static int _CreateCRDocumentFromImageDelegateHook(IntPtr __instance, string ImageFileName, IntPtr PrepareMode, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// PrepareMode is optional. When omitted, null is passed on to the subclass.
        /// </summary>
        public abstract CRDocument CreateCRDocumentFromImage(string ImageFileName, PrepareImageMode PrepareMode = null);

        static int _CreateDocumentInformationDictionaryDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IDocumentInformationDictionary CreateDocumentInformationDictionary();

        static int _CreateTrainingImageDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract ITrainingImage CreateTrainingImage();

        static int _CreateTrainingImagesCollectionDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract ITrainingImagesCollection CreateTrainingImagesCollection();

        static int _CreateTextOrientationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract ITextOrientation CreateTextOrientation();

        static int _CreateHyperlinkDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IHyperlink CreateHyperlink();

        static int _CreateEmptyUserPatternDelegateHook(IntPtr __instance, string FileName)
        {
            return E_NOTIMPL;
        }

        public abstract void CreateEmptyUserPattern(string FileName);

        static int _CreatePageSplittingParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract PageSplittingParams CreatePageSplittingParams();

        static int _CreateEmptyPageDetectionParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract EmptyPageDetectionParams CreateEmptyPageDetectionParams();

        static int _CreatePngExtendedParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract PngExtendedParams CreatePngExtendedParams();

        static int _SetParallelProcessingCallbackDelegateHook(IntPtr __instance, IntPtr Callback)
        {
            return E_NOTIMPL;
        }

        public abstract void SetParallelProcessingCallback(IParallelProcessingCallback Callback);

        static int _CreateTextLayerInjectionParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract TextLayerInjectionParams CreateTextLayerInjectionParams();

        /// <summary>
        /// Folder name in, ImageDocument pointer out through Result, which this hook never sets.
        /// </summary>
        static int _LoadImageDocDelegateHook(IntPtr __instance, string FolderName, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract ImageDocument LoadImageDoc(string FolderName);

        static int _PrepareBitmapDelegateHook(IntPtr __instance, long BitmapHandle, string DestinationFolderName, int XResolution, int YResolution, IntPtr PrepareMode)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Handle and resolutions are required. PrepareMode defaults to null, and the method
        /// returns nothing.
        /// </summary>
        public abstract void PrepareBitmap(long BitmapHandle, string DestinationFolderName, int XResolution, int YResolution, PrepareImageMode PrepareMode = null);

        static int _OpenBitmapDelegateHook(IntPtr __instance, long BitmapHandle, int XResolution, int YResolution, IntPtr PrepareMode, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Same inputs as PrepareBitmap without a destination folder. It returns an ImageDocument
        /// instead.
        /// </summary>
        public abstract ImageDocument OpenBitmap(long BitmapHandle, int XResolution, int YResolution, PrepareImageMode PrepareMode = null);

        static int _PrepareBitmapBitsDelegateHook(IntPtr __instance, BitmapBitsFormatEnum Format, int Width, int Height, int ByteWidth, int XResolution, int YResolution, long RawDataPtr, string DestinationFolderName, IntPtr PrepareMode)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// RawDataPtr is an address held in a long. The format, sizes and resolutions are plain
        /// ints, and PrepareMode may be left null.
        /// </summary>
        public abstract void PrepareBitmapBits(BitmapBitsFormatEnum Format, int Width, int Height, int ByteWidth, int XResolution, int YResolution, long RawDataPtr, string DestinationFolderName, PrepareImageMode PrepareMode = null);

        static int _OpenBitmapBitsDelegateHook(IntPtr __instance, BitmapBitsFormatEnum Format, int Width, int Height, int ByteWidth, int XResolution, int YResolution, long RawDataPtr, IntPtr PrepareMode, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Same raw-bits inputs as PrepareBitmapBits without the destination folder. It returns an
        /// ImageDocument.
        /// </summary>
        public abstract ImageDocument OpenBitmapBits(BitmapBitsFormatEnum Format, int Width, int Height, int ByteWidth, int XResolution, int YResolution, long RawDataPtr, PrepareImageMode PrepareMode = null);

        static int _PrepareDibDelegateHook(IntPtr __instance, long DibHglobal, string DestinationFolderName, int XResolution, int YResolution, IntPtr PrepareMode)
        {
            return E_NOTIMPL;
        }

        public abstract void PrepareDib(long DibHglobal, string DestinationFolderName, int XResolution, int YResolution, PrepareImageMode PrepareMode = null);

        static int _OpenDibDelegateHook(IntPtr __instance, long DibHglobal, int XResolution, int YResolution, IntPtr PrepareMode, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// DibHglobal is a handle value carried as a long. PrepareMode may be left null.
        /// </summary>
        public abstract ImageDocument OpenDib(long DibHglobal, int XResolution, int YResolution, PrepareImageMode PrepareMode = null);

        static int _LoadImageDocFromMemoryDelegateHook(IntPtr __instance, long HGlobal, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract ImageDocument LoadImageDocFromMemory(long HGlobal);

        static int _LoadImageDocFromFileDelegateHook(IntPtr __instance, string FileName, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract ImageDocument LoadImageDocFromFile(string FileName);

        static int _OpenImageFileFromMemoryDelegateHook(IntPtr __instance, long HGlobal, IntPtr Callback, IntPtr PrepareMode, string FileName, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Only HGlobal is required. The callback, preparation mode and FileName all default to
        /// null.
        /// </summary>
        public abstract ImageDocument OpenImageFileFromMemory(long HGlobal, IImagePasswordCallback Callback = null, PrepareImageMode PrepareMode = null, string FileName = null);

        static int _StartLoggingDelegateHook(IntPtr __instance, string LogFileName, short WriteMethodCalls)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// WriteMethodCalls defaults to true. In the hook signature it becomes a short.
        /// </summary>
        public abstract void StartLogging(string LogFileName, bool WriteMethodCalls = true);

        static int _StopLoggingDelegateHook(IntPtr __instance)
        {
            return E_NOTIMPL;
        }

        public abstract void StopLogging();

        static int _ResetTimersDelegateHook(IntPtr __instance)
        {
            return E_NOTIMPL;
        }

        public abstract void ResetTimers();

        static int _DumpTimersDelegateHook(IntPtr __instance, string FilePath)
        {
            return E_NOTIMPL;
        }

        public abstract void DumpTimers(string FilePath);

        /// <summary>
        /// LanguageId goes in by value and the LCID comes out through int*, which the hook never
        /// writes.
        /// </summary>
        static int _ConvertLanguageIdToLCIDDelegateHook(IntPtr __instance, LanguageIdEnum LanguageId, int* Result)
        {
            return E_NOTIMPL;
        }

        public abstract int ConvertLanguageIdToLCID(LanguageIdEnum LanguageId);

        /// <summary>
        /// Reverse mapping: a Win32 locale int goes in and a LanguageIdEnum comes out through the
        /// pointer.
        /// </summary>
        static int _ConvertLCIDToLanguageIdDelegateHook(IntPtr __instance, int Win32Locale, LanguageIdEnum* Result)
        {
            return E_NOTIMPL;
        }

        public abstract LanguageIdEnum ConvertLCIDToLanguageId(int Win32Locale);

        /// <summary>
        /// Path and optional password callback go in, and the page count comes out through int*.
        /// </summary>
        static int _GetNumberOfPagesInImageFileDelegateHook(IntPtr __instance, string ImageFilePath, IntPtr PasswordCallback, int* Result)
        {
            return E_NOTIMPL;
        }

        public abstract int GetNumberOfPagesInImageFile(string ImageFilePath, IImagePasswordCallback PasswordCallback = null);

        static int _EditUserPatternDelegateHook(IntPtr __instance, string FileName)
        {
            return E_NOTIMPL;
        }

        public abstract void EditUserPattern(string FileName);

        /// <summary>
        /// Flags is a plain int passed through. TextType is an enum by value, and TrainingImages
        /// arrives as a pointer.
        /// </summary>
        static int _TrainUserPatternDelegateHook(IntPtr __instance, string FileName, IntPtr TrainingImages, string CharacterOrLigature, int Flags, TextTypeEnum TextType)
        {
            return E_NOTIMPL;
        }

        public abstract void TrainUserPattern(string FileName, ITrainingImagesCollection TrainingImages, string CharacterOrLigature, int Flags, TextTypeEnum TextType);

        /// <summary>
        /// The source names arrive as a collection pointer and the destination as a string.
        /// </summary>
        static int _MergePatternsDelegateHook(IntPtr __instance, IntPtr SourceFilesNames, string DestinationFileName)
        {
            return E_NOTIMPL;
        }

        public abstract void MergePatterns(IStringsCollection SourceFilesNames, string DestinationFileName);

        static int _LoadModuleDelegateHook(IntPtr __instance, GarroNoModuleEnum LoadFlags)
        {
            return E_NOTIMPL;
        }

        public abstract void LoadModule(GarroNoModuleEnum LoadFlags);

        static int _LoadProfileDelegateHook(IntPtr __instance, string FileName)
        {
            return E_NOTIMPL;
        }

        public abstract void LoadProfile(string FileName);

        static int _LoadPredefinedProfileDelegateHook(IntPtr __instance, string ProfileName)
        {
            return E_NOTIMPL;
        }

        public abstract void LoadPredefinedProfile(string ProfileName);

        /// <summary>
        /// File-based check. The answer comes back through short*, and the callback pointer may be
        /// zero.
        /// </summary>
        static int _IsPdfWithTextualContentDelegateHook(IntPtr __instance, string FileName, IntPtr Callback, short* Result)
        {
            return E_NOTIMPL;
        }

        public abstract bool IsPdfWithTextualContent(string FileName, IImagePasswordCallback Callback = null);

        /// <summary>
        /// Stream-based counterpart: the stream and callback both arrive as raw pointers.
        /// </summary>
        static int _IsPdfWithTextualContentFromStreamDelegateHook(IntPtr __instance, IntPtr Stream, IntPtr Callback, short* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// The Callback argument defaults to null, leaving only the stream required.
        /// </summary>
        public abstract bool IsPdfWithTextualContentFromStream(IReadStream Stream, IImagePasswordCallback Callback = null);

        static int _CreateClassificationEngineDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IClassificationEngine CreateClassificationEngine();

        static int _CreateMrzProcessingParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract MrzProcessingParams CreateMrzProcessingParams();

        static int _CreateSortingBlocksParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract SortingBlocksParams CreateSortingBlocksParams();

        static int _CreateComparatorDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IComparator CreateComparator();

        static int _CreateMrzXmlExportParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract MrzXmlExportParams CreateMrzXmlExportParams();

        static int _CreateMrzJsonExportParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract MrzJsonExportParams CreateMrzJsonExportParams();

        static int _CreatePageMarginsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract IPageMargins CreatePageMargins();

        /// <summary>
        /// Stream pointer in, layout pointer out. The hook sets neither.
        /// </summary>
        static int _CreateLayoutFromStreamDelegateHook(IntPtr __instance, IntPtr ReadStream, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract ILayout CreateLayoutFromStream(IReadStream ReadStream);

        static int _CreateBusinessCardSynthesisParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        public abstract BusinessCardSynthesisParams CreateBusinessCardSynthesisParams();

        static int _ReleaseOnlineLicenseDelegateHook(IntPtr __instance, int OperationTimeout, short* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// OperationTimeout defaults to 1. The bool result crosses as short* in the hook signature.
        /// </summary>
        public abstract bool ReleaseOnlineLicense(int OperationTimeout = 1);

        static int _IsPdfPortfolioDelegateHook(IntPtr __instance, string FileName, IntPtr Callback, short* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// The callback defaults to null. The same pattern is used by the stream variant below.
        /// </summary>
        public abstract bool IsPdfPortfolio(string FileName, IImagePasswordCallback Callback = null);

        static int _IsPdfPortfolioFromStreamDelegateHook(IntPtr __instance, IntPtr Stream, IntPtr Callback, short* Result)
        {
            return E_NOTIMPL;
        }

        public abstract bool IsPdfPortfolioFromStream(IReadStream Stream, IImagePasswordCallback Callback = null);

        static int _CreatePnmExtendedParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Last abstract factory. Like the others, its hook returns E_NOTIMPL and no object.
        /// </summary>
        public abstract PnmExtendedParams CreatePnmExtendedParams();

        /// <summary>
        /// Static arrays of raw pointers, shared by every instance of the class rather than held
        /// per wrapper.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Identity by native pointer: two null references are equal, exactly one null is unequal,
        /// otherwise __Instance decides. Casting to object avoids calling this operator
        /// recursively.
        /// </summary>
        public static bool operator ==(IEngine obj1, IEngine obj2)
        {
            if ((object) obj1 == null && (object) obj2 == null)
            {
                return true;
            }

            // True when exactly one side is null. This check must come first, because the
            // comparison below would dereference a null operand.
            if ((object) obj1 == null != ((object) obj2 == null))
                return false;

            // Example: two distinct wrapper objects built for the same pointer P compare equal
            // here, even though they are different references.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IEngine obj1, IEngine obj2)
        {
            // Defined through == so the two operators cannot disagree.
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Objects that are not IEngine become null through the as cast and so compare unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var other = obj as GarroNo.IEngine;
            // The != and == here are the overloaded operators, which handle null without
            // dereferencing.
            return other != (GarroNo.IEngine) null && other == this;
        }

        /// <summary>
        /// Hashes __Instance, so wrappers that are equal under == also produce equal hash codes in
        /// dictionaries and sets.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
