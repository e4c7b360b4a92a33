/*
 * Wraps a native export-file writer so .NET code can add a page group or a single page, reach the
 * owning application and close the file, all through abstract methods that a subclass supplies.
 * The static NativeToManagedMap of weak references maps each native pointer to one wrapper.
 * __GetOrCreateInstance returns the live mapped wrapper, or builds an IExportFileWriterInternal,
 * registers it and counts the hand-out. The four delegate hooks ignore their arguments and return
 * one fixed nonzero status. Equality and hashing follow the native pointer, not the managed
 * reference.
 */
#pragma warning disable CS0109

using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// Export file writer
    /// </summary>
    public unsafe abstract partial class IExportFileWriter : IDisposable
    {
        /// <summary>
        /// Mirrors the native object's layout, which is only the 8-byte virtual table pointer at
        /// offset 0. The two imports run native constructors on the memory whose address is passed
        /// in __instance, and each returns a pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IExportFileWriter@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IExportFileWriter@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>Returns associated GarroNo.IEngineApplication object</summary>
        public abstract IEngine GetApplication();

        /// <summary>Add pages group</summary>
        /// <param name="Pages">- pages group to add</param>
        /// <param name="Indices">- list of item indexes to add (0 - total page count minus one)</param>
        public abstract void AddPages(CRPages Pages, IIntsCollection Indices);

        /// <summary>Add one page</summary>
        /// <param name="Page">- page item to add</param>
        public abstract void AddPage(CRPage Page);

        /// <summary>
        /// Closes file and ensure all data is written successfully from internal buffers.
        ///
        /// Actually all currently written data is stored in buffers and only at file close
        /// it is written to disk file.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Address of the native object; it keys NativeToManagedMap and is the only value that
        /// equality and hashing compare.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;
        /// <summary>
        /// Static and shared by all threads and all wrappers of this type. Because the values are
        /// weak references, an entry does not keep its wrapper alive and can outlast it.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IExportFileWriter>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IExportFileWriter>>();

        /// <summary>
        /// Raised once when __GetOrCreateInstance creates this wrapper, and again for each later
        /// lookup that is not flagged as coming from a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Takes the native instance pointer and a result pointer, ignores both and returns a fixed
        /// nonzero status without calling GetApplication; the AddPages, AddPage and Close hooks
        /// below do the same.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr _AddPagesDelegateInstance;

        private static int _AddPagesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Pages, global::System.IntPtr Indices)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _AddPageDelegateInstance;

        private static int _AddPageDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Page)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr _CloseDelegateInstance;

        private static int _CloseDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int) 0x80004001);
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Both factories build an IExportFileWriterInternal over the same pointer and differ only
        /// in the final argument, which records whether the request came from a hook.
        /// </summary>
        internal static IExportFileWriter __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IExportFileWriterInternal(native.ToPointer(), skipVTables, false);
        }

        internal static IExportFileWriter __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IExportFileWriterInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// A null pointer gives null. A live mapped wrapper is reused, while an absent or collected
        /// one is replaced by a new wrapper whose map entry overwrites the old one. Example: two
        /// ordinary calls with one pointer return the same object with __AddrefCallsCount at 2, and
        /// a later hook call returns it still at 2.
        /// </summary>
        internal static IExportFileWriter __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            if (NativeToManagedMap.TryGetValue(native, out var managed) && managed.TryGetTarget(out var existing))
            {
                if (!calledFromHook)
                    existing.__AddrefCallsCount++;
                return existing;
            }

            var created = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            created.__AddrefCallsCount++;
            __RegisterManagedInstance(native, created);
            return created;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IExportFileWriter managed)
        {
            // Assigning through the indexer replaces any earlier entry for the same pointer, so
            // later lookups find the most recently registered wrapper.
            NativeToManagedMap[native] = new WeakReference<IExportFileWriter>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// Runs only if Dispose() was never called, because Dispose() suppresses finalization after
        /// its own Dispose(true).
        /// </summary>
        ~IExportFileWriter()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public IEngine Application { get => GetApplication(); }

        /// Object comparison operators
        public static bool operator==(IExportFileWriter obj1, IExportFileWriter obj2)
        {
            // Two nulls are equal and one null is not; otherwise distinct wrapper objects are
            // equal when they share a native pointer.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IExportFileWriter obj1, IExportFileWriter obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null)) {
                return false;
            }
            var result = obj as IExportFileWriter;
            // An argument that is not a wrapper fails the as-cast and yields false; otherwise the
            // answer is the pointer comparison in operator==.
            return !ReferenceEquals(result, null) && result == this;
        }

        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }
    }
}
