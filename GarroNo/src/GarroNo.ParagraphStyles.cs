/*
 * Defines abstract managed wrappers over four kinds of native object: paragraph style, font style,
 * list parameters and tab position. Each class follows one pattern, holding the native address in
 * __Instance and keeping a static concurrent map from that address to a weak reference, so
 * __GetOrCreateInstance hands back the live wrapper for an address or builds a new one through the
 * matching ...Internal subclass. Public properties forward to abstract Get/Put methods, and static
 * hook methods with native-shaped signatures each return one fixed constant. Equality and hashing
 * use the native address, and Dispose and the finalizer both route into Dispose(bool) with the
 * disposing flag.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    public unsafe abstract partial class IParagraphStyle : IDisposable
    {
        /// <summary>
        /// Mirrors the native object's memory: explicit layout, 8 bytes, one pointer at offset 0.
        /// It also hosts the Cdecl P/Invoke imports of the native constructors exported by the
        /// "GarroNo" library.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            /// <summary>
            /// The only field. Reading it from a native instance yields the pointer stored in that
            /// object's first 8 bytes, which is all the declared Size leaves room for.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            /// <summary>
            /// Runs the native constructor in place on the memory at __instance and returns a
            /// pointer. SuppressUnmanagedCodeSecurity skips the runtime's security stack walk on
            /// each call.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParagraphStyle@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Same as ctor, but also receives a second native pointer _0 as the source object for
            /// the new one at __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParagraphStyle@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
            
        }
        
        /// <summary>
        /// Static, so every IParagraphStyle wrapper in the process shares it. Weak references keep
        /// the map from holding wrappers alive. An entry can outlive its target, in which case
        /// __GetOrCreateInstance sees TryGetTarget fail and builds and registers a replacement.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IParagraphStyle>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IParagraphStyle>>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// The native address this wrapper stands for. The equality operators and GetHashCode use
        /// it as identity, and only this class or subclasses in the same assembly can set it.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Static delegate slots, one per native method of this interface. Each signature returns
        /// int and takes the instance pointer first, matching the shapes of the hook methods
        /// further down.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_IntPtr _GetBaseFontDelegateInstance;
        
        /// <summary>
        /// The role comes back through a pointer to ParagraphRoleEnum, while the public
        /// GetParagraphRole returns the enum value itself.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_ParagraphRoleEnumPtr _GetParagraphRoleDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_intPtr _GetHeadingLevelDelegateInstance;
        
        /// <summary>
        /// Strings travel natively as a char** out-parameter, while the matching hook method
        /// declares the result as ref string.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetNameDelegateInstance;
        

        /// <summary>
        /// Static, so shared by all wrappers of this class, unlike the per-instance
        /// __OriginalVTables above.
        /// </summary>
        static void*[] __ManagedVTables;
        static void*[] _Thunks;

        /// <summary>
        /// Builds an IParagraphStyleInternal over the raw pointer with false as the last
        /// constructor argument. This path does not consult or update NativeToManagedMap.
        /// </summary>
        internal static global::GarroNo.IParagraphStyle __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IParagraphStyleInternal((void*) native, skipVTables, false);
        }

        /// <summary>
        /// Identical to __CreateInstanceNoHook except that it passes true as the last constructor
        /// argument.
        /// </summary>
        internal static global::GarroNo.IParagraphStyle __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IParagraphStyleInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns null for a zero address, otherwise reuses the live wrapper for that address or
        /// creates one. Trace for address P: the first call without the hook flag finds nothing,
        /// creates a wrapper, raises its count 0→1 and registers it. A later call with
        /// calledFromHook finds it and leaves the count at 1, and a third plain call raises it to
        /// 2.
        /// </summary>
        internal static global::GarroNo.IParagraphStyle __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            // Both checks are needed: the key may exist while its weakly held wrapper has already
            // been collected.
            if (NativeToManagedMap.TryGetValue(native, out var __result0) && __result0.TryGetTarget(out var __target0))
            {
                // Calls flagged as coming from a hook get the existing wrapper without raising its
                // count.
                if (!calledFromHook)
                    __target0.__AddrefCallsCount++;
                return __target0;
            }
            // The flag picks the factory, so a wrapper created here carries the same hook or
            // no-hook choice into its constructor.
            var __result1  = calledFromHook
                ? global::GarroNo.IParagraphStyle.__CreateInstanceFromHook(native)
                : global::GarroNo.IParagraphStyle.__CreateInstanceNoHook(native);
            // Unlike the reuse branch, a new wrapper is counted whether or not the call came from
            // a hook, so it starts at 1.
            __result1.__AddrefCallsCount++;
            // Registration comes after creation, so a concurrent lookup for the same address can
            // miss the entry until this assignment runs.
            global::GarroNo.IParagraphStyle.__RegisterManagedInstance(native, __result1);
            return __result1;
        }

        internal static void __RegisterManagedInstance(IntPtr native, global::GarroNo.IParagraphStyle @managed)
        {
            // The indexer sets the entry unconditionally, replacing any earlier weak reference for
            // the same address, including a dead one.
            NativeToManagedMap[native] = new WeakReference<global::GarroNo.IParagraphStyle>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<global::GarroNo.IParagraphStyle> __dummy0;
            // Removes the entry keyed by this wrapper's own __Instance. TryRemove returns false
            // when no entry exists, so a second call changes nothing.
            global::GarroNo.IParagraphStyle.NativeToManagedMap.TryRemove(__Instance, out __dummy0);
        }
        /// <summary>
        /// Counts how many times __GetOrCreateInstance has handed out this wrapper, excluding
        /// reuses flagged as from a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Runs only if Dispose() was never called, because Dispose() suppresses finalization. It
        /// passes disposing false so the overload can tell it is on the finalizer thread.
        /// </summary>
        ~IParagraphStyle()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            // Explicit disposal passes disposing true, then GC.SuppressFinalize stops the
            // finalizer above from running a second disposal later.
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Get Application</summary>
        public abstract global::GarroNo.IEngine GetApplication();
        
        /// <summary>Get Application</summary>
        public global::GarroNo.IEngine Application
        {
            // Nothing is cached: every read calls the abstract GetApplication, so each access goes
            // through the subclass implementation again.
            get => GetApplication();
        }

        /// <summary>Get BaseFont</summary>
        public abstract global::GarroNo.IFontStyle GetBaseFont();
        
        /// <summary>Get BaseFont</summary>
        public global::GarroNo.IFontStyle BaseFont
        {
            get => GetBaseFont();
        }

        /// <summary>Get ParagraphRole</summary>
        public abstract global::GarroNo.ParagraphRoleEnum GetParagraphRole();
        
        /// <summary>Get ParagraphRole</summary>
        public global::GarroNo.ParagraphRoleEnum ParagraphRole
        {
            get => GetParagraphRole();
        }

        /// <summary>Get HeadingLevel</summary>
        public abstract int GetHeadingLevel();
        
        /// <summary>Get HeadingLevel</summary>
        public int HeadingLevel
        {
            // Read-only. The class declares no Put method for the heading level, so the value can
            // only be read through this wrapper.
            get => GetHeadingLevel();
        }

        /// <summary>Get Name</summary>
        public abstract string GetName();
        
        /// <summary>Get Name</summary>
        public string Name
        {
            get => GetName();
        }

        /// <summary>
        /// Every hook here returns the same constant without writing through Result. unchecked is
        /// required because 0x80004001 exceeds int.MaxValue, so the cast wraps it to a negative
        /// int.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetBaseFontDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetParagraphRoleDelegateHook(global::System.IntPtr __instance, global::GarroNo.ParagraphRoleEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetHeadingLevelDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// The result is declared ref string, whereas the matching delegate slot is typed with a
        /// char** parameter.
        /// </summary>
        private static int _GetNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Two nulls are equal, and exactly one null is unequal. Otherwise wrappers are equal when
        /// they wrap the same native address, even if they are distinct managed objects.
        /// </summary>
        public static bool operator==(IParagraphStyle obj1, IParagraphStyle obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            } else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            // Two separate wrappers built over address P compare equal here, while wrappers over P
            // and Q do not, whatever their managed identity.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IParagraphStyle obj1, IParagraphStyle obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Returns false for null or for any object that is not an IParagraphStyle, and otherwise
        /// defers to operator== and thus to native-address comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            var __test1 = obj as IParagraphStyle;
            // The != here calls the overloaded operator, which handles the null case itself.
            return __test1 != null && this == __test1;
        }

        public override int GetHashCode()
        {
            // Hashes the native address, so wrappers that compare equal under operator== also
            // produce equal hash codes.
            return (int) __Instance.GetHashCode();
        }
    }

    public unsafe abstract partial class IFontStyle : IDisposable
    {
        /// <summary>
        /// Same 8-byte layout as the other wrappers: a single pointer at offset 0 plus in-place
        /// constructor and copy-constructor imports for the native font style.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFontStyle@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFontStyle@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
            
        }
        
        /// <summary>
        /// Separate from the paragraph-style map because it is a static of IFontStyle, so the same
        /// address can have entries in both maps.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IFontStyle>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IFontStyle>>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        internal IntPtr __Instance { get; private protected set; }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        /// <summary>
        /// Boolean members cross the native boundary as short values, while the public API below
        /// exposes them as bool.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsBaseFontDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_intPtr _GetOverriddenStyleParamsDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsBoldDelegateInstance;
        
        /// <summary>
        /// Put slots take the new value directly instead of through a pointer, here a short
        /// carrying the bool.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutIsBoldDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsItalicDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_short _PutIsItalicDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsUnderlinedDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_short _PutIsUnderlinedDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsStrikeoutDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_short _PutIsStrikeoutDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsSmallCapsDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_short _PutIsSmallCapsDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_intPtr _GetHorizontalScaleDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_int _PutHorizontalScaleDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_intPtr _GetSpacingDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_int _PutSpacingDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_intPtr _GetFontSizeDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_int _PutFontSizeDelegateInstance;
        
        /// <summary>
        /// The font name is returned through a char** out-parameter, with no Put slot beside it.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetFontNameDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_GarroNo_FontTypeEnumPtr _GetFontTypeDelegateInstance;
        
        /// <summary>
        /// Name and type travel together in one call: a char pointer for the name plus the enum
        /// passed by value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr_GarroNo_FontTypeEnum _SetFontDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_intPtr _GetBaseLineDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_int _PutBaseLineDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_intPtr _GetColorDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_int _PutColorDelegateInstance;
        

        static void*[] __ManagedVTables;
        static void*[] _Thunks;

        /// <summary>
        /// Builds an IFontStyleInternal with false as the last argument, bypassing the identity
        /// map.
        /// </summary>
        internal static global::GarroNo.IFontStyle __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IFontStyleInternal((void*) native, skipVTables, false);
        }

        internal static global::GarroNo.IFontStyle __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IFontStyleInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Same lookup-or-create logic as the paragraph-style version, keyed into IFontStyle's own
        /// map: zero gives null, a live entry is reused (counted unless from a hook), and a new
        /// wrapper starts at count 1.
        /// </summary>
        internal static global::GarroNo.IFontStyle __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var __result0) && __result0.TryGetTarget(out var __target0))
            {
                if (!calledFromHook)
                    __target0.__AddrefCallsCount++;
                return __target0;
            }
            var __result1  = calledFromHook
                ? global::GarroNo.IFontStyle.__CreateInstanceFromHook(native)
                : global::GarroNo.IFontStyle.__CreateInstanceNoHook(native);
            __result1.__AddrefCallsCount++;
            global::GarroNo.IFontStyle.__RegisterManagedInstance(native, __result1);
            return __result1;
        }

        internal static void __RegisterManagedInstance(IntPtr native, global::GarroNo.IFontStyle @managed)
        {
            // Overwrites any existing entry for the address, so the last registered wrapper is the
            // one later lookups return.
            NativeToManagedMap[native] = new WeakReference<global::GarroNo.IFontStyle>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<global::GarroNo.IFontStyle> __dummy0;
            // Drops the entry for this wrapper's __Instance from the font-style map only.
            global::GarroNo.IFontStyle.NativeToManagedMap.TryRemove(__Instance, out __dummy0);
        }
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Finalizer path: disposing false, reached only when Dispose() was not called first.
        /// </summary>
        ~IFontStyle()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Get Application</summary>
        public abstract global::GarroNo.IEngine GetApplication();
        
        /// <summary>Get Application</summary>
        public global::GarroNo.IEngine Application
        {
            get => GetApplication();
        }

        /// <summary>Get IsBaseFont</summary>
        public abstract bool GetIsBaseFont();
        
        /// <summary>Get IsBaseFont</summary>
        public bool IsBaseFont
        {
            get => GetIsBaseFont();
        }

        /// <summary>Get OverriddenStyleParams</summary>
        public abstract int GetOverriddenStyleParams();
        
        /// <summary>Get OverriddenStyleParams</summary>
        public int OverriddenStyleParams
        {
            // Read-only integer. The class offers no Put for it, unlike the formatting flags that
            // follow.
            get => GetOverriddenStyleParams();
        }

        /// <summary>Get IsBold</summary>
        public abstract bool GetIsBold();
        
        /// <summary>Put IsBold</summary>
        public abstract void PutIsBold(bool Value);
        
        /// <summary>Get IsBold</summary>
        public bool IsBold
        {
            // Reading calls GetIsBold and writing calls PutIsBold, so a set followed by a get
            // shows whatever the subclass stored, not a managed copy.
            get => GetIsBold();
            // The C# keyword value is forwarded unchanged to PutIsBold's Value parameter.
            set => PutIsBold(value);
        }

        /// <summary>Get IsItalic</summary>
        public abstract bool GetIsItalic();
        
        /// <summary>Put IsItalic</summary>
        public abstract void PutIsItalic(bool Value);
        
        /// <summary>Get IsItalic</summary>
        public bool IsItalic
        {
            get => GetIsItalic();
            set => PutIsItalic(value);
        }

        /// <summary>Get IsUnderlined</summary>
        public abstract bool GetIsUnderlined();
        
        /// <summary>Put IsUnderlined</summary>
        public abstract void PutIsUnderlined(bool Value);
        
        /// <summary>Get IsUnderlined</summary>
        public bool IsUnderlined
        {
            get => GetIsUnderlined();
            set => PutIsUnderlined(value);
        }

        /// <summary>Get IsStrikeout</summary>
        public abstract bool GetIsStrikeout();
        
        /// <summary>Put IsStrikeout</summary>
        public abstract void PutIsStrikeout(bool Value);
        
        /// <summary>Get IsStrikeout</summary>
        public bool IsStrikeout
        {
            get => GetIsStrikeout();
            set => PutIsStrikeout(value);
        }

        /// <summary>Get IsSmallCaps</summary>
        public abstract bool GetIsSmallCaps();
        
        /// <summary>Put IsSmallCaps</summary>
        public abstract void PutIsSmallCaps(bool Value);
        
        /// <summary>Get IsSmallCaps</summary>
        public bool IsSmallCaps
        {
            get => GetIsSmallCaps();
            set => PutIsSmallCaps(value);
        }

        /// <summary>Get HorizontalScale</summary>
        public abstract int GetHorizontalScale();
        
        /// <summary>Put HorizontalScale</summary>
        public abstract void PutHorizontalScale(int Value);
        
        /// <summary>Get HorizontalScale</summary>
        public int HorizontalScale
        {
            get => GetHorizontalScale();
            // Assigning the property goes straight to PutHorizontalScale; the wrapper adds no
            // range check of its own.
            set => PutHorizontalScale(value);
        }

        /// <summary>Get Spacing</summary>
        public abstract int GetSpacing();
        
        /// <summary>Put Spacing</summary>
        public abstract void PutSpacing(int Value);
        
        /// <summary>Get Spacing</summary>
        public int Spacing
        {
            get => GetSpacing();
            set => PutSpacing(value);
        }

        /// <summary>Get FontSize</summary>
        public abstract int GetFontSize();
        
        /// <summary>Put FontSize</summary>
        public abstract void PutFontSize(int Value);
        
        /// <summary>Get FontSize</summary>
        public int FontSize
        {
            get => GetFontSize();
            // No validation happens in the wrapper, so zero or negative sizes reach PutFontSize as
            // given.
            set => PutFontSize(value);
        }

        /// <summary>Get FontName</summary>
        public abstract string GetFontName();
        
        /// <summary>Get FontName</summary>
        public string FontName
        {
            // Read-only here; the name can only change through SetFont, which also takes the font
            // type.
            get => GetFontName();
        }

        /// <summary>Get FontType</summary>
        public abstract global::GarroNo.FontTypeEnum GetFontType();
        
        /// <summary>Get FontType</summary>
        public global::GarroNo.FontTypeEnum FontType
        {
            // Read-only for the same reason as FontName: font type changes go through SetFont
            // together with a name.
            get => GetFontType();
        }

        /// <summary>Set Font</summary>
        public abstract void SetFont(string FontName, global::GarroNo.FontTypeEnum FontType);

        /// <summary>Get BaseLine</summary>
        public abstract int GetBaseLine();
        
        /// <summary>Put BaseLine</summary>
        public abstract void PutBaseLine(int Value);
        
        /// <summary>Get BaseLine</summary>
        public int BaseLine
        {
            get => GetBaseLine();
            // Like the other setters, a plain forward to the abstract Put method with no checks.
            set => PutBaseLine(value);
        }

        /// <summary>Get Color</summary>
        public abstract int GetColor();
        
        /// <summary>Put Color</summary>
        public abstract void PutColor(int Value);
        
        /// <summary>Get Color</summary>
        public int Color
        {
            get => GetColor();
            // The colour is a plain int in both directions; this wrapper does not split or
            // interpret it.
            set => PutColor(value);
        }

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Getter hooks for bool members receive a short pointer and, like all hooks here, return
        /// the fixed constant without writing to it.
        /// </summary>
        private static int _GetIsBaseFontDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetOverriddenStyleParamsDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetIsBoldDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Put hooks receive the value directly and return the same constant, so the incoming value
        /// is not stored.
        /// </summary>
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

        private static int _GetIsSmallCapsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutIsSmallCapsDelegateHook(global::System.IntPtr __instance, short Value)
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

        private static int _GetFontSizeDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutFontSizeDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Declared with ref string to match the string-returning slot; it does not assign Result.
        /// </summary>
        private static int _GetFontNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetFontTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.FontTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Takes the name as a string and the type by value, mirroring the _SetFontDelegateInstance
        /// slot, and returns the constant.
        /// </summary>
        private static int _SetFontDelegateHook(global::System.IntPtr __instance, string FontName, global::GarroNo.FontTypeEnum FontType)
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

        /// <summary>
        /// Same rules as the paragraph-style operator: null equals null, null never equals a
        /// wrapper, and otherwise the native addresses decide.
        /// </summary>
        public static bool operator==(IFontStyle obj1, IFontStyle obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            } else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IFontStyle obj1, IFontStyle obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            // The as cast yields null for other wrapper types, so an IParagraphStyle and an
            // IFontStyle over one address still compare unequal here.
            var __test1 = obj as IFontStyle;
            return __test1 != null && this == __test1;
        }

        public override int GetHashCode()
        {
            // Consistent with operator== because both rely only on __Instance.
            return (int) __Instance.GetHashCode();
        }
    }

    public unsafe abstract partial class IListParams : IDisposable
    {
        /// <summary>
        /// Native layout for list parameters: one pointer at offset 0 in an 8-byte struct, plus
        /// in-place constructor imports.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IListParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IListParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
            
        }
        
        /// <summary>
        /// Static per class, so list-parameter wrappers are tracked apart from style and tab
        /// wrappers even at the same address.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IListParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IListParams>>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        internal IntPtr __Instance { get; private protected set; }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        /// <summary>
        /// The managed AddToList takes a ListParams object, but this native slot carries it as a
        /// raw IntPtr.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _AddToListDelegateInstance;
        
        /// <summary>
        /// The only slot with no argument besides the instance pointer, matching RemoveFromList,
        /// which takes nothing and returns nothing.
        /// </summary>
        private static Delegates.Func_int_IntPtr _RemoveFromListDelegateInstance;
        
        /// <summary>
        /// The list comes back as a native pointer written through the second argument; the public
        /// GetList returns an IList wrapper.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetListDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_intPtr _GetListLevelDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_int _PutListLevelDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_intPtr _GetOrdinalNumberDelegateInstance;
        

        static void*[] __ManagedVTables;
        static void*[] _Thunks;

        internal static global::GarroNo.IListParams __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IListParamsInternal((void*) native, skipVTables, false);
        }

        internal static global::GarroNo.IListParams __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IListParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Same identity-map logic as the other classes: zero gives null, a live wrapper is reused
        /// and counted unless the call came from a hook, and a new one is counted once and
        /// registered.
        /// </summary>
        internal static global::GarroNo.IListParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var __result0) && __result0.TryGetTarget(out var __target0))
            {
                if (!calledFromHook)
                    __target0.__AddrefCallsCount++;
                return __target0;
            }
            var __result1  = calledFromHook
                ? global::GarroNo.IListParams.__CreateInstanceFromHook(native)
                : global::GarroNo.IListParams.__CreateInstanceNoHook(native);
            __result1.__AddrefCallsCount++;
            global::GarroNo.IListParams.__RegisterManagedInstance(native, __result1);
            return __result1;
        }

        internal static void __RegisterManagedInstance(IntPtr native, global::GarroNo.IListParams @managed)
        {
            NativeToManagedMap[native] = new WeakReference<global::GarroNo.IListParams>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<global::GarroNo.IListParams> __dummy0;
            // Removes only this wrapper's address from the list-parameter map; entries in the
            // other classes' maps stay.
            global::GarroNo.IListParams.NativeToManagedMap.TryRemove(__Instance, out __dummy0);
        }
        protected volatile uint __AddrefCallsCount = 0;

        ~IListParams()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Get Application</summary>
        public abstract global::GarroNo.IEngine GetApplication();
        
        /// <summary>Get Application</summary>
        public global::GarroNo.IEngine Application
        {
            // Re-evaluated on every read through the abstract GetApplication.
            get => GetApplication();
        }

        /// <summary>Add to List</summary>
        public abstract void AddToList(global::GarroNo.ListParams ListParams);

        /// <summary>Remove from List</summary>
        public abstract void RemoveFromList();

        /// <summary>Get List</summary>
        public abstract global::GarroNo.IList GetList();
        
        /// <summary>Get List</summary>
        public global::GarroNo.IList List
        {
            // Each read calls GetList again; the wrapper keeps no reference to the returned IList.
            get => GetList();
        }

        /// <summary>Get ListLevel</summary>
        public abstract int GetListLevel();
        
        /// <summary>Put ListLevel</summary>
        public abstract void PutListLevel(int Value);
        
        /// <summary>Get ListLevel</summary>
        public int ListLevel
        {
            // ListLevel is readable and writable, unlike OrdinalNumber below, which only has a
            // getter.
            get => GetListLevel();
            set => PutListLevel(value);
        }

        /// <summary>Get OrdinalNumber</summary>
        public abstract int GetOrdinalNumber();
        
        /// <summary>Get OrdinalNumber</summary>
        public int OrdinalNumber
        {
            // Read-only: no Put method exists for the ordinal number in this class.
            get => GetOrdinalNumber();
        }

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Receives ListParams as an IntPtr and returns the fixed constant without using it.
        /// </summary>
        private static int _AddToListDelegateHook(global::System.IntPtr __instance, global::System.IntPtr ListParams)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Takes only the instance pointer and returns the same constant as every other hook.
        /// </summary>
        private static int _RemoveFromListDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetListDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetListLevelDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutListLevelDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetOrdinalNumberDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        public static bool operator==(IListParams obj1, IListParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            } else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            // Compares native addresses after the null checks above, so two wrappers of one native
            // list-parameter object are equal.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IListParams obj1, IListParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            var __test1 = obj as IListParams;
            return __test1 != null && this == __test1;
        }

        public override int GetHashCode()
        {
            // Uses the native address, matching operator== so equal wrappers hash alike in
            // dictionaries and sets.
            return (int) __Instance.GetHashCode();
        }
    }

    public unsafe abstract partial class ITabPosition : IDisposable
    {
        /// <summary>
        /// One-pointer native layout for a tab position, with in-place constructor and
        /// copy-constructor imports.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITabPosition@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITabPosition@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
            
        }
        
        /// <summary>
        /// Per-class static map for tab positions; entries are weak, so a tab wrapper not
        /// referenced elsewhere can be collected and later rebuilt.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.ITabPosition>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.ITabPosition>>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        internal IntPtr __Instance { get; private protected set; }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        /// <summary>
        /// The position is an int written through a pointer; the wrapper exposes it as a plain int
        /// property with no setter.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetPositionDelegateInstance;
        
        /// <summary>
        /// Alignment and leader type each arrive through a pointer to their enum type, then surface
        /// as enum-valued properties.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_ParagraphTabAlignmentEnumPtr _GetAlignmentDelegateInstance;
        
        private static Delegates.Func_int_IntPtr_GarroNo_TabLeaderTypeEnumPtr _GetTabLeaderTypeDelegateInstance;
        

        static void*[] __ManagedVTables;
        static void*[] _Thunks;

        internal static global::GarroNo.ITabPosition __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ITabPositionInternal((void*) native, skipVTables, false);
        }

        internal static global::GarroNo.ITabPosition __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ITabPositionInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Zero gives null; otherwise a live wrapper for the address is reused, counted unless from
        /// a hook, or a new ITabPositionInternal is created with count 1 and registered.
        /// </summary>
        internal static global::GarroNo.ITabPosition __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var __result0) && __result0.TryGetTarget(out var __target0))
            {
                if (!calledFromHook)
                    __target0.__AddrefCallsCount++;
                return __target0;
            }
            var __result1  = calledFromHook
                ? global::GarroNo.ITabPosition.__CreateInstanceFromHook(native)
                : global::GarroNo.ITabPosition.__CreateInstanceNoHook(native);
            __result1.__AddrefCallsCount++;
            global::GarroNo.ITabPosition.__RegisterManagedInstance(native, __result1);
            return __result1;
        }

        internal static void __RegisterManagedInstance(IntPtr native, global::GarroNo.ITabPosition @managed)
        {
            NativeToManagedMap[native] = new WeakReference<global::GarroNo.ITabPosition>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<global::GarroNo.ITabPosition> __dummy0;
            // Drops this wrapper's entry from the tab-position map; a later lookup for the same
            // address builds a new wrapper.
            global::GarroNo.ITabPosition.NativeToManagedMap.TryRemove(__Instance, out __dummy0);
        }
        protected volatile uint __AddrefCallsCount = 0;

        ~ITabPosition()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // After this call the finalizer will not run, so the Dispose overload runs only once
            // through this path.
            GC.SuppressFinalize(this);
        }

        /// <summary>Get Application</summary>
        public abstract global::GarroNo.IEngine GetApplication();
        
        /// <summary>Get Application</summary>
        public global::GarroNo.IEngine Application
        {
            get => GetApplication();
        }

        /// <summary>Get Position</summary>
        public abstract int GetPosition();
        
        /// <summary>Get Position</summary>
        public int Position
        {
            // Read-only: every member of this class is a getter, so a tab position cannot be
            // changed through it.
            get => GetPosition();
        }

        /// <summary>Get Alignment</summary>
        public abstract global::GarroNo.ParagraphTabAlignmentEnum GetAlignment();
        
        /// <summary>Get Alignment</summary>
        public global::GarroNo.ParagraphTabAlignmentEnum Alignment
        {
            // Each read forwards to the abstract GetAlignment; no value is cached on the wrapper.
            get => GetAlignment();
        }

        /// <summary>Get TabLeaderType</summary>
        public abstract global::GarroNo.TabLeaderTypeEnum GetTabLeaderType();
        
        /// <summary>Get TabLeaderType</summary>
        public global::GarroNo.TabLeaderTypeEnum TabLeaderType
        {
            // Same forwarding pattern as Alignment, reading the leader type through the subclass
            // each time.
            get => GetTabLeaderType();
        }

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetPositionDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Enum-pointer getter hook; returns the fixed constant without writing an alignment value.
        /// </summary>
        private static int _GetAlignmentDelegateHook(global::System.IntPtr __instance, global::GarroNo.ParagraphTabAlignmentEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetTabLeaderTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.TabLeaderTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Null handling and address comparison are identical to the other three classes, but the
        /// operands must both be ITabPosition.
        /// </summary>
        public static bool operator==(ITabPosition obj1, ITabPosition obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            } else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ITabPosition obj1, ITabPosition obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            var __test1 = obj as ITabPosition;
            return __test1 != null && this == __test1;
        }

        public override int GetHashCode()
        {
            // Hash from the native address, in line with operator== comparing __Instance.
            return (int) __Instance.GetHashCode();
        }
    }
}
