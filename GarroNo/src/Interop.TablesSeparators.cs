/*
 * Managed wrapper for a native collection of table separators, an IEnumerable subtype with indexed
 * reads, deletion, insertion and lookup by separator. It shares IEnumerable's weak-reference map
 * with ITableCells, so __GetOrCreateInstance type-tests any cached wrapper before reusing it. The
 * static constructor fills a nine-slot managed vtable with delegates to hooks, and __CopyValue
 * installs that vtable in an unmanaged copy of a native object. The indexer, Application and Count
 * forward to abstract methods, and equality goes by native address.
 */
namespace GarroNo {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Runtime.CompilerServices;
    using System.Collections;
    using System.Collections.Concurrent;
    
    public abstract unsafe partial class ITableSeparators : GarroNo.IEnumerable, IDisposable {
        /// <summary>
        /// One vtable pointer at offset 0, 8 bytes in all. ctor and cctor import the native
        /// constructors by their exported entry names.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITableSeparators@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITableSeparators@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        /// <summary>
        /// Delegates backing slots 0 to 8, held statically so that the GC cannot collect them while
        /// native code may still call their function pointers.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;
        
        /// <summary>
        /// DeleteAt passes only an index and DeleteAll only the instance, so neither hook delegate
        /// carries a result pointer.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _AddNewDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr_intPtr _IndexOfDelegateInstance;
        
        private static void*[] __ManagedVTables;
        
        private static void*[] _Thunks;
        
        
        // <summary>
        // <para>Read the item at the specified index.</para>
        // </summary>
        public abstract GarroNo.ITableSeparator GetElement(int Index);
        
        // <summary>
        // <para>Read the application that owns the collection.</para>
        // </summary>
        public abstract GarroNo.IEngine GetApplication();
        
        // <summary>
        // <para>Read the total number of items in the collection.</para>
        // </summary>
        public abstract int GetCount();
        
        // <summary>
        // <para>Read the item at the specified index.</para>
        // </summary>
        public abstract GarroNo.ITableSeparator Item(int Index);
        
        // <summary>
        // <para>Deletes an item at the given index.</para>
        // </summary>
        public abstract void DeleteAt(int Index);
        
        // <summary>
        // <para>Deletes all items in the collection.</para>
        // </summary>
        public abstract void DeleteAll();
        
        // <summary>
        // <para>Adds a new element to the collection, at the given position.</para>
        // </summary>
        public abstract GarroNo.ITableSeparator AddNew(int Position);
        
        /// <summary>
        /// The slot-8 hook receives the separator as a raw IntPtr and reports the index through an
        /// int pointer.
        /// </summary>
        public abstract int IndexOf(GarroNo.ITableSeparator Separator);
        
        /// <summary>
        /// Same cloning as in the other wrappers: 8 bytes copied from __Instance, the vtable
        /// pointer swapped for entry 0 of __ManagedVTables, and the memory left allocated for the
        /// caller.
        /// </summary>
        internal static __Internal* __CopyValue(ITableSeparators native) {
            var ret = (__Internal*) Marshal.AllocHGlobal(8);
            *ret = *(__Internal*) native.__Instance;
            ret->vfptr_IUnknown = (IntPtr) __ManagedVTables[0];
            return ret;
        }
        
        internal static ITableSeparators __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
            => new ITableSeparatorsInternal((__Internal*) native, skipVTables, false);
        internal static ITableSeparators __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
            => new ITableSeparatorsInternal((__Internal*) native, skipVTables, true);
        /// <summary>
        /// Returns null for a zero address; otherwise it reuses a live mapped wrapper or creates,
        /// counts and registers a new one.
        /// </summary>
        internal static ITableSeparators __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero) return null;
            
