/*
 * Wraps a native checkmark-group object for managed callers: the abstract members declare the
 * group's element operations and its checked-count limits, and the concrete work is left to
 * ICheckmarkGroupInternal, which the two factory methods construct. __GetOrCreateInstance turns a
 * native pointer into a wrapper and reuses a live one from IUnknown.NativeToManagedMap when it
 * can, so repeated lookups of one pointer give one managed object. The properties and the indexer
 * only forward to the abstract getters and setters. The static hooks mirror the native call
 * signatures and return a fixed failure code. Equality and hashing follow the wrapped native
 * address, not managed identity.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
#pragma warning disable CS1591

namespace GarroNo
{
    /// <summary>ICheckmarkGroup</summary>
    /// <remarks>
    /// <para> To get here is possible from IBlock. ICheckmarkGroup contains an enumeration of ICheckmarkBlocks.</para>
    /// </remarks>
    public abstract unsafe partial class ICheckmarkGroup : IBlock, IDisposable
    {
        /// <summary>
        /// Mirrors the native object's layout: a single pointer at offset 0 and a total size fixed
        /// at 8 bytes, which matches one 64-bit pointer. The new modifier hides the IBlock
        /// __Internal type, so code that names ICheckmarkGroup.__Internal gets this layout and
        /// these imports.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal new struct __Internal
        {
            /// <summary>
            /// Slot read at offset 0 of the native object; its name ties it to the IUnknown table
            /// it points at.
            /// </summary>
            [FieldOffset(0)]
            internal IntPtr vfptr_IUnknown;

            /// <summary>
            /// Native constructor: it takes the address of storage for the object and returns a
            /// pointer; the export is found by the exact EntryPoint string, so a renamed export
            /// breaks binding at first call.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICheckmarkGroup@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Copy constructor counterpart: _0 is the source object whose state is copied into the
            /// storage at __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICheckmarkGroup@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Static delegate slots, one per native call used by this type; being static, they are
        /// shared by every ICheckmarkGroup wrapper in the process rather than held per instance.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_BlockTypeEnumPtr _GetTypeDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetRegionDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _PutRegionDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetBackgroundColorDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetNameDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr _PutNameDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetDescriptionDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr _PutDescriptionDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_BlockLayerTypeEnumPtr _GetBlockLayerTypeDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_int _MoveDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsTextBlockDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsBarcodeBlockDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsRasterPictureBlockDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsTableBlockDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsCheckmarkBlockDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsCheckmarkGroupDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsSeparatorBlockDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsSeparatorGroupDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsVectorPictureBlockDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsAutoAnalysisBlockDelegateInstance;

        /// <summary>
        /// Element access and editing slots take an int index or position alongside the instance
        /// pointer; results come back through a trailing pointer argument while the int return
        /// carries the status.
        /// </summary>
        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;

        private static Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr_IntPtr _AddNewDelegateInstance;

        /// <summary>
        /// Limit slots come in pairs: the get form writes through an int pointer and the put form
        /// passes the value directly.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetMaximumCheckedInGroupDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutMaximumCheckedInGroupDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetMinimumCheckedInGroupDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutMinimumCheckedInGroupDelegateInstance;

        /// <summary>
        /// Raw pointer tables held statically next to the delegate slots, so every wrapper of this
        /// type sees the same arrays.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Gets an element (an ICheckmarkBlock interface) at a specified location Index in this ICheckmarkGroup object
        /// </summary>
        public abstract ICheckmarkBlock GetElement(int Index);

        /// <summary>
        /// Gets an enumerator for the elements in this ICheckmarkGroup object
        /// </summary>
        public abstract global::GarroNo.IEnumerator GetEnumerator();

        /// <summary>
        /// Gets the count of the elements in this ICheckmarkGroup object
        /// </summary>
        public abstract int GetCount();

        /// <summary>
        /// Gets an element (an ICheckmarkBlock interface) at a specified location Index in this ICheckmarkGroup object
        /// </summary>
        /// <remarks>Remember that Index = 1 is the first block. (1-based index).</remarks>
        public abstract ICheckmarkBlock Item(int Index);

        /// <summary>
        /// Deletes an element at Index from this CheckmarkGroup object
        /// </summary>
        public abstract void DeleteAt(int Index);

        /// <summary>
        /// Deletes all elements from this CheckmarkGroup object
        /// </summary>
        public abstract void DeleteAll();

        /// <summary>
        /// Add a new element to this object
        /// </summary>
        /// <param name="Position">Required. An integer value specifying position where to place the new block in the Blocks enumeration.</param>
        /// <param name="BlockRegion">Optional. A pointer to IRegion interface specifying block's region. Can be NULL or omitted - then the block region will be config box for the specified block type.</param>
        public abstract ICheckmarkBlock AddNew(int Position, IRegion BlockRegion = null );

        /// <summary>
        /// Gets maximum number of checked items in the group
        /// </summary>
        public abstract int GetMaximumCheckedInGroup();

        /// <summary>
        /// Sets maximum number of checked items in the group
        /// </summary>
        public abstract void PutMaximumCheckedInGroup(int Value);

        /// <summary>
        /// Gets minimum number of checked items in the group
        /// </summary>
        public abstract int GetMinimumCheckedInGroup();

        /// <summary>
        /// Sets minimum number of checked items in the group
        /// </summary>
        public abstract void PutMinimumCheckedInGroup(int Value);

        /// <summary>
        /// Plain factory: builds the internal wrapper with its last constructor flag false;
        /// skipVTables passes straight through.
        /// </summary>
        internal new static ICheckmarkGroup __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ICheckmarkGroupInternal((void*) native, skipVTables, false);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook except the last constructor flag is true, marking the
        /// wrapper as made on behalf of a hook.
        /// </summary>
        internal new static ICheckmarkGroup __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ICheckmarkGroupInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Maps a native pointer to at most one live wrapper. Example: the first call for pointer P
        /// creates a wrapper, bumps __AddrefCallsCount to 1 and registers it; a second non-hook
        /// call finds it in the map and bumps the count to 2; a hook call instead returns it with
        /// the count left at 1.
        /// </summary>
        internal static new ICheckmarkGroup __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer yields null, so callers must handle null rather than expect an
            // exception.
            if (native == IntPtr.Zero) return null;
            global::System.WeakReference<global::GarroNo.IUnknown> result0;
            global::GarroNo.IUnknown result1;
            // The map holds weak references, so an entry whose wrapper was collected fails
            // TryGetTarget and a fresh wrapper is built below.
            if (global::GarroNo.IUnknown.NativeToManagedMap.TryGetValue(native, out result0) &&
                result0.TryGetTarget(out result1))
            {
                // A live entry of some other wrapper type is not reused; control falls through and
                // creates an ICheckmarkGroup wrapper for the same pointer.
                if (result1 is global::GarroNo.ICheckmarkGroup)
                {
                    // Reuse counts a reference only for non-hook callers; hook callers get the
                    // existing object without changing its count.
                    if (!calledFromHook)
                        ((global::GarroNo.ICheckmarkGroup) result1).__AddrefCallsCount++;
                    return (global::GarroNo.ICheckmarkGroup) result1;
                }
            }
            // A newly created wrapper always starts with one counted reference, whichever factory
            // built it.
            if( calledFromHook )
                result1 = global::GarroNo.ICheckmarkGroup.__CreateInstanceFromHook(native);
            else
                result1 = global::GarroNo.ICheckmarkGroup.__CreateInstanceNoHook(native);
            ((global::GarroNo.ICheckmarkGroup) result1).__AddrefCallsCount++;
            // Registration happens after the count is set, so a later lookup of this pointer finds
            // the wrapper already counted.
            global::GarroNo.ICheckmarkGroup.__RegisterManagedInstance(native, (global::GarroNo.ICheckmarkGroup) result1);
            return (global::GarroNo.ICheckmarkGroup) result1;
        }

        /// <summary>
        /// IndexerName makes the indexer appear as Element to other .NET languages; it calls
        /// GetElement, not Item, so it takes GetElement's indexing.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Element")]
        public ICheckmarkBlock this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }

        /// <summary>
        /// Not cached: each read makes a fresh GetCount call, so the value tracks additions and
        /// deletions made between reads.
        /// </summary>
        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        /// <summary>
        /// Read and write go straight to the abstract pair; nothing here checks the value against
        /// MinimumCheckedInGroup.
        /// </summary>
        public int MaximumCheckedInGroup
        {
            get
            {
                return GetMaximumCheckedInGroup();
            }

            set
            {
                PutMaximumCheckedInGroup(value);
            }
        }

        /// <summary>
        /// Set independently of the maximum; nothing here keeps the minimum at or below it.
        /// </summary>
        public int MinimumCheckedInGroup
        {
            get
            {
                return GetMinimumCheckedInGroup();
            }

            set
            {
                PutMinimumCheckedInGroup(value);
            }
        }

        // The hooks report E_NOTIMPL.
        static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// Like every hook here, it leaves its Result pointer unwritten, so a caller must check the
        /// returned status before reading the target.
        /// </summary>
        static int _GetTypeDelegateHook(IntPtr __instance, global::GarroNo.BlockTypeEnum* Result)
        {
            return -2147467263;
        }

        static int _GetRegionDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        static int _PutRegionDelegateHook(IntPtr __instance, IntPtr Value)
        {
            return -2147467263;
        }

        static int _GetBackgroundColorDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        static int _GetNameDelegateHook(IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        static int _PutNameDelegateHook(IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        static int _GetDescriptionDelegateHook(IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        static int _PutDescriptionDelegateHook(IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        static int _GetBlockLayerTypeDelegateHook(IntPtr __instance, global::GarroNo.BlockLayerTypeEnum* Result)
        {
            return -2147467263;
        }

        static int _MoveDelegateHook(IntPtr __instance, int DeltaX, int DeltaY)
        {
            return -2147467263;
        }

        static int _GetAsTextBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        static int _GetAsBarcodeBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        static int _GetAsRasterPictureBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        static int _GetAsTableBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        static int _GetAsCheckmarkBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        static int _GetAsCheckmarkGroupDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        static int _GetAsSeparatorBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        static int _GetAsSeparatorGroupDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        static int _GetAsVectorPictureBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        static int _GetAsAutoAnalysisBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// Index-taking hooks ignore the index entirely, so no range is enforced at this level.
        /// </summary>
        static int _GetElementDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return -2147467263;
        }

        static int _GetEnumeratorDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        static int _GetCountDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        static int _ItemDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return -2147467263;
        }

        static int _DeleteAtDelegateHook(IntPtr __instance, int Index)
        {
            return -2147467263;
        }

        static int _DeleteAllDelegateHook(IntPtr __instance)
        {
            return -2147467263;
        }

        /// <summary>
        /// Ignores Position and BlockRegion, and a null region pointer changes nothing; the status
        /// is returned unconditionally.
        /// </summary>
        static int _AddNewDelegateHook(IntPtr __instance, int Position, IntPtr BlockRegion, IntPtr Result)
        {
            return -2147467263;
        }

        static int _GetMaximumCheckedInGroupDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        static int _PutMaximumCheckedInGroupDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        static int _GetMinimumCheckedInGroupDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        static int _PutMinimumCheckedInGroupDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// Two null references compare equal, one null against one non-null is unequal, and
        /// otherwise the wrapped native addresses decide, so two distinct wrappers of the same
        /// pointer are equal.
        /// </summary>
        public static bool operator==(ICheckmarkGroup obj1, ICheckmarkGroup obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            // Reached only when at least one side is non-null; unequal null-ness means exactly one
            // is null, which rules out dereferencing null below.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ICheckmarkGroup obj1, ICheckmarkGroup obj2)
        {
            // Defined through == so the two operators can never disagree.
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Uses an as-cast, so an object of a type outside ICheckmarkGroup returns false even if it
        /// wraps the same native address.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            var another = obj as global::GarroNo.ICheckmarkGroup;
            // The null check after the cast covers objects of other types; the comparison then
            // goes through the operator, not through managed identity.
            return !ReferenceEquals(another, null) && another == this;
        }

        /// <summary>
        /// Hashes the native address, consistent with Equals, so wrappers equal by pointer share a
        /// hash code in dictionaries and sets.
        /// </summary>
        public override int GetHashCode()
        {
            return ((IntPtr)__Instance).GetHashCode();
        }
    }
}
