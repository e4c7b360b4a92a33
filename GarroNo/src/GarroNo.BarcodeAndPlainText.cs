/*
 * Wraps three native interface types (barcode blocks, plain-text results and business-card field
 * components) as abstract managed classes whose properties forward to abstract Get/Put methods.
 * Each class keeps a native-pointer-to-wrapper map of weak references. __GetOrCreateInstance
 * returns null for a zero pointer, returns a wrapper that is still alive, or else builds an
 * ...Internal wrapper and registers it. Each lookup not made from a hook, and each new wrapper,
 * increments __AddrefCallsCount. Equality and hashing compare the native pointer __Instance, not
 * managed identity. Static hook methods matching the native call shapes each return one fixed
 * negative status and write nothing to their outputs.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IBarcodeBlock : global::GarroNo.IBlock, IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The struct mirrors the native object as a single pointer-sized slot at offset 0, the
            /// pointer the native object dispatches its calls through; the explicit 8-byte size
            /// means the struct covers nothing past it.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imports an entry of the GarroNo native library with Cdecl convention; __instance is
            /// the memory to initialize and the export's pointer result is returned.
            /// SuppressUnmanagedCodeSecurity skips the runtime's per-call security stack walk for
            /// this import.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBarcodeBlock@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Same import shape as ctor but passes a second native pointer _0 to the export along
            /// with the instance being initialized.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBarcodeBlock@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Static delegate slot for the GetApplication call shape: an int status, the instance
        /// pointer and one pointer argument.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Returns the fixed negative status without writing through Result, so whatever Result
        /// points to keeps its previous contents.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BlockTypeEnumPtr _GetTypeDelegateInstance;

        /// <summary>
        /// The BlockTypeEnum* output is left untouched; only the status tells the caller the call
        /// produced nothing.
        /// </summary>
        private static int _GetTypeDelegateHook(global::System.IntPtr __instance, BlockTypeEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetRegionDelegateInstance;

        private static int _GetRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutRegionDelegateInstance;

        /// <summary>
        /// Put hooks ignore Value entirely; no state of __instance changes.
        /// </summary>
        private static int _PutRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetBackgroundColorDelegateInstance;

        /// <summary>
        /// Like the other int* getters, the hook does not dereference Result, so a null Result does
        /// not fault here.
        /// </summary>
        private static int _GetBackgroundColorDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetNameDelegateInstance;

        /// <summary>
        /// Result is passed by ref but never assigned, so the caller's string reference is
        /// unchanged after the call.
        /// </summary>
        private static int _GetNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutNameDelegateInstance;

        /// <summary>
        /// Value is not read or stored; the status alone is returned.
        /// </summary>
        private static int _PutNameDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetDescriptionDelegateInstance;

        private static int _GetDescriptionDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutDescriptionDelegateInstance;

        private static int _PutDescriptionDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BlockLayerTypeEnumPtr _GetBlockLayerTypeDelegateInstance;

        /// <summary>
        /// BlockLayerTypeEnum output stays unwritten, matching the other enum-pointer hooks.
        /// </summary>
        private static int _GetBlockLayerTypeDelegateHook(global::System.IntPtr __instance, BlockLayerTypeEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_int _MoveDelegateInstance;

        /// <summary>
        /// DeltaX and DeltaY are ignored; the hook performs no move and reports the fixed status.
        /// </summary>
        private static int _MoveDelegateHook(global::System.IntPtr __instance, int DeltaX, int DeltaY)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsTextBlockDelegateInstance;

        /// <summary>
        /// Each GetAs...Block hook in this run has the same shape: instance and output pointer in,
        /// fixed status out, output not written.
        /// </summary>
        private static int _GetAsTextBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsBarcodeBlockDelegateInstance;

        private static int _GetAsBarcodeBlockDelegateHook(global::System.IntPtr __instance,
            global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsRasterPictureBlockDelegateInstance;

        private static int _GetAsRasterPictureBlockDelegateHook(global::System.IntPtr __instance,
            global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsTableBlockDelegateInstance;

        private static int _GetAsTableBlockDelegateHook(global::System.IntPtr __instance,
            global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsCheckmarkBlockDelegateInstance;

        private static int _GetAsCheckmarkBlockDelegateHook(global::System.IntPtr __instance,
            global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsCheckmarkGroupDelegateInstance;

        private static int _GetAsCheckmarkGroupDelegateHook(global::System.IntPtr __instance,
            global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsSeparatorBlockDelegateInstance;

        private static int _GetAsSeparatorBlockDelegateHook(global::System.IntPtr __instance,
            global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsSeparatorGroupDelegateInstance;

        private static int _GetAsSeparatorGroupDelegateHook(global::System.IntPtr __instance,
            global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsVectorPictureBlockDelegateInstance;

        private static int _GetAsVectorPictureBlockDelegateHook(global::System.IntPtr __instance,
            global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsAutoAnalysisBlockDelegateInstance;

        private static int _GetAsAutoAnalysisBlockDelegateHook(global::System.IntPtr __instance,
            global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetImageProcessingParamsDelegateInstance;

        /// <summary>
        /// Getter for image processing parameters; Result is not written.
        /// </summary>
        private static int _GetImageProcessingParamsDelegateHook(global::System.IntPtr __instance,
            global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutImageProcessingParamsDelegateInstance;

        private static int _PutImageProcessingParamsDelegateHook(global::System.IntPtr __instance,
            global::System.IntPtr Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetBarcodeParamsDelegateInstance;

        private static int _GetBarcodeParamsDelegateHook(global::System.IntPtr __instance,
            global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutBarcodeParamsDelegateInstance;

        /// <summary>
        /// Setter hook for barcode parameters; Value is ignored.
        /// </summary>
        private static int _PutBarcodeParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BarcodeTypeEnumPtr _GetBarcodeTypeDelegateInstance;

        /// <summary>
        /// BarcodeTypeEnum* Result is not dereferenced.
        /// </summary>
        private static int _GetBarcodeTypeDelegateHook(global::System.IntPtr __instance, BarcodeTypeEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetBarcodeTextDelegateInstance;

        private static int _GetBarcodeTextDelegateHook(global::System.IntPtr __instance,
            global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutBarcodeTextDelegateInstance;

        private static int _PutBarcodeTextDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BarcodeSupplementTypeEnumPtr _GetSupplementTypeDelegateInstance;

        /// <summary>
        /// The supplement type output is not written.
        /// </summary>
        private static int _GetSupplementTypeDelegateHook(global::System.IntPtr __instance,
            BarcodeSupplementTypeEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetSupplementValueDelegateInstance;

        /// <summary>
        /// The ref string Result keeps whatever the caller passed in.
        /// </summary>
        private static int _GetSupplementValueDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetTextDelegateInstance;

        private static int _GetTextDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        /// <summary>
        /// From is not read, so no data is copied into __instance.
        /// </summary>
        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetEditableTextDelegateInstance;

        private static int _GetEditableTextDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetQrCodeSequenceIndexDelegateInstance;

        /// <summary>
        /// The three QR code sequence hooks (index, count, id) each leave their int* output
        /// untouched.
        /// </summary>
        private static int _GetQrCodeSequenceIndexDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetQrCodeSequenceCountDelegateInstance;

        private static int _GetQrCodeSequenceCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetQrCodeSequenceIdDelegateInstance;

        private static int _GetQrCodeSequenceIdDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// Static arrays declared as null here; these class members read no element of them.
        /// </summary>
        private static unsafe void*[] __ManagedVTables = null;

        private static unsafe void*[] _Thunks = null;

        /// <summary>
        /// Abstract operations; the concrete type this class creates is IBarcodeBlockInternal,
        /// built by the two __CreateInstance methods below, and the properties further down call
        /// these methods directly.
        /// </summary>
        public abstract ImageProcessingParams GetImageProcessingParams();

        public abstract void PutImageProcessingParams(ImageProcessingParams Value);

        public abstract BarcodeParams GetBarcodeParams();

        public abstract void PutBarcodeParams(BarcodeParams Value);

        public abstract BarcodeTypeEnum GetBarcodeType();

        public abstract IBarcodeText GetBarcodeText();

        public abstract void PutBarcodeText(IBarcodeText Value);

        public abstract BarcodeSupplementTypeEnum GetSupplementType();

        public abstract string GetSupplementValue();

        public abstract string GetText();

        public abstract void CopyFrom(IBarcodeBlock From);

        public abstract IText GetEditableText();

        public abstract int GetQrCodeSequenceIndex();

        public abstract int GetQrCodeSequenceCount();

        public abstract int GetQrCodeSequenceId();

        /// <summary>
        /// Wraps native in a new IBarcodeBlockInternal with false as the third constructor
        /// argument; no map lookup or registration happens here, so calling it twice for one
        /// pointer yields two distinct wrappers.
        /// </summary>
        internal static unsafe IBarcodeBlock __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IBarcodeBlockInternal((void*)native, skipVTables, false);
        }

        /// <summary>
        /// Identical to __CreateInstanceNoHook except that true is passed as the third constructor
        /// argument.
        /// </summary>
        internal static unsafe IBarcodeBlock __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IBarcodeBlockInternal((void*)native, skipVTables, true);
        }

        /// <summary>
        /// Returns the single registered wrapper for native when one is still alive, otherwise
        /// creates and registers a new one. A zero pointer yields null without touching the map.
        /// </summary>
        internal static IBarcodeBlock __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            // The map holds IBlock weak references, so a hit may be another IBlock subtype and
            // needs the type test below.
            global::System.WeakReference<IBlock> result;
            global::GarroNo.IBlock __result0;
            // TryGetTarget fails once the wrapper has been collected, so a stale entry is treated
            // like a missing one and a fresh wrapper is created.
            if (NativeToManagedMap.TryGetValue(native, out result) && result.TryGetTarget(out __result0))
            {
                // If the live entry is an IBlock that is not an IBarcodeBlock, control falls
                // through and a new IBarcodeBlockInternal is created and registered for the same
                // pointer.
                if (__result0 is IBarcodeBlock)
                {
                    // Only lookups from outside a hook bump the count; for example two plain
                    // lookups of one pointer leave the count at 2, while a hook lookup after them
                    // leaves it at 2.
                    if (!calledFromHook)
                        (__result0 as IBarcodeBlock).__AddrefCallsCount++;
                    return (IBarcodeBlock) __result0;
                }
            }

            // The calledFromHook flag only chooses which creation method runs, and therefore which
            // third constructor argument the wrapper gets.
            if (calledFromHook)
                __result0 = IBarcodeBlock.__CreateInstanceFromHook(native);
            else
                __result0 = IBarcodeBlock.__CreateInstanceNoHook(native);
            (__result0 as IBarcodeBlock).__AddrefCallsCount++;
            // Registration goes through IBlock, so later lookups through this method find the
            // wrapper in the shared map.
            IBlock.__RegisterManagedInstance(native, __result0);
            return (IBarcodeBlock) __result0;
        }

        /// <summary>
        /// Read and write both forward to the abstract Get/Put pair; the property holds no state of
        /// its own.
        /// </summary>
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

        public BarcodeParams BarcodeParams
        {
            get
            {
                return GetBarcodeParams();
            }

            set
            {
                PutBarcodeParams(value);
            }
        }

        /// <summary>
        /// Read-only: there is no PutBarcodeType, so only a getter is exposed.
        /// </summary>
        public BarcodeTypeEnum BarcodeType
        {
            get
            {
                return GetBarcodeType();
            }
        }

        /// <summary>
        /// Assigning null forwards null to PutBarcodeText; no check is made here.
        /// </summary>
        public IBarcodeText BarcodeText
        {
            get
            {
                return GetBarcodeText();
            }

            set
            {
                PutBarcodeText(value);
            }
        }

        public BarcodeSupplementTypeEnum SupplementType
        {
            get
            {
                return GetSupplementType();
            }
        }

        public string SupplementValue
        {
            get
            {
                return GetSupplementValue();
            }
        }

        /// <summary>
        /// Each read calls GetText again; nothing is cached.
        /// </summary>
        public string Text
        {
            get
            {
                return GetText();
            }
        }

        public IText EditableText
        {
            get
            {
                return GetEditableText();
            }
        }

        /// <summary>
        /// The QR code sequence properties are read-only and call their getter on every access.
        /// </summary>
        public int QrCodeSequenceIndex
        {
            get
            {
                return GetQrCodeSequenceIndex();
            }
        }

        public int QrCodeSequenceCount
        {
            get
            {
                return GetQrCodeSequenceCount();
            }
        }

        public int QrCodeSequenceId
        {
            get
            {
                return GetQrCodeSequenceId();
            }
        }

        /// <summary>
        /// Two nulls are equal, one null is unequal, and two non-nulls are equal when they wrap the
        /// same native pointer, even if they are distinct managed objects.
        /// </summary>
        public static bool operator==(IBarcodeBlock obj1, IBarcodeBlock obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
            {
                return true;
            }

            if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null))
            {
                return false;
            }

            // For example two wrappers made by __CreateInstanceNoHook for the same pointer compare
            // equal here although ReferenceEquals would say false.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IBarcodeBlock obj1, IBarcodeBlock obj2)
        {
            // Defined through == so the null rules stay identical in both operators.
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Returns false for null or for any object that is not an IBarcodeBlock; otherwise defers
        /// to the pointer comparison in ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var other = obj as IBarcodeBlock;
            // The cast to IBarcodeBlock makes != pick this class's operator rather than reference
            // comparison.
            return other != (IBarcodeBlock) null && this == other;
        }

        public override int GetHashCode()
        {
            // Hashes the native pointer so that wrappers equal under == land in the same bucket.
            return __Instance.GetHashCode();
        }
    }

    public unsafe abstract partial class IPlainText : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// Same single-slot layout as IBarcodeBlock.__Internal, here for the plain-text object.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imports the native entry with Cdecl; __instance is the memory to initialize.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPlainText@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Two-pointer variant of ctor; _0 is forwarded to the export unchanged.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPlainText@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance,
                global::System.IntPtr _0);
        }

        /// <summary>
        /// Unlike IBarcodeBlock, this class owns its own map typed to IPlainText, so lookups need
        /// no type test. ConcurrentDictionary keeps individual reads and writes consistent across
        /// threads, and weak values let wrappers be collected while still listed.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPlainText>>
            NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr,
                System.WeakReference<IPlainText>>();

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Returns the fixed negative status; the engine pointer output Result is not written.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetTextDelegateInstance;

        private static int _GetTextDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetSymbolsCountDelegateInstance;

        /// <summary>
        /// The symbol count output is not written.
        /// </summary>
        private static int _GetSymbolsCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_intPtr _GetPageNumberDelegateInstance;

        /// <summary>
        /// The Index-taking hooks ignore Index and leave Result unwritten, whatever the index
        /// value.
        /// </summary>
        private static int _GetPageNumberDelegateHook(global::System.IntPtr __instance, int Index, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_intPtr _GetLeftDelegateInstance;

        private static int _GetLeftDelegateHook(global::System.IntPtr __instance, int Index, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_intPtr _GetTopDelegateInstance;

        private static int _GetTopDelegateHook(global::System.IntPtr __instance, int Index, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_intPtr _GetRightDelegateInstance;

        private static int _GetRightDelegateHook(global::System.IntPtr __instance, int Index, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_intPtr _GetBottomDelegateInstance;

        private static int _GetBottomDelegateHook(global::System.IntPtr __instance, int Index, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_intPtr _GetCharConfidenceDelegateInstance;

        private static int _GetCharConfidenceDelegateHook(global::System.IntPtr __instance, int Index, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_shortPtr _GetIsSuspiciousDelegateInstance;

        /// <summary>
        /// The output is a short, not a bool; the abstract get_IsSuspicious below returns bool.
        /// </summary>
        private static int _GetIsSuspiciousDelegateHook(global::System.IntPtr __instance, int Index, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr_GarroNo_TextEncodingTypeEnum_GarroNo_CodePageEnum _SaveToTextFileDelegateInstance;

        /// <summary>
        /// Path, EncodingType and CodePageEnum are ignored; no file is written by the hook.
        /// </summary>
        private static int _SaveToTextFileDelegateHook(global::System.IntPtr __instance, string Path,
            TextEncodingTypeEnum EncodingType, CodePageEnum CodePageEnum)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _SaveToAsciiXMLFileDelegateInstance;

        /// <summary>
        /// Path is ignored and no file is produced.
        /// </summary>
        private static int _SaveToAsciiXMLFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return -2147467263;
        }

        /// <summary>
        /// Counts acquisitions made through __GetOrCreateInstance; it is uint, so it starts at 0
        /// and only grows in the code here.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        private protected int __PointerAdjustment;

        /// <summary>
        /// The native pointer this wrapper stands for; equality, hashing and unregistration all key
        /// on it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Creates an IPlainTextInternal with false as the third argument and does not register it.
        /// </summary>
        internal static unsafe IPlainText __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPlainTextInternal((void*)native, skipVTables, false);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook but passes true as the third argument.
        /// </summary>
        internal static unsafe IPlainText __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPlainTextInternal((void*)native, skipVTables, true);
        }

        /// <summary>
        /// Zero pointer gives null; a live mapped wrapper is reused; otherwise a new wrapper is
        /// created, counted and registered.
        /// </summary>
        internal static IPlainText __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            global::System.WeakReference<IPlainText> result;
            global::GarroNo.IPlainText __result0;
            // A collected target makes TryGetTarget fail, so the code below replaces the stale
            // entry.
            if (global::GarroNo.IPlainText.NativeToManagedMap.TryGetValue(native, out result) && result.TryGetTarget(out __result0))
            {
                // Hook lookups return the existing wrapper without counting it.
                if (!calledFromHook)
                    __result0.__AddrefCallsCount++;
                return __result0;
            }

            if (calledFromHook)
                __result0 = global::GarroNo.IPlainText.__CreateInstanceFromHook(native);
            else
                __result0 = global::GarroNo.IPlainText.__CreateInstanceNoHook(native);
            // A new wrapper is counted once whichever creation path made it, so its count starts
            // at 1.
            __result0.__AddrefCallsCount++;
            // Registration happens after creation, so two threads racing on one new pointer can
            // each build a wrapper; the later registration is the one the map keeps.
            global::GarroNo.IPlainText.__RegisterManagedInstance(native, __result0);
            return __result0;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IPlainText @managed)
        {
            // Indexer assignment inserts or replaces, so an existing entry for native, live or
            // stale, is overwritten by the new weak reference.
            NativeToManagedMap[native] = new WeakReference<global::GarroNo.IPlainText>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<IPlainText> result;
            // Removes the entry keyed by this wrapper's __Instance; TryRemove returns false and
            // changes nothing when no entry exists.
            NativeToManagedMap.TryRemove(__Instance, out result);
        }

        ~IPlainText()
        {
            // The finalizer passes disposing false, the form used when other managed objects may
            // already be finalized.
            Dispose(disposing: false);
        }

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Runs the disposing: true path and then suppresses finalization so the finalizer does not
        /// repeat the cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Forwards to GetApplication on each read.
        /// </summary>
        public global::GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public string Text
        {
            get
            {
                return GetText();
            }
        }

        /// <summary>
        /// Each read asks GetSymbolsCount again, so the value reflects the implementation at that
        /// moment.
        /// </summary>
        public int SymbolsCount
        {
            get
            {
                return GetSymbolsCount();
            }
        }

        private protected unsafe void*[] __OriginalVTables;

        private static unsafe void*[] __ManagedVTables = null;

        private static unsafe void*[] _Thunks = null;

        /// <summary>
        /// Abstract operations implemented by IPlainTextInternal, the type the __CreateInstance
        /// methods construct.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();

        public abstract string GetText();

        public abstract int GetSymbolsCount();

        /// <summary>
        /// The per-index getters take an Index argument and do no range check here; validation, if
        /// any, is up to the implementation.
        /// </summary>
        public abstract int get_PageNumber(int Index);

        public abstract int get_Left(int Index);

        public abstract int get_Top(int Index);

        public abstract int get_Right(int Index);

        public abstract int get_Bottom(int Index);

        public abstract int get_CharConfidence(int Index);

        /// <summary>
        /// Returns bool, while the hook with the same name writes a short.
        /// </summary>
        public abstract bool get_IsSuspicious(int Index);

        /// <summary>
        /// Takes a path, an encoding type and a code page value.
        /// </summary>
        public abstract void SaveToTextFile(string Path, TextEncodingTypeEnum EncodingType, CodePageEnum CodePageEnum);

        public abstract void SaveToAsciiXMLFile(string Path);

        /// <summary>
        /// Same rules as IBarcodeBlock: two nulls are equal, one null is unequal, otherwise the
        /// native pointers decide.
        /// </summary>
        public static bool operator==(IPlainText obj1, IPlainText obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
            {
                return true;
            }

            if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null))
            {
                return false;
            }

            // Distinct wrappers around one pointer compare equal here.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IPlainText obj1, IPlainText obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Non-IPlainText objects and null give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var other = obj as IPlainText;
            return other != (IPlainText) null && this == other;
        }

        public override int GetHashCode()
        {
            // Consistent with ==, since equal wrappers share __Instance.
            return __Instance.GetHashCode();
        }
    }

    public unsafe abstract partial class IBusinessCardFieldComponent : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// One pointer slot at offset 0, as in the two structs above.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Cdecl import from the GarroNo library; returns the export's pointer result.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBusinessCardFieldComponent@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Two-pointer form; _0 is passed through to the export.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBusinessCardFieldComponent@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance,
                global::System.IntPtr _0);
        }

        /// <summary>
        /// Map private to this type, holding weak references keyed by native pointer, like
        /// IPlainText's.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr,
            WeakReference<IBusinessCardFieldComponent>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr,
                System.WeakReference<IBusinessCardFieldComponent>>();

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            // Fixed negative status; Result is not written.
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetValueDelegateInstance;

        /// <summary>
        /// The ref string Result is left as the caller passed it.
        /// </summary>
        private static int _GetValueDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BusinessCardFieldComponentTypeEnumPtr _GetTypeDelegateInstance;

        /// <summary>
        /// The enum output is not dereferenced.
        /// </summary>
        private static int _GetTypeDelegateHook(global::System.IntPtr __instance, BusinessCardFieldComponentTypeEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetCharParamsDelegateInstance;

        /// <summary>
        /// Position is ignored and Result is not written.
        /// </summary>
        private static int _GetCharParamsDelegateHook(global::System.IntPtr __instance, int Position,
            global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetNormalizedValueDelegateInstance;

        /// <summary>
        /// The ref string Result is left unchanged.
        /// </summary>
        private static int _GetNormalizedValueDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// Incremented on each non-hook lookup and once per newly created wrapper.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        private protected int __PointerAdjustment;

        /// <summary>
        /// The wrapped native pointer, used as the map key and by ==.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Creates an IBusinessCardFieldComponentInternal with false as the third argument; no
        /// registration.
        /// </summary>
        internal static unsafe IBusinessCardFieldComponent __CreateInstanceNoHook(global::System.IntPtr native,
            bool skipVTables = false)
        {
            return new global::GarroNo.IBusinessCardFieldComponentInternal((void*)native, skipVTables, false);
        }

        /// <summary>
        /// Same with true as the third argument.
        /// </summary>
        internal static unsafe IBusinessCardFieldComponent __CreateInstanceFromHook(global::System.IntPtr native,
            bool skipVTables = false)
        {
            return new global::GarroNo.IBusinessCardFieldComponentInternal((void*)native, skipVTables, true);
        }

        /// <summary>
        /// Lookup-or-create with the same rules as IPlainText: zero gives null, a live entry is
        /// reused, otherwise a new wrapper is counted and registered.
        /// </summary>
        internal static IBusinessCardFieldComponent __GetOrCreateInstance(global::System.IntPtr native,
            bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            global::System.WeakReference<IBusinessCardFieldComponent> result;
            global::GarroNo.IBusinessCardFieldComponent __result0;
            // A collected wrapper makes TryGetTarget fail, so a replacement is built below.
            if (global::GarroNo.IBusinessCardFieldComponent.NativeToManagedMap.TryGetValue(native, out result) && result.TryGetTarget(out __result0))
            {
                if (!calledFromHook)
                    __result0.__AddrefCallsCount++;
                return __result0;
            }

            if (calledFromHook)
                __result0 = global::GarroNo.IBusinessCardFieldComponent.__CreateInstanceFromHook(native);
            else
                __result0 = global::GarroNo.IBusinessCardFieldComponent.__CreateInstanceNoHook(native);
            // The fresh wrapper's count becomes 1 before it is published in the map.
            __result0.__AddrefCallsCount++;
            global::GarroNo.IBusinessCardFieldComponent.__RegisterManagedInstance(native, __result0);
            return __result0;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native,
            global::GarroNo.IBusinessCardFieldComponent @managed)
        {
            // Overwrites any existing entry for native.
            NativeToManagedMap[native] = new WeakReference<global::GarroNo.IBusinessCardFieldComponent>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<IBusinessCardFieldComponent> result;
            // Removes by __Instance; a missing entry is not an error.
            NativeToManagedMap.TryRemove(__Instance, out result);
        }

        ~IBusinessCardFieldComponent()
        {
            // The finalizer path passes disposing false.
            Dispose(disposing: false);
        }

        private protected bool __ownsNativeInstance;

        public void Dispose()
        {
            // After the disposing: true call, SuppressFinalize keeps the finalizer from running
            // later.
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public global::GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public string Value
        {
            get
            {
                return GetValue();
            }
        }

        /// <summary>
        /// Forwards to the lowercase getType abstract method on every read.
        /// </summary>
        public BusinessCardFieldComponentTypeEnum Type
        {
            get
            {
                return getType();
            }
        }

        public string NormalizedValue
        {
            get
            {
                return GetNormalizedValue();
            }
        }

        private protected unsafe void*[] __OriginalVTables;

        private static unsafe void*[] __ManagedVTables = null;

        private static unsafe void*[] _Thunks = null;

        public abstract global::GarroNo.IEngine GetApplication();

        public abstract string GetValue();

        public abstract global::GarroNo.BusinessCardFieldComponentTypeEnum getType();

        /// <summary>
        /// Takes a Position argument and returns character parameters; no bounds check is made in
        /// this class.
        /// </summary>
        public abstract global::GarroNo.ICharParams GetCharParams(int Position);

        public abstract string GetNormalizedValue();

        /// <summary>
        /// Null handling as in the other classes; otherwise the result is equal exactly when
        /// __Instance matches.
        /// </summary>
        public static bool operator==(IBusinessCardFieldComponent obj1, IBusinessCardFieldComponent obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
            {
                return true;
            }

            if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IBusinessCardFieldComponent obj1, IBusinessCardFieldComponent obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Returns false for null and for objects of other types.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var other = obj as IBusinessCardFieldComponent;
            return other != (IBusinessCardFieldComponent) null && this == other;
        }

        public override int GetHashCode()
        {
            // Hashes the native pointer so hashing agrees with ==.
            return __Instance.GetHashCode();
        }
    }
}
