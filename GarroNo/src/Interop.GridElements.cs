/*
 * Managed wrappers for two native table interfaces, a single cell and a collection of cells. Each
 * native object is treated as a single vtable pointer that can be redirected to managed hook
 * methods. __GetOrCreateInstance turns a native address into a wrapper: it reuses a live wrapper
 * from a weak-reference map or creates and registers a new one, and it adjusts __AddrefCallsCount
 * as it goes. Each static constructor builds one unmanaged vtable per class from delegates to the
 * static hooks, and __CopyValue clones a native object with that vtable installed. Public
 * properties call abstract getters, and equality compares native addresses rather than managed
 * references.
 */
namespace GarroNo {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Runtime.CompilerServices;
    using System.Collections.Concurrent;
    
    public abstract unsafe partial class ITableCell : IDisposable {
        /// <summary>
        /// Mirrors the native object layout: one pointer-size field at offset 0 holds the vtable
        /// pointer, and Size = 8 fixes the struct at exactly that one 64-bit pointer, which is also
        /// what __CopyValue allocates and copies.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Imports the native parameterless constructor from the GarroNo library by its
            /// exported entry name; it constructs into the memory passed as __instance and returns
            /// an IntPtr.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITableCell@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            /// <summary>
            /// Imports the native copy constructor, which takes the destination memory in
            /// __instance and the source object in _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITableCell@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        /// <summary>
        /// Each static delegate field holds the delegate whose function pointer goes into the
        /// managed vtable. Keeping a reference to it stops the GC from collecting a delegate that
        /// native code can still call through that raw pointer.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetLeftDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetTopDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetRightDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetBottomDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetBlockDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_GarroNo_BlockTypeEnum _ChangeBlockTypeDelegateInstance;
        
        /// <summary>
        /// Holds one entry: a pointer to the unmanaged array of function pointers that the static
        /// constructor fills. __CopyValue installs that entry as the vtable of each copied object.
        /// </summary>
        private static void*[] __ManagedVTables;
        
        private static void*[] _Thunks;
        
        // <summary>
        // <para>Read the application that owns the cell</para>
        // </summary>
        public abstract GarroNo.IEngine GetApplication();
        
        public abstract int GetLeft();
        
        public abstract int GetTop();
        
        public abstract int GetRight();
        
        public abstract int GetBottom();
        
        // <summary>
        // <para>Read the block that the cell belongs to</para>
        // </summary>
        public abstract GarroNo.IBlock GetBlock();
        
        // <summary>
        // <para>Change the type of the block the element belongs to</para>
        // </summary>
        public abstract void ChangeBlockType(GarroNo.BlockTypeEnum Value);
        
        /// <summary>
        /// Address of the native object this wrapper stands for. Equality, hashing and __CopyValue
        /// all read it, and private protected limits the setter to this class and its subclasses in
        /// the same assembly.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
        
        /// <summary>
        /// Produces an unmanaged clone of the native object whose calls land in this class's hooks.
        /// As a static member, calling it first triggers the static constructor, so
        /// __ManagedVTables is already filled when it is read.
        /// </summary>
        internal static __Internal* __CopyValue(ITableCell native) {
            // 8 bytes matches the explicit Size of __Internal. The block is not freed here and
            // stays allocated until it is passed to Marshal.FreeHGlobal.
            var ret = (__Internal*) Marshal.AllocHGlobal(8);
            *ret = *(__Internal*) native.__Instance;
            // Overwriting the copied vtable pointer with entry 0 of __ManagedVTables sends calls
            // through the copy to the static hook methods instead of the native implementations.
            ret->vfptr_IUnknown = (IntPtr) __ManagedVTables[0];
            return ret;
        }
        
