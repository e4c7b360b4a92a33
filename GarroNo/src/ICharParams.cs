/*
 * Wraps a native character-formatting object as an abstract managed class: one abstract Get or Put
 * method per attribute, plus C# properties that forward to them. Callers get a wrapper from
 * __GetOrCreateInstance. It looks up the native address in the static NativeToManagedMap of weak
 * references and builds a new ICharParamsInternal only when no live wrapper is found. While a
 * wrapper is alive, repeated lookups of the same address return that same object. Equality and
 * hashing use the native address, not object identity. Static hook methods with native-style
 * signatures, each returning one fixed code, sit beside static delegate fields and static vtable
 * and thunk arrays.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class ICharParams : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// Mirrors the native object's layout: one pointer-sized field at offset 0 in an 8-byte
            /// struct, which is the size of one pointer in a 64-bit process. Any change to Size or
            /// the offset must still match the native object.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Binds to an export of the GarroNo library by its exact entry-point name, using the
            /// Cdecl convention. If the library has no export with that exact name, the runtime
            /// throws EntryPointNotFoundException when the method is first called.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICharParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Second binding, taking the target instance plus one more pointer _0. It shares the
            /// library, calling convention and security attribute with ctor, and differs only in
            /// entry point and parameters.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICharParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Native address this wrapper stands for. It is the key in NativeToManagedMap, the value
        /// compared by == and the source of GetHashCode, so changing it after registration would
        /// break both lookup and equality. Only this class and derived classes in the same assembly
        /// can set it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Per-wrapper pointer offset, readable and writable only by this class and derived classes
        /// in the same assembly.
        /// </summary>
        private protected int __PointerAdjustment;
        /// <summary>
        /// Process-wide map from native address to a weak reference to its wrapper. Because the
        /// references are weak, a wrapper nobody else holds can be collected, so a key may still be
        /// present while its target is gone; __GetOrCreateInstance treats that like a miss.
        /// ConcurrentDictionary supports concurrent reads and writes of individual entries without
        /// outside locking.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<ICharParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<ICharParams>>();
        /// <summary>
        /// Per-instance array of vtable pointers, separate from the static __ManagedVTables that
        /// every wrapper of this class shares.
        /// </summary>
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// Ownership flag for the native instance, settable only from this class and derived
        /// classes in the same assembly.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Protected and empty, so __Instance stays at IntPtr.Zero until a derived class assigns
        /// it. Until then the wrapper hashes as address zero, and two such wrappers compare equal.
        /// </summary>
        protected ICharParams()
        {
        }

        /// <summary>
        /// Builds a fresh ICharParamsInternal over native without reading or updating
        /// NativeToManagedMap; skipVTables is passed through unchanged.
        /// </summary>
        internal static ICharParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            // The void* cast hands the raw address straight to the ICharParamsInternal
            // constructor; there is no zero check at this point, unlike in __GetOrCreateInstance.
            return new ICharParamsInternal((void*) native, skipVTables);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook except that it passes isHooked: true.
        /// __GetOrCreateInstance picks this variant when calledFromHook is set.
        /// </summary>
        internal static ICharParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICharParamsInternal((void*) native, skipVTables, isHooked: true);
        }

        /// <summary>
        /// Returns the wrapper for a native address, creating and registering one if needed.
        /// Example: the first managed call for address A builds a wrapper and raises its count from
        /// 0 to 1. A second managed call finds the same object and raises the count to 2. A call
        /// with calledFromHook true while that object is alive returns it and leaves the count at
        /// 2. After the wrapper has been collected, the next call builds a new one whose count
        /// starts again at 1.
        /// </summary>
        internal static ICharParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero address yields null rather than a wrapper, so callers must handle a null
            // result.
            if (native == global::System.IntPtr.Zero)
                return null;
            ICharParams obj;
            global::System.WeakReference<ICharParams> weakObj;
            // Both tests are needed: the key can exist while its weak target has already been
            // collected. In that case control falls through, and the new wrapper replaces the
            // stale entry.
            if (NativeToManagedMap.TryGetValue(native, out weakObj) && weakObj.TryGetTarget(out obj))
            {
                // On this cache-hit path only managed callers raise __AddrefCallsCount; hook
                // callers get the existing wrapper with the count unchanged.
                if(!calledFromHook)
                    obj.__AddrefCallsCount++;
                return obj;
            }
            // calledFromHook chooses which factory builds the wrapper, so the new object is
            // created with or without the isHooked flag.
            if (calledFromHook)
                obj = __CreateInstanceFromHook(native);
            else
                obj = __CreateInstanceNoHook(native);
            // Unlike the cache-hit path, a newly built wrapper is counted whether or not the call
            // came from a hook.
            obj.__AddrefCallsCount++;
            // Registration comes after creation and overwrites any stale entry for the same
            // address, so the map now points to this new wrapper.
            __RegisterManagedInstance(native, obj);
            return obj;
        }

        /// <summary>
        /// Stores a weak reference rather than the wrapper itself, so this map does not keep a
        /// wrapper alive. The indexer replaces any existing entry for native.
        /// </summary>
        internal static void __RegisterManagedInstance (global::System.IntPtr native, ICharParams @managed)
        {
            NativeToManagedMap[native] = new global::System.WeakReference<ICharParams>(@managed);
        }
        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance. TryRemove returns false and
        /// leaves the map unchanged when that key is absent, so repeated calls do no harm.
        /// </summary>
        internal void __UnregisterManagedInstance (global::System.IntPtr native)
        {
            global::System.WeakReference<ICharParams> val;
            NativeToManagedMap.TryRemove(__Instance, out val);
        }

        /// <summary>
        /// Counts hand-outs through __GetOrCreateInstance. It is volatile, so each read sees the
        /// most recently written value rather than a cached copy.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// Runs when the wrapper is collected without Dispose having suppressed finalization. It
        /// passes false to the Dispose(bool) overload, which separates this path from an explicit
        /// Dispose call.
        /// </summary>
        ~ICharParams()
        {
            Dispose(false);
        }

        /// <summary>
        /// Calls Dispose(disposing: true) and then GC.SuppressFinalize, so the finalizer does not
        /// run later for an already disposed wrapper. Because of this order, if Dispose(bool)
        /// throws, finalization stays pending.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }

    public unsafe abstract partial class ICharParams
    {
        /// <summary>
        /// Read-only and uncached: each read calls GetApplication again.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// This flag property and those below forward their getter and setter straight to the
        /// matching abstract Get and Put pair, with no validation or caching. All behaviour lives
        /// in the implementing class.
        /// </summary>
        public bool IsBold
        {
            get
            {
                return GetIsBold();
            }
            set
            {
                PutIsBold(value);
            }
        }

        public bool IsItalic
        {
            get
            {
                return GetIsItalic();
            }
            set
            {
                PutIsItalic(value);
            }
        }

        public bool IsUnderlined
        {
            get
            {
                return GetIsUnderlined();
            }
            set
            {
                PutIsUnderlined(value);
            }
        }

        public bool IsStrikeout
        {
            get
            {
                return GetIsStrikeout();
            }
            set
            {
                PutIsStrikeout(value);
            }
        }

        public bool IsSubscript
        {
            get
            {
                return GetIsSubscript();
            }
            set
            {
                PutIsSubscript(value);
            }
        }

        public bool IsSuperscript
        {
            get
            {
                return GetIsSuperscript();
            }
            set
            {
                PutIsSuperscript(value);
            }
        }

        public bool IsSmallCaps
        {
            get
            {
                return GetIsSmallCaps();
            }
            set
            {
                PutIsSmallCaps(value);
            }
        }

        public bool IsSuspicious
        {
            get
            {
                return GetIsSuspicious();
            }
            set
            {
                PutIsSuspicious(value);
            }
        }

        public bool IsProofed
        {
            get
            {
                return GetIsProofed();
            }
            set
            {
                PutIsProofed(value);
            }
        }

        /// <summary>
        /// LanguageId and LanguageName are separate settable properties with separate Put methods;
        /// neither setter here updates the other.
        /// </summary>
        public LanguageIdEnum LanguageId
        {
            get
            {
                return GetLanguageId();
            }
            set
            {
                PutLanguageId(value);
            }
        }

        public string LanguageName
        {
            get
            {
                return GetLanguageName();
            }
            set
            {
                PutLanguageName(value);
            }
        }

        public int FontSize
        {
            get
            {
                return GetFontSize();
            }
            set
            {
                PutFontSize(value);
            }
        }

        /// <summary>
        /// FontName and FontType have no setters; the members here change them only together,
        /// through SetFont.
        /// </summary>
        public string FontName
        {
            get
            {
                return GetFontName();
            }
        }

        public FontTypeEnum FontType
        {
            get
            {
                return GetFontType();
            }
        }

        public int HorizontalScale
        {
            get
            {
                return GetHorizontalScale();
            }
            set
            {
                PutHorizontalScale(value);
            }
        }

        public int Spacing
        {
            get
            {
                return GetSpacing();
            }
            set
            {
                PutSpacing(value);
            }
        }

        public int BaseLine
        {
            get
            {
                return GetBaseLine();
            }
            set
            {
                PutBaseLine(value);
            }
        }

        public int Color
        {
            get
            {
                return GetColor();
            }
            set
            {
                PutColor(value);
            }
        }

        /// <summary>
        /// Left, Top, Right and Bottom are read-only; the rectangle is written as a whole through
        /// SetRect.
        /// </summary>
        public int Left
        {
            get
            {
                return GetLeft();
            }
        }

        public int Top
        {
            get
            {
                return GetTop();
            }
        }

        public int Right
        {
            get
            {
                return GetRight();
            }
        }

        public int Bottom
        {
            get
            {
                return GetBottom();
            }
        }

        /// <summary>
        /// Each read returns whatever GetCharacterRecognitionVariants produces; the property keeps
        /// no reference to it.
        /// </summary>
        public ICharacterRecognitionVariants CharacterRecognitionVariants
        {
            get
            {
                return GetCharacterRecognitionVariants();
            }
        }

        public IWordRecognitionVariants WordRecognitionVariants
        {
            get
            {
                return GetWordRecognitionVariants();
            }
        }

        /// <summary>
        /// The index and SelectedCharacterRecognitionVariant come from two separate abstract calls,
        /// so reading both does not give one combined snapshot.
        /// </summary>
        public int CharacterRecognitionVariantIndex
        {
            get
            {
                return GetCharacterRecognitionVariantIndex();
            }
        }

        public ICharacterRecognitionVariant SelectedCharacterRecognitionVariant
        {
            get
            {
                return GetSelectedCharacterRecognitionVariant();
            }
        }

        /// <summary>
        /// The setter passes the IRegion to PutCharacterRegion exactly as given, null included,
        /// with no check at this level.
        /// </summary>
        public IRegion CharacterRegion
        {
            get
            {
                return GetCharacterRegion();
            }
            set
            {
                PutCharacterRegion(value);
            }
        }

        public IFontStyle FontStyle
        {
            get
            {
                return GetFontStyle();
            }
            set
            {
                PutFontStyle(value);
            }
        }

        /// <summary>
        /// Read-only flag: unlike the formatting flags above, it has no Put method.
        /// </summary>
        public bool IsFromSourceContent
        {
            get
            {
                return GetIsFromSourceContent();
            }
        }

        public bool IsWordLeftmost
        {
            get
            {
                return GetIsWordLeftmost();
            }
            set
            {
                PutIsWordLeftmost(value);
            }
        }

        public bool IsWordFirst
        {
            get
            {
                return GetIsWordFirst();
            }
            set
            {
                PutIsWordFirst(value);
            }
        }
    }

    public unsafe abstract partial class ICharParams
    {
        /// <summary>
        /// Each static hook below has a native-style signature, ignores all of its arguments,
        /// writes nothing through any result pointer and returns the same constant.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            // The unchecked cast is needed because 0x80004001 is larger than int.MaxValue. The
            // value wraps to a negative int, which the native caller receives as the return code.
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Boolean attributes cross this boundary as 16-bit short values, read through a short* for
        /// Get and passed by value for Put, while the abstract methods use bool.
        /// </summary>
        private static int _GetIsBoldDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutIsBoldDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetIsItalicDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutIsItalicDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetIsUnderlinedDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutIsUnderlinedDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetIsStrikeoutDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutIsStrikeoutDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetIsSubscriptDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutIsSubscriptDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetIsSuperscriptDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutIsSuperscriptDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetIsSmallCapsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutIsSmallCapsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetIsSuspiciousDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutIsSuspiciousDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetIsProofedDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutIsProofedDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// CopyFrom, SetFont and SetRect each have a hook and an abstract method but no property
        /// that wraps them.
        /// </summary>
        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Enum attributes travel as the enum type itself: through a pointer for Get, by value for
        /// Put.
        /// </summary>
        private static int _GetLanguageIdDelegateHook(global::System.IntPtr __instance, global::GarroNo.LanguageIdEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutLanguageIdDelegateHook(global::System.IntPtr __instance, global::GarroNo.LanguageIdEnum Value)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// String results come through a ref string parameter and string inputs as a plain string,
        /// unlike the pointer-based numeric hooks.
        /// </summary>
        private static int _GetLanguageNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutLanguageNameDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetFontSizeDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutFontSizeDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetFontNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetFontTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.FontTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _SetFontDelegateHook(global::System.IntPtr __instance, string FontName, global::GarroNo.FontTypeEnum FontType)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetHorizontalScaleDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutHorizontalScaleDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetSpacingDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutSpacingDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetBaseLineDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutBaseLineDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetColorDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutColorDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetLeftDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetTopDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetRightDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetBottomDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Takes all four edges in one call, matching the four read-only edge properties.
        /// </summary>
        private static int _SetRectDelegateHook(global::System.IntPtr __instance, int Left, int Top, int Right, int Bottom)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetCharacterRecognitionVariantsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetWordRecognitionVariantsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetCharacterRecognitionVariantIndexDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetSelectedCharacterRecognitionVariantDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetCharacterRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutCharacterRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetFontStyleDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutFontStyleDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetIsFromSourceContentDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetIsWordLeftmostDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutIsWordLeftmostDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }
        private static int _GetIsWordFirstDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        private static int _PutIsWordFirstDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Static delegate fields, each typed with the Delegates signature that matches the
        /// same-named hook. Being static, one set serves every ICharParams wrapper.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsBoldDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutIsBoldDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsItalicDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutIsItalicDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsUnderlinedDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutIsUnderlinedDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsStrikeoutDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutIsStrikeoutDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsSubscriptDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutIsSubscriptDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsSuperscriptDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutIsSuperscriptDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsSmallCapsDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutIsSmallCapsDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsSuspiciousDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutIsSuspiciousDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsProofedDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutIsProofedDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_LanguageIdEnumPtr _GetLanguageIdDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_LanguageIdEnum _PutLanguageIdDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetLanguageNameDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _PutLanguageNameDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetFontSizeDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutFontSizeDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetFontNameDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_FontTypeEnumPtr _GetFontTypeDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr_GarroNo_FontTypeEnum _SetFontDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetHorizontalScaleDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutHorizontalScaleDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetSpacingDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutSpacingDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetBaseLineDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutBaseLineDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetColorDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutColorDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetLeftDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetTopDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetRightDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetBottomDelegateInstance;
        private static Delegates.Func_int_IntPtr_int_int_int_int _SetRectDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetCharacterRecognitionVariantsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetWordRecognitionVariantsDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetCharacterRecognitionVariantIndexDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetSelectedCharacterRecognitionVariantDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetCharacterRegionDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _PutCharacterRegionDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetFontStyleDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _PutFontStyleDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsFromSourceContentDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsWordLeftmostDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutIsWordLeftmostDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsWordFirstDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutIsWordFirstDelegateInstance;
        /// <summary>
        /// Static vtable and thunk pointer arrays shared by all wrappers of this class, unlike the
        /// per-instance __OriginalVTables.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
    }

    public unsafe abstract partial class ICharParams
    {
        /// <summary>
        /// Wrappers compare by native address. Two null references are equal, and exactly one null
        /// means unequal. Otherwise the __Instance values decide, so two distinct wrapper objects
        /// over the same address are equal.
        /// </summary>
        public static bool operator==(ICharParams obj1, ICharParams obj2)
        {
            // ReferenceEquals is used because writing == here would call this operator again and
            // recurse.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;
            if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }

        /// <summary>
        /// Defined as the negation of ==, so the two operators agree on every input.
        /// </summary>
        public static bool operator!=(ICharParams obj1, ICharParams obj2)
        {
            return !(obj1 == obj2);
        }

        public unsafe override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // The as cast yields null for any other type, and the != test then rejects it. That !=
            // is the overloaded operator, whose ReferenceEquals checks handle the null.
            var result = obj as ICharParams;
            return result != null && result == this;
        }

        /// <summary>
        /// Hashes the same __Instance that == compares, so equal wrappers give equal hashes.
        /// Wrappers whose address is still zero all share one hash.
        /// </summary>
        public unsafe override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Abstract accessors that the properties above forward to; the factory methods build
        /// ICharParamsInternal as the concrete class.
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();

        public abstract bool GetIsBold();

        public abstract void PutIsBold(bool Value);

        public abstract bool GetIsItalic();

        public abstract void PutIsItalic(bool Value);

        public abstract bool GetIsUnderlined();

        public abstract void PutIsUnderlined(bool Value);

        public abstract bool GetIsStrikeout();

        public abstract void PutIsStrikeout(bool Value);

        public abstract bool GetIsSubscript();

        public abstract void PutIsSubscript(bool Value);

        public abstract bool GetIsSuperscript();

        public abstract void PutIsSuperscript(bool Value);

        public abstract bool GetIsSmallCaps();

        public abstract void PutIsSmallCaps(bool Value);

        public abstract bool GetIsSuspicious();

        public abstract void PutIsSuspicious(bool Value);

        public abstract bool GetIsProofed();

        public abstract void PutIsProofed(bool Value);

        /// <summary>
        /// Receives another wrapper of the same abstract type; the implementing class decides what
        /// is copied.
        /// </summary>
        public abstract void CopyFrom(GarroNo.ICharParams From);

        public abstract LanguageIdEnum GetLanguageId();

        public abstract void PutLanguageId(LanguageIdEnum Value);

        public abstract string GetLanguageName();

        public abstract void PutLanguageName(string Value);

        public abstract int GetFontSize();

        public abstract void PutFontSize(int Value);

        public abstract string GetFontName();

        public abstract FontTypeEnum GetFontType();

        /// <summary>
        /// The only member here that changes FontName and FontType, and it sets both at once.
        /// </summary>
        public abstract void SetFont(string FontName, FontTypeEnum FontType);

        public abstract int GetHorizontalScale();

        public abstract void PutHorizontalScale(int Value);

        public abstract int GetSpacing();

        public abstract void PutSpacing(int Value);

        public abstract int GetBaseLine();

        public abstract void PutBaseLine(int Value);

        public abstract int GetColor();

        public abstract void PutColor(int Value);

        public abstract int GetLeft();

        public abstract int GetTop();

        public abstract int GetRight();

        public abstract int GetBottom();

        /// <summary>
        /// Writes all four edges that GetLeft, GetTop, GetRight and GetBottom read back.
        /// </summary>
        public abstract void SetRect(int Left, int Top, int Right, int Bottom);

        public abstract GarroNo.ICharacterRecognitionVariants GetCharacterRecognitionVariants();

        public abstract GarroNo.IWordRecognitionVariants GetWordRecognitionVariants();

        public abstract int GetCharacterRecognitionVariantIndex();

        public abstract GarroNo.ICharacterRecognitionVariant GetSelectedCharacterRecognitionVariant();

        public abstract GarroNo.IRegion GetCharacterRegion();

        public abstract void PutCharacterRegion(GarroNo.IRegion Result);

        public abstract GarroNo.IFontStyle GetFontStyle();

        public abstract void PutFontStyle(GarroNo.IFontStyle Value);

        public abstract bool GetIsFromSourceContent();

        public abstract bool GetIsWordLeftmost();

        public abstract void PutIsWordLeftmost(bool Value);

        public abstract bool GetIsWordFirst();

        public abstract void PutIsWordFirst(bool Value);
    }
}
