using System;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using System.Security;
namespace GarroNo
{
    /// <summary>
    /// <para>Represents Barcode Parameters. This object is used as an input argument for the IGarroNo.DocumentAnalysis.RecognizeImageForBarcodes method.
    /// </para>
    /// </summary>
    /// <remarks>
    /// </remarks>
    public abstract unsafe partial class IBarcodeParams : IDisposable
    {
        /// <summary>
        /// Mirrors the native object layout: a single vtable pointer at offset zero, so the size of
        /// 8 assumes a 64-bit process where a pointer is 8 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {

            /// <summary>
            /// The only field, read as the start of the native interface; any field added before it
            /// would shift the vtable pointer and break every call through it.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            /// <summary>
            /// The entry point is the exported C++ mangled name of the default constructor and must
            /// match the native library symbol exactly, or binding fails when the method is first
            /// called.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBarcodeParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            /// <summary>
            /// Copy constructor export; the second argument is the native source object whose state
            /// is copied into the memory at the first argument.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBarcodeParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);

        }

        /// <summary>
        /// Native address this wrapper stands for; equality, hashing and the cache key all use this
        /// value, so it must not change while the wrapper is in the cache.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Process-wide cache from native address to wrapper. Weak references let an unused wrapper
        /// be collected, so a lookup can find a key whose target is gone and must then build a new
        /// wrapper.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBarcodeParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBarcodeParams>>();

