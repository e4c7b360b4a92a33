/*
 * Wraps a native trainer object, identified by its address, in an abstract managed class.
 * TrainModel takes ITrainingData and returns ITrainingResults, and the trainer also exposes its
 * training and validation parameter objects. The TrainingParams and ValidationParams properties
 * forward to their getters on each read. Wrappers come from __GetOrCreateInstance, which looks up
 * a static address-to-weak-reference map before creating and registering a new wrapper. Equality
 * and hashing use the native address.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class ITrainer : IDisposable
    {
        /// <summary>
        /// Managed view of the native object header: 8 bytes with a single pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal unsafe struct __Internal
        {
            [FieldOffsetAttribute(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Cdecl imports of two GarroNo exports by name. The first takes only the instance
            /// address, and the second also takes another pointer; both return an IntPtr.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainer@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainer@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Static and concurrent, so every thread sees one table. Values are weak, so an entry can
        /// point at a collected wrapper and must be checked with TryGetTarget.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITrainer>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITrainer>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Address of the native trainer, used for lookup, equality and hashing.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }
        /// <summary>
        /// Constructs the Internal subclass over the pointer. The third argument separates this
        /// path, false, from the hook path, true.
        /// </summary>
        internal static ITrainer __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new ITrainerInternal(native.ToPointer(), skipVTables, false);
        }

        internal static ITrainer __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new ITrainerInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Returns null for a zero address and a live cached wrapper when one exists. A non-hook
        /// caller raises the wrapper's counter on such a hit. A miss, or a collected target,
        /// creates a new wrapper, raises its counter to 1 and stores it. Example: three ordinary
        /// lookups of one address yield one object with a counter of 3.
        /// </summary>
        internal static ITrainer __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<ITrainer> w;
            if (NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out var result))
            {
                if (!calledFromHook)
                  result.__AddrefCallsCount++;
                return result;
            }
            result = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            result.__AddrefCallsCount++;
            // Setting through the indexer replaces a stale entry for the same address.
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, ITrainer @managed)
        {
            NativeToManagedMap[native] = new WeakReference<ITrainer>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<ITrainer> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        /// <summary>
        /// Counts hand-outs: set to 1 on creation and raised on each non-hook cache hit.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// Finalizer, used only when Dispose() was skipped; it passes false for the finalizer path.
        /// </summary>
        ~ITrainer()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Suppressing finalization keeps the disposal path from running again later.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The training data passes in as a wrapper; the ITrainingResults it returns exposes a
        /// count and indexed elements.
        /// </summary>
        public abstract ITrainingResults TrainModel(ITrainingData Objects);
        public abstract TrainingParams GetTrainingParams();
        public abstract ValidationParams GetValidationParams();
        /// <summary>
        /// Calls GetTrainingParams on every read, so each access makes a fresh call.
        /// </summary>
        public TrainingParams TrainingParams
        {
            get
            {
                return GetTrainingParams();
            }
        }
        public ValidationParams ValidationParams
        {
            get
            {
                return GetValidationParams();
            }
        }
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr _TrainModelDelegateInstance;
        /// <summary>
        /// Hooks ignore their inputs, never write Result, and return 0x80004001 as an int, which is
        /// negative because the high bit is set.
        /// </summary>
        private static int _TrainModelDelegateHook(IntPtr __instance, IntPtr Objects, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetTrainingParamsDelegateInstance;
        private static int _GetTrainingParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetValidationParamsDelegateInstance;
        private static int _GetValidationParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        /// <summary>
        /// Null against null is equal and null against non-null is unequal. Two non-null wrappers
        /// are equal when their native addresses match.
        /// </summary>
        public static bool operator==(ITrainer obj1, ITrainer obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            } else if ((object)obj1 == null != ((object)obj2 == null))
            {
                return false;
            }

            return obj1.__Instance == ((ITrainer)obj2).__Instance;
        }

        public static bool operator!=(ITrainer obj1, ITrainer obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Gives false for null or for an object of another type, and otherwise uses operator==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var __obj = obj as ITrainer;
            var __objRef = __obj as ITrainer;
            return !(__objRef is null) && this == __objRef;
        }

        /// <summary>
        /// Consistent with equality because both read __Instance.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
