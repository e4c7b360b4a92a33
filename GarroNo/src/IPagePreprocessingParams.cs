/*
 * Wraps a native object holding page-preprocessing settings in an abstract, disposable managed
 * class whose public properties forward to abstract Get/Put methods that a derived class
 * implements. A shared dictionary of weak references maps each native address to its managed
 * wrapper. __GetOrCreateInstance is the way in: it finds the live wrapper for an address, or
 * creates and registers one, and counts each handout. Equality and hashing follow the wrapped
 * native address rather than object identity. One static hook exists per native method signature,
 * and each returns the COM "not implemented" result without touching its arguments.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;

#pragma warning disable CS1591

namespace GarroNo
{
    public unsafe abstract partial class IPagePreprocessingParams : global::System.IDisposable
    {
        /// <summary>
        /// Standard COM HRESULT for an unimplemented method. The literal 0x80004001 is 2147500033
        /// as an unsigned value, which is above int.MaxValue, so unchecked is needed to reinterpret
        /// the bits as the negative int -2147467263.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>
        /// Per-instance interop state declared private protected, so only derived classes inside
        /// this assembly can reach it.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// One static delegate field per native method, typed by its native signature: the instance
        /// pointer first, then a pointer for a getter's out value or a plain value for a setter's
        /// input.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetOrientationDetectionParamsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _PutOrientationDetectionParamsDelegateInstance;
        /// <summary>
        /// Boolean properties cross as 16-bit short values in these signatures, as a short pointer
        /// for the getter and a short value for the setter.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetCorrectOrientationDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutCorrectOrientationDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetCorrectInvertedImageDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutCorrectInvertedImageDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetCorrectGeometryDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutCorrectGeometryDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetCorrectResolutionDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutCorrectResolutionDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        /// <summary>
        /// Path arguments are typed as char pointers, matching the narrow-string marshalling on the
        /// hook methods below.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetCorrectSkewDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutCorrectSkewDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetCorrectSkewModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutCorrectSkewModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetCorrectShadowsAndHighlightsDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutCorrectShadowsAndHighlightsDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetApplySigmaFilterDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutApplySigmaFilterDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetCropImageDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutCropImageDelegateInstance;

        /// <summary>
        /// Static arrays of native function pointers, so one copy is shared by every instance of
        /// this type.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// The public properties below forward to these abstract accessors, so a derived class
        /// decides how each value is read or written.
        /// </summary>
        public abstract IEngine GetApplication();
        public abstract OrientationDetectionParams GetOrientationDetectionParams();
        public abstract void PutOrientationDetectionParams(OrientationDetectionParams Value);
        public abstract bool GetCorrectOrientation();
        public abstract void PutCorrectOrientation(bool Value);
        public abstract bool GetCorrectInvertedImage();
        public abstract void PutCorrectInvertedImage(bool Value);
        public abstract ThreeStatePropertyValueEnum GetCorrectGeometry();
        public abstract void PutCorrectGeometry(ThreeStatePropertyValueEnum Value);
        public abstract ThreeStatePropertyValueEnum GetCorrectResolution();
        public abstract void PutCorrectResolution(ThreeStatePropertyValueEnum Value);
        /// <summary>
        /// Copy and persistence operations have no property counterparts. SaveToMemory returns an
        /// IHandle, and LoadFromMemory takes the handle value as a long.
        /// </summary>
        public abstract void CopyFrom(PagePreprocessingParams From);
        public abstract void SaveToFile(string Path);
        public abstract void LoadFromFile(string Path);
        public abstract IHandle SaveToMemory();
        public abstract void LoadFromMemory(long HGlobal);
        public abstract ThreeStatePropertyValueEnum GetCorrectSkew();
        public abstract void PutCorrectSkew(ThreeStatePropertyValueEnum Value);
        public abstract int GetCorrectSkewMode();
        public abstract void PutCorrectSkewMode(int Value);
        public abstract ThreeStatePropertyValueEnum GetCorrectShadowsAndHighlights();
        public abstract void PutCorrectShadowsAndHighlights(ThreeStatePropertyValueEnum Value);
        public abstract ThreeStatePropertyValueEnum GetApplySigmaFilter();
        public abstract void PutApplySigmaFilter(ThreeStatePropertyValueEnum Value);
        public abstract ThreeStatePropertyValueEnum GetCropImage();
        public abstract void PutCropImage(ThreeStatePropertyValueEnum Value);

        /// <summary>
        /// Shared by all threads and instances. Values are weak references, so an entry never keeps
        /// a wrapper alive. A collected wrapper leaves a stale entry whose TryGetTarget fails until
        /// the key is overwritten or removed.
        /// </summary>
        internal readonly static ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<IPagePreprocessingParams>> NativeToManagedMap
            = new ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<IPagePreprocessingParams>>();
        
        /// <summary>
        /// Address of the wrapped native object. Equality, hashing and map lookups all key on this
        /// value.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
        
        /// <summary>
        /// The two factories differ only in the last constructor argument, which is false here and
        /// true on the hook path. skipVTables is passed through unchanged.
        /// </summary>
        internal static IPagePreprocessingParams __CreateInstanceNoHook(global::System.IntPtr native,
            bool skipVTables = false)
            => new IPagePreprocessingParamsInternal(native.ToPointer(), skipVTables, false);
        
        internal static IPagePreprocessingParams __CreateInstanceFromHook(global::System.IntPtr native,
            bool skipVTables = false)
            => new IPagePreprocessingParamsInternal(native.ToPointer(), skipVTables, true);
        
        /// <summary>
        /// Returns the one live wrapper for a native address, creating it when none is alive.
        /// Example: a first call for address p with calledFromHook false creates a wrapper, sets
        /// its count to 1 and registers it. A second such call finds it and raises the count to 2.
        /// A call from a hook then finds it and leaves the count at 2.
        /// </summary>
        internal static IPagePreprocessingParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A null native pointer yields null, and nothing is counted or registered.
            if (native == global::System.IntPtr.Zero)
                return null;
            
            // The lock makes lookup, creation and registration one step for callers of this
            // method, so two threads asking for the same new address cannot each create and
            // register a separate wrapper. It also keeps the non-atomic count increments from
            // interleaving.
            lock (NativeToManagedMap)
            {
                // Both tests are needed because the key can still be present after its weak target
                // has been collected; in that case a fresh wrapper replaces it below.
                if (NativeToManagedMap.TryGetValue(native, out var w) && w.TryGetTarget(out var result))
                {
                    // A found wrapper handed to a hook is not counted; every other caller adds
                    // one.
                    if (!calledFromHook)
                        result.__AddrefCallsCount++;
            
                    return result;
                }

                if (calledFromHook)
                    result = __CreateInstanceFromHook(native);
                else
                    result = __CreateInstanceNoHook(native);
                    
                // A newly created wrapper is counted once, whichever factory made it, including on
                // the hook path.
                result.__AddrefCallsCount++;
                __RegisterManagedInstance(native, result);
                return result;
            }
        }
        
        /// <summary>
        /// Indexer assignment adds a new entry or overwrites an existing one, so re-registering an
        /// address replaces any stale weak reference.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPagePreprocessingParams managed)
            => NativeToManagedMap[native] = new global::System.WeakReference<IPagePreprocessingParams>(managed);
        
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
            => NativeToManagedMap.TryRemove(__Instance, out _);
        
        
        /// <summary>
        /// Native layout as seen from managed code: 8 bytes holding only the interface's vtable
        /// pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Native constructors bound by exported entry-point name with the cdecl convention.
            /// The first takes only the memory to construct into, and the second takes one more
            /// object pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="??0IPagePreprocessingParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="??0IPagePreprocessingParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        
        /// <summary>
        /// Counts how many times __GetOrCreateInstance handed this wrapper out. volatile stops
        /// reads and writes from being cached, but ++ is still a separate read and write.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        
        /// <summary>
        /// Finalizer path: runs Dispose(false) when the wrapper is collected without Dispose having
        /// been called.
        /// </summary>
        ~IPagePreprocessingParams()
        {
            Dispose(false);
        }

        /// <summary>
        /// <para>Releases unmanaged and - optionally - managed resources</para>
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) runs first. SuppressFinalize then prevents a later finalizer call to
            // Dispose(false) for the same object.
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Read-only: the engine can be fetched through this wrapper but never set.
        /// </summary>
        public IEngine Application { get { return GetApplication(); } }

        public OrientationDetectionParams OrientationDetectionParams { get { return GetOrientationDetectionParams(); } set { PutOrientationDetectionParams(value); } }

        /// <summary>
        /// Each get or set calls the abstract method every time; the wrapper caches nothing.
        /// </summary>
        public bool CorrectOrientation { get { return GetCorrectOrientation(); } set { PutCorrectOrientation((bool)value); } }

        public bool CorrectInvertedImage { get { return GetCorrectInvertedImage(); } set { PutCorrectInvertedImage((bool)value); } }

        public ThreeStatePropertyValueEnum CorrectGeometry { get { return GetCorrectGeometry(); } set { PutCorrectGeometry(value); } }

        public ThreeStatePropertyValueEnum CorrectResolution { get { return GetCorrectResolution(); } set { PutCorrectResolution(value); } }

        public ThreeStatePropertyValueEnum CorrectSkew { get { return GetCorrectSkew(); } set { PutCorrectSkew(value); } }

        public int CorrectSkewMode { get { return GetCorrectSkewMode(); } set { PutCorrectSkewMode((int)value); } }

        public ThreeStatePropertyValueEnum CorrectShadowsAndHighlights { get { return GetCorrectShadowsAndHighlights(); } set { PutCorrectShadowsAndHighlights(value); } }

        public ThreeStatePropertyValueEnum ApplySigmaFilter { get { return GetApplySigmaFilter(); } set { PutApplySigmaFilter(value); } }

        public ThreeStatePropertyValueEnum CropImage { get { return GetCropImage(); } set { PutCropImage(value); } }

        /// <summary>
        /// Every hook below ignores its arguments, writes nothing through any result pointer and
        /// returns E_NOTIMPL, so a caller that checks the HRESULT sees a failure and must not read
        /// the out value.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static int _GetOrientationDetectionParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutOrientationDetectionParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetCorrectOrientationDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutCorrectOrientationDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetCorrectInvertedImageDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutCorrectInvertedImageDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetCorrectGeometryDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum* Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutCorrectGeometryDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetCorrectResolutionDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum* Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutCorrectResolutionDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum Value)
        {
            return E_NOTIMPL;
        }

        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Path is marshalled as LPStr, a null-terminated ANSI string, matching the charPtr
        /// delegate types.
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

        private static int _GetCorrectSkewDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum* Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutCorrectSkewDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetCorrectSkewModeDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutCorrectSkewModeDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetCorrectShadowsAndHighlightsDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum* Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutCorrectShadowsAndHighlightsDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetApplySigmaFilterDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum* Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutApplySigmaFilterDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum Value)
        {
            return E_NOTIMPL;
        }

        private static int _GetCropImageDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum* Result)
        {
            return E_NOTIMPL;
        }

        private static int _PutCropImageDelegateHook(global::System.IntPtr __instance, ThreeStatePropertyValueEnum Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Compares wrappers by native address, so two distinct wrapper objects around the same
        /// native pointer are equal, and null equals only null.
        /// </summary>
        public static bool operator ==(IPagePreprocessingParams obj1, IPagePreprocessingParams obj2)
        {
            if (obj1 is null && obj2 is null) {
                return true;
            }

            // Exactly one side is null, so they are unequal. This check also keeps the dereference
            // below from reaching a null.
            if ((obj1 is null) != (obj2 is null)) {
                return false;
            }

            // Both sides are non-null here. Example: two wrappers whose __Instance is the same
            // address compare equal even if created separately.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IPagePreprocessingParams obj1, IPagePreprocessingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) {
                return false;
            }

            // The as cast yields null for other types, and the overloaded != then returns false,
            // so Equals answers false rather than throwing.
            var inst = (obj as IPagePreprocessingParams);
            return inst != null && inst == this;
        }

        /// <summary>
        /// Hashes the native address so that equal wrappers, which share __Instance, also share a
        /// hash code.
        /// </summary>
        public override int GetHashCode()
            => __Instance.GetHashCode();
    }
}
