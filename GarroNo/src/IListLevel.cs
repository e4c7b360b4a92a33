/*
 * Links managed IListLevel wrappers to native list-level objects. __GetOrCreateInstance returns
 * the wrapper registered for a native address in NativeToManagedMap if its weak reference is still
 * alive. Otherwise it builds an IListLevelInternal, counts it and registers it. Disposal uses a
 * finalizer plus a public Dispose(), both routing into Dispose(bool).
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IListLevel : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// One pointer field at offset 0 in an 8-byte struct, which matches one pointer in a
            /// 64-bit process.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IListLevel@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IListLevel@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<IListLevel>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<IListLevel>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        protected IListLevel()
        {
        }

        internal static IListLevel __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IListLevelInternal((void*) native, skipVTables);
        }

        internal static IListLevel __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IListLevelInternal((void*) native, skipVTables, isHooked: true);
        }

        /// <summary>
        /// A zero address yields null. A live cached wrapper is returned, and counted only for
        /// non-hook callers; a newly built wrapper is counted on every path. Example: two managed
        /// calls for one address return the same object with count 2.
        /// </summary>
        internal static IListLevel __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            IListLevel obj;
            global::System.WeakReference<IListLevel> weakObj;
            if (NativeToManagedMap.TryGetValue(native, out weakObj) && weakObj.TryGetTarget(out obj))
            {
                if(!calledFromHook)
                    obj.__AddrefCallsCount++;
                return obj;
            }
            if (calledFromHook)
                obj = __CreateInstanceFromHook(native);
            else
                obj = __CreateInstanceNoHook(native);
            obj.__AddrefCallsCount++;
            __RegisterManagedInstance(native, obj);
            return obj;
        }

        internal static void __RegisterManagedInstance (global::System.IntPtr native, IListLevel @managed)
        {
            NativeToManagedMap[native] = new global::System.WeakReference<IListLevel>(@managed);
        }
        /// <summary>
        /// Removes the entry keyed by this wrapper's __Instance; TryRemove leaves the map unchanged
        /// if the key is absent.
        /// </summary>
        internal void __UnregisterManagedInstance (global::System.IntPtr native)
        {
            global::System.WeakReference<IListLevel> val;
            NativeToManagedMap.TryRemove(__Instance, out val);
        }

        protected volatile uint __AddrefCallsCount;
        ~IListLevel()
        {
            Dispose(false);
        }

        /// <summary>
        /// GC.SuppressFinalize runs only after Dispose(true) returns, so if that call throws, the
        /// finalizer stays pending.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
