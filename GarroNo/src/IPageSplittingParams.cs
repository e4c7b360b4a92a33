/*
 * Wraps a native object by raw pointer in an abstract managed class with a read-only Application
 * and a settable SplitType, both forwarding to abstract methods. __GetOrCreateInstance returns the
 * live wrapper for a native address from a static concurrent map of weak references. When none is
 * alive, it creates and registers an IPageSplittingParamsInternal. __AddrefCallsCount rises on
 * each non-hook lookup, and equality and hashing use __Instance.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IPageSplittingParams : global::System.IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// This one pointer at offset 0 is the whole 8-byte explicit layout.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPageSplittingParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPageSplittingParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        /// <summary>
        /// Native address of the wrapped object, which equality, hashing and map removal all go by.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
        
        /// <summary>
        /// Static map from native address to a weak reference to the wrapper. It is separate from
        /// the maps of the other wrapper classes and shared by all threads.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<IPageSplittingParams>> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<IPageSplittingParams>>();
        
        private protected bool __ownsNativeInstance;

        // cached virtual functions overrides callback instances
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        /// <summary>
        /// The enum crosses by value for the put and through an enum pointer for the get.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_PageSplitTypeEnum _PutSplitTypeDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_PageSplitTypeEnumPtr _GetSplitTypeDelegateInstance;

        // cached cloned virtual tables for all derived managed instances
        private static void*[] __ManagedVTables;
        
        // keep native interface functions in memory as long as instance cached
        private static void*[] _Thunks;

        /// <summary>
        /// The hooks return a fixed negative int and ignore their arguments.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _PutSplitTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.PageSplitTypeEnum Value)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// The enum pointer Result is never written through.
        /// </summary>
        private static int _GetSplitTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.PageSplitTypeEnum* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// Creates an IPageSplittingParamsInternal over the address without registering it.
        /// </summary>
        internal static global::GarroNo.IPageSplittingParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPageSplittingParamsInternal((void*) native, skipVTables);
        }

        internal static global::GarroNo.IPageSplittingParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPageSplittingParamsInternal((void*) native, skipVTables, true);
        }
        
        /// <summary>
        /// Example: a plain call with unknown address C creates, counts to 1 and registers a
        /// wrapper. A second plain call returns the same wrapper at count 2, while zero returns
        /// null.
        /// </summary>
        internal static global::GarroNo.IPageSplittingParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            global::System.WeakReference<IPageSplittingParams> w;
            global::GarroNo.IPageSplittingParams x;
            // A collected wrapper fails TryGetTarget, so a replacement is built below.
            if (global::GarroNo.IPageSplittingParams.NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out x))
            {
                if (!calledFromHook)
                    x.__AddrefCallsCount++;
                return x;
            }
            if (calledFromHook)
                x = global::GarroNo.IPageSplittingParams.__CreateInstanceFromHook(native);
            else
                x = global::GarroNo.IPageSplittingParams.__CreateInstanceNoHook(native);
            // New wrappers are counted once, whether or not the call came from a hook.
            x.__AddrefCallsCount++;
            global::GarroNo.IPageSplittingParams.__RegisterManagedInstance(native, x);
            return x;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IPageSplittingParams managed)
        {
            // Inserting with the indexer replaces any stale entry for the address.
            global::GarroNo.IPageSplittingParams.NativeToManagedMap[native] = new global::System.WeakReference<IPageSplittingParams>(managed);
        }
        
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<IPageSplittingParams> w;
            // Removal goes by __Instance, and a missing key changes nothing.
            global::GarroNo.IPageSplittingParams.NativeToManagedMap.TryRemove(__Instance, out w);
        }

        private protected int __PointerAdjustment;

        /*<><><><><><><><><><><><><><><>CLEANUP STATE FOR EACH IMPLEMENTED CLASS / INTERFACE><><><><><><><><><><><><><><><>*/
        // clone of overriden class method pointers provided in constructor for future restore method
        private protected unsafe void*[] __OriginalVTables;
        
        protected volatile uint __AddrefCallsCount = 0;

        /*<><><><><><><><><><><><><><><>CLEANUP STATE FOR EACH IMPLEMENTED CLASS / INTERFACE><><><><><><><><><><><><><><><>*/

        ~IPageSplittingParams()
        {
            // This only runs when finalization was not suppressed by Dispose().
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Stops the finalizer from disposing a second time.
            global::System.GC.SuppressFinalize(this);
        }
        
        
        public global::GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        
        /// <summary>
        /// This property has no storage of its own; every get and set reaches the subclass's
        /// GetSplitType or PutSplitType.
        /// </summary>
        public global::GarroNo.PageSplitTypeEnum SplitType
        {
            get
            {
                return GetSplitType();
            }
            set
            {
                PutSplitType(value);
            }
        }


        /// <summary>
        /// Compares the native addresses of two wrappers. Null with null is true and null with
        /// non-null is false, and the object casts prevent recursion into this operator.
        /// </summary>
        public static bool operator==(IPageSplittingParams obj1, IPageSplittingParams obj2) {
            if ((object) obj1 == null && (object) obj2 == null) {
                return true;
            }
            if (!((object) obj1 == null == ((object) obj2 == null)))  {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IPageSplittingParams obj1, IPageSplittingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) {
                return false;
            }

            var instance = obj as IPageSplittingParams;
            // This is false for null or for another type, and otherwise the addresses are
            // compared.
            return instance != (IPageSplittingParams) null && this == instance;
        }

        public override int GetHashCode()
        {
            // Matches operator== by hashing __Instance.
            return __Instance.GetHashCode();
        }
        
        /// <summary>
        /// A subclass supplies these three accessors, which the properties above forward to.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();
        public abstract void PutSplitType(global::GarroNo.PageSplitTypeEnum Value);
        public abstract global::GarroNo.PageSplitTypeEnum GetSplitType();
    }
}
