/*
 * Presents a native object as an abstract managed class with eleven boolean Detect* properties
 * plus MonospaceDetectionMode, each forwarding to an abstract Get/Put pair. It also declares
 * operations to copy from another instance and to save or load through a file path or through
 * memory. A wrapper for a native address is looked up in, or added to, a static map of weak
 * references, so repeated lookups of a live address return one object. Equality and hashing use
 * the wrapped address. Every static hook mirrors a native call shape, ignores its arguments and
 * returns one fixed negative code.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IFontFormattingDetectionParams : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// Explicit layout of exactly 8 bytes, holding only a vtable pointer at offset 0.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imported constructor that takes only the instance pointer and returns a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFontFormattingDetectionParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr instance);

            /// <summary>
            /// Like ctor, but also takes a second pointer, _0, alongside the instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFontFormattingDetectionParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Native address behind this wrapper; only derived types in this assembly can assign it.
        /// All identity checks below read it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Static and shared across all wrappers of this type. Entries hold weak references, so
        /// they never keep a wrapper from being collected.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IFontFormattingDetectionParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IFontFormattingDetectionParams>>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// Both factories construct IFontFormattingDetectionParamsInternal from the raw address and
        /// differ only in the hook argument.
        /// </summary>
        internal static IFontFormattingDetectionParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IFontFormattingDetectionParamsInternal((void*) native, skipVTables, hook: false);
        }
        internal static IFontFormattingDetectionParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IFontFormattingDetectionParamsInternal((void*) native, skipVTables, hook: true);
        }

        /// <summary>
        /// Example: with an empty map, a non-hook call for address A creates a wrapper, sets its
        /// count to 1 and registers it. If that wrapper is later collected, the next call for A
        /// fails TryGetTarget, builds a fresh wrapper with count 1 and replaces the map entry.
        /// </summary>
        internal static IFontFormattingDetectionParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero address yields null and leaves the map untouched.
            if (native == global::System.IntPtr.Zero)
                return null;

            WeakReference<IFontFormattingDetectionParams> weakManaged;
            IFontFormattingDetectionParams result;
            if (NativeToManagedMap.TryGetValue(native, out weakManaged) && weakManaged.TryGetTarget(out result))
            {
                // Reuse by a hook caller does not raise the count; reuse by any other caller does.
                if (!calledFromHook) result.__AddrefCallsCount++;
                return result;
            }

            // The new wrapper's construction path depends on calledFromHook, but its count is
            // raised once either way.
            if (calledFromHook)
                result = IFontFormattingDetectionParams.__CreateInstanceFromHook(native);
            else
                result = IFontFormattingDetectionParams.__CreateInstanceNoHook(native);

            result.__AddrefCallsCount++;

            __RegisterManagedInstance(native, result);
            return result;
        }

        /// <summary>
        /// Always stores a fresh weak reference, replacing whatever entry the address had, even one
        /// whose target is still alive.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, IFontFormattingDetectionParams managed)
        {
            NativeToManagedMap[native] = new WeakReference<IFontFormattingDetectionParams>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IFontFormattingDetectionParams> weakManaged;
            NativeToManagedMap.TryRemove(__Instance, out weakManaged);
        }

        /// <summary>
        /// The field is volatile, so reads observe writes made on other threads. It is raised only
        /// by __GetOrCreateInstance in this class.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Each static delegate field is paired with the hook method that follows it and shares
        /// that hook's parameter shape.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Ignores both arguments and returns the fixed negative code shared by all hooks here.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// The hook sees the copy source only as a raw pointer, whereas the abstract CopyFrom takes
        /// a managed FontFormattingDetectionParams.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return -2147467263;
        }

        /// <summary>
        /// Both file hooks take Path as a managed string.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        private static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;

        private static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return -2147467263;
        }

        /// <summary>
        /// SaveToMemory's hook takes a Result pointer, matching the IHandle returned by the
        /// abstract method.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        private static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// LoadFromMemory passes HGlobal as a 64-bit long on both the hook side and the abstract
        /// side.
        /// </summary>
        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;

        private static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return -2147467263;
        }

        /// <summary>
        /// The Detect* hooks from here on come in pairs: the getter receives a short pointer and
        /// the setter a short. The abstract methods below use bool, so these flags cross the native
        /// boundary as 16-bit values.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectSerifsDelegateInstance;

        private static int _GetDetectSerifsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectSerifsDelegateInstance;

        private static int _PutDetectSerifsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectBoldDelegateInstance;

        private static int _GetDetectBoldDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectBoldDelegateInstance;

        private static int _PutDetectBoldDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectItalicDelegateInstance;

        private static int _GetDetectItalicDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectItalicDelegateInstance;

        private static int _PutDetectItalicDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectUnderlineStrikeoutDelegateInstance;

        private static int _GetDetectUnderlineStrikeoutDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectUnderlineStrikeoutDelegateInstance;

        private static int _PutDetectUnderlineStrikeoutDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectSubscriptsSuperscriptsDelegateInstance;

        private static int _GetDetectSubscriptsSuperscriptsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectSubscriptsSuperscriptsDelegateInstance;

        private static int _PutDetectSubscriptsSuperscriptsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// The same short-based pair shape repeats for scaling, spacing, small caps, drop caps,
        /// font size and font family.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectScalingDelegateInstance;

        private static int _GetDetectScalingDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectScalingDelegateInstance;

        private static int _PutDetectScalingDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectSpacingDelegateInstance;

        private static int _GetDetectSpacingDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectSpacingDelegateInstance;

        private static int _PutDetectSpacingDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectSmallCapsDelegateInstance;

        private static int _GetDetectSmallCapsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectSmallCapsDelegateInstance;

        private static int _PutDetectSmallCapsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectDropCapsDelegateInstance;

        private static int _GetDetectDropCapsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectDropCapsDelegateInstance;

        private static int _PutDetectDropCapsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectFontSizeDelegateInstance;

        private static int _GetDetectFontSizeDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectFontSizeDelegateInstance;

        private static int _PutDetectFontSizeDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectFontFamilyDelegateInstance;

        private static int _GetDetectFontFamilyDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectFontFamilyDelegateInstance;

        private static int _PutDetectFontFamilyDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// The monospace pair uses the enum type directly: an enum pointer for reading and an enum
        /// value for writing.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_MonospaceDetectionModeEnumPtr _GetMonospaceDetectionModeDelegateInstance;

        private static int _GetMonospaceDetectionModeDelegateHook(global::System.IntPtr __instance, GarroNo.MonospaceDetectionModeEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_MonospaceDetectionModeEnum _PutMonospaceDetectionModeDelegateInstance;

        private static int _PutMonospaceDetectionModeDelegateHook(global::System.IntPtr __instance, GarroNo.MonospaceDetectionModeEnum Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// Static arrays of unmanaged pointers, shared by every wrapper of this type rather than
        /// held per instance.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization after its
        /// own cleanup.
        /// </summary>
        ~IFontFormattingDetectionParams()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Operations a concrete subclass must supply; the properties below add no logic of their
        /// own.
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();

        public abstract void CopyFrom(GarroNo.FontFormattingDetectionParams From);

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        /// <summary>
        /// SaveToMemory returns an IHandle while LoadFromMemory takes a plain long, and this class
        /// does no conversion between the two.
        /// </summary>
        public abstract GarroNo.IHandle SaveToMemory();

        public abstract void LoadFromMemory(long HGlobal);

        /// <summary>
        /// Read-only, because no PutApplication is declared.
        /// </summary>
        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Each Detect* property is a plain get/set over its abstract pair, with no caching or
        /// validation, so every read and write reaches the subclass.
        /// </summary>
        public abstract bool GetDetectSerifs();

        public abstract void PutDetectSerifs(bool Value);

        public bool DetectSerifs
        {
            get
            {
                return GetDetectSerifs();
            }

            set
            {
                PutDetectSerifs(value);
            }
        }

        public abstract bool GetDetectBold();

        public abstract void PutDetectBold(bool Value);

        public bool DetectBold
        {
            get
            {
                return GetDetectBold();
            }

            set
            {
                PutDetectBold(value);
            }
        }

        public abstract bool GetDetectItalic();

        public abstract void PutDetectItalic(bool Value);

        public bool DetectItalic
        {
            get
            {
                return GetDetectItalic();
            }

            set
            {
                PutDetectItalic(value);
            }
        }

        public abstract bool GetDetectUnderlineStrikeout();

        public abstract void PutDetectUnderlineStrikeout(bool Value);

        public bool DetectUnderlineStrikeout
        {
            get
            {
                return GetDetectUnderlineStrikeout();
            }

            set
            {
                PutDetectUnderlineStrikeout(value);
            }
        }

        public abstract bool GetDetectSubscriptsSuperscripts();

        public abstract void PutDetectSubscriptsSuperscripts(bool Value);

        public bool DetectSubscriptsSuperscripts
        {
            get
            {
                return GetDetectSubscriptsSuperscripts();
            }

            set
            {
                PutDetectSubscriptsSuperscripts(value);
            }
        }

        /// <summary>
        /// Same forwarding pattern as the properties above; a setter's value goes unchanged to the
        /// matching Put method.
        /// </summary>
        public abstract bool GetDetectScaling();

        public abstract void PutDetectScaling(bool Value);

        public bool DetectScaling
        {
            get
            {
                return GetDetectScaling();
            }

            set
            {
                PutDetectScaling(value);
            }
        }

        public abstract bool GetDetectSpacing();

        public abstract void PutDetectSpacing(bool Value);

        public bool DetectSpacing
        {
            get
            {
                return GetDetectSpacing();
            }

            set
            {
                PutDetectSpacing(value);
            }
        }

        public abstract bool GetDetectSmallCaps();

        public abstract void PutDetectSmallCaps(bool Value);

        public bool DetectSmallCaps
        {
            get
            {
                return GetDetectSmallCaps();
            }

            set
            {
                PutDetectSmallCaps(value);
            }
        }

        public abstract bool GetDetectDropCaps();

        public abstract void PutDetectDropCaps(bool Value);

        public bool DetectDropCaps
        {
            get
            {
                return GetDetectDropCaps();
            }

            set
            {
                PutDetectDropCaps(value);
            }
        }

        public abstract bool GetDetectFontSize();

        public abstract void PutDetectFontSize(bool Value);

        public bool DetectFontSize
        {
            get
            {
                return GetDetectFontSize();
            }

            set
            {
                PutDetectFontSize(value);
            }
        }

        /// <summary>
        /// Last of the eleven boolean switches; MonospaceDetectionMode below is the only
        /// non-boolean setting.
        /// </summary>
        public abstract bool GetDetectFontFamily();

        public abstract void PutDetectFontFamily(bool Value);

        public bool DetectFontFamily
        {
            get
            {
                return GetDetectFontFamily();
            }

            set
            {
                PutDetectFontFamily(value);
            }
        }

        /// <summary>
        /// Typed as MonospaceDetectionModeEnum end to end, so no value conversion happens in this
        /// class.
        /// </summary>
        public abstract GarroNo.MonospaceDetectionModeEnum GetMonospaceDetectionMode();

        public abstract void PutMonospaceDetectionMode(GarroNo.MonospaceDetectionModeEnum Value);

        public GarroNo.MonospaceDetectionModeEnum MonospaceDetectionMode
        {
            get
            {
                return GetMonospaceDetectionMode();
            }

            set
            {
                PutMonospaceDetectionMode(value);
            }
        }

        /// <summary>
        /// Compares native addresses, so two separate wrappers of one object are equal, two nulls
        /// are equal and one null against a wrapper is not.
        /// </summary>
        public static bool operator==(IFontFormattingDetectionParams obj1, IFontFormattingDetectionParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IFontFormattingDetectionParams obj1, IFontFormattingDetectionParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Returns false for null and for objects of any other type; for a matching type it defers
        /// to == and thus to the address.
        /// </summary>
        public override bool Equals(object obj)
        {
            IFontFormattingDetectionParams target;
            return !ReferenceEquals(obj, null) &&
                (target = obj as IFontFormattingDetectionParams) != (IFontFormattingDetectionParams) null && target == this;
        }

        /// <summary>
        /// Uses the same address as ==, so equal wrappers always produce equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
