/*
 * Abstract managed wrapper for an image-preparation settings object. Each public property forwards
 * to an abstract Get/Put pair declared in the second partial part, so a concrete subclass supplies
 * all storage and behaviour. Wrappers are tracked by native pointer in a static map of weak
 * references and created on demand as IPrepareImageModeInternal. Every static hook in this class
 * returns E_NOTIMPL (0x80004001) and ignores its arguments, so native calls through these hooks
 * never reach the managed overrides. Unlike IImageDocumentEvents, it keeps no external reference
 * count, and Dispose() always disposes.
 */
namespace GarroNo
{
    using System;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <unmanaged>class IPrepareImageMode</unmanaged>
    /// <unmanaged-short>IPrepareImageMode</unmanaged-short>
    public unsafe abstract partial class IPrepareImageMode : IDisposable
    {
        /// <summary>
        /// Native layout: 8 bytes with only the vtable pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Cdecl imports bound by exact entry-point name in the GarroNo library. ctor takes the
            /// instance memory; cctor takes that memory plus a second instance pointer as its
            /// source.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPrepareImageMode@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPrepareImageMode@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Native pointer used as the map key and as the only input to ==, Equals and GetHashCode.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Holds weak references only. A wrapper stays findable just while managed code holds it,
        /// and no strong map exists here to pin it for native holders.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<IPrepareImageMode>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<IPrepareImageMode>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Both factories build IPrepareImageModeInternal over the pointer and differ only in the
        /// hook flag passed as the third argument.
        /// </summary>
        internal static IPrepareImageMode __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPrepareImageModeInternal((void*) native, skipVTables, false);
        }

