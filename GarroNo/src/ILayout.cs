/*
 * Wraps a native layout object in an abstract managed class. The native address is kept in
 * __Instance, and a process-wide map weakly links each native pointer to its live wrapper.
 * __GetOrCreateInstance turns a pointer into a wrapper: it reuses a live mapped one or builds an
 * ILayoutInternal and registers it. The layout's operations are abstract methods, and the
 * properties forward to them. The static hook methods answer every native call with a
 * not-implemented HRESULT. ==, Equals and GetHashCode all go by native pointer, not by wrapper
 * identity.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;

namespace GarroNo
{
    /// <summary>
    /// <para>.NET %Interop wrapper class for IFRSDK::ILayout interface.</para>
    /// <para>IFRSDK::ILayout interface defines the format of document layout saving and loading it to/from the files.</para>
    /// </summary>
    public abstract unsafe partial class ILayout : global::System.IDisposable
    {
        /// <summary>
        /// Managed view of the native object header. Explicit layout with Size = 8 reserves exactly
        /// one pointer-sized slot, the vtable pointer at offset 0, so this struct has to stay in
        /// step with the native object's layout.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Runs the native default constructor on the memory at __instance. The Cdecl
            /// convention and the export name must match the native library exactly, or the first
            /// call throws EntryPointNotFoundException.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ILayout@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Native copy constructor: builds the object at __instance from the existing native
            /// object at _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ILayout@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Shared by all ILayout wrappers and safe for concurrent access. The values are weak
        /// references, so a mapped wrapper can still be garbage-collected; after that TryGetTarget
        /// fails, and __GetOrCreateInstance builds a new wrapper for the same pointer.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, global::System.WeakReference<ILayout>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, global::System.WeakReference<ILayout>>();

        /// <summary>
        /// Per-instance native bookkeeping, visible only to derived classes in this assembly
        /// (private protected).
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Static delegate slots, one per abstract method. Each is typed to the native signature,
        /// with the instance pointer first and then the output pointer or input value; being
        /// static, they are shared by every ILayout.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetBlocksDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetBlackSeparatorsDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetVisualBlocksDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetPageRegionDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetNameDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _PutNameDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetTextAsStringDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr _CleanDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetWidthDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetHeightDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr _GetSortedBlocksDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _SaveToStreamDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetTextBlocksWithHandwrittenZonesDelegateInstance;

        /// <summary>
        /// Static function-pointer tables shared by every ILayout instance.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Address of the native object this wrapper stands for. It is the key in
        /// NativeToManagedMap and the basis of ==, Equals and GetHashCode, so changing it after
        /// registration leaves the map entry under the old address.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Builds a new ILayoutInternal over the pointer without consulting or updating
        /// NativeToManagedMap; skipVTables is passed through unchanged.
        /// </summary>
        internal static ILayout __CreateInstanceNoHook(IntPtr @native, bool skipVTables = false)
        {
            return new ILayoutInternal((void*) @native, skipVTables);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook but marks the wrapper isFromHook; this is the variant
        /// __GetOrCreateInstance picks when calledFromHook is true.
        /// </summary>
        internal static ILayout __CreateInstanceFromHook(IntPtr @native, bool skipVTables = false)
        {
            return new ILayoutInternal((void*) @native, skipVTables, isFromHook: true);
        }

        /// <summary>
        /// Example: for a pointer P not yet mapped, a normal call creates a wrapper, sets
        /// __AddrefCallsCount to 1 and registers it. A second normal call finds that wrapper and
        /// raises the count to 2. A call with calledFromHook = true returns the same wrapper and
        /// leaves the count at 2.
        /// </summary>
        internal static ILayout __GetOrCreateInstance(IntPtr @native, bool calledFromHook = false)
        {
            // A zero pointer yields null, never a wrapper.
            if (@native == global::System.IntPtr.Zero) return null;
            global::System.WeakReference<ILayout> result;
            bool lookup = NativeToManagedMap.TryGetValue(@native, out result);
            ILayout @managed;
            // Both a map hit and a live target are needed. An entry whose wrapper was collected
            // falls through to creation, and registration then overwrites the stale entry.
            if (lookup && result.TryGetTarget(out @managed))
            {
                if (!calledFromHook)
                    @managed.__AddrefCallsCount++;
                return @managed;
            }
            // A freshly created wrapper is counted once whether or not the call came from a hook,
            // unlike the reuse path above.
            if (calledFromHook)
                @managed = __CreateInstanceFromHook(@native);
            else
                @managed = __CreateInstanceNoHook(@native);
            @managed.__AddrefCallsCount++;
            __RegisterManagedInstance(@native, @managed);
            return @managed;
        }

        internal static void __RegisterManagedInstance(IntPtr @native, ILayout @managed)
        {
            // Indexer assignment inserts or replaces, so registering a pointer that is already
            // mapped overwrites its previous weak reference instead of failing.
            NativeToManagedMap[@native] = new global::System.WeakReference<ILayout>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr @native)
        {
            global::System.WeakReference<ILayout> value;
            // Removes the entry keyed by this wrapper's own __Instance; TryRemove just returns
            // false when no such entry exists.
            NativeToManagedMap.TryRemove(__Instance, out value);
        }

        /// <summary>
        /// Every hook returns the COM HRESULT E_NOTIMPL (0x80004001), so a native caller routed
        /// here sees a not-implemented failure. No hook reads or writes its arguments, including
        /// the Result output pointer.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetBlocksDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetBlackSeparatorsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetVisualBlocksDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetPageRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263; // NotImplementedException
        }

        /// <summary>
        /// The output here is a ref string rather than the char pointer-to-pointer of the matching
        /// delegate slot, and the hook leaves it as it was.
        /// </summary>
        private static int _GetNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutNameDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263; // NotImplementedException
        }

        /// <summary>
        /// HGlobal arrives as a 64-bit long, the same type LoadFromMemory takes below.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetTextAsStringDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _CleanDelegateHook(global::System.IntPtr __instance)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetWidthDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetHeightDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return -2147467263; // NotImplementedException
        }

        /// <summary>
        /// The only hook in this class with two arguments after the instance: the sorting
        /// parameters in and the blocks out.
        /// </summary>
        private static int _GetSortedBlocksDelegateHook(global::System.IntPtr __instance, global::System.IntPtr SortingBlocksParams, global::System.IntPtr Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _SaveToStreamDelegateHook(global::System.IntPtr __instance, global::System.IntPtr WriteStream)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetTextBlocksWithHandwrittenZonesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263; // NotImplementedException
        }

        /// <summary>
        /// The finalizer passes false so that Dispose can tell finalization apart from an explicit
        /// Dispose() call.
        /// </summary>
        ~ILayout()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose(true) followed by GC.SuppressFinalize stops the finalizer from running again for
        /// an object already disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        public abstract IEngine GetApplication();

        /// <summary>
        /// Each property forwards straight to its abstract getter, so every read calls into the
        /// implementation afresh; nothing is cached here.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public abstract ILayoutBlocks GetBlocks();

        public ILayoutBlocks Blocks
        {
            get
            {
                return GetBlocks();
            }
        }

        public abstract ILayoutBlocks GetBlackSeparators();

        public ILayoutBlocks BlackSeparators
        {
            get
            {
                return GetBlackSeparators();
            }
        }

        public abstract ILayoutBlocks GetVisualBlocks();

        public ILayoutBlocks VisualBlocks
        {
            get
            {
                return GetVisualBlocks();
            }
        }

        public abstract IRegion GetPageRegion();

        public IRegion PageRegion
        {
            get
            {
                return GetPageRegion();
            }
        }

        public abstract string GetName();

        public abstract void PutName(string Value);

        /// <summary>
        /// The only read-write property in this class: get goes to GetName and set goes to PutName.
        /// </summary>
        public string Name
        {
            get
            {
                return GetName();
            }
            set
            {
                PutName(value);
            }
        }

        public abstract void CopyFrom(ILayout From);

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        /// <summary>
        /// Returns the saved layout as an IHandle, while LoadFromMemory takes a raw long.
        /// </summary>
        public abstract IHandle SaveToMemory();

        public abstract void LoadFromMemory(long HGlobal);

        public abstract string GetTextAsString();

        public string TextAsString
        {
            get
            {
                return GetTextAsString();
            }
        }

        public abstract void Clean();

        public abstract int GetWidth();

        public int Width
        {
            get
            {
                return GetWidth();
            }
        }

        public abstract int GetHeight();

        public int Height
        {
            get
            {
                return GetHeight();
            }
        }

        /// <summary>
        /// Keeps its native-style name and has no property form, since it takes an argument. The
        /// argument defaults to null, so callers may omit the sorting parameters.
        /// </summary>
        public abstract ILayoutBlocks get_SortedBlocks(SortingBlocksParams SortingBlocksParams = null);

        public abstract void SaveToStream(IWriteStream WriteStream);

        public abstract ILayoutBlocks GetTextBlocksWithHandwrittenZones();

        public ILayoutBlocks TextBlocksWithHandwrittenZones
        {
            get
            {
                return GetTextBlocksWithHandwrittenZones();
            }
        }

        /// <summary>
        /// Compares native pointers. Two different wrappers over the same native object are equal,
        /// two nulls are equal, and null never equals a non-null wrapper.
        /// </summary>
        public static bool operator==(ILayout obj1, ILayout obj2)
        {
            if (ReferenceEquals(obj1, null) &&
                ReferenceEquals(obj2, null))
            {
                return true;
            }
            // Exactly one null side gives false; past this point both sides are non-null, so
            // reading __Instance cannot throw.
            if (ReferenceEquals(obj1, null) !=
                ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ILayout obj1, ILayout obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            var ptr = obj as global::GarroNo.ILayout;
            // The explicit cast of null makes != use this class's operator; the final == then
            // compares native pointers, and objects that are not ILayout fail the as-cast.
            return ptr != (global::GarroNo.ILayout) null && ptr == this;
        }

        /// <summary>
        /// Hashes the native pointer, so wrappers that are equal under == land in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Raised by __GetOrCreateInstance on every creation and on each reuse that did not come
        /// from a hook; volatile makes every read and write go to memory.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
    }
}
