using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <p>This interface declares common functionality for all types of blocks. The
    /// instance of the IBlock can be accessed in several ways. For example you can use
    /// the Blocks property of the IFragment object. The array of blocks
    /// is a "collection", because it has the Blocks.Count property and the Blocks.Item
    /// method that allows counting and accessing the array items enumerated by the positive
    /// index integer. Also, the IBlock and every interface inherited from it provide the unique
    /// id (which is generated internally by the engine when the document is loaded - note that this
    /// value depends on the speed CPU and from the current load on the computer).</p>
    /// <note type="tip">When the fragment object is destroying (by freeing the memory on the
    /// managed side), all block control objects related to the fragment of the document are destroyed automatically
    /// (concretely - when all references to the interface object expire).
    /// But its not recommended to rely on this automatic logic, it is better to follow the general rule - if function of
    /// API (SDK) returns the object (even temporary object) to you, you must carefully monitor each object!
    /// Please pay attention to the consistent usage - Dispose() method
    /// call should alwayse be followed by GC.SuppressFinalize method call. </note>
    /// </summary>
    public abstract unsafe partial class IBlock : IDisposable
    {
        /// <summary>
        /// Native layout is only the vtable pointer at offset 0. Size 8 is one pointer in a 64-bit
        /// process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Binds the native default constructor, which initializes the object at __instance in
            /// place.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBlock@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Binds the native copy constructor from _0 into __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBlock@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Type and layer getters write enum values through typed pointers, so the enums must match
        /// the native width.
        /// </summary>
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
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        public abstract IEngine GetApplication();

        /// <summary>
        /// Lower-case name, because the Type property wraps it and GetType would clash with
        /// object.GetType.
        /// </summary>
        public abstract BlockTypeEnum getType();

        public abstract IRegion GetRegion();

        public abstract void PutRegion(IRegion Value);

        public abstract int GetBackgroundColor();

        public abstract string GetName();

        public abstract void PutName(string Value);

        public abstract string GetDescription();

        public abstract void PutDescription(string Value);

        public abstract BlockLayerTypeEnum GetBlockLayerType();

        public abstract void Move(int DeltaX, int DeltaY);

        public abstract ITextBlock GetAsTextBlock();

        public abstract IBarcodeBlock GetAsBarcodeBlock();

        public abstract IRasterPictureBlock GetAsRasterPictureBlock();

        public abstract ITableBlock GetAsTableBlock();

        public abstract ICheckmarkBlock GetAsCheckmarkBlock();

        public abstract ICheckmarkGroup GetAsCheckmarkGroup();

        public abstract ISeparatorBlock GetAsSeparatorBlock();

        public abstract ISeparatorGroup GetAsSeparatorGroup();

        public abstract IVectorPictureBlock GetAsVectorPictureBlock();

        public abstract IAutoAnalysisBlock GetAsAutoAnalysisBlock();

        /// <summary>
        /// Native address used as the map key and for equality and hashing. Unlike the other
        /// wrappers, it is declared without "new".
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Weak map from native address to wrapper. Entries do not keep wrappers alive.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBlock>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBlock>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;
        internal static unsafe IBlock __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IBlockInternal((void*) native, skipVTables);
        }

        internal static unsafe IBlock __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IBlockInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns null for a zero pointer. Otherwise it returns the live registered wrapper or
        /// creates and registers one.
        /// </summary>
        internal static IBlock __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero) return null;

            if (NativeToManagedMap.TryGetValue(native, out var w))
            {
                if (w.TryGetTarget(out var target))
                {
                    // Only calls from managed code add to the count of a reused wrapper.
                    if(!calledFromHook) target.__AddrefCallsCount++;
                    return target;
                }
            }

            IBlock t;
            if(calledFromHook) t = __CreateInstanceFromHook(native);
            else t = __CreateInstanceNoHook(native);
            // A new wrapper starts at one on either path.
            t.__AddrefCallsCount++;
            __RegisterManagedInstance(native, t);
            return t;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IBlock managed)
        {
            // Overwrites any previous entry for the address, including one with a collected
            // target.
            NativeToManagedMap[native] = new WeakReference<IBlock>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IBlock> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        protected volatile uint __AddrefCallsCount;

        ~IBlock()
        {
            Dispose(false);
        }

        /// <summary>
        /// Always disposes. No external-reference count is consulted here.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <p>This property provides the instance of the Engine class that was used
        /// as an owner of all other document-related objects.</p>
        /// <para>See Also
        /// IBlock.Application
        /// IBlock.engineGetBlockApplication()
        /// Variants
        /// Delegates.GetBlockApplication</para>
        /// </summary>
        public IEngine Application => GetApplication();

        /// <summary>
        /// <p>Each block object represents some area within the document's image. You can
        /// query the type of each block to determine what type of area it is using this property.
        /// The type of each block can be one of the values of the _EBlockType enumeration.</p>
        /// <para>See Also
        /// IBlock.Type
        /// IBlock.engineGetBlockType()
        /// Variants
        /// Delegates.GetBlockType</para>
        /// </summary>
        public BlockTypeEnum Type => getType();

        /// <summary>
        /// <p>Specifies the region of the parent block occupied by a child block.</p>
        /// <para>See Also
        /// IBlock.Region(get)
        /// IBlock.Region(set)
        /// IBlock.engineGetBlockRegion()
        /// IBlock.engineSetBlockRegion()
        /// Variants
        /// Delegates.GetBlockRegion
        /// Delegates.PutBlockRegion</para>
        /// </summary>
        public IRegion Region
        {
            get => GetRegion();
            // The setter hands the region straight to PutRegion.
            set => PutRegion(value);
        }

        /// <summary>
        /// <p>Specifies the background color of the block.</p>
        /// <para>See Also
        /// IBlock.BackgroundColor
        /// IBlock.engineGetBlockBackgroundColor()
        /// Variants
        /// Delegates.GetBlockBackgroundColor</para>
        /// </summary>
        public int BackgroundColor => GetBackgroundColor();

        /// <summary>
        /// <p>Specifies the name of the block.</p>
        /// <para>See Also
        /// IBlock.Name(get)
        /// IBlock.Name(set)
        /// IBlock.engineGetBlockName()
        /// IBlock.engineSetBlockName()
        /// Variants
        /// Delegates.GetBlockName
        /// Delegates.PutBlockName</para>
        /// </summary>
        public string Name
        {
            get => GetName();
            // The setter passes the string to PutName as given.
            set => PutName(value);
        }

        /// <summary>
        /// <p>Specifies the description of the block.</p>
        /// <para>See Also
        /// IBlock.Description(get)
        /// IBlock.Description(set)
        /// IBlock.engineGetBlockDescription()
        /// IBlock.engineSetBlockDescription()
        /// Variants
        /// Delegates.GetBlockDescription
        /// Delegates.PutBlockDescription</para>
        /// </summary>
        public string Description
        {
            get => GetDescription();
            set => PutDescription(value);
        }

        /// <summary>
        /// <p>Specifies the type of the block layer.</p>
        /// <para>See Also
        /// IBlock.BlockLayerType
        /// IBlock.engineGetBlockBlockLayerType()
        /// Variants
        /// Delegates.GetBlockBlockLayerType
        /// BlockLayerTypeEnum</para>
        /// </summary>
        public BlockLayerTypeEnum BlockLayerType => GetBlockLayerType();

        #region Virtual table injection methods

        #region Get Application

        /// <summary>
        /// Every block vtable slot returns E_NOTIMPL. Native code that calls a managed-built vtable
        /// gets that HRESULT and no output.
        /// </summary>
        static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Type

        /// <summary>
        /// The enum output pointer is not written.
        /// </summary>
        static unsafe int _GetTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.BlockTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Region

        static int _GetRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Put Region

        /// <summary>
        /// Put slots return E_NOTIMPL, so the passed region is ignored.
        /// </summary>
        static int _PutRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Background Color

        static unsafe int _GetBackgroundColorDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Name

        /// <summary>
        /// Returns E_NOTIMPL and leaves the ref string untouched.
        /// </summary>
        static unsafe int _GetNameDelegateHook(global::System.IntPtr __instance, ref global::System.String Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Put Name

        /// <summary>
        /// The incoming name is not stored, because E_NOTIMPL is returned.
        /// </summary>
        static int _PutNameDelegateHook(global::System.IntPtr __instance, global::System.String Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Description

        static unsafe int _GetDescriptionDelegateHook(global::System.IntPtr __instance, ref global::System.String Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Put Description

        static int _PutDescriptionDelegateHook(global::System.IntPtr __instance, global::System.String Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Block Layer Type

        static unsafe int _GetBlockLayerTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.BlockLayerTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Move

        /// <summary>
        /// Move deltas are ignored, because the slot returns E_NOTIMPL.
        /// </summary>
        static int _MoveDelegateHook(global::System.IntPtr __instance, global::System.Int32 DeltaX, global::System.Int32 DeltaY)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get As Text Block

        /// <summary>
        /// Each GetAs slot returns E_NOTIMPL and writes no interface pointer, whatever the block's
        /// actual type.
        /// </summary>
        static int _GetAsTextBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get As Barcode Block

        static int _GetAsBarcodeBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get As Raster Picture Block

        static int _GetAsRasterPictureBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get As Table Block

        static int _GetAsTableBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get As Checkmark Block

        static int _GetAsCheckmarkBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get As Checkmark Group

        static int _GetAsCheckmarkGroupDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get As Separator Block

        static int _GetAsSeparatorBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get As Separator Group

        static int _GetAsSeparatorGroupDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get As Vector Picture Block

        static int _GetAsVectorPictureBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get As Auto Analysis Block

        static int _GetAsAutoAnalysisBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #endregion
        #region Equals and Hashcode implementation



        /// <summary>
        /// Equality is by native address. Wrappers of the same native block compare equal, and null
        /// equals only null.
        /// </summary>
        public static bool operator ==(IBlock obj1, IBlock obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null))
            {
                return false;
            }

            return ((global::GarroNo.IBlock)obj1).__Instance == ((global::GarroNo.IBlock)obj2).__Instance;
        }

        public static bool operator !=(IBlock obj1, IBlock obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            IBlock comparingObj = obj as IBlock;
            // The cast to object avoids recursion into the overloaded == operator.
            if (comparingObj == (object)null)
            {
                return false;
            }

            return this == comparingObj;

        }

        /// <summary>
        /// Hashes the native address, consistent with equality.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }

        #endregion
    }
}
