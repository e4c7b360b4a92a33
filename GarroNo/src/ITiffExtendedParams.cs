/*
 * Wraps a native TIFF-parameters object, exposing WriteSingleStrip and JpegQuality properties and
 * abstract copy, file and memory save/load methods. Each wrapper stands for the native pointer in
 * __Instance. The static weak map lets __GetOrCreateInstance return the live wrapper for a
 * pointer, or create an ITiffExtendedParamsInternal, count the acquisition and register it.
 * Equality and hashing compare native pointers. The private static hooks use native shapes, with
 * the boolean carried as a 16-bit short, and every one returns the same negative constant.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The ITiffExtendedParams class.</para>
    /// </summary>
    public unsafe abstract partial class ITiffExtendedParams : IDisposable
    {
        /// <summary>
        /// Single pointer-sized field at offset 0 for the vtable.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITiffExtendedParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            /// <summary>
            /// Second constructor import: takes the instance being initialised and another object
            /// pointer _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITiffExtendedParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        /// <summary>
        /// Private protected setter: assignable from this class or from derived types in this
        /// assembly, such as the subclass the factories build.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Per-process and thread-safe per call; because the values are weak, a present key does
        /// not imply a live wrapper.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITiffExtendedParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITiffExtendedParams>>();
        private protected void*[] __OriginalVTables;
        
        private protected bool __ownsNativeInstance;
        
        /// <summary>
        /// Creates the subclass with false as its last constructor argument; skipVTables is
        /// forwarded unchanged and defaults to false.
        /// </summary>
        internal static unsafe ITiffExtendedParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ITiffExtendedParamsInternal((void*) native, skipVTables, false);
        }
        
        internal static unsafe ITiffExtendedParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ITiffExtendedParamsInternal((void*) native, skipVTables, true);
        }
        
        /// <summary>
        /// Outcomes: a zero pointer gives null, a live registered wrapper is returned as is, and
        /// otherwise a new one is made and registered.
        /// </summary>
        internal static ITiffExtendedParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<ITiffExtendedParams> result;
            ITiffExtendedParams managed;
            // Example: a live wrapper has count 3; a managed request returns it at 4, while a hook
            // request returns it still at 3.
            if (NativeToManagedMap.TryGetValue(native, out result) && result.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            // One increment for a fresh wrapper regardless of which factory ran.
            managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);
            return managed;
        }
        
        /// <summary>
        /// Replaces any prior entry for the same pointer.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, ITiffExtendedParams @managed)
        {
            NativeToManagedMap[native] = new WeakReference<ITiffExtendedParams>(@managed);
        }
        
        internal unsafe void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<ITiffExtendedParams> result;
            // The removal key is this object's __Instance; absent keys are ignored.
            NativeToManagedMap.TryRemove(__Instance, out result);
        }
        
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        /// <summary>
        /// Counts managed acquisitions made through __GetOrCreateInstance; hook acquisitions of an
        /// existing wrapper are not counted.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// <para>Destructs an instance of the ITiffExtendedParams class.</para>
        /// </summary>
        ~ITiffExtendedParams() {
            // Passes disposing: false to mark that this call happens during finalization.
            Dispose(disposing: false);
        }
        
        public IEngine Application
        {
            get
            {
                return this.GetApplication();
            }
        }
        
        /// <summary>
        /// The managed bool corresponds to the native short used by the matching hooks; the
        /// property itself just forwards to the abstract pair.
        /// </summary>
        public bool WriteSingleStrip
        {
            get
            {
                return this.GetWriteSingleStrip();
            }

            set
            {
                this.PutWriteSingleStrip(value);
            }
        }
        
        /// <summary>
        /// Plain forwarding; no bounds are applied to the quality value at this level.
        /// </summary>
        public int JpegQuality
        {
            get
            {
                return this.GetJpegQuality();
            }

            set
            {
                this.PutJpegQuality(value);
            }
        }

        public void Dispose()
        {
            // Suppressing finalization stops a second, finalizer-driven pass.
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        
        public static bool operator ==(ITiffExtendedParams obj1, ITiffExtendedParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            // Distinct wrappers over one native address are equal; wrappers over different
            // addresses are not, even if their settings match.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ITiffExtendedParams obj1, ITiffExtendedParams obj2)
        {
            return !(obj1 == obj2);
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var ptr = obj as ITiffExtendedParams;
            // Non-null objects of other types fail the as-cast and compare unequal.
            return !ReferenceEquals(ptr, null) && ptr == this;
        }
        
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        /// <summary>
        /// Each hook returns -2147467263 without reading __instance or its other arguments.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// Reads of the flag come back through a short pointer, not a bool one; this hook leaves it
        /// untouched.
        /// </summary>
        private static int _GetWriteSingleStripDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// The flag value is passed as a short by value.
        /// </summary>
        private static int _PutWriteSingleStripDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }
        
        private static int _GetJpegQualityDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        private static int _PutJpegQualityDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }
        
        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return -2147467263;
        }
        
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
        
        /// <summary>
        /// Slots listed in hook order; the delegate type names spell out the status int, the
        /// instance pointer and argument kinds such as shortPtr and charPtr.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetWriteSingleStripDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutWriteSingleStripDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetJpegQualityDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutJpegQualityDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        
        /// <summary>
        /// ITiffExtendedParamsInternal, built by the factories, must implement every abstract
        /// member declared here.
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();
        public abstract bool GetWriteSingleStrip();
        public abstract void PutWriteSingleStrip(bool Value);
        public abstract int GetJpegQuality();
        public abstract void PutJpegQuality(int Value);
        /// <summary>
        /// CopyFrom takes the concrete TiffExtendedParams type.
        /// </summary>
        public abstract void CopyFrom(GarroNo.TiffExtendedParams From);
        public abstract void SaveToFile(string Path);
        public abstract void LoadFromFile(string Path);
        public abstract GarroNo.IHandle SaveToMemory();
        public abstract void LoadFromMemory(long HGlobal);
    }
}
