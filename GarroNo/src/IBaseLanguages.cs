/*
 * Wraps a native collection of IBaseLanguage objects as a class derived from IEnumerable, with
 * count, indexed access, deletion and creation exposed as abstract methods that
 * IBaseLanguagesInternal implements. __GetOrCreateInstance uses the map on IEnumerable rather than
 * one typed to this class. It accepts a live entry only if it is an IBaseLanguages; otherwise it
 * builds and registers a new wrapper. Every hook returns a fixed code, and equality follows the
 * native pointer.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IBaseLanguages : IEnumerable, IDisposable
    {
        #region Virtual table registration

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// Same 8-byte layout as the other wrappers: one pointer at offset 0.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;


            /// <summary>
            /// These entry points are resolved by exact name in the GarroNo library with Cdecl.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                       EntryPoint="??0IBaseLanguages@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                       EntryPoint="??0IBaseLanguages@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// new hides the IEnumerable member of the same name, so a call through this type yields an
        /// IBaseLanguagesInternal.
        /// </summary>
        new internal static IBaseLanguages __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IBaseLanguagesInternal((void*) native, skipVTables, callFromHook: false);
        }

        new internal static IBaseLanguages __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IBaseLanguagesInternal((void*) native, skipVTables, callFromHook: true);
        }

        /// <summary>
        /// A zero pointer gives null. A live IBaseLanguages found in the map is returned, with its
        /// count raised unless calledFromHook is set. Any other outcome creates a wrapper, counts
        /// it once and registers it.
        /// </summary>
        new internal static IBaseLanguages __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == System.IntPtr.Zero)
                return null;

            WeakReference<IEnumerable> weakManaged;
            IEnumerable managed;
            // The map is shared by every IEnumerable-derived wrapper, so a live entry for this
            // pointer may be a wrapper of another type.
            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out weakManaged) && 
                weakManaged.TryGetTarget(out managed))
            {
                // An entry of another type is passed over: control falls through, and a new
                // IBaseLanguages wrapper is registered under the same pointer.
                if (managed is IBaseLanguages)
                {
                    if (!calledFromHook)
                        ((IBaseLanguages)(managed)).__AddrefCallsCount++;
                    return (IBaseLanguages)(managed);
                }
            }
            // The factory is chosen by the hook flag; the count rises once for the new wrapper
            // either way.
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            ((IBaseLanguages)(managed)).__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);
            return (IBaseLanguages)(managed);
        }

        #endregion

        /// <summary>
        /// GetElement backs the indexer below; Item is a separate abstract method that takes the
        /// same index.
        /// </summary>
        public abstract IBaseLanguage GetElement(int Index);
        public abstract IEngine GetApplication();
        public abstract int GetCount();
        public abstract IBaseLanguage Item(int Index);
        public abstract void DeleteAt(int Index);
        public abstract void DeleteAll();
        public abstract IBaseLanguage AddNew();
        /// <summary>
        /// IndexerName makes the indexer appear as Element to other .NET languages; the default
        /// name, Item, is already taken by the Item method above.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Element")]
        public IBaseLanguage this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }
        
        /// <summary>
        /// Read-only, fetched through GetApplication on every access.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        
        /// <summary>
        /// Not cached; each read calls GetCount.
        /// </summary>
        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        #region Delegate instances

        /// <summary>
        /// As in the other wrappers, each hook ignores its arguments and returns the same fixed
        /// negative code.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
        private static int _GetEnumeratorDelegateHook(System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;
        private static int _GetElementDelegateHook(System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static int _GetApplicationDelegateHook(System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// The count comes back through an int pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
        private static int _GetCountDelegateHook(System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;
        private static int _ItemDelegateHook(System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;
        private static int _DeleteAtDelegateHook(System.IntPtr __instance, int Index)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;
        /// <summary>
        /// DeleteAll needs no argument beyond the instance pointer.
        /// </summary>
        private static int _DeleteAllDelegateHook(System.IntPtr __instance)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _AddNewDelegateInstance;
        private static int _AddNewDelegateHook(System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        #endregion
        
        #region Virtual table setup

        /// <summary>
        /// Static arrays shared by all IBaseLanguages wrappers.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        #endregion

        /// <summary>
        /// Null against null is equal, and null against non-null is not; otherwise the native
        /// pointers decide.
        /// </summary>
        public static bool operator ==(IBaseLanguages obj1, IBaseLanguages obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IBaseLanguages obj1, IBaseLanguages obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Any object that is not an IBaseLanguages, including null, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            IBaseLanguages item = obj as IBaseLanguages;
            return !ReferenceEquals(item, null) && item == this;
        }

        /// <summary>
        /// Matches ==, because both use __Instance.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
