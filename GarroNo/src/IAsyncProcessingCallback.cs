/*
 * Lets managed code implement a native callback interface that reports page errors and progress,
 * each with a cancel flag the handler may set. A derived class's constructor allocates an 8-byte
 * native object, registers it in a weak pointer-to-wrapper map and calls SetupVTables. Native
 * calls then arrive through static hooks. Each hook finds the wrapper with __GetInstance, turns
 * the short cancel flag into a bool, calls the abstract handler and writes the flag back. The
 * AddRef and Release hooks count native references and keep the wrapper strongly held while that
 * count is above zero; Dispose does nothing until it returns to zero.
 */
namespace GarroNo
{
    using global::System;
    using global::System.Runtime.InteropServices;
    using global::System.Security;

    public unsafe abstract partial class IAsyncProcessingCallback : IDisposable
    {
        /// <summary>
        /// Native layout: 8 bytes whose only field, at offset 0, is the vtable pointer. The
        /// constructor allocates exactly sizeof this struct, so native code sees an object whose
        /// first word is that pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IAsyncProcessingCallback@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IAsyncProcessingCallback@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Address of the native object this wrapper stands for. It is the key in both maps and the
        /// only thing compared by ==, Equals and GetHashCode.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// The map is weak, so it alone does not keep a wrapper alive. A lookup can therefore find
        /// an entry whose target was already collected, and every reader checks TryGetTarget.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IAsyncProcessingCallback>>
            NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IAsyncProcessingCallback>>();

        /// <summary>
        /// Holds strong references for wrappers that native code currently holds.
        /// _AddRefDelegateHook adds the entry when the external count goes from 0 to 1, and
        /// _ReleaseDelegateHook removes it when the count returns to 0, so the GC cannot collect a
        /// wrapper that native code can still call.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, GarroNo.IAsyncProcessingCallback>
            NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, GarroNo.IAsyncProcessingCallback>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// Set only by the protected constructor, which allocates its own native memory.
        /// __GetInstance reads it to decide whether to call SetupVTables(false) on lookup.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Both factories wrap an existing native pointer in IAsyncProcessingCallbackInternal. They
        /// differ only in the last constructor argument, which records whether a hook asked for the
        /// wrapper.
        /// </summary>
        internal static GarroNo.IAsyncProcessingCallback __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IAsyncProcessingCallbackInternal(native.ToPointer(), skipVTables, false);
        }
        internal static GarroNo.IAsyncProcessingCallback __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IAsyncProcessingCallbackInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Used by every hook. It returns the live wrapper for a native pointer, or throws if there
        /// is no map entry or the weak target is gone, so a native call on an object without a live
        /// wrapper fails here instead of reaching a handler. It never creates a wrapper.
        /// </summary>
        internal static GarroNo.IAsyncProcessingCallback __GetInstance(global::System.IntPtr native)
        {
            WeakReference<GarroNo.IAsyncProcessingCallback> result;
            GarroNo.IAsyncProcessingCallback managed;
            if (!GarroNo.IAsyncProcessingCallback.NativeToManagedMap.TryGetValue(native, out result) ||
                !result.TryGetTarget(out managed))
                throw new global::System.Exception("No managed instance was found");
            // Wrappers that own their native memory get SetupVTables(false) on each lookup;
            // wrappers built over a native pointer are returned unchanged.
            if (managed.__ownsNativeInstance)
                managed.SetupVTables(false);
            return managed;
        }

        /// <summary>
        /// Returns null for a zero pointer, otherwise the existing live wrapper or a newly created
        /// and registered one. Example: the first managed lookup of a pointer creates a wrapper
        /// with __AddrefCallsCount 1, and a second managed lookup returns the same object at 2. A
        /// later lookup with calledFromHook true leaves that count at 2.
        /// </summary>
        internal static GarroNo.IAsyncProcessingCallback __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<GarroNo.IAsyncProcessingCallback> result;
            GarroNo.IAsyncProcessingCallback managed;
            if (GarroNo.IAsyncProcessingCallback.NativeToManagedMap.TryGetValue(native, out result) &&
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
            // Unlike the lookup branch above, a newly created wrapper is counted whether or not a
            // hook asked for it.
            managed.__AddrefCallsCount++;
            // The indexer overwrites, so a dead weak entry left for this pointer is replaced
            // rather than causing a duplicate-key failure.
            GarroNo.IAsyncProcessingCallback.__RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, GarroNo.IAsyncProcessingCallback managed)
        {
            GarroNo.IAsyncProcessingCallback.NativeToManagedMap[native] = new WeakReference<GarroNo.IAsyncProcessingCallback>(managed);
        }

