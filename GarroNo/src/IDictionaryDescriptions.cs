/*
 * Wraps a native collection of dictionary descriptions as an IEnumerable-derived class with count,
 * indexed access, deletion and typed creation, implemented by IDictionaryDescriptionsInternal.
 * __GetOrCreateInstance looks in the map on IEnumerable, accepts a live entry only if it is an
 * IDictionaryDescriptions, and otherwise creates, counts and registers a new wrapper. Every hook
 * returns a fixed code, and equality follows the native pointer.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IDictionaryDescriptions : IEnumerable, IDisposable
    {
        #region Virtual table registration

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The 8-byte layout holds only the pointer at offset 0.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;


            /// <summary>
            /// Resolved by exact export name in GarroNo with Cdecl.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                       EntryPoint="??0IDictionaryDescriptions@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                       EntryPoint="??0IDictionaryDescriptions@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// new hides the IEnumerable member of the same name; this one builds an
        /// IDictionaryDescriptionsInternal.
        /// </summary>
        new internal static IDictionaryDescriptions __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IDictionaryDescriptionsInternal((void*) native, skipVTables, callFromHook: false);
        }

        new internal static IDictionaryDescriptions __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IDictionaryDescriptionsInternal((void*) native, skipVTables, callFromHook: true);
        }

        /// <summary>
        /// A zero pointer gives null. A live matching wrapper is returned, counted unless called
        /// from a hook. Otherwise a new wrapper is counted once and registered.
        /// </summary>
        new internal static IDictionaryDescriptions __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == System.IntPtr.Zero)
                return null;

            WeakReference<IEnumerable> weakManaged;
            IEnumerable managed;
            // This map is shared with other IEnumerable-derived wrappers such as IBaseLanguages,
            // so the entry's type must be checked.
            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out weakManaged) && 
                weakManaged.TryGetTarget(out managed))
            {
                // If the live entry is some other wrapper type, control falls through and that
                // entry is replaced by a new IDictionaryDescriptions wrapper.
                if (managed is IDictionaryDescriptions)
                {
                    if (!calledFromHook)
                        ((IDictionaryDescriptions)(managed)).__AddrefCallsCount++;
                    return (IDictionaryDescriptions)(managed);
                }
            }
            // The flag only decides which factory runs; the count is raised once for a new wrapper
            // either way.
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            ((IDictionaryDescriptions)(managed)).__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);
            return (IDictionaryDescriptions)(managed);
        }

        #endregion

        /// <summary>
        /// GetElement backs the indexer; Item is its own abstract method taking the same index.
        /// </summary>
        public abstract IDictionaryDescription GetElement(int Index);
        public abstract IEngine GetApplication();
        public abstract int GetCount();
        public abstract IDictionaryDescription Item(int Index);
        public abstract void DeleteAt(int Index);
        public abstract void DeleteAll();
        /// <summary>
        /// AddNew takes a DictionaryTypeEnum, unlike the argument-free AddNew of IBaseLanguages.
        /// </summary>
        public abstract IDictionaryDescription AddNew(DictionaryTypeEnum Type);
        /// <summary>
        /// The indexer is exposed as Element to other .NET languages, since the name Item is
        /// already used by a method here.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Element")]
        public IDictionaryDescription this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }
        
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        
        /// <summary>
        /// Re-read through GetCount on every access.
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
        /// Each hook ignores its arguments and returns the same fixed negative code.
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
        /// The count is returned through an int pointer.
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
        private static int _DeleteAllDelegateHook(System.IntPtr __instance)
        {
            return -2147467263;
        }

        /// <summary>
        /// The dictionary type is passed by value ahead of the Result pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_DictionaryTypeEnum_IntPtr _AddNewDelegateInstance;
        private static int _AddNewDelegateHook(System.IntPtr __instance, GarroNo.DictionaryTypeEnum Type, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        #endregion
        
        #region Virtual table setup

        /// <summary>
        /// Static, so all IDictionaryDescriptions wrappers share them.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        #endregion

        /// <summary>
        /// Native pointers decide equality once both sides are non-null; two nulls are equal.
        /// </summary>
        public static bool operator ==(IDictionaryDescriptions obj1, IDictionaryDescriptions obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IDictionaryDescriptions obj1, IDictionaryDescriptions obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Non-IDictionaryDescriptions objects and null give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            IDictionaryDescriptions item = obj as IDictionaryDescriptions;
            return !ReferenceEquals(item, null) && item == this;
        }

        /// <summary>
        /// Uses the same pointer as == so equal wrappers hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
