/*
 * Wraps one native training result, identified by its address, in an abstract managed class giving
 * access to the trained IModel and its IValidationResult. The Model and ValidationResult
 * properties call their getters on every read. As with the other wrappers, __GetOrCreateInstance
 * first tries a static map from native address to weak reference and otherwise creates, counts and
 * registers a new wrapper. Equality and hashing depend only on the native address.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class ITrainingResult : IDisposable
    {
        /// <summary>
        /// Explicit layout matching the first 8 bytes of the native object, a single pointer at
        /// offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal unsafe struct __Internal
        {
            [FieldOffsetAttribute(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imports a GarroNo export by exported name using Cdecl; takes the target memory
            /// address and returns an IntPtr.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainingResult@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Like the import above, with an additional pointer argument.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainingResult@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// One static map for all threads. A stored weak reference may no longer have a target, so
        /// lookups confirm it with TryGetTarget.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITrainingResult>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITrainingResult>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Native address, the single key for map lookup, equality and hashing.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }
        /// <summary>
        /// Both factories construct the Internal subclass over the pointer and differ only in the
        /// final flag: false here, true for hooks.
        /// </summary>
        internal static ITrainingResult __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new ITrainingResultInternal(native.ToPointer(), skipVTables, false);
        }

        internal static ITrainingResult __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new ITrainingResultInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// A zero address yields null. A cached live wrapper is returned, and its counter rises
        /// only for non-hook callers. Otherwise the wrapper matching calledFromHook is built, its
        /// counter set to 1, and it is stored. Example: a hook lookup that creates the wrapper
        /// leaves the counter at 1, and an ordinary lookup afterwards raises it to 2.
        /// </summary>
        internal static ITrainingResult __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<ITrainingResult> w;
            if (NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out var result))
            {
                if (!calledFromHook)
                  result.__AddrefCallsCount++;
                return result;
            }
            result = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            result.__AddrefCallsCount++;
            // Replaces any entry whose wrapper has been collected.
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, ITrainingResult @managed)
        {
            NativeToManagedMap[native] = new WeakReference<ITrainingResult>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<ITrainingResult> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        /// <summary>
        /// Volatile counter of hand-outs, starting at 0.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// Reached only without a prior Dispose(); false selects the finalizer path.
        /// </summary>
        ~ITrainingResult()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Skips the finalizer once disposal has run explicitly.
            GC.SuppressFinalize(this);
        }

        public abstract IModel GetModel();
        public abstract IValidationResult GetValidationResult();
        /// <summary>
        /// Forwards to GetModel on every read; no value is kept.
        /// </summary>
        public IModel Model
        {
            get
            {
                return GetModel();
            }
        }
        public IValidationResult ValidationResult
        {
            get
            {
                return GetValidationResult();
            }
        }
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetModelDelegateInstance;
        /// <summary>
        /// Returns 0x80004001, which the unchecked cast makes a negative int, without writing
        /// Result; the validation-result hook below does the same.
        /// </summary>
        private static int _GetModelDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetValidationResultDelegateInstance;
        private static int _GetValidationResultDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        /// <summary>
        /// Both null is equal and one null is unequal. Otherwise the native addresses decide.
        /// </summary>
        public static bool operator==(ITrainingResult obj1, ITrainingResult obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            } else if ((object)obj1 == null != ((object)obj2 == null))
            {
                return false;
            }

            return obj1.__Instance == ((ITrainingResult)obj2).__Instance;
        }

        public static bool operator!=(ITrainingResult obj1, ITrainingResult obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A null or another type is unequal; a matching type is compared by native address through
        /// operator==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var __obj = obj as ITrainingResult;
            var __objRef = __obj as ITrainingResult;
            return !(__objRef is null) && this == __objRef;
        }

        /// <summary>
        /// Derived from the native address so equal wrappers hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
