/*
 * Wraps a native object in an abstract managed class whose Application, Folder, FontNamesFilter
 * and FontNamesCustomFilter properties forward to abstract Get/Put methods that a concrete
 * subclass implements. Callers holding a native address get a wrapper through
 * __GetOrCreateInstance. It reuses the live wrapper recorded in the static weak-reference map, or
 * else builds an ICustomFontSetInternal and records it, so one address maps to one wrapper while
 * that wrapper stays reachable. Equality and hashing follow the native address in __Instance, not
 * object identity. Every static hook returns one fixed negative code without reading its
 * arguments.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class ICustomFontSet : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The only field sits at offset 0 and fills all 8 bytes of the struct. It holds the
            /// native object's vtable pointer, so no other native data is mirrored here.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// ctor receives only the target instance, while cctor below also receives a second
            /// pointer; both hand back a pointer from native code.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICustomFontSet@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICustomFontSet@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// The address of the wrapped native object. It is the key in NativeToManagedMap and the
        /// only input to ==, Equals and GetHashCode.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// One map is shared by every wrapper of this type and tolerates concurrent access. Values
        /// are weak references, so an entry alone does not keep a wrapper alive, and a collected
        /// wrapper is rebuilt on the next lookup.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ICustomFontSet>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ICustomFontSet>>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// The two factories differ only in the hook flag passed to ICustomFontSetInternal;
        /// skipVTables is forwarded unchanged.
        /// </summary>
        internal static ICustomFontSet __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICustomFontSetInternal((void*) native, skipVTables, hook: false);
        }
        internal static ICustomFontSet __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICustomFontSetInternal((void*) native, skipVTables, hook: true);
        }

        /// <summary>
        /// Example: the first non-hook call with address P builds a wrapper and leaves its count at
        /// 1. A second non-hook call finds that wrapper and raises the count to 2. A later call
        /// with calledFromHook true returns the same wrapper and leaves the count at 2.
        /// </summary>
        internal static ICustomFontSet __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            WeakReference<ICustomFontSet> weakManaged;
            ICustomFontSet result;
            // Both checks are needed because the key can remain while its weak target has been
            // collected; in that case a new wrapper is built below.
            if (NativeToManagedMap.TryGetValue(native, out weakManaged) && weakManaged.TryGetTarget(out result))
            {
                if (!calledFromHook) result.__AddrefCallsCount++;
                return result;
            }

            // A newly built wrapper gets exactly one increment on either path, whereas the reuse
            // branch skips the increment for hook calls.
            if (calledFromHook)
                result = ICustomFontSet.__CreateInstanceFromHook(native);
            else
                result = ICustomFontSet.__CreateInstanceNoHook(native);

            result.__AddrefCallsCount++;

            // The indexer overwrites any stale entry for the same address.
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, ICustomFontSet managed)
        {
            NativeToManagedMap[native] = new WeakReference<ICustomFontSet>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<ICustomFontSet> weakManaged;
            NativeToManagedMap.TryRemove(__Instance, out weakManaged);
        }

        protected volatile uint __AddrefCallsCount;

        private protected bool __ownsNativeInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Returns the same fixed negative code as every other hook in this class, and reads
        /// neither __instance nor Result.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetFolderDelegateInstance;

        private static int _GetFolderDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutFolderDelegateInstance;

        private static int _PutFolderDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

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

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// The finalizer passes disposing false. Dispose passes true and then suppresses
        /// finalization, so the object is not torn down a second time by the GC.
        /// </summary>
        ~ICustomFontSet()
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
        /// No Put method exists for Application, so this property has no setter.
        /// </summary>
        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public abstract string GetFolder();

        public abstract void PutFolder(string Value);

        public string Folder
        {
            get
            {
                return GetFolder();
            }

            set
            {
                PutFolder(value);
            }
        }

        public abstract int GetFontNamesFilter();

        public abstract void PutFontNamesFilter(int Value);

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
        /// Two null references compare equal and a single null compares unequal. Otherwise, two
        /// distinct wrappers around the same native address compare equal.
        /// </summary>
        public static bool operator==(ICustomFontSet obj1, ICustomFontSet obj2)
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

        public static bool operator!=(ICustomFontSet obj1, ICustomFontSet obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// The as-cast yields null for any other type, which gives false. Both comparisons go
        /// through the overloaded operators rather than reference identity.
        /// </summary>
        public override bool Equals(object obj)
        {
            ICustomFontSet target;
            return !ReferenceEquals(obj, null) &&
                (target = obj as ICustomFontSet) != (ICustomFontSet) null && target == this;
        }

        /// <summary>
        /// Hashing the address keeps GetHashCode consistent with ==, so wrappers of one native
        /// object land in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
