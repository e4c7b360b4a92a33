/*
 * Declares a batch-processing interface that managed code implements. It covers starting a run
 * over an image source with an optional callback and parameter objects, queuing pages, fetching
 * the next processed page, and getting or setting a page flushing policy. The Application and
 * PageFlushingPolicy properties forward to the abstract get and put methods. Wrappers are found or
 * created through a weak map from native pointer to wrapper, and equality follows the native
 * pointer. Each native-facing hook returns the same negative code without calling a managed
 * method, and Dispose runs without checking for native references.
 */
namespace GarroNo
{
    using global::System;
    using global::System.Runtime.InteropServices;
    using global::System.Security;

    public unsafe abstract partial class IBatchProcessor : IDisposable
    {
        /// <summary>
        /// The layout is 8 bytes with the vtable pointer at offset 0 and no other native fields.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBatchProcessor@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBatchProcessor@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Native address behind this wrapper. It is the map key and the sole input to ==, Equals
        /// and GetHashCode.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Entries are weak references, so a wrapper can be collected while its entry remains.
        /// __GetOrCreateInstance handles this by checking TryGetTarget and building a new wrapper
        /// when the target is gone.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IBatchProcessor>>
            NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IBatchProcessor>>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Both factories build an IBatchProcessorInternal over an existing pointer. They differ
        /// only in the final argument, which records whether a hook made the request.
        /// </summary>
        internal static GarroNo.IBatchProcessor __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IBatchProcessorInternal(native.ToPointer(), skipVTables, false);
        }
        internal static GarroNo.IBatchProcessor __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IBatchProcessorInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// A zero pointer gives null. A live registered wrapper is returned and counted unless
        /// calledFromHook is true; otherwise a new wrapper is created, counted once and registered.
        /// Example: two managed lookups of the same pointer return one object whose
        /// __AddrefCallsCount ends at 2.
        /// </summary>
        internal static GarroNo.IBatchProcessor __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<GarroNo.IBatchProcessor> result;
            GarroNo.IBatchProcessor managed;
            if (GarroNo.IBatchProcessor.NativeToManagedMap.TryGetValue(native, out result) &&
                result.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            managed.__AddrefCallsCount++;
            // Assigning through the indexer replaces a stale entry for the same pointer instead of
            // failing on a duplicate key.
            GarroNo.IBatchProcessor.__RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, GarroNo.IBatchProcessor managed)
        {
            GarroNo.IBatchProcessor.NativeToManagedMap[native] = new WeakReference<GarroNo.IBatchProcessor>(managed);
        }

        /// <summary>
        /// Drops the weak entry stored under this wrapper's __Instance, so later lookups of that
        /// address build a new wrapper.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<GarroNo.IBatchProcessor> result;
            GarroNo.IBatchProcessor.NativeToManagedMap.TryRemove(__Instance, out result);
        }

        public abstract GarroNo.IEngine GetApplication();

        public abstract GarroNo.CRPage GetNextProcessedPage();

        public abstract void ProcessPageAsync(GarroNo.CRPage Page, GarroNo.PageProcessingParams Params, GarroNo.QueuePushingModeEnum Mode);

        /// <summary>
        /// Only ImageSource has no default; the callback and the three parameter objects default to
        /// null.
        /// </summary>
        public abstract void Start(GarroNo.IImageSource ImageSource, GarroNo.IAsyncProcessingCallback ProcessingCallback = null, GarroNo.PrepareImageMode OpeningParams = null, GarroNo.PageProcessingParams ProcessingParams = null, GarroNo.PageSplittingParams PageSplittingParams = null);

        public abstract GarroNo.PageFlushingPolicyEnum GetPageFlushingPolicy();

        public abstract void PutPageFlushingPolicy(GarroNo.PageFlushingPolicyEnum Value);

        protected volatile uint __AddrefCallsCount;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        ~IBatchProcessor()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Unlike the callback and image source wrappers, this Dispose has no external-reference
        /// check. It always runs Dispose(true) and then suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The properties cache nothing: each access calls the abstract method, so a derived
        /// class's getter runs every time.
        /// </summary>
        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public GarroNo.PageFlushingPolicyEnum PageFlushingPolicy
        {
            get
            {
                return GetPageFlushingPolicy();
            }
            set
            {
                PutPageFlushingPolicy(value);
            }
        }

        /// <summary>
        /// Each native-facing hook in this class ignores its arguments and returns the same
        /// negative code. No managed method runs, and Result is left unwritten.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetNextProcessedPageDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetNextProcessedPageDelegateInstance;

        private static int _ProcessPageAsyncDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Page, global::System.IntPtr Params, GarroNo.QueuePushingModeEnum Mode)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_GarroNo_QueuePushingModeEnum _ProcessPageAsyncDelegateInstance;

        private static int _StartDelegateHook(global::System.IntPtr __instance, global::System.IntPtr ImageSource, global::System.IntPtr ProcessingCallback, global::System.IntPtr OpeningParams, global::System.IntPtr ProcessingParams, global::System.IntPtr PageSplittingParams)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr _StartDelegateInstance;

        /// <summary>
        /// Result is a typed pointer here, but it is likewise left untouched.
        /// </summary>
        private static int _GetPageFlushingPolicyDelegateHook(global::System.IntPtr __instance, GarroNo.PageFlushingPolicyEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_PageFlushingPolicyEnumPtr _GetPageFlushingPolicyDelegateInstance;

        private static int _PutPageFlushingPolicyDelegateHook(global::System.IntPtr __instance, GarroNo.PageFlushingPolicyEnum Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_PageFlushingPolicyEnum _PutPageFlushingPolicyDelegateInstance;

        /// <summary>
        /// ReferenceEquals keeps the null checks from recursing into this operator. Wrappers over
        /// the same native address compare equal even as separate objects.
        /// </summary>
        public static bool operator==(IBatchProcessor obj1, IBatchProcessor obj2) {
            if (ReferenceEquals(obj1, null))
                return ReferenceEquals(obj2, null);
            if (ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IBatchProcessor obj1, IBatchProcessor obj2) {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A null argument or a non-IBatchProcessor argument gives false; otherwise equality falls
        /// to the native address through ==.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null)
                return false;

            var item = obj as IBatchProcessor;
            return !ReferenceEquals(item, null) && this == item;
        }

        /// <summary>
        /// Uses the native address so the hash agrees with ==.
        /// </summary>
        public override int GetHashCode() {
            return __Instance.GetHashCode();
        }
    }
}
