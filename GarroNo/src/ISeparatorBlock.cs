/*
 * Wraps a native separator block for managed callers: abstract get/put pairs cover the separator
 * type, start and end coordinates and precise width, plus CopyFrom, while ISeparatorBlockInternal
 * supplies the work and is built by the two factory methods. __GetOrCreateInstance maps a native
 * pointer to one reusable wrapper through IUnknown.NativeToManagedMap, counting references
 * differently for hook and non-hook callers. Each public property forwards to its abstract pair
 * with no caching or validation. The static hooks mirror the native signatures for the IBlock
 * calls and the separator calls, and return a fixed failure code without writing outputs. Equality
 * and hashing use the wrapped native address.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
#pragma warning disable CS1591

namespace GarroNo
{
    /// <summary>ISeparatorBlock</summary>
    /// <remarks>
    /// <para>ISeparatorBlock has such properties as SeparatorType, StartPointX, StartPointY, EndPointX, EndPointY and PreciseWidth.</para>
    /// </remarks>
    public abstract unsafe partial class ISeparatorBlock : IBlock, IDisposable
    {
        /// <summary>
        /// Native layout of one pointer at offset 0, sized at 8 bytes; new hides the IBlock layout
        /// type of the same name.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal new struct __Internal
        {
            /// <summary>
            /// Offset-0 pointer slot of the native object, named after the IUnknown table.
            /// </summary>
            [FieldOffset(0)]
            internal IntPtr vfptr_IUnknown;

            /// <summary>
            /// Native constructor bound by its exact EntryPoint string; it fills the storage at
            /// __instance and returns a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISeparatorBlock@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Copy-constructor import: _0 points at the source object whose state is copied into
            /// __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISeparatorBlock@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Static delegate slots shared by every ISeparatorBlock wrapper; this first run repeats
        /// the IBlock calls, from the application and type queries through the GetAs conversions.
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
        /// Separator-specific slots: the type getter writes through an enum pointer while the
        /// setter passes the enum by value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_SeparatorTypeEnumPtr _GetSeparatorTypeDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_SeparatorTypeEnum _PutSeparatorTypeDelegateInstance;

        /// <summary>
        /// Coordinate and width slots follow one pattern: the get form writes through an int
        /// pointer and the put form passes an int; the int return is a status code, not the value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetStartPointXDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutStartPointXDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetStartPointYDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutStartPointYDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetEndPointXDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutEndPointXDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetEndPointYDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutEndPointYDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetPreciseWidthDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutPreciseWidthDelegateInstance;

        /// <summary>
        /// Takes a second object pointer as its argument, the native side of CopyFrom.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        /// <summary>
        /// Static raw pointer tables shared across all wrappers of this type.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Gets type of this separator
        /// </summary>
        public abstract SeparatorTypeEnum GetSeparatorType();

        /// <summary>
        /// Sets type of this separator
        /// </summary>
        public abstract void PutSeparatorType(SeparatorTypeEnum Value);

        /// <summary>
        /// Gets X coordinate of the separator start point.
        /// </summary>
        public abstract int GetStartPointX();

        /// <summary>
        /// Sets X coordinate of the separator start point.
        /// </summary>
        public abstract void PutStartPointX(int Value);

        /// <summary>
        /// Gets Y coordinate of the separator start point.
        /// </summary>
        public abstract int GetStartPointY();

        /// <summary>
        /// Sets Y coordinate of the separator start point.
        /// </summary>
        public abstract void PutStartPointY(int Value);

        /// <summary>
        /// Gets X coordinate of the separator end point.
        /// </summary>
        public abstract int GetEndPointX();

        /// <summary>
        /// Sets X coordinate of the separator end point.
        /// </summary>
        public abstract void PutEndPointX(int Value);

        /// <summary>
        /// Gets Y coordinate of the separator end point.
        /// </summary>
        public abstract int GetEndPointY();

        /// <summary>
        /// Sets Y coordinate of the separator end point.
        /// </summary>
        public abstract void PutEndPointY(int Value);

        /// <summary>
        /// Gets precise width (in pixels) of this separator.
        /// </summary>
        public abstract int GetPreciseWidth();

        /// <summary>
        /// Sets precise width (in pixels) of this separator.
        /// </summary>
        public abstract void PutPreciseWidth(int Value);

        /// <summary>
        /// Copies separator block's properties.
        /// </summary>
        /// <param name="From">Required. Source ISeparatorBlock interface pointer.</param>
        public abstract void CopyFrom(ISeparatorBlock From);

        /// <summary>
        /// Builds the internal wrapper with its last flag false; skipVTables is passed through
        /// unchanged.
        /// </summary>
        internal new static ISeparatorBlock __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ISeparatorBlockInternal((void*) native, skipVTables, false);
        }

        /// <summary>
        /// Identical to the no-hook factory apart from passing true as the last constructor flag.
        /// </summary>
        internal new static ISeparatorBlock __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ISeparatorBlockInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns one live wrapper per native pointer where possible. Example: the first lookup of
        /// pointer P creates a wrapper with count 1; a second non-hook lookup returns it with count
        /// 2; a hook lookup returns it with the count unchanged.
        /// </summary>
        internal static new ISeparatorBlock __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer maps to null, not to a wrapper.
            if (native == IntPtr.Zero) return null;
            global::System.WeakReference<global::GarroNo.IUnknown> result0;
            global::GarroNo.IUnknown result1;
            // Weak references let wrappers be collected; a dead entry fails TryGetTarget and leads
            // to a fresh wrapper below.
            if (global::GarroNo.IUnknown.NativeToManagedMap.TryGetValue(native, out result0) &&
                result0.TryGetTarget(out result1))
            {
                // Only a live wrapper of this type is reused; a live wrapper of another type for
                // the same pointer falls through to creation.
                if (result1 is global::GarroNo.ISeparatorBlock)
                {
                    // The count rises on reuse for non-hook callers only.
                    if (!calledFromHook)
                        ((global::GarroNo.ISeparatorBlock) result1).__AddrefCallsCount++;
                    return (global::GarroNo.ISeparatorBlock) result1;
                }
            }
            // New wrappers get exactly one count from this path, whichever factory made them.
            if( calledFromHook )
                result1 = global::GarroNo.ISeparatorBlock.__CreateInstanceFromHook(native);
            else
                result1 = global::GarroNo.ISeparatorBlock.__CreateInstanceNoHook(native);
            ((global::GarroNo.ISeparatorBlock) result1).__AddrefCallsCount++;
            // Registered after counting, so later lookups find a wrapper whose count already
            // reflects this call.
            global::GarroNo.ISeparatorBlock.__RegisterManagedInstance(native, (global::GarroNo.ISeparatorBlock) result1);
            return (global::GarroNo.ISeparatorBlock) result1;
        }

        /// <summary>
        /// Each read or write is one call to the abstract pair; the value is not kept on the
        /// managed side.
        /// </summary>
        public SeparatorTypeEnum SeparatorType
        {
            get
            {
                return GetSeparatorType();
            }

            set
            {
                PutSeparatorType(value);
            }
        }

        /// <summary>
        /// Start and end coordinates are separate properties, so moving a point takes two writes,
        /// and nothing here checks the start against the end.
        /// </summary>
        public int StartPointX
        {
            get
            {
                return GetStartPointX();
            }

            set
            {
                PutStartPointX(value);
            }
        }

        public int StartPointY
        {
            get
            {
                return GetStartPointY();
            }

            set
            {
                PutStartPointY(value);
            }
        }

        /// <summary>
        /// End-point X reads and writes the native value on every access, the same way as the start
        /// point.
        /// </summary>
        public int EndPointX
        {
            get
            {
                return GetEndPointX();
            }

            set
            {
                PutEndPointX(value);
            }
        }

        public int EndPointY
        {
            get
            {
                return GetEndPointY();
            }

            set
            {
                PutEndPointY(value);
            }
        }

        /// <summary>
        /// Width is forwarded as given; no range or sign check happens here.
        /// </summary>
        public int PreciseWidth
        {
            get
            {
                return GetPreciseWidth();
            }

            set
            {
                PutPreciseWidth(value);
            }
        }

        // The hooks report E_NOTIMPL.
        static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            // Leaves Result unwritten; callers must test the returned status before using the
            // output.
            return -2147467263;
        }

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
        /// The separator hooks behave like the IBlock ones: fixed status, arguments ignored, output
        /// pointers untouched.
        /// </summary>
        static int _GetSeparatorTypeDelegateHook(IntPtr __instance, global::GarroNo.SeparatorTypeEnum* Result)
        {
            return -2147467263;
        }

        static int _PutSeparatorTypeDelegateHook(IntPtr __instance, global::GarroNo.SeparatorTypeEnum Value)
        {
            return -2147467263;
        }

        static int _GetStartPointXDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// The coordinate put hooks discard Value, so nothing is stored through this path.
        /// </summary>
        static int _PutStartPointXDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        static int _GetStartPointYDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        static int _PutStartPointYDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        static int _GetEndPointXDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        static int _PutEndPointXDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        static int _GetEndPointYDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        static int _PutEndPointYDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        static int _GetPreciseWidthDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        static int _PutPreciseWidthDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// Ignores the source pointer, including a null one, and copies nothing.
        /// </summary>
        static int _CopyFromDelegateHook(IntPtr __instance, IntPtr From)
        {
            return -2147467263;
        }

        /// <summary>
        /// Null on both sides is equal, null on one side is unequal, otherwise the native addresses
        /// decide, so separate wrappers of one pointer compare equal.
        /// </summary>
        public static bool operator==(ISeparatorBlock obj1, ISeparatorBlock obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            // Unequal null-ness means exactly one side is null; this keeps the dereference below
            // from seeing null.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ISeparatorBlock obj1, ISeparatorBlock obj2)
        {
            // Defined via == so the two operators always agree.
            return !(obj1 == obj2);
        }

        /// <summary>
        /// The as-cast makes objects outside ISeparatorBlock compare unequal even when they share
        /// the native address.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            var another = obj as global::GarroNo.ISeparatorBlock;
            return !ReferenceEquals(another, null) && another == this;
        }

        /// <summary>
        /// Hash of the native address, matching Equals so pointer-equal wrappers hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ((IntPtr)__Instance).GetHashCode();
        }
    }
}
