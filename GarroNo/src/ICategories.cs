/*
 * Wraps a native category collection as an abstract managed class whose operations are left to the
 * concrete subclass ICategoriesInternal. Those operations are element access, adding by label,
 * deleting, counting and finding, and the two factory methods build the subclass.
 * __GetOrCreateInstance turns a native pointer into a wrapper. It looks the pointer up in the
 * weak-reference map kept by IEnumerable and reuses a live ICategories found there; otherwise it
 * builds and registers a new one. Equality and hashing go by the native pointer __Instance, so two
 * wrappers over one native object compare equal. The indexer and Count forward to GetElement and
 * GetCount on every access.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace GarroNo
{
    public unsafe abstract partial class ICategories : IEnumerable, global::System.IDisposable
    {
        /// <summary>
        /// Mirrors the native object layout as 8 bytes with one pointer at offset 0; the new
        /// modifier hides a member of the same name inherited from the base type.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal new struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Bound by exported symbol in the GarroNo library with the Cdecl convention; ctor
            /// receives only the instance pointer and returns a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICategories@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Takes the instance pointer plus a second pointer _0 to the object being copied from.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICategories@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Each static delegate field is paired with the hook method after it, whose parameter list
        /// matches the shape spelled out in the delegate type name.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        /// <summary>
        /// Like every hook stub in this class, it ignores its arguments, writes nothing through
        /// Result and returns the same fixed code.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr_IntPtr _AddNewDelegateInstance;

        private static int _AddNewDelegateHook(global::System.IntPtr __instance, string Label, global::System.IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;

        private static int _DeleteAtDelegateHook(global::System.IntPtr __instance, int Index)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;

        private static int _DeleteAllDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr_intPtr _FindDelegateInstance;

        private static int _FindDelegateHook(global::System.IntPtr __instance, string Description, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        /// <summary>
        /// ICategoriesInternal is created with new by the factories, so it is concrete and must
        /// implement every abstract member declared here.
        /// </summary>
        public abstract ICategory GetElement(int Index);

        public abstract ICategory AddNew(string Label);

        public abstract void DeleteAt(int Index);

        public abstract void DeleteAll();

        public abstract int GetCount();

        public abstract int Find(string Description);

        public abstract ICategory Item(int Index);

        /// <summary>
        /// Null-safe: two nulls are equal and one null is unequal. Otherwise two wrappers are equal
        /// when they hold the same native address, even if they are distinct managed objects.
        /// </summary>
        public static bool operator ==(ICategories obj1, ICategories obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
                return true;
            if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ICategories obj1, ICategories obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Null and any object that is not an ICategories give false; otherwise the result comes
        /// from == and so from the native address.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) {
                return false;
            }
            var instance = obj as ICategories;
            return instance != null && instance == this;
        }

        /// <summary>
        /// Hashes the native pointer so that wrappers equal under == also hash alike, as
        /// dictionaries and sets require.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// IndexerName makes the indexer appear as Element to languages that see it as a named
        /// property; each read calls GetElement.
        /// </summary>
        [IndexerName("Element")]
        public ICategory this[int Index] { get { return GetElement(Index); } }

        /// <summary>
        /// Not cached: every read calls GetCount again.
        /// </summary>
        public int Count { get { return GetCount(); } }

        internal static ICategories __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ICategoriesInternal(native.ToPointer(), skipVTables);
        }

        internal static ICategories __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ICategoriesInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// A zero pointer gives null. For example, the first call for pointer p creates a wrapper
        /// with __AddrefCallsCount 1, and a second ordinary call returns that same wrapper with the
        /// count at 2. A later call with calledFromHook true returns it with the count still 2.
        /// </summary>
        internal static ICategories __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            global::System.WeakReference<IEnumerable> managed;
            IEnumerable result = null;
            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out managed) && managed.TryGetTarget(out result))
            {
                // The map is shared with other IEnumerable wrappers, so the entry for this pointer
                // may hold another type. In that case the lookup falls through, and a new
                // ICategories wrapper is built and registered for the same pointer.
                if (typeof(ICategories).IsAssignableFrom(result.GetType())) {
                    if (!calledFromHook)
                        ((ICategories)result).__AddrefCallsCount++;
                    return (ICategories)result;
                }
            }

            // A new wrapper is counted once whichever factory built it, unlike the reuse path
            // above, which skips the count for hook calls.
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);
            ((ICategories)result).__AddrefCallsCount++;
            IEnumerable.__RegisterManagedInstance(native, result);
            return (ICategories)result;
        }
    }
}