        /// <summary>
        /// Both factories wrap the same pointer in an ITableCellInternal and differ only in the
        /// last constructor argument, which records whether creation came from a hook.
        /// </summary>
        internal static ITableCell __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
            => new ITableCellInternal((__Internal*) native, skipVTables, false);
        internal static ITableCell __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
            => new ITableCellInternal((__Internal*) native, skipVTables, true);
        /// <summary>
        /// Returns null for a zero address. Otherwise it returns the live wrapper already mapped to
        /// this address, or creates, counts and registers a new one.
        /// </summary>
        internal static ITableCell __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero) return null;
            
            // Two checks must pass: the address must be in the map, and its weak target must still
            // be alive. A collected wrapper leaves a stale entry, which falls through to creation
            // and is then overwritten by registration.
            if (NativeToManagedMap.TryGetValue(native, out var xx))
              if (xx.TryGetTarget(out var tgt)) {
                // Reuse from inside a hook does not add a reference. Any other reuse increments
                // the counter on the wrapper it returns.
                if (!calledFromHook) tgt.__AddrefCallsCount++;
                return tgt;
              }

            ITableCell ret;
            // calledFromHook picks the factory, so the new wrapper carries the same flag that the
            // caller passed in.
            if (calledFromHook)
              ret = ITableCell.__CreateInstanceFromHook(native);
            else
              ret = ITableCell.__CreateInstanceNoHook(native);

