/*
 * Wraps a native business card object in an abstract managed class and keeps each native pointer
 * tied to one live wrapper. __GetOrCreateInstance is the way in: it turns a native pointer into a
 * wrapper, reusing a live one from the static weak-reference map or building one through the
 * create helpers and registering it. Every hand-out that does not come from a hook raises the
 * wrapper's counter. The public properties forward to abstract getters, and each static hook
 * ignores its arguments and returns one fixed failure code. Equality and hashing compare native
 * pointers, not wrapper objects.
 */
namespace GarroNo
{
    using System;
    using global::System.Runtime.InteropServices;
    using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
    using __IntPtr = global::System.IntPtr;
    
    /// <summary>Interface that describes business card object.</summary>
    public abstract unsafe partial class IBusinessCard : global::System.IDisposable
    {
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The only field is the native object's virtual table pointer, at offset 0 inside the
            /// explicit 8-byte layout.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Cdecl import from the GarroNo library that takes the target memory in __instance and
            /// returns a pointer. SuppressUnmanagedCodeSecurity skips the security stack walk on
            /// each call.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBusinessCard@@QEAA@XZ")]
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            /// <summary>
            /// Same shape as ctor, but a second native pointer, _0, follows __instance.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBusinessCard@@QEAA@AEBU0@@Z")]
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        #region Virtual table interop
        private protected int __PointerAdjustment;
        /// <summary>
        /// One map is shared by every IBusinessCard wrapper. Weak references let a mapped wrapper
        /// still be collected. An entry whose target is gone stays in the map until that pointer is
        /// looked up again, and then a fresh wrapper overwrites it.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBusinessCard>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBusinessCard>>();
        private protected void*[] __OriginalVTables;
        
        /// <summary>
        /// Address of the native object this wrapper stands for. operator==, Equals and GetHashCode
        /// all depend on it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
        
        private protected bool __ownsNativeInstance;
        
        /// <summary>
        /// Builds the concrete IBusinessCardInternal over the raw pointer with false as the last
        /// argument. This helper and __CreateInstanceFromHook differ only in that flag.
        /// </summary>
        internal static global::GarroNo.IBusinessCard __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IBusinessCardInternal((native).ToPointer(), skipVTables, false);
        }
        
