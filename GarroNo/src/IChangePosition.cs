/*
 * Exposes a native position record through an abstract managed class whose subclasses return its
 * application and four integers: page index, block number, paragraph index and symbol index. Each
 * value also has a read-only property that calls the getter on every read. The static
 * weak-reference map and __GetOrCreateInstance give a native pointer back its live wrapper, or
 * create and register an IChangePositionInternal when none is alive. Equality, hashing and map
 * removal are all keyed by the wrapped pointer in __Instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace GarroNo
{
    public unsafe abstract partial class IChangePosition : IDisposable
    {
        /// <summary>
        /// A static map from native pointer to a weak reference to its wrapper. Entries do not keep
        /// wrappers alive, and concurrent readers and writers are allowed.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IChangePosition>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IChangePosition>>();

        private protected int __PointerAdjustment;
        public abstract IEngine GetApplication();

        /// <summary>
        /// The four integer getters return plain ints from the subclass; nothing here checks their
        /// range or sign.
        /// </summary>
        public abstract int GetPageIndex();

        public abstract int GetBlockNumber();

        public abstract int GetParagraphIndex();

        public abstract int GetSymbolIndex();

        /// <summary>
        /// Holds the wrapped native pointer. Only this class and its subclasses in the assembly can
        /// assign it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Always allocates; the final constructor argument is false here and true in
        /// __CreateInstanceFromHook.
        /// </summary>
        internal static global::GarroNo.IChangePosition __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IChangePositionInternal((void*) native, skipVTables, false);
        }

        internal static global::GarroNo.IChangePosition __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IChangePositionInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Trace: with no entry for pointer P, a non-hook call creates a wrapper with count 1 and
        /// maps P to it. A later non-hook call for P returns it with count 2. With calledFromHook
        /// true on a hit, the count stays unchanged.
        /// </summary>
        internal static global::GarroNo.IChangePosition __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)

        {
            if (native == IntPtr.Zero)
                return null;

            WeakReference<global::GarroNo.IChangePosition> old;
            global::GarroNo.IChangePosition ret;
            // An entry that exists but whose wrapper has been collected falls through to creation,
            // and the new registration overwrites it.
            if (NativeToManagedMap.TryGetValue(native, out old) && old.TryGetTarget(out ret))
            {
                if (!calledFromHook)
                    ret.__AddrefCallsCount++;
                return ret;
            }
            if (calledFromHook)
                ret = __CreateInstanceFromHook(native);

            else
                ret = __CreateInstanceNoHook(native);

            ret.__AddrefCallsCount++;
            __RegisterManagedInstance(native, ret);

            return ret;
        }

        /// <summary>
        /// Insert or replace under the pointer, with no error if the pointer is already present.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IChangePosition @managed)
        {
            NativeToManagedMap[native] = new WeakReference<global::GarroNo.IChangePosition>(@managed);
        }

        /// <summary>
        /// The removal key is this object's __Instance.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<global::GarroNo.IChangePosition> old;
            NativeToManagedMap.TryRemove(__Instance, out old);
        }

        private static void*[] __ManagedVTables;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetPageIndexDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetBlockNumberDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetParagraphIndexDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetSymbolIndexDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// The integer hooks receive an int* result slot but never write it. They return the fixed
        /// failure status made negative by the unchecked cast.
        /// </summary>
        private static int _GetPageIndexDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetBlockNumberDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetParagraphIndexDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetSymbolIndexDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }


        private static void*[] _Thunks;

        /// <summary>
        /// Volatile so that updates from one thread are visible to another; incremented in
        /// __GetOrCreateInstance.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        ~IChangePosition()
        {
            Dispose(false);
        }

        /// <summary>
        /// After Dispose(true), SuppressFinalize keeps the finalizer from running Dispose(false) as
        /// well.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both null gives true and one null gives false; otherwise pointers are compared, not
        /// references.
        /// </summary>
        public static bool operator==(IChangePosition obj1, IChangePosition obj2)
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

        public static bool operator!=(IChangePosition obj1, IChangePosition obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Using as turns any other type into null, so Equals returns false rather than
            // throwing.
            var t = obj as IChangePosition;
            return !ReferenceEquals(t, null) && t == this;
        }

        public override int GetHashCode()
        {
            // Uses the pointer's hash, matching the pointer-based ==.
            return __Instance.GetHashCode();
        }

        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Each read makes a fresh GetPageIndex call; no value is stored on the wrapper.
        /// </summary>
        public int PageIndex
        {
            get
            {
                return GetPageIndex();
            }
        }

        public int BlockNumber
        {
            get
            {
                return GetBlockNumber();
            }
        }

        public int ParagraphIndex
        {
            get
            {
                return GetParagraphIndex();
            }
        }

        public int SymbolIndex
        {
            get
            {
                return GetSymbolIndex();
            }
        }

        /// <summary>
        /// Explicit 8-byte layout with the vtable pointer as its single field at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// ctor and cctor are cdecl imports from the GarroNo library, bound by exact
            /// entry-point name.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IChangePosition@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IChangePosition@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}
