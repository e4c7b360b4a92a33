/*
 * Lets managed code implement a native callback that is told when a wait interval is exceeded. It
 * receives a warning text and a timeout handling mode it may change by reference. A derived
 * class's constructor allocates an 8-byte native object, registers it weakly by address and calls
 * SetupVTables. Static hooks resolve native pointers with __GetInstance, and the AddRef and
 * Release hooks keep a strong map entry while native references exist. Dispose is skipped while
 * that count is above zero, and equality and hashing follow the native pointer.
 */
namespace GarroNo
{
    using global::System;
    using global::System.Runtime.InteropServices;
    using global::System.Security;

    public unsafe abstract partial class IParallelProcessingCallback : IDisposable
    {
        /// <summary>
        /// The native object is only a vtable pointer at offset 0, 8 bytes in all; the constructor
        /// allocates that many bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParallelProcessingCallback@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParallelProcessingCallback@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Native address used as the map key and as the whole basis of equality and hashing.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Weak entries do not keep wrappers alive, so each reader checks that the target still
        /// exists.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IParallelProcessingCallback>>
            NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IParallelProcessingCallback>>();

        /// <summary>
        /// Keeps a strong reference while the external count is above zero. Without it, a wrapper
        /// reachable only from native code could be collected and later native calls would throw in
        /// __GetInstance.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, GarroNo.IParallelProcessingCallback>
            NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, GarroNo.IParallelProcessingCallback>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// Marks wrappers that allocated their own native memory. Only these get
        /// SetupVTables(false) during __GetInstance.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Both build an IParallelProcessingCallbackInternal over an existing pointer. The final
        /// flag records whether a hook made the request.
        /// </summary>
        internal static GarroNo.IParallelProcessingCallback __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IParallelProcessingCallbackInternal(native.ToPointer(), skipVTables, false);
        }
        internal static GarroNo.IParallelProcessingCallback __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IParallelProcessingCallbackInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Lookup for hooks: returns the registered live wrapper or throws. It never creates one,
        /// so a native call on an unregistered or collected wrapper stops here.
        /// </summary>
        internal static GarroNo.IParallelProcessingCallback __GetInstance(global::System.IntPtr native)
        {
            WeakReference<GarroNo.IParallelProcessingCallback> result;
            GarroNo.IParallelProcessingCallback managed;
            if (!GarroNo.IParallelProcessingCallback.NativeToManagedMap.TryGetValue(native, out result) ||
                !result.TryGetTarget(out managed))
                throw new global::System.Exception("No managed instance was found");
            if (managed.__ownsNativeInstance)
                managed.SetupVTables(false);
            return managed;
        }

        /// <summary>
        /// Zero gives null. An existing live wrapper is returned and counted unless calledFromHook
        /// is true. Example: managed lookups of a new pointer return one wrapper with
        /// __AddrefCallsCount 1, then 2.
        /// </summary>
        internal static GarroNo.IParallelProcessingCallback __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<GarroNo.IParallelProcessingCallback> result;
            GarroNo.IParallelProcessingCallback managed;
            if (GarroNo.IParallelProcessingCallback.NativeToManagedMap.TryGetValue(native, out result) &&
                result.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            // A new wrapper is counted once even when a hook created it.
            managed.__AddrefCallsCount++;
            // The indexer replaces any dead entry left for this address.
            GarroNo.IParallelProcessingCallback.__RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, GarroNo.IParallelProcessingCallback managed)
        {
            GarroNo.IParallelProcessingCallback.NativeToManagedMap[native] = new WeakReference<GarroNo.IParallelProcessingCallback>(managed);
        }

