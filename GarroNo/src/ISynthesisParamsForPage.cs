/*
 * Wraps a native object that holds page-level synthesis settings in an abstract managed class,
 * using the same pointer-keyed weak map and lookup path as the document-level wrapper.
 * __GetOrCreateInstance returns null for zero, reuses a live registered wrapper, or creates and
 * registers an ISynthesisParamsForPageInternal. Settings come as three-state enum values, bool
 * flags, a paragraph mode and nested parameter objects; each is reached through an abstract
 * Get/Put pair and a forwarding property. Hooks of native shape return E_NOTIMPL, and equality
 * follows the native pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    public unsafe abstract partial class ISynthesisParamsForPage : IDisposable
    {
        /// <summary>
        /// Layout of the native object as seen from managed code: exactly 8 bytes, with only the
        /// IUnknown vtable pointer at offset 0. Reading any wider field through this struct would
        /// go past its declared size.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Constructor import resolved by the literal symbol in EntryPoint with cdecl. It takes
            /// the memory to construct in and returns a pointer; if the symbol and the export
            /// differ, the failure surfaces only when this is first called.
            /// </summary>
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISynthesisParamsForPage@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Companion import that takes a second native object pointer, _0, next to the target
            /// instance.
            /// </summary>
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISynthesisParamsForPage@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Negative int status that all hooks in this class return. unchecked lets the out-of-range
        /// hexadecimal literal keep its bits when cast.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>
        /// The native pointer behind this wrapper. It is the map key and the sole input to ==,
        /// Equals and GetHashCode, so it must not change while the wrapper is registered.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Static map from native pointer to a weakly held wrapper. The weak reference lets a
        /// wrapper be collected even while its entry remains. That stale entry then fails
        /// TryGetTarget, and the next lookup replaces it. The concurrent collection lets several
        /// threads look up and register at once.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ISynthesisParamsForPage>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ISynthesisParamsForPage>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Counts the handouts from __GetOrCreateInstance: one at creation, plus one per later
        /// lookup made outside a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Creates an unregistered wrapper and passes false as the final constructor argument.
        /// __CreateInstanceFromHook below passes true instead.
        /// </summary>
        internal static unsafe ISynthesisParamsForPage __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
            => new ISynthesisParamsForPageInternal((native.ToPointer()), skipVTables, false);

        internal static unsafe ISynthesisParamsForPage __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
            => new ISynthesisParamsForPageInternal((native.ToPointer()), skipVTables, true);

        /// <summary>
        /// Maps a native pointer to its single wrapper. Trace with pointer q: a non-hook call on an
        /// empty map creates a wrapper, sets its count to 1 and registers it. A hook call returns
        /// that same wrapper with the count still 1. A later non-hook call returns it again with
        /// the count at 2.
        /// </summary>
        internal static ISynthesisParamsForPage __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer returns null before the map is touched.
            if (native == IntPtr.Zero)
                return null;

            WeakReference<ISynthesisParamsForPage> weak;
            ISynthesisParamsForPage result;

            // The entry can exist while its target has been collected, so a successful TryGetValue
            // alone does not mean a usable wrapper.
            if (NativeToManagedMap.TryGetValue(native, out weak) && weak.TryGetTarget(out result))
            {
                // Lookups made from a hook return the existing wrapper without raising its count.
                if (!calledFromHook)
                    result.__AddrefCallsCount++;

                return result;
            }

            // On a miss, the hook flag picks which constructor argument the new wrapper receives.
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);

            // A newly created wrapper starts at a count of 1 whichever path built it.
            result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, result);

            return result;
        }

        /// <summary>
        /// Assigning through the indexer replaces a stale entry for the same pointer; an add-only
        /// call would reject the duplicate key.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, ISynthesisParamsForPage @managed)
            => NativeToManagedMap[native] = new WeakReference<ISynthesisParamsForPage>(@managed);

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            // Deletes the entry under this wrapper's __Instance and ignores whether it was
            // present.
            _ = NativeToManagedMap.TryRemove(__Instance, out _);
        }

#pragma warning disable CS0169
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Each static delegate field below sits beside a hook of native shape: the instance
        /// pointer comes first, then a value or an out pointer, and the result is an int status.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            // Returns E_NOTIMPL and leaves Result unwritten, so Result holds no value after this
            // status.
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        private static int _CopyFromDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        /// <summary>
        /// The file path arrives as a managed string, unlike the pointer and number arguments of
        /// the other hooks.
        /// </summary>
        private static int _SaveToFileDelegateHook(
            global::System.IntPtr __instance, string Path)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;

        private static int _LoadFromFileDelegateHook(
            global::System.IntPtr __instance, string Path)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        private static int _SaveToMemoryDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;

        /// <summary>
        /// The memory reference is passed as a 64-bit long, the type the abstract LoadFromMemory
        /// also uses.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(
            global::System.IntPtr __instance, long HGlobal)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// The five color and range settings pass ThreeStatePropertyValueEnum by pointer for
        /// getters and by value for setters. Their abstract methods return and take that same enum.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetDetectTextColorDelegateInstance;

        private static int _GetDetectTextColorDelegateHook(
            global::System.IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutDetectTextColorDelegateInstance;

        private static int _PutDetectTextColorDelegateHook(
            global::System.IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetDetectBackgroundColorDelegateInstance;

        private static int _GetDetectBackgroundColorDelegateHook(
            global::System.IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutDetectBackgroundColorDelegateInstance;

        private static int _PutDetectBackgroundColorDelegateHook(
            global::System.IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetAllowGrayBackgroundColorDelegateInstance;

        private static int _GetAllowGrayBackgroundColorDelegateHook(
            global::System.IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutAllowGrayBackgroundColorDelegateInstance;

        private static int _PutAllowGrayBackgroundColorDelegateHook(
            global::System.IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetAllowGrayTextColorDelegateInstance;

        private static int _GetAllowGrayTextColorDelegateHook(
            global::System.IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutAllowGrayTextColorDelegateInstance;

        private static int _PutAllowGrayTextColorDelegateHook(
            global::System.IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetCorrectDynamicRangeDelegateInstance;

        private static int _GetCorrectDynamicRangeDelegateHook(
            global::System.IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutCorrectDynamicRangeDelegateInstance;

        private static int _PutCorrectDynamicRangeDelegateHook(
            global::System.IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Flag settings cross this boundary as short values or short pointers, while the abstract
        /// methods and properties expose them as bool.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectHyperlinksDelegateInstance;

        private static int _GetDetectHyperlinksDelegateHook(
            global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectHyperlinksDelegateInstance;

        private static int _PutDetectHyperlinksDelegateHook(
            global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectDocumentLinksDelegateInstance;

        private static int _GetDetectDocumentLinksDelegateHook(
            global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectDocumentLinksDelegateInstance;

        private static int _PutDetectDocumentLinksDelegateHook(
            global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// The paragraph mode crosses as ParagraphExtractionModeEnum, by pointer for reading and by
        /// value for writing.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_ParagraphExtractionModeEnumPtr _GetParagraphExtractionModeDelegateInstance;

        private static int _GetParagraphExtractionModeDelegateHook(
            global::System.IntPtr __instance, GarroNo.ParagraphExtractionModeEnum* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ParagraphExtractionModeEnum _PutParagraphExtractionModeDelegateInstance;

        private static int _PutParagraphExtractionModeDelegateHook(
            global::System.IntPtr __instance, GarroNo.ParagraphExtractionModeEnum Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Nested parameter objects cross as raw IntPtr here, while the abstract methods take and
        /// return FontFormattingDetectionParams objects.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetFontFormattingDetectionParamsDelegateInstance;

        private static int _GetFontFormattingDetectionParamsDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutFontFormattingDetectionParamsDelegateInstance;

        private static int _PutFontFormattingDetectionParamsDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectFontFormattingAtPageLevelDelegateInstance;

        private static int _GetDetectFontFormattingAtPageLevelDelegateHook(
            global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectFontFormattingAtPageLevelDelegateInstance;

        private static int _PutDetectFontFormattingAtPageLevelDelegateHook(
            global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetSynthesizeBusinessCardsDelegateInstance;

        private static int _GetSynthesizeBusinessCardsDelegateHook(
            global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_short _PutSynthesizeBusinessCardsDelegateInstance;

        private static int _PutSynthesizeBusinessCardsDelegateHook(
            global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetSaveCharacterCoordinatesForAllVariantsDelegateInstance;

        private static int _GetSaveCharacterCoordinatesForAllVariantsDelegateHook(
            global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_short _PutSaveCharacterCoordinatesForAllVariantsDelegateInstance;

        private static int _PutSaveCharacterCoordinatesForAllVariantsDelegateHook(
            global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Business card parameters follow the same pattern, with a raw pointer at the hook and a
        /// BusinessCardSynthesisParams object in the abstract methods.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetBusinessCardSynthesisParamsDelegateInstance;

        private static int _GetBusinessCardSynthesisParamsDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutBusinessCardSynthesisParamsDelegateInstance;

        private static int _PutBusinessCardSynthesisParamsDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return E_NOTIMPL;
        }
        // ---- ISynthesisParamsForPage ----

        public abstract IEngine GetApplication();

        /// <summary>
        /// CopyFrom takes the concrete SynthesisParamsForPage type, not this abstract base.
        /// </summary>
        public abstract void CopyFrom(SynthesisParamsForPage From);

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        public abstract IHandle SaveToMemory();

        public abstract void LoadFromMemory(long HGlobal);

        /// <summary>
        /// Each Get/Put pair from here on is implemented by a subclass and is the only thing its
        /// forwarding property calls.
        /// </summary>
        public abstract ThreeStatePropertyValueEnum GetDetectTextColor();

        public abstract void PutDetectTextColor(ThreeStatePropertyValueEnum Value);

        public abstract ThreeStatePropertyValueEnum GetDetectBackgroundColor();

        public abstract void PutDetectBackgroundColor(ThreeStatePropertyValueEnum Value);

        public abstract ThreeStatePropertyValueEnum GetAllowGrayBackgroundColor();

        public abstract void PutAllowGrayBackgroundColor(ThreeStatePropertyValueEnum Value);

        public abstract ThreeStatePropertyValueEnum GetAllowGrayTextColor();

        public abstract void PutAllowGrayTextColor(ThreeStatePropertyValueEnum Value);

        public abstract ThreeStatePropertyValueEnum GetCorrectDynamicRange();

        public abstract void PutCorrectDynamicRange(ThreeStatePropertyValueEnum Value);

        public abstract bool GetDetectHyperlinks();

        public abstract void PutDetectHyperlinks(bool Value);

        public abstract bool GetDetectDocumentLinks();

        public abstract void PutDetectDocumentLinks(bool Value);

        public abstract ParagraphExtractionModeEnum GetParagraphExtractionMode();

        public abstract void PutParagraphExtractionMode(ParagraphExtractionModeEnum Value);

        public abstract FontFormattingDetectionParams GetFontFormattingDetectionParams();

        public abstract void PutFontFormattingDetectionParams(FontFormattingDetectionParams Value);

        public abstract bool GetDetectFontFormattingAtPageLevel();

        public abstract void PutDetectFontFormattingAtPageLevel(bool Value);

        public abstract bool GetSynthesizeBusinessCards();

        public abstract void PutSynthesizeBusinessCards(bool Value);

        public abstract bool GetSaveCharacterCoordinatesForAllVariants();

        public abstract void PutSaveCharacterCoordinatesForAllVariants(bool Value);

        public abstract BusinessCardSynthesisParams GetBusinessCardSynthesisParams();

        public abstract void PutBusinessCardSynthesisParams(BusinessCardSynthesisParams Value);
        // ---- Dispose ----

        ~ISynthesisParamsForPage()
        {
            // The finalizer runs the non-disposing branch with false.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after Dispose(true) keeps the finalizer from running
            // Dispose(false) later on the same object.
            GC.SuppressFinalize(this);
        }

        // ---- Properties ----

        public IEngine Application { get { return GetApplication(); } }

        /// <summary>
        /// These properties add no caching or checks: a read calls the Get method and a write calls
        /// the Put method every time. Application, above, has no setter.
        /// </summary>
        public ThreeStatePropertyValueEnum DetectTextColor { get { return GetDetectTextColor(); } set { PutDetectTextColor(value); } }

        public ThreeStatePropertyValueEnum DetectBackgroundColor { get { return GetDetectBackgroundColor(); } set { PutDetectBackgroundColor(value); } }

        public ThreeStatePropertyValueEnum AllowGrayBackgroundColor { get { return GetAllowGrayBackgroundColor(); } set { PutAllowGrayBackgroundColor(value); } }

        public ThreeStatePropertyValueEnum AllowGrayTextColor { get { return GetAllowGrayTextColor(); } set { PutAllowGrayTextColor(value); } }

        public ThreeStatePropertyValueEnum CorrectDynamicRange { get { return GetCorrectDynamicRange(); } set { PutCorrectDynamicRange(value); } }

        public bool DetectHyperlinks { get { return GetDetectHyperlinks(); } set { PutDetectHyperlinks(value); } }

        public bool DetectDocumentLinks { get { return GetDetectDocumentLinks(); } set { PutDetectDocumentLinks(value); } }

        public ParagraphExtractionModeEnum ParagraphExtractionMode { get { return GetParagraphExtractionMode(); } set { PutParagraphExtractionMode(value); } }

        /// <summary>
        /// This property shares its name and type with the document-level class, but it reads and
        /// writes through this class's own abstract pair.
        /// </summary>
        public FontFormattingDetectionParams FontFormattingDetectionParams { get { return GetFontFormattingDetectionParams(); } set { PutFontFormattingDetectionParams(value); } }

        public bool DetectFontFormattingAtPageLevel { get { return GetDetectFontFormattingAtPageLevel(); } set { PutDetectFontFormattingAtPageLevel(value); } }

        public bool SynthesizeBusinessCards { get { return GetSynthesizeBusinessCards(); } set { PutSynthesizeBusinessCards(value); } }

        public bool SaveCharacterCoordinatesForAllVariants { get { return GetSaveCharacterCoordinatesForAllVariants(); } set { PutSaveCharacterCoordinatesForAllVariants(value); } }

        public BusinessCardSynthesisParams BusinessCardSynthesisParams { get { return GetBusinessCardSynthesisParams(); } set { PutBusinessCardSynthesisParams(value); } }

        /// <summary>
        /// Wrappers compare equal by native pointer, so two distinct managed objects around one
        /// pointer count as equal. Two nulls are equal, and null against non-null is not.
        /// </summary>
        public static bool operator ==(ISynthesisParamsForPage obj1, ISynthesisParamsForPage obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;
            // Unequal nullness ends the comparison here, so the __Instance read below never
            // touches a null operand.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ISynthesisParamsForPage obj1, ISynthesisParamsForPage obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            // A non-matching type gives null from as, and the overloaded != then returns false. A
            // match is decided by the pointer comparison in ==.
            ISynthesisParamsForPage result = obj as ISynthesisParamsForPage;
            return result != (ISynthesisParamsForPage) null && result == this;
        }

        public override int GetHashCode()
        {
            // Hashes the native pointer so that the hash agrees with ==: wrappers around the same
            // pointer always hash alike.
            return __Instance.GetHashCode();
        }
    }
}
