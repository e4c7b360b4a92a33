/*
 * Wraps a native comparison object in an abstract managed class. Subclasses supply GetApplication,
 * GetComparisonParams, CompareDocuments and ComparePages, and the Application and ComparisonParams
 * properties forward to those getters. A native address becomes a wrapper through
 * __GetOrCreateInstance. It checks a static map of weak references, reuses a live wrapper or
 * builds an IComparatorInternal through one of the two __CreateInstance factories, then bumps the
 * call count and records the wrapper. Equality and hashing compare __Instance, the native address,
 * not object references.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <p>The <b>IComparator</b> interface provides methods and properties for comparing two documents or two pages at the levels of words, strings, pictures and text. During the comparing, all differences between the original and recognized documents are highlighted.</p>
    /// <para>See also:
    /// <see cref="IEngine" />
    /// </para>
    /// </summary>
    public unsafe abstract partial class IComparator : IDisposable
    {
        /// <summary>
        /// Mirrors the native object as a single pointer at offset 0. Size 8 matches exactly one
        /// pointer only where pointers are 8 bytes wide, as in a 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IComparator@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IComparator@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;

        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected bool __ownsNativeInstance;

        internal static IComparator __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false) => new GarroNo.IComparatorInternal((__Internal*) native, skipVTables, hook: false);

        internal static IComparator __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false) => new GarroNo.IComparatorInternal((__Internal*) native, skipVTables, hook: true);

        /// <summary>
        /// Static table from native address to wrapper. Weak references let the garbage collector
        /// reclaim a wrapper that nothing else holds. The dead entry then stays in the table until
        /// it is overwritten or removed, and the concurrent dictionary keeps each single read or
        /// write consistent across threads.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IComparator>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IComparator>>();

        /// <summary>
        /// Returns null for a zero address; otherwise returns one wrapper per live address.
        /// Example: a first non-hook call for address A creates a wrapper, adds one to its count
        /// and registers it. A second non-hook call finds the same object and adds one more. A
        /// later hook call returns that object again and leaves the count alone.
        /// </summary>
        internal static IComparator __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            WeakReference<IComparator> value;
            IComparator managed;
            if (NativeToManagedMap.TryGetValue(native, out value) && value.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;

                return managed;
            }

            // Reached on the first request for an address, or after the earlier wrapper was
            // collected. Here the count is raised once whether or not a hook made the request,
            // unlike the reuse branch above.
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native, skipVTables: false);
            else
                managed = __CreateInstanceNoHook(native, skipVTables: false);
            managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IComparator @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IComparator>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IComparator> value;
            NativeToManagedMap.TryRemove(this.__Instance, out value);
        }

        /// <summary>
        /// Tracks how often __GetOrCreateInstance handed this wrapper out under the rules above;
        /// volatile makes each read see the latest written value.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        // The application object.
        public abstract global::GarroNo.IEngine GetApplication();

        // Returns an object's ComparisonParams.
        public abstract global::GarroNo.ComparisonParams GetComparisonParams();

        // Compares the documents' pages and fills the ComparisonResult instance with information about differences between the documents.
        public abstract global::GarroNo.IComparisonResult CompareDocuments(global::GarroNo.CRDocument RefDocument, global::GarroNo.CRDocument UserDocument, global::GarroNo.IIntsCollection RefPageIndices, global::GarroNo.IIntsCollection UserPageIndices);

        // Compares pages and returns an object with information about textual differences.
        public abstract global::GarroNo.IComparisonResult ComparePages(global::GarroNo.CRPage RefPage, global::GarroNo.CRPage UserPage);

        ~IComparator()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs Dispose(bool) with true and then suppresses finalization, so after a completed
        /// Dispose() the finalizer does not run a second cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public global::GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public global::GarroNo.ComparisonParams ComparisonParams
        {
            get
            {
                return GetComparisonParams();
            }
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Like the other three hooks, ignores every argument and returns
        /// unchecked((int)0x80004001), which read as a signed int is -2147467263. Result is never
        /// written, so the native caller sees whatever it held before the call.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetComparisonParamsDelegateInstance;

        private static int _GetComparisonParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr _CompareDocumentsDelegateInstance;

        private static int _CompareDocumentsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr RefDocument, global::System.IntPtr UserDocument, global::System.IntPtr RefPageIndices, global::System.IntPtr UserPageIndices, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr _ComparePagesDelegateInstance;

        private static int _ComparePagesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr RefPage, global::System.IntPtr UserPage, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Two null references compare equal, and one null against a non-null compares unequal.
        /// Otherwise two wrappers are equal when they share a native address, even if they are
        /// distinct managed objects.
        /// </summary>
        public static bool operator==(IComparator obj1, IComparator obj2)
        {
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
        
        public static bool operator!=(IComparator obj1, IComparator obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// The cast turns any non-IComparator argument into null. `other != null` then goes through
        /// the overloaded operator, and the final comparison reuses the address test.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            var other = obj as IComparator;
            return other != null && other == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
