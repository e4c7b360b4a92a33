/*
 * Wraps a native settings object for exporting MRZ results as JSON. It exposes the engine
 * reference and one switch that controls nondeskewed coordinates. __GetOrCreateInstance turns a
 * native address into a wrapper, either reusing a live one from the weak NativeToManagedMap or
 * building and registering an IMrzJsonExportParamsInternal. The Application and
 * WriteNondeskewedCoordinates properties pass every access to the abstract getter or setter. The
 * static hooks for the native method slots each return one fixed code without touching their
 * arguments.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The IMrzJsonExportParams interface defines properties of the MRZ recognition
    /// results export algorithm to the JSON string or JSON file format.</para>
    /// </summary>
    public unsafe abstract partial class IMrzJsonExportParams : IDisposable
    {
        /// <summary>
        /// Native layout of 8 bytes: one interface table pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMrzJsonExportParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMrzJsonExportParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Weak address-to-wrapper cache; it alone does not keep a wrapper alive, so a lookup after
        /// collection builds a new wrapper.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<IMrzJsonExportParams>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<IMrzJsonExportParams>>();
        private protected void*[] __OriginalVTables;
        
        private protected bool __ownsNativeInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// The native get and put slots carry the flag as a short and a short pointer, while the
        /// public members use bool.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteNondeskewedCoordinatesDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutWriteNondeskewedCoordinatesDelegateInstance;
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        public abstract global::GarroNo.IEngine GetApplication();

        public abstract bool GetWriteNondeskewedCoordinates();

        public abstract void PutWriteNondeskewedCoordinates(bool Value);

        internal global::System.IntPtr __Instance { get; private protected set; }

        internal static IMrzJsonExportParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IMrzJsonExportParamsInternal((void*) native, skipVTables, false);
        }

        internal static IMrzJsonExportParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IMrzJsonExportParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Null for a zero address. Example: a first non-hook call on an address builds a wrapper,
        /// sets its count to 1 and registers it; a second returns the same object with count 2. A
        /// hook call returns a live wrapper unchanged, but a wrapper newly built from a hook still
        /// gets its count raised to 1.
        /// </summary>
        internal static IMrzJsonExportParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            if (NativeToManagedMap.TryGetValue(native, out var result))
            {
                if (result.TryGetTarget(out var value))
                {
                    if (!calledFromHook) ((IMrzJsonExportParams) value).__AddrefCallsCount++;
                    return (IMrzJsonExportParams) value;
                }
            }
            result = null;

            IMrzJsonExportParams ret;
            if (calledFromHook)
                ret = __CreateInstanceFromHook(native, false);
            else
                ret = __CreateInstanceNoHook(native, false);

            ret.__AddrefCallsCount++;
            __RegisterManagedInstance(native, ret);
            return (IMrzJsonExportParams) ret;
        }

        /// <summary>
        /// Indexer assignment overwrites any earlier entry for the same address.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IMrzJsonExportParams @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IMrzJsonExportParams>(@managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var result);
        }

        /// <summary>
        /// Raised once at creation and once for each non-hook lookup that returns this wrapper.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        ~IMrzJsonExportParams()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Disposes without condition; this class keeps no native reference count to wait on.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <para>Pointer to the GarroNo application instance.</para>
        /// </summary>
        public global::GarroNo.IEngine Application
        {
            get
            {
               return GetApplication();
            }
        }

        /// <summary>
        /// <para>Indicates whether to write nondeskewed image coordinates for fields
        /// returned in MRZ form of the metadata string.</para>
        /// </summary>
        public bool WriteNondeskewedCoordinates
        {
            // Each get or set goes straight to the abstract accessor, and no value is cached on
            // the managed side.
            get
            {
               return GetWriteNondeskewedCoordinates();
            }

            set
            {
                PutWriteNondeskewedCoordinates(value);
            }
        }

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Hooks ignore Result and Value: a get leaves the caller's short unwritten and a put
        /// stores nothing.
        /// </summary>
        private static int _GetWriteNondeskewedCoordinatesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutWriteNondeskewedCoordinatesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Equality and hashing both use __Instance, so wrappers over the same native address act
        /// as the same key in a dictionary.
        /// </summary>
        public static bool operator ==(IMrzJsonExportParams obj1, IMrzJsonExportParams obj2)
        {
            if (((object) obj1) == null && ((object) obj2) == null)
                return true;

            if (((object) obj1 == null) != ((object) obj2 == null))
                return false;
                
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IMrzJsonExportParams obj1, IMrzJsonExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
                
            var __obj = obj as IMrzJsonExportParams;
            return __obj != null && __obj == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
