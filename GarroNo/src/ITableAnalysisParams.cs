using System;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using System.Security;
namespace GarroNo
{
    /// <summary>
    /// <para>Represents the table analysis parameter settings.  These settings define the behavior of the engine during table analysis. You can get the object with the IGarroNo.DocumentAnalysis.TableAnalysisParams property.
    /// </para>
    /// </summary>
    /// <remarks>
    /// </remarks>
    public abstract unsafe partial class ITableAnalysisParams : IDisposable
    {
        /// <summary>
        /// One 8-byte vtable pointer; the layout assumes a 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {

            /// <summary>
            /// Must stay the first field so it lines up with the native vtable pointer.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            /// <summary>
            /// Exact mangled export name of the native default constructor.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITableAnalysisParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            /// <summary>
            /// Exact mangled export name of the native copy constructor; the second argument is the
            /// source object.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITableAnalysisParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);

        }

        /// <summary>
        /// Native address used for identity, hashing and the cache key.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Weak cache; a key may remain after its wrapper has been collected.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITableAnalysisParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITableAnalysisParams>>();

        /// <summary>
        /// Creates an uncached, uncounted wrapper.
        /// </summary>
        internal static ITableAnalysisParams __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new ITableAnalysisParamsInternal(native.ToPointer(), skipVTables, false);
        }

        /// <summary>
        /// Creates a wrapper flagged as originating from a native call.
        /// </summary>
        internal static ITableAnalysisParams __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new ITableAnalysisParamsInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Returns null for a zero pointer; otherwise reuses a live cached wrapper or builds and
        /// registers one.
        /// </summary>
        internal static ITableAnalysisParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<ITableAnalysisParams> managed;
            ITableAnalysisParams result;
            // A collected weak target is treated as a cache miss.
            if (NativeToManagedMap.TryGetValue(native, out managed) && managed.TryGetTarget(out result))
            {
                // Only non-hook reuse increments the count.
                if (!calledFromHook)
                    result.__AddrefCallsCount += 1;
                return result;
            }
            // Concurrent misses can create duplicate wrappers; the last registration stays in the
            // cache.
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);
            // A new wrapper starts with a count of one.
            result.__AddrefCallsCount += 1;
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, ITableAnalysisParams managed)
        {
            // The indexer write replaces any prior entry for this address.
            NativeToManagedMap[native] = new WeakReference<ITableAnalysisParams>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<ITableAnalysisParams> managed;
            // The key removed is __Instance, not the argument.
            NativeToManagedMap.TryRemove(__Instance, out managed);
        }

        /// <summary>
        /// Pointer offset recorded by the subclass.
        /// </summary>
        private protected int __PointerAdjustment;

        /// <summary>
        /// Saved original vtables for later restore.
        /// </summary>
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// Decides whether dispose releases the native object.
        /// </summary>
        private protected bool __ownsNativeInstance;


        /// <summary>
        /// Volatile does not make the += increments atomic.
        /// </summary>
        protected volatile uint __AddrefCallsCount;


        /// <summary>
        /// Finalizer calls dispose with false, so other managed objects must not be touched.
        /// </summary>
        ~ITableAnalysisParams()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Releases now and suppresses finalization so release happens once.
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
        /// Each bool crosses the boundary as a 16-bit short.
        /// </summary>
        public bool SingleLinePerCell
        {
            get
            {
                return GetSingleLinePerCell();
            }

            set
            {
                PutSingleLinePerCell(value);
            }
        }

        public bool SplitOnlyBySeparators
        {
            get
            {
                return GetSplitOnlyBySeparators();
            }

            set
            {
                PutSplitOnlyBySeparators(value);
            }
        }

        public bool DetectCellsOrientation
        {
            get
            {
                return GetDetectCellsOrientation();
            }

            set
            {
                PutDetectCellsOrientation(value);
            }
        }

        /// <summary>
        /// The native remarks say this matters only when DetectCellsOrientation is true; the
        /// wrapper sets it regardless.
        /// </summary>
        public bool DetectCellsInversion
        {
            get
            {
                return GetDetectCellsInversion();
            }

            set
            {
                PutDetectCellsInversion(value);
            }
        }

        /// <summary>
        /// <para>Represents the parent COM Application object.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is an IEngine object.</para>
        /// </returns>
        /// <remarks>
        /// <para>This is a read-only property.</para>
        /// </remarks>
        public abstract global::GarroNo.IEngine GetApplication();

        /// <summary>
        /// <para>Represents whether text should be split by line.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a bool value.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read/write property.</para>
        /// </remarks>
        public abstract bool GetSingleLinePerCell();

        /// <summary>
        /// Setter paired with GetSingleLinePerCell.
        /// </summary>
        public abstract void PutSingleLinePerCell(bool Value);

        /// <summary>
        /// <para>Defines the way in which text should be split into cells.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a bool value.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read/write property.</para>
        /// <para>If set to True, text is divided in to separate cells only when found within visible or invisible boundaries. </para>
        /// <para>If False, text is split into separate cells when found in visible and invisible boundaries, as well as when separated by spaces.</para>
        /// </remarks>
        public abstract bool GetSplitOnlyBySeparators();

        /// <summary>
        /// Setter paired with GetSplitOnlyBySeparators.
        /// </summary>
        public abstract void PutSplitOnlyBySeparators(bool Value);

        /// <summary>
        /// <para>Allows us to copy the properties from another TableAnalysisParams object to this TableAnalysisParams instance.</para>
        /// </summary>
        /// <param name="From">
        /// <para>Provides the object of the TableAnalysisParams whose values will be copied into this ITableAnalysisParams instance.</para>
        /// </param>
        /// <remarks>
        /// </remarks>
        public abstract void CopyFrom(global::GarroNo.TableAnalysisParams From);

        /// <summary>
        /// <para>Allows us to save settings of the TableAnalysisParams instance to a registry.</para>
        /// </summary>
        /// <param name="Path">
        /// <para>Provides the path for saving settings.</para>
        /// </param>
        /// <remarks>
        /// </remarks>
        public abstract void SaveToFile(string Path);

        /// <summary>
        /// <para>Allows us to to initialize a registry with settings previously saved by calling ITableAnalysisParams::SaveToFile<.  These settings define behavior of the engine during table analysis.</para>
        /// </summary>
        /// <param name="Path">
        /// <para>Provides the path for loading settings.</para>
        /// </param>
        /// <remarks>
        /// </remarks>
        public abstract void LoadFromFile(string Path);

        /// <summary>
        /// <para>Allows us to save settings to a block of memory.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is an IHandle object.</para>
        /// </returns>
        /// <remarks>
        /// </remarks>
        public abstract global::GarroNo.IHandle SaveToMemory();

        /// <summary>
        /// <para>Allows us to initialize a TableAnalysisParams object with a block of memory.  These settings define behavior of the engine during table analysis.</para>
        /// </summary>
        /// <param name="HGlobal">
        /// <para>Provides the memory block to initialize a TableAnalysisParams object settings.</para>
        /// </param>
        /// <remarks>
        /// </remarks>
        public abstract void LoadFromMemory(long HGlobal);

        /// <summary>
        /// <para>Defines whether or not text processing takes into account its orientation on the image.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a bool value.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read/write property.</para>
        /// <para>If this property is set to True, detected text will take into account its orientation. This setting slows down the image processing but provides more accurate detection results.</para>
        /// <para>If this property is set to False, detected text does not take into account its orientation. This leads to faster image processing but if there is text with a lot of deflection, the results might be less accurate.</para>
        /// </remarks>
        public abstract bool GetDetectCellsOrientation();

        /// <summary>
        /// Setter paired with GetDetectCellsOrientation.
        /// </summary>
        public abstract void PutDetectCellsOrientation(bool Value);

        /// <summary>
        /// <para>Provides the mode for text processing only if the ITableAnalysisParams.DetectCellsOrientation property to True.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a bool value.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read/write property.</para>
        /// <para>The values of this property can be as follows:</para>
        /// <para>True is the default value and it means that text is probably inverted; search of well inverted text will be performed.</para>
        /// <para>False is a value when text in the image is not inverted in our knowledge; search of well inverted text will be performed.</para>
        /// </remarks>
        public abstract bool GetDetectCellsInversion();

        /// <summary>
        /// Setter paired with GetDetectCellsInversion.
        /// </summary>
        public abstract void PutDetectCellsInversion(bool Value);
    }

    unsafe partial class ITableAnalysisParams
    {
        /// <summary>
        /// Every hook returns the COM HRESULT E_NOTIMPL, 0x80004001, leaving its out slot
        /// unwritten. unchecked lets the constant above int.MaxValue become a negative int.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// A short pointer gives the 16-bit boolean slot that native code writes.
        /// </summary>
        private static int _GetSingleLinePerCellDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutSingleLinePerCellDelegateHook(IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetSplitOnlyBySeparatorsDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutSplitOnlyBySeparatorsDelegateHook(IntPtr __instance, short Value)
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

        private static int _GetDetectCellsOrientationDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutDetectCellsOrientationDelegateHook(IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetDetectCellsInversionDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutDetectCellsInversionDelegateHook(IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }
    }

    unsafe partial class ITableAnalysisParams
    {
        /// <summary>
        /// Static delegates stay reachable so native callbacks remain valid.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_shortPtr _GetSingleLinePerCellDelegateInstance;

        private static Delegates.Func_int_IntPtr_short _PutSingleLinePerCellDelegateInstance;

        private static Delegates.Func_int_IntPtr_shortPtr _GetSplitOnlyBySeparatorsDelegateInstance;

        private static Delegates.Func_int_IntPtr_short _PutSplitOnlyBySeparatorsDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectCellsOrientationDelegateInstance;

        private static Delegates.Func_int_IntPtr_short _PutDetectCellsOrientationDelegateInstance;

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectCellsInversionDelegateInstance;

        private static Delegates.Func_int_IntPtr_short _PutDetectCellsInversionDelegateInstance;

        /// <summary>
        /// Managed vtables shared by all instances.
        /// </summary>
        private static void*[] __ManagedVTables;

        /// <summary>
        /// Native-callable thunks shared by all instances.
        /// </summary>
        private static void*[] _Thunks;

        /// <summary>
        /// Equal when both are null or both wrap the same native pointer.
        /// </summary>
        public static bool operator ==(ITableAnalysisParams obj1, ITableAnalysisParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            // Exactly one null means not equal, and it guards the dereference below.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ITableAnalysisParams obj1, ITableAnalysisParams obj2)
        {
            // Negation of == keeps the two operators consistent.
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Null or another type is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            var inst = obj as ITableAnalysisParams;
            // Uses the overloaded ==, so this compares addresses.
            return (inst != null) && inst == this;
        }

        /// <summary>
        /// Hash of the native address, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
