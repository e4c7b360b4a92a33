/*
 * Wraps a native collection of training results, identified by its address, in an abstract managed
 * class that is enumerable and exposes a count and indexed access. The indexer reads through
 * GetElement, while Item is a separate abstract member. __GetOrCreateInstance reuses a live
 * ITrainingResults found under the address in a map whose values are weak references to
 * IEnumerable, and otherwise creates, counts and registers a new wrapper. Equality and hashing
 * follow the native address.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class ITrainingResults : IEnumerable, IDisposable
    {
        /// <summary>
        /// Explicit 8-byte layout holding one pointer at offset 0, matching the start of the native
        /// collection object.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal unsafe struct __Internal
        {
            [FieldOffsetAttribute(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Cdecl import of a GarroNo export by name, taking the instance address and returning
            /// an IntPtr; the next import adds a second pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainingResults@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainingResults@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Constructs the Internal subclass over the pointer with false as the last argument; the
        /// hook variant passes true.
        /// </summary>
        internal static ITrainingResults __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new ITrainingResultsInternal(native.ToPointer(), skipVTables, false);
        }

        internal static ITrainingResults __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new ITrainingResultsInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Zero gives null. The map stores IEnumerable targets, so a live hit is returned only when
        /// it is an ITrainingResults; then its counter rises unless a hook called. A hit of any
        /// other type, a collected target or a miss all fall through to creating a new wrapper.
        /// </summary>
        internal static ITrainingResults __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<IEnumerable> w;
            // The out variable is typed IEnumerable, so it needs the type test and the casts
            // below.
            if (NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out var result))
            {
                if (result is ITrainingResults)
                {
                    if (!calledFromHook)
                      ((ITrainingResults)result).__AddrefCallsCount++;
                    return (ITrainingResults)result;
                }
            }
            // A new wrapper's counter goes from 0 to 1 whichever factory built it.
            result = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            ((ITrainingResults)result).__AddrefCallsCount++;
            // The indexer write replaces whatever entry this address held, including one whose
            // live target was another type.
            __RegisterManagedInstance(native, result);
            return (ITrainingResults)result;
        }

        public abstract ITrainingResult GetElement(int Index);
        public abstract ITrainingResult Item(int Index);
        public abstract int GetCount();
        /// <summary>
        /// IndexerName exposes this indexer as Element to languages that see indexers as named
        /// properties. Every read calls GetElement with the index unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Element")]
        public ITrainingResult this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }
        /// <summary>
        /// Calls GetCount on every read, so the count is never cached.
        /// </summary>
        public int Count
        {
            get
            {
                return GetCount();
            }
        }
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
        /// <summary>
        /// Each hook, including GetCount's with its int pointer, returns 0x80004001 unchecked,
        /// which is a negative int, and writes nothing to Result.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;
        private static int _GetElementDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;
        private static int _ItemDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
        private static int _GetCountDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        /// <summary>
        /// Equal for two nulls and unequal for one null. Otherwise the two wrappers' native
        /// addresses are compared.
        /// </summary>
        public static bool operator==(ITrainingResults obj1, ITrainingResults obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            } else if ((object)obj1 == null != ((object)obj2 == null))
            {
                return false;
            }

            return obj1.__Instance == ((ITrainingResults)obj2).__Instance;
        }

        public static bool operator!=(ITrainingResults obj1, ITrainingResults obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Null or another type gives false; an ITrainingResults goes through operator==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var __obj = obj as ITrainingResults;
            var __objRef = __obj as ITrainingResults;
            return !(__objRef is null) && this == __objRef;
        }

        /// <summary>
        /// The native address feeds the hash, matching address-based equality.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
