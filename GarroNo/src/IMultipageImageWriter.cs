/*
 * Wraps a native multipage image writer whose only operations, GetApplication and AddPage, are
 * both declared abstract. Wrappers are shared per native pointer through a static map of weak
 * references: __GetOrCreateInstance reuses a live one or builds an IMultipageImageWriterInternal
 * and registers it. Comparison and hashing use the native address, and the two private static
 * hooks return a fixed negative status without acting.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The IMultipageImageWriter class.</para>
    /// </summary>
    public unsafe abstract partial class IMultipageImageWriter : IDisposable
    {
        /// <summary>
        /// Declares only the vtable pointer, at offset 0 of an 8-byte block.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMultipageImageWriter@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMultipageImageWriter@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Thread-safe per operation; a collected wrapper leaves its entry in place until it is
        /// replaced or removed.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IMultipageImageWriter>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IMultipageImageWriter>>();
        private protected void*[] __OriginalVTables;
        
        private protected bool __ownsNativeInstance;
        
        internal static unsafe IMultipageImageWriter __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IMultipageImageWriterInternal((void*) native, skipVTables, false);
        }
        
        /// <summary>
        /// The hook path passes true as the subclass constructor's final flag, where
        /// __CreateInstanceNoHook passes false.
        /// </summary>
        internal static unsafe IMultipageImageWriter __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IMultipageImageWriterInternal((void*) native, skipVTables, true);
        }
        
        internal static IMultipageImageWriter __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero native pointer has no wrapper and maps to null without a lookup.
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<IMultipageImageWriter> result;
            IMultipageImageWriter managed;
            // The entry counts only if its weak target is still alive; otherwise control falls
            // through to creation.
            if (NativeToManagedMap.TryGetValue(native, out result) && result.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            // Incremented once for a new wrapper even when a hook asked for it, unlike the reuse
            // path.
            managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);
            return managed;
        }
        
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IMultipageImageWriter @managed)
        {
            // Overwrites any earlier entry for this pointer, including one whose wrapper was
            // collected.
            NativeToManagedMap[native] = new WeakReference<IMultipageImageWriter>(@managed);
        }
        
        internal unsafe void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IMultipageImageWriter> result;
            NativeToManagedMap.TryRemove(__Instance, out result);
        }
        
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// <para>Destructs an instance of the IMultipageImageWriter class.</para>
        /// </summary>
        ~IMultipageImageWriter() {
            // Finalizer route; Dispose() suppresses it after an explicit disposal.
            Dispose(disposing: false);
        }
        
        public IEngine Application
        {
            get
            {
                return this.GetApplication();
            }
        }
        
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        
        public static bool operator ==(IMultipageImageWriter obj1, IMultipageImageWriter obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            // Equal native addresses make two distinct wrapper objects compare equal.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IMultipageImageWriter obj1, IMultipageImageWriter obj2)
        {
            return !(obj1 == obj2);
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // The as-cast gives null for other types, so those compare unequal instead of
            // throwing.
            var ptr = obj as IMultipageImageWriter;
            return !ReferenceEquals(ptr, null) && ptr == this;
        }
        
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        /// <summary>
        /// Both hooks return -2147467263 unconditionally and leave their pointer arguments
        /// untouched.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _AddPageDelegateHook(global::System.IntPtr __instance, global::System.IntPtr ImagePage)
        {
            return -2147467263;
        }
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _AddPageDelegateInstance;
        
        /// <summary>
        /// The concrete IMultipageImageWriterInternal built by the factories must implement both
        /// members.
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();
        public abstract void AddPage(GarroNo.IImage ImagePage);
    }
}
