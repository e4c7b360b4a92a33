/*
 * Managed wrappers for four native parameter objects from the GarroNo library: color prohibiting,
 * text layer injection, business card synthesis and orientation detection settings. Each abstract
 * class keeps a static map from native address to a weakly held wrapper, so __GetOrCreateInstance
 * returns the same wrapper for the same address while that wrapper is alive, and otherwise builds
 * a new one through the matching ...Internal subclass and registers it. Public properties forward
 * to abstract Get/Put methods, and equality and hashing go by the native address. Dispose and the
 * finalizer both lead into Dispose(bool). Each class also pairs static delegate fields with hook
 * methods that ignore their arguments and return a fixed negative int.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The IColorObjectsProhibitingParams interface contains methods and properties of</para>
    /// <para>color objects prohibiting parameters.</para>
    /// </summary>
    unsafe public abstract partial class IColorObjectsProhibitingParams : IDisposable
    {
        /// <summary>
        /// Mirrors the native object as exactly 8 bytes holding a single pointer at offset 0, the
        /// virtual table pointer, so the struct matches an object that carries nothing but that
        /// pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Binds to the GarroNo library by the exact decorated EntryPoint with the cdecl
            /// convention; if the export is absent, the failure shows up at the first call, not at
            /// load. The native code constructs at the address passed in __instance, and a pointer
            /// is returned.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IColorObjectsProhibitingParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Binds under the same rules as ctor and takes, besides the destination __instance, a
            /// second native pointer _0 that must refer to an existing object of this type.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IColorObjectsProhibitingParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// A static map shared by every wrapper of this class and by all threads, keyed by native
        /// address. The values are weak references, so the map alone never keeps a wrapper alive
        /// and its finalizer can still run. An entry whose wrapper was collected stays in the map
        /// until it is overwritten or removed.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IColorObjectsProhibitingParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IColorObjectsProhibitingParams>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// The native address this wrapper stands for. Equality, hashing and unregistering all key
        /// on it, so changing it while the wrapper is registered would leave the old map entry
        /// behind under the old address.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Both factories build the concrete IColorObjectsProhibitingParamsInternal over the same
        /// pointer and differ only in the last constructor argument, which is true for the hook
        /// path. Neither one registers the wrapper or touches __AddrefCallsCount;
        /// __GetOrCreateInstance does both.
        /// </summary>
        internal static IColorObjectsProhibitingParams __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IColorObjectsProhibitingParamsInternal((void*) native, skipVTables, false);
        }
        internal static IColorObjectsProhibitingParams __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IColorObjectsProhibitingParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Looks up the native address first and creates a wrapper only on a miss. For example, the
        /// first non-hook call for address P builds a wrapper with a count of 1. Two more non-hook
        /// calls return that same wrapper and raise the count to 3. A later call from a hook also
        /// returns it but leaves the count at 3.
        /// </summary>
        internal static IColorObjectsProhibitingParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            // A zero address yields null without reading the map or changing any counter, so
            // callers must handle a null wrapper.
            if (native == IntPtr.Zero)
                return null;
            WeakReference<IColorObjectsProhibitingParams> w;
            IColorObjectsProhibitingParams x;
            // A hit needs both a map entry and a live target. If the wrapper was already
            // collected, TryGetTarget fails and control falls through to build a replacement.
            if(NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out x))
            {
                // Reusing a wrapper raises the count only outside hooks.
                if(!calledFromHook)
                    x.__AddrefCallsCount++;

                return x;
            }

            if(calledFromHook)
                x = __CreateInstanceFromHook(native);
            else
                x = __CreateInstanceNoHook(native);

            // Unlike reuse, a newly built wrapper always gets one increment, even on the hook
            // path, so every live wrapper has a count of at least 1.
            x.__AddrefCallsCount++;

            // Registration uses the indexer, so it replaces any stale entry left for this address
            // by a collected wrapper instead of failing on the duplicate key.
            __RegisterManagedInstance(native, x);
            return x;
        }
        internal static void __RegisterManagedInstance(IntPtr native, IColorObjectsProhibitingParams managed)
        {
            NativeToManagedMap[native] = new WeakReference<IColorObjectsProhibitingParams>(managed);
        }
        /// <summary>
        /// Removes whatever entry is stored under __Instance and discards the removed weak
        /// reference.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IColorObjectsProhibitingParams> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        /// <summary>
        /// Counts how many times a wrapper has been handed out by __GetOrCreateInstance: once when
        /// it is created, plus once for each non-hook reuse.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Runs only when the wrapper is collected without Dispose having suppressed finalization;
        /// it takes the Dispose(false) path.
        /// </summary>
        ~IColorObjectsProhibitingParams()
        {
            Dispose(false);
        }

        /// <summary>
        /// <para>This read-only property returns pointer to the engine object,</para>
        /// <para>exposing this interface.</para>
        /// </summary>
        public IEngine Application
        {
            get
            {
                // Nothing is cached here, so every read calls GetApplication again.
                return GetApplication();
            }
        }

        /// <summary>
        /// <para>This read-write property is used to specify the colors that must</para>
        /// <para>be prohibited, otherwise the engine cannot recognize text and</para>
        /// <para>restore original image. Default property value is empty. To cancel</para>
        /// <para>color prohibiting for some previously prohibited color, it is</para>
        /// <para>necessary to remove it from the collection on prohibited colors</para>
        /// <para>(see <see cref="GarroNo.IIntsCollection"/>).</para>
        /// </summary>
        public IIntsCollection ColorHues
        {
            get
            {
                // Reads and writes go straight to GetColorHues and PutColorHues; the property
                // itself holds no state.
                return GetColorHues();
            }
            set
            {
                PutColorHues(value);
            }
        }

        /// <summary>
        /// <para>This read-write property is used to set replacing color for</para>
        /// <para>prohibited colors. It should be complemetary to text colors to</para>
        /// <para>provide correct text recognition. For example, if white color is</para>
        /// <para>used as text background color, then white color is appropriate as</para>
        /// <para>color replacing color. Note that it is this color in particular that</para>
        /// <para>the engine sets all pixels of the image with prohibited colors.</para>
        /// </summary>
        public int BackgroundColor
        {
            get
            {
                return GetBackgroundColor();
            }
            set
            {
                PutBackgroundColor(value);
            }
        }

        /// <summary>
        /// <para>This read-write property is used to restore image with original</para>
        /// <para>pixel's colors.</para>
        /// </summary>
        public bool RestoreColorObjectsAfterProcessing
        {
            get
            {
                return GetRestoreColorObjectsAfterProcessing();
            }
            set
            {
                PutRestoreColorObjectsAfterProcessing(value);
            }
        }

        /// <summary>
        /// Each delegate field is paired with a hook whose parameters fit its delegate type: the
        /// native instance pointer first, then a result slot for getters or a value for setters.
        /// Every hook in this class ignores its arguments and returns the same fixed negative int.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetColorHuesDelegateInstance;
        private static int _GetColorHuesDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutColorHuesDelegateInstance;
        private static int _PutColorHuesDelegateHook(IntPtr __instance, IntPtr Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// BackgroundColor travels as a plain int on both sides, read back through an int pointer
        /// and written by value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetBackgroundColorDelegateInstance;
        private static int _GetBackgroundColorDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutBackgroundColorDelegateInstance;
        private static int _PutBackgroundColorDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// The bool property RestoreColorObjectsAfterProcessing is carried to the hooks as a short,
        /// both as the result pointer and as the value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetRestoreColorObjectsAfterProcessingDelegateInstance;
        private static int _GetRestoreColorObjectsAfterProcessingDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutRestoreColorObjectsAfterProcessingDelegateInstance;
        private static int _PutRestoreColorObjectsAfterProcessingDelegateHook(IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Compares wrappers by native address, not by object identity. Null checks use
        /// ReferenceEquals, because writing obj1 == null here would call this operator again and
        /// recurse.
        /// </summary>
        public static bool operator==(IColorObjectsProhibitingParams obj1, IColorObjectsProhibitingParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            // Exactly one null operand makes the pair unequal. Both null was handled just above,
            // so from here on both operands are known to be non-null.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            // Two distinct wrapper objects over the same address compare equal. For example,
            // wrappers A and B that both hold address P give A == B as true, while a wrapper over
            // address Q differs from both.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IColorObjectsProhibitingParams obj1, IColorObjectsProhibitingParams obj2)
        {
            // Defined as the negation of ==, so the two operators can never disagree.
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Returns false for null and for objects of any other type. For a wrapper of this type,
        /// the overloaded == compares native addresses.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var ret = obj is IColorObjectsProhibitingParams;
            var __obj = obj as IColorObjectsProhibitingParams;
            return ret && __obj == this;
        }

        /// <summary>
        /// Hashes the native address, which matches operator==, so equal wrappers always produce
        /// the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// SuppressFinalize runs only after Dispose(true) returns normally, so a disposed wrapper
        /// never reaches the finalizer's Dispose(false). If Dispose(true) throws, finalization
        /// stays scheduled.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The factories create IColorObjectsProhibitingParamsInternal with new, so that class must
        /// supply a concrete body for each of these abstract accessors.
        /// </summary>
        public abstract IEngine GetApplication();

        public abstract IIntsCollection GetColorHues();

        public abstract void PutColorHues(IIntsCollection Value);

        public abstract int GetBackgroundColor();

        public abstract void PutBackgroundColor(int Value);

        public abstract bool GetRestoreColorObjectsAfterProcessing();

        public abstract void PutRestoreColorObjectsAfterProcessing(bool Value);
    }

    /// <summary>
    /// <para>The ITextLayerInjectionParams interface contains methods and</para>
    /// <para>properties of OCR text layer injection parameters.</para>
    /// </summary>
    unsafe public abstract partial class ITextLayerInjectionParams : IDisposable
    {
        /// <summary>
        /// Uses the same single-pointer, 8-byte layout as the other parameter classes here, with
        /// ctor and cctor imported from the GarroNo library by this class's own decorated entry
        /// names.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITextLayerInjectionParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITextLayerInjectionParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// This map is separate from the one in IColorObjectsProhibitingParams because it is a
        /// static of a different class, so equal addresses in the two maps do not interfere.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITextLayerInjectionParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITextLayerInjectionParams>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Both factories build ITextLayerInjectionParamsInternal, and the last constructor
        /// argument tells whether the request came from a hook.
        /// </summary>
        internal static ITextLayerInjectionParams __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new ITextLayerInjectionParamsInternal((void*) native, skipVTables, false);
        }
        internal static ITextLayerInjectionParams __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new ITextLayerInjectionParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Same lookup-then-create flow as the color prohibiting wrapper: null for a zero address,
        /// reuse of a live wrapper, otherwise creation plus registration.
        /// </summary>
        internal static ITextLayerInjectionParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<ITextLayerInjectionParams> w;
            ITextLayerInjectionParams x;
            // A collected wrapper counts as a miss, so a new ITextLayerInjectionParamsInternal is
            // built for the same address.
            if(NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out x))
            {
                // A hook reuse leaves the count as it is; any other reuse adds one.
                if(!calledFromHook)
                    x.__AddrefCallsCount++;

                return x;
            }

            if(calledFromHook)
                x = __CreateInstanceFromHook(native);
            else
                x = __CreateInstanceNoHook(native);

            // A freshly created wrapper starts at 1 on both paths, because the counter begins at 0
            // and is raised once here.
            x.__AddrefCallsCount++;

            // Overwrites any stale entry for this address so later lookups find the new wrapper.
            __RegisterManagedInstance(native, x);
            return x;
        }
        internal static void __RegisterManagedInstance(IntPtr native, ITextLayerInjectionParams managed)
        {
            NativeToManagedMap[native] = new WeakReference<ITextLayerInjectionParams>(managed);
        }
        /// <summary>
        /// Removal keys on __Instance, so it affects only this class's map.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<ITextLayerInjectionParams> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Takes the Dispose(false) path for a wrapper that was collected without being disposed.
        /// </summary>
        ~ITextLayerInjectionParams()
        {
            Dispose(false);
        }

        /// <summary>
        /// <para>This read-only property returns pointer to the engine object,</para>
        /// <para>exposing this interface.</para>
        /// </summary>
        public IEngine Application
        {
            get
            {
                // Each read calls GetApplication anew, and the property stores nothing.
                return GetApplication();
            }
        }

        /// <summary>
        /// <para>This read-write property is used to add corrected image to</para>
        /// <para>DjVu, PDF or DOC file. Image correction is performed in</para>
        /// <para><see cref="GarroNo.IEngineLoader.IEngine.PageRecognitionAndImageCorrection({int}){GarroNo.IEngineLoader.IPage}"/> or</para>
        /// <para><see cref="GarroNo.IEngineLoader.IEngine.PageRecognitionAndImageCorrection({int}){GarroNo.IEngineLoader.IPage*}"/></para>
        /// <para>method when <see cref="GarroNo.OCRModeEnum"/> or</para>
        /// <para><see cref="GarroNo.RecognizingStringPortionEnum"/> enumerated</para>
        /// <para>parameter is CorrectedImage.</para>
        /// </summary>
        public bool WriteCorrectedImage
        {
            get
            {
                // WriteCorrectedImage, WriteTaggedPDF, PerformRecognition and AllowChangePDFAView
                // are bool on the managed side, but their hooks carry a short.
                return GetWriteCorrectedImage();
            }
            set
            {
                PutWriteCorrectedImage(value);
            }
        }

        /// <summary>
        /// <para>This read-write property is used when convert image to PDF</para>
        /// <para>(see <see cref="GarroNo.ProcessSaveAsPDFU"/> method). If</para>
        /// <para>parameter value is TRUE, then output PDF document is tagged PDF.</para>
        /// <para>Otherwise, output PDF document is searchable PDF. Please refer to</para>
        /// <para>the <see href="http://www.adobe.com"/> site for more information about</para>
        /// <para>properties of different types of PDF documents.</para>
        /// </summary>
        public bool WriteTaggedPDF
        {
            get
            {
                return GetWriteTaggedPDF();
            }
            set
            {
                PutWriteTaggedPDF(value);
            }
        }

        /// <summary>
        /// <para>This read-write property indicates as to whether the engine</para>
        /// <para>performs text recognition when it injects the text layer.</para>
        /// </summary>
        public bool PerformRecognition
        {
            get
            {
                return GetPerformRecognition();
            }
            set
            {
                PutPerformRecognition(value);
            }
        }

        /// <summary>
        /// <para>This read-write property is used to</para>
        /// <para>indicate compliance mode when the engine creates PDFA documents.</para>
        /// </summary>
        public PDFAComplianceModeEnum PDFAComplianceMode
        {
            get
            {
                // PDFAComplianceMode crosses to the hooks as the enum itself: by pointer for reads
                // and by value for writes.
                return GetPDFAComplianceMode();
            }
            set
            {
                PutPDFAComplianceMode(value);
            }
        }

        /// <summary>
        /// <para>This read-write property is used to switch between image and</para>
        /// <para>text only view modes for generated PDFA documents.</para>
        /// </summary>
        public bool AllowChangePDFAView
        {
            get
            {
                return GetAllowChangePDFAView();
            }
            set
            {
                PutAllowChangePDFAView(value);
            }
        }

        /// <summary>
        /// Every delegate and hook pair in this class ignores its arguments and returns the same
        /// fixed negative int as the other classes.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// Getter hooks write through a short pointer, and setter hooks take a short value; the
        /// abstract methods expose these values as bool.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteCorrectedImageDelegateInstance;
        private static int _GetWriteCorrectedImageDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutWriteCorrectedImageDelegateInstance;
        private static int _PutWriteCorrectedImageDelegateHook(IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteTaggedPDFDelegateInstance;
        private static int _GetWriteTaggedPDFDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutWriteTaggedPDFDelegateInstance;
        private static int _PutWriteTaggedPDFDelegateHook(IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetPerformRecognitionDelegateInstance;
        private static int _GetPerformRecognitionDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutPerformRecognitionDelegateInstance;
        private static int _PutPerformRecognitionDelegateHook(IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// The PDFAComplianceModeEnum pointer lets a getter hook write the enum straight into the
        /// caller's slot.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_PDFAComplianceModeEnumPtr _GetPDFAComplianceModeDelegateInstance;
        private static int _GetPDFAComplianceModeDelegateHook(IntPtr __instance, PDFAComplianceModeEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_PDFAComplianceModeEnum _PutPDFAComplianceModeDelegateInstance;
        private static int _PutPDFAComplianceModeDelegateHook(IntPtr __instance, PDFAComplianceModeEnum Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetAllowChangePDFAViewDelegateInstance;
        private static int _GetAllowChangePDFAViewDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutAllowChangePDFAViewDelegateInstance;
        private static int _PutAllowChangePDFAViewDelegateHook(IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Two wrappers are equal when both are null, or when both are non-null and share one
        /// native address.
        /// </summary>
        public static bool operator==(ITextLayerInjectionParams obj1, ITextLayerInjectionParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            // Reached only when both operands are non-null, so reading __Instance cannot fail on a
            // null reference.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ITextLayerInjectionParams obj1, ITextLayerInjectionParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Checks the type first, so an object of an unrelated type is unequal even if it holds the
        /// same address.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var ret = obj is ITextLayerInjectionParams;
            var __obj = obj as ITextLayerInjectionParams;
            return ret && __obj == this;
        }

        /// <summary>
        /// Kept consistent with operator==, so wrappers over one address always land in the same
        /// bucket of a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Disposing explicitly takes the Dispose(true) path and prevents the finalizer from
        /// running afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// ITextLayerInjectionParamsInternal, which the factories create with new, must implement
        /// each of these accessors.
        /// </summary>
        public abstract IEngine GetApplication();

        public abstract bool GetWriteCorrectedImage();

        public abstract void PutWriteCorrectedImage(bool Value);

        public abstract bool GetWriteTaggedPDF();

        public abstract void PutWriteTaggedPDF(bool Value);

        public abstract bool GetPerformRecognition();

        public abstract void PutPerformRecognition(bool Value);

        public abstract PDFAComplianceModeEnum GetPDFAComplianceMode();

        public abstract void PutPDFAComplianceMode(PDFAComplianceModeEnum Value);

        public abstract bool GetAllowChangePDFAView();

        public abstract void PutAllowChangePDFAView(bool Value);
    }

    /// <summary>
    /// <para>The IBusinessCardSynthesisParams interface contains methods and</para>
    /// <para>properties of business card synthesis parameters.</para>
    /// </summary>
    unsafe public abstract partial class IBusinessCardSynthesisParams : IDisposable
    {
        /// <summary>
        /// Same single-pointer native layout and the same pair of imported constructors, here bound
        /// to this class's decorated names.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBusinessCardSynthesisParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBusinessCardSynthesisParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// A static map private to this class, keyed by native address and holding weak references
        /// only.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBusinessCardSynthesisParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBusinessCardSynthesisParams>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// The factories differ only in the hook flag passed to
        /// IBusinessCardSynthesisParamsInternal, and neither one registers the wrapper it builds.
        /// </summary>
        internal static IBusinessCardSynthesisParams __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IBusinessCardSynthesisParamsInternal((void*) native, skipVTables, false);
        }
        internal static IBusinessCardSynthesisParams __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IBusinessCardSynthesisParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns null for a zero address, the live registered wrapper if there is one, or a newly
        /// registered IBusinessCardSynthesisParamsInternal.
        /// </summary>
        internal static IBusinessCardSynthesisParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<IBusinessCardSynthesisParams> w;
            IBusinessCardSynthesisParams x;
            // Both conditions must hold; a present entry whose target was collected still leads to
            // a new wrapper.
            if(NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out x))
            {
                if(!calledFromHook)
                    x.__AddrefCallsCount++;

                return x;
            }

            if(calledFromHook)
                x = __CreateInstanceFromHook(native);
            else
                x = __CreateInstanceNoHook(native);

            // Raised once whether or not the request came from a hook, so a new wrapper starts at
            // 1.
            x.__AddrefCallsCount++;

            // The indexer replaces any stale entry instead of adding a duplicate.
            __RegisterManagedInstance(native, x);
            return x;
        }
        internal static void __RegisterManagedInstance(IntPtr native, IBusinessCardSynthesisParams managed)
        {
            NativeToManagedMap[native] = new WeakReference<IBusinessCardSynthesisParams>(managed);
        }
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IBusinessCardSynthesisParams> w;
            // Removes the entry stored under __Instance from this class's map.
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        protected volatile uint __AddrefCallsCount;

        ~IBusinessCardSynthesisParams()
        {
            Dispose(false);
        }

        /// <summary>
        /// <para>This read-only property returns pointer to the engine object,</para>
        /// <para>exposing this interface.</para>
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// <para>This read-write property is used to specify the recognition</para>
        /// <para>language of the businesscard.</para>
        /// </summary>
        public string Languages
        {
            get
            {
                // Each read and write of Languages calls the abstract string accessors, with no
                // caching in this class.
                return GetLanguages();
            }
            set
            {
                PutLanguages(value);
            }
        }

        /// <summary>
        /// The hook ignores its arguments and returns the fixed negative int.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// The Languages getter hook receives its result as a ref string, and its delegate type is
        /// named for a pointer to a char pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetLanguagesDelegateInstance;
        private static int _GetLanguagesDelegateHook(IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// The setter hook takes the new Languages value as a string, and its delegate type is
        /// named for a single char pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _PutLanguagesDelegateInstance;
        private static int _PutLanguagesDelegateHook(IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Null handling uses ReferenceEquals to avoid recursing into this operator; two non-null
        /// wrappers are compared by native address.
        /// </summary>
        public static bool operator==(IBusinessCardSynthesisParams obj1, IBusinessCardSynthesisParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IBusinessCardSynthesisParams obj1, IBusinessCardSynthesisParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A null or differently typed argument gives false; otherwise the overloaded == compares
        /// addresses.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var ret = obj is IBusinessCardSynthesisParams;
            var __obj = obj as IBusinessCardSynthesisParams;
            return ret && __obj == this;
        }

        /// <summary>
        /// Uses the native address for the hash, which matches how equality is decided.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Dispose(true) runs first, then the finalizer is suppressed so Dispose(false) does not
        /// run later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// These accessors are implemented by IBusinessCardSynthesisParamsInternal, the concrete
        /// class the factories instantiate.
        /// </summary>
        public abstract IEngine GetApplication();

        public abstract string GetLanguages();

        public abstract void PutLanguages(string Value);
    }

    /// <summary>
    /// <para>The IOrientationDetectionParams interface contains methods and properties of</para>
    /// <para>orientation detection parameters.</para>
    /// </summary>
    unsafe public abstract partial class IOrientationDetectionParams : IDisposable
    {
        /// <summary>
        /// Same 8-byte, single-pointer layout, with ctor and cctor bound to this class's decorated
        /// entry names in the GarroNo library.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IOrientationDetectionParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IOrientationDetectionParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// A per-class static map of weak references keyed by native address, shared across threads
        /// through ConcurrentDictionary.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IOrientationDetectionParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IOrientationDetectionParams>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Both factories wrap the pointer in IOrientationDetectionParamsInternal and pass
        /// skipVTables through unchanged.
        /// </summary>
        internal static IOrientationDetectionParams __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IOrientationDetectionParamsInternal((void*) native, skipVTables, false);
        }
        internal static IOrientationDetectionParams __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IOrientationDetectionParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// The same cache-or-create flow: a zero address gives null, a live wrapper is reused, and
        /// otherwise a new wrapper is counted and registered.
        /// </summary>
        internal static IOrientationDetectionParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<IOrientationDetectionParams> w;
            IOrientationDetectionParams x;
            // A collected target fails TryGetTarget, which is treated exactly like a missing
            // entry.
            if(NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out x))
            {
                // Only non-hook reuse raises the count.
                if(!calledFromHook)
                    x.__AddrefCallsCount++;

                return x;
            }

            if(calledFromHook)
                x = __CreateInstanceFromHook(native);
            else
                x = __CreateInstanceNoHook(native);

            // A new wrapper's count goes from 0 to 1 here on both paths.
            x.__AddrefCallsCount++;

            // The new wrapper becomes the one future lookups for this address return, replacing
            // any dead entry.
            __RegisterManagedInstance(native, x);
            return x;
        }
        internal static void __RegisterManagedInstance(IntPtr native, IOrientationDetectionParams managed)
        {
            NativeToManagedMap[native] = new WeakReference<IOrientationDetectionParams>(managed);
        }
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IOrientationDetectionParams> w;
            // Keys the removal on __Instance, the address stored in the wrapper.
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        protected volatile uint __AddrefCallsCount;

        ~IOrientationDetectionParams()
        {
            // Takes the Dispose(false) path when an undisposed wrapper is collected.
            Dispose(false);
        }

        /// <summary>
        /// <para>This read-only property returns pointer to the engine object,</para>
        /// <para>exposing this interface.</para>
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// <para>This read-write property takes one value from the</para>
        /// <para><see cref="GarroNo.OrientationDetectionModeEnum"/> enumeration, which</para>
        /// <para>indicates as to whether the orientation detection function operates</para>
        /// <para>in the normal or high-speed mode. Speed mode provides just two</para>
        /// <para>orientations (0° and 180° around the horizontal line through</para>
        /// <para>the center of an image), or three orientations (0°, 90° and 270°</para>
        /// <para>around the vertical line through the center of an image).</para>
        /// </summary>
        public OrientationDetectionModeEnum OrientationDetectionMode
        {
            get
            {
                // Reads and writes of OrientationDetectionMode go straight to the abstract
                // accessors.
                return GetOrientationDetectionMode();
            }
            set
            {
                PutOrientationDetectionMode(value);
            }
        }

        /// <summary>
        /// <para>This read-write Boolean property indicates as to whether the engine</para>
        /// <para>is permitted to use 90 degree clockwise rotation when automatically</para>
        /// <para>correcting an orientation of an image.</para>
        /// </summary>
        public bool ProhibitClockwiseRotation
        {
            get
            {
                return GetProhibitClockwiseRotation();
            }
            set
            {
                PutProhibitClockwiseRotation(value);
            }
        }

        /// <summary>
        /// <para>This read-write Boolean property indicates as to whether the engine</para>
        /// <para>is permitted to use 90 degree counterclockwise rotation when</para>
        /// <para>automatically correcting an orientation of an image.</para>
        /// </summary>
        public bool ProhibitCounterclockwiseRotation
        {
            get
            {
                return GetProhibitCounterclockwiseRotation();
            }
            set
            {
                PutProhibitCounterclockwiseRotation(value);
            }
        }

        /// <summary>
        /// <para>This read-write Boolean property indicates as to whether the engine</para>
        /// <para>is permitted to use 180 degree rotation when automatically</para>
        /// <para>correcting an orientation of an image.</para>
        /// </summary>
        public bool ProhibitUpsidedownRotation
        {
            get
            {
                return GetProhibitUpsidedownRotation();
            }
            set
            {
                PutProhibitUpsidedownRotation(value);
            }
        }

        /// <summary>
        /// As in the other classes, each hook here ignores its arguments and returns the same fixed
        /// negative int.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// The orientation detection mode crosses to the hooks as the enum, by pointer for reads
        /// and by value for writes.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_OrientationDetectionModeEnumPtr _GetOrientationDetectionModeDelegateInstance;
        private static int _GetOrientationDetectionModeDelegateHook(IntPtr __instance, OrientationDetectionModeEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_OrientationDetectionModeEnum _PutOrientationDetectionModeDelegateInstance;
        private static int _PutOrientationDetectionModeDelegateHook(IntPtr __instance, OrientationDetectionModeEnum Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// The three Prohibit...Rotation flags each use a short on the hook side, matching the bool
        /// accessors above.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetProhibitClockwiseRotationDelegateInstance;
        private static int _GetProhibitClockwiseRotationDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutProhibitClockwiseRotationDelegateInstance;
        private static int _PutProhibitClockwiseRotationDelegateHook(IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetProhibitCounterclockwiseRotationDelegateInstance;
        private static int _GetProhibitCounterclockwiseRotationDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutProhibitCounterclockwiseRotationDelegateInstance;
        private static int _PutProhibitCounterclockwiseRotationDelegateHook(IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetProhibitUpsidedownRotationDelegateInstance;
        private static int _GetProhibitUpsidedownRotationDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutProhibitUpsidedownRotationDelegateInstance;
        private static int _PutProhibitUpsidedownRotationDelegateHook(IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// CopyFrom's hook receives the source object as a raw native pointer, while the abstract
        /// method takes an OrientationDetectionParams.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        private static int _CopyFromDelegateHook(IntPtr __instance, IntPtr From)
        {
            return -2147467263;
        }

        /// <summary>
        /// SaveToFile and LoadFromFile pass the path as a string, and their delegate type is named
        /// for a single char pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        private static int _SaveToFileDelegateHook(IntPtr __instance, string Path)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        private static int _LoadFromFileDelegateHook(IntPtr __instance, string Path)
        {
            return -2147467263;
        }

        /// <summary>
        /// The SaveToMemory hook gets a result slot as an IntPtr, while the abstract method returns
        /// an IHandle.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        private static int _SaveToMemoryDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// LoadFromMemory passes its HGlobal argument as a 64-bit long, both to the hook and in the
        /// abstract method.
        /// </summary>
        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        private static int _LoadFromMemoryDelegateHook(IntPtr __instance, long HGlobal)
        {
            return -2147467263;
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Equality holds only when both operands are null, or when both are non-null with the same
        /// native address.
        /// </summary>
        public static bool operator==(IOrientationDetectionParams obj1, IOrientationDetectionParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IOrientationDetectionParams obj1, IOrientationDetectionParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// False for null or a foreign type; otherwise decided by the address comparison in
        /// operator==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var ret = obj is IOrientationDetectionParams;
            var __obj = obj as IOrientationDetectionParams;
            return ret && __obj == this;
        }

        /// <summary>
        /// Consistent with operator==: equal wrappers share a native address and so share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Prevents the finalizer's later Dispose(false) once Dispose(true) has completed without
        /// throwing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IOrientationDetectionParamsInternal, created with new by the factories, must implement
        /// every abstract member below, including the copy, file and memory operations.
        /// </summary>
        public abstract IEngine GetApplication();

        public abstract OrientationDetectionModeEnum GetOrientationDetectionMode();

        public abstract void PutOrientationDetectionMode(OrientationDetectionModeEnum Value);

        public abstract bool GetProhibitClockwiseRotation();

        public abstract void PutProhibitClockwiseRotation(bool Value);

        public abstract bool GetProhibitCounterclockwiseRotation();

        public abstract void PutProhibitCounterclockwiseRotation(bool Value);

        public abstract bool GetProhibitUpsidedownRotation();

        public abstract void PutProhibitUpsidedownRotation(bool Value);

        /// <summary>
        /// Takes the source as OrientationDetectionParams, a different type name from this class.
        /// </summary>
        public abstract void CopyFrom(OrientationDetectionParams From);

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        /// <summary>
        /// Returns an IHandle for the saved state; the matching hook receives the result slot as an
        /// IntPtr.
        /// </summary>
        public abstract IHandle SaveToMemory();

        /// <summary>
        /// Receives the HGlobal value as a long, so the full 64-bit value passes through unchanged.
        /// </summary>
        public abstract void LoadFromMemory(long HGlobal);
    }
}
