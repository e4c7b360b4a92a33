/*
 * Wraps a native page-margins object so managed code can read and set Left, Right, Top and Bottom
 * and reach its Application. This class keeps its own NativeToManagedMap of weak references,
 * through which __GetOrCreateInstance maps a native address to the live wrapper registered for it.
 * On a miss it creates an IPageMarginsInternal and registers that. Each property forwards to an
 * abstract Get or Put method, and each of those calls has a matching static delegate field and
 * hook. Disposal pairs a finalizer with Dispose, and equality compares native addresses.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class IPageMargins : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// Eight bytes hold exactly this one pointer field at offset 0; no other native fields
            /// are described.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// SuppressUnmanagedCodeSecurity skips the code-access security stack walk when these
            /// Cdecl exports of the GarroNo library are called.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPageMargins@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPageMargins@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Address of the wrapped native object. Only this class and its subclasses can change it,
        /// and ==, Equals and GetHashCode all key on it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Values are weak references, so being listed does not keep a wrapper alive. An entry
        /// whose target was collected stays until it is overwritten or removed.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPageMargins>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPageMargins>>();
        private protected void*[] __OriginalVTables;

        internal static global::GarroNo.IPageMargins __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPageMarginsInternal((native.ToPointer()), skipVTables, false);
        }

        internal static global::GarroNo.IPageMargins __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPageMarginsInternal((native.ToPointer()), skipVTables, true);
        }

        internal static global::GarroNo.IPageMargins __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            // This is a hit only when the address is mapped and the weak reference still has its
            // target; otherwise a new wrapper is made below.
            if (NativeToManagedMap.TryGetValue(native, out WeakReference<IPageMargins> result) && result.TryGetTarget(out IPageMargins managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;

                return managed;
            }

            managed = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        /// <summary>
        /// Assigns through the indexer instead of adding, so registering an address that already
        /// has an entry, such as one whose wrapper was collected, replaces that entry.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPageMargins managed)
        {
            var weakRef = new System.WeakReference<IPageMargins>(managed);
            NativeToManagedMap[native] = weakRef;
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance, if there is one.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out WeakReference<IPageMargins> result);
        }

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Starts at 0 and rises by one each time __GetOrCreateInstance hands out this wrapper,
        /// except when an existing wrapper is reused from a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// The finalizer passes disposing false, marking a call that comes from the garbage
        /// collector rather than from user code.
        /// </summary>
        ~IPageMargins()
        {
            Dispose(disposing: false);
        }
        
        /// <summary>
        /// After the explicit disposal, SuppressFinalize stops the finalizer from running the
        /// disposal path a second time for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// All hooks here ignore their arguments and return one fixed negative value. The Get hooks
        /// write nothing through Result, and the Put hooks leave Value unused.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetLeftDelegateInstance;

        private static int _GetLeftDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutLeftDelegateInstance;

        private static int _PutLeftDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetRightDelegateInstance;

        private static int _GetRightDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutRightDelegateInstance;

        private static int _PutRightDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetTopDelegateInstance;

        private static int _GetTopDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutTopDelegateInstance;

        private static int _PutTopDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetBottomDelegateInstance;

        private static int _GetBottomDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutBottomDelegateInstance;

        private static int _PutBottomDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        public abstract global::GarroNo.IEngine GetApplication();

        public global::GarroNo.IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        public abstract int GetLeft();

        public abstract void PutLeft(int Value);

        /// <summary>
        /// Each read or write goes straight to GetLeft or PutLeft, so any range check or storage is
        /// up to the subclass. Right, Top and Bottom have the same shape.
        /// </summary>
        public int Left
        {
            get
            {
                var __ret = GetLeft();
                return __ret;
            }
            set
            {
                PutLeft(value);
            }
        }

        public abstract int GetRight();

        public abstract void PutRight(int Value);

        public int Right
        {
            get
            {
                var __ret = GetRight();
                return __ret;
            }
            set
            {
                PutRight(value);
            }
        }

        public abstract int GetTop();

        public abstract void PutTop(int Value);

        public int Top
        {
            get
            {
                var __ret = GetTop();
                return __ret;
            }
            set
            {
                PutTop(value);
            }
        }

        public abstract int GetBottom();

        public abstract void PutBottom(int Value);

        public int Bottom
        {
            get
            {
                var __ret = GetBottom();
                return __ret;
            }
            set
            {
                PutBottom(value);
            }
        }

        /// <summary>
        /// Two null references are equal, and exactly one null makes them unequal. Otherwise,
        /// wrappers are equal when they hold the same native address, even if they are distinct
        /// managed objects.
        /// </summary>
        public static bool operator==(IPageMargins obj1, IPageMargins obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            if ((ReferenceEquals(obj1, null) && !ReferenceEquals(obj2, null)) ||
                (!ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IPageMargins obj1, IPageMargins obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Only IPageMargins instances can be equal, and the decision is left to ==, which keeps
        /// Equals consistent with GetHashCode below.
        /// </summary>
        public override bool Equals(object obj) 
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var result = obj as global::GarroNo.IPageMargins;
            return result != null && result == this;
        }

        public override int GetHashCode() 
        {
            return __Instance.GetHashCode();
        }
    }
}
