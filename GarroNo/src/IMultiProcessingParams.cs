/*
 * Exposes multiprocessing settings — a mode enum, a process count, a 64-bit core mask and two
 * booleans — as properties that forward each read and write to abstract Get… and Put… methods
 * supplied by a concrete subclass. __GetOrCreateInstance maps a native address to one wrapper
 * through a static map of weak references. Here the count rises only for non-hook requests,
 * whether the wrapper is new or reused. Equality and hashing follow the native address, and every
 * static hook returns one fixed code.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>Interface <b>IMultiProcessingParams</b> provides properties associated with multiprocessing.</para>
    /// <para>See also:
    /// <see cref="IEngine" />
    /// </para>
    /// </summary>
    public unsafe abstract partial class IMultiProcessingParams : IDisposable
    {
        /// <summary>
        /// One pointer at offset 0; Size 8 matches that pointer only where pointers are 8 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMultiProcessingParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMultiProcessingParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;

        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected bool __ownsNativeInstance;

        internal static IMultiProcessingParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false) => new GarroNo.IMultiProcessingParamsInternal((__Internal*) native, skipVTables, hook: false);

        internal static IMultiProcessingParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false) => new GarroNo.IMultiProcessingParamsInternal((__Internal*) native, skipVTables, hook: true);

        /// <summary>
        /// Per-class table of weak references from native address to wrapper; a collected wrapper
        /// leaves an entry that the next lookup for that address replaces.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IMultiProcessingParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IMultiProcessingParams>>();

        /// <summary>
        /// Example: a hook request for unseen address B builds a wrapper and registers it with no
        /// increment. A later non-hook request for B returns that wrapper and adds one. A first
        /// non-hook request for address A builds and registers a wrapper and adds one. A zero
        /// address returns null before any lookup.
        /// </summary>
        internal static IMultiProcessingParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            WeakReference<IMultiProcessingParams> value;
            IMultiProcessingParams managed;
            if (NativeToManagedMap.TryGetValue(native, out value) && value.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;

                return managed;
            }

            if (calledFromHook)
                managed = __CreateInstanceFromHook(native, skipVTables: false);
            else
                managed = __CreateInstanceNoHook(native, skipVTables: false);
            // New wrappers start their count at one unless created from a hook.
            if (!calledFromHook)
                managed.__AddrefCallsCount++;
            // Indexer assignment replaces any dead entry for the same address rather than failing
            // on a duplicate key.
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IMultiProcessingParams @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IMultiProcessingParams>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IMultiProcessingParams> value;
            NativeToManagedMap.TryRemove(this.__Instance, out value);
        }

        protected volatile uint __AddrefCallsCount;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        // The application object.
        public abstract global::GarroNo.IEngine GetApplication();

        // Sets the processors and cores that should process recognition tasks.
        public abstract global::GarroNo.MultiProcessingModeEnum GetMultiProcessingMode();

        /// <summary>
        /// Takes the enum as is; no check here rejects values outside the defined members, since an
        /// enum can hold any underlying integer.
        /// </summary>
        public abstract void PutMultiProcessingMode(global::GarroNo.MultiProcessingModeEnum Value);

        // Specifies the count of processes that OCR EnginE should use for recognition.
        public abstract int GetRecognitionProcessesCount();

        /// <summary>
        /// Neither the RecognitionProcessesCount property nor this call checks the range, so zero
        /// or negative counts reach the subclass unchanged.
        /// </summary>
        public abstract void PutRecognitionProcessesCount(int Value);

        // Specifies the mask of an available processor (or processors) cores that should be used for the recognition.
        public abstract long GetSharedCPUCoresMask();

        /// <summary>
        /// The long travels unchanged as a signed 64-bit value. For example, 5 (binary 101) has
        /// bits 0 and 2 set, and a mask with bit 63 set is a negative long such as long.MinValue,
        /// which passes through like any other value.
        /// </summary>
        public abstract void PutSharedCPUCoresMask(long Value);

        // Specifies whether OCR EnginE should determine the actual CPU cores available for recognition.
        public abstract bool GetUseOnlyPhysicalCPUCores();

        /// <summary>
        /// Independent of SharedCPUCoresMask at this layer; nothing here reconciles the two
        /// settings.
        /// </summary>
        public abstract void PutUseOnlyPhysicalCPUCores(bool Value);

        // Specifies whether OCR EnginE should process an .PDF document in one thread.
        public abstract bool GetProcessPdfInOneThread();

        /// <summary>
        /// Setter for ProcessPdfInOneThread; the bool is forwarded without being stored.
        /// </summary>
        public abstract void PutProcessPdfInOneThread(bool Value);

        /// <summary>
        /// Runs only if Dispose() was never completed, because Dispose() suppresses finalization.
        /// </summary>
        ~IMultiProcessingParams()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public global::GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public global::GarroNo.MultiProcessingModeEnum MultiProcessingMode
        {
            get
            {
                return GetMultiProcessingMode();
            }

            set
            {
                PutMultiProcessingMode(value);
            }
        }

        /// <summary>
        /// Each get calls the subclass again, so two reads can differ if the subclass value changed
        /// between them.
        /// </summary>
        public int RecognitionProcessesCount
        {
            get
            {
                return GetRecognitionProcessesCount();
            }

            set
            {
                PutRecognitionProcessesCount(value);
            }
        }

        public long SharedCPUCoresMask
        {
            get
            {
                return GetSharedCPUCoresMask();
            }

            set
            {
                PutSharedCPUCoresMask(value);
            }
        }

        public bool UseOnlyPhysicalCPUCores
        {
            get
            {
                return GetUseOnlyPhysicalCPUCores();
            }

            set
            {
                PutUseOnlyPhysicalCPUCores(value);
            }
        }

        public bool ProcessPdfInOneThread
        {
            get
            {
                return GetProcessPdfInOneThread();
            }

            set
            {
                PutProcessPdfInOneThread(value);
            }
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_MultiProcessingModeEnumPtr _GetMultiProcessingModeDelegateInstance;

        /// <summary>
        /// The mode arrives as a pointer to the enum itself, not an integer. The hook returns
        /// unchecked((int)0x80004001), or -2147467263 as a signed int, and leaves Result unwritten.
        /// </summary>
        private static unsafe int _GetMultiProcessingModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.MultiProcessingModeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_MultiProcessingModeEnum _PutMultiProcessingModeDelegateInstance;

        private static int _PutMultiProcessingModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.MultiProcessingModeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetRecognitionProcessesCountDelegateInstance;

        /// <summary>
        /// Count readers use a 32-bit int pointer marked I4; as with every hook here, Result is not
        /// written.
        /// </summary>
        private static unsafe int _GetRecognitionProcessesCountDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I4)] int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int _PutRecognitionProcessesCountDelegateInstance;

        private static int _PutRecognitionProcessesCountDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I4)] int Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_longPtr _GetSharedCPUCoresMaskDelegateInstance;

        /// <summary>
        /// Mask readers use a 64-bit long pointer marked I8, so the full mask width crosses intact.
        /// </summary>
        private static unsafe int _GetSharedCPUCoresMaskDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I8)] long* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_long _PutSharedCPUCoresMaskDelegateInstance;

        private static int _PutSharedCPUCoresMaskDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I8)] long Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetUseOnlyPhysicalCPUCoresDelegateInstance;

        /// <summary>
        /// The boolean settings cross as 16-bit shorts marked I2, by pointer here and by value in
        /// the matching writer.
        /// </summary>
        private static unsafe int _GetUseOnlyPhysicalCPUCoresDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_short _PutUseOnlyPhysicalCPUCoresDelegateInstance;

        private static int _PutUseOnlyPhysicalCPUCoresDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetProcessPdfInOneThreadDelegateInstance;

        private static unsafe int _GetProcessPdfInOneThreadDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_short _PutProcessPdfInOneThreadDelegateInstance;

        private static int _PutProcessPdfInOneThreadDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short Value)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Both null is equal and one null is unequal; otherwise the wrappers are equal when their
        /// native addresses match.
        /// </summary>
        public static bool operator==(IMultiProcessingParams obj1, IMultiProcessingParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }
        
        public static bool operator!=(IMultiProcessingParams obj1, IMultiProcessingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            var other = obj as IMultiProcessingParams;
            return other != null && other == this;
        }

        /// <summary>
        /// Hash of the native address, consistent with the address-based equality above.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
