/*
 * Wraps a native collection of tab positions as a GarroNo.IEnumerable subclass. It offers indexed
 * access, the owning engine and the count, plus abstract methods that delete one entry, delete all
 * entries, or add a tab from an alignment, a leader type and a position. Wrappers come from
 * __GetOrCreateInstance, which uses IEnumerable.NativeToManagedMap together with the other
 * IEnumerable subclasses. It reuses a live entry only when that entry is an ITabPositions.
 * Equality and hashing go by the native pointer.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <unmanaged>ITabPositions</unmanaged>
    public unsafe abstract partial class ITabPositions : global::GarroNo.IEnumerable, IDisposable
    {
        /// <summary>
        /// Mirrors the native object as one pointer at offset 0, with Size = 8 for a 64-bit
        /// pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Bound by exact exported symbol with Cdecl; the cctor binding adds the pointer _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITabPositions@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITabPositions@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        #region External delegates

        /// <summary>
        /// Static delegate slots, one copy shared by all instances of the class.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;

        /// <summary>
        /// DeleteAll's delegate carries only the instance pointer, since the method has no other
        /// input.
        /// </summary>
        private static Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;

        /// <summary>
        /// AddNew passes both enums by value and the position as an int, followed by an IntPtr slot
        /// for the new tab.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_ParagraphTabAlignmentEnum_GarroNo_TabLeaderTypeEnum_int_IntPtr
            _AddNewDelegateInstance;

        #endregion

        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        /// <unmanaged>long IEnumerable::GetElement([In] int32 Index, [Out] ITabPosition** Result)</unmanaged>
        public abstract global::GarroNo.ITabPosition GetElement(int Index);

        /// <unmanaged>long IEnumerable::GetApplication([Out] IEngine** Result)</unmanaged>
        public abstract global::GarroNo.IEngine GetApplication();

        /// <unmanaged>long IEnumerable::GetCount([Out] int32* Result)</unmanaged>
        public abstract int GetCount();

        /// <unmanaged>ITabPosition** Item(int Index)</unmanaged>
        public abstract global::GarroNo.ITabPosition Item(int Index);

        /// <unmanaged>void DeleteAt(int Index)</unmanaged>
        public abstract void DeleteAt(int Index);

        /// <unmanaged>void DeleteAll()</unmanaged>
        public abstract void DeleteAll();

        /// <unmanaged>ITabPosition** AddNew(enum ParagraphTabAlignmentEnum TabAlignment, enum
        /// TabLeaderTypeEnum LeaderType, int Position)</unmanaged>
        public abstract global::GarroNo.ITabPosition AddNew(global::GarroNo.ParagraphTabAlignmentEnum TabAlignment, global::GarroNo.TabLeaderTypeEnum LeaderType, int Position);

        /// <summary>
        /// new hides an inherited static of the same name, so a call through ITabPositions gets
        /// this typed factory. It builds an ITabPositionsInternal with false as the third argument
        /// and leaves the map alone.
        /// </summary>
        internal static new ITabPositions __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ITabPositionsInternal((void*)native, skipVTables, false);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook but passes true as the third argument.
        /// </summary>
        internal static new ITabPositions __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ITabPositionsInternal((void*)native, skipVTables, true);
        }

        /// <summary>
        /// Returns null for a zero pointer. A live map hit is reused only if it is an
        /// ITabPositions; otherwise a new wrapper is built with count 1 and passed to
        /// IEnumerable.__RegisterManagedInstance. Example: if pointer P maps to a live
        /// IParagraphLines, this returns a new ITabPositions rather than that object.
        /// </summary>
        internal static new ITabPositions __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            global::System.WeakReference<IEnumerable> result;
            global::GarroNo.IEnumerable m;
            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out result) &&
                result.TryGetTarget(out m))
            {
                if (m is global::GarroNo.ITabPositions)
                {
                    if (!calledFromHook)
                        ((global::GarroNo.ITabPositions) m).__AddrefCallsCount++;
                    return (global::GarroNo.ITabPositions) m;
                }
            }

            // m is typed IEnumerable, hence the casts below. Both factories return
            // ITabPositionsInternal through an ITabPositions return type, so the casts succeed.
            if (calledFromHook)
                m = __CreateInstanceFromHook(native);
            else
                m = __CreateInstanceNoHook(native);

            ((global::GarroNo.ITabPositions) m).__AddrefCallsCount++;
            global::GarroNo.IEnumerable.__RegisterManagedInstance(native, m);
            return (global::GarroNo.ITabPositions) m;
        }

        /// <summary>
        /// IndexerName renames the compiled indexer to Element so it does not clash with the
        /// abstract Item method; the indexer uses GetElement.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Element")]
        public ITabPosition this[int Index]
        {
            get => GetElement(Index);
        }

        public global::GarroNo.IEngine Application
        {
            get => GetApplication();
        }

        /// <summary>
        /// Count is fetched again on every read, so after DeleteAt or AddNew the next read reports
        /// whatever GetCount returns at that time.
        /// </summary>
        public int Count
        {
            get => GetCount();
        }

        /// <summary>
        /// Each hook returns the fixed value, negative after the unchecked cast, and writes nothing
        /// through Result.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetElementDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetCountDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _ItemDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Ignores Index, so nothing is deleted.
        /// </summary>
        private static int _DeleteAtDelegateHook(IntPtr __instance, int Index)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _DeleteAllDelegateHook(IntPtr __instance)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Ignores all three inputs and leaves the Result slot for the new tab unwritten.
        /// </summary>
        private static int _AddNewDelegateHook(IntPtr __instance, global::GarroNo.ParagraphTabAlignmentEnum TabAlignment,
            global::GarroNo.TabLeaderTypeEnum LeaderType, int Position, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }
        /// <summary>
        /// Equal when both are null or both wrap the same native pointer; null against a non-null
        /// wrapper is unequal.
        /// </summary>
        public static bool operator==(ITabPositions obj1, ITabPositions obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            }

            if ((object)obj1 == null || (object)obj2 == null)
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ITabPositions obj1, ITabPositions obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// The as-cast makes a wrapper of another IEnumerable subclass unequal even when it has the
        /// same pointer.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var other = obj as global::GarroNo.ITabPositions;
            return other != null && other == this;
        }

        /// <summary>
        /// Consistent with Equals: equal wrappers share __Instance and therefore share the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