        /// <summary>
        /// Removes the weak entry keyed by this wrapper's __Instance. After that, __GetInstance
        /// throws for that pointer and __GetOrCreateInstance builds a fresh wrapper.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<GarroNo.IAsyncProcessingCallback> result;
            GarroNo.IAsyncProcessingCallback.NativeToManagedMap.TryRemove(__Instance, out result);
        }

        /// <summary>
        /// The hook writes Cancel back to the native flag after this returns, so setting it to true
        /// is what native code sees.
        /// </summary>
        public abstract void OnError(string FileName, int PageIndex, string ErrorMessage, ref bool Cancel);

        public abstract void OnProgress(ref bool Cancel);

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Number of references native code holds through the AddRef and Release hooks. While it is
        /// non-zero, Dispose returns without disposing.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0;
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// The wrapper registers itself before SetupVTables, so the weak map already resolves
        /// __Instance to this object by the time any hook calls __GetInstance. SetupVTables
        /// receives true only when the runtime type's full name is exactly
        /// GarroNo.IAsyncProcessingCallback.
        /// </summary>
        protected unsafe IAsyncProcessingCallback()
        {
            __Instance = Marshal.AllocHGlobal(sizeof(GarroNo.IAsyncProcessingCallback.__Internal));
            __ownsNativeInstance = true;
            GarroNo.IAsyncProcessingCallback.__RegisterManagedInstance(__Instance, this);
            SetupVTables(GetType().FullName == "GarroNo.IAsyncProcessingCallback");
        }
        /// <summary>
        /// While the external count is above zero, the hard map keeps the wrapper reachable.
        /// Finalization can therefore happen only when no native reference is recorded.
        /// </summary>
        ~IAsyncProcessingCallback()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            // Native code still holds references, so disposal is skipped and GC.SuppressFinalize
            // is not called; the finalizer stays registered.
            if (__ExternalReferencesCount != 0)
                return;
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private static Delegates.Func_int_IntPtr_charPtr_int_charPtr_shortPtr _OnErrorDelegateInstance;

        /// <summary>
        /// Reads the short behind Cancel with VariantBool.VBoolToBool, calls OnError and writes the
        /// possibly changed value back with BoolToVBool before returning 0.
        /// </summary>
        private static int _OnErrorDelegateHook(global::System.IntPtr __instance, string FileName, int PageIndex, string ErrorMessage, short* Cancel)
        {
            var __target = GarroNo.IAsyncProcessingCallback.__GetInstance(__instance);
            var __Cancel_0 = VariantBool.VBoolToBool(*Cancel);
            __target.OnError(FileName, PageIndex, ErrorMessage, ref __Cancel_0);
            *Cancel = VariantBool.BoolToVBool(__Cancel_0);
            return 0;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _OnProgressDelegateInstance;

        /// <summary>
        /// Same round trip as the OnError hook but with only the cancel flag: read it, call
        /// OnProgress, write it back, return 0.
        /// </summary>
        private static int _OnProgressDelegateHook(global::System.IntPtr __instance, short* Cancel)
        {
            var __target = GarroNo.IAsyncProcessingCallback.__GetInstance(__instance);
            var __Cancel_0 = VariantBool.VBoolToBool(*Cancel);
            __target.OnProgress(ref __Cancel_0);
            *Cancel = VariantBool.BoolToVBool(__Cancel_0);
            return 0;
        }

        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;

        /// <summary>
        /// The count is incremented under a lock on the wrapper, so concurrent AddRef and Release
        /// calls on one object are serialized. Only the 0-to-1 step stores the strong entry.
        /// Example: AddRef, AddRef, Release, Release gives 1, 2, 1, 0, and the hard-map entry
        /// exists from the first call through the last.
        /// </summary>
        internal static uint _AddRefDelegateHook(global::System.IntPtr __instance)
        {
            var __target = GarroNo.IAsyncProcessingCallback.__GetInstance(__instance);
            lock (__target)
            {
                var _ret = ++__target.__ExternalReferencesCount;
                if (_ret == 1)
                    NativeToManagedHardMap[__instance] = __target;
                return _ret;
            }
        }

        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;

        /// <summary>
        /// The decrement and the removal at 0 happen under the same lock as AddRef. This keeps a
        /// racing AddRef from leaving the count at 1 with the entry removed.
        /// </summary>
        private static uint _ReleaseDelegateHook(global::System.IntPtr __instance)
        {
            var __target = GarroNo.IAsyncProcessingCallback.__GetInstance(__instance);
            lock (__target)
            {
                var _ret = --__target.__ExternalReferencesCount;
                if (_ret == 0)
                {
                    GarroNo.IAsyncProcessingCallback _;
                    NativeToManagedHardMap.TryRemove(__instance, out _);
                }
                return _ret;
            }
        }

        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;

        /// <summary>
        /// Every request gets the same answer, and riid is not examined. A null out pointer gets
        /// one negative code; otherwise the out slot is cleared to zero and a second negative code
        /// is returned, so no interface is ever handed out.
        /// </summary>
        private static int _QueryInterfaceDelegateHook(global::System.IntPtr __instance, [MarshalAs(UnmanagedType.LPStruct)] global::System.Guid riid, global::System.IntPtr obj)
        {
            if (obj == global::System.IntPtr.Zero)
                return unchecked((int) 0x80004003);
            Marshal.WriteIntPtr(obj, global::System.IntPtr.Zero);
            return unchecked((int) 0x80004002);
        }

        /// <summary>
        /// Null checks use ReferenceEquals because obj1 == null here would call this operator again
        /// and recurse. Two distinct wrapper objects are equal when they wrap the same native
        /// address.
        /// </summary>
        public static bool operator==(IAsyncProcessingCallback obj1, IAsyncProcessingCallback obj2) {
            if (ReferenceEquals(obj1, null))
                return ReferenceEquals(obj2, null);
            if (ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IAsyncProcessingCallback obj1, IAsyncProcessingCallback obj2) {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// obj == null compares as object and does not enter the overloaded operator. A non-wrapper
        /// argument becomes null through as, which gives false.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null)
                return false;

            var item = obj as IAsyncProcessingCallback;
            return !ReferenceEquals(item, null) && this == item;
        }

        /// <summary>
        /// Hashes the native address to match ==, so equal wrappers share a hash code in
        /// dictionaries and sets.
        /// </summary>
        public override int GetHashCode() {
            return __Instance.GetHashCode();
        }
    }
}
