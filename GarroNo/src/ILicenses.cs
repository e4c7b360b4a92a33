/*
 * Wraps a native collection of licenses. GetElement (also the Element indexer) and Item return an
 * ILicense by position, Find returns one by serial number, and GetCount gives the size, all as
 * abstract methods. __GetOrCreateInstance uses IEnumerable's shared map rather than a per-type
 * one: it accepts a hit only when the live target is an ILicenses, and registers new
 * ILicensesInternal wrappers there. The delegate hooks ignore their arguments and return a fixed
 * nonzero status. Equality and hashing compare native pointers.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>A collection of all available licenses</summary>
    public unsafe abstract partial class ILicenses : IEnumerable, IDisposable
    {
        /// <summary>
        /// Only the 8-byte virtual table pointer at offset 0 is laid out; the imports run native
        /// constructors on the memory at __instance.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ILicenses@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ILicenses@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Like every hook in this class, returns the fixed status and writes nothing through
        /// Result.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        /// <summary>
        /// The GetElement and Item hooks share one shape, an int index plus a result pointer, and
        /// neither checks the index.
        /// </summary>
        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static unsafe int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr_IntPtr _FindDelegateInstance;

        /// <summary>
        /// Takes the serial number as a managed string and returns the fixed status without
        /// searching.
        /// </summary>
        private static int _FindDelegateHook(global::System.IntPtr __instance, string SerialNumber, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// The factories differ only in the last argument, which records whether a hook made the
        /// request.
        /// </summary>
        internal static ILicenses __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ILicensesInternal(native.ToPointer(), skipVTables, false);
        }

        internal static ILicenses __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ILicensesInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// A null pointer gives null. IEnumerable's map can hold wrappers of other types, so the
        /// pattern match rejects a live target that is not an ILicenses, and a new wrapper is then
        /// created for that pointer. Example: two ordinary calls with one pointer return one
        /// wrapper with __AddrefCallsCount at 2.
        /// </summary>
        internal static ILicenses __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out var managed) && managed.TryGetTarget(out var target)
                && target is ILicenses existing)
            {
                if (!calledFromHook)
                    existing.__AddrefCallsCount++;
                return existing;
            }

            var created = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            created.__AddrefCallsCount++;
            IEnumerable.__RegisterManagedInstance(native, created);
            return created;
        }

        public abstract ILicense GetElement(int Index);

        /// <summary>
        /// IndexerName makes the indexer's member name Element; it forwards to GetElement, not to
        /// Item.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Element")]
        public ILicense this[int Index] { get => GetElement(Index); }

        /// <summary>Returns associated GarroNo.IEngineApplication object</summary>
        public abstract IEngine GetApplication();

        /// <summary>Returns associated GarroNo.IEngineApplication object</summary>
        public IEngine Application { get => GetApplication(); }

        /// <summary>Returns available licenses count</summary>
        public abstract int GetCount();

        /// <summary>Returns available licenses count</summary>
        public int Count { get => GetCount(); }

        /// <summary>Returns license with specified index</summary>
        public abstract ILicense Item(int Index);

        /// <summary>Finds a license with the specified serial number</summary>
        public abstract ILicense Find(string SerialNumber);

        /// Object comparison operators
        public static bool operator==(ILicenses obj1, ILicenses obj2)
        {
            // Two nulls are equal and one null is not; otherwise equality is whether the native
            // pointers match.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ILicenses obj1, ILicenses obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Arguments that are not ILicenses yield false; the others use operator==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null)) {
                return false;
            }
            var result = obj as ILicenses;
            return !ReferenceEquals(result, null) && result == this;
        }

        /// <summary>
        /// Hashes the native pointer, consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }
    }
}
