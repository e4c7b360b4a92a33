/*
 * Wraps a native object holding whole-page processing settings in an abstract, disposable managed
 * class. Its properties switch stages on or off through boolean flags and carry nested parameter
 * objects for object extraction, recognition, preprocessing, analysis and synthesis. Each property
 * forwards to an abstract Get/Put pair that a derived class implements. A static map from native
 * address to weakly held wrapper lets __GetOrCreateInstance return the same wrapper for an address
 * while it is alive and count each handout. Equality and hashing use the native address, and each
 * static hook returns the COM "not implemented" code.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;

#pragma warning disable CS1591

namespace GarroNo
{
    public unsafe abstract partial class IPageProcessingParams : global::System.IDisposable
    {
        /// <summary>
        /// COM HRESULT for an unimplemented method. The hex literal exceeds int.MaxValue as
        /// written, so unchecked reinterprets its bits as the negative int -2147467263.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>
        /// Interop state visible only to derived classes in this assembly, through private
        /// protected.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Static delegates, one per native method. Getters take an out pointer: IntPtr for object
        /// results and short pointers for flags. Setters take the value itself.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetObjectsExtractionParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _PutObjectsExtractionParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetRecognizerParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _PutRecognizerParamsDelegateInstance;
        /// <summary>
        /// Stage switches such as PerformPreprocessing travel as 16-bit shorts in these signatures.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetPerformPreprocessingDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutPerformPreprocessingDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetPagePreprocessingParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _PutPagePreprocessingParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetPerformAnalysisDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutPerformAnalysisDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetPageAnalysisParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _PutPageAnalysisParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetPerformRecognitionDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutPerformRecognitionDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetSynthesisParamsForPageDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _PutSynthesisParamsForPageDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetProhibitColorObjectsAtProcessingDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutProhibitColorObjectsAtProcessingDelegateInstance;
        /// <summary>
        /// The color-prohibiting parameters have a getter delegate but no setter delegate, matching
        /// the read-only property below.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetColorObjectsProhibitingParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        /// <summary>
        /// File paths are typed as char pointers, in line with the ANSI string marshalling on the
        /// hooks.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;

        /// <summary>
        /// Static arrays of native function pointers, shared by every instance of this type.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Abstract accessors behind the public properties; a derived class supplies how each value
        /// is read or written.
        /// </summary>
        public abstract IEngine GetApplication();
        public abstract ObjectsExtractionParams GetObjectsExtractionParams();
        public abstract void PutObjectsExtractionParams(ObjectsExtractionParams Value);
        public abstract RecognizerParams GetRecognizerParams();
        public abstract void PutRecognizerParams(RecognizerParams Value);
        public abstract bool GetPerformPreprocessing();
        public abstract void PutPerformPreprocessing(bool Value);
        /// <summary>
        /// The nested preprocessing settings are typed PagePreprocessingParams, the same type that
        /// IPagePreprocessingParams.CopyFrom accepts.
        /// </summary>
        public abstract PagePreprocessingParams GetPagePreprocessingParams();
        public abstract void PutPagePreprocessingParams(PagePreprocessingParams Value);
        public abstract bool GetPerformAnalysis();
        public abstract void PutPerformAnalysis(bool Value);
        public abstract PageAnalysisParams GetPageAnalysisParams();
        public abstract void PutPageAnalysisParams(PageAnalysisParams Value);
        public abstract bool GetPerformRecognition();
        public abstract void PutPerformRecognition(bool Value);
        public abstract SynthesisParamsForPage GetSynthesisParamsForPage();
        public abstract void PutSynthesisParamsForPage(SynthesisParamsForPage Value);
        public abstract bool GetProhibitColorObjectsAtProcessing();
        public abstract void PutProhibitColorObjectsAtProcessing(bool Value);
        public abstract IColorObjectsProhibitingParams GetColorObjectsProhibitingParams();
        /// <summary>
        /// Copy and persistence operations with no property form. SaveToMemory returns an IHandle,
        /// and LoadFromMemory takes the handle value as a long.
        /// </summary>
        public abstract void CopyFrom(PageProcessingParams From);
        public abstract void SaveToFile(string Path);
        public abstract void LoadFromFile(string Path);
        public abstract IHandle SaveToMemory();
        public abstract void LoadFromMemory(long HGlobal);

        /// <summary>
        /// Shared by all threads and wrappers of this type. Weak references let wrappers be
        /// collected; a collected wrapper's entry stays until it is overwritten or removed.
        /// </summary>
        internal readonly static ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<IPageProcessingParams>> NativeToManagedMap
            = new ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<IPageProcessingParams>>();
        
        /// <summary>
        /// Native address of the wrapped object, used as the map key and as the basis of equality
        /// and hashing.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
        
        /// <summary>
        /// The two factories differ only in the final constructor argument, false here and true for
        /// calls arriving from a hook.
        /// </summary>
        internal static IPageProcessingParams __CreateInstanceNoHook(global::System.IntPtr native,
            bool skipVTables = false)
            => new IPageProcessingParamsInternal(native.ToPointer(), skipVTables, false);
        
        internal static IPageProcessingParams __CreateInstanceFromHook(global::System.IntPtr native,
            bool skipVTables = false)
            => new IPageProcessingParamsInternal(native.ToPointer(), skipVTables, true);
        
        /// <summary>
        /// Gives back the live wrapper for an address, or creates, counts and registers a new one.
        /// Example: for address q with calledFromHook false, the first call creates a wrapper with
        /// count 1. A later non-hook call finds it and makes the count 2. A hook call finds it and
        /// leaves the count unchanged.
        /// </summary>
        internal static IPageProcessingParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer returns null without counting or registering.
            if (native == global::System.IntPtr.Zero)
                return null;
            
            // The key alone is not enough: its weak target may have been collected, and then a new
            // wrapper is built and replaces the entry.
            if (NativeToManagedMap.TryGetValue(native, out var w) && w.TryGetTarget(out var result))
            {
                // Hook callers reuse the found wrapper without adding to its count.
                if (!calledFromHook)
                    result.__AddrefCallsCount++;
        
                return result;
            }

            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);
                
            // A freshly created wrapper always starts counted once, even when it came from the
            // hook factory.
            result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, result);
            return result;
        }
        
        /// <summary>
        /// Indexer assignment inserts or overwrites, so re-registering an address replaces a stale
        /// weak reference.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPageProcessingParams managed)
            => NativeToManagedMap[native] = new global::System.WeakReference<IPageProcessingParams>(managed);
        
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
            => NativeToManagedMap.TryRemove(__Instance, out _);
        
        
        /// <summary>
        /// Native layout as seen here: 8 bytes with the vtable pointer at offset 0 and nothing
        /// else.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Constructors imported by exported entry-point name with cdecl. The first takes the
            /// target memory only, and the second takes one more object pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="??0IPageProcessingParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="??0IPageProcessingParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        
        /// <summary>
        /// Number of non-hook handouts of this wrapper by __GetOrCreateInstance, plus one for its
        /// creation.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        
        /// <summary>
        /// Runs Dispose(false) if the wrapper is collected without an explicit Dispose.
        /// </summary>
        ~IPageProcessingParams()
        {
            Dispose(false);
        }

        /// <summary>
        /// <para>Releases unmanaged and - optionally - managed resources</para>
        /// </summary>
        public void Dispose()
        {
            // Releases through Dispose(true) first, then SuppressFinalize keeps the finalizer from
            // calling Dispose(false) later for this object.
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The engine is exposed for reading only.
        /// </summary>
        public IEngine Application { get { return GetApplication(); } }

        /// <summary>
        /// Each access calls the abstract accessor afresh; the wrapper holds no copy of the value.
        /// </summary>
        public ObjectsExtractionParams ObjectsExtractionParams { get { return GetObjectsExtractionParams(); } set { PutObjectsExtractionParams(value); } }

        public RecognizerParams RecognizerParams { get { return GetRecognizerParams(); } set { PutRecognizerParams(value); } }

        public bool PerformPreprocessing { get { return GetPerformPreprocessing(); } set { PutPerformPreprocessing((bool)value); } }

        public PagePreprocessingParams PagePreprocessingParams { get { return GetPagePreprocessingParams(); } set { PutPagePreprocessingParams(value); } }

        public bool PerformAnalysis { get { return GetPerformAnalysis(); } set { PutPerformAnalysis((bool)value); } }

        public PageAnalysisParams PageAnalysisParams { get { return GetPageAnalysisParams(); } set { PutPageAnalysisParams(value); } }

        public bool PerformRecognition { get { return GetPerformRecognition(); } set { PutPerformRecognition((bool)value); } }

        public SynthesisParamsForPage SynthesisParamsForPage { get { return GetSynthesisParamsForPage(); } set { PutSynthesisParamsForPage(value); } }

        public bool ProhibitColorObjectsAtProcessing { get { return GetProhibitColorObjectsAtProcessing(); } set { PutProhibitColorObjectsAtProcessing((bool)value); } }

        /// <summary>
        /// Read-only, since only a Get accessor exists for the color-prohibiting parameters.
        /// </summary>
        public IColorObjectsProhibitingParams ColorObjectsProhibitingParams { get { return GetColorObjectsProhibitingParams(); } }

        /// <summary>
        /// Each hook below discards its arguments, leaves any result pointer unwritten and returns
        /// E_NOTIMPL, so callers must treat the out value as unset.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static int _GetObjectsExtractionParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutObjectsExtractionParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetRecognizerParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutRecognizerParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetPerformPreprocessingDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutPerformPreprocessingDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetPagePreprocessingParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutPagePreprocessingParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetPerformAnalysisDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutPerformAnalysisDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetPageAnalysisParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutPageAnalysisParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetPerformRecognitionDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutPerformRecognitionDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetSynthesisParamsForPageDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutSynthesisParamsForPageDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetProhibitColorObjectsAtProcessingDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutProhibitColorObjectsAtProcessingDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetColorObjectsProhibitingParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Path arrives as LPStr, a null-terminated ANSI string, matching the charPtr delegate
        /// shape.
        /// </summary>
        private static int _SaveToFileDelegateHook(global::System.IntPtr __instance, [MarshalAs(UnmanagedType.LPStr)] string Path)
        {
            return E_NOTIMPL;
        }

        private static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, [MarshalAs(UnmanagedType.LPStr)] string Path)
        {
            return E_NOTIMPL;
        }

        private static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Two wrappers are equal when they wrap the same native address, even as separate objects,
        /// and two nulls are equal.
        /// </summary>
        public static bool operator ==(IPageProcessingParams obj1, IPageProcessingParams obj2)
        {
            if (obj1 is null && obj2 is null) {
                return true;
            }

            // A single null side means unequal, and returning here keeps the address comparison
            // from dereferencing null.
            if ((obj1 is null) != (obj2 is null)) {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IPageProcessingParams obj1, IPageProcessingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) {
                return false;
            }

            // Non-matching types become null, and the overloaded != then makes Equals return false
            // instead of throwing.
            var inst = (obj as IPageProcessingParams);
            return inst != null && inst == this;
        }

        /// <summary>
        /// Derived from the native address, so wrappers that compare equal always hash alike.
        /// </summary>
        public override int GetHashCode()
            => __Instance.GetHashCode();
    }
}
