/*
 * Abstract base for a managed wrapper over a native pointer, keeping at most one live wrapper per
 * address in a static weak map. __GetOrCreateInstance returns null for a zero pointer, reuses a
 * live mapped wrapper, or creates an IEngineLoaderInternal and registers it. It tallies
 * acquisitions in __AddrefCallsCount. Equality and hashing go by __Instance, so two wrappers over
 * one address compare equal. The public operations are abstract, and the static hook methods only
 * return a fixed value.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using GarroNo;
using GarroNo.Interop;
using GarroNo.Interop.Types;
using GarroNo.Interop.Delegates;

// ReSharper disable InconsistentNaming
// ReSharper disable JoinDeclarationAndInitializer
// ReSharper disable RedundantExtendsListEntry
#pragma warning disable CS0169, CS0282, CS1591, CA1707, CA1401, IDE1006

namespace GarroNo
{
    public abstract unsafe partial class IEngineLoader : IDisposable
    {
        /// <summary>
        /// Weak references let mapped wrappers be collected; a dead entry fails TryGetTarget and is
        /// overwritten on the next creation for that pointer.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<GarroNo.IEngineLoader>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<GarroNo.IEngineLoader>>();

        /// <summary>
        /// Mirrors the native layout: 8 bytes holding the vtable pointer at offset 0. ctor takes
        /// only the instance pointer, while cctor also takes a source pointer; both are Cdecl
        /// imports from the GarroNo library.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="??0IEngineLoader@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="??0IEngineLoader@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        public abstract int GetNullObject(ref object Result);

        public abstract IEngine InitializeEngine(string CustomerProjectId = null, string LicensePath = null, string LicensePassword = null, string GarroNoDataFolder = null, string GarroNoTempFolder = null, bool IsSharedCPUCoresMode = false);

        public abstract void ExplicitlyUnload();

        internal IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Passes false as the last constructor argument, while __CreateInstanceFromHook passes
        /// true.
        /// </summary>
        internal static IEngineLoader __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IEngineLoaderInternal(native.ToPointer(), skipVTables, false);
        }

        internal static IEngineLoader __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IEngineLoaderInternal(native.ToPointer(), skipVTables, true);
        }

        internal static IEngineLoader __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer yields null without touching the map.
            if (native == IntPtr.Zero)
                return null;

            System.WeakReference<GarroNo.IEngineLoader> oldManaged;
            GarroNo.IEngineLoader managed;
            // Reuse path: only calls from outside a hook add to the count, so fetching the same
            // pointer twice outside hooks leaves a count of 2.
            if (NativeToManagedMap.TryGetValue(native, out oldManaged) && oldManaged.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }

            // Creation path: the new wrapper is counted once even when called from a hook, unlike
            // the reuse path above.
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            managed.__AddrefCallsCount++;

            // The indexer replaces any stale entry for the same pointer.
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IEngineLoader managed)
        {
            NativeToManagedMap[native] = new System.WeakReference<IEngineLoader>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by __Instance; the native argument is not consulted.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            System.WeakReference<GarroNo.IEngineLoader> oldManaged;
            NativeToManagedMap.TryRemove(__Instance, out oldManaged);
        }

        /// <summary>
        /// Both hook stubs ignore their arguments and return the same fixed negative int.
        /// </summary>
        private static int _ExplicitlyUnloadDelegateHook(IntPtr __instance)
        {
            return -2147467263;
        }

        private static int _InitializeEngineDelegateHook(IntPtr __instance, string CustomerProjectId, string LicensePath, string LicensePassword, string GarroNoDataFolder, string GarroNoTempFolder, short IsSharedCPUCoresMode, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// Raised by __GetOrCreateInstance for each counted acquisition; volatile so every read
        /// sees the latest written value.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        ~IEngineLoader()
        {
            // Runs only when Dispose() was never called, because Dispose() suppresses
            // finalization.
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Suppressing finalization keeps the finalizer from running Dispose(false) after an
            // explicit dispose.
            GC.SuppressFinalize(this);
        }

        private static Delegates.Func_int_IntPtr _ExplicitlyUnloadDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr_charPtr_charPtr_charPtr_charPtr_short_IntPtr _InitializeEngineDelegateInstance;
        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        public static bool operator ==(IEngineLoader obj1, IEngineLoader obj2)
        {
            // Both null gives true, exactly one null gives false, otherwise native pointers are
            // compared; the object casts keep this operator from recursing.
            if (((object) obj1) == null && ((object) obj2) == null)
                return true;

            if ((((object) obj1) == null) != (((object) obj2) == null))
                return false;

            return (obj1.__Instance == obj2.__Instance);
        }

        public static bool operator !=(IEngineLoader obj1, IEngineLoader obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            // Defers to ==, so equal wrappers share a native pointer and therefore a hash code.
            if (obj == null)
                return false;
            IEngineLoader __objCasted = (obj as global::GarroNo.IEngineLoader);
            return (__objCasted != null && (__objCasted == this));
        }

        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }
    }
}
