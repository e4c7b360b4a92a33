/*
 * Wraps a native fuzzy string object in an abstract managed class. A static weak-reference map
 * makes repeated lookups of one native pointer return the same live wrapper. __GetOrCreateInstance
 * looks in that map, builds and registers a new wrapper through the create helpers when needed,
 * and raises the wrapper's counter for calls that do not come from a hook. Length forwards to the
 * abstract GetLength. The static hooks ignore their arguments and return a fixed failure code, and
 * equality compares native pointers.
 */
namespace GarroNo
{
    using System;
    using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
    using __IntPtr = global::System.IntPtr;
    
    /// <summary>Brief GarroNo string representation.</summary>
    public abstract unsafe partial class IFuzzyString : global::System.IDisposable
    {
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The struct's only field is the native virtual table pointer at offset 0 of the
            /// 8-byte layout.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Cdecl import that receives the target memory in __instance and returns a pointer,
            /// with the per-call security stack walk suppressed.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFuzzyString@@QEAA@XZ")]
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFuzzyString@@QEAA@AEBU0@@Z")]
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        #region Virtual table interop
        
        private protected int __PointerAdjustment;
        /// <summary>
        /// A map for IFuzzyString wrappers only. Its weak references let a wrapper be collected
        /// even while its pointer is still mapped.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IFuzzyString>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IFuzzyString>>();
        private protected void*[] __OriginalVTables;
        
        internal global::System.IntPtr __Instance { get; private protected set; }
        
        private protected bool __ownsNativeInstance;
        
        internal static global::GarroNo.IFuzzyString __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IFuzzyStringInternal((native).ToPointer(), skipVTables, false);
        }
        
        internal static global::GarroNo.IFuzzyString __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IFuzzyStringInternal((native).ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// Example: the first call for pointer P creates wrapper W with a count of 1. A second call
        /// returns W with a count of 2. A hook call returns W and leaves the count at 2.
        /// </summary>
        internal static global::GarroNo.IFuzzyString __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == System.IntPtr.Zero)
                return null;
            // The key can exist while its weak target has already been collected, so both checks
            // must pass before the wrapper is reused.
            if (NativeToManagedMap.TryGetValue(native, out var managedReference) && managedReference.TryGetTarget(out var managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }
            global::GarroNo.IFuzzyString __result0;
            if (calledFromHook)
                __result0 = global::GarroNo.IFuzzyString.__CreateInstanceFromHook(native, false);
            else
                __result0 = global::GarroNo.IFuzzyString.__CreateInstanceNoHook(native, false);
            // A new wrapper starts with exactly one counted reference, unless a hook made it.
            if (!calledFromHook)
                __result0.__AddrefCallsCount++;
            // Overwrites any stale entry for the pointer with the new wrapper.
            __RegisterManagedInstance(native, __result0);
            return __result0;
        }
        
        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IFuzzyString @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IFuzzyString>(@managed);
        }
        
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            // Removes the entry keyed by this wrapper's __Instance.
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// Raised by __GetOrCreateInstance and never lowered here.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// Passes false so Dispose(bool) knows the call comes from the finalizer.
        /// </summary>
        ~IFuzzyString() 
        {
            Dispose(false);
        }
        /// <summary>
        /// SuppressFinalize after Dispose(true) stops Dispose(false) from running later for the
        /// same object.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
        
        #region Properties
        
        public int Length
        {
            get
            {
                // Nothing is cached; every read goes back to GetLength.
                return GetLength();
            }
        }
        #endregion
        
        #region Virtual methods
        
        private static Delegates.Func_int_IntPtr_intPtr _GetLengthDelegateInstance;
        private static int _GetLengthDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            // Ignores its arguments and returns 0x80004001, which becomes the negative int
            // -2147467263 under unchecked. Result is left unwritten.
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_int_charPtrPtr _GetCharacterVariantsDelegateInstance;
        /// <summary>
        /// Position is ignored and the ref string Result keeps whatever the caller passed in.
        /// </summary>
        private static int _GetCharacterVariantsDelegateHook(global::System.IntPtr __instance, int Position,
            ref string Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        
        public abstract int GetLength();
        
        /// <summary>
        /// Position selects the place in the string whose variants are returned.
        /// </summary>
        public abstract string get_CharacterVariants(int Position);
        
        #endregion
        /// <summary>
        /// Casting to object avoids calling this operator again. Both null gives true, exactly one
        /// null gives false, and otherwise the native pointers are compared.
        /// </summary>
        public static bool operator== (IFuzzyString obj1, IFuzzyString obj2)
        {
            if ((object) obj1 == null && (object) obj2 == null)
            {
                return true;
            }

            if ((object) obj1 == null ^ (object) obj2 == null)
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }
        
        public static bool operator!= (IFuzzyString obj1, IFuzzyString obj2)
        {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// Returns false for null or for any object that is not an IFuzzyString, then compares by
        /// native pointer.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            GarroNo.IFuzzyString other = obj as GarroNo.IFuzzyString;
            if (other == (GarroNo.IFuzzyString) null)
            {
                return false;
            }

            return this == other;
        }
        
        public override int GetHashCode()
        {
            // Hashes the pointer that equality compares, so equal wrappers hash the same.
            return __Instance.GetHashCode();
        }
    }
}
