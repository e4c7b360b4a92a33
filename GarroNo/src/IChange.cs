/*
 * Presents a native change record to managed code as an abstract class. Subclasses supply the
 * getters for its application, change and modification type, reference and user locations, and its
 * text or picture views, and read-only properties forward to those getters. __GetOrCreateInstance
 * turns a native pointer into a wrapper: it reuses a live one from the static weak-reference map,
 * otherwise it builds an IChangeInternal, and it counts each acquisition in __AddrefCallsCount.
 * Equality and hashing go by the wrapped pointer, and both the finalizer and Dispose route into
 * Dispose(bool).
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace GarroNo
{
    public unsafe abstract partial class IChange : IDisposable
    {
        /// <summary>
        /// Every IChange wrapper shares this map, keyed by native pointer. Weak references let an
        /// unused wrapper be collected while its entry remains. ConcurrentDictionary allows lookups
        /// and writes from several threads.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IChange>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IChange>>();

        private protected int __PointerAdjustment;
        /// <summary>
        /// These getters are abstract, so a subclass such as IChangeInternal supplies each value.
        /// The properties below call them again on every read and cache nothing.
        /// </summary>
        public abstract IEngine GetApplication();

        public abstract DocumentChangeTypeEnum GetChangeType();

        public abstract ModificationTypeEnum GetModificationType();

        public abstract IChangeLocation GetReferenceLocation();

        public abstract IChangeLocation GetUserLocation();

        public abstract ITextChange GetAsTextChange();

        public abstract IPictureChange GetAsPictureChange();

        /// <summary>
        /// Holds the native pointer this wrapper stands for. It is the key for equality,
        /// GetHashCode and map removal, and only this class and its subclasses in the assembly can
        /// set it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Builds a new IChangeInternal every time, without consulting the map. It differs from
        /// __CreateInstanceFromHook only in passing false instead of true as the last constructor
        /// argument.
        /// </summary>
        internal static global::GarroNo.IChange __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IChangeInternal((void*) native, skipVTables, false);
        }

        internal static global::GarroNo.IChange __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IChangeInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Example for pointer P: the first non-hook call misses, creates a wrapper, sets its count
        /// to 1 and registers it. A second non-hook call finds the same wrapper alive and raises
        /// the count to 2. A calledFromHook call returns that wrapper with the count still 2.
        /// </summary>
        internal static global::GarroNo.IChange __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)

        {
            if (native == IntPtr.Zero)
                return null;

            WeakReference<global::GarroNo.IChange> old;
            global::GarroNo.IChange ret;
            // A hit needs both an entry and a target that has not been collected. An entry whose
            // wrapper is gone counts as a miss, and the registration below overwrites it.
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
        /// The indexer assignment inserts or replaces, so registering a pointer a second time swaps
        /// in the new wrapper instead of throwing.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IChange @managed)
        {
            NativeToManagedMap[native] = new WeakReference<global::GarroNo.IChange>(@managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance. After that,
        /// __GetOrCreateInstance builds a fresh wrapper for the pointer.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<global::GarroNo.IChange> old;
            NativeToManagedMap.TryRemove(__Instance, out old);
        }

        private static void*[] __ManagedVTables;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_DocumentChangeTypeEnumPtr _GetChangeTypeDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_ModificationTypeEnumPtr _GetModificationTypeDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetReferenceLocationDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetUserLocationDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsTextChangeDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsPictureChangeDelegateInstance;

        /// <summary>
        /// Each hook takes the instance pointer, any arguments and a result out-pointer. It never
        /// writes Result and returns one fixed negative status; unchecked is needed because
        /// 0x80004001 exceeds int.MaxValue.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetChangeTypeDelegateHook(global::System.IntPtr __instance, DocumentChangeTypeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetModificationTypeDelegateHook(global::System.IntPtr __instance, ModificationTypeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetReferenceLocationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetUserLocationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsTextChangeDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsPictureChangeDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }


        private static void*[] _Thunks;

        /// <summary>
        /// Volatile so other threads see the latest written value. It is raised on every creation
        /// and on every non-hook reuse.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// Runs only when Dispose() was never called, because Dispose() suppresses finalization.
        /// </summary>
        ~IChange()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            // Dispose(true) runs before SuppressFinalize, so if it throws, the finalizer stays
            // registered and later runs with false.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Two nulls are equal, and exactly one null is not. Otherwise two distinct wrappers over
        /// the same native pointer compare equal.
        /// </summary>
        public static bool operator==(IChange obj1, IChange obj2)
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

        public static bool operator!=(IChange obj1, IChange obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var t = obj as IChange;
            return !ReferenceEquals(t, null) && t == this;
        }

        public override int GetHashCode()
        {
            // Hashes the pointer so that hashing agrees with ==.
            return __Instance.GetHashCode();
        }

        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public DocumentChangeTypeEnum ChangeType
        {
            get
            {
                return GetChangeType();
            }
        }

        public ModificationTypeEnum ModificationType
        {
            get
            {
                return GetModificationType();
            }
        }

        public IChangeLocation ReferenceLocation
        {
            get
            {
                return GetReferenceLocation();
            }
        }

        public IChangeLocation UserLocation
        {
            get
            {
                return GetUserLocation();
            }
        }

        /// <summary>
        /// An 8-byte explicit layout holding only the vtable pointer at offset 0, which is one
        /// pointer's size in a 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// ctor and cctor bind two cdecl exports of the GarroNo library by exact entry-point
            /// name. Each takes the instance pointer and returns a pointer, and cctor also takes a
            /// second pointer, _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IChange@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IChange@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}