        /// <summary>
        /// Wraps an existing native pointer without touching the cache or the reference count;
        /// callers that want reuse go through __GetOrCreateInstance instead.
        /// </summary>
        internal static IBarcodeParams __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IBarcodeParamsInternal(native.ToPointer(), skipVTables, false);
        }

        /// <summary>
        /// Same as the no-hook factory but passes true as the last constructor argument, marking
        /// the wrapper as created on a call coming from native code.
        /// </summary>
        internal static IBarcodeParams __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IBarcodeParamsInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Returns the one cached wrapper for a native address, or builds and registers one. A zero
        /// pointer yields null rather than a wrapper, so callers must check for null.
        /// </summary>
        internal static IBarcodeParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<IBarcodeParams> managed;
            IBarcodeParams result;
            // Both checks are needed: the key can outlive its wrapper once the weak target is
            // collected, and that case falls through to creating a fresh wrapper.
            if (NativeToManagedMap.TryGetValue(native, out managed) && managed.TryGetTarget(out result))
            {
                // A reuse from a hook call does not add to the count; every other reuse does, so
                // repeated lookups of the same pointer raise the count by one each time.
                if (!calledFromHook)
                    result.__AddrefCallsCount += 1;
                return result;
            }
            // Between the failed lookup and the registration below another thread can build its
            // own wrapper for the same pointer; the later indexer write replaces the earlier
            // entry.
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);
            // A new wrapper always starts with a count of one, whether or not it came from a hook.
            result.__AddrefCallsCount += 1;
            // Registration comes after creation, so a wrapper is in the cache only once fully
            // built.
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IBarcodeParams managed)
        {
            // The indexer overwrites any existing entry for this address, including one whose weak
            // target is still alive.
            NativeToManagedMap[native] = new WeakReference<IBarcodeParams>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IBarcodeParams> managed;
            // The entry is removed by this wrapper's own __Instance, not by the argument passed
            // in.
            NativeToManagedMap.TryRemove(__Instance, out managed);
        }

        /// <summary>
        /// Byte offset between the native pointer given to the wrapper and the address it stores,
        /// kept for the subclass that sets it.
        /// </summary>
        private protected int __PointerAdjustment;

        /// <summary>
        /// Native vtables as they were before any replacement, kept by the subclass so the
        /// originals can be put back.
        /// </summary>
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// True when this wrapper is responsible for freeing the native object on dispose.
        /// </summary>
        private protected bool __ownsNativeInstance;


        /// <summary>
        /// Volatile gives visibility across threads, but the += updates in __GetOrCreateInstance
        /// are read-modify-write and not atomic, so two concurrent lookups can each read the same
        /// starting value.
        /// </summary>
        protected volatile uint __AddrefCallsCount;


        /// <summary>
        /// The finalizer passes false, so the dispose path must not touch other managed objects,
        /// which may already be finalized.
        /// </summary>
        ~IBarcodeParams()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Standard dispose pattern: release with disposing true, then skip the finalizer so the
        /// release does not run twice.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// The value must be one of the engine barcode type constants; the wrapper passes it
        /// through unchecked.
        /// </summary>
        public int Type
        {
            get
            {
                return getType();
            }

            set
            {
                PutType(value);
            }
        }

        /// <summary>
        /// Plain pass-through to the native getter and setter, with no range check on the managed
        /// side.
        /// </summary>
        public int Orientation
        {
            get
            {
                return GetOrientation();
            }

            set
            {
                PutOrientation(value);
            }
        }

        /// <summary>
        /// Crosses the native boundary as a 16-bit short, as the matching hook signatures show, not
        /// as a one-byte bool.
        /// </summary>
        public bool HasChecksum
        {
            get
            {
                return GetHasChecksum();
            }

            set
            {
                PutHasChecksum(value);
            }
        }

        public bool IsCode39WithoutAsterisk
        {
            get
            {
                return GetIsCode39WithoutAsterisk();
            }

            set
            {
                PutIsCode39WithoutAsterisk(value);
            }
        }

        /// <summary>
        /// Any CodePageEnum value, including one outside the declared members, is passed through
        /// unchanged.
        /// </summary>
        public GarroNo.CodePageEnum CodePage
        {
            get
            {
                return GetCodePage();
            }

            set
            {
                PutCodePage(value);
            }
        }

        public int SupplementType
        {
            get
            {
                return GetSupplementType();
            }

            set
            {
                PutSupplementType(value);
            }
        }

        public bool ContainsBinaryData
        {
            get
            {
                return GetContainsBinaryData();
            }

            set
            {
                PutContainsBinaryData(value);
            }
        }

        /// <summary>
        /// A double passed through unchecked; the native remarks list 0, 1 and 8 as the meaningful
        /// values.
        /// </summary>
        public double MinRatioToTextHeight
        {
            get
            {
                return GetMinRatioToTextHeight();
            }

            set
            {
                PutMinRatioToTextHeight(value);
            }
        }

        public bool EnableAdvancedExtractionMode
        {
            get
            {
                return GetEnableAdvancedExtractionMode();
            }

            set
            {
                PutEnableAdvancedExtractionMode(value);
            }
        }

        public bool EnableBarcodesCheck
        {
            get
            {
                return GetEnableBarcodesCheck();
            }

            set
            {
                PutEnableBarcodesCheck(value);
            }
        }

        /// <summary>
        /// <para>Represents the parent COM Application object.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is an IEngine object.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read-only.</para>
        /// </remarks>
        public abstract global::GarroNo.IEngine GetApplication();

        /// <summary>
        /// <para>Represents the barcode type.</para>
        /// </summary>
        /// <remarks>
        /// <para>This is a read/write property.</para>
        /// <para>The value of this property must correspond to one of the IGarroNo types (such as CRE_BT_CODE39).</para>
        /// <para>The following types are supported: Code 2/5 (Codabar); Code 2/5 (Interleaved), Code 2/5 (Standard), Code 39, Code 128, EAN 13, EAN 8, Extended Code 39, MSI, UPC A, UPC E, Data Matrix, BC7, PDF417, QR. Note that some algorithms have limitations within recognition algorithm.</para>
        /// <para>See also: BarcodeResult::Type</para>
        /// </remarks>
        public abstract int getType();

        /// <summary>
        /// Setter paired with getType; note the getter name starts with a lower-case g, unlike the
        /// other getters.
        /// </summary>
        public abstract void PutType(int Value);

        /// <summary>
        /// <para>[INTERNAL USE ONLY] Represents the barcode text orientation.</para>
        /// </summary>
        /// <remarks>
        /// <para>Read/write property.</para>
        /// </remarks>
        public abstract int GetOrientation();

        /// <summary>
        /// Setter paired with GetOrientation.
        /// </summary>
        public abstract void PutOrientation(int Value);

        /// <summary>
        /// <para>Allows copy the properties from another IBarcodeParams object to this IBarcodeParams instance.</para>
        /// </summary>
        /// <param name="From">
        /// <para>Provides the object of the BarcodeParams whose values will be copied into this IBarcodeParams instance.</para>
        /// </param>
        /// <remarks>
        /// </remarks>
        public abstract void CopyFrom(global::GarroNo.BarcodeParams From);

        /// <summary>
        /// <para>Allows save settings of the BarcodeParams instance to a registry <,Path>\<,ParameterName> as string.</para>
        /// </summary>
        /// <param name="Path">
        /// <para>Provides the path for saving settings.</para>
        /// </param>
        /// <remarks>
        /// <para>Registry paths, which use short front slash delimiters, for example: "MACHINE/SOFTWARE/CR Engine/9.0/BarcodeParams".</para>
        /// </remarks>
        public abstract void SaveToFile(string Path);

        /// <summary>
        /// <para>Allows initialize a registry with settings previously saved by calling IBarcodeParams::SaveToFile<.</para>
        /// </summary>
        /// <param name="Path">
        /// <para>Provides the path for loading settings.</para>
        /// </param>
        /// <remarks>
        /// </remarks>
        public abstract void LoadFromFile(string Path);

        /// <summary>
        /// <para>Allows save setings to a memory block.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is an IHandle object.</para>
        /// </returns>
        /// <remarks>
        /// </remarks>
        public abstract global::GarroNo.IHandle SaveToMemory();

        /// <summary>
        /// <para>Allows initialize a BarcodeParams object with a block of memory.</para>
        /// </summary>
        /// <param name="HGlobal">
        /// <para>Provides the memory block to initialize a BarcodeParams object settings.</para>
        /// </param>
        /// <remarks>
        /// </remarks>
        public abstract void LoadFromMemory(long HGlobal);

        /// <summary>
        /// <para>Needed only for 1D barcodes. If this property is True, the engine treats a calculated
        /// 1D barcode checksum as zero and returns the value as a part of the calculated barcode.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a bool value.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read/write property.</para>
        /// <para>See also: BarcodeResult::IsChecksumIncluded</para>
        /// </remarks>
        public abstract bool GetHasChecksum();

        /// <summary>
        /// Setter paired with GetHasChecksum.
        /// </summary>
        public abstract void PutHasChecksum(bool Value);

        /// <summary>
        /// <para>Represents whether a Code 39 barcode is recognized without the asterisks (*).</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a bool value.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read/Write property.</para>
        /// <para>When True, the IGarroNo.BarcodeParams.Type property is set to a value of CRE_BT_CODE39 or CRE_BT_EXTENDED_CODE39, and if the barcode text does not contain asterisks, the barcode is recognized as a Code39 or an Extended Code 39 barcode by the core recognition engine.</para>
        /// </remarks>
        public abstract bool GetIsCode39WithoutAsterisk();

        /// <summary>
        /// Setter paired with GetIsCode39WithoutAsterisk.
        /// </summary>
        public abstract void PutIsCode39WithoutAsterisk(bool Value);

        /// <summary>
        /// <para>Specifies whether a barcode consists of text data which uses a special code page or contains binary data.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a <see cref="global::GarroNo.CodePageEnum"/> object.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read/write property.</para>
        /// <para>Use this parameter to help recognize barcodes correctly.</para>
        /// </remarks>
        public abstract global::GarroNo.CodePageEnum GetCodePage();

        /// <summary>
        /// Setter paired with GetCodePage.
        /// </summary>
        public abstract void PutCodePage(global::GarroNo.CodePageEnum Value);

        /// <summary>
        /// <para>Defines whether to recognize barcodes without any supplements, only with 2-digit supplements, only with 5-digit supplements, or with both types of supplements. This property can be applied to barcode types which support supplements (EAN13 and UPC-A).</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is an integer value.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read/write property.</para>
        /// <para>This property is supported for EAN-13, UPC-A, EAN-8 and UPC-E barcode types.</para>
        /// <para>See also: BarcodeResult::HasSupplement, BarcodeResult::Supplement, BarcodeResult::SupplementType</para>
        /// </remarks>
        public abstract int GetSupplementType();

        /// <summary>
        /// Setter paired with GetSupplementType.
        /// </summary>
        public abstract void PutSupplementType(int Value);

        /// <summary>
        /// <para>When this property is True, the barcode consists of binary data (for example, images).</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a bool value.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read/write property.</para>
        /// <para>Use this parameter to help recognize barcodes correctly.</para>
        /// </remarks>
        public abstract bool GetContainsBinaryData();

        /// <summary>
        /// Setter paired with GetContainsBinaryData.
        /// </summary>
        public abstract void PutContainsBinaryData(bool Value);

        /// <summary>
        /// <para>Defines the minimal ratio of barcode height to barcode text height.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a double value.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read/Write property.</para>
        /// <para>Take the following values to set barcode recognition processing speed: 0 - use the default settings; 1 - maximum processing speed; 8 - maximum recognition quality.</para>
        /// </remarks>
        public abstract double GetMinRatioToTextHeight();

        /// <summary>
        /// Setter paired with GetMinRatioToTextHeight.
        /// </summary>
        public abstract void PutMinRatioToTextHeight(double Value);

        /// <summary>
        /// <para>Represents an advanced mode for processing poorly skewed or deformed barcodes.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a bool value.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read/write property.</para>
        /// <para>Take the following values to set barcode recognition processing speed: True - to use the advanced mode, which reduces proccessing speed, but may produce more accurate or consistent results for barcodes blurred, heavily skewed or deformed due to packing specifics; False - to use the normal mode.</para>
        /// </remarks>
        public abstract bool GetEnableAdvancedExtractionMode();

        /// <summary>
        /// Setter paired with GetEnableAdvancedExtractionMode.
        /// </summary>
        public abstract void PutEnableAdvancedExtractionMode(bool Value);

        /// <summary>
        /// <para>Enables barcode correctness checks by specific symbology rules and the rules of data encoding in barcodes.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a bool value.</para>
        /// </returns>
        /// <remarks>
        /// </remarks>
        public abstract bool GetEnableBarcodesCheck();

        /// <summary>
        /// Setter paired with GetEnableBarcodesCheck.
        /// </summary>
        public abstract void PutEnableBarcodesCheck(bool Value);
    }

    unsafe partial class IBarcodeParams
    {
        /// <summary>
        /// Every hook in this block returns the COM HRESULT E_NOTIMPL, 0x80004001, without reading
        /// its arguments, so native callers see "not implemented" for any call routed here.
        /// unchecked is needed because the constant exceeds int.MaxValue and would not compile as a
        /// plain int cast.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetTypeDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutTypeDelegateHook(IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetOrientationDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutOrientationDelegateHook(IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _CopyFromDelegateHook(IntPtr __instance, IntPtr From)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _SaveToFileDelegateHook(IntPtr __instance, string Path)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _LoadFromFileDelegateHook(IntPtr __instance, string Path)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _SaveToMemoryDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _LoadFromMemoryDelegateHook(IntPtr __instance, long HGlobal)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// The short pointer is the 16-bit boolean slot the native side expects; writing through a
        /// wider pointer would overrun it.
        /// </summary>
        private static int _GetHasChecksumDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutHasChecksumDelegateHook(IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetIsCode39WithoutAsteriskDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutIsCode39WithoutAsteriskDelegateHook(IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// The enum pointer must match the native enum size for the result to be written correctly.
        /// </summary>
        private static int _GetCodePageDelegateHook(IntPtr __instance, GarroNo.CodePageEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutCodePageDelegateHook(IntPtr __instance, GarroNo.CodePageEnum Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetSupplementTypeDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutSupplementTypeDelegateHook(IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetContainsBinaryDataDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutContainsBinaryDataDelegateHook(IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetMinRatioToTextHeightDelegateHook(IntPtr __instance, double* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutMinRatioToTextHeightDelegateHook(IntPtr __instance, double Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetEnableAdvancedExtractionModeDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutEnableAdvancedExtractionModeDelegateHook(IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetEnableBarcodesCheckDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutEnableBarcodesCheckDelegateHook(IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }
    }

    unsafe partial class IBarcodeParams
    {
        /// <summary>
        /// Static delegate fields keep the marshalled delegates reachable, so function pointers
        /// handed to native code are not collected while still in use.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetTypeDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutTypeDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetOrientationDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutOrientationDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;

        private static Delegates.Func_int_IntPtr_shortPtr _GetHasChecksumDelegateInstance;

        private static Delegates.Func_int_IntPtr_short _PutHasChecksumDelegateInstance;

        private static Delegates.Func_int_IntPtr_shortPtr _GetIsCode39WithoutAsteriskDelegateInstance;

        private static Delegates.Func_int_IntPtr_short _PutIsCode39WithoutAsteriskDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_CodePageEnumPtr _GetCodePageDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_CodePageEnum _PutCodePageDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetSupplementTypeDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutSupplementTypeDelegateInstance;

        private static Delegates.Func_int_IntPtr_shortPtr _GetContainsBinaryDataDelegateInstance;

        private static Delegates.Func_int_IntPtr_short _PutContainsBinaryDataDelegateInstance;

        private static Delegates.Func_int_IntPtr_doublePtr _GetMinRatioToTextHeightDelegateInstance;

        private static Delegates.Func_int_IntPtr_double _PutMinRatioToTextHeightDelegateInstance;

        private static Delegates.Func_int_IntPtr_shortPtr _GetEnableAdvancedExtractionModeDelegateInstance;

        private static Delegates.Func_int_IntPtr_short _PutEnableAdvancedExtractionModeDelegateInstance;

        private static Delegates.Func_int_IntPtr_shortPtr _GetEnableBarcodesCheckDelegateInstance;

        private static Delegates.Func_int_IntPtr_short _PutEnableBarcodesCheckDelegateInstance;

        /// <summary>
        /// Managed copies of the vtables shared by every instance of this type.
        /// </summary>
        private static void*[] __ManagedVTables;

        /// <summary>
        /// Native-callable entry points for the hooks, shared by all instances.
        /// </summary>
        private static void*[] _Thunks;

        /// <summary>
        /// Identity is the native address: two distinct wrappers over the same pointer compare
        /// equal, and two nulls are equal.
        /// </summary>
        public static bool operator ==(IBarcodeParams obj1, IBarcodeParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            // Exactly one side is null, so the pair differs; this also guards the dereference
            // below.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            // Compares addresses only, without calling into native code.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IBarcodeParams obj1, IBarcodeParams obj2)
        {
            // Defined through == so the two operators cannot disagree.
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A null argument or an object of another type is never equal; otherwise the result
        /// matches ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            var inst = obj as IBarcodeParams;
            // Uses the overloaded == above, so this compares native addresses and not references.
            return (inst != null) && inst == this;
        }

        /// <summary>
        /// Hashes the native address, consistent with Equals, so equal wrappers land in the same
        /// hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
