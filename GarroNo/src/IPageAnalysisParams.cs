/*
 * Wraps a native page analysis parameters object in an abstract managed class. The native address
 * is held in __Instance, and the abstract Get/Put pairs behind the public properties are
 * implemented by IPageAnalysisParamsInternal, which the factory methods construct.
 * NativeToManagedMap is a process-wide map from native pointer to a weak reference, so a live
 * wrapper for a pointer is found again instead of being rebuilt. __GetOrCreateInstance is the
 * lookup-or-create entry point, and it counts its callers in __AddrefCallsCount. Each native slot
 * has a static hook that returns the E_NOTIMPL status, and equality and hashing compare native
 * pointers rather than object identity.
 */
#pragma warning disable CS0109

using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Security;
using GarroNo;
using GarroNo.Delegates;

namespace GarroNo
{
    // <summary>
    // <para>This interface provides access to the main document analysis parameters.</para>
    // </summary>
    public unsafe abstract partial class IPageAnalysisParams : IDisposable
    {
        /// <summary>
        /// Mirrors the native object's memory image. The explicit layout fixes it at 8 bytes, which
        /// is room for the single pointer at offset 0 in a 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            /// <summary>
            /// The first word of the native object, which points to its function table; IUnknown is
            /// the COM base interface whose slots come first in that table.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Binds the native default constructor by its decorated export name. The name must
            /// match the export in the GarroNo library exactly, or the call fails when it is first
            /// made.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPageAnalysisParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Resolved by decorated export name the same way as ctor. It takes the target
            /// __instance plus a second native pointer _0 and returns an IntPtr.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPageAnalysisParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// HRESULT failure status returned by every hook below. The unchecked cast is required
        /// because 0x80004001 is larger than int.MaxValue; it wraps to a negative int, and HRESULT
        /// failure codes have their high bit set.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>
        /// Address of the wrapped native object. It is the key in NativeToManagedMap and the only
        /// thing compared by ==, Equals and GetHashCode. The private protected setter lets only
        /// this class and its subclasses in the same assembly change it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Static and concurrent, so it is shared by all wrappers and threads. It holds weak
        /// references, so an entry alone does not keep a wrapper alive; once the wrapper is
        /// collected, TryGetTarget fails and the next lookup builds a new one.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPageAnalysisParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPageAnalysisParams>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Builds the concrete subclass around an existing native pointer. The third constructor
        /// argument is false here and true in __CreateInstanceFromHook; that flag is the only
        /// difference between the two factories.
        /// </summary>
        internal static IPageAnalysisParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
            => new IPageAnalysisParamsInternal((void*) native, skipVTables, false);

        /// <summary>
        /// Same as __CreateInstanceNoHook, except that true is passed as the last constructor
        /// argument. __GetOrCreateInstance selects this factory when calledFromHook is set.
        /// </summary>
        internal static IPageAnalysisParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
            => new IPageAnalysisParamsInternal((void*) native, skipVTables, true);

        /// <summary>
        /// Returns the managed wrapper for a native pointer, reusing a registered live one when it
        /// can. For example, a first call for pointer P creates and registers a wrapper with count
        /// 1. A second normal call returns the same object with count 2, and a call with
        /// calledFromHook true also returns it but leaves the count at 2.
        /// </summary>
        internal static IPageAnalysisParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer has no wrapper and is never registered, so callers receive null.
            if (native == global::System.IntPtr.Zero)
                return null;

            IPageAnalysisParams managed;
            WeakReference<IPageAnalysisParams> managedWeak;

            // Both checks must pass: the key must exist, and its weak target must still be alive.
            // A collected target falls through and is replaced below.
            if (NativeToManagedMap.TryGetValue(native, out managedWeak) && managedWeak.TryGetTarget(out managed))
            {
                // Reusing a wrapper from a hook does not count as an added reference. Any other
                // caller does add one.
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }

            // Only freshly created wrappers go through a factory. Which factory is used depends on
            // calledFromHook, so the constructor flag records how the wrapper was first reached.
            managed = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            // A new wrapper is counted once whether or not the call came from a hook. The hook
            // exemption applies only to reused wrappers.
            managed.__AddrefCallsCount++;
            // Registration comes after construction, so the map only ever points at finished
            // wrappers. It overwrites any entry whose weak target has died.
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        /// <summary>
        /// Indexer assignment inserts or replaces, so registering a pointer twice keeps only the
        /// newest wrapper and never throws on a duplicate key.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPageAnalysisParams @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IPageAnalysisParams>(@managed);
        }

