/*
 * Declares an abstract managed wrapper for a native group object that derives from IBlock and adds
 * indexed access, counting, deletion and insertion of ISeparatorBlock items. It keeps no map of
 * its own. __GetOrCreateInstance looks up and registers wrappers through IBlock's
 * NativeToManagedMap, so an address maps to a single IBlock-derived wrapper at a time in that map.
 * The static hook methods cover members not declared here as well as the group's own members, and
 * each returns the same fixed failure code. Equality and hashing go by native address.
 */
namespace GarroNo
{
    using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
    using __IntPtr = global::System.IntPtr;
    using System = global::System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class ISeparatorGroup : GarroNo.IBlock, System.IDisposable
    {
        /// <summary>
        /// The layout matches the other wrappers: 8 bytes with a single pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Both imports bind by exact symbol in the GarroNo library and are resolved on first
            /// call, not at load.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISeparatorGroup@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISeparatorGroup@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// GetElement and Item have the same signature, but the indexer below goes only through
        /// GetElement.
        /// </summary>
        public abstract GarroNo.ISeparatorBlock GetElement(int Index);

        public abstract global::GarroNo.IEnumerator GetEnumerator();

        public abstract int GetCount();

        public abstract GarroNo.ISeparatorBlock Item(int Index);

        public abstract void DeleteAt(int Index);

        public abstract void DeleteAll();

        /// <summary>
        /// BlockRegion defaults to null, so callers may omit it; the matching hook receives it as a
        /// raw pointer followed by a result pointer.
        /// </summary>
        public abstract GarroNo.ISeparatorBlock AddNew(int Position, GarroNo.IRegion BlockRegion = null);

        /// <summary>
        /// The new modifier marks these statics as hiding same-named members of the base. Which one
        /// runs therefore depends on the static type named at the call site: through
        /// ISeparatorGroup, an ISeparatorGroupInternal is built.
        /// </summary>
        internal static new ISeparatorGroup __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ISeparatorGroupInternal((ISeparatorGroup.__Internal*) native, skipVTables, calledFromHook:false);
        }

