/*
 * Wraps a native collection of pictures, reached through a pointer whose first field is a vtable
 * pointer. __GetOrCreateInstance turns a native address into one shared wrapper. It looks the
 * address up in the NativeToManagedMap inherited from the GarroNo.IEnumerable base, and on a miss
 * it builds an IPDFPicturesInternal and registers it there. The indexer and the Count and
 * Application properties forward to abstract methods that the concrete subclass implements.
 * Equality and hashing go by native address, so two wrappers of one object compare equal.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class IPDFPictures : global::GarroNo.IEnumerable, IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The declared native layout is just this pointer-sized field at offset 0, which is
            /// why the struct has an explicit size of 8 bytes.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Both functions are bound by exact export name from the GarroNo library with the
            /// Cdecl convention. Each takes the instance address and returns a pointer, and cctor
            /// also takes a second address _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFPictures@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFPictures@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Both factories build the same internal subclass and differ only in the final flag: false
        /// here, true in __CreateInstanceFromHook. skipVTables is passed through unchanged.
        /// </summary>
        internal static global::GarroNo.IPDFPictures __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPDFPicturesInternal((native.ToPointer()), skipVTables, false);
        }

        internal static global::GarroNo.IPDFPictures __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPDFPicturesInternal((native.ToPointer()), skipVTables, true);
        }

        /// <summary>
        /// A zero address yields null and the map is never consulted.
        /// </summary>
        internal static global::GarroNo.IPDFPictures __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            // The map is shared with other IEnumerable subclasses, so a live entry is reused only
            // if it is already an IPDFPictures. A collected target or a wrapper of another type
            // falls through to creating a new wrapper.
            if (global::GarroNo.IEnumerable.NativeToManagedMap.TryGetValue(native, out WeakReference<global::GarroNo.IEnumerable> result) &&
                result.TryGetTarget(out global::GarroNo.IEnumerable managed) && managed is global::GarroNo.IPDFPictures casted)
            {
                // Reuse from a hook is not counted. For example, two ordinary lookups of one
                // address return the same object with __AddrefCallsCount at 2.
                if (!calledFromHook)
                    casted.__AddrefCallsCount++;

                return casted;
            }

            // A newly built wrapper is counted once even when calledFromHook is true, unlike the
            // reuse path above.
            managed = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            ((global::GarroNo.IPDFPictures)managed).__AddrefCallsCount++;
            global::GarroNo.IEnumerable.__RegisterManagedInstance(native, managed);
            return (global::GarroNo.IPDFPictures)managed;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        /// <summary>
        /// Like every hook in this class, it ignores its arguments, writes nothing through Result
        /// and returns the same fixed negative value.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static int _GetElementDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static int _GetCountDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static int _ItemDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;

        private static int _DeleteAtDelegateHook(IntPtr __instance, int Index)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;

        private static int _DeleteAllDelegateHook(IntPtr __instance)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _AddNewDelegateInstance;

        private static int _AddNewDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        public abstract global::GarroNo.IPDFPicture GetElement(int Index);

        /// <summary>
        /// The indexer is renamed Element because its default CLR name, Item, would clash with the
        /// abstract Item(int) method declared below.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Element")]
        public global::GarroNo.IPDFPicture this[int Index]
        {
            get
            {
                var __ret = GetElement(Index);
                return __ret;
            }
        }

        public abstract global::GarroNo.IEngine GetApplication();

        public global::GarroNo.IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        public abstract int GetCount();

        /// <summary>
        /// Each read calls GetCount again; nothing is cached in this class.
        /// </summary>
        public int Count
        {
            get
            {
                var __ret = GetCount();
                return __ret;
            }
        }

        public abstract global::GarroNo.IPDFPicture Item(int Index);

        public abstract void DeleteAt(int Index);

        public abstract void DeleteAll();

        public abstract global::GarroNo.IPDFPicture AddNew();

        /// <summary>
        /// ReferenceEquals does the null checks so they do not recurse into this overloaded
        /// operator. When both sides are non-null, only their __Instance addresses decide the
        /// result.
        /// </summary>
        public static bool operator==(IPDFPictures obj1, IPDFPictures obj2)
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

        public static bool operator!=(IPDFPictures obj1, IPDFPictures obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Returns false for null and for any object that is not an IPDFPictures; otherwise it
        /// defers to == above.
        /// </summary>
        public override bool Equals(object obj) 
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var result = obj as global::GarroNo.IPDFPictures;
            return result != null && result == this;
        }

        /// <summary>
        /// Hashes the same address that == compares, so equal wrappers get equal hash codes.
        /// </summary>
        public override int GetHashCode() 
        {
            return __Instance.GetHashCode();
        }
    }
}
