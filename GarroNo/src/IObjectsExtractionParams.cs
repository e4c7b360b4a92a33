/*
 * Wraps a native object that begins with a single vtable pointer, presenting about a dozen
 * settings as managed properties on an abstract class. Callers obtain wrappers through
 * __GetOrCreateInstance, which reuses a live wrapper from a static weak-reference map keyed by
 * native address, or creates an IObjectsExtractionParamsInternal, counts it and records it. Most
 * properties are bool on the managed side and short in the matching native hook signature; one is
 * an enum. Every hook returns E_NOTIMPL, so behaviour comes from the abstract members that
 * subclasses override. Wrapper identity for ==, Equals and GetHashCode is the native address.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    public unsafe abstract partial class IObjectsExtractionParams : IDisposable
    {
        /// <summary>
        /// Explicit 8-byte layout with one pointer field at offset 0. It describes only the leading
        /// vtable pointer of the native object.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Cdecl import of the native constructor by its exact export name. It receives the
            /// object address and returns an IntPtr, and binding fails at the first call if the
            /// name does not match the library.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IObjectsExtractionParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Import that takes a second address, _0, in addition to __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IObjectsExtractionParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }

    public unsafe abstract partial class IObjectsExtractionParams : IDisposable
    {
        /// <summary>
        /// Process-wide table from native address to a weakly held wrapper, safe for concurrent
        /// access. An entry may still exist after its wrapper has been collected.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IObjectsExtractionParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IObjectsExtractionParams>>();

        /// <summary>
        /// Per-instance fields settable only by derived classes in this assembly, because they are
        /// private protected.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Native address this wrapper stands for; equality, hashing and the map all key on it.
        /// </summary>
        internal System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Factory with the third constructor argument false. The wrapper is returned unregistered
        /// and uncounted.
        /// </summary>
        internal static IObjectsExtractionParams __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IObjectsExtractionParamsInternal(native.ToPointer(), skipVTables, false);
        }

        /// <summary>
        /// Identical to __CreateInstanceNoHook but passes true as the third argument; registration
        /// and counting remain the caller's job.
        /// </summary>
        internal static IObjectsExtractionParams __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IObjectsExtractionParamsInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Lookup-or-create. Trace for address B: a non-hook call with no live entry builds a
        /// wrapper and raises its count from 0 to 1; a hook call then finds it and keeps it at 1; a
        /// later non-hook call raises it to 2.
        /// </summary>
        internal static IObjectsExtractionParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            // IntPtr.Zero returns null at once; the map is not consulted.
            if (native == IntPtr.Zero) return null;

            WeakReference<IObjectsExtractionParams> nativeWRef;
            IObjectsExtractionParams result;
            // An entry only counts when its weak reference still has a target. A collected target
            // drops through to creation, and the new wrapper overwrites the old entry.
            if (NativeToManagedMap.TryGetValue(native, out nativeWRef) && nativeWRef.TryGetTarget(out result))
            {
                // Only non-hook callers bump the count when a wrapper is reused.
                if (!calledFromHook)
                    result.__AddrefCallsCount++;

                return result;
            }

            // The hook flag selects the factory; the skipVTables argument keeps its default of
            // false in both cases.
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);

            // A freshly built wrapper is always counted once, even when calledFromHook is true.
            result.__AddrefCallsCount++;

            // Stored after counting, replacing any earlier entry for this address.
            __RegisterManagedInstance(native, result);

            return result;
        }

        /// <summary>
        /// Wraps the instance in a new weak reference and assigns it by indexer, so a second call
        /// for the same address wins over the first.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, IObjectsExtractionParams managed)
        {
            NativeToManagedMap[native] = new WeakReference<IObjectsExtractionParams>(managed);
        }

        /// <summary>
        /// Keys the removal on this object's own __Instance. A missing key makes TryRemove return
        /// false without an exception.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IObjectsExtractionParams> nativeWRef;
            NativeToManagedMap.TryRemove(__Instance, out nativeWRef);
        }

        /// <summary>
        /// Handout counter that __GetOrCreateInstance sets to one at creation and raises on each
        /// non-hook reuse.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Finalizer
        /// </summary>
        ~IObjectsExtractionParams()
        {
            // The false argument tells Dispose(bool) that it was reached from finalization, not
            // from an explicit Dispose() call.
            Dispose(false);
        }

        /// <summary>
        /// Implements IDisposable
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize comes after the disposal work, so the finalizer will not run
            // Dispose(false) again for an already disposed object.
            Dispose(disposing: true);
            global::System.GC.SuppressFinalize(this);
        }
    }

    public unsafe abstract partial class IObjectsExtractionParams : IDisposable
    {
        /// <summary>
        /// Getter only, with no Put method; each access calls GetApplication.
        /// </summary>
        public IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        /// <summary>
        /// Forwards reads to GetProhibitColorImage and writes to PutProhibitColorImage; the native
        /// hook pair uses short where this uses bool.
        /// </summary>
        public bool ProhibitColorImage
        {
            get
            {
                var __ret = GetProhibitColorImage();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutProhibitColorImage(__arg0);
            }
        }

        /// <summary>
        /// Same forwarding shape, through GetFastObjectsExtraction and PutFastObjectsExtraction.
        /// </summary>
        public bool FastObjectsExtraction
        {
            get
            {
                var __ret = GetFastObjectsExtraction();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutFastObjectsExtraction(__arg0);
            }
        }

        /// <summary>
        /// Routes to GetRemoveTexture and PutRemoveTexture with no caching, so each read asks the
        /// derived class again.
        /// </summary>
        public bool RemoveTexture
        {
            get
            {
                var __ret = GetRemoveTexture();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutRemoveTexture(__arg0);
            }
        }

        /// <summary>
        /// Bool property over GetRemoveGarbage and PutRemoveGarbage; the value passes through
        /// unchanged in both directions.
        /// </summary>
        public bool RemoveGarbage
        {
            get
            {
                var __ret = GetRemoveGarbage();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutRemoveGarbage(__arg0);
            }
        }

        /// <summary>
        /// Reads and writes go straight to GetDetectPorousText and PutDetectPorousText.
        /// </summary>
        public bool DetectPorousText
        {
            get
            {
                var __ret = GetDetectPorousText();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutDetectPorousText(__arg0);
            }
        }

        /// <summary>
        /// Backed by GetDetectMatrixPrinter and PutDetectMatrixPrinter, with a short-typed native
        /// hook pair beside them.
        /// </summary>
        public bool DetectMatrixPrinter
        {
            get
            {
                var __ret = GetDetectMatrixPrinter();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutDetectMatrixPrinter(__arg0);
            }
        }

        /// <summary>
        /// The only enum-typed setting in this class; its native getter hook receives a
        /// SourceContentReuseModeEnum pointer rather than a short pointer.
        /// </summary>
        public GarroNo.SourceContentReuseModeEnum SourceContentReuseMode
        {
            get
            {
                var __ret = GetSourceContentReuseMode();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutSourceContentReuseMode(__arg0);
            }
        }

        /// <summary>
        /// Forwards to GetProhibitDottedSeparators and PutProhibitDottedSeparators.
        /// </summary>
        public bool ProhibitDottedSeparators
        {
            get
            {
                var __ret = GetProhibitDottedSeparators();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutProhibitDottedSeparators(__arg0);
            }
        }

        /// <summary>
        /// Bool over GetEnableAggressiveTextExtraction and PutEnableAggressiveTextExtraction, with
        /// no validation here.
        /// </summary>
        public bool EnableAggressiveTextExtraction
        {
            get
            {
                var __ret = GetEnableAggressiveTextExtraction();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutEnableAggressiveTextExtraction(__arg0);
            }
        }

        /// <summary>
        /// Passes through to GetDetectTextOnPictures and PutDetectTextOnPictures.
        /// </summary>
        public bool DetectTextOnPictures
        {
            get
            {
                var __ret = GetDetectTextOnPictures();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutDetectTextOnPictures(__arg0);
            }
        }

        /// <summary>
        /// Last bool setting, backed by GetDetectInvertedZones and PutDetectInvertedZones.
        /// </summary>
        public bool DetectInvertedZones
        {
            get
            {
                var __ret = GetDetectInvertedZones();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutDetectInvertedZones(__arg0);
            }
        }

        /// <summary>
        /// COM "not implemented" status. Written as unchecked so that 0x80004001, which is above
        /// int.MaxValue, becomes a negative int.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>
        /// Each ...DelegateInstance field is a static delegate whose type name spells out the
        /// native signature, and the hook below it has that same parameter list.
        /// </summary>
        static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// This hook returns E_NOTIMPL without touching Result, as does every other hook in this
        /// class.
        /// </summary>
        static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetProhibitColorImageDelegateInstance;

        /// <summary>
        /// Native-shaped bool getter: the flag would be written through a short pointer and the int
        /// return carries the status.
        /// </summary>
        static int _GetProhibitColorImageDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_short _PutProhibitColorImageDelegateInstance;

        /// <summary>
        /// Native-shaped setter receiving the flag as a short.
        /// </summary>
        static int _PutProhibitColorImageDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetFastObjectsExtractionDelegateInstance;

        static int _GetFastObjectsExtractionDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_short _PutFastObjectsExtractionDelegateInstance;

        static int _PutFastObjectsExtractionDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetRemoveTextureDelegateInstance;

        static int _GetRemoveTextureDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_short _PutRemoveTextureDelegateInstance;

        static int _PutRemoveTextureDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetRemoveGarbageDelegateInstance;

        static int _GetRemoveGarbageDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_short _PutRemoveGarbageDelegateInstance;

        static int _PutRemoveGarbageDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetDetectPorousTextDelegateInstance;

        static int _GetDetectPorousTextDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_short _PutDetectPorousTextDelegateInstance;

        static int _PutDetectPorousTextDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetDetectMatrixPrinterDelegateInstance;

        static int _GetDetectMatrixPrinterDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_short _PutDetectMatrixPrinterDelegateInstance;

        static int _PutDetectMatrixPrinterDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_GarroNo_SourceContentReuseModeEnumPtr _GetSourceContentReuseModeDelegateInstance;

        /// <summary>
        /// Getter hook for the enum setting, taking a typed enum pointer for the result.
        /// </summary>
        static int _GetSourceContentReuseModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.SourceContentReuseModeEnum* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_GarroNo_SourceContentReuseModeEnum _PutSourceContentReuseModeDelegateInstance;

        /// <summary>
        /// Setter hook that takes the enum by value.
        /// </summary>
        static int _PutSourceContentReuseModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.SourceContentReuseModeEnum Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Hook for SaveToFile, taking the path as a managed string.
        /// </summary>
        static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;

        static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;

        /// <summary>
        /// The long parameter mirrors the long HGlobal argument of the abstract LoadFromMemory.
        /// </summary>
        static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        /// <summary>
        /// Hook shaped as the native CopyFrom, which receives the source object as a raw pointer.
        /// </summary>
        static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetProhibitDottedSeparatorsDelegateInstance;

        static int _GetProhibitDottedSeparatorsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_short _PutProhibitDottedSeparatorsDelegateInstance;

        static int _PutProhibitDottedSeparatorsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetEnableAggressiveTextExtractionDelegateInstance;

        static int _GetEnableAggressiveTextExtractionDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_short _PutEnableAggressiveTextExtractionDelegateInstance;

        static int _PutEnableAggressiveTextExtractionDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetDetectTextOnPicturesDelegateInstance;

        static int _GetDetectTextOnPicturesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_short _PutDetectTextOnPicturesDelegateInstance;

        static int _PutDetectTextOnPicturesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetDetectInvertedZonesDelegateInstance;

        static int _GetDetectInvertedZonesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_short _PutDetectInvertedZonesDelegateInstance;

        static int _PutDetectInvertedZonesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Static pointer tables shared across all instances of the class.
        /// </summary>
        static void*[] __ManagedVTables;

        static void*[] _Thunks;

        /// <summary>
        /// Abstract surface implemented by subclasses such as IObjectsExtractionParamsInternal; the
        /// properties above call straight into these members.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();

        public abstract bool GetProhibitColorImage();

        public abstract void PutProhibitColorImage(bool Value);

        public abstract bool GetFastObjectsExtraction();

        public abstract void PutFastObjectsExtraction(bool Value);

        public abstract bool GetRemoveTexture();

        public abstract void PutRemoveTexture(bool Value);

        public abstract bool GetRemoveGarbage();

        public abstract void PutRemoveGarbage(bool Value);

        public abstract bool GetDetectPorousText();

        public abstract void PutDetectPorousText(bool Value);

        public abstract bool GetDetectMatrixPrinter();

        public abstract void PutDetectMatrixPrinter(bool Value);

        /// <summary>
        /// The enum pair behind SourceContentReuseMode.
        /// </summary>
        public abstract global::GarroNo.SourceContentReuseModeEnum GetSourceContentReuseMode();

        public abstract void PutSourceContentReuseMode(global::GarroNo.SourceContentReuseModeEnum Value);

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        /// <summary>
        /// Returns an IHandle; LoadFromMemory below takes a long named HGlobal.
        /// </summary>
        public abstract global::GarroNo.IHandle SaveToMemory();

        public abstract void LoadFromMemory(long HGlobal);

        /// <summary>
        /// Takes the concrete ObjectsExtractionParams type, not this abstract class.
        /// </summary>
        public abstract void CopyFrom(global::GarroNo.ObjectsExtractionParams From);

        public abstract bool GetProhibitDottedSeparators();

        public abstract void PutProhibitDottedSeparators(bool Value);

        public abstract bool GetEnableAggressiveTextExtraction();

        public abstract void PutEnableAggressiveTextExtraction(bool Value);

        public abstract bool GetDetectTextOnPictures();

        public abstract void PutDetectTextOnPictures(bool Value);

        public abstract bool GetDetectInvertedZones();

        public abstract void PutDetectInvertedZones(bool Value);

        /// <summary>
        /// Address-based equality: separate wrappers sharing one __Instance are equal.
        /// </summary>
        public static bool operator ==(GarroNo.IObjectsExtractionParams obj1, GarroNo.IObjectsExtractionParams obj2)
        {
            // Uses ReferenceEquals rather than == so that the null test does not call back into
            // this operator.
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
            {
                return true;
            }

            // Fires when exactly one operand is null. Example: obj1 set and obj2 null gives !false
            // = true against !true = false, so the result is false.
            if (!object.ReferenceEquals(obj1, null) != !object.ReferenceEquals(obj2, null))
            {
                return false;
            }

            // Both operands are non-null at this point.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(GarroNo.IObjectsExtractionParams obj1, GarroNo.IObjectsExtractionParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Non-matching types become null through the as-cast and give false; matching ones defer
        /// to operator==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var ret = obj as GarroNo.IObjectsExtractionParams;

            return ret != null && ret == this;
        }

        /// <summary>
        /// Hashes the native address so that it agrees with operator==. A wrapper's hash moves if
        /// __Instance is reassigned.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