        /// <summary>
        /// Removes the entry under this wrapper's __Instance, so hooks for that address will throw
        /// afterwards.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<GarroNo.IParallelProcessingCallback> result;
            GarroNo.IParallelProcessingCallback.NativeToManagedMap.TryRemove(__Instance, out result);
        }

        /// <summary>
        /// Mode is passed by reference, so the handler's choice of timeout handling goes back to
        /// the caller.
        /// </summary>
        public abstract void OnWaitIntervalExceeded(string Warning, ref GarroNo.TimeoutHandlingModeEnum Mode);

        private static Delegates.Func_int_IntPtr_charPtr_GarroNo_TimeoutHandlingModeEnumPtr _OnWaitIntervalExceededDelegateInstance;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Native references recorded by AddRef and Release. Dispose is a no-op while this is above
        /// zero.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0;
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// AllocHGlobal provides the 8-byte native object. Registering before SetupVTables means
        /// the address already resolves to this wrapper when hooks run. SetupVTables gets true only
        /// when the runtime type's full name is exactly GarroNo.IParallelProcessingCallback.
        /// </summary>
        protected unsafe IParallelProcessingCallback()
        {
            __Instance = Marshal.AllocHGlobal(sizeof(GarroNo.IParallelProcessingCallback.__Internal));
            __ownsNativeInstance = true;
            GarroNo.IParallelProcessingCallback.__RegisterManagedInstance(__Instance, this);
            SetupVTables(GetType().FullName == "GarroNo.IParallelProcessingCallback");
        }
        /// <summary>
        /// Because the hard map holds the wrapper while native references are counted, this runs
        /// only after the count reaches zero or if no AddRef was made.
        /// </summary>
        ~IParallelProcessingCallback()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            // Disposal waits while native code holds references. Finalization stays registered so
            // that cleanup still happens later.
            if (__ExternalReferencesCount != 0)
                return;
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The lock on the wrapper serializes count changes, and the strong entry is added only
        /// when the count becomes 1. Example: three AddRef calls give 1, 2, 3 with one hard-map
        /// write.
        /// </summary>
        internal static uint _AddRefDelegateHook(global::System.IntPtr __instance)
        {
            var __target = GarroNo.IParallelProcessingCallback.__GetInstance(__instance);
            lock (__target)
            {
                var _ret = ++__target.__ExternalReferencesCount;
                if (_ret == 1)
                    NativeToManagedHardMap[__instance] = __target;
                return _ret;
            }
        }

        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;

        /// <summary>
        /// The removal happens only on reaching 0 and under the same lock as AddRef. Example: from
        /// 3, three Release calls give 2, 1, 0, and the last one removes the strong entry.
        /// </summary>
        private static uint _ReleaseDelegateHook(global::System.IntPtr __instance)
        {
            var __target = GarroNo.IParallelProcessingCallback.__GetInstance(__instance);
            lock (__target)
            {
                var _ret = --__target.__ExternalReferencesCount;
                if (_ret == 0)
                {
                    GarroNo.IParallelProcessingCallback _;
                    NativeToManagedHardMap.TryRemove(__instance, out _);
                }
                return _ret;
            }
        }

        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;

        /// <summary>
        /// The reply is fixed and riid is ignored. A null out pointer gets one negative code;
        /// otherwise the slot is zeroed and another negative code returns.
        /// </summary>
        private static int _QueryInterfaceDelegateHook(global::System.IntPtr __instance, [MarshalAs(UnmanagedType.LPStruct)] global::System.Guid riid, global::System.IntPtr obj)
        {
            if (obj == global::System.IntPtr.Zero)
                return unchecked((int) 0x80004003);
            Marshal.WriteIntPtr(obj, global::System.IntPtr.Zero);
            return unchecked((int) 0x80004002);
        }

        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;

        /// <summary>
        /// Null handling through ReferenceEquals avoids recursion into this operator. Wrappers over
        /// one native address are equal.
        /// </summary>
        public static bool operator==(IParallelProcessingCallback obj1, IParallelProcessingCallback obj2) {
            if (ReferenceEquals(obj1, null))
                return ReferenceEquals(obj2, null);
            if (ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IParallelProcessingCallback obj1, IParallelProcessingCallback obj2) {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// The object-typed null test bypasses the overload. Arguments of other types become null
        /// through as and compare unequal.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null)
                return false;

            var item = obj as IParallelProcessingCallback;
            return !ReferenceEquals(item, null) && this == item;
        }

        /// <summary>
        /// Hashes the native address, consistent with ==.
        /// </summary>
        public override int GetHashCode() {
            return __Instance.GetHashCode();
        }
    }
}
