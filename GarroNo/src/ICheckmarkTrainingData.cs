/*
 * Wraps a native object in an abstract managed class whose concrete subtype is
 * ICheckmarkTrainingDataInternal; the native side is mapped as a single pointer field.
 * __GetOrCreateInstance turns a native address into a wrapper. It looks in the static
 * NativeToManagedMap of weak references, then either reuses a live wrapper or builds one through
 * the two __CreateInstance factories, and it counts each acquisition in __AddrefCallsCount.
 * Equality and hashing go by native address, so two wrappers over one address compare equal. Each
 * static hook method returns a fixed failure code and pairs with a static delegate field shared by
 * all instances.
 */
namespace GarroNo
{
    using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
    using __IntPtr = global::System.IntPtr;
    using System = global::System;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class ICheckmarkTrainingData : System.IDisposable
    {
        /// <summary>
        /// The explicit 8-byte layout holds one pointer-sized field at offset 0, and that field
        /// fills the whole size only in a 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Both imports bind by exact entry-point symbol in the GarroNo library with Cdecl. The
            /// symbol is resolved on first call, so a mismatch shows up then as
            /// EntryPointNotFoundException rather than when the class loads.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICheckmarkTrainingData@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICheckmarkTrainingData@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// private protected makes these three fields reachable only from derived classes in this
        /// assembly.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Entries are keyed by native address and hold weak references, so the map keeps no
        /// wrapper alive. An entry can outlive its collected wrapper, and __GetOrCreateInstance
        /// then overwrites it.
        /// </summary>
        internal static readonly ConcurrentDictionary<System.IntPtr, System.WeakReference<ICheckmarkTrainingData>> NativeToManagedMap = new ConcurrentDictionary<System.IntPtr, System.WeakReference<ICheckmarkTrainingData>>();

        internal static ICheckmarkTrainingData __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICheckmarkTrainingDataInternal((ICheckmarkTrainingData.__Internal*) native, skipVTables, calledFromHook:false);
        }

        internal static global::GarroNo.ICheckmarkTrainingData __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICheckmarkTrainingDataInternal((ICheckmarkTrainingData.__Internal*) native, skipVTables, calledFromHook:true);
        }

        /// <summary>
        /// Returns null for a zero pointer. The first call for an address P builds a wrapper, sets
        /// its count to 1 and registers it. A later call with P returns that same wrapper at count
        /// 2, while a call from a hook returns it still at 2. A freshly built wrapper is counted
        /// even when calledFromHook is true.
        /// </summary>
        internal static global::GarroNo.ICheckmarkTrainingData __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == System.IntPtr.Zero) return null;
            global::System.WeakReference<GarroNo.ICheckmarkTrainingData> result;
            if (GarroNo.ICheckmarkTrainingData.NativeToManagedMap.TryGetValue(native, out result))
            {
                global::GarroNo.ICheckmarkTrainingData target;
                if (result.TryGetTarget(out target))
                {
                    if (!calledFromHook)
                        target.__AddrefCallsCount++;
                    return (GarroNo.ICheckmarkTrainingData) target;
                }
            }
            // This runs when there is no entry or its weak target was collected, and skipVTables
            // keeps its default of false.
            var @new = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            @new.__AddrefCallsCount++;

            // Indexer assignment replaces any stale entry for the same address instead of failing
            // on a duplicate key.
            __RegisterManagedInstance(native, @new);
            return (GarroNo.ICheckmarkTrainingData) @new;
        }

        internal static void __RegisterManagedInstance(System.IntPtr native, ICheckmarkTrainingData @managed)
        {
            NativeToManagedMap[native] = new System.WeakReference<ICheckmarkTrainingData>(@managed);
        }

        /// <summary>
        /// The entry removed is keyed by this wrapper's own __Instance; the native argument plays
        /// no part in the lookup.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<GarroNo.ICheckmarkTrainingData> result;
            GarroNo.ICheckmarkTrainingData.NativeToManagedMap.TryRemove(this.__Instance, out result);
        }

        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Runs only if Dispose() was not called, because Dispose suppresses finalization.
        /// </summary>
        ~ICheckmarkTrainingData()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            global::System.GC.SuppressFinalize(this);
        }

        public abstract GarroNo.IEngine GetApplication();

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        public abstract GarroNo.IHandle SaveToMemory();

        public abstract void LoadFromMemory(long HGlobal);

        public abstract void CopyFrom(GarroNo.ICheckmarkTrainingData From);

        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// As a signed int, 0x80004001 is -2147467263 because the top bit is set. The literal
        /// exceeds int.MaxValue, so the constant cast compiles only inside unchecked. The hook
        /// ignores both arguments.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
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

        private static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Null equals only null, and otherwise the comparison is by native address, so distinct
        /// wrappers over one address are equal.
        /// </summary>
        public static bool operator==(ICheckmarkTrainingData obj1, ICheckmarkTrainingData obj2)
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
        public static bool operator!=(ICheckmarkTrainingData obj1, ICheckmarkTrainingData obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Anything that is not an ICheckmarkTrainingData is unequal, even a wrapper of another
        /// type over the same address.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            GarroNo.ICheckmarkTrainingData __obj = obj as GarroNo.ICheckmarkTrainingData;
            return __obj != null && this == __obj;
        }

        /// <summary>
        /// Hashing the native address keeps GetHashCode consistent with ==, so equal wrappers share
        /// a bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return ((__IntPtr) __Instance).GetHashCode();
        }

        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;
    }
}
