/*
 * Wraps a native MRZ data object in an abstract managed class. Read-only properties and the
 * Checksum property forward to abstract Get and Put methods, while GetField, GetFieldByType,
 * GetLine and the two export methods are called directly. Wrappers are cached per native address
 * in a static map of weak references. __GetOrCreateInstance reuses a live wrapper or builds an
 * IMrzDataInternal, counting each hand-out made outside a hook. Every static hook here returns the
 * constant -2147467263 without writing its result, and equality and hashing use the native
 * address.
 */
namespace GarroNo
{
    using System;
    using System.Collections.Concurrent;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// Результаты распознавания MRZ паттерна
    /// </summary>
    unsafe public abstract partial class IMrzData : IDisposable
    {
        /// <summary>
        /// Same fixed 8-byte layout as the other wrappers: one pointer-sized field at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imported with cdecl from the GarroNo library by exact entry-point name. The cctor
            /// import below takes an extra pointer _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMrzData@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMrzData@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// One static map shared by all IMrzData wrappers. Its values are weak, so a collected
        /// wrapper leaves an entry that lookups treat as absent.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<global::GarroNo.IMrzData>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<global::GarroNo.IMrzData>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        #region Virtual table interop

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetFieldsCountDelegateInstance;

        /// <summary>
        /// Count hooks receive a raw int pointer for the result. This one returns -2147467263 and
        /// leaves the pointed-to int unchanged.
        /// </summary>
        private static int _GetFieldsCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetLinesCountDelegateInstance;

        private static int _GetLinesCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetChecksumDelegateInstance;
        private static int _GetChecksumDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _PutChecksumDelegateInstance;
        private static int _PutChecksumDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetIsChecksumVerifiedDelegateInstance;

        /// <summary>
        /// The native result slot here is a 16-bit short, while the abstract getter
        /// GetIsChecksumVerified returns bool.
        /// </summary>
        private static int _GetIsChecksumVerifiedDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetHasChecksumDelegateInstance;

        private static int _GetHasChecksumDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_MrzFormatEnumPtr _GetFormatDelegateInstance;

        private static int _GetFormatDelegateHook(global::System.IntPtr __instance, MrzFormatEnum* Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetFieldDelegateInstance;

        /// <summary>
        /// Index and Result are both ignored, so any index gives -2147467263.
        /// </summary>
        private static int _GetFieldDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_MrzFieldTypeEnum_IntPtr _GetFieldByTypeDelegateInstance;

        private static int _GetFieldByTypeDelegateHook(global::System.IntPtr __instance, MrzFieldTypeEnum Type, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetLineDelegateInstance;

        private static int _GetLineDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr_GarroNo_MrzExportFormatEnum _ExportToFileDelegateInstance;

        /// <summary>
        /// ExportToFile has a hook in this region; ExportToFileEx, declared with the abstracts, has
        /// none.
        /// </summary>
        private static int _ExportToFileDelegateHook(global::System.IntPtr __instance, string FileName, MrzExportFormatEnum Format)
        {
            return -2147467263;
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        #endregion

        #region Abstracts
        /// <summary>
        /// ExportParams is typed object, so any value, including null, compiles. What it actually
        /// accepts is decided by the implementing class.
        /// </summary>
        public abstract void ExportToFileEx(string FileName, global::GarroNo.MrzExportFormatEnum Format, object ExportParams);
        public abstract global::GarroNo.IEngine GetApplication();
        public abstract int GetFieldsCount();
        public abstract int GetLinesCount();
        public abstract string GetChecksum();
        public abstract void PutChecksum(string Value);
        public abstract bool GetIsChecksumVerified();
        public abstract bool GetHasChecksum();
        public abstract global::GarroNo.MrzFormatEnum GetFormat();
        /// <summary>
        /// Index defaults to 0 when omitted. This class does no range check against GetFieldsCount.
        /// </summary>
        public abstract global::GarroNo.IMrzField GetField(int Index = 0);
        public abstract global::GarroNo.IMrzField GetFieldByType(global::GarroNo.MrzFieldTypeEnum Type);
        public abstract global::GarroNo.IMrzLine GetLine(int Index);
        public abstract void ExportToFile(string FileName, global::GarroNo.MrzExportFormatEnum Format);
        #endregion

        #region Instance handling

        internal IntPtr __Instance { get; private protected set; }

        internal static global::GarroNo.IMrzData __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return (global::GarroNo.IMrzData) new global::GarroNo.IMrzDataInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        internal static global::GarroNo.IMrzData __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return (global::GarroNo.IMrzData) new global::GarroNo.IMrzDataInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Returns null for a zero address. Otherwise it returns the live mapped wrapper or a newly
        /// registered IMrzDataInternal. It adds one to __AddrefCallsCount on creation and on every
        /// reuse outside a hook.
        /// </summary>
        internal static global::GarroNo.IMrzData __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if(native == IntPtr.Zero)
                return null;

            System.WeakReference<global::GarroNo.IMrzData> w;
            global::GarroNo.IMrzData x;

            if(NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out x)) {
                if(!calledFromHook)
                    x.__AddrefCallsCount++;
                return x;
            } else {
                if(calledFromHook)
                    x = IMrzData.__CreateInstanceFromHook(native);
                else
                    x = IMrzData.__CreateInstanceNoHook(native);
                x.__AddrefCallsCount++;
                IMrzData.__RegisterManagedInstance(native, x);
                return x;
            }
        }

        /// <summary>
        /// Indexer assignment replaces any earlier entry for the address, including one whose
        /// target was collected.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, global::GarroNo.IMrzData managed)
        {
            NativeToManagedMap[native] = new System.WeakReference<IMrzData>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            System.WeakReference<global::GarroNo.IMrzData> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }
        #endregion

        #region Destructors

        /// <summary>
        /// Raised by __GetOrCreateInstance; volatile keeps each read current across threads.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        ~IMrzData()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Runs Dispose(bool) with disposing true, then stops the finalizer from repeating the
        /// cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Properties

        public global::GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Each read calls the abstract getter anew; no count is cached in this class.
        /// </summary>
        public int FieldsCount
        {
            get
            {
                return GetFieldsCount();
            }
        }

        public int LinesCount
        {
            get
            {
                return GetLinesCount();
            }
        }

        public string Checksum
        {
            get
            {
                return GetChecksum();
            }

            set
            {
                PutChecksum(value);
            }
        }

        public bool IsChecksumVerified
        {
            get
            {
                return GetIsChecksumVerified();
            }
        }

        public bool HasChecksum
        {
            get
            {
                return GetHasChecksum();
            }
        }

        public global::GarroNo.MrzFormatEnum Format
        {
            get
            {
                return GetFormat();
            }
        }
        #endregion

        #region Equals & GetHashCode

        /// <summary>
        /// Equal when both are null or both wrap the same native address; one null and one non-null
        /// are unequal.
        /// </summary>
        public static bool operator==(IMrzData obj1, IMrzData obj2)
        {
            if(ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            } else if(ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IMrzData obj1, IMrzData obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// An object that is not an IMrzData fails the as cast and compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(ReferenceEquals(obj, null)) {
                return false;
            }
            IMrzData comp = obj as IMrzData;
            return ((!ReferenceEquals(comp, null)) && (this == comp));
        }

        /// <summary>
        /// Address-based hash, consistent with the == operator above.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion
    }
}
