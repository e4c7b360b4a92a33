/*
 * Wraps a native coordinate-converter object in an abstract managed class whose __Instance holds
 * the native pointer. The static NativeToManagedMap keeps one weak entry per native pointer.
 * __GetOrCreateInstance uses it to return the existing live wrapper, or to build an
 * ICoordinatesConverterInternal through one of two factories and register it. Equality and hashing
 * follow the native pointer, not the managed reference. The public methods are abstract, while the
 * private static hooks take native-shaped arguments and each returns one fixed negative status.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The ICoordinatesConverter class.</para>
    /// </summary>
    public unsafe abstract partial class ICoordinatesConverter : IDisposable
    {
        /// <summary>
        /// Explicit 8-byte layout with the vtable pointer at offset 0, the size of one pointer in a
        /// 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Binds the GarroNo library's exported constructor symbol with the C calling
            /// convention; SuppressUnmanagedCodeSecurity skips the runtime security stack walk
            /// where the runtime performs one.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICoordinatesConverter@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICoordinatesConverter@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// One dictionary shared by all wrappers of this type; ConcurrentDictionary keeps single
        /// operations thread-safe, and weak values let an unreferenced wrapper be collected while
        /// its entry stays.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ICoordinatesConverter>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ICoordinatesConverter>>();
        private protected void*[] __OriginalVTables;
        
        private protected bool __ownsNativeInstance;
        
        internal static unsafe ICoordinatesConverter __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICoordinatesConverterInternal((void*) native, skipVTables, false);
        }
        
        internal static unsafe ICoordinatesConverter __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICoordinatesConverterInternal((void*) native, skipVTables, true);
        }
        
        /// <summary>
        /// Returns null for a zero pointer; a missing entry and an entry whose wrapper was
        /// collected both lead to a new wrapper.
        /// </summary>
        internal static ICoordinatesConverter __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<ICoordinatesConverter> result;
            ICoordinatesConverter managed;
            // Reuse path: only managed callers bump the count. Example: at count 1 a managed call
            // makes it 2, and a later hook call returns the same object and leaves it at 2.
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
            // A new wrapper gets exactly one increment whichever factory built it.
            managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);
            return managed;
        }
        
        /// <summary>
        /// The indexer replaces any existing entry for the pointer, live or dead, instead of
        /// failing on a duplicate key.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, ICoordinatesConverter @managed)
        {
            NativeToManagedMap[native] = new WeakReference<ICoordinatesConverter>(@managed);
        }
        
        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance; an absent key is ignored.
        /// </summary>
        internal unsafe void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<ICoordinatesConverter> result;
            NativeToManagedMap.TryRemove(__Instance, out result);
        }
        
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// <para>Destructs an instance of the ICoordinatesConverter class.</para>
        /// </summary>
        ~ICoordinatesConverter() {
            Dispose(disposing: false);
        }
        
        public IEngine Application
        {
            get
            {
                return this.GetApplication();
            }
        }
        
        public void Dispose()
        {
            Dispose(disposing: true);
            // Keeps the finalizer from running Dispose a second time once the disposing pass has
            // run.
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Two nulls are equal and exactly one null is unequal; otherwise the native pointers
        /// decide, so two separate wrappers over address 0x2000 compare equal.
        /// </summary>
        public static bool operator ==(ICoordinatesConverter obj1, ICoordinatesConverter obj2)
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

        public static bool operator !=(ICoordinatesConverter obj1, ICoordinatesConverter obj2)
        {
            return !(obj1 == obj2);
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var ptr = obj as ICoordinatesConverter;
            return !ReferenceEquals(ptr, null) && ptr == this;
        }
        
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        /// <summary>
        /// Each hook here ignores its arguments and returns the constant -2147467263 as the status
        /// the native caller receives.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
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
        /// X and Y arrive as raw int pointers, the native form of ConvertCoordinates' ref
        /// parameters; this hook neither reads nor writes them.
        /// </summary>
        private static int _ConvertCoordinatesDelegateHook(global::System.IntPtr __instance, global::GarroNo.ImageTypeEnum FromPage,
            global::GarroNo.ImageTypeEnum ToPage, int* X, int* Y)
        {
            return -2147467263;
        }
        
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ImageTypeEnum_GarroNo_ImageTypeEnum_intPtr_intPtr _ConvertCoordinatesDelegateInstance;
        
        public abstract GarroNo.IEngine GetApplication();
        public abstract void SaveToFile(string Path);
        public abstract void LoadFromFile(string Path);
        public abstract GarroNo.IHandle SaveToMemory();
        public abstract void LoadFromMemory(long HGlobal);
        /// <summary>
        /// By-ref X and Y let an implementation overwrite the caller's variables in place.
        /// </summary>
        public abstract void ConvertCoordinates(global::GarroNo.ImageTypeEnum FromPage, global::GarroNo.ImageTypeEnum ToPage, ref int X, ref int Y);
    }
}
