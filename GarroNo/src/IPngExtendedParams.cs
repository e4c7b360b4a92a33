/*
 * Wraps a native PNG-parameters object, exposing a TransparentColor property plus abstract copy,
 * file and memory save/load methods. The native pointer in __Instance is the identity, and the
 * static weak map links it to a wrapper. __GetOrCreateInstance reuses or creates an
 * IPngExtendedParamsInternal, and ==, Equals and GetHashCode compare that pointer. Disposal runs
 * through Dispose or, failing that, the finalizer. The private static hooks match the native
 * signatures, returning values through pointers, and each gives back a single negative constant.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The IPngExtendedParams class.</para>
    /// </summary>
    public unsafe abstract partial class IPngExtendedParams : IDisposable
    {
        /// <summary>
        /// The explicit layout holds just the vtable pointer at offset 0; Size = 8 matches 64-bit
        /// pointers.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Imported constructor symbol of the GarroNo library, called with the C convention and
            /// without the runtime security stack walk; it receives the address to initialise.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPngExtendedParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPngExtendedParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Static, so every wrapper of this type in the process shares it; holding WeakReference
        /// values means entries can outlive their wrappers.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPngExtendedParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPngExtendedParams>>();
        private protected void*[] __OriginalVTables;
        
        private protected bool __ownsNativeInstance;
        
        internal static unsafe IPngExtendedParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPngExtendedParamsInternal((void*) native, skipVTables, false);
        }
        
        /// <summary>
        /// Same subclass as __CreateInstanceNoHook; the only difference is true for the final
        /// constructor flag.
        /// </summary>
        internal static unsafe IPngExtendedParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPngExtendedParamsInternal((void*) native, skipVTables, true);
        }
        
        /// <summary>
        /// Null in, null out for a zero pointer; otherwise the registered wrapper is reused while
        /// it is alive.
        /// </summary>
        internal static IPngExtendedParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<IPngExtendedParams> result;
            IPngExtendedParams managed;
            // Hook callers get the existing wrapper without changing the count; managed callers
            // raise it by one.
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
            // Registration follows the increment, so the count already includes this acquisition
            // when another thread finds the wrapper in the map.
            __RegisterManagedInstance(native, managed);
            return managed;
        }
        
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPngExtendedParams @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IPngExtendedParams>(@managed);
        }
        
        /// <summary>
        /// Keyed on this instance's own __Instance.
        /// </summary>
        internal unsafe void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IPngExtendedParams> result;
            NativeToManagedMap.TryRemove(__Instance, out result);
        }
        
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// <para>Destructs an instance of the IPngExtendedParams class.</para>
        /// </summary>
        ~IPngExtendedParams() {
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
        /// Forwards every get and set to the abstract pair; the int passes through unchanged, with
        /// no validation here.
        /// </summary>
        public int TransparentColor
        {
            get
            {
                return this.GetTransparentColor();
            }

            set
            {
                this.PutTransparentColor(value);
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Suppressing finalization after the disposing pass stops the finalizer from repeating
            // cleanup.
            GC.SuppressFinalize(this);
        }
        
        public static bool operator ==(IPngExtendedParams obj1, IPngExtendedParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            // Reached only when both sides are non-null; the null cases are settled above.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IPngExtendedParams obj1, IPngExtendedParams obj2)
        {
            return !(obj1 == obj2);
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var ptr = obj as IPngExtendedParams;
            // Returns false for null or non-wrapper objects, otherwise defers to the pointer
            // comparison.
            return !ReferenceEquals(ptr, null) && ptr == this;
        }
        
        public override int GetHashCode()
        {
            // Matches ==, so equal wrappers hash alike as dictionary keys.
            return __Instance.GetHashCode();
        }
        /// <summary>
        /// Every hook below returns -2147467263 and ignores its parameters.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// The getter hook's result slot is an int pointer, with the int return kept for status;
        /// this one writes nothing through it.
        /// </summary>
        private static int _GetTransparentColorDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        private static int _PutTransparentColorDelegateHook(global::System.IntPtr __instance, int Value)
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
        /// Delegate slots in the same order as the hooks; each type names the status int, the
        /// instance pointer and the argument kinds.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetTransparentColorDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutTransparentColorDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        
        /// <summary>
        /// The factories instantiate IPngExtendedParamsInternal, so it must implement every
        /// abstract member here.
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();
        public abstract int GetTransparentColor();
        public abstract void PutTransparentColor(int Value);
        /// <summary>
        /// CopyFrom expects the concrete PngExtendedParams type.
        /// </summary>
        public abstract void CopyFrom(GarroNo.PngExtendedParams From);
        public abstract void SaveToFile(string Path);
        public abstract void LoadFromFile(string Path);
        public abstract GarroNo.IHandle SaveToMemory();
        public abstract void LoadFromMemory(long HGlobal);
    }
}
