/*
 * Wraps a native JPEG-parameters object in an abstract managed class keyed by its native pointer
 * in __Instance. __GetOrCreateInstance looks the pointer up in the static weak-reference map. It
 * reuses a live wrapper or creates an IJpegExtendedParamsInternal and registers it, bumping
 * __AddrefCallsCount either way for managed callers. The Quality property forwards to the abstract
 * GetQuality and PutQuality pair, and ==, Equals and GetHashCode all compare native addresses. The
 * private static hooks mirror the native method shapes, with results returned through pointer
 * arguments, and each returns the same negative constant.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The IJpegExtendedParams class.</para>
    /// </summary>
    public unsafe abstract partial class IJpegExtendedParams : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IJpegExtendedParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            /// <summary>
            /// Entry point taking the instance being initialised plus a second object pointer _0,
            /// bound with the same calling convention and security attribute as ctor.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IJpegExtendedParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        /// <summary>
        /// Only this class and derived types in this assembly may set the pointer, which all
        /// equality and hashing read.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Values are weak references, so the map never keeps a wrapper alive by itself; lookups
        /// must check TryGetTarget.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IJpegExtendedParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IJpegExtendedParams>>();
        private protected void*[] __OriginalVTables;
        
        private protected bool __ownsNativeInstance;
        
        /// <summary>
        /// Both factories build the same concrete subclass over an existing pointer; they differ
        /// only in the last constructor flag, false here and true in __CreateInstanceFromHook.
        /// </summary>
        internal static unsafe IJpegExtendedParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IJpegExtendedParamsInternal((void*) native, skipVTables, false);
        }
        
        internal static unsafe IJpegExtendedParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IJpegExtendedParamsInternal((void*) native, skipVTables, true);
        }
        
        /// <summary>
        /// Example: the first managed call for a new pointer creates a wrapper with one increment
        /// and registers it; a second managed call finds it and increments again.
        /// </summary>
        internal static IJpegExtendedParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<IJpegExtendedParams> result;
            IJpegExtendedParams managed;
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
            managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);
            return managed;
        }
        
        /// <summary>
        /// Assigning through the indexer overwrites a previous entry for the same pointer instead
        /// of throwing.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IJpegExtendedParams @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IJpegExtendedParams>(@managed);
        }
        
        /// <summary>
        /// Keys the removal on __Instance; if no entry exists, TryRemove returns false and nothing
        /// changes.
        /// </summary>
        internal unsafe void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IJpegExtendedParams> result;
            NativeToManagedMap.TryRemove(__Instance, out result);
        }
        
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// <para>Destructs an instance of the IJpegExtendedParams class.</para>
        /// </summary>
        ~IJpegExtendedParams() {
            // Passes disposing: false, the pattern's signal that cleanup runs from the finalizer
            // rather than from an explicit Dispose.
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
        /// Each get and set goes straight to the abstract pair; no range check or caching happens
        /// here, so any limit on the value rests with the implementation.
        /// </summary>
        public int Quality
        {
            get
            {
                return this.GetQuality();
            }

            set
            {
                this.PutQuality(value);
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        
        public static bool operator ==(IJpegExtendedParams obj1, IJpegExtendedParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IJpegExtendedParams obj1, IJpegExtendedParams obj2)
        {
            return !(obj1 == obj2);
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var ptr = obj as IJpegExtendedParams;
            // A null argument or one of another type yields false; otherwise the result follows
            // ==, so pointer identity decides.
            return !ReferenceEquals(ptr, null) && ptr == this;
        }
        
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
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
        /// The native result comes back through the int pointer, while the int return value carries
        /// status; this hook writes nothing to Result.
        /// </summary>
        private static int _GetQualityDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        private static int _PutQualityDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// Static delegate slots whose types list the int status, the instance pointer, then each
        /// hook's argument kinds.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetQualityDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutQualityDelegateInstance;
        
        /// <summary>
        /// Because the factories instantiate IJpegExtendedParamsInternal directly, that subclass
        /// must implement every abstract member below.
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();
        /// <summary>
        /// Takes the concrete JpegExtendedParams type, not this abstract class.
        /// </summary>
        public abstract void CopyFrom(GarroNo.JpegExtendedParams From);
        public abstract void SaveToFile(string Path);
        public abstract void LoadFromFile(string Path);
        public abstract GarroNo.IHandle SaveToMemory();
        public abstract void LoadFromMemory(long HGlobal);
        public abstract int GetQuality();
        public abstract void PutQuality(int Value);
    }
}
