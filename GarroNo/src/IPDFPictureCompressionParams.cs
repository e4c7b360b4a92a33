using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary><para>Defines PDF picture compression parameters.</para>
    /// <para>To get a <c>IPDFPictureCompressionParams</c> object, use the
    /// <see cref="PDFExportParams.PictureCompressionParams"/>
    /// property.</para></summary>
    public unsafe abstract partial class IPDFPictureCompressionParams : IDisposable
    {
        #region Virtual table interop
        
        /// <summary>
        /// Byte offset between the native pointer handed in and the object's start, used when the
        /// wrapper sits on a secondary base.
        /// </summary>
        private protected int __PointerAdjustment;
        /// <summary>
        /// Native vtables as they were before any managed table was swapped in, kept so they can be
        /// restored or called through.
        /// </summary>
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// True only when this wrapper allocated the native object and so must free it; a wrapper
        /// over a pointer received from native code leaves it alone.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Delegates for the vtable slots are held in static fields so the garbage collector cannot
        /// reclaim them while native code may still call through the thunks built from them.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetMRCParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetJpegQualityDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutJpegQualityDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetColorPictureFormatsDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutColorPictureFormatsDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetGrayPictureFormatsDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutGrayPictureFormatsDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetBwPictureFormatsDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutBwPictureFormatsDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetEnableSharpenFilterDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutEnableSharpenFilterDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetEnableInterpolationModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutEnableInterpolationModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetBwPictureResolutionParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetGrayPictureResolutionParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetColorPictureResolutionParamsDelegateInstance;

        /// <summary>
        /// One managed vtable shared by every instance of this type, built once and reused.
        /// </summary>
        private static void*[] __ManagedVTables;
        /// <summary>
        /// Function pointers handed to native code, one per hooked slot, kept alive together with
        /// the delegates above.
        /// </summary>
        private static void*[] _Thunks;
        
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The only field is the vtable pointer at offset 0, which is why the struct is exactly
            /// 8 bytes, one 64-bit pointer.
            /// </summary>
            [FieldOffset(0)]
            public global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Calls the native default constructor on memory the caller has already allocated and
            /// returns that same address.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFPictureCompressionParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Native copy constructor: initialises the memory at __instance from the object at _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFPictureCompressionParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        /// <summary>
        /// Address of the native object; equality and hashing rely on it, so it must not change
        /// while the wrapper is stored in a hashed collection.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Wraps a pointer that came from an ordinary native call rather than from a hook.
        /// </summary>
        internal static IPDFPictureCompressionParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPDFPictureCompressionParamsInternal((void*) native, skipVTables);
        }

        /// <summary>
        /// Variant for pointers that arrive inside a hook callback; the extra true argument marks
        /// that origin for the concrete wrapper.
        /// </summary>
        internal static IPDFPictureCompressionParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPDFPictureCompressionParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Keeps one managed wrapper per native address. Weak references let an unused wrapper be
        /// collected even while its entry remains, so a lookup must check that the target is still
        /// alive.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr,
            WeakReference<IPDFPictureCompressionParams>> NativeToManagedMap =
                new System.Collections.Concurrent.ConcurrentDictionary<IntPtr,
                    WeakReference<IPDFPictureCompressionParams>>();


        /// <summary>
        /// Returns the existing live wrapper for a native pointer or builds and registers a new
        /// one. Returns null for a zero pointer, so callers must handle null.
        /// </summary>
        internal static IPDFPictureCompressionParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<IPDFPictureCompressionParams> wr;
            // A stale entry whose wrapper was collected fails TryGetTarget and falls through to
            // create a fresh wrapper, which then overwrites the entry.
            if (NativeToManagedMap.TryGetValue(native, out wr) && wr.TryGetTarget(out var result))
            {
                // A reference reached through a hook is not counted again; only ordinary calls add
                // to the count.
                if (!calledFromHook) result.__AddrefCallsCount++;
                return result;
            }
            
            // Two threads can both miss and each create a wrapper; the later registration wins, so
            // identity is kept only by the last writer.
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else 
                result = __CreateInstanceNoHook(native);
            // A new wrapper always starts with a count of 1, whether it came from a hook or not.
            result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, result);
            return result;
        }

        /// <summary>
        /// The indexer replaces any earlier entry for the same address instead of failing on a
        /// duplicate key.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPDFPictureCompressionParams managed)
        {
            NativeToManagedMap[native] = new WeakReference<IPDFPictureCompressionParams>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var wr);
        }

        /// <summary>
        /// Counts how many times a reference was handed out; volatile makes each read and write
        /// visible across threads, but ++ is still not atomic.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// The finaliser runs only if Dispose was never called, and passes false so that managed
        /// objects are not touched on the finaliser thread.
        /// </summary>
        ~IPDFPictureCompressionParams()
        {
            this.Dispose(disposing: false);
        }

        /// <index>Disposal</index>
        public void Dispose()
        {
            // After explicit disposal, finalisation is suppressed so the native object is not
            // released a second time.
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
        
        /// <summary>Gets the <see cref="IEngine"/> object representing the
        /// PDF engine.</summary>
        /// <remarks>Read-only.</remarks>
        public abstract IEngine GetApplication();
        
        /// <summary>Gets <see cref="PDFMRCParams"/> representing PDF
        /// Mixed Raster Content (MRC) Compression parameters.</summary>
        /// <remarks>Read-only.</remarks>
        public abstract PDFMRCParams GetMRCParams();
        
        /// <summary>Gets the quality level to use with JPEG compression. Accepted values is
        /// limited to the range of [1..100]. The default value is 75.</summary>
        public abstract int GetJpegQuality();
        /// <summary>
        /// Per the property documentation, the accepted range is 1 to 100, so a caller should keep
        /// the value inside it.
        /// </summary>
        public abstract void PutJpegQuality(int Value);
        
        /// <summary>Gets a bit mask of PDF-based formats (e.g, JBIG2) to use for compressing color pictures.
        /// This is a read-write property.
        /// Valid values are:
        /// WIDE_PICTURE_FORMAT_AUTO (0), WIDE_PICTURE_FORMAT_RAW (1), WIDE_PICTURE_FORMAT_JPG (2),
        /// WIDE_PICTURE_FORMAT_GIF (4), WIDE_PICTURE_FORMAT_TIF (8), WIDE_PICTURE_FORMAT_PNG (16),
        /// WIDE_PICTURE_FORMAT_BMP (32), WIDE_PICTURE_FORMAT_JPG2000 (64), WIDE_PICTURE_FORMAT_JPEGXR (128).</summary>
        public abstract int GetColorPictureFormats();
        /// <summary>
        /// The value is a bit mask, so formats are combined with bitwise OR. For example, JPG (2) |
        /// PNG (16) = 18. The value 0 selects automatic choice instead of a set of formats.
        /// </summary>
        public abstract void PutColorPictureFormats(int Value);
        
        /// <summary>Gets a bit mask of PDF-based formats (e.g, JBIG2) to use for compressing grayscale pictures.
        /// This is a read-write property.
        /// Valid values are:
        /// WIDE_PICTURE_FORMAT_AUTO (0), WIDE_PICTURE_FORMAT_RAW (1), WIDE_PICTURE_FORMAT_JPG (2),
        /// WIDE_PICTURE_FORMAT_GIF (4), WIDE_PICTURE_FORMAT_TIF (8), WIDE_PICTURE_FORMAT_PNG (16),
        /// WIDE_PICTURE_FORMAT_BMP (32), WIDE_PICTURE_FORMAT_JPG2000 (64), WIDE_PICTURE_FORMAT_JPEGXR (128).</summary>
        public abstract int GetGrayPictureFormats();
        /// <summary>
        /// Same bit mask as the colour formats, applied to grayscale pictures. For example, JPG2000
        /// (64) | JPEGXR (128) = 192.
        /// </summary>
        public abstract void PutGrayPictureFormats(int Value);
        
        /// <summary>Gets a bit mask of PDF-based formats (e.g, JBIG2) to use for compressing
        /// black and white pictures.
        /// This is a read-write property.
        /// Valid values are:
        /// WIDE_PICTURE_FORMAT_AUTO (0), WIDE_PICTURE_FORMAT_RAW (1), WIDE_PICTURE_FORMAT_JPG (2),
        /// WIDE_PICTURE_FORMAT_GIF (4), WIDE_PICTURE_FORMAT_TIF (8), WIDE_PICTURE_FORMAT_PNG (16),
        /// WIDE_PICTURE_FORMAT_BMP (32), WIDE_PICTURE_FORMAT_JPG2000 (64), WIDE_PICTURE_FORMAT_JPEGXR (128).</summary>
        public abstract int GetBwPictureFormats();
        /// <summary>
        /// Same bit mask, applied to black and white pictures. For example, RAW (1) | TIF (8) = 9.
        /// </summary>
        public abstract void PutBwPictureFormats(int Value);
        
        /// <summary>Gets if the image smoothing and sharpening needs to be done
        /// after downsampling. This value may be 1 or 0.  If the value is 1
        /// (default), the sharpening filter will be used. Otherwise no
        /// sharpening/smoothing will be performed.
        /// This operation is only available in 'Image compression' scenario.</summary>
        public abstract bool GetEnableSharpenFilter();
        /// <summary>
        /// Crosses to native code as a 16-bit value, as the short in the matching delegate shows.
        /// </summary>
        public abstract void PutEnableSharpenFilter(bool Value);
        
        /// <summary>Gets if the image interpolation mode should be
        /// enabled or not. The default value is 'auto', the SDK will try to automatically
        /// solve the Moire-patterns using the interpolation during the downsampling.</summary>
        public abstract ThreeStatePropertyValueEnum GetEnableInterpolationMode();
        /// <summary>
        /// Three states, so auto is a separate setting distinct from both on and off.
        /// </summary>
        public abstract void PutEnableInterpolationMode(ThreeStatePropertyValueEnum Value);
        
        /// <summary>Gets resolution parameters for black and white pictures.
        /// This object is re-created when you call <see cref="IPDFPictureCompressionParams.GetBwPictureResolutionParams"/>.</summary>
        public abstract PictureResolutionParams GetBwPictureResolutionParams();
        
        /// <summary>Gets resolution parameters for grayscale pictures.
        /// This object is re-created when you call <see cref="IPDFPictureCompressionParams.GetGrayPictureResolutionParams"/>.</summary>
        public abstract PictureResolutionParams GetGrayPictureResolutionParams();
        
        /// <summary>Gets resolution parameters for color pictures.
        /// This object is re-created when you call <see cref="IPDFPictureCompressionParams.GetColorPictureResolutionParams"/>.</summary>
        public abstract PictureResolutionParams GetColorPictureResolutionParams();

        #region Properties (getters)
        /// <summary>Gets the <see cref="IEngine"/> object representing the
        /// PDF engine.</summary>
        /// <remarks>Read-only.</remarks>
        /// <value>The <see cref="IEngine"/> object.</value>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>Gets <see cref="PDFMRCParams"/> representing PDF
        /// Mixed Raster Content (MRC) Compression parameters.</summary>
        /// <remarks>Read-only.</remarks>
        /// <value>The <see cref="PDFMRCParams"/>.</value>
        public PDFMRCParams MRCParams
        {
            get
            {
                return GetMRCParams();
            }
        }

        /// <summary>Gets the quality level to use with JPEG compression. Accepted values is
        /// limited to the range of [1..100]. The default value is 75.</summary>
        /// <value>The quality level to use with JPEG compression.</value>
        public int JpegQuality
        {
            get
            {
                return GetJpegQuality();
            }
            set
            {
                PutJpegQuality(value);
            }
        }

        /// <summary>Gets a bit mask of PDF-based formats (e.g, JBIG2) to use for compressing color pictures.
        /// This is a read-write property.
        /// Valid values are:
        /// WIDE_PICTURE_FORMAT_AUTO (0), WIDE_PICTURE_FORMAT_RAW (1), WIDE_PICTURE_FORMAT_JPG (2),
        /// WIDE_PICTURE_FORMAT_GIF (4), WIDE_PICTURE_FORMAT_TIF (8), WIDE_PICTURE_FORMAT_PNG (16),
        /// WIDE_PICTURE_FORMAT_BMP (32), WIDE_PICTURE_FORMAT_JPG2000 (64), WIDE_PICTURE_FORMAT_JPEGXR (128).</summary>
        /// <value>A bit mask of PDF-based formats (e.g, JBIG2) to use for compressing color pictures.</value>
        public int ColorPictureFormats
        {
            get
            {
                return GetColorPictureFormats();
            }
            set
            {
                PutColorPictureFormats(value);
            }
        }

        /// <summary>Gets a bit mask of PDF-based formats (e.g, JBIG2) to use for compressing grayscale pictures.
        /// This is a read-write property.
        /// Valid values are:
        /// WIDE_PICTURE_FORMAT_AUTO (0), WIDE_PICTURE_FORMAT_RAW (1), WIDE_PICTURE_FORMAT_JPG (2),
        /// WIDE_PICTURE_FORMAT_GIF (4), WIDE_PICTURE_FORMAT_TIF (8), WIDE_PICTURE_FORMAT_PNG (16),
        /// WIDE_PICTURE_FORMAT_BMP (32), WIDE_PICTURE_FORMAT_JPG2000 (64), WIDE_PICTURE_FORMAT_JPEGXR (128).</summary>
        /// <value>A bit mask of PDF-based formats (e.g, JBIG2) to use for compressing grayscale pictures.</value>
        public int GrayPictureFormats
        {
            get
            {
                return GetGrayPictureFormats();
            }
            set
            {
                PutGrayPictureFormats(value);
            }
        }

        /// <summary>Gets a bit mask of PDF-based formats (e.g, JBIG2) to use for compressing
        /// black and white pictures.
        /// This is a read-write property.
        /// Valid values are:
        /// WIDE_PICTURE_FORMAT_AUTO (0), WIDE_PICTURE_FORMAT_RAW (1), WIDE_PICTURE_FORMAT_JPG (2),
        /// WIDE_PICTURE_FORMAT_GIF (4), WIDE_PICTURE_FORMAT_TIF (8), WIDE_PICTURE_FORMAT_PNG (16),
        /// WIDE_PICTURE_FORMAT_BMP (32), WIDE_PICTURE_FORMAT_JPG2000 (64), WIDE_PICTURE_FORMAT_JPEGXR (128).</summary>
        /// <value>A bit mask of PDF-based formats (e.g, JBIG2) to use for compressing black and white pictures.</value>
        public int BwPictureFormats
        {
            get
            {
                return GetBwPictureFormats();
            }
            set
            {
                PutBwPictureFormats(value);
            }
        }

        /// <summary>Gets if the image smoothing and sharpening needs to be done
        /// after downsampling. This value may be 1 or 0.  If the value is 1
        /// (default), the sharpening filter will be used. Otherwise no
        /// sharpening/smoothing will be performed.
        /// This operation is only available in 'Image compression' scenario.</summary>
        /// <value>If image smoothing and sharpening needs to be done.</value>
        public bool EnableSharpenFilter
        {
            get
            {
                return GetEnableSharpenFilter();
            }
            set
            {
                PutEnableSharpenFilter(value);
            }
        }

        /// <summary>Gets if the image interpolation mode should be
        /// enabled or not. The default value is 'auto', the SDK will try to automatically
        /// solve the Moire-patterns using the interpolation during the downsampling.</summary>
        /// <value>If the image interpolation mode should be enabled or not.</value>
        public ThreeStatePropertyValueEnum EnableInterpolationMode
        {
            get
            {
                return GetEnableInterpolationMode();
            }
            set
            {
                PutEnableInterpolationMode(value);
            }
        }

        /// <summary>Gets resolution parameters for black and white pictures.
        /// This object is re-created when you call <see cref="IPDFPictureCompressionParams.GetBwPictureResolutionParams"/>.</summary>
        /// <remarks>Read-only.</remarks>
        /// <value>The <see cref="PictureResolutionParams"/>.</value>
        public PictureResolutionParams BwPictureResolutionParams
        {
            get
            {
                return GetBwPictureResolutionParams();
            }
        }

        /// <summary>Gets resolution parameters for grayscale pictures.
        /// This object is re-created when you call <see cref="IPDFPictureCompressionParams.GetGrayPictureResolutionParams"/>.</summary>
        /// <remarks>Read-only.</remarks>
        /// <value>The <see cref="PictureResolutionParams"/>.</value>
        public PictureResolutionParams GrayPictureResolutionParams
        {
            get
            {
                return GetGrayPictureResolutionParams();
            }
        }

        /// <summary>Gets resolution parameters for color pictures.
        /// This object is re-created when you call <see cref="IPDFPictureCompressionParams.GetColorPictureResolutionParams"/>.</summary>
        /// <remarks>Read-only.</remarks>
        /// <value>The <see cref="PictureResolutionParams"/>.</value>
        public PictureResolutionParams ColorPictureResolutionParams
        {
            get
            {
                return GetColorPictureResolutionParams();
            }
        }
        #endregion

        /// <summary>
        /// Default managed implementations for the native vtable slots. Every hook returns the same
        /// constant with the high bit set, which COM treats as a failure HRESULT, and never writes
        /// to Result.
        /// </summary>
        private static int _GetApplicationDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetMRCParamsDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetJpegQualityDelegateHook(
            IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutJpegQualityDelegateHook(
            IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetColorPictureFormatsDelegateHook(
            IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutColorPictureFormatsDelegateHook(
            IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetGrayPictureFormatsDelegateHook(
            IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutGrayPictureFormatsDelegateHook(
            IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetBwPictureFormatsDelegateHook(
            IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutBwPictureFormatsDelegateHook(
            IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetEnableSharpenFilterDelegateHook(
            IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutEnableSharpenFilterDelegateHook(
            IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetEnableInterpolationModeDelegateHook(
            IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutEnableInterpolationModeDelegateHook(
            IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetBwPictureResolutionParamsDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetGrayPictureResolutionParamsDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetColorPictureResolutionParamsDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Two wrappers are equal when they wrap the same native address, even if they are distinct
        /// managed objects. Two nulls are equal.
        /// </summary>
        public static bool operator==(IPDFPictureCompressionParams obj1, IPDFPictureCompressionParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            }
            // Exactly one side is null, so the operands cannot be equal; this also keeps the
            // dereference below from hitting null.
            if (obj1 is null != obj2 is null) {
                return false;
            }
            // Compares addresses only; the adjustment and ownership fields play no part.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IPDFPictureCompressionParams obj1, IPDFPictureCompressionParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) {
                return false;
            }
            // Any object of an unrelated type is unequal, never an exception.
            var comparing = obj as IPDFPictureCompressionParams;
            if (comparing == null) {
                return false;
            }
            return this == comparing;
        }

        /// <summary>
        /// Hashes the native address so that equal wrappers produce equal hashes, matching the ==
        /// operator.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
