/*
 * Wraps a native RTF export parameter object behind an abstract managed class whose native layout
 * is a single vtable pointer. Each native method slot pairs a static delegate field with a static
 * hook that only returns E_NOTIMPL. The managed side declares an abstract Get or Put method for
 * each slot and a property that just forwards to it. Wrappers for a native pointer are found or
 * built through __GetOrCreateInstance, which keeps one weakly held wrapper per pointer in
 * NativeToManagedMap and counts handouts in __AddrefCallsCount. Equality and hashing compare the
 * wrapped native pointer rather than the managed object.
 */
using GarroNo;
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The structure contains parameters of document export to RTF format.</para>
    /// </summary>
    public abstract unsafe partial class IRTFExportParams : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The native object is mirrored as one pointer-sized field at offset 0, its vtable
            /// pointer. The struct's 8-byte size matches that single 64-bit pointer, so no other
            /// part of the native object is laid out here.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imported native entry point that takes the address of memory for the object in
            /// instance and returns a pointer. The Cdecl convention and the exact EntryPoint string
            /// must match the exported symbol, or the call fails to bind on first use.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IRTFExportParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr instance);

            /// <summary>
            /// Second imported entry point; alongside the target memory in instance it also takes a
            /// source object pointer in _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IRTFExportParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// The COM HRESULT for a method that is not implemented. Every hook in this class returns
        /// it, so a native caller that goes through a hook gets a failure code rather than a value.
        /// </summary>
        private const int E_NOTIMPL = -2147467263;

        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        /// <summary>
        /// Maps a native pointer to the managed wrapper built for it. Entries hold weak references,
        /// so the map never keeps a wrapper alive. Once a wrapper is collected, its entry remains
        /// unless removed, but TryGetTarget then fails and __GetOrCreateInstance replaces it. The
        /// concurrent dictionary lets lookups and registrations run from several threads.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<global::GarroNo.IRTFExportParams>> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<global::GarroNo.IRTFExportParams>>();
        private protected global::System.Int32 __PointerAdjustment;
        private protected unsafe void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;
        /// <summary>
        /// The native object pointer this wrapper stands for. It is the identity used by ==, Equals
        /// and GetHashCode, and the key that __UnregisterManagedInstance removes.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
        /// <summary>
        /// Static delegate field typed to match the native slot for reading Application. Every
        /// *DelegateInstance field in this class sits beside a hook of the same shape.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Hook shaped like the native getter: an int status return, the native instance pointer,
        /// and a Result pointer for the answer.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr instance, global::System.IntPtr Result)
        {
            // Writes nothing to Result and reports failure instead.
            return E_NOTIMPL;
        }
        /// <summary>
        /// Implemented by derived classes. The Application property reads through it, so overriding
        /// this method changes what the property returns.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();
        /// <summary>
        /// Read-only: there is no setter, matching the single Get slot above, which has no Put
        /// counterpart.
        /// </summary>
        public global::GarroNo.IEngine Application {
            get {
                return GetApplication();
            }
        }

        /// <summary>
        /// For flags, the native getter writes a 16-bit short through Result, while the managed
        /// GetKeepLines signature returns bool instead.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetKeepLinesDelegateInstance;
        private static unsafe int _GetKeepLinesDelegateHook(global::System.IntPtr instance, short* Result)
        {
            return E_NOTIMPL;
        }
        public abstract bool GetKeepLines();

        /// <summary>
        /// The setter slot receives the flag by value as a short rather than through a pointer.
        /// Every Put hook for a flag property follows this same pattern.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutKeepLinesDelegateInstance;
        private static int _PutKeepLinesDelegateHook(global::System.IntPtr instance, short Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutKeepLines(bool Value);
        /// <summary>
        /// Both the getter and the setter forward straight to the abstract pair. Reading or writing
        /// KeepLines therefore runs the derived class's GetKeepLines or PutKeepLines, with no
        /// caching in this class.
        /// </summary>
        public bool KeepLines {
            get {
                return GetKeepLines();
            }
            set {
                PutKeepLines(value);
            }
        }

        /// <summary>
        /// WritePictures and the other bool properties below repeat the KeepLines shape: a
        /// short-based native get and put pair, two abstract methods, and one property that joins
        /// them.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetWritePicturesDelegateInstance;
        private static unsafe int _GetWritePicturesDelegateHook(global::System.IntPtr instance, short* Result)
        {
            return E_NOTIMPL;
        }
        public abstract bool GetWritePictures();

        private static Delegates.Func_int_IntPtr_short _PutWritePicturesDelegateInstance;
        private static int _PutWritePicturesDelegateHook(global::System.IntPtr instance, short Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutWritePictures(bool Value);
        public bool WritePictures {
            get {
                return GetWritePictures();
            }
            set {
                PutWritePictures(value);
            }
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetRemoveSoftHyphensDelegateInstance;
        private static unsafe int _GetRemoveSoftHyphensDelegateHook(global::System.IntPtr instance, short* Result)
        {
            return E_NOTIMPL;
        }
        public abstract bool GetRemoveSoftHyphens();

        private static Delegates.Func_int_IntPtr_short _PutRemoveSoftHyphensDelegateInstance;
        private static int _PutRemoveSoftHyphensDelegateHook(global::System.IntPtr instance, short Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutRemoveSoftHyphens(bool Value);
        public bool RemoveSoftHyphens {
            get {
                return GetRemoveSoftHyphens();
            }
            set {
                PutRemoveSoftHyphens(value);
            }
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetHighlightErrorsWithTextColorDelegateInstance;
        private static unsafe int _GetHighlightErrorsWithTextColorDelegateHook(global::System.IntPtr instance, short* Result)
        {
            return E_NOTIMPL;
        }
        public abstract bool GetHighlightErrorsWithTextColor();

        private static Delegates.Func_int_IntPtr_short _PutHighlightErrorsWithTextColorDelegateInstance;
        private static int _PutHighlightErrorsWithTextColorDelegateHook(global::System.IntPtr instance, short Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutHighlightErrorsWithTextColor(bool Value);
        /// <summary>
        /// This class does not link the error-highlighting flags to ErrorTextColor or
        /// ErrorBackgroundColor. Each property forwards only to its own abstract pair.
        /// </summary>
        public bool HighlightErrorsWithTextColor {
            get {
                return GetHighlightErrorsWithTextColor();
            }
            set {
                PutHighlightErrorsWithTextColor(value);
            }
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetHighlightErrorsWithBackgroundColorDelegateInstance;
        private static unsafe int _GetHighlightErrorsWithBackgroundColorDelegateHook(global::System.IntPtr instance, short* Result)
        {
            return E_NOTIMPL;
        }
        public abstract bool GetHighlightErrorsWithBackgroundColor();

        private static Delegates.Func_int_IntPtr_short _PutHighlightErrorsWithBackgroundColorDelegateInstance;
        private static int _PutHighlightErrorsWithBackgroundColorDelegateHook(global::System.IntPtr instance, short Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutHighlightErrorsWithBackgroundColor(bool Value);
        public bool HighlightErrorsWithBackgroundColor {
            get {
                return GetHighlightErrorsWithBackgroundColor();
            }
            set {
                PutHighlightErrorsWithBackgroundColor(value);
            }
        }

        /// <summary>
        /// Enum-valued properties follow the same pair pattern. The native getter writes the
        /// RTFPageSynthesisModeEnum through a typed pointer, and the setter takes it by value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_RTFPageSynthesisModeEnumPtr _GetPageSynthesisModeDelegateInstance;
        private static unsafe int _GetPageSynthesisModeDelegateHook(global::System.IntPtr instance, global::GarroNo.RTFPageSynthesisModeEnum* Result)
        {
            return E_NOTIMPL;
        }
        public abstract global::GarroNo.RTFPageSynthesisModeEnum GetPageSynthesisMode();

        private static Delegates.Func_int_IntPtr_GarroNo_RTFPageSynthesisModeEnum _PutPageSynthesisModeDelegateInstance;
        private static int _PutPageSynthesisModeDelegateHook(global::System.IntPtr instance, global::GarroNo.RTFPageSynthesisModeEnum Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutPageSynthesisMode(global::GarroNo.RTFPageSynthesisModeEnum Value);
        public global::GarroNo.RTFPageSynthesisModeEnum PageSynthesisMode {
            get {
                return GetPageSynthesisMode();
            }
            set {
                PutPageSynthesisMode(value);
            }
        }

        /// <summary>
        /// Colors are carried as plain int on both the native and managed sides. This class applies
        /// no range check or packing to the value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetErrorTextColorDelegateInstance;
        private static unsafe int _GetErrorTextColorDelegateHook(global::System.IntPtr instance, int* Result)
        {
            return E_NOTIMPL;
        }
        public abstract int GetErrorTextColor();

        private static Delegates.Func_int_IntPtr_int _PutErrorTextColorDelegateInstance;
        private static int _PutErrorTextColorDelegateHook(global::System.IntPtr instance, int Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutErrorTextColor(int Value);
        public int ErrorTextColor {
            get {
                return GetErrorTextColor();
            }
            set {
                PutErrorTextColor(value);
            }
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetErrorBackgroundColorDelegateInstance;
        private static unsafe int _GetErrorBackgroundColorDelegateHook(global::System.IntPtr instance, int* Result)
        {
            return E_NOTIMPL;
        }
        public abstract int GetErrorBackgroundColor();

        private static Delegates.Func_int_IntPtr_int _PutErrorBackgroundColorDelegateInstance;
        private static int _PutErrorBackgroundColorDelegateHook(global::System.IntPtr instance, int Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutErrorBackgroundColor(int Value);
        public int ErrorBackgroundColor {
            get {
                return GetErrorBackgroundColor();
            }
            set {
                PutErrorBackgroundColor(value);
            }
        }

        /// <summary>
        /// The native slot passes Result as an untyped IntPtr, while GetPaperSizeParams returns a
        /// managed PaperSizeParams object.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetPaperSizeParamsDelegateInstance;
        private static int _GetPaperSizeParamsDelegateHook(global::System.IntPtr instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }
        public abstract global::GarroNo.PaperSizeParams GetPaperSizeParams();
        /// <summary>
        /// Read-only property: the paper size object is reached only through GetPaperSizeParams,
        /// since there is no Put slot for it.
        /// </summary>
        public global::GarroNo.PaperSizeParams PaperSizeParams {
            get {
                return GetPaperSizeParams();
            }
        }

        /// <summary>
        /// The native copy slot takes the source object as a raw IntPtr, whereas the abstract
        /// CopyFrom takes a managed RTFExportParams.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        private static int _CopyFromDelegateHook(global::System.IntPtr instance, global::System.IntPtr From)
        {
            return E_NOTIMPL;
        }
        public abstract void CopyFrom(global::GarroNo.RTFExportParams From);
        /// <summary>
        /// The file, memory and XML save and load methods have no property form and are called
        /// directly. Each native slot that takes a path is typed for a char pointer, while its hook
        /// receives a string Path.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        private static int _SaveToFileDelegateHook(global::System.IntPtr instance, string Path)
        {
            return E_NOTIMPL;
        }
        public abstract void SaveToFile(string Path);
        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        private static int _LoadFromFileDelegateHook(global::System.IntPtr instance, string Path)
        {
            return E_NOTIMPL;
        }
        public abstract void LoadFromFile(string Path);
        /// <summary>
        /// The native slot hands its result back through an IntPtr Result, while SaveToMemory
        /// returns a managed IHandle.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        private static int _SaveToMemoryDelegateHook(global::System.IntPtr instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }
        public abstract global::GarroNo.IHandle SaveToMemory();
        /// <summary>
        /// LoadFromMemory takes its memory as a long named HGlobal rather than as an IHandle.
        /// </summary>
        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        private static int _LoadFromMemoryDelegateHook(global::System.IntPtr instance, long HGlobal)
        {
            return E_NOTIMPL;
        }
        public abstract void LoadFromMemory(long HGlobal);
        private static Delegates.Func_int_IntPtr_charPtr _SaveToXMLDelegateInstance;
        private static int _SaveToXMLDelegateHook(global::System.IntPtr instance, string Path)
        {
            return E_NOTIMPL;
        }
        public abstract void SaveToXML(string Path);
        private static Delegates.Func_int_IntPtr_charPtr _LoadFromXMLDelegateInstance;
        private static int _LoadFromXMLDelegateHook(global::System.IntPtr instance, string Path)
        {
            return E_NOTIMPL;
        }
        public abstract void LoadFromXML(string Path);
        private static Delegates.Func_int_IntPtr_GarroNo_PageOrientationEnumPtr _GetPageOrientationDelegateInstance;
        private static unsafe int _GetPageOrientationDelegateHook(global::System.IntPtr instance, global::GarroNo.PageOrientationEnum* Result)
        {
            return E_NOTIMPL;
        }
        public abstract global::GarroNo.PageOrientationEnum GetPageOrientation();

        private static Delegates.Func_int_IntPtr_GarroNo_PageOrientationEnum _PutPageOrientationDelegateInstance;
        private static int _PutPageOrientationDelegateHook(global::System.IntPtr instance, global::GarroNo.PageOrientationEnum Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutPageOrientation(global::GarroNo.PageOrientationEnum Value);
        public global::GarroNo.PageOrientationEnum PageOrientation {
            get {
                return GetPageOrientation();
            }
            set {
                PutPageOrientation(value);
            }
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetKeepTextColorDelegateInstance;
        private static unsafe int _GetKeepTextColorDelegateHook(global::System.IntPtr instance, short* Result)
        {
            return E_NOTIMPL;
        }
        public abstract bool GetKeepTextColor();

        private static Delegates.Func_int_IntPtr_short _PutKeepTextColorDelegateInstance;
        private static int _PutKeepTextColorDelegateHook(global::System.IntPtr instance, short Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutKeepTextColor(bool Value);
        public bool KeepTextColor {
            get {
                return GetKeepTextColor();
            }
            set {
                PutKeepTextColor(value);
            }
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BackgroundColorModeEnumPtr _GetBackgroundColorModeDelegateInstance;
        private static unsafe int _GetBackgroundColorModeDelegateHook(global::System.IntPtr instance, global::GarroNo.BackgroundColorModeEnum* Result)
        {
            return E_NOTIMPL;
        }
        public abstract global::GarroNo.BackgroundColorModeEnum GetBackgroundColorMode();

        private static Delegates.Func_int_IntPtr_GarroNo_BackgroundColorModeEnum _PutBackgroundColorModeDelegateInstance;
        private static int _PutBackgroundColorModeDelegateHook(global::System.IntPtr instance, global::GarroNo.BackgroundColorModeEnum Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutBackgroundColorMode(global::GarroNo.BackgroundColorModeEnum Value);
        public global::GarroNo.BackgroundColorModeEnum BackgroundColorMode {
            get {
                return GetBackgroundColorMode();
            }
            set {
                PutBackgroundColorMode(value);
            }
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteRunningTitlesDelegateInstance;
        private static unsafe int _GetWriteRunningTitlesDelegateHook(global::System.IntPtr instance, short* Result)
        {
            return E_NOTIMPL;
        }
        public abstract bool GetWriteRunningTitles();

        private static Delegates.Func_int_IntPtr_short _PutWriteRunningTitlesDelegateInstance;
        private static int _PutWriteRunningTitlesDelegateHook(global::System.IntPtr instance, short Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutWriteRunningTitles(bool Value);
        public bool WriteRunningTitles {
            get {
                return GetWriteRunningTitles();
            }
            set {
                PutWriteRunningTitles(value);
            }
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetFilterSeparatorsDelegateInstance;
        private static unsafe int _GetFilterSeparatorsDelegateHook(global::System.IntPtr instance, short* Result)
        {
            return E_NOTIMPL;
        }
        public abstract bool GetFilterSeparators();

        private static Delegates.Func_int_IntPtr_short _PutFilterSeparatorsDelegateInstance;
        private static int _PutFilterSeparatorsDelegateHook(global::System.IntPtr instance, short Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutFilterSeparators(bool Value);
        public bool FilterSeparators {
            get {
                return GetFilterSeparators();
            }
            set {
                PutFilterSeparators(value);
            }
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetUseDocumentStructureDelegateInstance;
        private static unsafe int _GetUseDocumentStructureDelegateHook(global::System.IntPtr instance, short* Result)
        {
            return E_NOTIMPL;
        }
        public abstract bool GetUseDocumentStructure();

        private static Delegates.Func_int_IntPtr_short _PutUseDocumentStructureDelegateInstance;
        private static int _PutUseDocumentStructureDelegateHook(global::System.IntPtr instance, short Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutUseDocumentStructure(bool Value);
        public bool UseDocumentStructure {
            get {
                return GetUseDocumentStructure();
            }
            set {
                PutUseDocumentStructure(value);
            }
        }

        /// <summary>
        /// PictureExportParams and MetaDataWritingParams below are read-only parameter objects,
        /// each reached through a Get slot only.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetPictureExportParamsDelegateInstance;
        private static int _GetPictureExportParamsDelegateHook(global::System.IntPtr instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }
        public abstract global::GarroNo.PictureExportParams GetPictureExportParams();
        public global::GarroNo.PictureExportParams PictureExportParams {
            get {
                return GetPictureExportParams();
            }
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetMetaDataWritingParamsDelegateInstance;
        private static int _GetMetaDataWritingParamsDelegateHook(global::System.IntPtr instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }
        public abstract global::GarroNo.DocumentContentInfoWritingParams GetMetaDataWritingParams();
        public global::GarroNo.DocumentContentInfoWritingParams MetaDataWritingParams {
            get {
                return GetMetaDataWritingParams();
            }
        }

        /// <summary>
        /// KeepPageBreaks is typed by ThreeStatePropertyValueEnum rather than carried as a short
        /// flag like the other Keep settings.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetKeepPageBreaksDelegateInstance;
        private static unsafe int _GetKeepPageBreaksDelegateHook(global::System.IntPtr instance, global::GarroNo.ThreeStatePropertyValueEnum* Result)
        {
            return E_NOTIMPL;
        }
        public abstract global::GarroNo.ThreeStatePropertyValueEnum GetKeepPageBreaks();

        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutKeepPageBreaksDelegateInstance;
        private static int _PutKeepPageBreaksDelegateHook(global::System.IntPtr instance, global::GarroNo.ThreeStatePropertyValueEnum Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutKeepPageBreaks(global::GarroNo.ThreeStatePropertyValueEnum Value);
        public global::GarroNo.ThreeStatePropertyValueEnum KeepPageBreaks {
            get {
                return GetKeepPageBreaks();
            }
            set {
                PutKeepPageBreaks(value);
            }
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetIncreasePaperSizeToFitContentDelegateInstance;
        private static unsafe int _GetIncreasePaperSizeToFitContentDelegateHook(global::System.IntPtr instance, short* Result)
        {
            return E_NOTIMPL;
        }
        public abstract bool GetIncreasePaperSizeToFitContent();

        private static Delegates.Func_int_IntPtr_short _PutIncreasePaperSizeToFitContentDelegateInstance;
        private static int _PutIncreasePaperSizeToFitContentDelegateHook(global::System.IntPtr instance, short Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutIncreasePaperSizeToFitContent(bool Value);
        public bool IncreasePaperSizeToFitContent {
            get {
                return GetIncreasePaperSizeToFitContent();
            }
            set {
                PutIncreasePaperSizeToFitContent(value);
            }
        }

        /// <summary>
        /// PageMargins is the only object-valued property in this class with both a Get and a Put
        /// slot. Both slots pass the object natively as an IntPtr.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetPageMarginsDelegateInstance;
        private static int _GetPageMarginsDelegateHook(global::System.IntPtr instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }
        public abstract global::GarroNo.IPageMargins GetPageMargins();

        private static Delegates.Func_int_IntPtr_IntPtr _PutPageMarginsDelegateInstance;
        private static int _PutPageMarginsDelegateHook(global::System.IntPtr instance, global::System.IntPtr Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutPageMargins(global::GarroNo.IPageMargins Value);
        public global::GarroNo.IPageMargins PageMargins {
            get {
                return GetPageMargins();
            }
            set {
                PutPageMargins(value);
            }
        }

        /// <summary>
        /// UseCustomPageMargins is a separate flag from PageMargins. This class keeps no link
        /// between them, and each forwards only to its own abstract pair.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetUseCustomPageMarginsDelegateInstance;
        private static unsafe int _GetUseCustomPageMarginsDelegateHook(global::System.IntPtr instance, short* Result)
        {
            return E_NOTIMPL;
        }
        public abstract bool GetUseCustomPageMargins();

        private static Delegates.Func_int_IntPtr_short _PutUseCustomPageMarginsDelegateInstance;
        private static int _PutUseCustomPageMarginsDelegateHook(global::System.IntPtr instance, short Value)
        {
            return E_NOTIMPL;
        }
        public abstract void PutUseCustomPageMargins(bool Value);
        public bool UseCustomPageMargins {
            get {
                return GetUseCustomPageMargins();
            }
            set {
                PutUseCustomPageMargins(value);
            }
        }

        /// <summary>
        /// Builds a new IRTFExportParamsInternal over native without touching NativeToManagedMap or
        /// the count. It passes false as the third constructor argument, whereas
        /// __CreateInstanceFromHook passes true.
        /// </summary>
        internal static global::GarroNo.IRTFExportParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IRTFExportParamsInternal((void*) native, skipVTables, false);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook except that it passes true; skipVTables is forwarded
        /// unchanged in both.
        /// </summary>
        internal static global::GarroNo.IRTFExportParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IRTFExportParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns the one live wrapper for a native pointer, creating and registering one if none
        /// exists, and gives null for a zero pointer. Traced: a normal call on a new pointer
        /// creates a wrapper with a count of 1. A second normal call returns the same object with a
        /// count of 2. A hook call then returns it with the count still at 2.
        /// </summary>
        internal static global::GarroNo.IRTFExportParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == System.IntPtr.Zero) return null;
            global::System.WeakReference<GarroNo.IRTFExportParams> __ref;
            global::GarroNo.IRTFExportParams __result;
            // Both tests are needed, because the key may be present while its weak target has
            // already been collected. In that case control falls through and a new wrapper is
            // created.
            if (global::GarroNo.IRTFExportParams.NativeToManagedMap.TryGetValue(native, out __ref) &&
                __ref.TryGetTarget(out __result))
            {
                // On a hit, only callers outside a hook raise the count.
                if (!calledFromHook)
                    __result.__AddrefCallsCount++;
                return __result;
            }
            // Whether a hook is the caller picks the factory. Either way the new wrapper is
            // counted once and then registered, which overwrites any dead entry for the same
            // pointer.
            if (calledFromHook)
                __result = global::GarroNo.IRTFExportParams.__CreateInstanceFromHook(native);
            else
                __result = global::GarroNo.IRTFExportParams.__CreateInstanceNoHook(native);
            __result.__AddrefCallsCount++;
            global::GarroNo.IRTFExportParams.__RegisterManagedInstance(native, __result);
            return __result;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native,
            global::GarroNo.IRTFExportParams managed)
        {
            // The indexer sets or replaces the entry, so registering a pointer twice keeps only
            // the latest wrapper.
            global::GarroNo.IRTFExportParams.NativeToManagedMap[native] =
                new global::System.WeakReference<GarroNo.IRTFExportParams>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's __Instance, so the next __GetOrCreateInstance
        /// for that pointer builds a new wrapper.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<GarroNo.IRTFExportParams> __ref;
            global::GarroNo.IRTFExportParams.NativeToManagedMap.TryRemove(__Instance, out __ref);
        }

        /// <summary>
        /// Counts how many times __GetOrCreateInstance has handed this wrapper out, starting from
        /// zero. It is volatile, so each read sees the most recently stored value.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>Finalizes an instance of the <see cref="IRTFExportParams" /> class.</summary>
        ~ IRTFExportParams()
        {
            // Runs only if Dispose() was not called first. It passes false, the usual signal that
            // cleanup comes from finalization rather than from Dispose().
            Dispose(false);
        }

        /// <summary>Releases all resources used by this <see cref="IRTFExportParams" /> class.</summary>
        public void Dispose()
        {
            // Cleans up with true, then SuppressFinalize stops the finalizer from running
            // Dispose(false) a second time on the same object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public unsafe partial class IRTFExportParams
    {
        /// <summary>
        /// Compares wrappers by native pointer, so two distinct managed wrappers over the same
        /// __Instance are equal. Traced: null == null is true, a wrapper == null is false, and
        /// wrappers A and B that both hold pointer P are equal.
        /// </summary>
        public static bool operator==(global::GarroNo.IRTFExportParams obj1, global::GarroNo.IRTFExportParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;
            // Reached only when at least one side is non-null. If exactly one side is null the two
            // differ, which also keeps the next line from dereferencing null.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;
            return (obj1.__Instance == obj2.__Instance);
        }

        public static bool operator!=(global::GarroNo.IRTFExportParams obj1, global::GarroNo.IRTFExportParams obj2)
        {
            // Defined as the negation of ==, so the two operators never disagree.
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null)) return false;
            // The as cast yields null for an object of any other type, and __obj != null then
            // returns false before == is reached.
            var __obj = obj as global::GarroNo.IRTFExportParams;
            return __obj != null && this == __obj;
        }

        public override int GetHashCode()
        {
            // Hashes the same __Instance that == compares, so equal wrappers always give equal
            // hash codes and behave consistently as dictionary keys.
            return __Instance.GetHashCode();
        }
    }
}
