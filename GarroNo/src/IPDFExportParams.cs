using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary><para>Defines a set of PDF export parameters for converting PDF files
    /// to PDF files.</para>
    /// <para>To get a <c>IPDFExportParams</c> object, use the <see cref="IPDFDocument.CreateExportParams"/>
    /// method.</para></summary>
    public unsafe abstract partial class IPDFExportParams : IDisposable
    {
        #region Virtual table interop
        
        /// <summary>
        /// Byte offset applied to the native pointer when this wrapper represents a secondary base.
        /// </summary>
        private protected int __PointerAdjustment;
        /// <summary>
        /// Native vtables from before any managed table was installed.
        /// </summary>
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// Set only when this wrapper allocated the native object and is responsible for freeing
        /// it.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Static delegate fields keep each hook callable from native code for the life of the
        /// process.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_PDFExportScenarioEnumPtr _GetScenarioDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_PDFExportScenarioEnum _PutScenarioDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_PictureColorityModeEnumPtr _GetColorityDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_PictureColorityModeEnum _PutColorityDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetResolutionDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutResolutionDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_PDFResolutionTypeEnumPtr _GetResolutionTypeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_PDFResolutionTypeEnum _PutResolutionTypeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_PDFMRCModeEnumPtr _GetMRCModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_PDFMRCModeEnum _PutMRCModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_PDFExportModeEnumPtr _GetTextExportModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_PDFExportModeEnum _PutTextExportModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_PDFAComplianceModeEnumPtr _GetPDFAComplianceModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_PDFAComplianceModeEnum _PutPDFAComplianceModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        /// <summary>
        /// Path strings cross as char pointers, marshalled as ANSI per the hooks' LPStr attribute,
        /// so characters outside the ANSI code page may not survive the conversion.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        /// <summary>
        /// The memory handle crosses as a 64-bit integer instead of a pointer type.
        /// </summary>
        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetPDFFeaturesDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetPictureCompressionParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetCorrectColorDepthDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutCorrectColorDepthDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _SaveToXMLDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _LoadFromXMLDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetPDFPicturesDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _PutPDFPicturesDelegateInstance;

        /// <summary>
        /// A single managed vtable shared by all instances.
        /// </summary>
        private static void*[] __ManagedVTables;
        /// <summary>
        /// Native-callable thunks for the hooked slots.
        /// </summary>
        private static void*[] _Thunks;
        
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// A single vtable pointer at offset 0, giving an 8-byte struct.
            /// </summary>
            [FieldOffset(0)]
            public global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Runs the native default constructor in memory the caller supplies.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFExportParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Native copy constructor from _0 into __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFExportParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        /// <summary>
        /// Native address used as the identity for equality, hashing and the map key.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Wraps a pointer obtained from a normal native call.
        /// </summary>
        internal static IPDFExportParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPDFExportParamsInternal((void*) native, skipVTables);
        }

        /// <summary>
        /// Wraps a pointer received inside a hook; the trailing true records that origin.
        /// </summary>
        internal static IPDFExportParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPDFExportParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// One wrapper per native address, held weakly, so entries may point to wrappers that have
        /// already been collected.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr,
            WeakReference<IPDFExportParams>> NativeToManagedMap =
                new System.Collections.Concurrent.ConcurrentDictionary<IntPtr,
                    WeakReference<IPDFExportParams>>();


        /// <summary>
        /// Looks up or creates the wrapper for a native pointer. A zero pointer yields null, never
        /// a wrapper.
        /// </summary>
        internal static IPDFExportParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<IPDFExportParams> wr;
            // A dead weak target counts as a miss and leads to a new wrapper replacing the stale
            // entry.
            if (NativeToManagedMap.TryGetValue(native, out wr) && wr.TryGetTarget(out var result))
            {
                // References reached from hooks are handed back without increasing the count.
                if (!calledFromHook) result.__AddrefCallsCount++;
                return result;
            }
            
            // Concurrent misses can each build a wrapper; the last call to
            // __RegisterManagedInstance decides which one the map keeps.
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else 
                result = __CreateInstanceNoHook(native);
            // Every new wrapper starts counted once.
            result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPDFExportParams managed)
        {
            // Overwrites any earlier entry for the same address.
            NativeToManagedMap[native] = new WeakReference<IPDFExportParams>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            // Drops the entry under this wrapper's own __Instance.
            NativeToManagedMap.TryRemove(__Instance, out var wr);
        }

        /// <summary>
        /// Number of references handed out; the increments are not atomic despite volatile.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// Runs only when Dispose was skipped; false tells Dispose not to touch other managed
        /// objects.
        /// </summary>
        ~IPDFExportParams()
        {
            this.Dispose(disposing: false);
        }

        /// <index>Disposal</index>
        public void Dispose()
        {
            Dispose(disposing: true);
            // Prevents a second release by the finaliser after explicit disposal.
            GC.SuppressFinalize(this);
        }
        #endregion
        
        /// <summary>Gets the <see cref="IEngine"/> object representing the
        /// PDF engine.</summary>
        /// <remarks>Read-only.</remarks>
        public abstract IEngine GetApplication();
        
        /// <summary>Gets the initial preset of parameters that determines the behavior of
        /// a created file (in conjunction with the other parameters).</summary>
        public abstract PDFExportScenarioEnum GetScenario();
        /// <summary>
        /// The scenario is the base preset the other settings act on, so setting it may change how
        /// later values apply.
        /// </summary>
        public abstract void PutScenario(PDFExportScenarioEnum Value);
        
        /// <summary>Gets the type of images to be created in the exported PDF file.
        /// The default value is 'auto' (PCM_COLORITY_MODE_AUTO).
        /// </summary>
        public abstract PictureColorityModeEnum GetColority();
        public abstract void PutColority(PictureColorityModeEnum Value);
        
        /// <summary>Gets the resolution (dpi) of rendered images in the exported PDF file.
        /// This value is used only in case of scenarios that require rendering (for
        /// instance, 'rasterized PDF'). Valid range is [70..4800]. The default value is
        /// 100.</summary>
        public abstract int GetResolution();
        /// <summary>
        /// Per the property documentation, the valid range is 70 to 4800 dpi, and it applies only
        /// in scenarios that render pages.
        /// </summary>
        public abstract void PutResolution(int Value);
        
        /// <summary>Gets the type of resolution for rendered images in the exported PDF
        /// file.
        /// This value is used only in case of scenarios that require rendering (for
        /// instance, 'rasterized PDF'). The default value is 'auto' (PRT_AUTO).
        /// </summary>
        public abstract PDFResolutionTypeEnum GetResolutionType();
        /// <summary>
        /// Like Resolution, this matters only for rendering scenarios.
        /// </summary>
        public abstract void PutResolutionType(PDFResolutionTypeEnum Value);
        
        /// <summary>Gets the mode of the MRC compression in the exported PDF file. The
        /// default value is "No compression" (MRCM_NO).</summary>
        public abstract PDFMRCModeEnum GetMRCMode();
        public abstract void PutMRCMode(PDFMRCModeEnum Value);
        
        /// <summary>Gets the mode of text conversion in the exported PDF file. The
        /// default value is 'auto' (or 'hybrid'): the converter will try both modes
        /// (editable and non editable) and select the best result.</summary>
        public abstract PDFExportModeEnum GetTextExportMode();
        /// <summary>
        /// The default tries both editable and non-editable text and keeps the better result.
        /// </summary>
        public abstract void PutTextExportMode(PDFExportModeEnum Value);
        
        /// <summary>Gets or sets the PDF/A compliance modes.</summary>
        public abstract PDFAComplianceModeEnum GetPDFAComplianceMode();
        /// <summary>
        /// Per its documentation, this is a read-write setting.
        /// </summary>
        public abstract void PutPDFAComplianceMode(PDFAComplianceModeEnum Value);
         /// <summary>Copies all parameters from a different <see cref="PDFExportParams"/>.</summary>
        /// <param name="From">The source <see cref="PDFExportParams"/>.</param>
        public abstract void CopyFrom(PDFExportParams From);
        
        /// <summary>Saves the parameters to a text file.</summary>
        /// <param name="Path">The file name and path.</param>
        public abstract void SaveToFile(string Path);
        
        /// <summary>Loads the set of parameters from a text file.</summary>
        /// <param name="Path">The file name and path.</param>
        public abstract void LoadFromFile(string Path);
        
        /// <summary>Saves the parameters to a memory block.</summary>
        /// <returns>The <see cref="Handle"/> with the memory block.</returns>
        public abstract IHandle SaveToMemory();
        
        /// <summary>Loads the set of parameters from a memory block.</summary>
        /// <param name="HGlobal">The memory handle.</param>
        public abstract void LoadFromMemory(Int64 HGlobal);
        
        /// <summary>Gets a subset of parameters related to modification of the resulting
        /// document.</summary>
        /// <remarks>Read-only.</remarks>
        public abstract PDFExportFeatures GetPDFFeatures();
        
        /// <summary>Gets a subset of parameters related to compression of exported
        /// bitmaps.</summary>
        /// <remarks>Read-only.</remarks>
        public abstract PDFPictureCompressionParams GetPictureCompressionParams();
        
        /// <summary>Gets a flag indicating if the embedded color profiles should be used
        /// during the color conversions or not. The default value is FALSE.</summary>
        public abstract bool GetCorrectColorDepth();
        /// <summary>
        /// Crosses to native code as a 16-bit value; defaults to false.
        /// </summary>
        public abstract void PutCorrectColorDepth(bool Value);
        
        /// <summary>Saves the parameters to a XML file, using USPTO PAIR format.</summary>
        /// <param name="Path">The file name and path.</param>
        public abstract void SaveToXML(string Path);
        
        /// <summary>Loads parameters from a XML file, using USPTO PAIR format.</summary>
        /// <param name="Path">The file name and path.</param>
        public abstract void LoadFromXML(string Path);
        
        /// <summary>Gets a list of images to be inserted into the exported PDF file. This
        /// is a read-write property.</summary>
        /// <remarks>See <em>Master pages</em> for more information.</remarks>
        public abstract IPDFPictures GetPDFPictures();
        /// <summary>
        /// Replaces the whole picture list object rather than editing its entries.
        /// </summary>
        public abstract void PutPDFPictures(IPDFPictures Value);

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

        /// <summary>Gets the initial preset of parameters that determines the behavior of
        /// a created file (in conjunction with the other parameters).</summary>
        /// <value>The conversion preset to use.</value>
        public PDFExportScenarioEnum Scenario
        {
            get
            {
                return GetScenario();
            }
            set
            {
                PutScenario(value);
            }
        }

        /// <summary>Gets the type of images to be created in the exported PDF file.
        /// The default value is 'auto' (PCM_COLORITY_MODE_AUTO).
        /// </summary>
        /// <value>The type of images to be created in the exported PDF file.</value>
        public PictureColorityModeEnum Colority
        {
            get
            {
                return GetColority();
            }
            set
            {
                PutColority(value);
            }
        }

        /// <summary>Gets the resolution (dpi) of rendered images in the exported PDF file.
        /// This value is used only in case of scenarios that require rendering (for
        /// instance, 'rasterized PDF'). Valid range is [70..4800]. The default value is
        /// 100.</summary>
        /// <value>The resolution (dpi) of rendered images.</value>
        public int Resolution
        {
            get
            {
                return GetResolution();
            }
            set
            {
                PutResolution(value);
            }
        }

        /// <summary>Gets the type of resolution for rendered images in the exported PDF
        /// file.
        /// This value is used only in case of scenarios that require rendering (for
        /// instance, 'rasterized PDF'). The default value is 'auto' (PRT_AUTO).
        /// </summary>
        /// <value>The type of resolution for rendered images.</value>
        public PDFResolutionTypeEnum ResolutionType
        {
            get
            {
                return GetResolutionType();
            }
            set
            {
                PutResolutionType(value);
            }
        }

        /// <summary>Gets the mode of the MRC compression in the exported PDF file. The
        /// default value is "No compression" (MRCM_NO).</summary>
        /// <value>The mode of the MRC compression.</value>
        public PDFMRCModeEnum MRCMode
        {
            get
            {
                return GetMRCMode();
            }
            set
            {
                PutMRCMode(value);
            }
        }

        /// <summary>Gets the mode of text conversion in the exported PDF file. The
        /// default value is 'auto' (or 'hybrid'): the converter will try both modes
        /// (editable and non editable) and select the best result.</summary>
        /// <value>The mode of text conversion in the exported PDF file.</value>
        public PDFExportModeEnum TextExportMode
        {
            get
            {
                return GetTextExportMode();
            }
            set
            {
                PutTextExportMode(value);
            }
        }

        /// <summary>Gets or sets the PDF/A compliance modes.</summary>
        /// <value>The PDF/A compliance modes.</value>
        public PDFAComplianceModeEnum PDFAComplianceMode
        {
            get
            {
                return GetPDFAComplianceMode();
            }
            set
            {
                PutPDFAComplianceMode(value);
            }
        }

        /// <summary>Gets a subset of parameters related to modification of the resulting
        /// document.</summary>
        /// <remarks>Read-only.</remarks>
        /// <value>The <see cref="PDFExportFeatures"/>.</value>
        public PDFExportFeatures PDFFeatures
        {
            get
            {
                return GetPDFFeatures();
            }
        }

        /// <summary>Gets a subset of parameters related to compression of exported
        /// bitmaps.</summary>
        /// <remarks>Read-only.</remarks>
        /// <value>The <see cref="PDFPictureCompressionParams"/>.</value>
        public PDFPictureCompressionParams PictureCompressionParams
        {
            get
            {
                return GetPictureCompressionParams();
            }
        }

        /// <summary>Gets a flag indicating if the embedded color profiles should be used
        /// during the color conversions or not. The default value is FALSE.</summary>
        /// <value>If the embedded color profiles should be used.</value>
        public bool CorrectColorDepth
        {
            get
            {
                return GetCorrectColorDepth();
            }
            set
            {
                PutCorrectColorDepth(value);
            }
        }

        /// <summary>Gets a list of images to be inserted into the exported PDF file. This
        /// is a read-write property.</summary>
        /// <remarks>See <em>Master pages</em> for more information.</remarks>
        /// <value>A list of images to be inserted into the exported PDF file.</value>
        public IPDFPictures PDFPictures
        {
            get
            {
                return GetPDFPictures();
            }
            set
            {
                PutPDFPictures(value);
            }
        }
        #endregion

        /// <summary>
        /// Default hooks for every native slot. Each returns the same high-bit constant, a failure
        /// HRESULT in COM terms, and leaves any output untouched.
        /// </summary>
        private static int _GetApplicationDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetScenarioDelegateHook(
            IntPtr __instance, GarroNo.PDFExportScenarioEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutScenarioDelegateHook(
            IntPtr __instance, GarroNo.PDFExportScenarioEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetColorityDelegateHook(
            IntPtr __instance, GarroNo.PictureColorityModeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutColorityDelegateHook(
            IntPtr __instance, GarroNo.PictureColorityModeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetResolutionDelegateHook(
            IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutResolutionDelegateHook(
            IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetResolutionTypeDelegateHook(
            IntPtr __instance, GarroNo.PDFResolutionTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutResolutionTypeDelegateHook(
            IntPtr __instance, GarroNo.PDFResolutionTypeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetMRCModeDelegateHook(
            IntPtr __instance, GarroNo.PDFMRCModeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutMRCModeDelegateHook(
            IntPtr __instance, GarroNo.PDFMRCModeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetTextExportModeDelegateHook(
            IntPtr __instance, GarroNo.PDFExportModeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutTextExportModeDelegateHook(
            IntPtr __instance, GarroNo.PDFExportModeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetPDFAComplianceModeDelegateHook(
            IntPtr __instance, GarroNo.PDFAComplianceModeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutPDFAComplianceModeDelegateHook(
            IntPtr __instance, GarroNo.PDFAComplianceModeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _CopyFromDelegateHook(
            IntPtr __instance, IntPtr From)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// The path is marshalled as an ANSI string for the native side.
        /// </summary>
        private static int _SaveToFileDelegateHook(
            IntPtr __instance, [MarshalAs(UnmanagedType.LPStr)]string Path)
        {
            return unchecked((int)0x80004001);
        }

        private static int _LoadFromFileDelegateHook(
            IntPtr __instance, [MarshalAs(UnmanagedType.LPStr)]string Path)
        {
            return unchecked((int)0x80004001);
        }

        private static int _SaveToMemoryDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// The memory handle arrives as a plain 64-bit integer.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(
            IntPtr __instance, Int64 HGlobal)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetPDFFeaturesDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetPictureCompressionParamsDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetCorrectColorDepthDelegateHook(
            IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutCorrectColorDepthDelegateHook(
            IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _SaveToXMLDelegateHook(
            IntPtr __instance, [MarshalAs(UnmanagedType.LPStr)]string Path)
        {
            return unchecked((int)0x80004001);
        }

        private static int _LoadFromXMLDelegateHook(
            IntPtr __instance, [MarshalAs(UnmanagedType.LPStr)]string Path)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetPDFPicturesDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutPDFPicturesDelegateHook(
            IntPtr __instance, IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Equality means wrapping the same native address; two nulls are equal.
        /// </summary>
        public static bool operator==(IPDFExportParams obj1, IPDFExportParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            }
            // Exactly one operand is null, so the result is false before any dereference.
            if (obj1 is null != obj2 is null) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IPDFExportParams obj1, IPDFExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Null or a different type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) {
                return false;
            }
            var comparing = obj as IPDFExportParams;
            if (comparing == null) {
                return false;
            }
            return this == comparing;
        }

        /// <summary>
        /// Uses the native address so the hash agrees with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
