/*
 * Wraps a native object by raw pointer in an abstract managed class. Its boolean
 * AutodetectInversion and its SkewCorrectionMode enum are properties over abstract Get/Put
 * methods. Wrappers are reused per native address through a static concurrent map of weak
 * references, and an ITextBlockAnalysisParamsInternal is created and registered when none is
 * alive. __GetOrCreateInstance increments __AddrefCallsCount on every non-hook lookup. Wrappers
 * compare and hash by __Instance, and disposal runs through Dispose(bool) from either Dispose() or
 * the finalizer.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class ITextBlockAnalysisParams : global::System.IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The 8-byte explicit layout holds just this pointer at offset 0.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITextBlockAnalysisParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITextBlockAnalysisParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        /// <summary>
        /// Native address of the wrapped object, used by operator==, GetHashCode and
        /// __UnregisterManagedInstance.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
        
        /// <summary>
        /// One static address-to-wrapper map for this class, shared across threads. Because its
        /// values are weak references, a listed wrapper can still be collected.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<ITextBlockAnalysisParams>> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<ITextBlockAnalysisParams>>();
        
        private protected bool __ownsNativeInstance;

        // cached virtual functions overrides callback instances
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        /// <summary>
        /// AutodetectInversion is a short in the delegate types and a bool in the public property.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetAutodetectInversionDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutAutodetectInversionDelegateInstance;
        
        /// <summary>
        /// SkewCorrectionMode is passed by pointer for the get and by value for the put.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_SkewCorrectionModeEnumPtr _GetSkewCorrectionModeDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_SkewCorrectionModeEnum _PutSkewCorrectionModeDelegateInstance;

        // cached cloned virtual tables for all derived managed instances
        private static void*[] __ManagedVTables;
        
        // keep native interface functions in memory as long as instance cached
        private static void*[] _Thunks;

        /// <summary>
        /// Every hook in this class returns the same fixed negative int and ignores its arguments.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// The short result pointer is left unwritten.
        /// </summary>
        private static int _GetAutodetectInversionDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }
        
        private static int _PutAutodetectInversionDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// The enum result pointer is never dereferenced.
        /// </summary>
        private static int _GetSkewCorrectionModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.SkewCorrectionModeEnum* Result)
        {
            return -2147467263;
        }
        
        private static int _PutSkewCorrectionModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.SkewCorrectionModeEnum Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// Builds an ITextBlockAnalysisParamsInternal for the address without touching the map.
        /// </summary>
        internal static global::GarroNo.ITextBlockAnalysisParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ITextBlockAnalysisParamsInternal((void*) native, skipVTables);
        }

        /// <summary>
        /// Differs from __CreateInstanceNoHook only by the extra true passed to the constructor.
        /// </summary>
        internal static global::GarroNo.ITextBlockAnalysisParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ITextBlockAnalysisParamsInternal((void*) native, skipVTables, true);
        }
        
        /// <summary>
        /// Example: for an unknown address D, a plain call creates, counts to 1 and registers a
        /// wrapper. A hook call then returns it at 1, and another plain call returns it at 2. A
        /// zero address returns null.
        /// </summary>
        internal static global::GarroNo.ITextBlockAnalysisParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            global::System.WeakReference<ITextBlockAnalysisParams> w;
            global::GarroNo.ITextBlockAnalysisParams x;
            if (global::GarroNo.ITextBlockAnalysisParams.NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out x))
            {
                // Reuse through a hook leaves the count as it is.
                if (!calledFromHook)
                    x.__AddrefCallsCount++;
                return x;
            }
            if (calledFromHook)
                x = global::GarroNo.ITextBlockAnalysisParams.__CreateInstanceFromHook(native);
            else
                x = global::GarroNo.ITextBlockAnalysisParams.__CreateInstanceNoHook(native);
            // Creation always adds one count, even from a hook.
            x.__AddrefCallsCount++;
            global::GarroNo.ITextBlockAnalysisParams.__RegisterManagedInstance(native, x);
            return x;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.ITextBlockAnalysisParams managed)
        {
            // Replaces any prior entry for the address with a weak reference to managed.
            global::GarroNo.ITextBlockAnalysisParams.NativeToManagedMap[native] = new global::System.WeakReference<ITextBlockAnalysisParams>(managed);
        }
        
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<ITextBlockAnalysisParams> w;
            // Removal is keyed by __Instance, and an absent key is ignored.
            global::GarroNo.ITextBlockAnalysisParams.NativeToManagedMap.TryRemove(__Instance, out w);
        }

        private protected int __PointerAdjustment;

        /*<><><><><><><><><><><><><><><>CLEANUP STATE FOR EACH IMPLEMENTED CLASS / INTERFACE><><><><><><><><><><><><><><><>*/
        // clone of overriden class method pointers provided in constructor for future restore method
        private protected unsafe void*[] __OriginalVTables;
        
        /// <summary>
        /// Counts non-hook handouts from __GetOrCreateInstance, plus one at creation.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /*<><><><><><><><><><><><><><><>CLEANUP STATE FOR EACH IMPLEMENTED CLASS / INTERFACE><><><><><><><><><><><><><><><>*/

        ~ITextBlockAnalysisParams()
        {
            // Runs Dispose(false) only when Dispose() was never called.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Suppressing finalization here stops a later Dispose(false).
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
        /// The property stores nothing; each access reaches GetAutodetectInversion or
        /// PutAutodetectInversion.
        /// </summary>
        public bool AutodetectInversion
        {
            get
            {
                return GetAutodetectInversion();
            }
            set
            {
                PutAutodetectInversion(value);
            }
        }
        
        /// <summary>
        /// The value passes to PutSkewCorrectionMode unchecked, so any enum value, defined or not,
        /// reaches the subclass.
        /// </summary>
        public global::GarroNo.SkewCorrectionModeEnum SkewCorrectionMode
        {
            get
            {
                return GetSkewCorrectionMode();
            }
            set
            {
                PutSkewCorrectionMode(value);
            }
        }


        /// <summary>
        /// Equality by native address: both null is true, exactly one null is false, and otherwise
        /// the __Instance values decide. The casts to object avoid recursing into this operator.
        /// </summary>
        public static bool operator==(ITextBlockAnalysisParams obj1, ITextBlockAnalysisParams obj2) {
            if ((object) obj1 == null && (object) obj2 == null) {
                return true;
            }
            if (!((object) obj1 == null == ((object) obj2 == null)))  {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ITextBlockAnalysisParams obj1, ITextBlockAnalysisParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) {
                return false;
            }

            var instance = obj as ITextBlockAnalysisParams;
            // This is false for null or a non-matching type; otherwise two wrappers sharing an
            // address are equal.
            return instance != (ITextBlockAnalysisParams) null && this == instance;
        }

        public override int GetHashCode()
        {
            // Hashes __Instance, which keeps it consistent with Equals.
            return __Instance.GetHashCode();
        }
        
        /// <summary>
        /// A concrete subclass implements these accessors, and the properties above forward to
        /// them.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();
        public abstract bool GetAutodetectInversion();
        public abstract void PutAutodetectInversion(bool Value);
        public abstract global::GarroNo.SkewCorrectionModeEnum GetSkewCorrectionMode();
        public abstract void PutSkewCorrectionMode(global::GarroNo.SkewCorrectionModeEnum Value);
    }
}
