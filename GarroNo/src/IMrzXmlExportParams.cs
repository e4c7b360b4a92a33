/*
 * Wraps a native settings object for exporting MRZ results as XML, with the engine reference and a
 * switch for writing nondeskewed coordinates. A native address becomes a wrapper through
 * __GetOrCreateInstance, which reuses a live one held weakly in NativeToManagedMap or builds and
 * registers an IMrzXmlExportParamsInternal. The public properties call the abstract getter or
 * setter on every access. The static hooks for the native slots return a fixed code and leave
 * their arguments untouched.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The IMrzXmlExportParams interface defines properties of the MRZ recognition
    /// results export algorithm to the XML string or XML file format.</para>
    /// </summary>
    public unsafe abstract partial class IMrzXmlExportParams : IDisposable
    {
        /// <summary>
        /// Native layout: 8 bytes with the interface table pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMrzXmlExportParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMrzXmlExportParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Address-to-wrapper cache holding weak references, shared across all instances of this
        /// class.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<IMrzXmlExportParams>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<IMrzXmlExportParams>>();
        private protected void*[] __OriginalVTables;
        
        private protected bool __ownsNativeInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// The flag travels to and from native code as a short; the bool conversion belongs to the
        /// abstract members, not to these delegates.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteNondeskewedCoordinatesDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutWriteNondeskewedCoordinatesDelegateInstance;
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        public abstract global::GarroNo.IEngine GetApplication();

        public abstract bool GetWriteNondeskewedCoordinates();

        public abstract void PutWriteNondeskewedCoordinates(bool Value);

        internal global::System.IntPtr __Instance { get; private protected set; }

        internal static IMrzXmlExportParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IMrzXmlExportParamsInternal((void*) native, skipVTables, false);
        }

        internal static IMrzXmlExportParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IMrzXmlExportParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Null for zero. A live cached wrapper is reused, and its __AddrefCallsCount is raised
        /// only outside hooks. Any other case builds a new wrapper, raises its count to 1 and
        /// registers it, so the map then points at the new object.
        /// </summary>
        internal static IMrzXmlExportParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            if (NativeToManagedMap.TryGetValue(native, out var result))
            {
                if (result.TryGetTarget(out var value))
                {
                    if (!calledFromHook) ((IMrzXmlExportParams) value).__AddrefCallsCount++;
                    return (IMrzXmlExportParams) value;
                }
            }
            result = null;

            IMrzXmlExportParams ret;
            if (calledFromHook)
                ret = __CreateInstanceFromHook(native, false);
            else
                ret = __CreateInstanceNoHook(native, false);

            ret.__AddrefCallsCount++;
            __RegisterManagedInstance(native, ret);
            return (IMrzXmlExportParams) ret;
        }

        /// <summary>
        /// Overwrites any earlier entry for the same address.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IMrzXmlExportParams @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IMrzXmlExportParams>(@managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var result);
        }

        /// <summary>
        /// Starts at 0 and is raised by __GetOrCreateInstance on creation and on each non-hook
        /// reuse.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        ~IMrzXmlExportParams()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Disposes without any reference-count check, then suppresses the finalizer.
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
            // The getter and setter forward straight to the abstract methods; the wrapper keeps no
            // copy of the value.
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
        /// Hooks ignore Result and Value and return the same fixed code for every call.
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
        /// Two wrappers are equal when both are null or both wrap the same __Instance.
        /// </summary>
        public static bool operator ==(IMrzXmlExportParams obj1, IMrzXmlExportParams obj2)
        {
            if (((object) obj1) == null && ((object) obj2) == null)
                return true;

            if (((object) obj1 == null) != ((object) obj2 == null))
                return false;
                
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IMrzXmlExportParams obj1, IMrzXmlExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
                
            var __obj = obj as IMrzXmlExportParams;
            return __obj != null && __obj == this;
        }

        /// <summary>
        /// Hashes the same __Instance that equality compares, so equal wrappers share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
