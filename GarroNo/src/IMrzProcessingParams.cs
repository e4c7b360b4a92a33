/*
 * Wraps a native object that holds MRZ processing settings: the MRZ format to recognise, the
 * minimum line length needed for text to be returned, and the engine reference. Callers get
 * wrappers from __GetOrCreateInstance, which reuses a live entry from a weak address map or
 * creates and registers an IMrzProcessingParamsInternal. Format and MinMrzLineLength are
 * read-write properties that call the abstract Get and Put methods on every access, while
 * Application is read-only. The static hooks in the native slots only return a fixed code.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The IMrzProcessingParams interface defines properties of the MRZ processing algorithm.</para>
    /// </summary>
    public unsafe abstract partial class IMrzProcessingParams : IDisposable
    {
        /// <summary>
        /// Native layout of 8 bytes: the interface table pointer at offset 0 and nothing else.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMrzProcessingParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMrzProcessingParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Weak map from native address to wrapper, shared by all instances; a collected target
        /// counts as absent.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<IMrzProcessingParams>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<IMrzProcessingParams>>();
        private protected void*[] __OriginalVTables;
        
        private protected bool __ownsNativeInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Format crosses the native boundary as the MrzFormatEnum value and a pointer to it, the
        /// line length as int and int pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_MrzFormatEnumPtr _GetFormatDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_MrzFormatEnum _PutFormatDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetMinMrzLineLengthDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutMinMrzLineLengthDelegateInstance;
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        public abstract global::GarroNo.IEngine GetApplication();

        public abstract global::GarroNo.MrzFormatEnum GetFormat();

        public abstract void PutFormat(global::GarroNo.MrzFormatEnum Value);

        public abstract int GetMinMrzLineLength();

        public abstract void PutMinMrzLineLength(int Value);

        internal global::System.IntPtr __Instance { get; private protected set; }

        internal static IMrzProcessingParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IMrzProcessingParamsInternal((void*) native, skipVTables, false);
        }

        internal static IMrzProcessingParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IMrzProcessingParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Zero gives null. A live cached wrapper is returned, with its count raised only when the
        /// call is not from a hook. Otherwise a new wrapper is built, counted and registered.
        /// Example: a lookup of an address whose wrapper was collected finds a dead weak reference,
        /// builds a fresh wrapper with count 1, and replaces the map entry.
        /// </summary>
        internal static IMrzProcessingParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            if (NativeToManagedMap.TryGetValue(native, out var result))
            {
                if (result.TryGetTarget(out var value))
                {
                    if (!calledFromHook) ((IMrzProcessingParams) value).__AddrefCallsCount++;
                    return (IMrzProcessingParams) value;
                }
            }
            result = null;

            IMrzProcessingParams ret;
            if (calledFromHook)
                ret = __CreateInstanceFromHook(native, false);
            else
                ret = __CreateInstanceNoHook(native, false);

            ret.__AddrefCallsCount++;
            __RegisterManagedInstance(native, ret);
            return (IMrzProcessingParams) ret;
        }

        /// <summary>
        /// Indexer assignment, so the newest wrapper for an address always wins.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IMrzProcessingParams @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IMrzProcessingParams>(@managed);
        }

        /// <summary>
        /// Removes the entry under this wrapper's own __Instance.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var result);
        }

        /// <summary>
        /// Creation and non-hook lookups each add one; hook lookups of an existing wrapper add
        /// nothing.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        ~IMrzProcessingParams()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Runs Dispose(true) and then suppresses the finalizer so the cleanup does not run a
        /// second time from ~IMrzProcessingParams.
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
        /// <para>Machine-readable format type to be used for recognition (passport,
        /// visa, id card).</para>
        /// </summary>
        public global::GarroNo.MrzFormatEnum Format
        {
            get
            {
               return GetFormat();
            }

            // Setting Format calls PutFormat at once; nothing is stored in the wrapper.
            set
            {
                PutFormat(value);
            }
        }

        /// <summary>
        /// <para>Minimum number of MRZ characters per line needed for the entire MRZ
        /// text to be returned.</para>
        /// </summary>
        public int MinMrzLineLength
        {
            // There is no range check on the managed side: any int, including zero or a negative
            // value, is passed unchanged to PutMinMrzLineLength.
            get
            {
               return GetMinMrzLineLength();
            }

            set
            {
                PutMinMrzLineLength(value);
            }
        }

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Each of the five hooks ignores its arguments, writes nothing through Result and returns
        /// the same fixed code.
        /// </summary>
        private static int _GetFormatDelegateHook(global::System.IntPtr __instance, global::GarroNo.MrzFormatEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutFormatDelegateHook(global::System.IntPtr __instance, global::GarroNo.MrzFormatEnum Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetMinMrzLineLengthDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutMinMrzLineLengthDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Equality is by native address: two nulls are equal, null against non-null is not, and
        /// otherwise __Instance decides.
        /// </summary>
        public static bool operator ==(IMrzProcessingParams obj1, IMrzProcessingParams obj2)
        {
            if (((object) obj1) == null && ((object) obj2) == null)
                return true;

            if (((object) obj1 == null) != ((object) obj2 == null))
                return false;
                
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IMrzProcessingParams obj1, IMrzProcessingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
                
            var __obj = obj as IMrzProcessingParams;
            return __obj != null && __obj == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
