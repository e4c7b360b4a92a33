/*
 * Wraps a native object by raw pointer in an abstract managed class, exposing integer limits, four
 * margins and two boolean switches as properties over abstract Get/Put pairs. Wrappers are found
 * or created by native address through a static concurrent map of weak references. That map makes
 * one live wrapper per address, and a new IEmptyPageDetectionParamsInternal is built and
 * registered when none is alive. Outside hooks, each lookup adds one to __AddrefCallsCount.
 * Equality and hashing follow __Instance, and disposal, whether explicit or by finalizer, goes
 * through Dispose(bool).
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IEmptyPageDetectionParams : global::System.IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The single field at offset 0 fills the whole 8-byte explicit layout, holding the
            /// native object's first pointer-sized value.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// A cdecl import from the GarroNo native library that takes the native instance
            /// address and returns an IntPtr.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IEmptyPageDetectionParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            /// <summary>
            /// Takes a second native pointer, _0, in addition to the instance address.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IEmptyPageDetectionParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        /// <summary>
        /// The native address behind this wrapper. It is the value compared by operator==, hashed
        /// by GetHashCode and used as the key when __UnregisterManagedInstance removes an entry. It
        /// can be set only within this class hierarchy in the assembly.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
        
        /// <summary>
        /// A single static map per class, shared across threads, from native address to wrapper.
        /// The weak references let a wrapper be collected while still listed; after that, its entry
        /// no longer resolves and is overwritten on the next lookup of that address.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<IEmptyPageDetectionParams>> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<IEmptyPageDetectionParams>>();
        
        private protected bool __ownsNativeInstance;

        // cached virtual functions overrides callback instances
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        /// <summary>
        /// Getter delegate types take an int pointer for the result, and setter types take the int
        /// by value.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetMaxBlackPercentageDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutMaxBlackPercentageDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetMaxAlphabetLettersDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutMaxAlphabetLettersDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetMaxTextObjectsDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutMaxTextObjectsDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetLeftMarginDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutLeftMarginDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetTopMarginDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutTopMarginDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetRightMarginDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutRightMarginDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetBottomMarginDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutBottomMarginDelegateInstance;
        
        /// <summary>
        /// In these delegate types, the boolean properties NeedCheckBarcodes and UseMargins travel
        /// as short, not bool.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetNeedCheckBarcodesDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutNeedCheckBarcodesDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetUseMarginsDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutUseMarginsDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        
        /// <summary>
        /// The HGlobal value crosses as a 64-bit long, matching the public LoadFromMemory
        /// signature.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        // cached cloned virtual tables for all derived managed instances
        private static void*[] __ManagedVTables;
        
        // keep native interface functions in memory as long as instance cached
        private static void*[] _Thunks;

        /// <summary>
        /// Each hook in this class returns one fixed negative int, ignoring every argument, so no
        /// call through a hook reads or changes any state.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// The int pointer Result is never written, so a native caller sees its own buffer
        /// unchanged.
        /// </summary>
        private static int _GetMaxBlackPercentageDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// Value is discarded: a put through this hook stores nothing.
        /// </summary>
        private static int _PutMaxBlackPercentageDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }
        
        private static int _GetMaxAlphabetLettersDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        private static int _PutMaxAlphabetLettersDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }
        
        private static int _GetMaxTextObjectsDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        private static int _PutMaxTextObjectsDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }
        
        private static int _GetLeftMarginDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        private static int _PutLeftMarginDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }
        
        private static int _GetTopMarginDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        private static int _PutTopMarginDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }
        
        private static int _GetRightMarginDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        private static int _PutRightMarginDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }
        
        private static int _GetBottomMarginDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        private static int _PutBottomMarginDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// The short pointer is left untouched here, as with the int getters above.
        /// </summary>
        private static int _GetNeedCheckBarcodesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }
        
        private static int _PutNeedCheckBarcodesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }
        
        private static int _GetUseMarginsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }
        
        private static int _PutUseMarginsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// Path is received as a managed string and ignored.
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
        
        /// <summary>
        /// HGlobal is received and not used.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return -2147467263;
        }
        
        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return -2147467263;
        }

        /// <summary>
        /// Builds a new IEmptyPageDetectionParamsInternal over the raw address, passing skipVTables
        /// through. The map is neither read nor written here.
        /// </summary>
        internal static global::GarroNo.IEmptyPageDetectionParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IEmptyPageDetectionParamsInternal((void*) native, skipVTables);
        }

        /// <summary>
        /// Identical to __CreateInstanceNoHook apart from the extra true argument given to the
        /// IEmptyPageDetectionParamsInternal constructor.
        /// </summary>
        internal static global::GarroNo.IEmptyPageDetectionParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IEmptyPageDetectionParamsInternal((void*) native, skipVTables, true);
        }
        
        /// <summary>
        /// Finds the live wrapper for native, or creates, counts and registers one. Example: when
        /// address B is unknown, a call from a hook creates a wrapper with count 1. A later plain
        /// call finds it and raises the count to 2, and a further hook call returns it at 2.
        /// </summary>
        internal static global::GarroNo.IEmptyPageDetectionParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // The null check comes first, so a zero address never creates a wrapper or a map
            // entry.
            if (native == global::System.IntPtr.Zero)
                return null;
            global::System.WeakReference<IEmptyPageDetectionParams> w;
            global::GarroNo.IEmptyPageDetectionParams x;
            if (global::GarroNo.IEmptyPageDetectionParams.NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out x))
            {
                // A reused wrapper is counted only for calls outside a hook.
                if (!calledFromHook)
                    x.__AddrefCallsCount++;
                return x;
            }
            if (calledFromHook)
                x = global::GarroNo.IEmptyPageDetectionParams.__CreateInstanceFromHook(native);
            else
                x = global::GarroNo.IEmptyPageDetectionParams.__CreateInstanceNoHook(native);
            // A fresh wrapper gets its first count whichever creation path built it.
            x.__AddrefCallsCount++;
            global::GarroNo.IEmptyPageDetectionParams.__RegisterManagedInstance(native, x);
            return x;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IEmptyPageDetectionParams managed)
        {
            // The indexer overwrites any existing entry for the address, including one whose
            // wrapper has been collected.
            global::GarroNo.IEmptyPageDetectionParams.NativeToManagedMap[native] = new global::System.WeakReference<IEmptyPageDetectionParams>(managed);
        }
        
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<IEmptyPageDetectionParams> w;
            // Looks up by this object's __Instance, and a missing key leaves the map as it was.
            global::GarroNo.IEmptyPageDetectionParams.NativeToManagedMap.TryRemove(__Instance, out w);
        }

        private protected int __PointerAdjustment;

        /*<><><><><><><><><><><><><><><>CLEANUP STATE FOR EACH IMPLEMENTED CLASS / INTERFACE><><><><><><><><><><><><><><><>*/
        // clone of overriden class method pointers provided in constructor for future restore method
        private protected unsafe void*[] __OriginalVTables;
        
        /// <summary>
        /// Counter starting at 0 that __GetOrCreateInstance raises as described there. It is
        /// declared volatile, so reads of it are not cached.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /*<><><><><><><><><><><><><><><>CLEANUP STATE FOR EACH IMPLEMENTED CLASS / INTERFACE><><><><><><><><><><><><><><><>*/

        ~IEmptyPageDetectionParams()
        {
            // This runs only if Dispose() was not called first, because Dispose() suppresses
            // finalization.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // This keeps the finalizer from calling Dispose(false) after an explicit dispose.
            global::System.GC.SuppressFinalize(this);
        }
        
        
        /// <summary>
        /// Each read of this property calls GetApplication afresh.
        /// </summary>
        public global::GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        
        /// <summary>
        /// The integer properties do no range checks of their own. A value such as -5 set on
        /// MaxBlackPercentage goes straight to PutMaxBlackPercentage, and any limit is enforced
        /// there or not at all.
        /// </summary>
        public int MaxBlackPercentage
        {
            get
            {
                return GetMaxBlackPercentage();
            }
            set
            {
                PutMaxBlackPercentage(value);
            }
        }
        
        public int MaxAlphabetLetters
        {
            get
            {
                return GetMaxAlphabetLetters();
            }
            set
            {
                PutMaxAlphabetLetters(value);
            }
        }
        
        public int MaxTextObjects
        {
            get
            {
                return GetMaxTextObjects();
            }
            set
            {
                PutMaxTextObjects(value);
            }
        }
        
        /// <summary>
        /// The four margin properties each pair with their own Get/Put method; UseMargins is a
        /// separate property and is not consulted by these accessors.
        /// </summary>
        public int LeftMargin
        {
            get
            {
                return GetLeftMargin();
            }
            set
            {
                PutLeftMargin(value);
            }
        }
        
        public int TopMargin
        {
            get
            {
                return GetTopMargin();
            }
            set
            {
                PutTopMargin(value);
            }
        }
        
        public int RightMargin
        {
            get
            {
                return GetRightMargin();
            }
            set
            {
                PutRightMargin(value);
            }
        }
        
        public int BottomMargin
        {
            get
            {
                return GetBottomMargin();
            }
            set
            {
                PutBottomMargin(value);
            }
        }
        
        /// <summary>
        /// This and UseMargins are bool here, although their hook delegate types use short.
        /// </summary>
        public bool NeedCheckBarcodes
        {
            get
            {
                return GetNeedCheckBarcodes();
            }
            set
            {
                PutNeedCheckBarcodes(value);
            }
        }
        
        public bool UseMargins
        {
            get
            {
                return GetUseMargins();
            }
            set
            {
                PutUseMargins(value);
            }
        }


        /// <summary>
        /// Wrappers compare by native address. Both null gives true, one null gives false, and
        /// otherwise the __Instance values are compared. The object casts avoid re-entering this
        /// operator.
        /// </summary>
        public static bool operator==(IEmptyPageDetectionParams obj1, IEmptyPageDetectionParams obj2) {
            if ((object) obj1 == null && (object) obj2 == null) {
                return true;
            }
            // At this point at least one operand is non-null, so a mismatch in nullness means
            // exactly one of them is null.
            if (!((object) obj1 == null == ((object) obj2 == null)))  {
                return false;
            }

            // Distinct wrapper objects over the same address compare equal here.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IEmptyPageDetectionParams obj1, IEmptyPageDetectionParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) {
                return false;
            }

            var instance = obj as IEmptyPageDetectionParams;
            // A non-matching type turns into null via as and yields false; a matching one defers
            // to operator==.
            return instance != (IEmptyPageDetectionParams) null && this == instance;
        }

        public override int GetHashCode()
        {
            // Consistent with operator==, because both use __Instance.
            return __Instance.GetHashCode();
        }
        
        /// <summary>
        /// The abstract members below back every public property in this class; the class itself
        /// holds no parameter values.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();
        public abstract int GetMaxBlackPercentage();
        public abstract void PutMaxBlackPercentage(int Value);
        public abstract int GetMaxAlphabetLetters();
        public abstract void PutMaxAlphabetLetters(int Value);
        public abstract int GetMaxTextObjects();
        public abstract void PutMaxTextObjects(int Value);
        public abstract int GetLeftMargin();
        public abstract void PutLeftMargin(int Value);
        public abstract int GetTopMargin();
        public abstract void PutTopMargin(int Value);
        public abstract int GetRightMargin();
        public abstract void PutRightMargin(int Value);
        public abstract int GetBottomMargin();
        public abstract void PutBottomMargin(int Value);
        public abstract bool GetNeedCheckBarcodes();
        public abstract void PutNeedCheckBarcodes(bool Value);
        public abstract bool GetUseMargins();
        public abstract void PutUseMargins(bool Value);
        public abstract void SaveToFile(string Path);
        public abstract void LoadFromFile(string Path);
        public abstract global::GarroNo.IHandle SaveToMemory();
        public abstract void LoadFromMemory(long HGlobal);
        /// <summary>
        /// CopyFrom takes the concrete EmptyPageDetectionParams type rather than this abstract one.
        /// </summary>
        public abstract void CopyFrom(global::GarroNo.EmptyPageDetectionParams From);
    }
}
