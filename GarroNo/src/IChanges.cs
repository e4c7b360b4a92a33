/*
 * Wraps a native list of change records as an abstract class whose subclasses return an element or
 * item by index and the count. An indexer named Element and a Count property forward to those
 * getters. __GetOrCreateInstance maps a native pointer to a wrapper through a map whose entries
 * are typed as IEnumerable, creating an IChangesInternal when no suitable live entry exists.
 * Equality and hashing compare the wrapped pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace GarroNo
{
    public unsafe abstract partial class IChanges : IEnumerable, IDisposable
    {
        /// <summary>
        /// GetElement and Item both take an index and return an IChange; the indexer below uses
        /// GetElement. No bounds check is made before the index reaches the subclass.
        /// </summary>
        public abstract IChange GetElement(int Index);

        public abstract IChange Item(int Index);

        public abstract int GetCount();

        internal static global::GarroNo.IChanges __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IChangesInternal((void*) native, skipVTables, false);
        }

        internal static global::GarroNo.IChanges __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IChangesInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// The new modifier hides a same-named inherited member, so calls through an IChanges-typed
        /// expression reach this version.
        /// </summary>
        internal static new global::GarroNo.IChanges __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            WeakReference<IEnumerable> old;
            IEnumerable ret;
            // The map stores IEnumerable targets, so a hit also has to be an IChanges. A live
            // entry of another type falls through to creating a new wrapper.
            if (NativeToManagedMap.TryGetValue(native, out old) && old.TryGetTarget(out ret) && ret is global::GarroNo.IChanges)
            {
                // Only non-hook hits raise the count; a new wrapper is counted once whichever
                // factory built it.
                if (!calledFromHook)
                    ((global::GarroNo.IChanges) ret).__AddrefCallsCount++;
                return (global::GarroNo.IChanges) ret;
            }
            if (calledFromHook)
                ret = __CreateInstanceFromHook(native);
            else
                ret = __CreateInstanceNoHook(native);

            ((global::GarroNo.IChanges) ret).__AddrefCallsCount++;
            __RegisterManagedInstance(native, ret);

            return (global::GarroNo.IChanges) ret;
        }

        /// <summary>
        /// IndexerName makes the indexer appear under the name Element to languages that see
        /// indexers as named properties; C# callers still write list[i].
        /// </summary>
        [IndexerName("Element")]
        public IChange this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }

        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        private static void*[] __ManagedVTables;

        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        /// <summary>
        /// The GetEnumerator hook has no abstract counterpart in this class. Like the others, it
        /// leaves Result unwritten and returns a fixed negative status.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static void*[] _Thunks;

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // A non-IChanges argument becomes null through as, so Equals returns false.
            var t = obj as IChanges;
            return !ReferenceEquals(t, null) && t == this;
        }

        public static bool operator==(IChanges obj1, IChanges obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            // Separate wrappers over one native pointer are ==, and GetHashCode below agrees by
            // hashing that pointer.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IChanges obj1, IChanges obj2)
        {
            return !(obj1 == obj2);
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Explicit 8-byte layout holding only the vtable pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// cdecl imports from the GarroNo library bound by exact entry-point names; cctor also
            /// receives a second pointer, _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IChanges@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IChanges@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}
