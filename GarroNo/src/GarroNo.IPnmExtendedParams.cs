/*
 * Wraps a native object that holds the extended parameters in an abstract managed class and maps
 * each native pointer to one live wrapper. __GetOrCreateInstance checks the static weak-reference
 * map, builds and registers a wrapper through the create helpers when none is live, and counts
 * every hand-out that does not come from a hook. UsePlainFormat reads and writes through an
 * abstract getter and setter pair. The static hooks pass the flag as a 16-bit value, ignore their
 * arguments and return a fixed failure code. Equality compares native pointers.
 */
namespace GarroNo
{
    using System;
    using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
    using __IntPtr = global::System.IntPtr;
    
    /// <summary>Provides additional methods that describes parameters that are using in IEngine.StringToBitmap and IEngine.ImageToBitmap. CPnmExtendedParams class is its implementation.</summary>
    public abstract unsafe partial class IPnmExtendedParams : global::System.IDisposable
    {
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The only field is the native virtual table pointer at offset 0 of an 8-byte explicit
            /// layout.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Cdecl import that takes the target memory in __instance and returns a pointer, with
            /// the per-call security stack walk suppressed.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPnmExtendedParams@@QEAA@XZ")]
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            /// <summary>
            /// Takes a second native pointer, _0, after __instance.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPnmExtendedParams@@QEAA@AEBU0@@Z")]
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        #region Virtual table interop
        
        private protected int __PointerAdjustment;
        /// <summary>
        /// A map for IPnmExtendedParams wrappers only. Weak references leave the wrappers
        /// collectible while they are still mapped.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPnmExtendedParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPnmExtendedParams>>();
        private protected void*[] __OriginalVTables;
        
        internal global::System.IntPtr __Instance { get; private protected set; }
        
        private protected bool __ownsNativeInstance;
        
        internal static global::GarroNo.IPnmExtendedParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPnmExtendedParamsInternal((native).ToPointer(), skipVTables, false);
        }
        
        internal static global::GarroNo.IPnmExtendedParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPnmExtendedParamsInternal((native).ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// Example: the first call for pointer P creates wrapper W, counts it as 1 and maps P to W.
        /// A later call returns W at 2. A call from a hook returns W and leaves the count at 2.
        /// </summary>
        internal static global::GarroNo.IPnmExtendedParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == System.IntPtr.Zero)
                return null;
            // The key may still be present after its weak target has been collected, and then a
            // new wrapper is built.
            if (NativeToManagedMap.TryGetValue(native, out var managedReference) && managedReference.TryGetTarget(out var managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }
            global::GarroNo.IPnmExtendedParams __result0;
            if (calledFromHook)
                __result0 = global::GarroNo.IPnmExtendedParams.__CreateInstanceFromHook(native, false);
            else
                __result0 = global::GarroNo.IPnmExtendedParams.__CreateInstanceNoHook(native, false);
            // A newly built wrapper is counted even when calledFromHook is true.
            __result0.__AddrefCallsCount++;
            __RegisterManagedInstance(native, __result0);
            return __result0;
        }
        
        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IPnmExtendedParams @managed)
        {
            // The indexer overwrites any stale entry for the pointer.
            NativeToManagedMap[native] = new WeakReference<IPnmExtendedParams>(@managed);
        }
        
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            // Removes the entry keyed by this wrapper's __Instance.
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// Incremented only by __GetOrCreateInstance, starting from 0.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// Passes false so Dispose(bool) knows it is running from the finalizer.
        /// </summary>
        ~IPnmExtendedParams() 
        {
            Dispose(false);
        }
        /// <summary>
        /// SuppressFinalize after Dispose(true) keeps Dispose(false) from running later on the same
        /// object.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
        
        #region Properties
        
        /// <summary>Returns pointer to IEngine interface.</summary>
        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        
        /// <summary>If true then strings might be recognized as text with multiple lines.</summary>
        public bool UsePlainFormat
        {
            // Every read calls GetUsePlainFormat, so nothing is cached.
            get
            {
                return GetUsePlainFormat();
            }
            // Every write goes straight to PutUsePlainFormat.
            set
            {
                PutUsePlainFormat(value);
            }
        }
        #endregion
        
        #region Virtual methods
        
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Ignores its arguments. Under unchecked, 0x80004001 becomes the negative int -2147467263,
        /// a failure code by HRESULT rules.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_shortPtr _GetUsePlainFormatDelegateInstance;
        /// <summary>
        /// The flag comes back through a short pointer, not a bool. This hook never writes to it.
        /// </summary>
        private static int _GetUsePlainFormatDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_short _PutUsePlainFormatDelegateInstance;
        /// <summary>
        /// The flag arrives as an Int16. The managed PutUsePlainFormat takes a bool.
        /// </summary>
        private static int _PutUsePlainFormatDelegateHook(global::System.IntPtr __instance, global::System.Int16 Value)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        /// <summary>
        /// From is ignored and nothing is copied.
        /// </summary>
        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        /// <summary>
        /// Path is ignored, so nothing is saved.
        /// </summary>
        private static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        private static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        /// <summary>
        /// Result is never written, so the caller gets no handle.
        /// </summary>
        private static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        /// <summary>
        /// HGlobal arrives as a 64-bit integer and is ignored.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, global::System.Int64 HGlobal)
        {
            return unchecked((int)0x80004001);
        }
        
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        
        public abstract GarroNo.IEngine GetApplication();
        
        /// <summary>
        /// The managed pair uses bool, while the hook signatures above carry the flag as a 16-bit
        /// value.
        /// </summary>
        public abstract bool GetUsePlainFormat();
        public abstract void PutUsePlainFormat(bool Value);
        
        /// <summary>
        /// The argument is a PnmExtendedParams, not an IPnmExtendedParams.
        /// </summary>
        public abstract void CopyFrom(global::GarroNo.PnmExtendedParams From);
        
        public abstract void SaveToFile(string Path);
        
        public abstract void LoadFromFile(string Path);
        
        /// <summary>
        /// Returns the saved parameters as an IHandle. LoadFromMemory takes the memory as a long
        /// value named HGlobal.
        /// </summary>
        public abstract GarroNo.IHandle SaveToMemory();
        
        public abstract void LoadFromMemory(long HGlobal);
        
        #endregion
        /// <summary>
        /// The object casts avoid recursion. Both null gives true, exactly one null gives false,
        /// and otherwise the native pointers are compared.
        /// </summary>
        public static bool operator== (IPnmExtendedParams obj1, IPnmExtendedParams obj2)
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
        
        public static bool operator!= (IPnmExtendedParams obj1, IPnmExtendedParams obj2)
        {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// Returns false for null or for a non-IPnmExtendedParams object, then compares by native
        /// pointer.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            GarroNo.IPnmExtendedParams other = obj as GarroNo.IPnmExtendedParams;
            if (other == (GarroNo.IPnmExtendedParams) null)
            {
                return false;
            }

            return this == other;
        }
        
        public override int GetHashCode()
        {
            // Hashes the native pointer, which keeps it consistent with Equals.
            return __Instance.GetHashCode();
        }
    }
}
