/*
 * Abstract managed wrapper for a native collection of IFuzzyString items. It offers index access,
 * Count and Application through abstract getters a derived class supplies. __GetOrCreateInstance
 * looks the native address up in the map held by IEnumerable, which this class shares with other
 * subclasses of IEnumerable. It reuses a live entry only when that entry is an IFuzzyStrings.
 * Equality and hashing use the native address, and every static hook ignores its arguments and
 * returns one fixed negative code.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// Collection to group the fuzzy strings.
    /// </summary>
    public unsafe abstract partial class IFuzzyStrings : IEnumerable, IDisposable
    {
        /// <summary>
        /// Size = 8 fits the single pointer-sized field at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Native constructor import. The EntryPoint text must match the GarroNo export
            /// exactly, or binding fails on first call.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFuzzyStrings@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFuzzyStrings@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Each static delegate slot is shared by every IFuzzyStrings wrapper and sits just above
        /// the hook of the same name.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        /// <summary>
        /// Leaves Result untouched and returns 0x80004001 cast unchecked to int, which is
        /// -2147467263. The constant is above int.MaxValue, so the cast would not compile without
        /// unchecked.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        /// <summary>
        /// Index is ignored as well; the result is the same fixed code.
        /// </summary>
        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        /// <summary>
        /// Result is a raw int*, which is why this hook is marked unsafe.
        /// </summary>
        private static unsafe int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// This class does no bounds check before the indexer forwards here; what an out-of-range
        /// Index does is up to the derived class.
        /// </summary>
        public abstract IFuzzyString GetElement(int Index);

        public abstract IEngine GetApplication();

        public abstract int GetCount();

        /// <summary>
        /// Item is a separate abstract member; the Element indexer calls GetElement, not Item.
        /// </summary>
        public abstract IFuzzyString Item(int Index);

        /// <summary>
        /// Both factories build an IFuzzyStringsInternal and differ only in the final flag: false
        /// here, true from a hook.
        /// </summary>
        internal static IFuzzyStrings __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IFuzzyStringsInternal(native.ToPointer(), skipVTables, false);
        }

        internal static IFuzzyStrings __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IFuzzyStringsInternal(native.ToPointer(), skipVTables, true);
        }

        internal static IFuzzyStrings __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero address gives null, not a wrapper.
            if (native == global::System.IntPtr.Zero) return null;

            WeakReference<IEnumerable> w;
            IEnumerable x;
            // The map is keyed by address alone, so an entry may hold a different IEnumerable
            // subclass. That case, like a collected target, falls through to building a new
            // wrapper.
            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out w) &&
                w.TryGetTarget(out x))
            {
                if (x is IFuzzyStrings)
                {
                    // A hook caller gets the cached wrapper without a count increase.
                    if (!calledFromHook)
                        ((IFuzzyStrings) x).__AddrefCallsCount++;

                    return (IFuzzyStrings) x;
                }
            }

            x = calledFromHook ?
                IFuzzyStrings.__CreateInstanceFromHook(native) : IFuzzyStrings.__CreateInstanceNoHook(native);
            // A new wrapper is counted only when the caller is not a hook, so one made from a hook
            // gets no increment here.
            if (!calledFromHook)
                ((IFuzzyStrings) x).__AddrefCallsCount++;

            // Registered through IEnumerable, so a later lookup for this address from IEnumerable
            // or any class using its map sees this wrapper.
            IEnumerable.__RegisterManagedInstance(native, x);
            return (IFuzzyStrings) x;
        }

        /// <summary>
        /// IndexerName gives the indexer the metadata name Element. The default name Item would
        /// clash with the Item method declared above.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Element")]
        public IFuzzyString this[int Index]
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
        /// Every read calls GetCount again; nothing is cached here.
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
        /// Equal when both are null or both wrap the same native address. ReferenceEquals avoids
        /// re-entering this operator.
        /// </summary>
        public static bool operator ==(IFuzzyStrings obj1, IFuzzyStrings obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
                return true;

            if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IFuzzyStrings obj1, IFuzzyStrings obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            // Other types become null through the as cast, and the overloaded != turns that into
            // false.
            var t = obj as IFuzzyStrings;
            return (t != (IFuzzyStrings) null) && (this == t);
        }

        /// <summary>
        /// Hash follows __Instance, so it agrees with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        #endregion
    }
}
