/*
 * Wraps a native scanner-settings object in an abstract managed class. Each setting is an abstract
 * Get/Put pair with a read-write property that forwards to it, and every setting has its own pair.
 * The native pointer is kept in __Instance, and NativeToManagedMap weakly maps each pointer to its
 * live wrapper. __GetOrCreateInstance is how a pointer becomes a wrapper: it reuses a live one or
 * builds and registers an IScanSourceSettingsInternal. The static hooks answer native calls with a
 * not-implemented HRESULT. Several flags are bool in the public members but 16-bit short in the
 * native slots and hooks.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;

namespace GarroNo
{
    /// <summary>
    /// <para>.NET %Interop wrapper class for IFRSDK::IScanSourceSettings interface.</para>
    /// <para>IFRSDK::IScanSourceSettings interface allows you to work with a scanner settings.</para>
    /// </summary>
    public abstract unsafe partial class IScanSourceSettings : global::System.IDisposable
    {
        /// <summary>
        /// One pointer-sized slot for the vtable pointer at offset 0; the explicit Size = 8 must
        /// match the native object header.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Runs the native default constructor at __instance, bound by its exact export name
            /// with Cdecl.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IScanSourceSettings@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Native copy constructor: initialises the object at __instance from the one at _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IScanSourceSettings@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Shared by all IScanSourceSettings wrappers and safe for concurrent use. Because the
        /// values are weak, a collected wrapper leaves a dead entry until the next registration for
        /// that pointer replaces it.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, global::System.WeakReference<IScanSourceSettings>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, global::System.WeakReference<IScanSourceSettings>>();

        /// <summary>
        /// Per-instance native state, reachable only from derived classes in this assembly.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Static delegate slots, one per abstract method: 37 in all, one for the Application
        /// getter plus a getter and setter for each of 18 settings, all shared across instances.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Enum settings use a slot that takes a pointer to the enum for the getter and the enum by
        /// value for the setter.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanRotationAngleEnumPtr _GetRotationAngleDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanRotationAngleEnum _PutRotationAngleDelegateInstance;
        /// <summary>
        /// Integer settings follow the same shape: an int pointer to read and an int by value to
        /// write.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetResolutionDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutResolutionDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanPaperSizeEnumPtr _GetPaperSizeDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanPaperSizeEnum _PutPaperSizeDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetPaperLeftDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutPaperLeftDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetPaperTopDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutPaperTopDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetPaperRightDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutPaperRightDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetPaperBottomDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutPaperBottomDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanBrightnessControlEnumPtr _GetBrightnessControlDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanBrightnessControlEnum _PutBrightnessControlDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetBrightnessDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutBrightnessDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanColorModeEnumPtr _GetColorModeDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanColorModeEnum _PutColorModeDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanPaperFeedModeEnumPtr _GetPaperFeedModeDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanPaperFeedModeEnum _PutPaperFeedModeDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanPauseModeEnumPtr _GetPauseBetweenPagesModeDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanPauseModeEnum _PutPauseBetweenPagesModeDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetDelayDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutDelayDelegateInstance;
        /// <summary>
        /// DuplexMode and the last three flags travel as short and short pointer here, though their
        /// public members below use bool.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetDuplexModeDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutDuplexModeDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanCompressionTypeEnumPtr _GetCompressionTypeDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ScanCompressionTypeEnum _PutCompressionTypeDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetMultipleImagesEnabledDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutMultipleImagesEnabledDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetDiscardBlankPagesDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutDiscardBlankPagesDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetCorrectSkewDelegateInstance;
        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutCorrectSkewDelegateInstance;

        /// <summary>
        /// Static function-pointer tables shared by every wrapper of this class.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Native address of the wrapped object and the key used by the map, ==, Equals and
        /// GetHashCode.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Creates a wrapper without touching NativeToManagedMap; only __GetOrCreateInstance
        /// registers it.
        /// </summary>
        internal static IScanSourceSettings __CreateInstanceNoHook(IntPtr @native, bool skipVTables = false)
        {
            return new IScanSourceSettingsInternal((void*) @native, skipVTables);
        }

        /// <summary>
        /// Hook-side creation: the same wrapper type, flagged isFromHook.
        /// </summary>
        internal static IScanSourceSettings __CreateInstanceFromHook(IntPtr @native, bool skipVTables = false)
        {
            return new IScanSourceSettingsInternal((void*) @native, skipVTables, isFromHook: true);
        }

        /// <summary>
        /// Example: for a new pointer P, a normal call builds a wrapper with count 1 and maps it. A
        /// later normal call returns it with count 2, and a hook call returns it with the count
        /// still 2. IntPtr.Zero returns null.
        /// </summary>
        internal static IScanSourceSettings __GetOrCreateInstance(IntPtr @native, bool calledFromHook = false)
        {
            if (@native == global::System.IntPtr.Zero) return null;
            global::System.WeakReference<IScanSourceSettings> result;
            bool lookup = NativeToManagedMap.TryGetValue(@native, out result);
            IScanSourceSettings @managed;
            // A dead weak reference counts as a miss, so a new wrapper is built and then
            // overwrites the stale entry.
            if (lookup && result.TryGetTarget(out @managed))
            {
                if (!calledFromHook)
                    @managed.__AddrefCallsCount++;
                return @managed;
            }
            if (calledFromHook)
                @managed = __CreateInstanceFromHook(@native);
            else
                @managed = __CreateInstanceNoHook(@native);
            // Creation counts once even on the hook path, unlike the reuse branch above.
            @managed.__AddrefCallsCount++;
            __RegisterManagedInstance(@native, @managed);
            return @managed;
        }

        internal static void __RegisterManagedInstance(IntPtr @native, IScanSourceSettings @managed)
        {
            // Indexer assignment, so an existing entry for the pointer is replaced rather than
            // rejected.
            NativeToManagedMap[@native] = new global::System.WeakReference<IScanSourceSettings>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr @native)
        {
            global::System.WeakReference<IScanSourceSettings> value;
            // Removes the entry under this wrapper's __Instance; TryRemove returns false when
            // nothing is mapped.
            NativeToManagedMap.TryRemove(__Instance, out value);
        }

        /// <summary>
        /// All hooks return E_NOTIMPL (0x80004001) without touching their arguments; a native
        /// caller routed here gets a not-implemented failure.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263; // NotImplementedException
        }

        /// <summary>
        /// Getter hooks receive a typed result pointer, here ScanRotationAngleEnum*, and never
        /// write through it.
        /// </summary>
        private static int _GetRotationAngleDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanRotationAngleEnum* Result)
        {
            return -2147467263; // NotImplementedException
        }

        /// <summary>
        /// Setter hooks receive the value itself and discard it.
        /// </summary>
        private static int _PutRotationAngleDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanRotationAngleEnum Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetResolutionDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutResolutionDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetPaperSizeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanPaperSizeEnum* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutPaperSizeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanPaperSizeEnum Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetPaperLeftDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutPaperLeftDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetPaperTopDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutPaperTopDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetPaperRightDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutPaperRightDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetPaperBottomDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutPaperBottomDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetBrightnessControlDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanBrightnessControlEnum* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutBrightnessControlDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanBrightnessControlEnum Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetBrightnessDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutBrightnessDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetColorModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanColorModeEnum* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutColorModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanColorModeEnum Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetPaperFeedModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanPaperFeedModeEnum* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutPaperFeedModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanPaperFeedModeEnum Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetPauseBetweenPagesModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanPauseModeEnum* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutPauseBetweenPagesModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanPauseModeEnum Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetDelayDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutDelayDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263; // NotImplementedException
        }

        /// <summary>
        /// Booleans reach the hooks as 16-bit Int16 values, read through Int16* and written as
        /// short.
        /// </summary>
        private static int _GetDuplexModeDelegateHook(global::System.IntPtr __instance, global::System.Int16* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutDuplexModeDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetCompressionTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanCompressionTypeEnum* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutCompressionTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ScanCompressionTypeEnum Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetMultipleImagesEnabledDelegateHook(global::System.IntPtr __instance, global::System.Int16* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutMultipleImagesEnabledDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetDiscardBlankPagesDelegateHook(global::System.IntPtr __instance, global::System.Int16* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutDiscardBlankPagesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _GetCorrectSkewDelegateHook(global::System.IntPtr __instance, global::System.Int16* Result)
        {
            return -2147467263; // NotImplementedException
        }

        private static int _PutCorrectSkewDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263; // NotImplementedException
        }

        /// <summary>
        /// Passing false tells Dispose the call comes from finalization.
        /// </summary>
        ~IScanSourceSettings()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose(true), then GC.SuppressFinalize so the finalizer does not run a second time.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        public abstract IEngine GetApplication();

        /// <summary>
        /// Read-only property; each read calls GetApplication again.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public abstract ScanRotationAngleEnum GetRotationAngle();

        public abstract void PutRotationAngle(ScanRotationAngleEnum Value);

        /// <summary>
        /// Read and write go straight to the abstract pair; no value is stored in the wrapper.
        /// </summary>
        public ScanRotationAngleEnum RotationAngle
        {
            get
            {
                return GetRotationAngle();
            }
            set
            {
                PutRotationAngle(value);
            }
        }

        public abstract int GetResolution();

        public abstract void PutResolution(int Value);

        /// <summary>
        /// No range check is made here; any int given to the setter is passed on to PutResolution.
        /// </summary>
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

        public abstract ScanPaperSizeEnum GetPaperSize();

        public abstract void PutPaperSize(ScanPaperSizeEnum Value);

        /// <summary>
        /// The enum value is forwarded as is, including values outside the defined members.
        /// </summary>
        public ScanPaperSizeEnum PaperSize
        {
            get
            {
                return GetPaperSize();
            }
            set
            {
                PutPaperSize(value);
            }
        }

        /// <summary>
        /// The four paper edges are independent int members; setting one does not adjust the others
        /// here, and nothing here checks that left is less than right or top less than bottom.
        /// </summary>
        public abstract int GetPaperLeft();

        public abstract void PutPaperLeft(int Value);

        public int PaperLeft
        {
            get
            {
                return GetPaperLeft();
            }
            set
            {
                PutPaperLeft(value);
            }
        }

        public abstract int GetPaperTop();

        public abstract void PutPaperTop(int Value);

        /// <summary>
        /// Like PaperLeft, forwarded without validation.
        /// </summary>
        public int PaperTop
        {
            get
            {
                return GetPaperTop();
            }
            set
            {
                PutPaperTop(value);
            }
        }

        public abstract int GetPaperRight();

        public abstract void PutPaperRight(int Value);

        /// <summary>
        /// Like PaperLeft, forwarded without validation.
        /// </summary>
        public int PaperRight
        {
            get
            {
                return GetPaperRight();
            }
            set
            {
                PutPaperRight(value);
            }
        }

        public abstract int GetPaperBottom();

        public abstract void PutPaperBottom(int Value);

        /// <summary>
        /// Like PaperLeft, forwarded without validation.
        /// </summary>
        public int PaperBottom
        {
            get
            {
                return GetPaperBottom();
            }
            set
            {
                PutPaperBottom(value);
            }
        }

        public abstract ScanBrightnessControlEnum GetBrightnessControl();

        public abstract void PutBrightnessControl(ScanBrightnessControlEnum Value);

        /// <summary>
        /// A separate member from Brightness; changing one does not change the other in this class.
        /// </summary>
        public ScanBrightnessControlEnum BrightnessControl
        {
            get
            {
                return GetBrightnessControl();
            }
            set
            {
                PutBrightnessControl(value);
            }
        }

        public abstract int GetBrightness();

        public abstract void PutBrightness(int Value);

        /// <summary>
        /// Plain int, forwarded unchecked to PutBrightness.
        /// </summary>
        public int Brightness
        {
            get
            {
                return GetBrightness();
            }
            set
            {
                PutBrightness(value);
            }
        }

        public abstract ScanColorModeEnum GetColorMode();

        public abstract void PutColorMode(ScanColorModeEnum Value);

        /// <summary>
        /// Enum-valued setting, read and written through the abstract pair.
        /// </summary>
        public ScanColorModeEnum ColorMode
        {
            get
            {
                return GetColorMode();
            }
            set
            {
                PutColorMode(value);
            }
        }

        public abstract ScanPaperFeedModeEnum GetPaperFeedMode();

        public abstract void PutPaperFeedMode(ScanPaperFeedModeEnum Value);

        /// <summary>
        /// Enum-valued setting with no local state; each read calls GetPaperFeedMode.
        /// </summary>
        public ScanPaperFeedModeEnum PaperFeedMode
        {
            get
            {
                return GetPaperFeedMode();
            }
            set
            {
                PutPaperFeedMode(value);
            }
        }

        public abstract ScanPauseModeEnum GetPauseBetweenPagesMode();

        public abstract void PutPauseBetweenPagesMode(ScanPauseModeEnum Value);

        /// <summary>
        /// Enum-valued setting forwarded without conversion.
        /// </summary>
        public ScanPauseModeEnum PauseBetweenPagesMode
        {
            get
            {
                return GetPauseBetweenPagesMode();
            }
            set
            {
                PutPauseBetweenPagesMode(value);
            }
        }

        public abstract int GetDelay();

        public abstract void PutDelay(int Value);

        /// <summary>
        /// Plain int; negative or zero values are passed on unchanged.
        /// </summary>
        public int Delay
        {
            get
            {
                return GetDelay();
            }
            set
            {
                PutDelay(value);
            }
        }

        public abstract bool GetDuplexMode();

        public abstract void PutDuplexMode(bool Value);

        /// <summary>
        /// Public bool, while the matching native slot carries a short.
        /// </summary>
        public bool DuplexMode
        {
            get
            {
                return GetDuplexMode();
            }
            set
            {
                PutDuplexMode(value);
            }
        }

        public abstract ScanCompressionTypeEnum GetCompressionType();

        public abstract void PutCompressionType(ScanCompressionTypeEnum Value);

        /// <summary>
        /// Enum-valued setting forwarded without conversion.
        /// </summary>
        public ScanCompressionTypeEnum CompressionType
        {
            get
            {
                return GetCompressionType();
            }
            set
            {
                PutCompressionType(value);
            }
        }

        public abstract bool GetMultipleImagesEnabled();

        public abstract void PutMultipleImagesEnabled(bool Value);

        /// <summary>
        /// Public bool backed natively by a short slot, like DuplexMode.
        /// </summary>
        public bool MultipleImagesEnabled
        {
            get
            {
                return GetMultipleImagesEnabled();
            }
            set
            {
                PutMultipleImagesEnabled(value);
            }
        }

        public abstract bool GetDiscardBlankPages();

        public abstract void PutDiscardBlankPages(bool Value);

        /// <summary>
        /// Public bool backed natively by a short slot.
        /// </summary>
        public bool DiscardBlankPages
        {
            get
            {
                return GetDiscardBlankPages();
            }
            set
            {
                PutDiscardBlankPages(value);
            }
        }

        public abstract bool GetCorrectSkew();

        public abstract void PutCorrectSkew(bool Value);

        /// <summary>
        /// Last of the short-backed flags, exposed here as bool.
        /// </summary>
        public bool CorrectSkew
        {
            get
            {
                return GetCorrectSkew();
            }
            set
            {
                PutCorrectSkew(value);
            }
        }

        /// <summary>
        /// Compares native pointers: distinct wrappers over one native object are equal, two nulls
        /// are equal, and null never equals a wrapper.
        /// </summary>
        public static bool operator==(IScanSourceSettings obj1, IScanSourceSettings obj2)
        {
            if (ReferenceEquals(obj1, null) &&
                ReferenceEquals(obj2, null))
            {
                return true;
            }
            // True only when exactly one side is null; beyond it both are non-null, so __Instance
            // can be read.
            if (ReferenceEquals(obj1, null) !=
                ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IScanSourceSettings obj1, IScanSourceSettings obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            var ptr = obj as global::GarroNo.IScanSourceSettings;
            // The cast of null picks this class's operator; an object of another type fails the
            // as-cast and gives false.
            return ptr != (global::GarroNo.IScanSourceSettings) null && ptr == this;
        }

        public override int GetHashCode()
        {
            // Hashes the native pointer, so hashing agrees with ==.
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Incremented by __GetOrCreateInstance on each creation and each non-hook reuse; volatile
        /// makes every access go to memory.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
    }
}
