/*
 * Wraps a native enumerator, reached through a pointer, in an abstract managed class; a derived
 * class supplies GetCurrent, MoveNext and Reset. Wrappers are found or made by
 * __GetOrCreateInstance. It keys a static map of weak references by native address, so one live
 * wrapper is reused per address and its hand-out count goes up each time. Equality and hashing go
 * by that native address, not by object identity. Both static hook methods ignore their arguments
 * and return one fixed negative code.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// Base IEnumerator class that enables enumeration over a collection.
    /// </summary>
    public unsafe abstract partial class IEnumerator : IDisposable
    {
        /// <summary>
        /// Managed mirror of the native layout: Size = 8 holds exactly one 8-byte pointer, the
        /// field vfptr_IUnknown at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// ctor receives the address of the memory to initialize and returns an address. The
            /// Cdecl convention and the exact EntryPoint must match the export in the GarroNo
            /// library, or binding fails when the method is first called.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IEnumerator@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// cctor takes the target address plus a second address, _0, and binds to the same
            /// library with the same calling convention as ctor.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IEnumerator@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Static, so one delegate slot is shared by every IEnumerator wrapper rather than held per
        /// instance.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _MoveNextDelegateInstance;

        /// <summary>
        /// Never writes through Result, which is a short* although the managed MoveNext returns
        /// bool. The unchecked cast turns 0x80004001 (2147500033 unsigned) into the int
        /// -2147467263. Without unchecked, that constant, being above int.MaxValue, would not
        /// compile as an int. Its set high bit marks a failure HRESULT.
        /// </summary>
        private static unsafe int _MoveNextDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _ResetDelegateInstance;

        /// <summary>
        /// Takes only the instance pointer and returns the same fixed code as the MoveNext hook.
        /// </summary>
        private static int _ResetDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// private protected: readable only by derived classes inside this assembly.
        /// </summary>
        private protected int __PointerAdjustment;

        /// <summary>
        /// A derived class must supply these three; Current below calls GetCurrent afresh on every
        /// read.
        /// </summary>
        public abstract object GetCurrent();
        public abstract bool MoveNext();
        public abstract void Reset();

        /// <summary>
        /// Native address this wrapper stands for. The map key, ==, Equals and GetHashCode all rely
        /// on it, and only derived classes in this assembly can set it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Both factories build an IEnumeratorInternal from the raw pointer and pass the same first
        /// two arguments. They differ only in the last one: false here, true in
        /// __CreateInstanceFromHook.
        /// </summary>
        internal static IEnumerator __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IEnumeratorInternal(native.ToPointer(), skipVTables, false);
        }

        internal static IEnumerator __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IEnumeratorInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Concurrent, so lookups and inserts from several threads do not corrupt it. Values are
        /// weak references, so an entry does not keep its wrapper alive, and a collected wrapper
        /// leaves a dead entry until it is overwritten or removed.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IEnumerator>> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IEnumerator>>();

        /// <summary>
        /// Example: two calls with the same non-zero address, neither from a hook, return the same
        /// wrapper while it lives, and __AddrefCallsCount goes 1 then 2.
        /// </summary>
        internal static IEnumerator __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero address yields null instead of a wrapper.
            if (native == global::System.IntPtr.Zero) return null;

            WeakReference<IEnumerator> w;
            IEnumerator result;
            // A hit needs both a map entry and a target that has not been collected. A dead weak
            // reference falls through and is replaced by a fresh wrapper.
            if (NativeToManagedMap.TryGetValue(native, out w) &&
                w.TryGetTarget(out result))
            {
                // A caller from a hook gets the existing wrapper without raising its count.
                if (!calledFromHook)
                    result.__AddrefCallsCount++;

                return result;
            }

            result = calledFromHook ?
                IEnumerator.__CreateInstanceFromHook(native) : IEnumerator.__CreateInstanceNoHook(native);
            // A new wrapper is counted once whichever factory made it.
            result.__AddrefCallsCount++;

            // Registration comes after creation. The dictionary indexer overwrites any dead entry
            // stored for the same address.
            IEnumerator.__RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IEnumerator @managed)
        {
            NativeToManagedMap[native] = new global::System.WeakReference<IEnumerator>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IEnumerator> w;
            // TryRemove does nothing when no entry is keyed by __Instance.
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// volatile makes every read and write of the count go to memory. It rises once at creation
        /// and on each reuse outside a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        private protected unsafe void*[] __OriginalVTables;

        /// <summary>
        /// Runs only when Dispose was not called, since Dispose suppresses finalization. It passes
        /// disposing: false.
        /// </summary>
        ~IEnumerator()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Suppressing finalization after cleanup keeps the finalizer from running
            // Dispose(false) a second time.
            global::System.GC.SuppressFinalize(this);
        }

        public object Current
        {
            get
            {
                return GetCurrent();
            }
        }

        #region Virtual table interop

        #region Managed virtual tables and thunks

        /// <summary>
        /// Static pointer arrays shared by all wrappers of this class.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        #endregion

        #endregion

        #region Equals and GetHashCode

        /// <summary>
        /// Equal when both are null, or when both wrap the same native address even as distinct
        /// managed objects. ReferenceEquals keeps these null checks from re-entering this operator.
        /// </summary>
        public static bool operator ==(IEnumerator obj1, IEnumerator obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
                return true;

            // Exactly one null means unequal; past this line neither side is null.
            if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IEnumerator obj1, IEnumerator obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// The as cast gives null for objects of other types, and the overloaded != then makes the
        /// result false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            var t = obj as IEnumerator;
            return (t != (IEnumerator) null) && (this == t);
        }

        /// <summary>
        /// Hashes the native address, so wrappers that are equal under == hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        #endregion
    }
}
