/*
 * Managed wrapper for a native table block, an IBlock subtype whose native object is again one
 * vtable pointer. It follows the grid element pattern: __GetOrCreateInstance reuses a live wrapper
 * from IBlock's weak-reference map or creates and registers one, __CopyValue clones a native
 * object with this class's managed vtable, and the static constructor fills that 26-slot vtable.
 * Block-level entries from GetApplication to GetAsAutoAnalysisBlock take slots 0 to 20, and the
 * five table entries take slots 21 to 25. Cells, VSeparators and HSeparators forward to abstract
 * getters.
 */
namespace GarroNo {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Runtime.CompilerServices;
    
    public abstract unsafe partial class ITableBlock : GarroNo.IBlock, IDisposable {
        /// <summary>
        /// A single pointer at offset 0, 8 bytes in all, matching a native object whose only field
        /// is its vtable pointer. The two imports construct or copy-construct such an object in
        /// place.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITableBlock@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITableBlock@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        /// <summary>
        /// One static delegate field per vtable slot keeps each hook delegate reachable while its
        /// function pointer sits in the table. Only the slot index each delegate is written to
        /// matters, not the order in which the fields are declared.
        /// </summary>
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_GarroNo_BlockTypeEnumPtr _GetTypeDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetRegionDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _PutRegionDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_intPtr _GetBackgroundColorDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetNameDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_charPtr _PutNameDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetDescriptionDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_charPtr _PutDescriptionDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_GarroNo_BlockLayerTypeEnumPtr _GetBlockLayerTypeDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_int_int _MoveDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetAsTextBlockDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetAsBarcodeBlockDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetAsRasterPictureBlockDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetAsTableBlockDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetAsCheckmarkBlockDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetAsCheckmarkGroupDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetAsSeparatorBlockDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetAsSeparatorGroupDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetAsVectorPictureBlockDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetAsAutoAnalysisBlockDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr _InitializeGridDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetCellsDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetVSeparatorsDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetHSeparatorsDelegateInstance;
        
        private static GarroNo.Delegates.Func_int_IntPtr_int_int_intPtr_intPtr _FindBaseCellFromPointDelegateInstance;
        
        /// <summary>
        /// Single entry pointing to the 208-byte unmanaged table built in the static constructor
        /// and installed by __CopyValue.
        /// </summary>
        private static void*[] __ManagedVTables;
        
        private static void*[] _Thunks;
        
        /// <summary>
        /// The slot-21 hook receives both collections as raw IntPtr values, in the same
        /// horizontal-then-vertical order as this method.
        /// </summary>
        public abstract void InitializeGrid(GarroNo.IIntsCollection HorzSeparators, GarroNo.IIntsCollection VertSeparators);

        public abstract GarroNo.ITableCells GetCells();
        
        public abstract GarroNo.ITableSeparators GetVSeparators();
        
        public abstract GarroNo.ITableSeparators GetHSeparators();
        
        /// <summary>
        /// BaseX and BaseY are ref so that an implementation can return two coordinates. The
        /// slot-25 hook sees the same pair as int pointers.
        /// </summary>
        public abstract void FindBaseCellFromPoint(int X, int Y, ref int BaseX, ref int BaseY);
        
        /// <summary>
        /// As in the other wrappers: an 8-byte AllocHGlobal copy whose vtable pointer is replaced
        /// by entry 0 of __ManagedVTables. The allocation is not released here.
        /// </summary>
        internal static __Internal* __CopyValue(ITableBlock native) {
            var ret = (__Internal*) Marshal.AllocHGlobal(8);
            *ret = *(__Internal*) native.__Instance;
            ret->vfptr_IUnknown = (IntPtr) __ManagedVTables[0];
            return ret;
        }
        
        /// <summary>
        /// Both factories build an ITableBlockInternal over the same pointer. The final argument
        /// records whether creation came from a hook.
        /// </summary>
        internal static ITableBlock __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
            => new ITableBlockInternal((__Internal*) native, skipVTables, false);
        internal static ITableBlock __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
            => new ITableBlockInternal((__Internal*) native, skipVTables, true);
        /// <summary>
        /// Returns null for a zero address; otherwise it reuses or creates a wrapper.
        /// </summary>
        internal static ITableBlock __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero) return null;
            
            // Lookup uses the map of the IBlock base, which holds wrappers of any IBlock type. An
            // address already wrapped as some other block type fails the type test and gets a
            // fresh ITableBlock registered for it.
            if (IBlock.NativeToManagedMap.TryGetValue(native, out var collection))
              if (collection.TryGetTarget(out var tgt))
                if (tgt is ITableBlock obj) {
                  // Reuse outside a hook adds one to __AddrefCallsCount; reuse from a hook leaves
                  // it unchanged.
                  if (!calledFromHook) obj.__AddrefCallsCount++;
                  return obj;
                }

            // Creation adds one to the count whether it came from a hook or from ordinary code, so
            // the two paths differ only in which factory runs.
            IBlock ret;
            if (calledFromHook)
              ret = ITableBlock.__CreateInstanceFromHook(native);
            else
              ret = ITableBlock.__CreateInstanceNoHook(native);