            // A cached entry is reused only when its weak target is alive and is an
            // ITableSeparators. For example, an ITableCells registered at the same address fails
            // the test, and a new wrapper is created.
            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out var collection))
              if (collection.TryGetTarget(out var tgt))
                if (tgt is ITableSeparators obj) {
                  // Only reuse from outside a hook raises the count.
                  if (!calledFromHook) obj.__AddrefCallsCount++;
                  return obj;
                }

            IEnumerable ret;
            if (calledFromHook)
              ret = ITableSeparators.__CreateInstanceFromHook(native);
            else
              ret = ITableSeparators.__CreateInstanceNoHook(native);

            ((ITableSeparators) ret).__AddrefCallsCount++;
            // Registration goes through IEnumerable, so this wrapper is what later lookups from
            // either collection class find for the address.
            IEnumerable.__RegisterManagedInstance(native, ret);
            return (ITableSeparators) ret;
        }
        
        /// <summary>
        /// Element as the metadata name avoids a clash with the Item(int) method. The indexer reads
        /// through GetElement, not Item.
        /// </summary>
        [IndexerName("Element")]
        public GarroNo.ITableSeparator this[int Index] {
            get {
                return GetElement(Index);
            }
        }
        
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
        
        // Parameter Result used in the C# public wrapper <see cref='GarroNo::ITableSeparators::GetCount'/>
        // is used here as the pointer to the unmanaged value type.
        private static int _GetCountDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        private static int _ItemDelegateHook(IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _DeleteAtDelegateHook(IntPtr __instance, int Index)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// Slot 6 hook, the only one that takes nothing but the instance pointer. Like the others,
        /// it returns the fixed int and does nothing else.
        /// </summary>
        private static int _DeleteAllDelegateHook(IntPtr __instance)
        {
            return -2147467263;
        }
        
        private static int _AddNewDelegateHook(IntPtr __instance, int Position, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// Slot 8 hook: the separator arrives as a native pointer, and the index would go out
        /// through Result, which this body leaves untouched.
        /// </summary>
        private static int _IndexOfDelegateHook(IntPtr __instance, global::System.IntPtr Separator, int* Result)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// Null-safe comparison of native addresses. Two wrappers around the same separator
        /// collection are equal even when created separately.
        /// </summary>
        public static bool operator==(ITableSeparators obj1, ITableSeparators obj2) {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            } else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }
        
        public static bool operator !=(ITableSeparators obj1, ITableSeparators obj2) {
            return !(obj1 == obj2);
        }
        
        public override bool Equals(object obj) {
            if (obj is null) {
                return false;
            }
            ITableSeparators __obj = obj as ITableSeparators;
            return !ReferenceEquals(__obj, null) && this == __obj;
        }
        
        public override int GetHashCode() {
            return ((IntPtr) __Instance).GetHashCode();
        }
        
        /// <summary>
        /// Guarded one-time vtable build, following the same Wait, check, fill, publish and Release
        /// order as the other wrappers.
        /// </summary>
        static ITableSeparators() {
            __MarshalSemaphore.Wait();
            try {
                if (__ManagedVTables == null) {
                    var values = new void*[1];
                    // 72 bytes is nine 8-byte pointers, matching indices 0 to 8 written below. The
                    // index order fixes which hook each native slot reaches.
                    values[0] = Marshal.AllocHGlobal(72).ToPointer();
                    ((void**) values[0])[0] = (void*) Marshal.GetFunctionPointerForDelegate(_GetEnumeratorDelegateInstance = _GetEnumeratorDelegateHook);
                    ((void**) values[0])[1] = (void*) Marshal.GetFunctionPointerForDelegate(_GetElementDelegateInstance = _GetElementDelegateHook);
                    ((void**) values[0])[2] = (void*) Marshal.GetFunctionPointerForDelegate(_GetApplicationDelegateInstance = _GetApplicationDelegateHook);
                    ((void**) values[0])[3] = (void*) Marshal.GetFunctionPointerForDelegate(_GetCountDelegateInstance = _GetCountDelegateHook);
                    ((void**) values[0])[4] = (void*) Marshal.GetFunctionPointerForDelegate(_ItemDelegateInstance = _ItemDelegateHook);
                    ((void**) values[0])[5] = (void*) Marshal.GetFunctionPointerForDelegate(_DeleteAtDelegateInstance = _DeleteAtDelegateHook);
                    ((void**) values[0])[6] = (void*) Marshal.GetFunctionPointerForDelegate(_DeleteAllDelegateInstance = _DeleteAllDelegateHook);
                    ((void**) values[0])[7] = (void*) Marshal.GetFunctionPointerForDelegate(_AddNewDelegateInstance = _AddNewDelegateHook);
                    ((void**) values[0])[8] = (void*) Marshal.GetFunctionPointerForDelegate(_IndexOfDelegateInstance = _IndexOfDelegateHook);
                    // Assigned only after all nine entries are written, so a non-null value refers
                    // to a completed table.
                    __ManagedVTables = values;
                }
            } finally {
                __MarshalSemaphore.Release();
            }
        }
    }
}