        internal static global::GarroNo.IBusinessCard __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IBusinessCardInternal((native).ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// Returns the registered wrapper for a native pointer and creates one when none is live.
        /// Example: the first call with pointer P creates wrapper W, sets its counter to 1 and maps
        /// P to W. A second call returns W with the counter at 2. A call with calledFromHook set
        /// returns W and leaves the counter at 2.
        /// </summary>
        internal static global::GarroNo.IBusinessCard __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer gives null instead of a wrapper, and nothing is registered.
            if (native == System.IntPtr.Zero)
                return null;
            // Both tests are needed because a key can remain after its weak target has been
            // collected.
            if (NativeToManagedMap.TryGetValue(native, out var managedReference) && managedReference.TryGetTarget(out var managed))
            {
                // A lookup made from a hook returns the wrapper without counting a new reference.
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }
            global::GarroNo.IBusinessCard __result0;
            if (calledFromHook)
                __result0 = global::GarroNo.IBusinessCard.__CreateInstanceFromHook(native, false);
            else
                __result0 = global::GarroNo.IBusinessCard.__CreateInstanceNoHook(native, false);
            // Unlike the reuse path, a newly built wrapper gets its first count even when
            // calledFromHook is true.
            __result0.__AddrefCallsCount++;
            __RegisterManagedInstance(native, __result0);
            return __result0;
        }
        
        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IBusinessCard @managed)
        {
            // Assigning through the indexer replaces any earlier entry for the pointer, including
            // one whose target was collected.
            NativeToManagedMap[native] = new WeakReference<IBusinessCard>(@managed);
        }
        
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            // Removes the entry keyed by this wrapper's own __Instance.
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// Counts hand-outs through __GetOrCreateInstance. It starts at 0 and is only ever
        /// incremented here.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// Runs at collection if Dispose was never called. It passes false so Dispose(bool) can
        /// tell that the call comes from the finalizer.
        /// </summary>
        ~IBusinessCard() 
        {
            Dispose(false);
        }
        /// <summary>
        /// Dispose(true) runs first, then SuppressFinalize stops the finalizer from calling
        /// Dispose(false) on the same object.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
        
        #region Properties
        
        /// <summary>Pointer to IEngine interface.</summary>
        public GarroNo.IEngine Application
        {
            // Every read calls the abstract getter again, so the wrapper caches no value.
            get
            {
                return GetApplication();
            }
        }
        
        /// <summary>Returns total number of fields for the business card.</summary>
        public int FieldsCount
        {
            get
            {
                return GetFieldsCount();
            }
        }
        
        /// <summary>Returns region that contains the business card.</summary>
        public GarroNo.IRegion Region
        {
            get
            {
                return GetRegion();
            }
        }
        #endregion
        
        #region Virtual methods
        
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Ignores __instance and Result. 0x80004001 is above int.MaxValue, so unchecked is needed
        /// to turn it into the int -2147467263. Its sign bit marks the result as a failure under
        /// COM HRESULT rules.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_intPtr _GetFieldsCountDelegateInstance;
        /// <summary>
        /// Returns the same fixed failure value. Result is never written, so the caller must not
        /// read it.
        /// </summary>
        private static int _GetFieldsCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_GarroNo_BusinessCardFieldTypeEnum_intPtr _GetFieldsCountByTypeDelegateInstance;
        /// <summary>
        /// Neither Type nor Result is used, and the hook returns the fixed failure value.
        /// </summary>
        private static int _GetFieldsCountByTypeDelegateHook(global::System.IntPtr __instance, GarroNo.BusinessCardFieldTypeEnum Type,
            int* Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_int_IntPtr _GetFieldDelegateInstance;
        /// <summary>
        /// Index is ignored and Result is left unwritten.
        /// </summary>
        private static int _GetFieldDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_GarroNo_BusinessCardFieldTypeEnum_int_IntPtr _GetFieldByTypeDelegateInstance;
        private static int _GetFieldByTypeDelegateHook(global::System.IntPtr __instance, GarroNo.BusinessCardFieldTypeEnum Type, int Index,
            global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_charPtr _ExportToVCardDelegateInstance;
        /// <summary>
        /// fileName is ignored, so no file is written.
        /// </summary>
        private static int _ExportToVCardDelegateHook(global::System.IntPtr __instance, string fileName)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_IntPtr _GetRegionDelegateInstance;
        private static int _GetRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        
        /// <summary>
        /// Concrete subclasses provide these methods. The properties above call GetApplication,
        /// GetFieldsCount and GetRegion.
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();
        
        public abstract int GetFieldsCount();
        
        public abstract int get_FieldsCountByType(GarroNo.BusinessCardFieldTypeEnum Type);
        
        /// <summary>
        /// Index defaults to 0, so get_Field() is the same call as get_Field(0).
        /// </summary>
        public abstract GarroNo.IBusinessCardField get_Field(int Index = 0);
        
        /// <summary>
        /// Only Index has a default, so Type must always be passed.
        /// </summary>
        public abstract GarroNo.IBusinessCardField get_FieldByType(GarroNo.BusinessCardFieldTypeEnum Type, int Index = 0);
        
        public abstract void ExportToVCard(string fileName);
        
        public abstract GarroNo.IRegion GetRegion();
        
        #endregion
        /// <summary>
        /// The casts to object keep the null tests from calling this operator again. If both sides
        /// are null the result is true. If exactly one is null (the XOR) it is false. Otherwise two
        /// separate wrappers over the same native pointer are equal.
        /// </summary>
        public static bool operator== (IBusinessCard obj1, IBusinessCard obj2)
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
        
        public static bool operator!= (IBusinessCard obj1, IBusinessCard obj2)
        {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// Returns false for null or for any object that is not an IBusinessCard. The null test on
        /// other goes through operator==, which catches null in its both-null branch.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            GarroNo.IBusinessCard other = obj as GarroNo.IBusinessCard;
            if (other == (GarroNo.IBusinessCard) null)
            {
                return false;
            }

            return this == other;
        }
        
        /// <summary>
        /// Hashes the native pointer, the same value Equals compares, so equal wrappers get equal
        /// hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