        internal static new global::GarroNo.ISeparatorGroup __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ISeparatorGroupInternal((ISeparatorGroup.__Internal*) native, skipVTables, calledFromHook:true);
        }

        /// <summary>
        /// Returns null for a zero pointer. Because the map is shared with IBlock, it may hold a
        /// live wrapper of another IBlock subtype for this address. That wrapper is not returned.
        /// Instead a new group wrapper is built at count 1 and stored in its place, so later IBlock
        /// lookups for the address find the group wrapper. A second call then returns the group
        /// wrapper at count 2.
        /// </summary>
        internal static new global::GarroNo.ISeparatorGroup __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == System.IntPtr.Zero) return null;
            global::System.WeakReference<GarroNo.IBlock> result;
            if (GarroNo.IBlock.NativeToManagedMap.TryGetValue(native, out result))
            {
                global::GarroNo.IBlock target;
                if (result.TryGetTarget(out target))
                {
                    // The type test guards the cast, so a mismatch falls through to creation
                    // instead of throwing InvalidCastException.
                    if (target is GarroNo.ISeparatorGroup)
                    {
                        if (!calledFromHook)
                            ((GarroNo.ISeparatorGroup) target).__AddrefCallsCount++;
                        return (GarroNo.ISeparatorGroup) target;
                    }
                }
            }
            // The create path is reached on a missing entry, a collected target or a wrapper of
            // another subtype.
            var @new = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            @new.__AddrefCallsCount++;

            // Registers in IBlock's map and overwrites whatever wrapper was stored for the
            // address.
            IBlock.__RegisterManagedInstance(native, @new);
            return (GarroNo.ISeparatorGroup) @new;
        }


        /// <summary>
        /// With its default name, this indexer would be emitted as Item and clash with the Item
        /// method declared above. The attribute renames it to Element, which other .NET languages
        /// see.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Element")]
        public GarroNo.ISeparatorBlock this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }

        /// <summary>
        /// Each read calls GetCount again and caches nothing, so two reads can differ if the group
        /// changes in between.
        /// </summary>
        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        /// <summary>
        /// Each delegate field is static, so one delegate per member is shared by every instance.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Each hook ignores its arguments and returns 0x80004001, which is negative as an int. The
        /// first parameter is the native instance, and getters would report through the trailing
        /// Result pointer.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BlockTypeEnumPtr _GetTypeDelegateInstance;

        private static unsafe int _GetTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.BlockTypeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetRegionDelegateInstance;

        private static int _GetRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutRegionDelegateInstance;

        private static int _PutRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetBackgroundColorDelegateInstance;

        private static unsafe int _GetBackgroundColorDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetNameDelegateInstance;

        /// <summary>
        /// String results use ref string here, unlike the raw pointers used for other results.
        /// </summary>
        private static int _GetNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutNameDelegateInstance;

        private static int _PutNameDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetDescriptionDelegateInstance;

        private static int _GetDescriptionDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutDescriptionDelegateInstance;

        private static int _PutDescriptionDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BlockLayerTypeEnumPtr _GetBlockLayerTypeDelegateInstance;

        private static unsafe int _GetBlockLayerTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.BlockLayerTypeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Move takes two deltas and no result pointer, so its int return is its only report.
        /// </summary>
        private static Delegates.Func_int_IntPtr_int_int _MoveDelegateInstance;

        private static int _MoveDelegateHook(global::System.IntPtr __instance, int DeltaX, int DeltaY)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsTextBlockDelegateInstance;

        private static int _GetAsTextBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsBarcodeBlockDelegateInstance;

        private static int _GetAsBarcodeBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsRasterPictureBlockDelegateInstance;

        private static int _GetAsRasterPictureBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsTableBlockDelegateInstance;

        private static int _GetAsTableBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsCheckmarkBlockDelegateInstance;

        private static int _GetAsCheckmarkBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsCheckmarkGroupDelegateInstance;

        private static int _GetAsCheckmarkGroupDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsSeparatorBlockDelegateInstance;

        private static int _GetAsSeparatorBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsSeparatorGroupDelegateInstance;

        private static int _GetAsSeparatorGroupDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsVectorPictureBlockDelegateInstance;

        private static int _GetAsVectorPictureBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsAutoAnalysisBlockDelegateInstance;

        private static int _GetAsAutoAnalysisBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// The hooks from here down match members declared in this class; those above match members
        /// this class does not declare.
        /// </summary>
        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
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

        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;

        /// <summary>
        /// DeleteAt's hook takes only the index, and DeleteAll's takes nothing beyond the instance.
        /// </summary>
        private static int _DeleteAtDelegateHook(global::System.IntPtr __instance, int Index)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;

        private static int _DeleteAllDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Counting the instance, the AddNew hook takes four arguments: position, region, result
        /// slot.
        /// </summary>
        private static Delegates.Func_int_IntPtr_int_IntPtr_IntPtr _AddNewDelegateInstance;

        private static int _AddNewDelegateHook(global::System.IntPtr __instance, int Position, global::System.IntPtr BlockRegion, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Null equals only null; otherwise the comparison is by native address.
        /// </summary>
        public static bool operator==(ISeparatorGroup obj1, ISeparatorGroup obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }
        public static bool operator!=(ISeparatorGroup obj1, ISeparatorGroup obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Only another ISeparatorGroup can be equal, so an IBlock wrapper of another subtype at
        /// the same address is not.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            GarroNo.ISeparatorGroup __obj = obj as GarroNo.ISeparatorGroup;
            return __obj != null && this == __obj;
        }

        /// <summary>
        /// Hashing the native address keeps GetHashCode consistent with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return ((__IntPtr) __Instance).GetHashCode();
        }

        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;
    }
}
