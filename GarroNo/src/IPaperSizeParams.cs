/*
 * Wraps a native object behind a managed abstract class whose paper height, width and
 * PaperSizeMode properties forward to abstract Get/Put methods implemented by
 * IPaperSizeParamsInternal. __GetOrCreateInstance maps a native address to one managed wrapper
 * through a weak-reference map, reusing a live wrapper or creating and registering a new one while
 * counting each hand-out. Equality and hashing use the __Instance address. Static hook methods
 * paired with delegate fields return a fixed constant and ignore their arguments.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
namespace GarroNo
{
    public unsafe abstract partial class IPaperSizeParams : IDisposable
    {
        #region Virtual table interop
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// A single pointer at offset 0; the explicit Size of 8 fits only where IntPtr is 8
            /// bytes.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Resolved from the GarroNo library by the exact EntryPoint string; a missing export
            /// throws EntryPointNotFoundException on first call.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPaperSizeParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Takes a second native pointer _0 besides the target instance, with the same binding
            /// rules as ctor.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPaperSizeParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;
        /// <summary>
        /// Each hook below is paired with a static delegate field whose type matches its
        /// parameters.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetPaperHeightDelegateInstance;

        /// <summary>
        /// Leaves the int pointer Result unwritten and returns the same constant as every hook in
        /// this class.
        /// </summary>
        private static int _GetPaperHeightDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutPaperHeightDelegateInstance;

        /// <summary>
        /// The height passed in is discarded; only the fixed constant comes back.
        /// </summary>
        private static int _PutPaperHeightDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetPaperWidthDelegateInstance;

        private static int _GetPaperWidthDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutPaperWidthDelegateInstance;

        private static int _PutPaperWidthDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_PaperSizeModeEnumPtr _GetPaperSizeModeDelegateInstance;

        private static int _GetPaperSizeModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.PaperSizeModeEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_PaperSizeModeEnum _PutPaperSizeModeDelegateInstance;

        private static int _PutPaperSizeModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.PaperSizeModeEnum Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// Shared across all instances because both arrays are static.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        internal nint __Instance { get; private protected set; }

        /// <summary>
        /// Forwards skipVTables and fixes calledFromHook to false; the FromHook variant differs
        /// only in passing true.
        /// </summary>
        internal static IPaperSizeParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IPaperSizeParamsInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        internal static IPaperSizeParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IPaperSizeParamsInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Zero yields null; a live mapped wrapper is reused; otherwise a new wrapper is created,
        /// counted and registered.
        /// </summary>
        internal static IPaperSizeParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            // A collected target makes TryGetTarget fail, so the stale entry is replaced below.
            if (NativeToManagedMap.TryGetValue(native, out var __result0) && __result0.TryGetTarget(out var __result1))
            {
                // Reuse from a hook does not raise the count; reuse from elsewhere does.
                if (!calledFromHook)
                    __result1.__AddrefCallsCount++;
                return __result1;
            }

            IPaperSizeParams __result2;
            if (calledFromHook)
                __result2 = __CreateInstanceFromHook(native);
            else
                __result2 = __CreateInstanceNoHook(native);

            __result2.__AddrefCallsCount++;
            __RegisterManagedInstance(native, __result2);
            return __result2;
        }

        /// <summary>
        /// Weak references let wrappers be collected while listed; the concurrent dictionary
        /// supports multi-threaded access.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<IPaperSizeParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<IPaperSizeParams>>();

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPaperSizeParams @managed)
        {
            global::GarroNo.IPaperSizeParams.NativeToManagedMap[native] = new System.WeakReference<IPaperSizeParams>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            // Removes the entry keyed by this object's __Instance.
            GarroNo.IPaperSizeParams.NativeToManagedMap.TryRemove(__Instance, out var value);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Raised once on creation and once per non-hook reuse in __GetOrCreateInstance.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        ~IPaperSizeParams()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running Dispose(false) after Dispose(true) has finished.
            global::System.GC.SuppressFinalize(this);
        }

        public static bool operator ==(IPaperSizeParams obj1, IPaperSizeParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;
            // Two wrappers are equal when both are null or both hold the same native address.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IPaperSizeParams obj1, IPaperSizeParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var __other = obj as IPaperSizeParams;
            // Non-IPaperSizeParams arguments become null through as and give false.
            return __other != null && __other == this;
        }

        public override int GetHashCode()
        {
            // Consistent with ==, since both use __Instance.
            return __Instance.GetHashCode();
        }

        #endregion

        #region Properties

        public abstract IEngine GetApplication();

        public abstract int GetPaperHeight();

        public abstract void PutPaperHeight(int Value);

        public abstract int GetPaperWidth();

        public abstract void PutPaperWidth(int Value);

        public abstract PaperSizeModeEnum GetPaperSizeMode();

        public abstract void PutPaperSizeMode(PaperSizeModeEnum Value);

        /// <summary>
        /// Read-only property with no setter method behind it.
        /// </summary>
        public IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        /// <summary>
        /// PaperHeight and PaperWidth pass ints straight through to their Get/Put methods, with no
        /// range check here.
        /// </summary>
        public int PaperHeight
        {
            get
            {
                var __ret = GetPaperHeight();
                return __ret;
            }
            set
            {
                var __arg0 = value;
                PutPaperHeight(__arg0);
            }
        }

        public int PaperWidth
        {
            get
            {
                var __ret = GetPaperWidth();
                return __ret;
            }
            set
            {
                var __arg0 = value;
                PutPaperWidth(__arg0);
            }
        }

        /// <summary>
        /// Passes PaperSizeModeEnum values through unchanged in both directions.
        /// </summary>
        public GarroNo.PaperSizeModeEnum PaperSizeMode
        {
            get
            {
                GarroNo.PaperSizeModeEnum __ret = GetPaperSizeMode();
                return __ret;
            }
            set
            {
                var __arg0 = value;
                PutPaperSizeMode(__arg0);
            }
        }

        #endregion
    }
}
