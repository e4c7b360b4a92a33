/*
 * Wraps a native picture-change object, identified by its address, in an abstract managed class
 * exposing one member that returns the owning IEngine. Wrappers come from __GetOrCreateInstance,
 * which reuses a live wrapper found in a static address-to-weak-reference map or builds and
 * registers a new one. A volatile counter on each wrapper counts creations and non-hook lookups.
 * Equality and hashing use the native address.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class IPictureChange : IDisposable
    {
        /// <summary>
        /// Explicit 8-byte layout with one pointer at offset 0, matching the first field of the
        /// native object.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal unsafe struct __Internal
        {
            [FieldOffsetAttribute(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Cdecl import from the GarroNo library by exported name, taking the instance address
            /// and returning an IntPtr. The next import adds a second pointer argument.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPictureChange@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPictureChange@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// One map for all threads. A found entry can hold a collected wrapper, so callers check
        /// TryGetTarget before using it.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPictureChange>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPictureChange>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Native address behind this wrapper, used as the map key and for equality and hashing.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }
        /// <summary>
        /// Builds the Internal subclass over the pointer with false as the last argument; the hook
        /// variant passes true.
        /// </summary>
        internal static IPictureChange __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IPictureChangeInternal(native.ToPointer(), skipVTables, false);
        }

        internal static IPictureChange __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IPictureChangeInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Null for a zero address. On a live hit the count rises only for non-hook callers. On a
        /// miss, or when the target has been collected, a new wrapper is created, its count set to
        /// 1 and registered. Example: two ordinary lookups of one address return the same object
        /// with a count of 2.
        /// </summary>
        internal static IPictureChange __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<IPictureChange> w;
            if (NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out var result))
            {
                if (!calledFromHook)
                  result.__AddrefCallsCount++;
                return result;
            }
            result = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            result.__AddrefCallsCount++;
            // Assigning through the indexer replaces any stale entry for the address.
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IPictureChange @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IPictureChange>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IPictureChange> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// Finalizer path: reached only when Dispose() was not called first.
        /// </summary>
        ~IPictureChange()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Prevents the finalizer from running the disposal path again after an explicit
            // Dispose.
            GC.SuppressFinalize(this);
        }

        public abstract IEngine GetApplication();
        /// <summary>
        /// Each read calls GetApplication again; nothing is cached.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Hook that ignores its arguments, never writes Result, and returns 0x80004001, which the
        /// unchecked cast turns into a negative int.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        /// <summary>
        /// Null on both sides is equal and null on one side is unequal. Otherwise the two native
        /// addresses are compared.
        /// </summary>
        public static bool operator==(IPictureChange obj1, IPictureChange obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            } else if ((object)obj1 == null != ((object)obj2 == null))
            {
                return false;
            }

            return obj1.__Instance == ((IPictureChange)obj2).__Instance;
        }

        public static bool operator!=(IPictureChange obj1, IPictureChange obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A null or another type gives false, and a matching type goes through operator==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var __obj = obj as IPictureChange;
            var __objRef = __obj as IPictureChange;
            return !(__objRef is null) && this == __objRef;
        }

        /// <summary>
        /// Uses the same native address as equality, keeping equal wrappers' hashes equal.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
