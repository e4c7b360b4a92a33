/*
 * Wraps a native parameter object in an abstract managed class. The class exposes a gap value and
 * a gap unit, and it can copy, save and load its settings by file or by memory. It keeps its own
 * static map from native address to weak wrapper reference. __GetOrCreateInstance reuses a live
 * wrapper or builds an ISortingBlocksParamsInternal, counts the acquisition in __AddrefCallsCount
 * and registers it. Gap and GapMeasurementUnit are thin properties over the abstract Get/Put
 * pairs. Equality and hashing go by native address.
 */
namespace GarroNo
{
    using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
    using __IntPtr = global::System.IntPtr;
    using System = global::System;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class ISortingBlocksParams : System.IDisposable
    {
        /// <summary>
        /// The layout is 8 bytes with a single pointer at offset 0, which fills the size in a
        /// 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// The imports are bound by exact symbol with Cdecl and resolved on first call.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISortingBlocksParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISortingBlocksParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// These fields are private protected, so only derived classes in this assembly can touch
        /// them.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// This map is separate from those of the other wrapper classes, so one address can have
        /// entries here and in another class's map. The weak references leave collection free, and
        /// a collected entry is overwritten on the next lookup.
        /// </summary>
        internal static readonly ConcurrentDictionary<System.IntPtr, System.WeakReference<ISortingBlocksParams>> NativeToManagedMap = new ConcurrentDictionary<System.IntPtr, System.WeakReference<ISortingBlocksParams>>();

        internal static ISortingBlocksParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ISortingBlocksParamsInternal((ISortingBlocksParams.__Internal*) native, skipVTables, calledFromHook:false);
        }

        internal static global::GarroNo.ISortingBlocksParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ISortingBlocksParamsInternal((ISortingBlocksParams.__Internal*) native, skipVTables, calledFromHook:true);
        }

        /// <summary>
        /// Returns null for a zero pointer. Otherwise a live wrapper is returned, and its count
        /// rises only when the call does not come from a hook. On a miss or a collected target, a
        /// new wrapper is built at count 1 and registered. For example, three non-hook calls for
        /// one address yield one wrapper at count 3.
        /// </summary>
        internal static global::GarroNo.ISortingBlocksParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == System.IntPtr.Zero) return null;
            global::System.WeakReference<GarroNo.ISortingBlocksParams> result;
            if (GarroNo.ISortingBlocksParams.NativeToManagedMap.TryGetValue(native, out result))
            {
                global::GarroNo.ISortingBlocksParams target;
                if (result.TryGetTarget(out target))
                {
                    if (!calledFromHook)
                        target.__AddrefCallsCount++;
                    return (GarroNo.ISortingBlocksParams) target;
                }
            }
            var @new = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            @new.__AddrefCallsCount++;

            __RegisterManagedInstance(native, @new);
            return (GarroNo.ISortingBlocksParams) @new;
        }

        internal static void __RegisterManagedInstance(System.IntPtr native, ISortingBlocksParams @managed)
        {
            // Assignment rather than TryAdd lets a stale entry for the address be replaced.
            NativeToManagedMap[native] = new System.WeakReference<ISortingBlocksParams>(@managed);
        }

        /// <summary>
        /// The key removed is this wrapper's __Instance; the native argument does not affect which
        /// entry goes.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<GarroNo.ISortingBlocksParams> result;
            GarroNo.ISortingBlocksParams.NativeToManagedMap.TryRemove(this.__Instance, out result);
        }

        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Runs only if Dispose() was never called.
        /// </summary>
        ~ISortingBlocksParams()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Suppressing finalization after Dispose(true) stops the finalizer from running
        /// Dispose(false) later.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            global::System.GC.SuppressFinalize(this);
        }

        public abstract int GetGap();

        public abstract void PutGap(int Value);

        public abstract GarroNo.GapMeasurementUnitEnum GetGapMeasurementUnit();

        public abstract void PutGapMeasurementUnit(GarroNo.GapMeasurementUnitEnum Value);

        /// <summary>
        /// CopyFrom takes SortingBlocksParams rather than ISortingBlocksParams; its hook receives
        /// the argument as a raw pointer.
        /// </summary>
        public abstract void CopyFrom(GarroNo.SortingBlocksParams From);

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        public abstract GarroNo.IHandle SaveToMemory();

        public abstract void LoadFromMemory(long HGlobal);

        /// <summary>
        /// Both accessors forward to the abstract pair with no range check or caching here.
        /// </summary>
        public int Gap
        {
            get
            {
                return GetGap();
            }

            set
            {
                PutGap(value);
            }
        }

        /// <summary>
        /// The same pass-through applies to the unit, so Gap and its unit are set by separate
        /// calls.
        /// </summary>
        public GarroNo.GapMeasurementUnitEnum GapMeasurementUnit
        {
            get
            {
                return GetGapMeasurementUnit();
            }

            set
            {
                PutGapMeasurementUnit(value);
            }
        }

        /// <summary>
        /// The delegate fields are static, one per member, and shared by every instance.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetGapDelegateInstance;

        /// <summary>
        /// Each hook ignores its arguments and returns 0x80004001, which is -2147467263 as an int.
        /// Getters take a typed Result pointer, and setters take the value directly.
        /// </summary>
        private static unsafe int _GetGapDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int _PutGapDelegateInstance;

        private static int _PutGapDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_GapMeasurementUnitEnumPtr _GetGapMeasurementUnitDelegateInstance;

        private static unsafe int _GetGapMeasurementUnitDelegateHook(global::System.IntPtr __instance, global::GarroNo.GapMeasurementUnitEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_GapMeasurementUnitEnum _PutGapMeasurementUnitDelegateInstance;

        private static int _PutGapMeasurementUnitDelegateHook(global::System.IntPtr __instance, global::GarroNo.GapMeasurementUnitEnum Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        private static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;

        private static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        private static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;

        /// <summary>
        /// The memory value arrives as a 64-bit long in the hook as well.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Null equals only null; otherwise the comparison is by native address, so wrappers over
        /// one address are equal.
        /// </summary>
        public static bool operator==(ISortingBlocksParams obj1, ISortingBlocksParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }
        public static bool operator!=(ISortingBlocksParams obj1, ISortingBlocksParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            // A non-ISortingBlocksParams argument yields null from as, and the method then returns
            // false.
            GarroNo.ISortingBlocksParams __obj = obj as GarroNo.ISortingBlocksParams;
            return __obj != null && this == __obj;
        }

        /// <summary>
        /// Hashing the native address keeps GetHashCode consistent with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return ((__IntPtr) __Instance).GetHashCode();
        }

        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;
    }
}
