/*
 * Wraps a native MRZ line object in an abstract managed class with three read-only properties,
 * Application, Text and Region, each forwarding to an abstract getter. Wrappers are cached per
 * native address in a static map of weak references. __GetOrCreateInstance reuses a live wrapper
 * or builds and registers an IMrzLineInternal. The three static hooks ignore their arguments and
 * return the constant -2147467263. Equality and hashing follow the native address.
 */
namespace GarroNo
{
    using System;
    using System.Collections.Concurrent;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// Строка MRZ
    /// </summary>
    unsafe public abstract partial class IMrzLine : IDisposable
    {
        /// <summary>
        /// Fixed 8-byte layout with one pointer-sized field at offset 0, which assumes 8-byte
        /// pointers.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// cdecl import from the GarroNo library by exact entry-point name; the cctor import
            /// adds a second pointer _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMrzLine@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMrzLine@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Weak-valued static map shared by all IMrzLine wrappers and keyed by native address.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<global::GarroNo.IMrzLine>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<global::GarroNo.IMrzLine>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        #region Virtual table interop

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Returns -2147467263 and never writes through Result; the other two hooks here do the
        /// same.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetTextDelegateInstance;
        private static int _GetTextDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetRegionDelegateInstance;

        private static int _GetRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        #endregion

        #region Abstracts
        /// <summary>
        /// Only getters are declared, so this class offers no way to change a line.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();
        public abstract string GetText();
        public abstract global::GarroNo.IRegion GetRegion();
        #endregion

        #region Instance handling

        internal IntPtr __Instance { get; private protected set; }

        internal static global::GarroNo.IMrzLine __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return (global::GarroNo.IMrzLine) new global::GarroNo.IMrzLineInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        internal static global::GarroNo.IMrzLine __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return (global::GarroNo.IMrzLine) new global::GarroNo.IMrzLineInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Returns null for a zero address. Otherwise it reuses the live mapped wrapper, counting
        /// it only outside a hook, or creates, counts and registers a new one. For example, a hook
        /// call that creates the wrapper sets the count to 1, and a later ordinary call raises it
        /// to 2.
        /// </summary>
        internal static global::GarroNo.IMrzLine __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if(native == IntPtr.Zero)
                return null;

            System.WeakReference<global::GarroNo.IMrzLine> w;
            global::GarroNo.IMrzLine x;

            // An entry whose weak target was collected fails TryGetTarget and leads to creating a
            // new wrapper.
            if(NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out x)) {
                if(!calledFromHook)
                    x.__AddrefCallsCount++;
                return x;
            } else {
                if(calledFromHook)
                    x = IMrzLine.__CreateInstanceFromHook(native);
                else
                    x = IMrzLine.__CreateInstanceNoHook(native);
                x.__AddrefCallsCount++;
                IMrzLine.__RegisterManagedInstance(native, x);
                return x;
            }
        }

        /// <summary>
        /// Replaces any existing entry for the address.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, global::GarroNo.IMrzLine managed)
        {
            NativeToManagedMap[native] = new System.WeakReference<IMrzLine>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's __Instance.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            System.WeakReference<global::GarroNo.IMrzLine> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }
        #endregion

        #region Destructors

        /// <summary>
        /// Volatile counter raised on each hand-out outside a hook and on every creation.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        ~IMrzLine()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Calls Dispose(bool) with disposing true, then suppresses the finalizer so cleanup runs
        /// once.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Properties

        public global::GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Each read calls GetText again; nothing is cached.
        /// </summary>
        public string Text
        {
            get
            {
                return GetText();
            }
        }

        public global::GarroNo.IRegion Region
        {
            get
            {
                return GetRegion();
            }
        }
        #endregion

        #region Equals & GetHashCode

        /// <summary>
        /// Equal when both are null or both wrap the same native address.
        /// </summary>
        public static bool operator==(IMrzLine obj1, IMrzLine obj2)
        {
            if(ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            } else if(ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IMrzLine obj1, IMrzLine obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Objects that are not an IMrzLine fail the as cast and compare unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(ReferenceEquals(obj, null)) {
                return false;
            }
            IMrzLine comp = obj as IMrzLine;
            return ((!ReferenceEquals(comp, null)) && (this == comp));
        }

        /// <summary>
        /// Uses the address hash, consistent with the == operator.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion
    }
}
