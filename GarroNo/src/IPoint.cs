/*
 * Wraps a native point object with integer X and Y coordinates. It offers per-coordinate
 * properties, SetPoint to set both at once, CopyFrom to take values from another IPoint, and the
 * owning Application. Its own weak-reference NativeToManagedMap lets __GetOrCreateInstance return
 * the existing live wrapper for an address or build and register an IPointInternal. All coordinate
 * access forwards to abstract methods that the subclass implements, and equality and hashing use
 * the wrapped native address.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class IPoint : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// One 8-byte pointer at offset 0 is the whole declared layout.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPoint@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPoint@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Native address this wrapper stands for; it serves both as the map key and as the basis
        /// of equality.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Weak references let a listed wrapper be collected, after which its entry stays until it
        /// is replaced or removed.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPoint>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPoint>>();
        private protected void*[] __OriginalVTables;

        internal static global::GarroNo.IPoint __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPointInternal((native.ToPointer()), skipVTables, false);
        }

        internal static global::GarroNo.IPoint __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPointInternal((native.ToPointer()), skipVTables, true);
        }

        /// <summary>
        /// Returns null for a zero address. Otherwise it reuses a live registered wrapper, counting
        /// the reuse only when calledFromHook is false, or it creates, counts and registers a new
        /// one.
        /// </summary>
        internal static global::GarroNo.IPoint __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            if (NativeToManagedMap.TryGetValue(native, out WeakReference<IPoint> result) && result.TryGetTarget(out IPoint managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;

                return managed;
            }

            managed = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPoint managed)
        {
            var weakRef = new System.WeakReference<IPoint>(managed);
            NativeToManagedMap[native] = weakRef;
        }

        /// <summary>
        /// Removes the map entry stored under this wrapper's own __Instance.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out WeakReference<IPoint> result);
        }

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Raised by __GetOrCreateInstance each time it creates or hands out this wrapper, apart
        /// from reuse inside a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        ~IPoint()
        {
            Dispose(disposing: false);
        }
        
        /// <summary>
        /// Runs disposal with disposing true, then suppresses finalization so the finalizer does
        /// not repeat it.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetXDelegateInstance;

        private static int _GetXDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutXDelegateInstance;

        private static int _PutXDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetYDelegateInstance;

        private static int _GetYDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutYDelegateInstance;

        private static int _PutYDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_int _SetPointDelegateInstance;

        /// <summary>
        /// SetPoint's hook takes both coordinates in one call. Like the other hooks here, it
        /// ignores its arguments and returns a fixed negative value.
        /// </summary>
        private static int _SetPointDelegateHook(IntPtr __instance, int X, int Y)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        /// <summary>
        /// The source point reaches this hook as a raw IntPtr, while the managed CopyFrom takes an
        /// IPoint wrapper.
        /// </summary>
        private static int _CopyFromDelegateHook(IntPtr __instance, IntPtr From)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        public abstract int GetX();

        public abstract void PutX(int Value);

        /// <summary>
        /// Every read or write calls GetX or PutX; nothing is cached in this class, and Y works the
        /// same way.
        /// </summary>
        public int X
        {
            get
            {
                var __ret = GetX();
                return __ret;
            }
            set
            {
                PutX(value);
            }
        }

        public abstract int GetY();

        public abstract void PutY(int Value);

        public int Y
        {
            get
            {
                var __ret = GetY();
                return __ret;
            }
            set
            {
                PutY(value);
            }
        }

        /// <summary>
        /// SetPoint and CopyFrom are abstract, so how the coordinates are stored or copied is
        /// decided by the subclass.
        /// </summary>
        public abstract void SetPoint(int X, int Y);

        public abstract void CopyFrom(global::GarroNo.IPoint From);

        public abstract global::GarroNo.IEngine GetApplication();

        public global::GarroNo.IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        /// <summary>
        /// Null checks use ReferenceEquals to avoid recursion; two non-null wrappers are equal when
        /// they wrap the same native address.
        /// </summary>
        public static bool operator==(IPoint obj1, IPoint obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            if ((ReferenceEquals(obj1, null) && !ReferenceEquals(obj2, null)) ||
                (!ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IPoint obj1, IPoint obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Objects that are not an IPoint are never equal; for an IPoint, the result comes from ==.
        /// </summary>
        public override bool Equals(object obj) 
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var result = obj as global::GarroNo.IPoint;
            return result != null && result == this;
        }

        /// <summary>
        /// Hashes the native address, so wrappers that == calls equal share a hash code.
        /// </summary>
        public override int GetHashCode() 
        {
            return __Instance.GetHashCode();
        }
    }
}
