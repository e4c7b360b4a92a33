/*
 * Wraps a native collection of paragraph lines as a subclass of GarroNo.IEnumerable, exposing
 * element access by index, the owning engine and the count. __GetOrCreateInstance looks pointers
 * up in IEnumerable.NativeToManagedMap and registers new wrappers there. That map is also used by
 * other IEnumerable subclasses, so a lookup must check the type of what it finds. Equality and
 * hashing compare the native __Instance.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <unmanaged>IParagraphLines</unmanaged>
    public unsafe abstract partial class IParagraphLines : global::GarroNo.IEnumerable, IDisposable
    {
        /// <summary>
        /// Mirrors the native object as a single pointer at offset 0, with Size = 8 for a 64-bit
        /// pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Bound by exact exported symbol with Cdecl; cctor differs from ctor only in taking
            /// the extra pointer _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParagraphLines@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParagraphLines@@QEAA@AEBU0@@Z")]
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
        #endregion

        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        /// <unmanaged>long IEnumerable::GetElement([In] int32 Index, [Out] IParagraphLine** Result)</unmanaged>
        public abstract global::GarroNo.IParagraphLine GetElement(int Index);

        /// <unmanaged>long IEnumerable::GetApplication([Out] IEngine** Result)</unmanaged>
        public abstract global::GarroNo.IEngine GetApplication();

        /// <unmanaged>long IEnumerable::GetCount([Out] int32* Result)</unmanaged>
        public abstract int GetCount();

        /// <unmanaged>IParagraphLine** Item(int Index)</unmanaged>
        public abstract global::GarroNo.IParagraphLine Item(int Index);

        /// <summary>
        /// new marks that this hides an inherited static of the same name, so a call through
        /// IParagraphLines gets this typed factory. It returns an IParagraphLinesInternal with
        /// false as the third argument and does not touch the map.
        /// </summary>
        internal static new IParagraphLines __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IParagraphLinesInternal((void*)native, skipVTables, false);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook but passes true as the third argument.
        /// </summary>
        internal static new IParagraphLines __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IParagraphLinesInternal((void*)native, skipVTables, true);
        }

        /// <summary>
        /// A live hit from the shared map is reused only when it is an IParagraphLines. Otherwise a
        /// new wrapper is built with count 1 and handed to IEnumerable.__RegisterManagedInstance.
        /// Example: if pointer P maps to a live ITabPositions, this call returns a new
        /// IParagraphLines rather than that object. A zero pointer returns null.
        /// </summary>
        internal static new IParagraphLines __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            global::System.WeakReference<IEnumerable> result;
            global::GarroNo.IEnumerable m;
            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out result) &&
                result.TryGetTarget(out m))
            {
                if (m is global::GarroNo.IParagraphLines)
                {
                    if (!calledFromHook)
                        ((global::GarroNo.IParagraphLines) m).__AddrefCallsCount++;
                    return (global::GarroNo.IParagraphLines) m;
                }
            }

            // m is typed IEnumerable here, hence the casts that follow. Both factories return
            // IParagraphLinesInternal through an IParagraphLines return type, so those casts
            // succeed.
            if (calledFromHook)
                m = __CreateInstanceFromHook(native);
            else
                m = __CreateInstanceNoHook(native);

            ((global::GarroNo.IParagraphLines) m).__AddrefCallsCount++;
            global::GarroNo.IEnumerable.__RegisterManagedInstance(native, m);
            return (global::GarroNo.IParagraphLines) m;
        }

        /// <summary>
        /// IndexerName gives the compiled indexer the name Element, because the default name Item
        /// would clash with the abstract Item method. The indexer calls GetElement, not Item.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Element")]
        public IParagraphLine this[int Index]
        {
            get => GetElement(Index);
        }

        public global::GarroNo.IEngine Application
        {
            get => GetApplication();
        }

        /// <summary>
        /// Each read calls GetCount again, so a loop that tests i &lt; Count makes one call per
        /// iteration.
        /// </summary>
        public int Count
        {
            get => GetCount();
        }

        /// <summary>
        /// Each hook returns the fixed value, negative after the unchecked cast, and writes nothing
        /// through Result; Index is ignored.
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
        /// Equal when both are null or both wrap the same native pointer; null against a non-null
        /// wrapper is unequal.
        /// </summary>
        public static bool operator==(IParagraphLines obj1, IParagraphLines obj2)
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

        public static bool operator!=(IParagraphLines obj1, IParagraphLines obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// The as-cast means an object of another IEnumerable subclass over the same pointer is
        /// still unequal here.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var other = obj as global::GarroNo.IParagraphLines;
            return other != null && other == this;
        }

        public override int GetHashCode()
        {
            // Matches Equals: equal wrappers share __Instance and therefore share the hash.
            return __Instance.GetHashCode();
        }
    }
}
