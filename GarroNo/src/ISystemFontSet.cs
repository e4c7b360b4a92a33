/*
 * Exposes a native object as an abstract managed class with read-only Application and read/write
 * FontNamesFilter and FontNamesCustomFilter properties, each forwarding to abstract methods that a
 * concrete subclass implements. Native addresses become wrappers through __GetOrCreateInstance,
 * which reuses a still-reachable wrapper from a static weak-reference map or creates and registers
 * an ISystemFontSetInternal. That way one address keeps one wrapper while the wrapper lives.
 * Equality and hashing use the wrapped address, and the static hooks ignore their inputs and
 * return a fixed negative code.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class ISystemFontSet : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// Sole field, at offset 0: the vtable pointer that makes up the struct's entire 8
            /// bytes.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Native constructor import that receives the instance pointer; the cctor import below
            /// also receives a second pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISystemFontSet@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISystemFontSet@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Settable only by derived types in this assembly; it serves as both the map key and the
        /// identity used for equality.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Weak values mean the map never extends a wrapper's lifetime. A dead entry stays until
        /// the same address is looked up again and overwritten.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ISystemFontSet>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ISystemFontSet>>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// Both factories build ISystemFontSetInternal from the raw pointer and pass skipVTables
        /// through; only the hook flag differs.
        /// </summary>
        internal static ISystemFontSet __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ISystemFontSetInternal((void*) native, skipVTables, hook: false);
        }
        internal static ISystemFontSet __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ISystemFontSetInternal((void*) native, skipVTables, hook: true);
        }

        /// <summary>
        /// Example: if three non-hook calls for address C arrive while the wrapper lives, the count
        /// goes 1, 2, 3. A zero address returns null at once and creates nothing.
        /// </summary>
        internal static ISystemFontSet __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            WeakReference<ISystemFontSet> weakManaged;
            ISystemFontSet result;
            if (NativeToManagedMap.TryGetValue(native, out weakManaged) && weakManaged.TryGetTarget(out result))
            {
                // Hook callers receive the cached wrapper without raising its count.
                if (!calledFromHook) result.__AddrefCallsCount++;
                return result;
            }

            if (calledFromHook)
                result = ISystemFontSet.__CreateInstanceFromHook(native);
            else
                result = ISystemFontSet.__CreateInstanceNoHook(native);

            // Exactly one increment for a freshly created wrapper, whether or not a hook asked for
            // it.
            result.__AddrefCallsCount++;

            __RegisterManagedInstance(native, result);
            return result;
        }

        /// <summary>
        /// Replaces any existing entry for the address, live or dead.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, ISystemFontSet managed)
        {
            NativeToManagedMap[native] = new WeakReference<ISystemFontSet>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<ISystemFontSet> weakManaged;
            NativeToManagedMap.TryRemove(__Instance, out weakManaged);
        }

        /// <summary>
        /// Volatile so that other threads see the latest value; raised only inside
        /// __GetOrCreateInstance.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        private protected bool __ownsNativeInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// The filter crosses as an int, as a pointer for get and as a value for put, and matches
        /// the int used by the abstract methods.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetFontNamesFilterDelegateInstance;

        private static int _GetFontNamesFilterDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutFontNamesFilterDelegateInstance;

        private static int _PutFontNamesFilterDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// The custom filter getter hook takes a ref string; the setter hook takes the string by
        /// value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetFontNamesCustomFilterDelegateInstance;

        private static int _GetFontNamesCustomFilterDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutFontNamesCustomFilterDelegateInstance;

        private static int _PutFontNamesCustomFilterDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// Static pointer arrays shared by all ISystemFontSet wrappers.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Finalizer route to Dispose with disposing false; it is skipped once Dispose has
        /// suppressed finalization.
        /// </summary>
        ~ISystemFontSet()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public abstract GarroNo.IEngine GetApplication();

        /// <summary>
        /// Getter-only, because there is no PutApplication.
        /// </summary>
        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public abstract int GetFontNamesFilter();

        public abstract void PutFontNamesFilter(int Value);

        /// <summary>
        /// Reads and writes go straight to the abstract pair with no caching, so every access
        /// reaches the subclass.
        /// </summary>
        public int FontNamesFilter
        {
            get
            {
                return GetFontNamesFilter();
            }

            set
            {
                PutFontNamesFilter(value);
            }
        }

        public abstract string GetFontNamesCustomFilter();

        public abstract void PutFontNamesCustomFilter(string Value);

        /// <summary>
        /// Passes strings through unchanged, including null, with no checks here.
        /// </summary>
        public string FontNamesCustomFilter
        {
            get
            {
                return GetFontNamesCustomFilter();
            }

            set
            {
                PutFontNamesCustomFilter(value);
            }
        }

        /// <summary>
        /// Two wrappers are equal when they wrap the same native address. Both null counts as
        /// equal, and exactly one null as unequal.
        /// </summary>
        public static bool operator==(ISystemFontSet obj1, ISystemFontSet obj2)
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

        public static bool operator!=(ISystemFontSet obj1, ISystemFontSet obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Non-ISystemFontSet arguments yield false; otherwise the result defers to == and
        /// therefore to __Instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            ISystemFontSet target;
            return !ReferenceEquals(obj, null) &&
                (target = obj as ISystemFontSet) != (ISystemFontSet) null && target == this;
        }

        /// <summary>
        /// Matches == by hashing the same native address.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