        internal static IPrepareImageMode __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPrepareImageModeInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns null for IntPtr.Zero; otherwise returns the live mapped wrapper, or makes and
        /// registers a new one. A hit from a hook leaves __AddrefCallsCount unchanged, a plain hit
        /// adds one, and a miss always adds one. Example: a plain create followed by a plain hit
        /// gives 2.
        /// </summary>
        internal static IPrepareImageMode __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            System.WeakReference<IPrepareImageMode> w;
            IPrepareImageMode result;
            if (NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out result))
            {
                if (!calledFromHook)
                    result.__AddrefCallsCount++;
                return result;
            }
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);
            result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPrepareImageMode managed)
        {
           // Indexer assignment overwrites any earlier entry for the pointer, including one whose
           // target was collected.
           NativeToManagedMap[native] = new System.WeakReference<IPrepareImageMode>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            System.WeakReference<IPrepareImageMode> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        /// <summary>
        /// Counts how often __GetOrCreateInstance has handed out this wrapper, not counting hits
        /// from hooks.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// The finalizer passes false to the same Dispose(bool) overload that Dispose() calls with
        /// true.
        /// </summary>
        ~IPrepareImageMode() { Dispose(false); }

        public void Dispose()
        {
            // There is no reference-count guard, so disposal proceeds whatever native code still
            // holds. Suppressing finalization afterwards keeps the finalizer from calling
            // Dispose(false) later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Base

        /// <unmanaged>Get_Application</unmanaged>
        public IEngine Application { get {
            // Read-only: the getter calls the abstract GetApplication, and there is no setter or
            // Put counterpart.
            return GetApplication();
        } }

        static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Receives the out slot as a bare IntPtr rather than a typed pointer and writes nothing to
        /// it before returning E_NOTIMPL.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_CorrectSkew</unmanaged>
        public bool CorrectSkew { get {
            // Each access makes exactly one call to the abstract pair. Nothing is cached in this
            // class, so two reads can differ if the override changes its state in between.
            return GetCorrectSkew();
        } set {
            PutCorrectSkew(value);
        } }

        static Delegates.Func_int_IntPtr_shortPtr _GetCorrectSkewDelegateInstance;
        /// <summary>
        /// Bool results travel to native callers as a short through a short* slot. This hook leaves
        /// *Result unwritten, so a caller has to test the returned code before reading it.
        /// </summary>
        private static int _GetCorrectSkewDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_short _PutCorrectSkewDelegateInstance;
        /// <summary>
        /// Ignores Value: a native put through this slot changes nothing and never reaches
        /// PutCorrectSkew.
        /// </summary>
        private static int _PutCorrectSkewDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_CorrectSkewMode</unmanaged>
        public int CorrectSkewMode { get {
            // An int on both sides. No range check happens here, so any value reaches
            // PutCorrectSkewMode unchanged.
            return GetCorrectSkewMode();
        } set {
            PutCorrectSkewMode(value);
        } }

        static Delegates.Func_int_IntPtr_intPtr _GetCorrectSkewModeDelegateInstance;
        /// <summary>
        /// The int* slot is never dereferenced, so even a null slot just gets E_NOTIMPL back.
        /// </summary>
        private static int _GetCorrectSkewModeDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_int _PutCorrectSkewModeDelegateInstance;
        private static int _PutCorrectSkewModeDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_InvertImage</unmanaged>
        public bool InvertImage { get {
            // InvertImage follows the CorrectSkew pattern: a managed bool mapped one-to-one onto
            // the abstract pair.
            return GetInvertImage();
        } set {
            PutInvertImage(value);
        } }

        static Delegates.Func_int_IntPtr_shortPtr _GetInvertImageDelegateInstance;
        /// <summary>
        /// Same short* out-slot shape as the other bool getters; left unwritten.
        /// </summary>
        private static int _GetInvertImageDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_short _PutInvertImageDelegateInstance;
        private static int _PutInvertImageDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_MirrorImage</unmanaged>
        public bool MirrorImage { get {
            // MirrorImage is a separate flag from InvertImage. This class does not combine them or
            // order their updates.
            return GetMirrorImage();
        } set {
            PutMirrorImage(value);
        } }

        static Delegates.Func_int_IntPtr_shortPtr _GetMirrorImageDelegateInstance;
        private static int _GetMirrorImageDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_short _PutMirrorImageDelegateInstance;
        /// <summary>
        /// The short Value is not converted with VariantBool here, since the hook discards it.
        /// </summary>
        private static int _PutMirrorImageDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_Rotation</unmanaged>
        public RotationTypeEnum Rotation { get {
            // Uses the same RotationTypeEnum that IImageDocumentEvents.TransformationMade reports,
            // with no validation of the value on the way to the override.
            return GetRotation();
        } set {
            PutRotation(value);
        } }

        static Delegates.Func_int_IntPtr_GarroNo_RotationTypeEnumPtr _GetRotationDelegateInstance;
        /// <summary>
        /// The out slot is typed RotationTypeEnum* rather than short*, because this property is an
        /// enum, not a bool; it stays unwritten.
        /// </summary>
        private static int _GetRotationDelegateHook(global::System.IntPtr __instance, RotationTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_GarroNo_RotationTypeEnum _PutRotationDelegateInstance;
        /// <summary>
        /// Value arrives as the enum itself and is ignored.
        /// </summary>
        private static int _PutRotationDelegateHook(global::System.IntPtr __instance, RotationTypeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_DiscardColorImage</unmanaged>
        public bool DiscardColorImage { get {
            // One more bool property; its native hooks use the short shape shared by all bool
            // properties here.
            return GetDiscardColorImage();
        } set {
            PutDiscardColorImage(value);
        } }

        static Delegates.Func_int_IntPtr_shortPtr _GetDiscardColorImageDelegateInstance;
        private static int _GetDiscardColorImageDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_short _PutDiscardColorImageDelegateInstance;
        private static int _PutDiscardColorImageDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_AutoOverwriteResolution</unmanaged>
        public bool AutoOverwriteResolution { get {
            // AutoOverwriteResolution and OverwriteResolution are independent flags with separate
            // abstract pairs. This class ties neither to the other nor to the resolution values
            // below.
            return GetAutoOverwriteResolution();
        } set {
            PutAutoOverwriteResolution(value);
        } }

        static Delegates.Func_int_IntPtr_shortPtr _GetAutoOverwriteResolutionDelegateInstance;
        private static int _GetAutoOverwriteResolutionDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_short _PutAutoOverwriteResolutionDelegateInstance;
        private static int _PutAutoOverwriteResolutionDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_OverwriteResolution</unmanaged>
        public bool OverwriteResolution { get {
            // Setting this does not check or change XResolutionToOverwrite or
            // YResolutionToOverwrite; any link between them belongs to the override.
            return GetOverwriteResolution();
        } set {
            PutOverwriteResolution(value);
        } }

        static Delegates.Func_int_IntPtr_shortPtr _GetOverwriteResolutionDelegateInstance;
        private static int _GetOverwriteResolutionDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_short _PutOverwriteResolutionDelegateInstance;
        private static int _PutOverwriteResolutionDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_XResolutionToOverwrite</unmanaged>
        public int XResolutionToOverwrite { get {
            // The X and Y resolutions are independent ints. Setting one never touches the other
            // here, and zero or negative values pass through as given.
            return GetXResolutionToOverwrite();
        } set {
            PutXResolutionToOverwrite(value);
        } }

        static Delegates.Func_int_IntPtr_intPtr _GetXResolutionToOverwriteDelegateInstance;
        private static int _GetXResolutionToOverwriteDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_int _PutXResolutionToOverwriteDelegateInstance;
        private static int _PutXResolutionToOverwriteDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_YResolutionToOverwrite</unmanaged>
        public int YResolutionToOverwrite { get {
            // Mirrors XResolutionToOverwrite with its own abstract pair.
            return GetYResolutionToOverwrite();
        } set {
            PutYResolutionToOverwrite(value);
        } }

        static Delegates.Func_int_IntPtr_intPtr _GetYResolutionToOverwriteDelegateInstance;
        private static int _GetYResolutionToOverwriteDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_int _PutYResolutionToOverwriteDelegateInstance;
        private static int _PutYResolutionToOverwriteDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_CreatePreview</unmanaged>
        public bool CreatePreview { get {
            // CreatePreview is not linked in this class to PreviewWidth or PreviewHeight; any
            // coupling lives in the override.
            return GetCreatePreview();
        } set {
            PutCreatePreview(value);
        } }

        static Delegates.Func_int_IntPtr_shortPtr _GetCreatePreviewDelegateInstance;
        private static int _GetCreatePreviewDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_short _PutCreatePreviewDelegateInstance;
        private static int _PutCreatePreviewDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_PreviewWidth</unmanaged>
        public int PreviewWidth { get {
            // Width and height are plain ints with no bound enforced here; for example, 0 or -1
            // reaches PutPreviewWidth unchanged.
            return GetPreviewWidth();
        } set {
            PutPreviewWidth(value);
        } }

        static Delegates.Func_int_IntPtr_intPtr _GetPreviewWidthDelegateInstance;
        private static int _GetPreviewWidthDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_int _PutPreviewWidthDelegateInstance;
        private static int _PutPreviewWidthDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_PreviewHeight</unmanaged>
        public int PreviewHeight { get {
            return GetPreviewHeight();
        } set {
            PutPreviewHeight(value);
        } }

        static Delegates.Func_int_IntPtr_intPtr _GetPreviewHeightDelegateInstance;
        private static int _GetPreviewHeightDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_int _PutPreviewHeightDelegateInstance;
        private static int _PutPreviewHeightDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_CompressImage</unmanaged>
        public ThreeStatePropertyValueEnum CompressImage { get {
            // CompressImage uses ThreeStatePropertyValueEnum instead of bool, so its native hooks
            // take the enum type rather than a short.
            return GetCompressImage();
        } set {
            PutCompressImage(value);
        } }

        static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetCompressImageDelegateInstance;
        /// <summary>
        /// Enum out slot, left unwritten like every other getter hook.
        /// </summary>
        private static int _GetCompressImageDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutCompressImageDelegateInstance;
        private static int _PutCompressImageDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_UseFastBinarization</unmanaged>
        public bool UseFastBinarization { get {
            // Another bool property following the CorrectSkew shape.
            return GetUseFastBinarization();
        } set {
            PutUseFastBinarization(value);
        } }

        static Delegates.Func_int_IntPtr_shortPtr _GetUseFastBinarizationDelegateInstance;
        private static int _GetUseFastBinarizationDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_short _PutUseFastBinarizationDelegateInstance;
        private static int _PutUseFastBinarizationDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_PhotoProcessingMode</unmanaged>
        public PhotoProcessingModeEnum PhotoProcessingMode { get {
            // PhotoProcessingModeEnum values go straight to the abstract pair with no mapping or
            // validation.
            return GetPhotoProcessingMode();
        } set {
            PutPhotoProcessingMode(value);
        } }

        static Delegates.Func_int_IntPtr_GarroNo_PhotoProcessingModeEnumPtr _GetPhotoProcessingModeDelegateInstance;
        private static int _GetPhotoProcessingModeDelegateHook(global::System.IntPtr __instance, PhotoProcessingModeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_GarroNo_PhotoProcessingModeEnum _PutPhotoProcessingModeDelegateInstance;
        private static int _PutPhotoProcessingModeDelegateHook(global::System.IntPtr __instance, PhotoProcessingModeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_EnhanceLocalContrast</unmanaged>
        public bool EnhanceLocalContrast { get {
            // Same bool pattern; the value lives only in whatever the override stores.
            return GetEnhanceLocalContrast();
        } set {
            PutEnhanceLocalContrast(value);
        } }

        static Delegates.Func_int_IntPtr_shortPtr _GetEnhanceLocalContrastDelegateInstance;
        private static int _GetEnhanceLocalContrastDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_short _PutEnhanceLocalContrastDelegateInstance;
        private static int _PutEnhanceLocalContrastDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_KeepOriginalCoordinatesInfo</unmanaged>
        public bool KeepOriginalCoordinatesInfo { get {
            // Same bool pattern for KeepOriginalCoordinatesInfo.
            return GetKeepOriginalCoordinatesInfo();
        } set {
            PutKeepOriginalCoordinatesInfo(value);
        } }

        static Delegates.Func_int_IntPtr_shortPtr _GetKeepOriginalCoordinatesInfoDelegateInstance;
        private static int _GetKeepOriginalCoordinatesInfoDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_short _PutKeepOriginalCoordinatesInfoDelegateInstance;
        private static int _PutKeepOriginalCoordinatesInfoDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Functions

        /// <summary>
        /// These operations have no property wrappers. They are exposed only as the abstract
        /// methods in the second partial part, and their hooks below share the E_NOTIMPL behaviour.
        /// </summary>
        static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        /// <summary>
        /// From arrives as a raw IntPtr, while the managed CopyFrom takes a PrepareImageMode. No
        /// conversion is attempted before E_NOTIMPL is returned.
        /// </summary>
        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        /// <summary>
        /// Path is already a managed string in the hook signature; it is ignored, and SaveToFile is
        /// not called.
        /// </summary>
        private static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        /// <summary>
        /// Same shape as the SaveToFile hook; LoadFromFile is not reached.
        /// </summary>
        private static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        /// <summary>
        /// Result is a raw IntPtr, while the managed SaveToMemory returns an IHandle; nothing is
        /// written through it.
        /// </summary>
        private static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        /// <summary>
        /// HGlobal is a long here and in the managed LoadFromMemory, yet the hook still ignores it.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_BackgroundFillingColor</unmanaged>
        public int BackgroundFillingColor { get {
            // A single int with no packing or unpacking done here, so the override decides how to
            // read it.
            return GetBackgroundFillingColor();
        } set {
            PutBackgroundFillingColor(value);
        } }

        static Delegates.Func_int_IntPtr_intPtr _GetBackgroundFillingColorDelegateInstance;
        private static int _GetBackgroundFillingColorDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_int _PutBackgroundFillingColorDelegateInstance;
        private static int _PutBackgroundFillingColorDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_RasterizeFreeText</unmanaged>
        public bool RasterizeFreeText { get {
            // RasterizeFreeText follows the same bool pattern as the properties above.
            return GetRasterizeFreeText();
        } set {
            PutRasterizeFreeText(value);
        } }

        static Delegates.Func_int_IntPtr_shortPtr _GetRasterizeFreeTextDelegateInstance;
        private static int _GetRasterizeFreeTextDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_short _PutRasterizeFreeTextDelegateInstance;
        private static int _PutRasterizeFreeTextDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_OfficeConversionSettings</unmanaged>
        public OfficeConversionSettings OfficeConversionSettings { get {
            // Read-only like Application: only GetOfficeConversionSettings exists, with no Put
            // method.
            return GetOfficeConversionSettings();
        } }

        static Delegates.Func_int_IntPtr_IntPtr _GetOfficeConversionSettingsDelegateInstance;
        /// <summary>
        /// The out slot is a bare IntPtr, untouched before E_NOTIMPL.
        /// </summary>
        private static int _GetOfficeConversionSettingsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_BinarizationThreshold</unmanaged>
        public int BinarizationThreshold { get {
            // An unchecked int; any valid range is for the override to enforce.
            return GetBinarizationThreshold();
        } set {
            PutBinarizationThreshold(value);
        } }

        static Delegates.Func_int_IntPtr_intPtr _GetBinarizationThresholdDelegateInstance;
        private static int _GetBinarizationThresholdDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_int _PutBinarizationThresholdDelegateInstance;
        private static int _PutBinarizationThresholdDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Base

        /// <unmanaged>Get_AutoStretchImage</unmanaged>
        public bool AutoStretchImage { get {
            // AutoStretchImage completes the bool properties and follows the same single-call
            // forwarding.
            return GetAutoStretchImage();
        } set {
            PutAutoStretchImage(value);
        } }

        static Delegates.Func_int_IntPtr_shortPtr _GetAutoStretchImageDelegateInstance;
        private static int _GetAutoStretchImageDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }
        static Delegates.Func_int_IntPtr_short _PutAutoStretchImageDelegateInstance;
        private static int _PutAutoStretchImageDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

#pragma warning disable 0169
        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;
#pragma warning restore 0169
        /// <summary>
        /// A null or non-IPrepareImageMode argument is unequal; otherwise operator == compares
        /// native pointers.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var __Object = obj as IPrepareImageMode;
            if (ReferenceEquals(__Object, null))
                return false;
            return this == __Object;
        }

        public static bool operator ==(IPrepareImageMode obj1, IPrepareImageMode obj2)
        {
            // Casting to object keeps these null checks out of this operator. Two nulls are equal,
            // and one null is unequal.
            if ((object) obj1 == null && (object) obj2 == null) return true;
            if ((object) obj1 == null ^ (object) obj2 == null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IPrepareImageMode obj1, IPrepareImageMode obj2)
        {
            return !(obj1 == obj2);
        }

        public override int GetHashCode()
        {
            // Hashes the native pointer, so wrappers that compare equal share a hash code.
            return this.__Instance.GetHashCode();
        }
    }

    public unsafe partial class IPrepareImageMode
    {
        /// <summary>
        /// Every property above forwards to one of these, so a concrete subclass must implement
        /// them all. For example, reading CorrectSkew calls GetCorrectSkew once, and assigning it
        /// calls PutCorrectSkew once.
        /// </summary>
        public abstract IEngine GetApplication();
        public abstract bool GetCorrectSkew();
        public abstract void PutCorrectSkew(bool Value);
        public abstract int GetCorrectSkewMode();
        public abstract void PutCorrectSkewMode(int Value);
        public abstract bool GetInvertImage();
        public abstract void PutInvertImage(bool Value);
        public abstract bool GetMirrorImage();
        public abstract void PutMirrorImage(bool Value);
        public abstract RotationTypeEnum GetRotation();
        public abstract void PutRotation(RotationTypeEnum Value);
        public abstract bool GetDiscardColorImage();
        public abstract void PutDiscardColorImage(bool Value);
        public abstract bool GetAutoOverwriteResolution();
        public abstract void PutAutoOverwriteResolution(bool Value);
        public abstract bool GetOverwriteResolution();
        public abstract void PutOverwriteResolution(bool Value);
        public abstract int GetXResolutionToOverwrite();
        public abstract void PutXResolutionToOverwrite(int Value);
        public abstract int GetYResolutionToOverwrite();
        public abstract void PutYResolutionToOverwrite(int Value);
        public abstract bool GetCreatePreview();
        public abstract void PutCreatePreview(bool Value);
        public abstract int GetPreviewWidth();
        public abstract void PutPreviewWidth(int Value);
        public abstract int GetPreviewHeight();
        public abstract void PutPreviewHeight(int Value);
        public abstract ThreeStatePropertyValueEnum GetCompressImage();
        public abstract void PutCompressImage(ThreeStatePropertyValueEnum Value);
        public abstract bool GetUseFastBinarization();
        public abstract void PutUseFastBinarization(bool Value);
        public abstract PhotoProcessingModeEnum GetPhotoProcessingMode();
        public abstract void PutPhotoProcessingMode(PhotoProcessingModeEnum Value);
        public abstract bool GetEnhanceLocalContrast();
        public abstract void PutEnhanceLocalContrast(bool Value);
        public abstract bool GetKeepOriginalCoordinatesInfo();
        public abstract void PutKeepOriginalCoordinatesInfo(bool Value);
        /// <summary>
        /// Unlike the matching hooks, which take raw pointers, these signatures use managed types
        /// (PrepareImageMode, string, IHandle).
        /// </summary>
        public abstract void CopyFrom(PrepareImageMode From);
        public abstract void SaveToFile(string Path);
        public abstract void LoadFromFile(string Path);
        public abstract IHandle SaveToMemory();
        public abstract void LoadFromMemory(long HGlobal);
        public abstract int GetBackgroundFillingColor();
        public abstract void PutBackgroundFillingColor(int Value);
        public abstract bool GetRasterizeFreeText();
        public abstract void PutRasterizeFreeText(bool Value);
        /// <summary>
        /// The only accessor for OfficeConversionSettings, matching its read-only property.
        /// </summary>
        public abstract OfficeConversionSettings GetOfficeConversionSettings();
        public abstract int GetBinarizationThreshold();
        public abstract void PutBinarizationThreshold(int Value);
        public abstract bool GetAutoStretchImage();
        public abstract void PutAutoStretchImage(bool Value);
    }
}
