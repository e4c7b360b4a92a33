/*
 * Wraps a native location record in an abstract managed class whose subclasses report the
 * application, the start and end positions, and a region for a given page index. Three of these
 * values are also exposed as properties. Wrappers are obtained through __GetOrCreateInstance,
 * which looks up a live wrapper by native pointer in a static weak-reference map before it creates
 * an IChangeLocationInternal and registers it. Identity for ==, Equals and GetHashCode is the
 * wrapped pointer, not the managed object.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace GarroNo
{
    public unsafe abstract partial class IChangeLocation : IDisposable
    {
        /// <summary>
        /// A static map shared by all IChangeLocation wrappers. Holding only weak references means
        /// a registered wrapper can still be garbage-collected.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IChangeLocation>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IChangeLocation>>();

        private protected int __PointerAdjustment;
        public abstract IEngine GetApplication();

        public abstract IChangePosition GetStartPosition();

        public abstract IChangePosition GetEndPosition();

        /// <summary>
        /// This getter takes a page index and has no property form. The index reaches the subclass
        /// unchanged, because no range check is done here.
        /// </summary>
        public abstract IRegion get_RegionForPage(int PageIndex);

        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Never consults the map. The true or false in the last argument is the only difference
        /// from the FromHook factory below.
        /// </summary>
        internal static global::GarroNo.IChangeLocation __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IChangeLocationInternal((void*) native, skipVTables, false);
        }

        internal static global::GarroNo.IChangeLocation __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IChangeLocationInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// A zero pointer returns null. A live mapped wrapper is returned and counted only when
        /// calledFromHook is false. Otherwise a new wrapper is built with its count set to 1 and is
        /// registered before it is returned.
        /// </summary>
        internal static global::GarroNo.IChangeLocation __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)

        {
            if (native == IntPtr.Zero)
                return null;

            WeakReference<global::GarroNo.IChangeLocation> old;
            global::GarroNo.IChangeLocation ret;
            // If the target has been collected, TryGetTarget fails even though the entry exists,
            // so a new wrapper replaces the stale one.
            if (NativeToManagedMap.TryGetValue(native, out old) && old.TryGetTarget(out ret))
            {
                if (!calledFromHook)
                    ret.__AddrefCallsCount++;
                return ret;
            }
            if (calledFromHook)
                ret = __CreateInstanceFromHook(native);

            else
                ret = __CreateInstanceNoHook(native);

            ret.__AddrefCallsCount++;
            __RegisterManagedInstance(native, ret);

            return ret;
        }

        /// <summary>
        /// Assigning through the indexer overwrites any existing entry for the same pointer.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IChangeLocation @managed)
        {
            NativeToManagedMap[native] = new WeakReference<global::GarroNo.IChangeLocation>(@managed);
        }

        /// <summary>
        /// Drops the entry under this wrapper's __Instance, so the next lookup of that pointer
        /// creates a new wrapper.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<global::GarroNo.IChangeLocation> old;
            NativeToManagedMap.TryRemove(__Instance, out old);
        }

        private static void*[] __ManagedVTables;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetStartPositionDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetEndPositionDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetRegionForPageDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetStartPositionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetEndPositionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Like the other hooks, this one ignores PageIndex, leaves Result unwritten and returns a
        /// fixed negative status.
        /// </summary>
        private static int _GetRegionForPageDelegateHook(global::System.IntPtr __instance, int PageIndex, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }


        private static void*[] _Thunks;

        /// <summary>
        /// Increments here happen on creation and on every non-hook reuse in __GetOrCreateInstance.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        ~IChangeLocation()
        {
            Dispose(false);
        }

        /// <summary>
        /// Calling this suppresses finalization, so ~IChangeLocation will not also call
        /// Dispose(false) later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Compares the native pointers once the null cases are settled, so separate wrappers over
        /// one native object are ==.
        /// </summary>
        public static bool operator==(IChangeLocation obj1, IChangeLocation obj2)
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

        public static bool operator!=(IChangeLocation obj1, IChangeLocation obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // A non-IChangeLocation argument becomes null through as, and Equals returns false.
            var t = obj as IChangeLocation;
            return !ReferenceEquals(t, null) && t == this;
        }

        /// <summary>
        /// Based on the pointer, which keeps hashing consistent with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Every read calls GetStartPosition again; no value is cached here.
        /// </summary>
        public IChangePosition StartPosition
        {
            get
            {
                return GetStartPosition();
            }
        }

        public IChangePosition EndPosition
        {
            get
            {
                return GetEndPosition();
            }
        }

        /// <summary>
        /// Explicit layout of 8 bytes whose only field is the vtable pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Binds native exports of the GarroNo library by their exact names with the cdecl
            /// convention; cctor takes an extra pointer, _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IChangeLocation@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IChangeLocation@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}
