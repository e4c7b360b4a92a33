/*
 * Wraps a native scan manager in an abstract managed class. The native pointer is kept in
 * __Instance, and NativeToManagedMap weakly maps each pointer to its live wrapper.
 * __GetOrCreateInstance reuses a live wrapper, or builds an IScanManagerInternal and registers it.
 * The manager's operations are abstract, with read-only properties for Application and
 * ScanSources. The static hook methods answer every native call with a not-implemented HRESULT,
 * and ==, Equals and GetHashCode compare by native pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;

namespace GarroNo
{
    /// <summary>
    /// <para>.NET %Interop wrapper class for IFRSDK::IScanManager interface.</para>
    /// <para>IFRSDK::IScanManager interface allows to work with a scanner.</para>
    /// </summary>
    public abstract unsafe partial class IScanManager : global::System.IDisposable
    {
        /// <summary>
        /// Holds one pointer-sized slot, the native vtable pointer at offset 0; Size = 8 has to
        /// match the native object.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Default and copy constructors of the native object, bound by export name with the
            /// Cdecl convention; cctor copies from the object at _0 into __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IScanManager@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IScanManager@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// A map of its own, shared by all IScanManager wrappers; the weak values let unused
        /// wrappers be collected, after which the pointer gets a fresh wrapper.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, global::System.WeakReference<IScanManager>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, global::System.WeakReference<IScanManager>>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetScanSourcesDelegateInstance;
        /// <summary>
        /// The only slot whose signature passes two enum values by value ahead of the output
        /// pointer.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanSourceUITypeEnum_GarroNo_ScanSourceApiTypeEnum_IntPtr _FindScanSourcesDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr _PumpMessagesDelegateInstance;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        internal IntPtr __Instance { get; private protected set; }

        internal static IScanManager __CreateInstanceNoHook(IntPtr @native, bool skipVTables = false)
        {
            return new IScanManagerInternal((void*) @native, skipVTables);
        }

        internal static IScanManager __CreateInstanceFromHook(IntPtr @native, bool skipVTables = false)
        {
            return new IScanManagerInternal((void*) @native, skipVTables, isFromHook: true);
        }

        /// <summary>
        /// A zero pointer returns null. Otherwise a live mapped wrapper is reused, and counted only
        /// for callers outside a hook, or a new wrapper is created, counted once and registered.
        /// </summary>
        internal static IScanManager __GetOrCreateInstance(IntPtr @native, bool calledFromHook = false)
        {
            if (@native == global::System.IntPtr.Zero) return null;
            global::System.WeakReference<IScanManager> result;
            bool lookup = NativeToManagedMap.TryGetValue(@native, out result);
            IScanManager @managed;
            if (lookup && result.TryGetTarget(out @managed))
            {
                if (!calledFromHook)
                    @managed.__AddrefCallsCount++;
                return @managed;
            }
            if (calledFromHook)
                @managed = __CreateInstanceFromHook(@native);
            else
                @managed = __CreateInstanceNoHook(@native);
            @managed.__AddrefCallsCount++;
            __RegisterManagedInstance(@native, @managed);
            return @managed;
        }

        internal static void __RegisterManagedInstance(IntPtr @native, IScanManager @managed)
        {
            // Inserts or replaces the entry, so a second registration for the same pointer wins.
            NativeToManagedMap[@native] = new global::System.WeakReference<IScanManager>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr @native)
        {
            global::System.WeakReference<IScanManager> value;
            // Removes the entry under this wrapper's __Instance; a missing entry is simply
            // ignored.
            NativeToManagedMap.TryRemove(__Instance, out value);
        }

        /// <summary>
        /// Every hook returns E_NOTIMPL (0x80004001) and writes nothing through Result.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetScanSourcesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _FindScanSourcesDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanSourceUITypeEnum UiType, global::GarroNo.ScanSourceApiTypeEnum ApiType, global::System.IntPtr Result)
        {
            return -2147467263; // NotImplementedException
        }

        /// <summary>
        /// PumpMessages has no output, yet its hook still reports failure rather than success.
        /// </summary>
        private static int _PumpMessagesDelegateHook(global::System.IntPtr __instance)
        {
            return -2147467263; // NotImplementedException
        }

        ~IScanManager()
        {
            // Passing false marks this as finalization rather than an explicit Dispose() call.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize after Dispose(true) keeps a disposed wrapper from being finalized
            // later.
            global::System.GC.SuppressFinalize(this);
        }

        public abstract IEngine GetApplication();

        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public abstract IScanSources GetScanSources();

        public IScanSources ScanSources
        {
            // Read-only, with no caching; each read calls GetScanSources anew.
            get
            {
                return GetScanSources();
            }
        }

        /// <summary>
        /// Offered only as a method, since it needs the UI type and API type arguments.
        /// </summary>
        public abstract IScanSources FindScanSources(ScanSourceUITypeEnum UiType, ScanSourceApiTypeEnum ApiType);

        public abstract void PumpMessages();

        /// <summary>
        /// Two wrappers are equal when they hold the same native pointer; two nulls are equal, and
        /// null versus non-null is not.
        /// </summary>
        public static bool operator==(IScanManager obj1, IScanManager obj2)
        {
            if (ReferenceEquals(obj1, null) &&
                ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) !=
                ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IScanManager obj1, IScanManager obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            var ptr = obj as global::GarroNo.IScanManager;
            // Casting null to IScanManager makes != use this class's operator; an object of
            // another type fails the as-cast and gives false.
            return ptr != (global::GarroNo.IScanManager) null && ptr == this;
        }

        public override int GetHashCode()
        {
            // Hash of the native pointer, consistent with ==.
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Incremented by __GetOrCreateInstance on creation and on each reuse that did not come
        /// from a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
    }
}