            // A newly created wrapper gets one increment whether or not calledFromHook is set,
            // unlike the reuse path above.
            ret.__AddrefCallsCount++;
            __RegisterManagedInstance(native, ret);
            return ret;
        }
        
        /// <summary>
        /// Values are WeakReference, so an entry here does not keep a wrapper alive.
        /// ConcurrentDictionary lets lookups and registrations run from several threads at once.
        /// </summary>
        internal static readonly ConcurrentDictionary<global::System.IntPtr, System.WeakReference<ITableCell>> NativeToManagedMap = new ConcurrentDictionary<global::System.IntPtr, System.WeakReference<ITableCell>>();
        
        /// <summary>
        /// Indexer assignment replaces any existing entry for the address, including one whose weak
        /// target has already been collected.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, ITableCell @managed) { NativeToManagedMap[native] = new WeakReference<ITableCell>(@managed); }
        
        internal void __UnregisterManagedInstance(IntPtr native) { NativeToManagedMap.TryRemove(__Instance, out var wr); }

        private protected int __PointerAdjustment;
        
        private protected void*[] __OriginalVTables;
        
        private protected bool __ownsNativeInstance;
        
        /// <summary>
        /// Counts the references handed out by __GetOrCreateInstance: one on creation, plus one on
        /// each reuse outside a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        
        /// <summary>
        /// Runs only when Dispose() was not called, because Dispose() suppresses finalization. It
        /// passes false to mark the finalizer path.
        /// </summary>
        ~ITableCell() { Dispose(false); }
        
        /// <summary>
        /// Dispose(bool) does the release. Suppressing finalization afterwards keeps the finalizer
        /// from calling Dispose(false) again for the same object.
        /// </summary>
        public void Dispose() {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// This property and the Left, Top, Right, Bottom and Block properties below call their
        /// abstract getters on every read. Nothing is cached, so each value always comes from the
        /// subclass implementation.
        /// </summary>
        public GarroNo.IEngine Application {
            get {
                return GetApplication();
            }
        }
        
        public int Left {
            get {
                return GetLeft();
            }
        }
        
        public int Top {
            get {
                return GetTop();
            }
        }
        
        public int Right {
            get {
                return GetRight();
            }
        }
        
        public int Bottom {
            get {
                return GetBottom();
            }
        }
        
        public GarroNo.IBlock Block {
            get {
                return GetBlock();
            }
        }
        
        // <summary>
        // <para>Read the application that owns the cell</para>
        // </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            // Slot 0 of the managed vtable points here. The body ignores __instance, writes
            // nothing through Result and returns a fixed int; the other hooks in this class have
            // the same shape.
            return -2147467263;
        }
        
        // Parameter Result used in the C# public wrapper <see cref='GarroNo::ITableCell::GetLeft'/>
        // is used here as the pointer to the unmanaged value type.
        private static int _GetLeftDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        // Parameter Result used in the C# public wrapper <see cref='GarroNo::ITableCell::GetTop'/>
        // is used here as the pointer to the unmanaged value type.
        private static int _GetTopDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        // Parameter Result used in the C# public wrapper <see cref='GarroNo::ITableCell::GetRight'/>
        // is used here as the pointer to the unmanaged value type.
        private static int _GetRightDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        // Parameter Result used in the C# public wrapper <see cref='GarroNo::ITableCell::GetBottom'/>
        // is used here as the pointer to the unmanaged value type.
        private static int _GetBottomDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        // <summary>
        // <para>Read the block that the cell belongs to</para>
        // </summary>
        private static int _GetBlockDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        // <summary>
        // <para>Change the type of the block the element belongs to</para>
        // </summary>
        private static int _ChangeBlockTypeDelegateHook(IntPtr __instance, BlockTypeEnum Value)
        {
            // Value arrives as the enum itself rather than through a pointer, and the hook returns
            // the fixed int without changing anything.
            return -2147467263;
        }
        
        /// <summary>
        /// Null-safe: two nulls are equal and exactly one null is unequal. Otherwise two wrappers
        /// are equal when they wrap the same native address, even if they are distinct managed
        /// objects.
        /// </summary>
        public static bool operator==(ITableCell obj1, ITableCell obj2) {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            } else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }
        
        public static bool operator !=(ITableCell obj1, ITableCell obj2) {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// The as-cast yields null for an argument that is not an ITableCell, so objects of other
        /// types compare unequal. The remaining case defers to operator==.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is null) {
                return false;
            }
            ITableCell __obj = obj as ITableCell;
            return !ReferenceEquals(__obj, null) && this == __obj;
        }
        
        /// <summary>
        /// Hashes the native address, so wrappers that are equal under operator== also share a hash
        /// code.
        /// </summary>
        public override int GetHashCode() {
            return ((IntPtr) __Instance).GetHashCode();
        }
        
        /// <summary>
        /// The CLR runs this once before the type is first used. The null check and the assignment
        /// sit between Wait and Release on __MarshalSemaphore, and the finally releases it even if
        /// building the table throws.
        /// </summary>
        static ITableCell() {
            __MarshalSemaphore.Wait();
            try {
                if (__ManagedVTables == null) {
                    var values = new void*[1];
                    // Each entry is a native-callable pointer from GetFunctionPointerForDelegate,
                    // and the delegate is also stored in its static field to keep it alive. Native
                    // callers dispatch by slot index, so reordering these lines changes which hook
                    // each slot reaches; slots 0 to 6 run from GetApplication to ChangeBlockType.
                    values[0] = Marshal.AllocHGlobal(64).ToPointer();
                    ((void**) values[0])[0] = (void*) Marshal.GetFunctionPointerForDelegate(_GetApplicationDelegateInstance = _GetApplicationDelegateHook);
                    ((void**) values[0])[1] = (void*) Marshal.GetFunctionPointerForDelegate(_GetLeftDelegateInstance = _GetLeftDelegateHook);
                    ((void**) values[0])[2] = (void*) Marshal.GetFunctionPointerForDelegate(_GetTopDelegateInstance = _GetTopDelegateHook);
                    ((void**) values[0])[3] = (void*) Marshal.GetFunctionPointerForDelegate(_GetRightDelegateInstance = _GetRightDelegateHook);
                    ((void**) values[0])[4] = (void*) Marshal.GetFunctionPointerForDelegate(_GetBottomDelegateInstance = _GetBottomDelegateHook);
                    ((void**) values[0])[5] = (void*) Marshal.GetFunctionPointerForDelegate(_GetBlockDelegateInstance = _GetBlockDelegateHook);
                    ((void**) values[0])[6] = (void*) Marshal.GetFunctionPointerForDelegate(_ChangeBlockTypeDelegateInstance = _ChangeBlockTypeDelegateHook);
                    // Assigned only after every entry is written, so a non-null __ManagedVTables
                    // always refers to a completed table.
                    __ManagedVTables = values;
                }
            } finally {
                __MarshalSemaphore.Release();
            }
        }
    }
    
    public abstract unsafe partial class ITableCells : GarroNo.IEnumerable, IDisposable {
        /// <summary>
        /// Same one-pointer, 8-byte layout as ITableCell.__Internal, with imports for the
        /// ITableCells constructor and copy constructor.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITableCells@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITableCells@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        /// <summary>
        /// Delegates for slots 0 to 7 of this class's managed vtable. They are held in static
        /// fields so that their function pointers stay callable from native code.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_int_int_int_int _MergeDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_int_int_int_int _SplitDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_int_int_intPtr _IndexOfDelegateInstance;
        
        private static void*[] __ManagedVTables;
        
        private static void*[] _Thunks;
        
        // <summary>
        // <para>Read the item at the specified Index</para>
        // </summary>
        public abstract GarroNo.ITableCell GetElement(int Index);
        
        // <summary>
        // <para>Read the application that owns the cells collection.</para>
        // </summary>
        public abstract GarroNo.IEngine GetApplication();
        
        // <summary>
        // <para>Read the total number of items in the cells collection</para>
        // </summary>
        public abstract int GetCount();
        
        // <summary>
        // <para>Read the item at the specified Index</para>
        // </summary>
        public abstract GarroNo.ITableCell Item(int Index);

        public abstract void Merge(int Left, int Top, int Right, int Bottom);
        
        public abstract void Split(int Left, int Top, int Right, int Bottom);
        
        public abstract int IndexOf(int X, int Y);
        
        /// <summary>
        /// Same cloning as ITableCell.__CopyValue: an 8-byte unmanaged copy with entry 0 of this
        /// class's vtable swapped in, left allocated for the caller.
        /// </summary>
        internal static __Internal* __CopyValue(ITableCells native) {
            var ret = (__Internal*) Marshal.AllocHGlobal(8);
            *ret = *(__Internal*) native.__Instance;
            ret->vfptr_IUnknown = (IntPtr) __ManagedVTables[0];
            return ret;
        }
        
        internal static ITableCells __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
            => new ITableCellsInternal((__Internal*) native, skipVTables, false);
        internal static ITableCells __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
            => new ITableCellsInternal((__Internal*) native, skipVTables, true);
        /// <summary>
        /// Same lookup-or-create flow as ITableCell.__GetOrCreateInstance. The difference is that
        /// wrappers live in the static map of the IEnumerable base, which ITableSeparators also
        /// uses.
        /// </summary>
        internal static ITableCells __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero) return null;
            
            // The type test is needed because the shared map may hold a wrapper of another
            // IEnumerable type for this address. In that case, or if the weak target is gone, a
            // new ITableCells is created and registered for the address.
            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out var collection))
              if (collection.TryGetTarget(out var tgt))
                if (tgt is ITableCells obj) {
                  if (!calledFromHook) obj.__AddrefCallsCount++;
                  return obj;
                }

            // ret is typed as IEnumerable to fit IEnumerable's registration method. The casts to
            // ITableCells reach the counter and produce the declared return type.
            IEnumerable ret;
            if (calledFromHook)
              ret = ITableCells.__CreateInstanceFromHook(native);
            else
              ret = ITableCells.__CreateInstanceNoHook(native);

            ((ITableCells) ret).__AddrefCallsCount++;
            // Registration happens after the count is raised, so another lookup can find the
            // wrapper only once it already holds its first count.
            IEnumerable.__RegisterManagedInstance(native, ret);
            return (ITableCells) ret;
        }

        /// <summary>
        /// IndexerName changes the indexer's metadata name from Item to Element, which avoids a
        /// clash with the Item(int) method declared above. C# callers still write cells[i], and the
        /// getter goes through GetElement.
        /// </summary>
        [IndexerName("Element")]
        public GarroNo.ITableCell this[int Index] {
            get {
                return GetElement(Index);
            }
        }
        
        /// <summary>
        /// Application and Count call their abstract getters on each read and cache nothing.
        /// </summary>
        public GarroNo.IEngine Application {
            get {
                return GetApplication();
            }
        }
        
        public int Count {
            get {
                return GetCount();
            }
        }
        
        private static int _GetEnumeratorDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            // Like every hook in this class, it ignores its arguments, writes nothing through
            // result pointers and returns the same fixed int.
            return -2147467263;
        }
        
        private static int _GetElementDelegateHook(IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _GetApplicationDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        // Parameter Result used in the C# public wrapper <see cref='GarroNo::ITableCells::GetCount'/>
        // is used here as the pointer to the unmanaged value type.
        private static int _GetCountDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        private static int _ItemDelegateHook(IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _MergeDelegateHook(IntPtr __instance, int Left, int Top, int Right, int Bottom)
        {
            return -2147467263;
        }
        
        private static int _SplitDelegateHook(IntPtr __instance, int Left, int Top, int Right, int Bottom)
        {
            return -2147467263;
        }
        
        private static int _IndexOfDelegateHook(IntPtr __instance, int X, int Y, int* Result)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// Equality, Equals and GetHashCode follow the same native-address rules as in ITableCell,
        /// so a wrapper created through a different path for the same address still compares equal.
        /// </summary>
        public static bool operator==(ITableCells obj1, ITableCells obj2) {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            } else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }
        
        public static bool operator !=(ITableCells obj1, ITableCells obj2) {
            return !(obj1 == obj2);
        }
        
        public override bool Equals(object obj) {
            if (obj is null) {
                return false;
            }
            ITableCells __obj = obj as ITableCells;
            return !ReferenceEquals(__obj, null) && this == __obj;
        }
        
        public override int GetHashCode() {
            return ((IntPtr) __Instance).GetHashCode();
        }
        
        /// <summary>
        /// Builds this class's vtable once under __MarshalSemaphore, using the same guarded
        /// check-fill-publish sequence as the ITableCell static constructor.
        /// </summary>
        static ITableCells() {
            __MarshalSemaphore.Wait();
            try {
                if (__ManagedVTables == null) {
                    var values = new void*[1];
                    // 72 bytes is room for nine 8-byte pointers; indices 0 to 7 are written below.
                    // Slot order must stay in step with native dispatch.
                    values[0] = Marshal.AllocHGlobal(72).ToPointer();
                    ((void**) values[0])[0] = (void*) Marshal.GetFunctionPointerForDelegate(_GetEnumeratorDelegateInstance = _GetEnumeratorDelegateHook);
                    ((void**) values[0])[1] = (void*) Marshal.GetFunctionPointerForDelegate(_GetElementDelegateInstance = _GetElementDelegateHook);
                    ((void**) values[0])[2] = (void*) Marshal.GetFunctionPointerForDelegate(_GetApplicationDelegateInstance = _GetApplicationDelegateHook);
                    ((void**) values[0])[3] = (void*) Marshal.GetFunctionPointerForDelegate(_GetCountDelegateInstance = _GetCountDelegateHook);
                    ((void**) values[0])[4] = (void*) Marshal.GetFunctionPointerForDelegate(_ItemDelegateInstance = _ItemDelegateHook);
                    ((void**) values[0])[5] = (void*) Marshal.GetFunctionPointerForDelegate(_MergeDelegateInstance = _MergeDelegateHook);
                    ((void**) values[0])[6] = (void*) Marshal.GetFunctionPointerForDelegate(_SplitDelegateInstance = _SplitDelegateHook);
                    ((void**) values[0])[7] = (void*) Marshal.GetFunctionPointerForDelegate(_IndexOfDelegateInstance = _IndexOfDelegateHook);
                    // Published only after all eight entries are in place.
                    __ManagedVTables = values;
                }
            } finally {
                __MarshalSemaphore.Release();
            }
        }
    }
}
