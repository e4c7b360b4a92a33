/*
 * Wraps a native training sample used for unknown-font recognition in an abstract managed class
 * and maps each native pointer to one live wrapper. __GetOrCreateInstance checks a static
 * weak-reference map, builds and registers a wrapper through the create helpers when none is live,
 * and counts every hand-out that does not come from a hook. The SmallCharsHeight and BaseLine
 * properties route through abstract getter and setter pairs. The static hooks ignore their
 * arguments and return a fixed failure code. Equality and hashing use the native pointer.
 */
namespace GarroNo
{
    using System;
    using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
    using __IntPtr = global::System.IntPtr;
    
    /// <summary>Interface used to describe sample used in unknown fonts recognition.</summary>
    public abstract unsafe partial class ITrainingImage : global::System.IDisposable
    {
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The only field is the native virtual table pointer at offset 0 of the 8-byte
            /// explicit layout.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Cdecl import that takes the target memory in __instance and returns a pointer, with
            /// the per-call security stack walk suppressed.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainingImage@@QEAA@XZ")]
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            /// <summary>
            /// Takes a second native pointer, _0, after __instance.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainingImage@@QEAA@AEBU0@@Z")]
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        #region Virtual table interop
        
        private protected int __PointerAdjustment;
        /// <summary>
        /// A map for ITrainingImage wrappers only. Weak references let a wrapper be collected while
        /// its pointer is still mapped.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITrainingImage>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITrainingImage>>();
        private protected void*[] __OriginalVTables;
        
        internal global::System.IntPtr __Instance { get; private protected set; }
        
        private protected bool __ownsNativeInstance;
        
        internal static global::GarroNo.ITrainingImage __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ITrainingImageInternal((native).ToPointer(), skipVTables, false);
        }
        
        internal static global::GarroNo.ITrainingImage __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ITrainingImageInternal((native).ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// Example: the first call for pointer P creates wrapper W, counts it as 1 and maps P to W.
        /// A second call returns W at 2. A hook call returns W and leaves the count at 2. A zero
        /// pointer returns null.
        /// </summary>
        internal static global::GarroNo.ITrainingImage __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == System.IntPtr.Zero)
                return null;
            // Both tests are required because the key can remain after its weak target has been
            // collected.
            if (NativeToManagedMap.TryGetValue(native, out var managedReference) && managedReference.TryGetTarget(out var managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }
            global::GarroNo.ITrainingImage __result0;
            if (calledFromHook)
                __result0 = global::GarroNo.ITrainingImage.__CreateInstanceFromHook(native, false);
            else
                __result0 = global::GarroNo.ITrainingImage.__CreateInstanceNoHook(native, false);
            // A newly built wrapper is counted whether or not a hook asked for it.
            __result0.__AddrefCallsCount++;
            __RegisterManagedInstance(native, __result0);
            return __result0;
        }
        
        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.ITrainingImage @managed)
        {
            // The indexer assignment replaces any stale entry for the pointer.
            NativeToManagedMap[native] = new WeakReference<ITrainingImage>(@managed);
        }
        
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            // Removes the entry keyed by this wrapper's __Instance.
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// Raised only by __GetOrCreateInstance, starting from 0.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// Passes false so Dispose(bool) knows the call comes from the finalizer.
        /// </summary>
        ~ITrainingImage() 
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
        
        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        
        /// <summary>It's a small chars height, it's required to restore unknown font.</summary>
        public int SmallCharsHeight
        {
            // Nothing is cached; each read calls GetSmallCharsHeight.
            get
            {
                return GetSmallCharsHeight();
            }
            // Each write calls PutSmallCharsHeight directly.
            set
            {
                PutSmallCharsHeight(value);
            }
        }
        
        /// <summary>Row (y-coordinate) on which characters base (font's baseline) is located.</summary>
        public int BaseLine
        {
            // BaseLine uses the same read-through pattern with GetBaseLine and PutBaseLine.
            get
            {
                return GetBaseLine();
            }
            set
            {
                PutBaseLine(value);
            }
        }
        #endregion
        
        #region Virtual methods
        
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Ignores its arguments. 0x80004001 becomes the negative int -2147467263 under unchecked,
        /// a failure code by HRESULT rules.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_int _PutSmallCharsHeightDelegateInstance;
        /// <summary>
        /// Value is ignored, so nothing is stored.
        /// </summary>
        private static int _PutSmallCharsHeightDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_intPtr _GetSmallCharsHeightDelegateInstance;
        /// <summary>
        /// Result is never written.
        /// </summary>
        private static int _GetSmallCharsHeightDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_int _PutBaseLineDelegateInstance;
        private static int _PutBaseLineDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_intPtr _GetBaseLineDelegateInstance;
        private static int _GetBaseLineDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_int_int_long _SetBitmapBitsDelegateInstance;
        /// <summary>
        /// The arguments come as Height, then Width, then the raw data address as a 64-bit integer.
        /// All of them are ignored.
        /// </summary>
        private static int _SetBitmapBitsDelegateHook(global::System.IntPtr __instance, int Height, int Width, long RawDataPointer)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr _SetImageDataDelegateInstance;
        /// <summary>
        /// Both native pointers are ignored, and the fixed failure value is returned.
        /// </summary>
        private static int _SetImageDataDelegateHook(global::System.IntPtr __instance, global::System.IntPtr ImageDocument, global::System.IntPtr CutRegion)
        {
            return unchecked((int)0x80004001);
        }
        
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        
        /// <summary>
        /// Concrete subclasses provide these methods. The properties above use the Get and Put
        /// pairs for SmallCharsHeight and BaseLine.
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();
        
        public abstract void PutSmallCharsHeight(int Value);
        
        public abstract int GetSmallCharsHeight();
        
        public abstract void PutBaseLine(int Value);
        
        public abstract int GetBaseLine();
        
        /// <summary>
        /// Height comes before Width, and the pixel data is passed as a long address, not as an
        /// array.
        /// </summary>
        public abstract void SetBitmapBits(int Height, int Width, long RawDataPointer);
        
        /// <summary>
        /// Takes an ImageDocument and an IRegion. The hook above receives both as raw pointers.
        /// </summary>
        public abstract void SetImageData(global::GarroNo.ImageDocument ImageDocument, GarroNo.IRegion CutRegion);
        
        #endregion
        /// <summary>
        /// The object casts prevent recursion. Both null gives true, exactly one null gives false,
        /// and otherwise the native pointers are compared.
        /// </summary>
        public static bool operator== (ITrainingImage obj1, ITrainingImage obj2)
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
        
        public static bool operator!= (ITrainingImage obj1, ITrainingImage obj2)
        {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// Returns false for null or for a non-ITrainingImage object. The null test on other goes
        /// through operator== and its both-null branch.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            GarroNo.ITrainingImage other = obj as GarroNo.ITrainingImage;
            if (other == (GarroNo.ITrainingImage) null)
            {
                return false;
            }

            return this == other;
        }
        
        public override int GetHashCode()
        {
            // Hashes the native pointer, matching what Equals compares.
            return __Instance.GetHashCode();
        }
    }
}
