/*
 * Represents a native comparison result as an abstract class whose subclasses export it to a file,
 * return its application, and return change lists, either all at once or for a single user or
 * reference page. Application and Changes also have read-only properties. __GetOrCreateInstance
 * reuses the live wrapper mapped to a native pointer or builds and registers an
 * IComparisonResultInternal. Wrappers compare and hash by that pointer, and both the finalizer and
 * Dispose hand off to Dispose(bool).
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace GarroNo
{
    public unsafe abstract partial class IComparisonResult : IDisposable
    {
        /// <summary>
        /// A static map from native pointer to a weak reference, so the map does not extend a
        /// wrapper's lifetime. ConcurrentDictionary permits access from several threads.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IComparisonResult>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IComparisonResult>>();

        private protected int __PointerAdjustment;
        /// <summary>
        /// Export takes the target file name, a format value and an untyped parameter object; none
        /// of them is checked here before the subclass receives them.
        /// </summary>
        public abstract void Export(string FileName, ComparatorExportFormatEnum Format, object ExportParams);

        public abstract IEngine GetApplication();

        public abstract IChanges GetChanges();

        /// <summary>
        /// The two per-page getters take a page index and have no property form. Each returns its
        /// own IChanges rather than filtering the one from GetChanges in this class.
        /// </summary>
        public abstract IChanges GetChangesForUserPage(int PageIndex);

        public abstract IChanges GetChangesForReferencePage(int PageIndex);

        /// <summary>
        /// The native pointer behind this wrapper and the key for equality, hashing and map
        /// removal.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Creates unconditionally; the last constructor argument is false here and true in the
        /// FromHook variant.
        /// </summary>
        internal static global::GarroNo.IComparisonResult __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IComparisonResultInternal((void*) native, skipVTables, false);
        }

        internal static global::GarroNo.IComparisonResult __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IComparisonResultInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Example: for pointer R with no entry, a non-hook call creates a wrapper, sets its count
        /// to 1 and maps R. A repeat non-hook call returns the same wrapper with count 2. A
        /// calledFromHook call on a hit leaves the count at 2.
        /// </summary>
        internal static global::GarroNo.IComparisonResult __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)

        {
            if (native == IntPtr.Zero)
                return null;

            WeakReference<global::GarroNo.IComparisonResult> old;
            global::GarroNo.IComparisonResult ret;
            // An entry whose target has been collected does not count as a hit; creation follows
            // and the stale entry is overwritten.
            if (NativeToManagedMap.TryGetValue(native, out old) && old.TryGetTarget(out ret))
            {
                if (!calledFromHook)
                    ret.__AddrefCallsCount++;
                return ret;
            }
            if (calledFromHook)
                ret = __CreateInstanceFromHook(native);

            else
                ret = __CreateInstanceNoHook(native);

            ret.__AddrefCallsCount++;
            __RegisterManagedInstance(native, ret);

            return ret;
        }

        /// <summary>
        /// The indexer assignment replaces any earlier entry for this pointer.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IComparisonResult @managed)
        {
            NativeToManagedMap[native] = new WeakReference<global::GarroNo.IComparisonResult>(@managed);
        }

        /// <summary>
        /// Removes the entry for this wrapper's __Instance, so the next lookup of that pointer
        /// creates a new wrapper.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<global::GarroNo.IComparisonResult> old;
            NativeToManagedMap.TryRemove(__Instance, out old);
        }

        private static void*[] __ManagedVTables;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetChangesDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetChangesForUserPageDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetChangesForReferencePageDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetChangesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// The page-index hooks ignore PageIndex, leave Result unwritten and return the fixed
        /// negative status from the unchecked cast.
        /// </summary>
        private static int _GetChangesForUserPageDelegateHook(global::System.IntPtr __instance, int PageIndex, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetChangesForReferencePageDelegateHook(global::System.IntPtr __instance, int PageIndex, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }


        private static void*[] _Thunks;

        /// <summary>
        /// Incremented in __GetOrCreateInstance on each creation and on each non-hook reuse;
        /// volatile so other threads read the current value.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// Reached only when Dispose() was not called, since Dispose() suppresses finalization.
        /// </summary>
        ~IComparisonResult()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            // If Dispose(true) throws, SuppressFinalize is skipped and the finalizer will still
            // run with false.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Null on both sides is equal and null on one side is not; otherwise the result depends
        /// only on the pointers.
        /// </summary>
        public static bool operator==(IComparisonResult obj1, IComparisonResult obj2)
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

        public static bool operator!=(IComparisonResult obj1, IComparisonResult obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Any argument that is not an IComparisonResult becomes null through as, so Equals
            // returns false.
            var t = obj as IComparisonResult;
            return !ReferenceEquals(t, null) && t == this;
        }

        public override int GetHashCode()
        {
            // Hashes the pointer so that equal wrappers share a hash code.
            return __Instance.GetHashCode();
        }

        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Each read calls GetChanges again and may therefore hand back a different wrapper object,
        /// though == compares by pointer.
        /// </summary>
        public IChanges Changes
        {
            get
            {
                return GetChanges();
            }
        }

        /// <summary>
        /// Explicit 8-byte layout with just the vtable pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// ctor and cctor bind cdecl exports of the GarroNo library by exact entry-point name;
            /// cctor takes an extra pointer, _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IComparisonResult@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IComparisonResult@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}