            ((ITableBlock) ret).__AddrefCallsCount++;
            // Registered through IBlock so that later lookups of this address, from this class or
            // from other IBlock wrappers sharing the map, can find the new wrapper.
            IBlock.__RegisterManagedInstance(native, ret);
            return (ITableBlock) ret;
        }
        
        /// <summary>
        /// Cells, VSeparators and HSeparators call their abstract getters on each read, with no
        /// caching.
        /// </summary>
        public GarroNo.ITableCells Cells {
            get {
                return GetCells();
            }
        }
        
        public GarroNo.ITableSeparators VSeparators {
            get {
                return GetVSeparators();
            }
        }
        
        public GarroNo.ITableSeparators HSeparators {
            get {
                return GetHSeparators();
            }
        }
        
        private static int _GetApplicationDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            // Every hook in this class, from slot 0 to slot 25, has the same body: it ignores
            // __instance, writes nothing through result pointers or refs, and returns one fixed
            // int.
            return -2147467263;
        }
        
        // Parameter Result used in the C# public wrapper <see cref='GarroNo::ITableBlock::GetType2'/>
        // is used here as the pointer to the unmanaged value type.
        private static int _GetTypeDelegateHook(IntPtr __instance, BlockTypeEnum* Result)
        {
            return -2147467263;
        }
        
        private static int _GetRegionDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _PutRegionDelegateHook(IntPtr __instance, IntPtr Value)
        {
            return -2147467263;
        }
        
        // Parameter Result used in the C# public wrapper <see cref='GarroNo::ITableBlock::GetBackgroundColor'/>
        // is used here as the pointer to the unmanaged value type.
        private static int _GetBackgroundColorDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// Name and description hooks marshal text as string, using ref string for reads and string
        /// for writes, unlike the pointer-based int and enum results of the other getters.
        /// </summary>
        private static int _GetNameDelegateHook(IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }
        
        private static int _PutNameDelegateHook(IntPtr __instance, string Value)
        {
            return -2147467263;
        }
        
        private static int _GetDescriptionDelegateHook(IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }
        
        private static int _PutDescriptionDelegateHook(IntPtr __instance, string Value)
        {
            return -2147467263;
        }
        
        // Parameter Result used in the C# public wrapper <see cref='GarroNo::ITableBlock::GetBlockLayerType'/>
        // is used here as the pointer to the unmanaged value type.
        private static int _GetBlockLayerTypeDelegateHook(IntPtr __instance, BlockLayerTypeEnum* Result)
        {
            return -2147467263;
        }
        
        private static int _MoveDelegateHook(IntPtr __instance, int DeltaX, int DeltaY)
        {
            return -2147467263;
        }
        
        private static int _GetAsTextBlockDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _GetAsBarcodeBlockDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _GetAsRasterPictureBlockDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _GetAsTableBlockDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _GetAsCheckmarkBlockDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _GetAsCheckmarkGroupDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _GetAsSeparatorBlockDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _GetAsSeparatorGroupDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _GetAsVectorPictureBlockDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _GetAsAutoAnalysisBlockDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// Slot 21 hook: both separator collections arrive as raw native pointers, not managed
        /// wrappers.
        /// </summary>
        private static int _InitializeGridDelegateHook(IntPtr __instance, IntPtr HorzSeparators, IntPtr VertSeparators)
        {
            return -2147467263;
        }
        
        private static int _GetCellsDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _GetVSeparatorsDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        private static int _GetHSeparatorsDelegateHook(IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// BaseX and BaseY arrive here as int pointers, the unmanaged form of the ref parameters of
        /// FindBaseCellFromPoint.
        /// </summary>
        private static int _FindBaseCellFromPointDelegateHook(IntPtr __instance, int X, int Y, int* BaseX, int* BaseY)
        {
            return -2147467263;
        }
        
        /// <summary>
        /// Null-safe equality by native address, as in the other wrappers. Equals and GetHashCode
        /// below use the same address, so the three stay consistent.
        /// </summary>
        public static bool operator==(ITableBlock obj1, ITableBlock obj2) {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            } else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }
        
        public static bool operator !=(ITableBlock obj1, ITableBlock obj2) {
            return !(obj1 == obj2);
        }
        
        public override bool Equals(object obj) {
            if (obj is null) {
                return false;
            }
            ITableBlock __obj = obj as ITableBlock;
            return !ReferenceEquals(__obj, null) && this == __obj;
        }
        
        public override int GetHashCode() {
            return ((IntPtr) __Instance).GetHashCode();
        }
        
        /// <summary>
        /// One-time vtable setup guarded by __MarshalSemaphore. The finally releases the semaphore
        /// even if a delegate conversion throws partway through.
        /// </summary>
        static ITableBlock() {
            __MarshalSemaphore.Wait();
            try {
                if (__ManagedVTables == null) {
                    var values = new void*[1];
                    // 208 bytes is exactly 26 pointers of 8 bytes, one for each index from 0 to 25
                    // written below. Adding a slot needs both a larger allocation and a new index.
                    values[0] = Marshal.AllocHGlobal(208).ToPointer();
                    ((void**) values[0])[0] = (void*) Marshal.GetFunctionPointerForDelegate(_GetApplicationDelegateInstance = _GetApplicationDelegateHook);
                    ((void**) values[0])[1] = (void*) Marshal.GetFunctionPointerForDelegate(_GetTypeDelegateInstance = _GetTypeDelegateHook);
                    ((void**) values[0])[2] = (void*) Marshal.GetFunctionPointerForDelegate(_GetRegionDelegateInstance = _GetRegionDelegateHook);
                    ((void**) values[0])[3] = (void*) Marshal.GetFunctionPointerForDelegate(_PutRegionDelegateInstance = _PutRegionDelegateHook);
                    ((void**) values[0])[4] = (void*) Marshal.GetFunctionPointerForDelegate(_GetBackgroundColorDelegateInstance = _GetBackgroundColorDelegateHook);
                    ((void**) values[0])[5] = (void*) Marshal.GetFunctionPointerForDelegate(_GetNameDelegateInstance = _GetNameDelegateHook);
                    ((void**) values[0])[6] = (void*) Marshal.GetFunctionPointerForDelegate(_PutNameDelegateInstance = _PutNameDelegateHook);
                    ((void**) values[0])[7] = (void*) Marshal.GetFunctionPointerForDelegate(_GetDescriptionDelegateInstance = _GetDescriptionDelegateHook);
                    ((void**) values[0])[8] = (void*) Marshal.GetFunctionPointerForDelegate(_PutDescriptionDelegateInstance = _PutDescriptionDelegateHook);
                    ((void**) values[0])[9] = (void*) Marshal.GetFunctionPointerForDelegate(_GetBlockLayerTypeDelegateInstance = _GetBlockLayerTypeDelegateHook);
                    ((void**) values[0])[10] = (void*) Marshal.GetFunctionPointerForDelegate(_MoveDelegateInstance = _MoveDelegateHook);
                    ((void**) values[0])[11] = (void*) Marshal.GetFunctionPointerForDelegate(_GetAsTextBlockDelegateInstance = _GetAsTextBlockDelegateHook);
                    ((void**) values[0])[12] = (void*) Marshal.GetFunctionPointerForDelegate(_GetAsBarcodeBlockDelegateInstance = _GetAsBarcodeBlockDelegateHook);
                    ((void**) values[0])[13] = (void*) Marshal.GetFunctionPointerForDelegate(_GetAsRasterPictureBlockDelegateInstance = _GetAsRasterPictureBlockDelegateHook);
                    ((void**) values[0])[14] = (void*) Marshal.GetFunctionPointerForDelegate(_GetAsTableBlockDelegateInstance = _GetAsTableBlockDelegateHook);
                    ((void**) values[0])[15] = (void*) Marshal.GetFunctionPointerForDelegate(_GetAsCheckmarkBlockDelegateInstance = _GetAsCheckmarkBlockDelegateHook);
                    ((void**) values[0])[16] = (void*) Marshal.GetFunctionPointerForDelegate(_GetAsCheckmarkGroupDelegateInstance = _GetAsCheckmarkGroupDelegateHook);
                    ((void**) values[0])[17] = (void*) Marshal.GetFunctionPointerForDelegate(_GetAsSeparatorBlockDelegateInstance = _GetAsSeparatorBlockDelegateHook);
                    ((void**) values[0])[18] = (void*) Marshal.GetFunctionPointerForDelegate(_GetAsSeparatorGroupDelegateInstance = _GetAsSeparatorGroupDelegateHook);
                    ((void**) values[0])[19] = (void*) Marshal.GetFunctionPointerForDelegate(_GetAsVectorPictureBlockDelegateInstance = _GetAsVectorPictureBlockDelegateHook);
                    ((void**) values[0])[20] = (void*) Marshal.GetFunctionPointerForDelegate(_GetAsAutoAnalysisBlockDelegateInstance = _GetAsAutoAnalysisBlockDelegateHook);
                    ((void**) values[0])[21] = (void*) Marshal.GetFunctionPointerForDelegate(_InitializeGridDelegateInstance = _InitializeGridDelegateHook);
                    ((void**) values[0])[22] = (void*) Marshal.GetFunctionPointerForDelegate(_GetCellsDelegateInstance = _GetCellsDelegateHook);
                    ((void**) values[0])[23] = (void*) Marshal.GetFunctionPointerForDelegate(_GetVSeparatorsDelegateInstance = _GetVSeparatorsDelegateHook);
                    ((void**) values[0])[24] = (void*) Marshal.GetFunctionPointerForDelegate(_GetHSeparatorsDelegateInstance = _GetHSeparatorsDelegateHook);
                    ((void**) values[0])[25] = (void*) Marshal.GetFunctionPointerForDelegate(_FindBaseCellFromPointDelegateInstance = _FindBaseCellFromPointDelegateHook);
                    // Published only after all 26 entries are written, so readers of
                    // __ManagedVTables[0] see only a completed table.
                    __ManagedVTables = values;
                }
            } finally {
                __MarshalSemaphore.Release();
            }
        }
    }
}
