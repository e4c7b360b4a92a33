/*
 * Wraps a native object reached through a raw pointer in an abstract managed class whose parameter
 * getters and setters are left for a subclass to supply. __GetOrCreateInstance looks wrappers up
 * by native address in a static concurrent map of weak references, so repeated lookups of one live
 * address return one wrapper. When no live wrapper exists, it builds an
 * IDocumentProcessingParamsInternal and registers it. Each lookup made outside a hook bumps
 * __AddrefCallsCount. Equality and hashing go by __Instance rather than object identity, and both
 * Dispose and the finalizer route through the Dispose(bool) overload.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IDocumentProcessingParams : global::System.IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// This is the only field of the 8-byte explicit layout: the pointer-sized value at
            /// offset 0 of the native object, so the struct describes nothing beyond that first
            /// pointer.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Imported from the GarroNo native library with the cdecl convention; it takes the
            /// address of the native memory and returns an IntPtr.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDocumentProcessingParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            /// <summary>
            /// Like ctor, but it takes a second native pointer, _0, beside the instance address.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDocumentProcessingParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        /// <summary>
        /// Native address this wrapper stands for. operator==, Equals and GetHashCode compare and
        /// hash this value, and __UnregisterManagedInstance removes the map entry under it. Only
        /// this class and derived classes in the same assembly can set it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
        
        /// <summary>
        /// Static and shared by all threads, this maps native address to wrapper for this class
        /// only. Values are weak references, so an entry does not keep its wrapper alive; once the
        /// wrapper is collected, the lookup in __GetOrCreateInstance fails and a new wrapper
        /// replaces the entry.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<IDocumentProcessingParams>> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<IDocumentProcessingParams>>();
        
        private protected bool __ownsNativeInstance;

        // cached virtual functions overrides callback instances
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _PutPageProcessingParamsDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetPageProcessingParamsDelegateInstance;
        
        /// <summary>
        /// These delegate types carry boolean values across the native boundary as short, while the
        /// public PerformSynthesis property is a bool.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutPerformSynthesisDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetPerformSynthesisDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _PutSynthesisParamsForDocumentDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetSynthesisParamsForDocumentDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _PutSplittingParamsDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetSplittingParamsDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        // cached cloned virtual tables for all derived managed instances
        private static void*[] __ManagedVTables;
        
        // keep native interface functions in memory as long as instance cached
        private static void*[] _Thunks;

        /// <summary>
        /// Every hook in this class ignores its arguments, leaves any result pointer unwritten and
        /// returns the same fixed negative int, so a native caller reaching one gets only that code
        /// back.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _PutPageProcessingParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return -2147467263;
        }
        
        private static int _GetPageProcessingParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _PutPerformSynthesisDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// Result is a raw short pointer that the hook never dereferences, so the caller's storage
        /// keeps whatever it held before.
        /// </summary>
        private static int _GetPerformSynthesisDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }
        
        private static int _PutSynthesisParamsForDocumentDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return -2147467263;
        }
        
        private static int _GetSynthesisParamsForDocumentDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _PutSplittingParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return -2147467263;
        }
        
        private static int _GetSplittingParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// Path arrives as a managed string and is not read.
        /// </summary>
        private static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return -2147467263;
        }
        
        private static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return -2147467263;
        }
        
        private static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return -2147467263;
        }
        
        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return -2147467263;
        }

        /// <summary>
        /// Wraps the raw address in a new IDocumentProcessingParamsInternal without consulting or
        /// updating NativeToManagedMap, and forwards skipVTables unchanged.
        /// </summary>
        internal static global::GarroNo.IDocumentProcessingParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IDocumentProcessingParamsInternal((void*) native, skipVTables);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook, except that a third argument, true, is passed to the
        /// IDocumentProcessingParamsInternal constructor.
        /// </summary>
        internal static global::GarroNo.IDocumentProcessingParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IDocumentProcessingParamsInternal((void*) native, skipVTables, true);
        }
        
        /// <summary>
        /// Returns the one live wrapper for a native address, creating and registering it when
        /// needed. Example: a first call with address A builds a wrapper with count 1 and stores
        /// it. A second plain call returns that same object with count 2. A call with
        /// calledFromHook true then returns it with the count still 2.
        /// </summary>
        internal static global::GarroNo.IDocumentProcessingParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero address maps to null and touches neither the map nor any counter.
            if (native == global::System.IntPtr.Zero)
                return null;
            global::System.WeakReference<IDocumentProcessingParams> w;
            global::GarroNo.IDocumentProcessingParams x;
            // Both steps must succeed: the address must be in the map and its weak reference must
            // still have a target. An entry whose wrapper was collected falls through to creation.
            if (global::GarroNo.IDocumentProcessingParams.NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out x))
            {
                if (!calledFromHook)
                    x.__AddrefCallsCount++;
                return x;
            }
            if (calledFromHook)
                x = global::GarroNo.IDocumentProcessingParams.__CreateInstanceFromHook(native);
            else
                x = global::GarroNo.IDocumentProcessingParams.__CreateInstanceNoHook(native);
            // A newly created wrapper is counted once on both creation paths, including calls from
            // a hook, unlike the reuse branch above.
            x.__AddrefCallsCount++;
            global::GarroNo.IDocumentProcessingParams.__RegisterManagedInstance(native, x);
            return x;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IDocumentProcessingParams managed)
        {
            // Indexer assignment inserts or replaces, so registering an address that already has
            // an entry overwrites it with a weak reference to the new wrapper.
            global::GarroNo.IDocumentProcessingParams.NativeToManagedMap[native] = new global::System.WeakReference<IDocumentProcessingParams>(managed);
        }
        
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<IDocumentProcessingParams> w;
            // Removes the entry keyed by this wrapper's __Instance; if there is none, TryRemove
            // returns false and the map is left unchanged.
            global::GarroNo.IDocumentProcessingParams.NativeToManagedMap.TryRemove(__Instance, out w);
        }

        private protected int __PointerAdjustment;

        /*<><><><><><><><><><><><><><><>CLEANUP STATE FOR EACH IMPLEMENTED CLASS / INTERFACE><><><><><><><><><><><><><><><>*/
        // clone of overriden class method pointers provided in constructor for future restore method
        private protected unsafe void*[] __OriginalVTables;
        
        /// <summary>
        /// Starts at 0 and is incremented by __GetOrCreateInstance each time that method hands this
        /// wrapper out other than from a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /*<><><><><><><><><><><><><><><>CLEANUP STATE FOR EACH IMPLEMENTED CLASS / INTERFACE><><><><><><><><><><><><><><><>*/

        ~IDocumentProcessingParams()
        {
            // Finalizer path: runs Dispose(false) for a wrapper that was never disposed
            // explicitly.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // After the disposing pass, finalization is suppressed so the finalizer does not later
            // run Dispose(false) as well.
            global::System.GC.SuppressFinalize(this);
        }
        
        
        /// <summary>
        /// This property is read-only, and each read calls the abstract GetApplication again, so
        /// nothing is cached in the wrapper.
        /// </summary>
        public global::GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        
        public global::GarroNo.PageProcessingParams PageProcessingParams
        {
            get
            {
                return GetPageProcessingParams();
            }
            set
            {
                PutPageProcessingParams(value);
            }
        }
        
        /// <summary>
        /// The public side is a bool; whatever PutPerformSynthesis and GetPerformSynthesis do with
        /// it is up to the subclass.
        /// </summary>
        public bool PerformSynthesis
        {
            get
            {
                return GetPerformSynthesis();
            }
            set
            {
                PutPerformSynthesis(value);
            }
        }
        
        public global::GarroNo.SynthesisParamsForDocument SynthesisParamsForDocument
        {
            get
            {
                return GetSynthesisParamsForDocument();
            }
            set
            {
                PutSynthesisParamsForDocument(value);
            }
        }
        
        public global::GarroNo.PageSplittingParams SplittingParams
        {
            get
            {
                return GetSplittingParams();
            }
            set
            {
                PutSplittingParams(value);
            }
        }


        /// <summary>
        /// Equality here is by native address: two nulls are equal, exactly one null is unequal,
        /// and otherwise the __Instance values decide. The casts to object keep the null checks
        /// from recursing into this operator.
        /// </summary>
        public static bool operator==(IDocumentProcessingParams obj1, IDocumentProcessingParams obj2) {
            if ((object) obj1 == null && (object) obj2 == null) {
                return true;
            }
            // This is true when exactly one operand is null, because the case where both are null
            // has already returned.
            if (!((object) obj1 == null == ((object) obj2 == null)))  {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IDocumentProcessingParams obj1, IDocumentProcessingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) {
                return false;
            }

            var instance = obj as IDocumentProcessingParams;
            // An obj of another type becomes null through as, which gives false. Two distinct
            // wrappers over the same address are equal.
            return instance != (IDocumentProcessingParams) null && this == instance;
        }

        public override int GetHashCode()
        {
            // Hashes the same value that operator== compares, so equal wrappers hash alike and
            // behave consistently as dictionary keys.
            return __Instance.GetHashCode();
        }
        
        /// <summary>
        /// The public properties above forward to these abstract accessors, and a concrete subclass
        /// supplies each one.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();
        public abstract void PutPageProcessingParams(global::GarroNo.PageProcessingParams Value);
        public abstract global::GarroNo.PageProcessingParams GetPageProcessingParams();
        public abstract void PutPerformSynthesis(bool Value);
        public abstract bool GetPerformSynthesis();
        public abstract void PutSynthesisParamsForDocument(global::GarroNo.SynthesisParamsForDocument Value);
        public abstract global::GarroNo.SynthesisParamsForDocument GetSynthesisParamsForDocument();
        public abstract void PutSplittingParams(global::GarroNo.PageSplittingParams Value);
        public abstract global::GarroNo.PageSplittingParams GetSplittingParams();
        public abstract void SaveToFile(string Path);
        public abstract void LoadFromFile(string Path);
        public abstract global::GarroNo.IHandle SaveToMemory();
        public abstract void LoadFromMemory(long HGlobal);
        public abstract void CopyFrom(global::GarroNo.DocumentProcessingParams From);
    }
}
