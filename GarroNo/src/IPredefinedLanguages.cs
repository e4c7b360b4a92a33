/*
 * Wraps a native list of predefined languages in an abstract managed class whose concrete
 * instances are IPredefinedLanguagesInternal objects. __GetOrCreateInstance turns a native pointer
 * into a wrapper by looking it up in the shared IEnumerable map, or by creating a wrapper and
 * registering it there, and it counts add-references as it goes. The indexer and properties
 * forward to abstract getters that the concrete subclass implements. Equality and hashing use the
 * native address, and each static hook method returns the same fixed HRESULT.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// Indexed list of predefined languages; its wrappers share the IEnumerable cache rather than
    /// having their own.
    /// </summary>
    public unsafe abstract partial class IPredefinedLanguages : IEnumerable, IDisposable
    {
        /// <summary>
        /// Explicit layout of 8 bytes with one pointer-sized field at offset 0, so the struct
        /// mirrors a native object holding only its IUnknown vtable pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Runs the native constructor on caller-provided memory at __instance and returns a
            /// pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPredefinedLanguages@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Same as ctor but also passes a second native pointer, _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPredefinedLanguages@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Differs from __CreateInstanceFromHook only in the calledFromHook flag it passes on;
        /// skipVTables is forwarded unchanged.
        /// </summary>
        internal static IPredefinedLanguages __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IPredefinedLanguagesInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        internal static IPredefinedLanguages __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IPredefinedLanguagesInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Looks up the shared IEnumerable cache; an entry there of another wrapper type is not
        /// reused and is replaced by a new wrapper.
        /// </summary>
        internal static IPredefinedLanguages __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A null native pointer maps to a null wrapper and leaves the shared map untouched.
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<IEnumerable> result;
            IEnumerable managed = null;
            // Both steps must succeed: a map entry whose weak target was collected counts as a
            // miss and falls through to creating a new wrapper.
            var __TryGetInstance = IEnumerable.NativeToManagedMap.TryGetValue(native, out result) && result.TryGetTarget(out managed);
            // The type check matters because other IEnumerable wrappers may sit under the same
            // native address.
            if (__TryGetInstance && managed is IPredefinedLanguages)
            {
                // A cache hit from a hook does not bump the count, but a new wrapper always gets
                // one increment below. For example, two non-hook calls for one pointer return the
                // same wrapper with count 2.
                if (!calledFromHook)
                    ((IPredefinedLanguages) managed).__AddrefCallsCount++;
                return (IPredefinedLanguages) managed;
            }

            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            ((IPredefinedLanguages) managed).__AddrefCallsCount++;
            // Overwrites the shared entry, so a wrapper of another type cached at this address is
            // no longer reachable through the map.
            IEnumerable.__RegisterManagedInstance(native, managed);

            return (IPredefinedLanguages) managed;
        }
        
        /// <summary>
        /// Exposes the indexer to other languages as Element, matching the GetElement accessor.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Element")]
        public GarroNo.IPredefinedLanguage this[int Index]
        {
            // No caching: each read calls GetElement again, so results follow the native list's
            // current state.
            get
            {
                var __ret = GetElement(Index);
                return __ret;
            }
        }

        public GarroNo.IEngine Application
        {
            // Forwards to GetApplication on every read.
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        public int Count
        {
            // Forwards to GetCount on every read.
            get
            {
                var __ret = GetCount();
                return __ret;
            }
        }

        /// <summary>
        /// Static fields are shared by all instances; their delegate signatures match the hook
        /// methods below, one per native member.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr_IntPtr _FindDelegateInstance;
        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            // Returns 0x80004001 as a signed HRESULT, like every placeholder hook here.
            return -2147467263;
        }

        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// Result is left unwritten; only the return code reports the outcome.
        /// </summary>
        private static int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static int _FindDelegateHook(global::System.IntPtr __instance, string InternalName, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        /// <summary>
        /// Concrete subclasses implement these native-backed members; the indexer and properties
        /// above depend on them.
        /// </summary>
        public abstract global::GarroNo.IPredefinedLanguage GetElement(int Index);

        public abstract global::GarroNo.IEngine GetApplication();

        public abstract int GetCount();

        public abstract global::GarroNo.IPredefinedLanguage Item(int Index);

        public abstract global::GarroNo.IPredefinedLanguage Find(string InternalName);

        /// <summary>
        /// Compares native addresses, so distinct wrappers of one native list are equal.
        /// </summary>
        public static bool operator==(IPredefinedLanguages obj1, IPredefinedLanguages obj2)
        {
            // Handles nulls first so __Instance is never read on a null operand: null == null is
            // true, while null == x is false.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IPredefinedLanguages obj1, IPredefinedLanguages obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            // Guards null explicitly, because the == below would treat a null cast as a failed
            // match anyway.
            if (obj == null)
            { 
                return false;
            }

            // Any object that is not an IPredefinedLanguages yields null and compares unequal.
            return (obj as IPredefinedLanguages) == this;
        }

        /// <summary>
        /// Hashes the same native address that == compares, so equal wrappers give equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }

        /// <summary>
        /// Static pointer array shared by every instance of this class.
        /// </summary>
        static void*[] _Thunks;

        static void*[] __ManagedVTables;
    }
}
