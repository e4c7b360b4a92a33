/*
 * Abstract base wrapping a native pointer, with one live managed wrapper per address tracked
 * through a static weak map. __GetOrCreateInstance returns null for zero, reuses a live mapped
 * wrapper, or builds and registers an IHostProcessControlInternal. It counts acquisitions in
 * __AddrefCallsCount. The process operations are abstract, ProcessId reads through GetProcessId,
 * and the static hook stubs only return a fixed value. Equality and hashing use __Instance, so
 * wrappers over one address compare equal.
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
    public abstract unsafe partial class IHostProcessControl : IDisposable
    {
        /// <summary>
        /// Weakly held wrappers may be collected; a dead entry fails TryGetTarget and is replaced
        /// when the pointer is wrapped again.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<GarroNo.IHostProcessControl>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<GarroNo.IHostProcessControl>>();

        /// <summary>
        /// Native layout of 8 bytes with the vtable pointer at offset 0. ctor takes only the
        /// instance pointer and cctor also takes a source pointer; both are Cdecl imports from the
        /// GarroNo library.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="??0IHostProcessControl@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="??0IHostProcessControl@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        public abstract void SetPriorityClass(int PriorityClass);

        /// <summary>
        /// Each read calls GetProcessId, so the value is never cached here.
        /// </summary>
        public unsafe int ProcessId { get {
            return GetProcessId();
        } }

        public abstract void SetClientProcessId(int Id);

        public abstract int GetProcessId();

        internal IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Its last constructor argument is false, while __CreateInstanceFromHook passes true.
        /// </summary>
        internal static IHostProcessControl __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IHostProcessControlInternal(native.ToPointer(), skipVTables, false);
        }

        internal static IHostProcessControl __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IHostProcessControlInternal(native.ToPointer(), skipVTables, true);
        }

        internal static IHostProcessControl __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer returns null and leaves the map untouched.
            if (native == IntPtr.Zero)
                return null;

            System.WeakReference<GarroNo.IHostProcessControl> oldManaged;
            GarroNo.IHostProcessControl managed;
            // A live mapped wrapper is reused; only non-hook calls add to its count, so two such
            // lookups give a count of 2.
            if (NativeToManagedMap.TryGetValue(native, out oldManaged) && oldManaged.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }

            // A new wrapper starts counted once even when created from a hook, unlike the reuse
            // path.
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            managed.__AddrefCallsCount++;

            // Overwrites any stale entry left for the same pointer.
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IHostProcessControl managed)
        {
            NativeToManagedMap[native] = new System.WeakReference<IHostProcessControl>(managed);
        }

        /// <summary>
        /// The entry removed is the one keyed by __Instance; the native argument is not read.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            System.WeakReference<GarroNo.IHostProcessControl> oldManaged;
            NativeToManagedMap.TryRemove(__Instance, out oldManaged);
        }

        /// <summary>
        /// The three hook stubs ignore their arguments and return the same fixed negative int; the
        /// GetProcessId stub writes nothing through Id.
        /// </summary>
        private static int _SetPriorityClassDelegateHook(IntPtr __instance, int PriorityClass)
        {
            return -2147467263;
        }

        private static int _SetClientProcessIdDelegateHook(IntPtr __instance, int Id)
        {
            return -2147467263;
        }

        private static int _GetProcessIdDelegateHook(IntPtr __instance, int* Id)
        {
            return -2147467263;
        }

        /// <summary>
        /// Raised once per counted acquisition in __GetOrCreateInstance; volatile so every read
        /// sees the latest write.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        ~IHostProcessControl()
        {
            // Runs only when Dispose() was not called, since Dispose() suppresses finalization.
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Stops the finalizer from running Dispose(false) after an explicit dispose.
            GC.SuppressFinalize(this);
        }

        private static Delegates.Func_int_IntPtr_int _SetPriorityClassDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _SetClientProcessIdDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetProcessIdDelegateInstance;
        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        public static bool operator ==(IHostProcessControl obj1, IHostProcessControl obj2)
        {
            // Both null gives true, one null gives false, otherwise native pointers decide; the
            // object casts avoid re-entering this operator.
            if (((object) obj1) == null && ((object) obj2) == null)
                return true;

            if ((((object) obj1) == null) != (((object) obj2) == null))
                return false;

            return (obj1.__Instance == obj2.__Instance);
        }

        public static bool operator !=(IHostProcessControl obj1, IHostProcessControl obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            // Uses ==, so equality matches GetHashCode, which hashes the same pointer.
            if (obj == null)
                return false;
            IHostProcessControl __objCasted = (obj as global::GarroNo.IHostProcessControl);
            return (__objCasted != null && (__objCasted == this));
        }

        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }
    }
}
