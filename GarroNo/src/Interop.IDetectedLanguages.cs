/*
 * Wraps a native, indexable collection of IDetectedLanguage objects. Unlike the single-object
 * wrappers, it keeps no map of its own: __GetOrCreateInstance looks up and registers through
 * IEnumerable.NativeToManagedMap and then checks that the found target is an IDetectedLanguages.
 * Both the indexer and Count forward to abstract methods, a static hook for each slot returns
 * E_NOTIMPL, and equality follows the native pointer.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Collections.Concurrent;
    using System.Security;

    public unsafe abstract partial class IDetectedLanguages : IEnumerable, IDisposable
    {
        /// <summary>
        /// Same eight-byte layout as the element wrapper, with one pointer-sized field at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDetectedLanguages@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDetectedLanguages@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// GetElement backs the indexer, and Item is a separate abstract lookup by index; both
        /// return a single element wrapper.
        /// </summary>
        public abstract IDetectedLanguage GetElement(int Index);

        public abstract IEngine GetApplication();

        public abstract int GetCount();

        public abstract IDetectedLanguage Item(int Index);

        internal static IDetectedLanguages __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IDetectedLanguagesInternal((void*) native, skipVTables, calledFromHook: false);
        }

        internal static IDetectedLanguages __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IDetectedLanguagesInternal((void*) native, skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Returns null for zero, otherwise reuses or creates the wrapper for this pointer in the
        /// map held by IEnumerable.
        /// </summary>
        internal static IDetectedLanguages __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            // All three conditions must hold. An entry whose live target is a wrapper of another
            // type fails the type test, so a new IDetectedLanguages is created and its
            // registration replaces that entry.
            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out var reference) && reference.TryGetTarget(out var target) && target is IDetectedLanguages existing)
            {
                if (!calledFromHook) existing.__AddrefCallsCount++;
                return existing;
            }

            // The target variable is reused to hold the new wrapper; the casts back to
            // IDetectedLanguages succeed because this class's factories built the wrapper. A new
            // wrapper is counted whether or not the call came from a hook.
            if (calledFromHook)
                target = __CreateInstanceFromHook(native);
            else
                target = __CreateInstanceNoHook(native);

            ((IDetectedLanguages) target).__AddrefCallsCount++;
            // Registration goes into the map held by IEnumerable, not into a map on this class.
            IEnumerable.__RegisterManagedInstance(native, target);
            return (IDetectedLanguages) target;
        }

        /// <summary>
        /// IndexerName makes the indexer appear as Element to other .NET languages; each read calls
        /// GetElement.
        /// </summary>
        [IndexerName("Element")]
        public IDetectedLanguage this[int Index] => GetElement(Index);

        public IEngine Application
        {
            get => GetApplication();
        }

        public int Count
        {
            get => GetCount();
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        /// <summary>
        /// The enumerator slot has a hook too, which returns E_NOTIMPL like the others and leaves
        /// Result unwritten.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        /// <summary>
        /// The count comes back through an int pointer and stays unwritten here.
        /// </summary>
        private static int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        /// <summary>
        /// Two wrappers over the same native pointer compare equal; both null gives true, and
        /// exactly one null gives false.
        /// </summary>
        public static bool operator==(IDetectedLanguages obj1, IDetectedLanguages obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IDetectedLanguages obj1, IDetectedLanguages obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            // A non-IDetectedLanguages object becomes null from the as cast and gives false.
            var arg = obj as IDetectedLanguages;
            return !ReferenceEquals(arg, null) && arg == this;
        }

        public override int GetHashCode()
        {
            // Hashes the native pointer, consistent with ==.
            return __Instance.GetHashCode();
        }

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;
    }
}
