using System;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// Represents an image that has been scanned or loaded from a file.
    /// </summary>
    public unsafe abstract partial class IImageDocument : IDisposable
    {
        /// <summary>
        /// Maps each native object address to its managed wrapper, so the same native object keeps
        /// giving back the same wrapper while that wrapper is alive. Weak references let the
        /// garbage collector reclaim a wrapper that nothing else holds; a stale entry is then
        /// replaced on the next lookup.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<IImageDocument>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<IImageDocument>>();

        /// <summary>
        /// Address of the native object this wrapper stands for. Equality and hashing use only this
        /// value, so it must not change while the wrapper sits in a hashed collection.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;

        /// <summary>
        /// Builds a wrapper for a native object that came from an ordinary call, not from a
        /// callback out of the engine.
        /// </summary>
        internal static IImageDocument __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IImageDocumentInternal((void*) native, skipVTables, false);
        }

        /// <summary>
        /// Builds a wrapper for a native object handed in by a callback out of the engine. It
        /// differs from the no-hook form only in the last constructor flag.
        /// </summary>
        internal static IImageDocument __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IImageDocumentInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns the live wrapper for a native address, or builds and registers a new one. A zero
        /// address gives null rather than a wrapper around nothing.
        /// </summary>
        internal static IImageDocument __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<IImageDocument> reference;
            // A hit counts only if the weak reference still has a target. A collected wrapper
            // falls through and is rebuilt, and registering it replaces the dead entry.
            if (NativeToManagedMap.TryGetValue(native, out reference))
            {
                IImageDocument managed;
                if (reference.TryGetTarget(out managed))
                {
                    // Callback paths do not bump the count, so only ordinary calls that hand out
                    // the wrapper are counted.
                    if (!calledFromHook) managed.__AddrefCallsCount++;
                    return managed;
                }
            }
            IImageDocument result;
            // The flag passed in picks the constructor path. A reused wrapper keeps whichever path
            // first built it.
            if (calledFromHook)
            {
                result = __CreateInstanceFromHook(native);
            }
            else
            {
                result = __CreateInstanceNoHook(native);
            }

            // A newly built wrapper always starts at one, whichever path built it. It is counted
            // here, before registration, so another thread that finds it in the map never sees a
            // count of zero.
            result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, result);
            return result;
        }

        /// <summary>
        /// Overwrites any existing entry for the address. The last wrapper registered for a native
        /// object is the one later lookups return.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, IImageDocument managed)
        {
            NativeToManagedMap[native] = new WeakReference<IImageDocument>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IImageDocument> weak;
            NativeToManagedMap.TryRemove(__Instance, out weak);
        }

        /// <summary>
        /// Native layout: one pointer-sized slot at offset zero for the interface table and nothing
        /// else, so the size is 8 bytes. Managed code must not assume any native fields past it.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Native constructors bound by their decorated C++ entry names. If the native library
            /// is rebuilt with a different signature, these names stop resolving and the call fails
            /// when it is first bound.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", EntryPoint = "??0IImageDocument@@QEAA@XZ", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", EntryPoint = "??0IImageDocument@@QEAA@AEBU0@@Z", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Interface tables the native object had before they were swapped for managed ones. They
        /// are kept so calls can still reach the native code.
        /// </summary>
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// True when this wrapper created the native object and so must free it. A wrapper around
        /// an object handed in from outside leaves freeing to its owner.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Static delegate fields keep the callbacks rooted. Once a function pointer to a delegate
        /// is given to native code, the delegate must not be collected, or native calls into the
        /// slot would jump to freed code.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsInMemoryDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsModifiedDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ImageColorTypeEnumPtr _GetImageColorTypeDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetImageWasInvertedDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_RotationTypeEnumPtr _GetImageRotationDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetImageWasMirroredDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsSkewCorrectedDelegateInstance;
        private static Delegates.Func_int_IntPtr_doublePtr _GetSkewAngleDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetPathDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetIdDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetBlackWhiteImageDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetGrayImageDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetColorImageDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetPreviewImageDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetHasTextualContentDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsPhotoDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetCoordinatesConverterDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _ChangeResolutionDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_RotationTypeEnum_short_short _TransformDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _ModifyDelegateInstance;
        private static Delegates.Func_int_IntPtr _SaveModifiedDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr_IntPtr_IntPtr _SaveImageRegionToDelegateInstance;
        private static Delegates.Func_int_IntPtr_int_int_int_int_int_intPtr_intPtr _GetTextBackgroundColorDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _CorrectSkewDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _SaveToDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr_GarroNo_ObjectsColorEnum_GarroNo_ObjectsTypeEnum _RemoveColorObjectsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _RemoveMotionBlurDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr_int _SmoothImageDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _EqualizeBrightnessDelegateInstance;
        private static Delegates.Func_int_IntPtr _SmoothTextureDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_DitheringMethodEnum _DitherImageDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_NoiseModelEnum_short _RemoveNoiseDelegateInstance;
        private static Delegates.Func_int_IntPtr _CropImageDelegateInstance;
        private static Delegates.Func_int_IntPtr _EnhanceLocalContrastDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetSourceImageXResolutionDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetSourceImageYResolutionDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ImageFileFormatEnumPtr _GetSourceImageFileFormatDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetSourceImageScannerInfoDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetSourceImageScanThresholdDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr_int_IntPtr _RemoveColorObjectsExDelegateInstance;
        private static Delegates.Func_int_IntPtr_int_double _ApplySigmaFilterDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr_int _RemoveGarbageDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _FindBlackSquaresDelegateInstance;

        /// <summary>
        /// Managed replacement interface tables, shared by every instance. They are built once and
        /// are not per object.
        /// </summary>
        private static void*[] __ManagedVTables;

        /// <summary>
        /// Function pointers to the hook delegates, used to fill the managed interface tables.
        /// </summary>
        private static void*[] _Thunks;

        /// <summary>
        /// Volatile, so a count changed on one thread is read fresh on another. The increments are
        /// still plain read-modify-write steps, not atomic ones.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// The finalizer passes false so that disposal skips other managed objects, which may
        /// already be finalized.
        /// </summary>
        ~IImageDocument()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Suppressing finalization after explicit disposal stops the native release from running a
        /// second time from the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Two wrappers are equal when they wrap the same native address, even if they are
        /// different managed objects. Two nulls are equal, and null never equals a non-null
        /// wrapper.
        /// </summary>
        public static bool operator ==(IImageDocument obj1, IImageDocument obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;
            // When exactly one side is null the result is false. This check must run before either
            // __Instance is read.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IImageDocument obj1, IImageDocument obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Matches the == operator, so that dictionaries and sets built on Equals treat wrappers of
        /// one native object as one key.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var other = obj as IImageDocument;
            return other != null && other == this;
        }

        /// <summary>
        /// Hashes the native address, which keeps hashing in step with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Every property read goes to the native object again; nothing is cached. Two reads can
        /// differ if the image changes between them.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public bool IsInMemory
        {
            get
            {
                return GetIsInMemory();
            }
        }

        public bool IsModified
        {
            get
            {
                return GetIsModified();
            }
        }

        public ImageColorTypeEnum ImageColorType
        {
            get
            {
                return GetImageColorType();
            }
        }

        public bool ImageWasInverted
        {
            get
            {
                return GetImageWasInverted();
            }
        }

        public RotationTypeEnum ImageRotation
        {
            get
            {
                return GetImageRotation();
            }
        }

        public bool ImageWasMirrored
        {
            get
            {
                return GetImageWasMirrored();
            }
        }

        public bool IsSkewCorrected
        {
            get
            {
                return GetIsSkewCorrected();
            }
        }

        /// <summary>
        /// Reads the skew the native engine reports at the time of the call. After CorrectSkew
        /// runs, the value can differ from the one read before.
        /// </summary>
        public double SkewAngle
        {
            get
            {
                return GetSkewAngle();
            }
        }

        /// <summary>
        /// Comes back from the native side as a string; reading it again gives a fresh string each
        /// time.
        /// </summary>
        public string Path
        {
            get
            {
                return GetPath();
            }
        }

        public int Id
        {
            get
            {
                return GetId();
            }
        }

        /// <summary>
        /// Each read asks the native object again, so two reads can return different wrapper
        /// objects for the same image. Compare them with == rather than by reference.
        /// </summary>
        public IImage BlackWhiteImage
        {
            get
            {
                return GetBlackWhiteImage();
            }
        }

        public IImage GrayImage
        {
            get
            {
                return GetGrayImage();
            }
        }

        public IImage ColorImage
        {
            get
            {
                return GetColorImage();
            }
        }

        public IImage PreviewImage
        {
            get
            {
                return GetPreviewImage();
            }
        }

        public bool HasTextualContent
        {
            get
            {
                return GetHasTextualContent();
            }
        }

        public bool IsPhoto
        {
            get
            {
                return GetIsPhoto();
            }
        }

        /// <summary>
        /// Fetched from the native side on every read, like the other properties; the result is not
        /// stored here.
        /// </summary>
        public ICoordinatesConverter CoordinatesConverter
        {
            get
            {
                return GetCoordinatesConverter();
            }
        }

        public int SourceImageXResolution
        {
            get
            {
                return GetSourceImageXResolution();
            }
        }

        public int SourceImageYResolution
        {
            get
            {
                return GetSourceImageYResolution();
            }
        }

        public ImageFileFormatEnum SourceImageFileFormat
        {
            get
            {
                return GetSourceImageFileFormat();
            }
        }

        public string SourceImageScannerInfo
        {
            get
            {
                return GetSourceImageScannerInfo();
            }
        }

        public int SourceImageScanThreshold
        {
            get
            {
                return GetSourceImageScanThreshold();
            }
        }

        /// <summary>
        /// Returns parent instance of the <b>IEngine</b> interface.
        ///</summary>
        public abstract IEngine GetApplication();

        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Returns <b>True</b> if the image was loaded/scanned in memory with the temporary file,</para>
        /// <para><b>False</b> if the image was scanned or acquired into certain file or selected from the previously scanned or acquired in the Image
        /// Document Viewer.</para>
        ///</summary>
        /// <param unmanaged="VARIANT_BOOL Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> VARIANT_BOOL * Result: [out, retval] "True" if the image was loaded/scanned in memory with the temporary file. </para>
        /// </remarks>
        public abstract bool GetIsInMemory();

        /// <summary>
        /// Returns failure without writing the result flag. A native caller must check the return
        /// code before reading Result.
        /// </summary>
        private static int _GetIsInMemoryDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Returns <b>True</b> if the image was modified, <b>False</b> otherwise.</para>
        ///</summary>
        /// <param unmanaged="VARIANT_BOOL Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> VARIANT_BOOL * Result: [out, retval] "True" if the image was modified. </para>
        /// </remarks>
        public abstract bool GetIsModified();

        /// <summary>
        /// Same fixed failure as the other hooks; the result flag is left untouched.
        /// </summary>
        private static int _GetIsModifiedDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Represents the color type of the image.</para>
        ///</summary>
        /// <param unmanaged="ImageColorTypeEnum Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> ImageColorTypeEnum * Result: [out,retval] Color type of the image. </para>
        /// <para> <b>See also:</b> <see cref="ImageColorType">ImageColorType</see> property. </para>
        /// </remarks>
        public abstract ImageColorTypeEnum GetImageColorType();

        /// <summary>
        /// Fails without storing a colour type; the target of Result keeps whatever it held before.
        /// </summary>
        private static int _GetImageColorTypeDelegateHook(IntPtr __instance, ImageColorTypeEnum* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Returns <b>True</b> if image was inverted before.</para>
        ///</summary>
        /// <param unmanaged="VARIANT_BOOL Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> VARIANT_BOOL * Result: [out,retval] Is the image was inverted. </para>
        /// <para> <b>See also:</b> <see cref="ImageWasInverted">ImageWasInverted</see> property, <see cref="Transform{RotationTypeEnum,bool,bool}">Transform</see> method. </para>
        /// </remarks>
        public abstract bool GetImageWasInverted();

        /// <summary>
        /// Returns the shared failure code; nothing is written through Result.
        /// </summary>
        private static int _GetImageWasInvertedDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Shows how image was rotated before.</para>
        ///</summary>
        /// <param unmanaged="RotationTypeEnum Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> RotationTypeEnum * Result: [out,retval] Rotation type applied to the earlier took image. </para>
        /// <para> <b>See also:</b> <see cref="ImageRotation">ImageRotation</see> property, <see cref="Transform{RotationTypeEnum,bool,bool}">Transform</see> method. </para>
        /// <para> <b>Text-Based PDF Support</b> This member is supported for text-based PDF images. </para>
        /// </remarks>
        public abstract RotationTypeEnum GetImageRotation();

        /// <summary>
        /// Fails without storing a rotation value.
        /// </summary>
        private static int _GetImageRotationDelegateHook(IntPtr __instance, RotationTypeEnum* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Returns <b>True</b> if image was mirrored before.</para>
        ///</summary>
        /// <param unmanaged="VARIANT_BOOL Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> VARIANT_BOOL * Result: [out,retval] Is the image was mirrored. </para>
        /// <para> <b>See also:</b> <see cref="ImageWasMirrored">ImageWasMirrored</see> property, <see cref="Transform{RotationTypeEnum,bool,bool}">Transform</see> method. </para>
        /// </remarks>
        public abstract bool GetImageWasMirrored();

        /// <summary>
        /// Fails without writing the mirrored flag.
        /// </summary>
        private static int _GetImageWasMirroredDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Returns <b>True</b> if skew correction was applied to the image.</para>
        ///</summary>
        /// <param unmanaged="VARIANT_BOOL Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> VARIANT_BOOL * Result: [out, retval] Is skew correction was applied to the image. </para>
        /// <para> <b>See also:</b> <see cref="CorrectSkew{int}">CorrectSkew</see> method. </para>
        /// </remarks>
        public abstract bool GetIsSkewCorrected();

        /// <summary>
        /// Fails without writing the skew-corrected flag.
        /// </summary>
        private static int _GetIsSkewCorrectedDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Skew angle of the image.</para>
        ///</summary>
        /// <param unmanaged="double Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out, retval] </para>
        /// <para> double * Result: [out,retval] Returns skew angle of the image. </para>
        /// <para> <b>See also:</b> <see cref="CorrectSkew{int}">CorrectSkew</see> method. </para>
        /// </remarks>
        public abstract double GetSkewAngle();

        /// <summary>
        /// Fails and leaves the double behind Result unwritten.
        /// </summary>
        private static int _GetSkewAngleDelegateHook(IntPtr __instance, double* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Represents full path of the source file. The property is read-only.</para>
        ///</summary>
        /// <param unmanaged="BSTR Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> <a href="ms-help://MS.MSDNQTR.v90.en/automat/html/73ec90ab-9441-32ef-40db-bf468308b17c.htm">BSTR</a>* Result: [out, retval] Path to the image source </para>
        /// </remarks>
        public abstract string GetPath();

        /// <summary>
        /// The string is passed by reference but never assigned, so the caller's value stays as it
        /// was.
        /// </summary>
        private static int _GetPathDelegateHook(IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Return the image Id.</para>
        ///</summary>
        /// <param unmanaged="int Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> int * Result: [out]Image Id </para>
        /// </remarks>
        public abstract int GetId();

        /// <summary>
        /// Fails without writing the id.
        /// </summary>
        private static int _GetIdDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Represents the binary image of the acquired image.</para>
        ///</summary>
        /// <param unmanaged="IImage** Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> <a href="EngineRef~IImage.html">IImage</a> ** Result: [out,retval] Binarized image </para>
        /// </remarks>
        public abstract IImage GetBlackWhiteImage();

        /// <summary>
        /// Fails and returns no image pointer; the native caller's pointer stays as it was.
        /// </summary>
        private static int _GetBlackWhiteImageDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Represents the gray-scale image of the acquired image.</para>
        ///</summary>
        /// <param unmanaged="IImage** Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> <a href="EngineRef~IImage.html">IImage</a> ** Result: [out,retval] Image in gray scale </para>
        /// </remarks>
        public abstract IImage GetGrayImage();

        /// <summary>
        /// Fails without handing back an image.
        /// </summary>
        private static int _GetGrayImageDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Represents the color imageof the acquired image.</para>
        ///</summary>
        /// <param unmanaged="IImage * * Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> <a href="EngineRef~IImage.html">IImage</a> ** Result: The pointer to the <b>IImage</b>representing the color image. </para>
        /// </remarks>
        public abstract IImage GetColorImage();

        /// <summary>
        /// Fails without handing back an image.
        /// </summary>
        private static int _GetColorImageDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Represents the preview image of the acquired image.</para>
        ///</summary>
        /// <param unmanaged="IImage** Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> <a href="EngineRef~IImage.html">IImage</a> ** Result: [out,retval] The pointer to the preview image. </para>
        /// </remarks>
        public abstract IImage GetPreviewImage();

        /// <summary>
        /// Fails without handing back a preview image.
        /// </summary>
        private static int _GetPreviewImageDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Returns <b>True</b> if the current image contains textual information and <b>False</b> otherwise.</para>
        ///</summary>
        /// <param unmanaged="VARIANT_BOOL Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> VARIANT_BOOL * Result: [out,retval] If <b>True</b> then current image contains textual information, otherwise <b>False</b>. </para>
        /// </remarks>
        public abstract bool GetHasTextualContent();

        /// <summary>
        /// Fails without writing the flag.
        /// </summary>
        private static int _GetHasTextualContentDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Returns <b>True</b> if the current image represents digital photo and <b>False</b> otherwise.</para>
        ///</summary>
        /// <param unmanaged="VARIANT_BOOL Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> VARIANT_BOOL * Result: [out,retval] If <b>True</b> then current image represents digital photo, otherwise <b>False</b>. </para>
        /// </remarks>
        public abstract bool GetIsPhoto();

        /// <summary>
        /// Fails without writing the flag.
        /// </summary>
        private static int _GetIsPhotoDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        public abstract ICoordinatesConverter GetCoordinatesConverter();

        /// <summary>
        /// Fails without handing back a converter.
        /// </summary>
        private static int _GetCoordinatesConverterDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Changes the resolution of the image to the specified value. </para>
        ///</summary>
        /// <param unmanaged="int NewResolution"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> int NewResolution: [in] New resolution in DPIs </para>
        /// </remarks>
        public abstract void ChangeResolution(int NewResolution);

        /// <summary>
        /// Fails, and the resolution is not changed through this slot.
        /// </summary>
        private static int _ChangeResolutionDelegateHook(IntPtr __instance, int NewResolution)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Rotates image in one of the following direction: 90, 180, 270.</para>
        ///</summary>
        /// <param unmanaged="RotationTypeEnum Rotation"/>
        /// <param unmanaged="VARIANT_BOOL Mirror"/>
        /// <param unmanaged="VARIANT_BOOL Invert"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> RotationTypeEnum Rotation: [in] Rotation type to be applied to the image. </para>
        /// <para> VARIANT_BOOL Mirror: [in] Mirror </para>
        /// <para> VARIANT_BOOL Invert: [in] Invert </para>
        /// <para> <b>See also:</b> 
        /// <a HREF="../12.1/jExEngRef.html?IImageDocument~InvertColors_short.html">InvertColors</a>, 
        /// <a HREF="../12.1/jExEngRef.html?IImageDocument~MirrorImage_short.html">MirrorImage</a> 
        /// </para>
        /// </remarks>
        public abstract void Transform(RotationTypeEnum Rotation, bool Mirror, bool Invert);

        /// <summary>
        /// Native boolean arguments arrive here as 16-bit values. The hook ignores them and fails.
        /// </summary>
        private static int _TransformDelegateHook(IntPtr __instance, RotationTypeEnum Rotation, short Mirror, short Invert)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Applies modification described in the <b>IImageModification</b> to this image.</para>
        ///</summary>
        /// <param unmanaged="::IImageModification* Modification"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> IImageModification* Modification: [in] <b>Modification</b> to be applied to the image. </para>
        /// </remarks>
        public abstract void Modify(IImageModification Modification);

        /// <summary>
        /// Fails without applying the modification.
        /// </summary>
        private static int _ModifyDelegateHook(IntPtr __instance, IntPtr Modification)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Saves the current image to the image source file.</para>
        ///</summary>
        /// <remarks>
        /// <para><b>Text-Based PDF Support</b> This member is supported for text-based PDF images.</para>
        /// </remarks>
        public abstract void SaveModified();

        /// <summary>
        /// Fails; nothing is saved through this slot.
        /// </summary>
        private static int _SaveModifiedDelegateHook(IntPtr __instance)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Saves regions to separate image file, as the corresponding recognition result is a separate encoded file as well.</para>
        ///</summary>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> BSTR FolderName: [in] Name of the folder to save region images </para>
        /// <para> IRegion* Rects: [in] Regions to be saved </para>
        /// <para> PrepareImageMode* PrepareMode: [optional] Image preparation mode. Argument type: <a HREF="../12.1/jExEngRef.html?PrepareImageMode.html">PrepareImageMode</a>. Default argument: </para>
        /// </remarks>
        public abstract void SaveImageRegionTo(string FolderName, IRegion Rects, PrepareImageMode PrepareMode = null);

        /// <summary>
        /// Fails without saving any region.
        /// </summary>
        private static int _SaveImageRegionToDelegateHook(IntPtr __instance, string FolderName, IntPtr Rects, IntPtr PrepareMode)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Gets text color and background color for the given region.</para>
        ///</summary>
        /// <param unmanaged="int Left"/>
        /// <param unmanaged="int Top"/>
        /// <param unmanaged="int Right"/>
        /// <param unmanaged="int Bottom"/>
        /// <param unmanaged="int Flags"/>
        /// <param unmanaged="int * TextColor"/>
        /// <param unmanaged="int * BackgroundColor"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> <a href="ms-help://MS.MSDNQTR.v90.en/automat/html/f4fcead3-dc6f-9d25-fc1e-b7700a10de4f.htm">int</a> Left: [in] Left coordinate of the rectangular region to be recognized </para>
        /// <para> <a href="ms-help://MS.MSDNQTR.v90.en/automat/html/f4fcead3-dc6f-9d25-fc1e-b7700a10de4f.htm">int</a> Top: [in] Top coordinate of the rectangular region to be recognized </para>
        /// <para> <a href="ms-help://MS.MSDNQTR.v90.en/automat/html/f4fcead3-dc6f-9d25-fc1e-b7700a10de4f.htm">int</a> Right: [in] Right coordinate of the rectangular region to be recognized </para>
        /// <para> <a href="ms-help://MS.MSDNQTR.v90.en/automat/html/f4fcead3-dc6f-9d25-fc1e-b7700a10de4f.htm">int</a> Bottom: [in] Bottom coordinate of the rectangular region to be recognized </para>
        /// <para> <a href="ms-help://MS.MSDNQTR.v90.en/automat/html/f4fcead3-dc6f-9d25-fc1e-b7700a10de4f.htm">int</a> Flags: [in] Flags specifying the algorithm to be used for background and text color detection. The following values are supported: <ul><li>BG_COLOR_DEFAULT = 0
        /// </li><li>BG_COLOR_AVERAGE = 0x1. Engine should used border pixels to detect the most probable background color.
        /// </li><li>BG_COLOR_PIXELS = 0x2 Engine should use content pixels to detect the most probable background color.</li></ul></para>
        /// <para> <a href="ms-help://MS.MSDNQTR.v90.en/automat/html/f4fcead3-dc6f-9d25-fc1e-b7700a10de4f.htm">int</a> * TextColor: [out] The detected text color </para>
        /// <para> <a href="ms-help://MS.MSDNQTR.v90.en/automat/html/f4fcead3-dc6f-9d25-fc1e-b7700a10de4f.htm">int</a> * BackgroundColor: [out] The detected background color </para>
        /// </remarks>
        public abstract void GetTextBackgroundColor(int Left, int Top, int Right, int Bottom, int Flags, ref int TextColor, ref int BackgroundColor);

        /// <summary>
        /// Fails and leaves both colour outputs untouched. Callers reading them after a failure get
        /// their own earlier values.
        /// </summary>
        private static int _GetTextBackgroundColorDelegateHook(IntPtr __instance, int Left, int Top, int Right, int Bottom, int Flags, int* TextColor, int* BackgroundColor)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Sets the skew correction mode. Possible values are: skCorrectSkewSimple -- correct skew with precision of 0.1, skCorrectSkewFine
        /// -- correct skew with precision of 0.01, skCorrectSkewNormal -- normal skew correction (if the image is already corrected -- do
        /// nothing), skCorrectSkewForce -- force skew correction (recorrect the image).</para>
        ///</summary>
        /// <param unmanaged="int CorrectSkewFlags"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> int CorrectSkewFlags: [in] Skew correction mode </para>
        /// </remarks>
        public abstract void CorrectSkew(int CorrectSkewFlags);

        /// <summary>
        /// Fails without correcting skew, whatever flags are passed.
        /// </summary>
        private static int _CorrectSkewDelegateHook(IntPtr __instance, int CorrectSkewFlags)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Saves the current image to the specified folder.</para>
        ///</summary>
        /// <param unmanaged="BSTR FolderName"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> <a href="ms-help://MS.MSDNQTR.v90.en/automat/html/73ec90ab-9441-32ef-40db-bf468308b17c.htm">BSTR</a> FolderName: [in] Path to the save folder </para>
        /// </remarks>
        public abstract void SaveTo(string FolderName);

        /// <summary>
        /// Fails; nothing is written to the folder.
        /// </summary>
        private static int _SaveToDelegateHook(IntPtr __instance, string FolderName)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Save current image to the stream object in memory.</para>
        ///</summary>
        /// <param unmanaged="IHandle** Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> IHandle ** Result: [out,retval] Instance of the <b>IHandle</b> interface which represents the stream in the memory </para>
        /// <para> <b>See also:</b> <a href="EngineRef~ENG_SAVETOMEMORY.html">ENG_SAVETOMEMORY</a>, <a href="EngineRef~ENG_SAVEPAGETOMEMORY.html">ENG_SAVEPAGETOMEMORY</a> 
        /// </para>
        /// </remarks>
        public abstract IHandle SaveToMemory();

        /// <summary>
        /// Fails without creating a handle.
        /// </summary>
        private static int _SaveToMemoryDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Saves current image to the specified file.</para>
        ///</summary>
        /// <param unmanaged="BSTR FileName"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> BSTR FileName: [in] Path to the save file </para>
        /// </remarks>
        public abstract void SaveToFile(string FileName);

        /// <summary>
        /// Fails; no file is written.
        /// </summary>
        private static int _SaveToFileDelegateHook(IntPtr __instance, string FileName)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Removes all color objects with the specified color from the selected region. Has different behavior on black&white and color images.
        /// You can choose one color from: </para>
        ///</summary>
        /// <param unmanaged="IRegion* Region"/>
        /// <param unmanaged="ObjectsColorEnum Color"/>
        /// <param unmanaged="ObjectsTypeEnum Mode"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> IRegion* Region: [in] Region at which the process should be executed </para>
        /// <para> ObjectsColorEnum Color: [in] Color to remove. Argument type: <a HREF="../12.1/jCREngRef.html?ObjectsColorEnum.html">ObjectsColorEnum</a> . Default argument: ORC_COLOR_AT_LEAST_ONE_COLORED. </para>
        /// <para> ObjectsTypeEnum Mode: [in] Warning! Currently not used, always assuming TYPE_ALL value. Argument type: <a HREF="../12.1/jCREngRef.html?ObjectsTypeEnum.html">ObjectsTypeEnum</a> . Default argument: TYPE_ALL. </para>
        /// </remarks>
        public abstract void RemoveColorObjects(IRegion Region, ObjectsColorEnum Color, ObjectsTypeEnum Mode);

        /// <summary>
        /// Fails without removing any objects.
        /// </summary>
        private static int _RemoveColorObjectsDelegateHook(IntPtr __instance, IntPtr Region, ObjectsColorEnum Color, ObjectsTypeEnum Mode)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Removes motion blur from the specified image. On a black&white images motion blur can be detected by analyzing separate words and
        /// elements containing words. Because of the nature of this algorithm on full scan region automatic method is deactivated by default. Manual
        /// remove motion blur method can be used to remove the motion blur effect manually:</para>
        ///</summary>
        /// <param unmanaged="IRegion* Region"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> IRegion* Region: [in] Region at which the process should be executed </para>
        /// </remarks>
        public abstract void RemoveMotionBlur(IRegion Region = null);

        /// <summary>
        /// Fails without changing the image.
        /// </summary>
        private static int _RemoveMotionBlurDelegateHook(IntPtr __instance, IntPtr Region)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Applies morphological filter noise removal of different degree of smoothness, that is useful for reducing scanning antialiasing
        /// artifacts.</para>
        ///</summary>
        /// <param unmanaged="IRegion* Region"/>
        /// <param unmanaged="int AreaSize"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> IRegion* Region: [in] Region at which the process should be executed </para>
        /// <para> int AreaSize: [in] Area size </para>
        /// </remarks>
        public abstract void SmoothImage(IRegion Region = null, int AreaSize = 3);

        /// <summary>
        /// Fails whatever area size is passed.
        /// </summary>
        private static int _SmoothImageDelegateHook(IntPtr __instance, IntPtr Region, int AreaSize)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Applies fuzzy logic based brightness equalization algorithm to gray scale image.</para>
        ///</summary>
        /// <param unmanaged="VARIANT_BOOL HasWhiteBackground"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> BOOL HasWhiteBackground: [in] Is the background of the current image must be white </para>
        /// </remarks>
        public abstract void EqualizeBrightness(bool HasWhiteBackground);

        /// <summary>
        /// Fails; the 16-bit flag is ignored.
        /// </summary>
        private static int _EqualizeBrightnessDelegateHook(IntPtr __instance, short HasWhiteBackground)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Converts read image to black-white image.</para>
        ///</summary>
        /// <param unmanaged="DitheringMethodEnum Method"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> DitheringMethodEnum Method: [in] Dithering method to be used </para>
        /// </remarks>
        public abstract void DitherImage(DitheringMethodEnum Method);

        /// <summary>
        /// Fails without converting the image.
        /// </summary>
        private static int _DitherImageDelegateHook(IntPtr __instance, DitheringMethodEnum Method)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Removes noise (non-text objects) from of a black-and-white image. Corrects the results of binarization by suppressing undesirable
        /// objects. </para>
        ///</summary>
        /// <param unmanaged="NoiseModelEnum NoiseModel"/>
        /// <param unmanaged="VARIANT_BOOL HasLargeCharacters"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> NoiseModelEnum NoiseModel: [in] Model to be used in noise removal algorithm. Argument type: <a HREF="../12.1/jCREngRef.html?NoiseModelEnum.html">NoiseModelEnum</a> . Default argument: NOISE_MODEL_DEFAULT. </para>
        /// <para> VARIANT_BOOL HasLargeCharacters: [in] If image has large out-of-line noise </para>
        /// <para> <b>Text-Based PDF Support</b> This member is supported for text-based PDF images. </para>
        /// </remarks>
        public abstract void RemoveNoise(NoiseModelEnum NoiseModel, bool HasLargeCharacters);

        /// <summary>
        /// Fails without removing any noise.
        /// </summary>
        private static int _RemoveNoiseDelegateHook(IntPtr __instance, NoiseModelEnum NoiseModel, short HasLargeCharacters)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Applies method for enhancing local contrast for gray scale images.</para>
        ///</summary>
        public abstract void EnhanceLocalContrast();

        /// <summary>
        /// Fails without changing the image.
        /// </summary>
        private static int _EnhanceLocalContrastDelegateHook(IntPtr __instance)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Returns the X resolution of the source image, in dpi.</para>
        ///</summary>
        /// <param unmanaged="int * Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> int * Result: [out,retval] Horizontal resolution of the source image in dpi </para>
        /// <para> <b>See also:</b> <see cref="SourceImageXResolution">SourceImageXResolution</see> property. </para>
        /// </remarks>
        public abstract int GetSourceImageXResolution();

        /// <summary>
        /// Fails without writing the resolution.
        /// </summary>
        private static int _GetSourceImageXResolutionDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Returns the Y resolution of the source image, in dpi.</para>
        ///</summary>
        /// <param unmanaged="int * Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> int * Result: [out,retval] Vertical resolution of the source image in dpi </para>
        /// <para> <b>See also:</b> <see cref="SourceImageYResolution">SourceImageYResolution</see> property. </para>
        /// </remarks>
        public abstract int GetSourceImageYResolution();

        /// <summary>
        /// Fails without writing the resolution.
        /// </summary>
        private static int _GetSourceImageYResolutionDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Gets file format of the source image.</para>
        ///</summary>
        /// <param unmanaged="ImageFileFormatEnum * Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> ImageFileFormatEnum * Result: [out,retval] File format of the source image </para>
        /// </remarks>
        public abstract ImageFileFormatEnum GetSourceImageFileFormat();

        /// <summary>
        /// Fails without writing a format value.
        /// </summary>
        private static int _GetSourceImageFileFormatDelegateHook(IntPtr __instance, ImageFileFormatEnum* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Gets information about scanner used to scan the source image.</para>
        ///</summary>
        /// <param unmanaged="BSTR * Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> <a href="ms-help://MS.MSDNQTR.v90.en/automat/html/73ec90ab-9441-32ef-40db-bf468308b17c.htm">BSTR</a> * Result: [out,retval] Information about scanner </para>
        /// </remarks>
        public abstract string GetSourceImageScannerInfo();

        /// <summary>
        /// Fails and leaves the string as it was.
        /// </summary>
        private static int _GetSourceImageScannerInfoDelegateHook(IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Gets threshold used in binarization process while scanning the source image.</para>
        ///</summary>
        /// <param unmanaged="int * Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> int * Result: [out,retval] Scanning threshold </para>
        /// </remarks>
        public abstract int GetSourceImageScanThreshold();

        /// <summary>
        /// Fails without writing the threshold.
        /// </summary>
        private static int _GetSourceImageScanThresholdDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Separates the image into two, with one containing colored component only. It has different behavior on black&white and color images.
        /// For black&white images it removes colored objects with the specific hue values defined by ColorHues collection and shows objects with the
        /// color-only saturation component in the ColorLayer image. For color images it removes objects from the background, which have color
        /// components different from those described in the _BackgroundColor parameter and returns the background as the ColorLayer layer image.
        /// </para>
        ///</summary>
        /// <param unmanaged="::IIntsCollection* ColorHues"/>
        /// <param unmanaged="int BackgroundColor"/>
        /// <param unmanaged="::IImage** ColorLayer"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> IIntsCollection* ColorHues: [in] Array of unique Hues of colors that should be removed </para>
        /// <para> int BackgroundColor: [in] RGB color value of the background which should be removed from the image </para>
        /// <para> [out,retval] </para>
        /// <para> <a href="EngineRef~IImage.html">IImage</a> ** ColorLayer: [out,retval] Image with only colored objects </para>
        /// </remarks>
        public abstract IImage RemoveColorObjectsEx(IIntsCollection ColorHues, int BackgroundColor);

        /// <summary>
        /// Fails, and the ColorLayer output is never set.
        /// </summary>
        private static int _RemoveColorObjectsExDelegateHook(IntPtr __instance, IntPtr ColorHues, int BackgroundColor, IntPtr ColorLayer)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Removes noise while smoothing non-text regions of the image by applying Sigma filter.</para>
        ///</summary>
        /// <param unmanaged="int Radius"/>
        /// <param unmanaged="double Threshold"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> int Radius: [in] Radius </para>
        /// <para> double Threshold: [in] Threshold </para>
        /// </remarks>
        public abstract void ApplySigmaFilter(int Radius, double Threshold);

        /// <summary>
        /// Fails whatever radius and threshold are passed.
        /// </summary>
        private static int _ApplySigmaFilterDelegateHook(IntPtr __instance, int Radius, double Threshold)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Removes garbage from a black-and-white image. Optionally image region can be passed to limit the scope of garbage removal.</para>
        ///</summary>
        /// <param unmanaged="IRegion* Region"/>
        /// <param unmanaged="int GarbageSize"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [in] </para>
        /// <para> IRegion* Region: [in] Region at which the process should be executed </para>
        /// <para> int GarbageSize: [in] Garbage size </para>
        /// </remarks>
        public abstract void RemoveGarbage(IRegion Region = null, int GarbageSize = -1);

        /// <summary>
        /// Fails whatever size is passed, including the default of -1 used by the public method.
        /// </summary>
        private static int _RemoveGarbageDelegateHook(IntPtr __instance, IntPtr Region, int GarbageSize)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Determines bounding box coordinates of the latest scanned image from scanner done using Black Squares card.
        /// </para>
        ///</summary>
        /// <param unmanaged="IRegionsCollection** Result"/>
        /// <remarks>
        /// <para>Parameters:</para>
        /// <para> [out,retval] </para>
        /// <para> IRegionsCollection** Result: [out,retval] Collection of regions corresponding to the black squares </para>
        /// </remarks>
        public abstract IRegionsCollection FindBlackSquares();

        /// <summary>
        /// Fails without returning a collection.
        /// </summary>
        private static int _FindBlackSquaresDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Applies method for smoothing image background texture. This method is part of complex scanning image pre-processing workflow for
        /// scanning documents with structured background such as highly karat documents or drawings due to its grid structure background. Usually
        /// must be used before applying RemoveNoise method with NOISE_MODEL_KARAT model. Only possible to apply when image is opened in black&white
        /// mode. Method based on texture background structure analysis. </para>
        ///</summary>
        public abstract void SmoothTexture();

        /// <summary>
        /// Fails without changing the image.
        /// </summary>
        private static int _SmoothTextureDelegateHook(IntPtr __instance)
        {
            return -2147467263;
        }

        /// <summary>
        /// <para>Determines bounding box coordinates of the latest scanned image from scanner done using TWAIN or LEADTOOLS compatible scanner. This
        /// method is useful for large format A0/A1/A2/A3 scans with consumable limitations when needed to crop image to specified smaller ISO paper
        /// size such as A4/A5 or even business card. After calling this method one can obtain extracted image part from the whole image by calling
        /// corresponding extraction of the rectangle from black&white, gray or color image from automation engine. If it is needed to save objects
        /// and work on it in bitonal a mode this method can be used later to crop drawing to standard A4. </para>
        ///</summary>
        public abstract void CropImage();

        /// <summary>
        /// Fails without cropping.
        /// </summary>
        private static int _CropImageDelegateHook(IntPtr __instance)
        {
            return -2147467263;
        }
    }
}