        /// <summary>
        /// Drops this wrapper from the map so later lookups for its pointer build a new one.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IPageAnalysisParams> w;
            // The key removed is this object's own __Instance. TryRemove returns false without
            // throwing when no entry exists, and the removed reference is discarded.
            NativeToManagedMap.TryRemove(this.__Instance, out w);
        }

        /// <summary>
        /// Incremented by __GetOrCreateInstance each time a caller is handed this wrapper, except
        /// for reuse from a hook. Marked volatile so reads see the latest stored value across
        /// threads.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization. It
        /// passes false so the cleanup overload knows it is on the finalizer path.
        /// </summary>
        ~IPageAnalysisParams()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Deterministic cleanup path. It passes true to the same overload the finalizer uses, then
        /// stops the finalizer from running a second time.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            // Placed after Dispose(true) so that finalization is suppressed only once cleanup has
            // run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each abstract accessor is implemented by the subclass built in the factories. The public
        /// properties call these on every get and set, so no value is cached in this class.
        /// </summary>
        public abstract IEngine GetApplication();
        public abstract bool GetDetectBarcodes();
        public abstract void PutDetectBarcodes(bool Value);
        public abstract BarcodeParams GetBarcodeParams();
        public abstract void PutBarcodeParams(BarcodeParams Value);
        public abstract bool GetDetectText();
        public abstract void PutDetectText(bool Value);
        public abstract bool GetDetectTables();
        public abstract void PutDetectTables(bool Value);
        public abstract TableAnalysisParams GetTableAnalysisParams();
        public abstract void PutTableAnalysisParams(TableAnalysisParams Value);
        public abstract bool GetDetectPictures();
        public abstract void PutDetectPictures(bool Value);
        public abstract bool GetDetectSeparators();
        public abstract void PutDetectSeparators(bool Value);
        public abstract bool GetDetectVectorGraphics();
        public abstract void PutDetectVectorGraphics(bool Value);
        public abstract bool GetNoShadowsMode();
        public abstract void PutNoShadowsMode(bool Value);
        public abstract bool GetProhibitModelAnalysis();
        public abstract void PutProhibitModelAnalysis(bool Value);
        public abstract bool GetProhibitDoublePageMode();
        public abstract void PutProhibitDoublePageMode(bool Value);
        public abstract bool GetProhibitCJKColumns();
        public abstract void PutProhibitCJKColumns(bool Value);
        public abstract bool GetCollectPdfExportData();
        public abstract void PutCollectPdfExportData(bool Value);
        public abstract bool GetDetectMultipleBusinessCards();
        public abstract void PutDetectMultipleBusinessCards(bool Value);
        public abstract bool GetEnableTextExtractionMode();
        public abstract void PutEnableTextExtractionMode(bool Value);
        public abstract bool GetAggressiveTableDetection();
        public abstract void PutAggressiveTableDetection(bool Value);
        public abstract bool GetDetectVerticalEuropeanText();
        public abstract void PutDetectVerticalEuropeanText(bool Value);
        public abstract void CopyFrom(PageAnalysisParams From);
        public abstract void SaveToFile(string Path);
        public abstract void LoadFromFile(string Path);
        public abstract IHandle SaveToMemory();
        public abstract void LoadFromMemory(long HGlobal);
        public abstract PaperSizeDetectionModeEnum GetPaperSizeDetectionMode();
        public abstract void PutPaperSizeDetectionMode(PaperSizeDetectionModeEnum Value);
        public abstract bool GetEnableExhaustiveAnalysisMode();
        public abstract void PutEnableExhaustiveAnalysisMode(bool Value);
        public abstract bool GetDetectHandwrittenText();
        public abstract void PutDetectHandwrittenText(bool Value);


        // <summary>
        // <para>provides access to the GarroNo.Application property</para>
        // </summary>
        public IEngine Application { get { return GetApplication(); } }

        // <summary>
        // <para>tells the engine to search for Bar code patterns</para>
        // </summary>
        public bool DetectBarcodes { get { return GetDetectBarcodes(); } set { PutDetectBarcodes(value); } }

        // <summary>
        // <para>provides access to barcode detection parameters</para>
        // </summary>
        public BarcodeParams BarcodeParams { get { return GetBarcodeParams(); } set { PutBarcodeParams(value); } }

        // <summary>
        // <para>tells the engine to search for text blocks in the output</para>
        // <para>document.</para>
        // </summary>
        public bool DetectText { get { return GetDetectText(); } set { PutDetectText(value); } }

        // <summary>
        // <para>tells the engine to search for tables in the output document.</para>
        // </summary>
        public bool DetectTables { get { return GetDetectTables(); } set { PutDetectTables(value); } }

        // <summary>
        // <para>provides access to the table analysis parameters</para>
        // </summary>
        public TableAnalysisParams TableAnalysisParams { get { return GetTableAnalysisParams(); } set { PutTableAnalysisParams(value); } }

        // <summary>
        // <para>tells the engine to search for pictures in the output document.</para>
        // </summary>
        public bool DetectPictures { get { return GetDetectPictures(); } set { PutDetectPictures(value); } }

        // <summary>
        // <para>tells the engine to search for separators in the output</para>
        // <para>documents.</para>
        // </summary>
        public bool DetectSeparators { get { return GetDetectSeparators(); } set { PutDetectSeparators(value); } }

        // <summary>
        // <para>turns vector graphics detection on and off.</para>
        // </summary>
        public bool DetectVectorGraphics { get { return GetDetectVectorGraphics(); } set { PutDetectVectorGraphics(value); } }

        // <summary>
        // <para>tells the engine to ignore dark backgrounds.</para>
        // </summary>
        public bool NoShadowsMode { get { return GetNoShadowsMode(); } set { PutNoShadowsMode(value); } }

        // <summary>
        // <para>tells the model analyzer not to override the user settings in</para>
        // <para>the analyzer</para>
        // </summary>
        public bool ProhibitModelAnalysis { get { return GetProhibitModelAnalysis(); } set { PutProhibitModelAnalysis(value); } }

        // <summary>
        // <para>tells the model analyzer not to override page mode  value</para>
        // <para>from double page to single page mode.</para>
        // </summary>
        public bool ProhibitDoublePageMode { get { return GetProhibitDoublePageMode(); } set { PutProhibitDoublePageMode(value); } }

        // <summary>
        // <para>controls the use of different CJK encodings when text conversion</para>
        // <para>is performed.</para>
        // </summary>
        public bool ProhibitCJKColumns { get { return GetProhibitCJKColumns(); } set { PutProhibitCJKColumns(value); } }

        // <summary>
        // <para>reserved for future use; do not use</para>
        // </summary>
        public bool CollectPdfExportData { get { return GetCollectPdfExportData(); } set { PutCollectPdfExportData(value); } }

        // <summary>
        // <para>turns detection of multiple business cards on and off</para>
        // </summary>
        public bool DetectMultipleBusinessCards { get { return GetDetectMultipleBusinessCards(); } set { PutDetectMultipleBusinessCards(value); } }

        // <summary>
        // <para>turns text extraction mode on and off</para>
        // </summary>
        public bool EnableTextExtractionMode { get { return GetEnableTextExtractionMode(); } set { PutEnableTextExtractionMode(value); } }

        // <summary>
        // <para>turns aggressive table detection on and off</para>
        // </summary>
        public bool AggressiveTableDetection { get { return GetAggressiveTableDetection(); } set { PutAggressiveTableDetection(value); } }

        // <summary>
        // <para>turns detection of vertical European text on and off</para>
        // </summary>
        public bool DetectVerticalEuropeanText { get { return GetDetectVerticalEuropeanText(); } set { PutDetectVerticalEuropeanText(value); } }

        // <summary>
        // <para>selects the method of paper size detection</para>
        // </summary>
        public PaperSizeDetectionModeEnum PaperSizeDetectionMode { get { return GetPaperSizeDetectionMode(); } set { PutPaperSizeDetectionMode(value); } }

        // <summary>
        // <para>turns exhaustive analysis mode on and off</para>
        // </summary>
        public bool EnableExhaustiveAnalysisMode { get { return GetEnableExhaustiveAnalysisMode(); } set { PutEnableExhaustiveAnalysisMode(value); } }

        // <summary>
        // <para>tells the engine to search for handwritten text blocks in the</para>
        // <para>output document.</para>
        // </summary>
        public bool DetectHandwrittenText { get { return GetDetectHandwrittenText(); } set { PutDetectHandwrittenText(value); } }

        /// <summary>
        /// Delegate type matching _GetApplicationDelegateHook: an instance pointer and a result
        /// pointer in, an int status out.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Stub for the application getter slot. It writes nothing through Result and reports
        /// E_NOTIMPL.
        /// </summary>
        private static unsafe int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }


        /// <summary>
        /// The typed delegate shape for a getter that writes its answer through a pointer to a
        /// 16-bit value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectBarcodesDelegateInstance;

        /// <summary>
        /// Boolean settings cross the native boundary as short rather than bool. This getter leaves
        /// *Result untouched and returns E_NOTIMPL.
        /// </summary>
        private static unsafe int _GetDetectBarcodesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        /// <summary>
        /// Delegate shape for setters that receive a boolean setting by value as a short.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutDetectBarcodesDelegateInstance;

        /// <summary>
        /// Accepts the new barcode flag as a short but ignores it and reports E_NOTIMPL, so no
        /// state changes.
        /// </summary>
        private static int _PutDetectBarcodesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        /// <summary>
        /// Object-valued getters share the IntPtr result signature with the application getter.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetBarcodeParamsDelegateInstance;

        /// <summary>
        /// Returns E_NOTIMPL without touching the Result pointer.
        /// </summary>
        private static unsafe int _GetBarcodeParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }


        /// <summary>
        /// Object-valued setters pass the new value as a raw pointer, with the same delegate type
        /// as the object-valued getters.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _PutBarcodeParamsDelegateInstance;

        /// <summary>
        /// Ignores the Value pointer, so the stub neither stores nor reads the passed object.
        /// </summary>
        private static int _PutBarcodeParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectTextDelegateInstance;

        /// <summary>
        /// Like the other boolean getters, it never dereferences Result, so a null pointer passed
        /// here is harmless.
        /// </summary>
        private static unsafe int _GetDetectTextDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutDetectTextDelegateInstance;

        private static int _PutDetectTextDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectTablesDelegateInstance;

        private static unsafe int _GetDetectTablesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutDetectTablesDelegateInstance;

        private static int _PutDetectTablesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        /// <summary>
        /// Same IntPtr-result delegate type as the barcode parameters getter.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetTableAnalysisParamsDelegateInstance;

        private static unsafe int _GetTableAnalysisParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_IntPtr _PutTableAnalysisParamsDelegateInstance;

        /// <summary>
        /// Receives the table parameters as a raw pointer and returns E_NOTIMPL without reading it.
        /// </summary>
        private static int _PutTableAnalysisParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectPicturesDelegateInstance;

        private static unsafe int _GetDetectPicturesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutDetectPicturesDelegateInstance;

        private static int _PutDetectPicturesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectSeparatorsDelegateInstance;

        private static unsafe int _GetDetectSeparatorsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutDetectSeparatorsDelegateInstance;

        private static int _PutDetectSeparatorsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectVectorGraphicsDelegateInstance;

        private static unsafe int _GetDetectVectorGraphicsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutDetectVectorGraphicsDelegateInstance;

        private static int _PutDetectVectorGraphicsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetNoShadowsModeDelegateInstance;

        private static unsafe int _GetNoShadowsModeDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutNoShadowsModeDelegateInstance;

        private static int _PutNoShadowsModeDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetProhibitModelAnalysisDelegateInstance;

        private static unsafe int _GetProhibitModelAnalysisDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutProhibitModelAnalysisDelegateInstance;

        private static int _PutProhibitModelAnalysisDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetProhibitDoublePageModeDelegateInstance;

        private static unsafe int _GetProhibitDoublePageModeDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutProhibitDoublePageModeDelegateInstance;

        private static int _PutProhibitDoublePageModeDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetProhibitCJKColumnsDelegateInstance;

        private static unsafe int _GetProhibitCJKColumnsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutProhibitCJKColumnsDelegateInstance;

        private static int _PutProhibitCJKColumnsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        /// <summary>
        /// Getter slot paired with _PutCollectPdfExportDataDelegateHook. Both follow the
        /// short-based boolean pattern.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetCollectPdfExportDataDelegateInstance;

        private static unsafe int _GetCollectPdfExportDataDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutCollectPdfExportDataDelegateInstance;

        private static int _PutCollectPdfExportDataDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectMultipleBusinessCardsDelegateInstance;

        private static unsafe int _GetDetectMultipleBusinessCardsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutDetectMultipleBusinessCardsDelegateInstance;

        private static int _PutDetectMultipleBusinessCardsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetEnableTextExtractionModeDelegateInstance;

        private static unsafe int _GetEnableTextExtractionModeDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutEnableTextExtractionModeDelegateInstance;

        private static int _PutEnableTextExtractionModeDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetAggressiveTableDetectionDelegateInstance;

        private static unsafe int _GetAggressiveTableDetectionDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutAggressiveTableDetectionDelegateInstance;

        private static int _PutAggressiveTableDetectionDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectVerticalEuropeanTextDelegateInstance;

        private static unsafe int _GetDetectVerticalEuropeanTextDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutDetectVerticalEuropeanTextDelegateInstance;

        private static int _PutDetectVerticalEuropeanTextDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        /// <summary>
        /// Copy slot. It takes the instance pointer and a pointer to the source parameters, the
        /// same shape as the object setters.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        /// <summary>
        /// Reads nothing from From and copies nothing, returning E_NOTIMPL.
        /// </summary>
        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return E_NOTIMPL;
        }


        /// <summary>
        /// File save and load slots use a delegate whose second parameter is typed charPtr, while
        /// the hooks take a managed string Path.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        /// <summary>
        /// Returns E_NOTIMPL without touching the file system or Path.
        /// </summary>
        private static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;

        /// <summary>
        /// The load counterpart to _SaveToFileDelegateHook, with the same signature and the same
        /// E_NOTIMPL result.
        /// </summary>
        private static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return E_NOTIMPL;
        }


        /// <summary>
        /// Memory save slot, with the same instance-plus-result-pointer shape as the object
        /// getters.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        /// <summary>
        /// Leaves Result unwritten and returns E_NOTIMPL.
        /// </summary>
        private static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }


        /// <summary>
        /// The HGlobal argument travels as a 64-bit long rather than an IntPtr, matching
        /// LoadFromMemory(long) above.
        /// </summary>
        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;

        /// <summary>
        /// Ignores HGlobal and reports E_NOTIMPL, so nothing is read from memory.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return E_NOTIMPL;
        }


        /// <summary>
        /// Enum-valued getter. Its delegate type writes through a pointer to
        /// PaperSizeDetectionModeEnum instead of a short.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_PaperSizeDetectionModeEnumPtr _GetPaperSizeDetectionModeDelegateInstance;

        /// <summary>
        /// Leaves *Result as it was and returns E_NOTIMPL.
        /// </summary>
        private static unsafe int _GetPaperSizeDetectionModeDelegateHook(global::System.IntPtr __instance, PaperSizeDetectionModeEnum* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_GarroNo_PaperSizeDetectionModeEnum _PutPaperSizeDetectionModeDelegateInstance;

        /// <summary>
        /// Receives the enum value directly and returns E_NOTIMPL without storing it.
        /// </summary>
        private static int _PutPaperSizeDetectionModeDelegateHook(global::System.IntPtr __instance, PaperSizeDetectionModeEnum Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetEnableExhaustiveAnalysisModeDelegateInstance;

        private static unsafe int _GetEnableExhaustiveAnalysisModeDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutEnableExhaustiveAnalysisModeDelegateInstance;

        private static int _PutEnableExhaustiveAnalysisModeDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectHandwrittenTextDelegateInstance;

        /// <summary>
        /// The last getter slot, following the same short-pointer pattern as the other boolean
        /// getters.
        /// </summary>
        private static unsafe int _GetDetectHandwrittenTextDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }


        private static Delegates.Func_int_IntPtr_short _PutDetectHandwrittenTextDelegateInstance;

        /// <summary>
        /// The last setter slot. Like every hook here, it reports E_NOTIMPL regardless of Value.
        /// </summary>
        private static int _PutDetectHandwrittenTextDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }


        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        /// <summary>
        /// Equality by native pointer. Two different wrapper objects around the same __Instance
        /// compare equal, and two nulls compare equal.
        /// </summary>
        public static bool operator ==(IPageAnalysisParams obj1, IPageAnalysisParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            // Exactly one side is null at this point. The first check already handled both being
            // null, so the member access below is reached only when both are non-null.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            // For example, wrappers A and B built separately for the same pointer give true, while
            // the same wrapper compared with one holding another pointer gives false.
            return obj1.__Instance == obj2.__Instance;
        }

        /// <summary>
        /// Defined as the negation of == so the two operators cannot disagree.
        /// </summary>
        public static bool operator !=(IPageAnalysisParams obj1, IPageAnalysisParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Matches the == operator for objects of this type. Any object of another type, or null,
        /// yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // A cast with as yields null for other types, which the next line rejects.
            IPageAnalysisParams n = obj as IPageAnalysisParams;
            // n != null goes through the overloaded operator and is true for any real wrapper. The
            // result therefore comes down to comparing n's pointer with this one.
            return n != (IPageAnalysisParams)null && n == this;
        }

        /// <summary>
        /// Hashes the same __Instance that equality compares, so wrappers that are equal also
        /// produce equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
