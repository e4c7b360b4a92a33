/*
 * Wraps a native text block as a subclass of the IBlock wrapper base, so it uses IBlock's
 * NativeToManagedMap, __Instance and counter. It redeclares, with new, the static hooks for the
 * block-level slots: type, region, background color, name, description, layer type, Move and the
 * GetAs conversions. It also adds hooks and abstract accessors for text-specific data: recognizer,
 * analysis and image processing parameters, text orientation, block role, business card field
 * type, the text itself and handwritten regions. Property getters forward to Get methods and
 * setters to Put methods. __GetOrCreateInstance reuses a mapped wrapper only when it is an
 * ITextBlock.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
using __IntPtr = global::System.IntPtr;
using __MarshalManagedType = global::System.Runtime.InteropServices.MarshalAsAttribute;
using __Type = global::System.Type;
using __Version = global::System.Version;
#pragma warning disable CS0109

namespace GarroNo
{
    // <summary>
    // <para>Represents a text block</para> 
    // </summary>
    public abstract unsafe partial class ITextBlock : IBlock, IDisposable
    {
        /// <summary>
        /// Hides IBlock's struct of the same name. The layout is an 8-byte block holding the vtable
        /// pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal new struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
    
            /// <summary>
            /// Cdecl import from the native GarroNo library by exported symbol; __instance is the
            /// memory to build in.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                        EntryPoint="??0ITextBlock@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
    
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                        EntryPoint="??0ITextBlock@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// New static arrays that hide the IBlock ones of the same name, so ITextBlock code that
        /// names them gets these rather than the base's.
        /// </summary>
        private static new void*[] __ManagedVTables;

        private static new void*[] _Thunks;
    
        /// <summary>
        /// Builds an ITextBlockInternal around native without consulting or updating the shared
        /// map.
        /// </summary>
        internal static new ITextBlock __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ITextBlockInternal(native.ToPointer(), skipVTables);
        }

        internal static new ITextBlock __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ITextBlockInternal(native.ToPointer(), skipVTables, onWrapperCreationHook: true);
        }

        /// <summary>
        /// Returns null for a zero address. It reuses a live mapped wrapper only if it is an
        /// ITextBlock, and counts it unless calledFromHook is true.
        /// </summary>
        internal static new ITextBlock __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            System.WeakReference<IBlock> wr;
            IBlock result;
            // The shared IBlock map can hold a wrapper of another IBlock-derived type for the same
            // address; that case falls through and creates a text block wrapper instead.
            if (NativeToManagedMap.TryGetValue(native, out wr) && wr.TryGetTarget(out result)
                && result is ITextBlock)
            {
                if(!calledFromHook)
                    ((ITextBlock)result).__AddrefCallsCount++;
                return (ITextBlock)result;
            }
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);
            ((ITextBlock)result).__AddrefCallsCount++;
            // Registered through IBlock so the entry goes into the base's shared map, replacing
            // whatever that address held before.
            IBlock.__RegisterManagedInstance(native, result);
            return (ITextBlock)result;
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
    
        /// <summary>
        /// Static methods are not virtual, so new here only hides IBlock's hook of the same name;
        /// code that names the hook from ITextBlock binds to this one. It ignores its arguments and
        /// returns the failing status 0x80004001.
        /// </summary>
        private static new int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_GarroNo_BlockTypeEnumPtr _GetTypeDelegateInstance;
    
        /// <summary>
        /// Result points to a BlockTypeEnum, and the hook leaves it unwritten.
        /// </summary>
        private static new int _GetTypeDelegateHook(IntPtr __instance, BlockTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetRegionDelegateInstance;
    
        private static new int _GetRegionDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutRegionDelegateInstance;
    
        /// <summary>
        /// Setter-shaped hook: Value carries the new region pointer instead of a Result slot, and
        /// the hook discards it.
        /// </summary>
        private static new int _PutRegionDelegateHook(IntPtr __instance, IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_intPtr _GetBackgroundColorDelegateInstance;
    
        /// <summary>
        /// Result is an int slot for the color; the hook does not write it.
        /// </summary>
        private static new int _GetBackgroundColorDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetNameDelegateInstance;
    
        /// <summary>
        /// Result is a ref string that the hook never assigns, so the caller's value comes back as
        /// it went in.
        /// </summary>
        private static new int _GetNameDelegateHook(IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutNameDelegateInstance;
    
        /// <summary>
        /// Takes the new name as a string Value; like the getter hook, it only returns failure.
        /// </summary>
        private static new int _PutNameDelegateHook(IntPtr __instance, string Value)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetDescriptionDelegateInstance;
    
        private static new int _GetDescriptionDelegateHook(IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutDescriptionDelegateInstance;
    
        private static new int _PutDescriptionDelegateHook(IntPtr __instance, string Value)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_GarroNo_BlockLayerTypeEnumPtr _GetBlockLayerTypeDelegateInstance;
    
        /// <summary>
        /// Result points to a BlockLayerTypeEnum and is left unwritten.
        /// </summary>
        private static new int _GetBlockLayerTypeDelegateHook(IntPtr __instance, BlockLayerTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_int_int _MoveDelegateInstance;
    
        /// <summary>
        /// Takes two offsets, DeltaX and DeltaY, with no Result slot; both are ignored.
        /// </summary>
        private static new int _MoveDelegateHook(IntPtr __instance, int DeltaX, int DeltaY)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsTextBlockDelegateInstance;
    
        /// <summary>
        /// The GetAs hooks from here to GetAsAutoAnalysisBlock all share this shape: instance
        /// pointer plus a Result pointer that is never written, returning the same failing status.
        /// </summary>
        private static new int _GetAsTextBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetAsBarcodeBlockDelegateInstance;
    
        private static new int _GetAsBarcodeBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetAsRasterPictureBlockDelegateInstance;
    
        private static new int _GetAsRasterPictureBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetAsTableBlockDelegateInstance;
    
        private static new int _GetAsTableBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetAsCheckmarkBlockDelegateInstance;
    
        private static new int _GetAsCheckmarkBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetAsCheckmarkGroupDelegateInstance;
    
        private static new int _GetAsCheckmarkGroupDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetAsSeparatorBlockDelegateInstance;
    
        private static new int _GetAsSeparatorBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetAsSeparatorGroupDelegateInstance;
    
        private static new int _GetAsSeparatorGroupDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetAsVectorPictureBlockDelegateInstance;
    
        private static new int _GetAsVectorPictureBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetAsAutoAnalysisBlockDelegateInstance;
    
        private static new int _GetAsAutoAnalysisBlockDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_IntPtr _GetRecognizerParamsDelegateInstance;
    
        /// <summary>
        /// First of the hooks added by ITextBlock rather than redeclared from IBlock, so it carries
        /// no new modifier.
        /// </summary>
        private static int _GetRecognizerParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract RecognizerParams GetRecognizerParams();
        public abstract void PutRecognizerParams(RecognizerParams Value);
        /// <summary>
        /// Reads call GetRecognizerParams and writes call PutRecognizerParams each time; the
        /// wrapper stores nothing.
        /// </summary>
        public RecognizerParams RecognizerParams
        {
            get
            {
                return GetRecognizerParams();
            }
            set
            {
                PutRecognizerParams(value);
            }
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutRecognizerParamsDelegateInstance;
    
        /// <summary>
        /// Put hooks take the new value in Value where getter hooks take a Result pointer; this one
        /// discards Value and returns failure.
        /// </summary>
        private static int _PutRecognizerParamsDelegateHook(IntPtr __instance, IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetTextDelegateInstance;
    
        /// <summary>
        /// Getter hook for the block's text; Result is left unwritten.
        /// </summary>
        private static int _GetTextDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract IText GetText();
        /// <summary>
        /// Read-only: there is no PutText, so the text object is reached only through GetText.
        /// </summary>
        public IText Text
        {
            get
            {
                return GetText();
            }
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetAnalysisParamsDelegateInstance;
    
        private static int _GetAnalysisParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Abstract pair supplied by ITextBlockInternal; the AnalysisParams property forwards both
        /// directions to them.
        /// </summary>
        public abstract TextBlockAnalysisParams GetAnalysisParams();
        public abstract void PutAnalysisParams(TextBlockAnalysisParams Value);
        public TextBlockAnalysisParams AnalysisParams
        {
            get
            {
                return GetAnalysisParams();
            }
            set
            {
                PutAnalysisParams(value);
            }
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutAnalysisParamsDelegateInstance;
    
        private static int _PutAnalysisParamsDelegateHook(IntPtr __instance, IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetTextOrientationDelegateInstance;
    
        /// <summary>
        /// Same getter shape as the other pointer-valued hooks: Result is never written and the
        /// status is always the failing value.
        /// </summary>
        private static int _GetTextOrientationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract ITextOrientation GetTextOrientation();
        public abstract void PutTextOrientation(ITextOrientation Value);
        /// <summary>
        /// Get and set forward to GetTextOrientation and PutTextOrientation on each access.
        /// </summary>
        public ITextOrientation TextOrientation
        {
            get
            {
                return GetTextOrientation();
            }
            set
            {
                PutTextOrientation(value);
            }
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutTextOrientationDelegateInstance;
    
        /// <summary>
        /// Discards the orientation passed in Value and reports failure.
        /// </summary>
        private static int _PutTextOrientationDelegateHook(IntPtr __instance, IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetImageProcessingParamsDelegateInstance;
    
        private static int _GetImageProcessingParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Paired Get/Put for image processing parameters, wrapped by the ImageProcessingParams
        /// property below.
        /// </summary>
        public abstract ImageProcessingParams GetImageProcessingParams();
        public abstract void PutImageProcessingParams(ImageProcessingParams Value);
        public ImageProcessingParams ImageProcessingParams
        {
            get
            {
                return GetImageProcessingParams();
            }
            set
            {
                PutImageProcessingParams(value);
            }
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutImageProcessingParamsDelegateInstance;
    
        private static int _PutImageProcessingParamsDelegateHook(IntPtr __instance, IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_GarroNo_BlockRoleEnumPtr _GetBlockRoleDelegateInstance;
    
        /// <summary>
        /// Result points to a BlockRoleEnum slot that the hook leaves untouched.
        /// </summary>
        private static int _GetBlockRoleDelegateHook(IntPtr __instance, BlockRoleEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract BlockRoleEnum GetBlockRole();
        public abstract void PutBlockRole(BlockRoleEnum Value);
        /// <summary>
        /// Forwards reads to GetBlockRole and writes to PutBlockRole.
        /// </summary>
        public BlockRoleEnum BlockRole
        {
            get
            {
                return GetBlockRole();
            }
            set
            {
                PutBlockRole(value);
            }
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BlockRoleEnum _PutBlockRoleDelegateInstance;
    
        /// <summary>
        /// Takes the role by value rather than by pointer, unlike the getter hook, and ignores it.
        /// </summary>
        private static int _PutBlockRoleDelegateHook(IntPtr __instance, BlockRoleEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
    
        /// <summary>
        /// From is a pointer to the source block; the hook neither reads it nor changes the
        /// instance.
        /// </summary>
        private static int _CopyFromDelegateHook(IntPtr __instance, IntPtr From)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Takes another ITextBlock as the source, so only text block wrappers can be passed.
        /// </summary>
        public abstract void CopyFrom(ITextBlock From);
    
        private static Delegates.Func_int_IntPtr_GarroNo_BusinessCardFieldTypeEnumPtr _GetBusinessCardFieldTypeDelegateInstance;
    
        /// <summary>
        /// Getter hook with a BusinessCardFieldTypeEnum result slot, which it does not write.
        /// </summary>
        private static int _GetBusinessCardFieldTypeDelegateHook(IntPtr __instance, BusinessCardFieldTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract BusinessCardFieldTypeEnum GetBusinessCardFieldType();
        public abstract void PutBusinessCardFieldType(BusinessCardFieldTypeEnum Value);
        /// <summary>
        /// Routes reads and writes to GetBusinessCardFieldType and PutBusinessCardFieldType.
        /// </summary>
        public BusinessCardFieldTypeEnum BusinessCardFieldType
        {
            get
            {
                return GetBusinessCardFieldType();
            }
            set
            {
                PutBusinessCardFieldType(value);
            }
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BusinessCardFieldTypeEnum _PutBusinessCardFieldTypeDelegateInstance;
    
        /// <summary>
        /// Receives the new field type by value and discards it.
        /// </summary>
        private static int _PutBusinessCardFieldTypeDelegateHook(IntPtr __instance, BusinessCardFieldTypeEnum Value)
        {
            return unchecked((int)0x80004001);
        }
    
        private static Delegates.Func_int_IntPtr_shortPtr _HasHandwrittenTextDelegateInstance;
    
        /// <summary>
        /// The native result slot here is a 16-bit short, while the managed HasHandwrittenText
        /// returns bool. The hook writes no value at all.
        /// </summary>
        private static int _HasHandwrittenTextDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// A plain method with no property wrapper, unlike most getters in this class.
        /// </summary>
        public abstract bool HasHandwrittenText();

        private static Delegates.Func_int_IntPtr_IntPtr _GetHandwrittenTextRegionsDelegateInstance;
    
        /// <summary>
        /// Getter hook for the regions collection; Result is left unwritten.
        /// </summary>
        private static int _GetHandwrittenTextRegionsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract IRegionsCollection GetHandwrittenTextRegions();
        /// <summary>
        /// Each read calls GetHandwrittenTextRegions again; nothing is cached.
        /// </summary>
        public IRegionsCollection HandwrittenTextRegions
        {
            get
            {
                return GetHandwrittenTextRegions();
            }
        }
    
        /// <summary>
        /// Null equals only null. Two text block wrappers are equal when they hold the same native
        /// address, even as different managed objects.
        /// </summary>
        public static bool operator ==(ITextBlock obj1, ITextBlock obj2)
        {
            if (obj1 is null && obj2 is null)
                return true;
            if ((obj1 is null) != (obj2 is null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }
        
        public static bool operator !=(ITextBlock obj1, ITextBlock obj2)
        {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// Any object that is null or is not an ITextBlock is unequal; otherwise the == operator
        /// decides by native address.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var inst = obj as ITextBlock;
            return inst != null && inst == this;
        }
        
        /// <summary>
        /// Hashes __Instance so wrappers equal under == share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
