/*
 * Abstract managed wrapper for a native collection of strings. It offers read and write by index,
 * insertion, appending, deletion, copying from another collection, Count and Application, all as
 * abstract members a derived class supplies. The Element indexer forwards get to GetElement and
 * set to PutElement. __GetOrCreateInstance reuses a live wrapper from the map kept by IEnumerable
 * only when it is an IStringsCollection; otherwise it builds and registers a new one. Equality and
 * hashing go by native address, and each static hook returns one fixed negative code without doing
 * any work.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// Collection to group the strings.
    /// </summary>
    public unsafe abstract partial class IStringsCollection : IEnumerable, IDisposable
    {
        /// <summary>
        /// One pointer-sized field at offset 0, hence Size = 8.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// The calling convention and EntryPoint must match the native export exactly, or
            /// binding fails when ctor is first called.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IStringsCollection@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IStringsCollection@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Static: one delegate slot for the whole class, paired with the hook below it.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        /// <summary>
        /// Returns 0x80004001 forced into an int by unchecked, giving -2147467263. Without
        /// unchecked, a constant above int.MaxValue would be a compile error.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_charPtrPtr _GetElementDelegateInstance;

        /// <summary>
        /// Result is passed by ref but never assigned, so the caller's string keeps whatever it
        /// held before.
        /// </summary>
        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_charPtr _PutElementDelegateInstance;

        /// <summary>
        /// Neither Index nor Value is read; only the fixed code comes back.
        /// </summary>
        private static int _PutElementDelegateHook(global::System.IntPtr __instance, int Index, string Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static unsafe int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_charPtrPtr _ItemDelegateInstance;

        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Argument order is Value then Index, the reverse of PutElement.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr_int _InsertAtDelegateInstance;

        private static int _InsertAtDelegateHook(global::System.IntPtr __instance, string Value, int Index)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _AddDelegateInstance;

        private static int _AddDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;

        /// <summary>
        /// Index is not checked or used; the return is the same fixed code.
        /// </summary>
        private static int _DeleteAtDelegateHook(global::System.IntPtr __instance, int Index)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;

        /// <summary>
        /// Takes only the instance pointer, like the other argument-free hooks.
        /// </summary>
        private static int _DeleteAllDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// From arrives as a raw address here, while the managed CopyFrom takes an
        /// IStringsCollection.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// GetElement and PutElement back the Element indexer. Item is a separate abstract member
        /// the indexer never calls.
        /// </summary>
        public abstract string GetElement(int Index);

        public abstract void PutElement(int Index, string Value);

        public abstract IEngine GetApplication();

        public abstract int GetCount();

        public abstract string Item(int Index);

        /// <summary>
        /// Value comes first and the position second, as in the matching hook.
        /// </summary>
        public abstract void InsertAt(string Value, int Index);

        public abstract void Add(string Value);

        public abstract void DeleteAt(int Index);

        public abstract void DeleteAll();

        /// <summary>
        /// The source is another wrapper of this same abstract type; the derived class decides how
        /// a null source or a copy from itself behaves.
        /// </summary>
        public abstract void CopyFrom(IStringsCollection From);

        /// <summary>
        /// Both factories create an IStringsCollectionInternal from the raw pointer; only the last
        /// argument differs: false here, true from a hook.
        /// </summary>
        internal static IStringsCollection __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IStringsCollectionInternal(native.ToPointer(), skipVTables, false);
        }

        internal static IStringsCollection __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IStringsCollectionInternal(native.ToPointer(), skipVTables, true);
        }

        internal static IStringsCollection __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero address returns null immediately.
            if (native == global::System.IntPtr.Zero) return null;

            WeakReference<IEnumerable> w;
            IEnumerable x;
            // The map belongs to IEnumerable and is keyed only by address, so a live entry of a
            // different subclass is skipped. Such an entry, or a collected one, leads to a new
            // wrapper below.
            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out w) &&
                w.TryGetTarget(out x))
            {
                if (x is IStringsCollection)
                {
                    // Reuse from a hook leaves the count as it is.
                    if (!calledFromHook)
                        ((IStringsCollection) x).__AddrefCallsCount++;

                    return (IStringsCollection) x;
                }
            }

            // A new wrapper is counted even when a hook requested it, unlike the reuse path above.
            x = calledFromHook ?
                IStringsCollection.__CreateInstanceFromHook(native) : IStringsCollection.__CreateInstanceNoHook(native);
            ((IStringsCollection) x).__AddrefCallsCount++;

            // Registered in the IEnumerable map, where the next lookup for this address will find
            // it.
            IEnumerable.__RegisterManagedInstance(native, x);
            return (IStringsCollection) x;
        }

        /// <summary>
        /// Named Element in metadata because the default name Item is already taken by the Item
        /// method. The setter forwards value to PutElement.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Element")]
        public string this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
            set
            {
                PutElement(Index, value);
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
        /// Calls GetCount on every read; the value is not stored.
        /// </summary>
        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        #region Virtual table interop

        #region Managed virtual tables and thunks

        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        #endregion

        #endregion

        #region Equals and GetHashCode

        /// <summary>
        /// Both null, or both over the same native address, means equal. ReferenceEquals keeps the
        /// null checks from recursing into this operator.
        /// </summary>
        public static bool operator ==(IStringsCollection obj1, IStringsCollection obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
                return true;

            if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IStringsCollection obj1, IStringsCollection obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// The as cast yields null for foreign types, and the overloaded != then gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            var t = obj as IStringsCollection;
            return (t != (IStringsCollection) null) && (this == t);
        }

        /// <summary>
        /// Hashing the address keeps GetHashCode consistent with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        #endregion
    }
}
