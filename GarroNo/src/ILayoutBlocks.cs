using System;
using System.Runtime.InteropServices;
using System.Security;
#pragma warning disable CS1591

namespace GarroNo
{
    /// <summary>ILayoutBlocks</summary>
    /// <remarks>
    /// <para>Allows easily enumerate all the Engine's Layout Blocks.</para>
    /// <para>GetCount - allows to get the number of blocks in the Blocks enumeration collection. If there are no block in the collection GetCount returns zero.</para>
    /// <para>GetElement (Item) - allows to access a block at a particular location Index in the Blocks collection. Here is the important thing: the block's location Index, unlike C++'s index, is equal <span style="color:red;">NOT ZERO</span>, but <span style="color:red;">ONE</span>.</para>
    /// </remarks>
    public abstract unsafe partial class ILayoutBlocks : IEnumerable, IDisposable
    {
        /// <summary>
        /// The layout holds only the first vtable pointer, 8 bytes on a 64-bit process, and must
        /// match the start of the native object.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal new struct __Internal
        {
            [FieldOffset(0)]
            internal IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ILayoutBlocks@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ILayoutBlocks@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// The delegate fields follow the native vtable order of the collection interface;
        /// reordering them would misroute every later call.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;

        private static Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_BlockTypeEnum_IntPtr_int_IntPtr _AddNewDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr_intPtr _IndexOfDelegateInstance;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Gets an element (an IBlock interface) at a specified location Index in this ILayoutBlocks object
        /// </summary>
        public abstract IBlock GetElement(int Index);

        /// <summary>
        /// Gets an IEngine interface pointer for the engine associated with this ILayoutBlocks object
        /// </summary>
        public abstract IEngine GetApplication();

        /// <summary>
        /// Gets the count of the elements in this ILayoutBlocks object
        /// </summary>
        public abstract int GetCount();

        /// <summary>
        /// Gets an element (an IBlock interface) at a specified location Index in this ILayoutBlocks object
        /// </summary>
        /// <remarks>Remember that Index = 1 is the first block. (1-based index).</remarks>
        public abstract IBlock Item(int Index);

        /// <summary>
        /// Deletes an element at Index from this LayoutBlocks object.
        /// </summary>
        public abstract void DeleteAt(int Index);

        /// <summary>
        /// Deletes all the blocks.
        /// </summary>
        public abstract void DeleteAll();

        /// <summary>
        /// Add a new block to Blocks enumeration.
        /// </summary>
        /// <param name="BlockType">Required. <see cref="global::GarroNo.BlockTypeEnum"/> enumeration value.</param>
        /// <param name="Position">Optional. An integer value specifying position where to place the new block in the Blocks enumeration.</param>
        /// <param name="BlockRegion">Optional. Block's region. If BlockRegion is NULL or omitted, then the region set by default. For text region - 0,0,0,0. Otherwise - IEngine::ConfigBoxOfBlock
        /// </param>
        /// <returns>Returns a pointer to the newly added block's IBlock interface. Please remember to do not forget to release interface when it is no longer needed. An unreleased interface is an unfreed memory.</returns>
        public abstract IBlock AddNew(BlockTypeEnum BlockType , IRegion BlockRegion = null , int Position = -1);

        /// <summary>
        /// Gets the index of a specified block.
        /// </summary>
        /// <param name="Block">Required. An IBlock Interface pointer of the block the method is looking for.</param>
        /// <returns>-1 indicates an error or that the block has not been found. 0 is never returned because the enumeration uses 1-based indexing.</returns>
        public abstract int IndexOf(IBlock Block);

        /// <summary>
        /// Wraps a native pointer without registering it; use __GetOrCreateInstance to keep one
        /// wrapper per native collection.
        /// </summary>
        internal new static ILayoutBlocks __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ILayoutBlocksInternal((void*) native, skipVTables, false);
        }

        internal new static ILayoutBlocks __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ILayoutBlocksInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// A zero pointer gives null; a live wrapper of this type at the same address is reused, so
        /// IndexOf results and equality refer to the same collection.
        /// </summary>
        internal static new ILayoutBlocks __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero) return null;
            global::System.WeakReference<global::GarroNo.IUnknown> result0;
            global::GarroNo.IUnknown result1;
            if (global::GarroNo.IUnknown.NativeToManagedMap.TryGetValue(native, out result0) &&
                result0.TryGetTarget(out result1))
            {
                if (result1 is global::GarroNo.ILayoutBlocks)
                {
                    // Only calls from managed code add a reference; a hook call reuses the wrapper
                    // without counting.
                    if (!calledFromHook)
                        ((global::GarroNo.ILayoutBlocks) result1).__AddrefCallsCount++;
                    return (global::GarroNo.ILayoutBlocks) result1;
                }
            }
            // A fresh wrapper always takes one count and is then registered, so a later lookup
            // finds it already counted.
            if( calledFromHook )
                result1 = global::GarroNo.ILayoutBlocks.__CreateInstanceFromHook(native);
            else
                result1 = global::GarroNo.ILayoutBlocks.__CreateInstanceNoHook(native);
            ((global::GarroNo.ILayoutBlocks) result1).__AddrefCallsCount++;
            global::GarroNo.ILayoutBlocks.__RegisterManagedInstance(native, (global::GarroNo.ILayoutBlocks) result1);
            return (global::GarroNo.ILayoutBlocks) result1;
        }

        /// <summary>
        /// Index is 1-based, as the class remarks say: this[1] is the first block and this[Count]
        /// the last; an empty collection has Count zero.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Element")]
        public IBlock this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }

        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        // The hooks report E_NOTIMPL.
        static int _GetEnumeratorDelegateHook(IntPtr __instance, IntPtr Result)
        {
            // Each hook returns E_NOTIMPL (0x80004001) to any native caller, since this abstract
            // class supplies no implementation.
            return -2147467263;
        }

        static int _GetElementDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return -2147467263;
        }

        static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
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

        static int _AddNewDelegateHook(IntPtr __instance, global::GarroNo.BlockTypeEnum BlockType, IntPtr BlockRegion, int Position, IntPtr Result)
        {
            return -2147467263;
        }

        static int _IndexOfDelegateHook(IntPtr __instance, IntPtr Block, int* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// Equality compares native addresses, so two wrappers of one native collection are equal;
        /// two nulls are equal and one null is not.
        /// </summary>
        public static bool operator==(ILayoutBlocks obj1, ILayoutBlocks obj2)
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

        public static bool operator!=(ILayoutBlocks obj1, ILayoutBlocks obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Objects of any other type, and null, are never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            var another = obj as global::GarroNo.ILayoutBlocks;
            return !ReferenceEquals(another, null) && another == this;
        }

        /// <summary>
        /// The native address is hashed so that wrappers equal under == also share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return ((IntPtr)__Instance).GetHashCode();
        }
    }
}
