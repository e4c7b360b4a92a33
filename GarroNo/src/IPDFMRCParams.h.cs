using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The IPDFMRCParams class provides a set of members (properties and functions)
    /// to adjust the parameters of export to PDF with a multiple-component image (MRC).</para>
    /// </summary>
    public unsafe abstract partial class IPDFMRCParams : IDisposable
    {
        /// <summary>
        /// Offset applied to the native pointer when this wrapper views the object through a base
        /// other than its first; kept per instance so each wrapper can find its own object start.
        /// </summary>
        private protected int __PointerAdjustment;
        /// <summary>
        /// The vtable pointers the native object had before any managed table was swapped in, kept
        /// so native calls can still reach the original implementations.
        /// </summary>
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// True when this wrapper created the native object and is responsible for it; false when
        /// it only wraps an object that the engine handed out.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// One weak entry per native pointer keeps wrapper identity stable while the wrapper lives.
        /// An entry whose target has been collected stays until it is overwritten or removed.
        /// </summary>
        internal readonly static System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<IPDFMRCParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<IPDFMRCParams>>();

        /// <summary>
        /// The native object address. Equality and hashing use this value, not managed references.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// One 8-byte slot holding the IUnknown vtable pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Native default constructor, bound by its mangled C++ name.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFMRCParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Native copy constructor; it copies the second object into the storage at the first
            /// address.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFMRCParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>Creates an instance of IPDFMRCParams that does not trigger hooks.</summary>
        internal static IPDFMRCParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPDFMRCParamsInternal((void*) native, skipVTables, false);
        }

        /// <summary>Creates an instance of IPDFMRCParams that triggers hooks.</summary>
        internal static IPDFMRCParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPDFMRCParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// A zero pointer yields null. Otherwise a live registered wrapper is reused, or a new one
        /// is built and registered.
        /// </summary>
        internal static IPDFMRCParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            // The key may be present while its target has already been collected. In that case a
            // fresh wrapper is created and replaces the stale entry.
            if (NativeToManagedMap.TryGetValue(native, out System.WeakReference<IPDFMRCParams> target) && target.TryGetTarget(out IPDFMRCParams managed))
            {
                // Calls from hooks leave the count of a reused wrapper unchanged.
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }

            IPDFMRCParams result;
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);

            // A new wrapper starts at one regardless of where the call came from.
            result.__AddrefCallsCount += 1;
            // Two threads racing on the same new pointer can each build a wrapper, and the later
            // registration wins.
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, GarroNo.IPDFMRCParams @managed)
        {
            // Adds or replaces; any earlier weak reference for the pointer is dropped.
            NativeToManagedMap[native] = new System.WeakReference<IPDFMRCParams>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            System.WeakReference<IPDFMRCParams> target;
            NativeToManagedMap.TryRemove(__Instance, out target);
        }


        /// <summary>
        /// Volatile for visibility across threads. The increments that use it are not atomic.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// <para>Finalizes an instance of the IPDFMRCParams class.</para>
        /// </summary>
        ~IPDFMRCParams()
        {
            // Finalizer path with disposing false. Managed references may already be finalized by
            // the time this runs.
            Dispose(false);
        }

        /// <summary>
        /// <para>Releases all resource used by the IPDFMRCParams class.</para>
        /// </summary>
        public void Dispose()
        {
            // Release first, then stop the finalizer. If the release throws, the finalizer still
            // runs later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <para>Gets a reference to the parent application.</para>
        /// </summary>
        public GarroNo.IEngine Application
        {
            get
            {
                var ret = GetApplication();
                return ret;
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether the original (source) document background
        /// should be added to it.</para>
        /// </summary>
        public bool KeepBackground
        {
            get
            {
                var ret = GetKeepBackground();
                return ret;
            }

            set
            {
                PutKeepBackground(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets the desired background color.</para>
        /// </summary>
        public int BackgroundColor
        {
            get
            {
                var ret = GetBackgroundColor();
                return ret;
            }

            set
            {
                PutBackgroundColor(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets the background downsampling threshold in dots per inch (dpi).</para>
        /// </summary>
        public int BackgroundDownSampling
        {
            get
            {
                var ret = GetBackgroundDownSampling();
                return ret;
            }

            set
            {
                PutBackgroundDownSampling(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether the background download is used.</para>
        /// </summary>
        public bool MonochromeText
        {
            get
            {
                var ret = GetMonochromeText();
                return ret;
            }

            set
            {
                PutMonochromeText(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets the desired text color.</para>
        /// </summary>
        public int TextColor
        {
            get
            {
                var ret = GetTextColor();
                return ret;
            }

            set
            {
                PutTextColor(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a desired text color mask downsampling threshold.</para>
        /// </summary>
        public int ColorMaskDownSampling
        {
            get
            {
                var ret = GetColorMaskDownSampling();
                return ret;
            }

            set
            {
                PutColorMaskDownSampling(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether it is necessary to print images to
        /// background layers.</para>
        /// </summary>
        public GarroNo.ThreeStatePropertyValueEnum ProcessPicturesAsBackground
        {
            get
            {
                var ret = GetProcessPicturesAsBackground();
                return ret;
            }

            set
            {
                PutProcessPicturesAsBackground(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether the BW image is used as the text layer
        /// mask.</para>
        /// </summary>
        public bool UseBwImageAsTextMask
        {
            get
            {
                var ret = GetUseBwImageAsTextMask();
                return ret;
            }

            set
            {
                PutUseBwImageAsTextMask(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether it is necessary to mark PDF layers
        /// (content groups) in an output (MRC) file.</para>
        /// </summary>
        public bool AssignPdfLayersToMrcPlanes
        {
            get
            {
                var ret = GetAssignPdfLayersToMrcPlanes();
                return ret;
            }

            set
            {
                PutAssignPdfLayersToMrcPlanes(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether the MRC mode with multiple masks should
        /// be used.</para>
        /// </summary>
        public bool UseMultipleMasks
        {
            get
            {
                var ret = GetUseMultipleMasks();
                return ret;
            }

            set
            {
                PutUseMultipleMasks(value);
            }
        }

        /// <summary>
        /// Static delegate fields keep the callbacks reachable for as long as native code may call
        /// through them.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Default hook for this slot. It returns the COM HRESULT E_NOTIMPL, and every hook below
        /// does the same.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetKeepBackgroundDelegateInstance;

        private static unsafe int _GetKeepBackgroundDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutKeepBackgroundDelegateInstance;

        private static int _PutKeepBackgroundDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Colours and downsampling values cross the boundary as plain 32-bit integers, and the
        /// wrapper does no range checking on them.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetBackgroundColorDelegateInstance;

        private static unsafe int _GetBackgroundColorDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutBackgroundColorDelegateInstance;

        private static int _PutBackgroundColorDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetBackgroundDownSamplingDelegateInstance;

        private static unsafe int _GetBackgroundDownSamplingDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutBackgroundDownSamplingDelegateInstance;

        private static int _PutBackgroundDownSamplingDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetMonochromeTextDelegateInstance;

        private static unsafe int _GetMonochromeTextDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutMonochromeTextDelegateInstance;

        private static int _PutMonochromeTextDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetTextColorDelegateInstance;

        private static unsafe int _GetTextColorDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutTextColorDelegateInstance;

        private static int _PutTextColorDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetColorMaskDownSamplingDelegateInstance;

        private static unsafe int _GetColorMaskDownSamplingDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutColorMaskDownSamplingDelegateInstance;

        private static int _PutColorMaskDownSamplingDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetProcessPicturesAsBackgroundDelegateInstance;

        private static unsafe int _GetProcessPicturesAsBackgroundDelegateHook(global::System.IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutProcessPicturesAsBackgroundDelegateInstance;

        private static int _PutProcessPicturesAsBackgroundDelegateHook(global::System.IntPtr __instance, GarroNo.ThreeStatePropertyValueEnum Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetUseBwImageAsTextMaskDelegateInstance;

        private static unsafe int _GetUseBwImageAsTextMaskDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutUseBwImageAsTextMaskDelegateInstance;

        private static int _PutUseBwImageAsTextMaskDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetAssignPdfLayersToMrcPlanesDelegateInstance;

        private static unsafe int _GetAssignPdfLayersToMrcPlanesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutAssignPdfLayersToMrcPlanesDelegateInstance;

        private static int _PutAssignPdfLayersToMrcPlanesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetUseMultipleMasksDelegateInstance;

        private static unsafe int _GetUseMultipleMasksDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutUseMultipleMasksDelegateInstance;

        private static int _PutUseMultipleMasksDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Shared per type: the replacement vtables, and the native-callable thunks that fill them.
        /// </summary>
        static void*[] __ManagedVTables;
        static void*[] _Thunks;

        /// <summary>
        /// <para>Gets a reference to the parent application.</para>
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();

        /// <summary>
        /// <para>Gets a value that indicates whether the original (source) document background
        /// should be added to it.</para>
        /// </summary>
        public abstract bool GetKeepBackground();

        /// <summary>
        /// <para>Sets a value that indicates whether the original (source) document background
        /// should be added to it.</para>
        /// </summary>
        public abstract void PutKeepBackground(bool Value);

        /// <summary>
        /// <para>Gets the desired background color.</para>
        /// </summary>
        public abstract int GetBackgroundColor();

        /// <summary>
        /// <para>Sets the desired background color.</para>
        /// </summary>
        public abstract void PutBackgroundColor(int Value);

        /// <summary>
        /// <para>Gets the background downsampling threshold in dots per inch (dpi).</para>
        /// </summary>
        public abstract int GetBackgroundDownSampling();

        /// <summary>
        /// <para>Sets the background downsampling threshold in dots per inch (dpi).</para>
        /// </summary>
        public abstract void PutBackgroundDownSampling(int Value);

        /// <summary>
        /// <para>Gets a value that specifies whether the background download is used.</para>
        /// </summary>
        public abstract bool GetMonochromeText();

        /// <summary>
        /// <para>Sets a value that specifies whether the background download is used.</para>
        /// </summary>
        public abstract void PutMonochromeText(bool Value);

        /// <summary>
        /// <para>Gets the desired text color.</para>
        /// </summary>
        public abstract int GetTextColor();

        /// <summary>
        /// <para>Sets the desired text color.</para>
        /// </summary>
        public abstract void PutTextColor(int Value);

        /// <summary>
        /// <para>Gets the desired text color mask downsampling threshold.</para>
        /// </summary>
        public abstract int GetColorMaskDownSampling();

        /// <summary>
        /// <para>Sets the desired text color mask downsampling threshold.</para>
        /// </summary>
        public abstract void PutColorMaskDownSampling(int Value);

        /// <summary>
        /// <para>Gets a value that specifies whether it is necessary to print images to background
        /// layers.</para>
        /// </summary>
        public abstract GarroNo.ThreeStatePropertyValueEnum GetProcessPicturesAsBackground();

        /// <summary>
        /// <para>Sets a value that specifies whether it is necessary to print images to background
        /// layers.</para>
        /// </summary>
        public abstract void PutProcessPicturesAsBackground(GarroNo.ThreeStatePropertyValueEnum Value);

        /// <summary>
        /// <para>Gets a value that specifies whether the BW image is used as the text layer
        /// mask.</para>
        /// </summary>
        public abstract bool GetUseBwImageAsTextMask();

        /// <summary>
        /// <para>Sets a value that specifies whether the BW image is used as the text layer
        /// mask.</para>
        /// </summary>
        public abstract void PutUseBwImageAsTextMask(bool Value);

        /// <summary>
        /// <para>Gets a value that specifies whether it is necessary to mark PDF layers (content
        /// groups) in an output (MRC) file.</para>
        /// </summary>
        public abstract bool GetAssignPdfLayersToMrcPlanes();

        /// <summary>
        /// <para>Sets a value that specifies whether it is necessary to mark PDF layers (content
        /// groups) in an output (MRC) file.</para>
        /// </summary>
        public abstract void PutAssignPdfLayersToMrcPlanes(bool Value);

        /// <summary>
        /// <para>Gets a value that specifies whether the MRC mode with multiple masks should
        /// be used.</para>
        /// </summary>
        public abstract bool GetUseMultipleMasks();

        /// <summary>
        /// <para>Sets a value that specifies whether the MRC mode with multiple masks should
        /// be used.</para>
        /// </summary>
        public abstract void PutUseMultipleMasks(bool Value);

        /// <summary>
        /// Equal when both are null, or when both wrap the same native pointer. Null is never equal
        /// to a non-null wrapper.
        /// </summary>
        public static bool operator==(IPDFMRCParams obj1, IPDFMRCParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            // Both operands are non-null at this point. Two wrappers with zero pointers compare
            // equal.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IPDFMRCParams obj1, IPDFMRCParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var result = obj as IPDFMRCParams;
            // Goes through the overloaded ==, so equality means the same native object. Other
            // types yield false.
            return !ReferenceEquals(result, null) && result == this;
        }

        /// <summary>
        /// Consistent with Equals: a zero pointer hashes to 0, and otherwise the hash comes from
        /// the native address.
        /// </summary>
        public override int GetHashCode()
        {
            if (__Instance == IntPtr.Zero)
            {
                return 0;
            }

            return __Instance.GetHashCode();
        }
    }
}
