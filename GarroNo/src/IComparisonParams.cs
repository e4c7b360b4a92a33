/*
 * Exposes the comparator's highlighting switches as seven boolean properties plus a read-only
 * Application. Each property is a thin get/set pair that forwards to an abstract Get… or Put…
 * method implemented by a concrete subclass. Native addresses become wrappers through
 * __GetOrCreateInstance and a static map of weak references, so repeated lookups for one live
 * address yield the same wrapper. Equality and hashing follow the native address. On the native
 * side each flag crosses as a 16-bit short, read through a pointer and written by value, and every
 * static hook returns one fixed code.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The <b>IComparisonParams</b> interface provides properties for customizing the rules for differences highlighting by a comparator. The object containing the IComparisonParams instance can be obtained via the IComparator.ComparisonParams property.
    /// </para>
    /// <para>See also:
    /// <see cref="IEngine" />
    /// </para>
    /// </summary>
    public unsafe abstract partial class IComparisonParams : IDisposable
    {
        /// <summary>
        /// Single pointer-sized field at offset 0; the explicit Size of 8 equals one pointer only
        /// in a 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IComparisonParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IComparisonParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;

        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected bool __ownsNativeInstance;

        internal static IComparisonParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false) => new GarroNo.IComparisonParamsInternal((__Internal*) native, skipVTables, hook: false);

        internal static IComparisonParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false) => new GarroNo.IComparisonParamsInternal((__Internal*) native, skipVTables, hook: true);

        /// <summary>
        /// Static per-class table, separate from the other wrapper types' tables. It holds weak
        /// references, so being listed here does not keep a wrapper alive.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IComparisonParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IComparisonParams>>();

        /// <summary>
        /// Zero maps to null. A live entry is returned as is, with its count raised only for
        /// non-hook callers. A missing or collected entry yields a new wrapper whose count is
        /// raised once and which then replaces the old entry. Example: non-hook, non-hook, hook for
        /// one address leaves a single wrapper with a count of two.
        /// </summary>
        internal static IComparisonParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            WeakReference<IComparisonParams> value;
            IComparisonParams managed;
            if (NativeToManagedMap.TryGetValue(native, out value) && value.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;

                return managed;
            }

            // The hook flag only selects which factory builds the wrapper here; both paths
            // continue to the same count increment and registration.
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native, skipVTables: false);
            else
                managed = __CreateInstanceNoHook(native, skipVTables: false);
            managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IComparisonParams @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IComparisonParams>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IComparisonParams> value;
            NativeToManagedMap.TryRemove(this.__Instance, out value);
        }

        protected volatile uint __AddrefCallsCount;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        // The application object.
        public abstract global::GarroNo.IEngine GetApplication();

        // Specifies whether tables should be compared separately from the text.
        public abstract bool GetCompareTablesSeparatelyFromText();

        /// <summary>
        /// Setter half of CompareTablesSeparatelyFromText. The property passes the value straight
        /// through, with no comparison to the current value, so writing the same value again still
        /// reaches the subclass.
        /// </summary>
        public abstract void PutCompareTablesSeparatelyFromText(bool Value);

        // Specifies whether OCR errors should be corrected while comparing documents or not.
        public abstract bool GetCorrectOcrErrors();

        /// <summary>
        /// No code here ties this flag to UseDoubleLanguageAgreementMode. Each Put method is
        /// independent, so the order in which the two flags are set makes no difference at this
        /// layer.
        /// </summary>
        public abstract void PutCorrectOcrErrors(bool Value);

        // Set this property to True to detect differences between strings of words also by detecting differences between spaces between the words.
        public abstract bool GetDetectWhiteSpaceChanges();

        /// <summary>
        /// Receives whatever the DetectWhiteSpaceChanges setter is given; both true and false are
        /// forwarded unchanged.
        /// </summary>
        public abstract void PutDetectWhiteSpaceChanges(bool Value);

        // Set this property to True to detect differences between one-letter non-digit symbols.
        public abstract bool GetDetectOneLetterNonDigitChanges();

        /// <summary>
        /// Paired with GetDetectOneLetterNonDigitChanges. Whether a later get returns this value
        /// depends entirely on the subclass, since nothing is stored in this class.
        /// </summary>
        public abstract void PutDetectOneLetterNonDigitChanges(bool Value);

        // Set this property to True to detect differences between punctuators.
        public abstract bool GetDetectPunctuatorChanges();

        /// <summary>
        /// Called only through the DetectPunctuatorChanges setter in this class; a subclass may
        /// still be called directly, skipping the property.
        /// </summary>
        public abstract void PutDetectPunctuatorChanges(bool Value);

        // Set this property to True to detect differences between running lines (which are printed on every page such as running heads and page numbers).
        public abstract bool GetDetectRunningTitleChanges();

        /// <summary>
        /// Setter for DetectRunningTitleChanges. Like every Put here it returns nothing, so a
        /// subclass that rejects a value can only signal that by throwing.
        /// </summary>
        public abstract void PutDetectRunningTitleChanges(bool Value);

        // Recognize text using two OCR languages and correct detected OCR errors (if CorrectOcrErrors=True) using both recognition results for one page.
        public abstract bool GetUseDoubleLanguageAgreementMode();

        /// <summary>
        /// Last of the seven independent flag setters; the matching getter is read back through the
        /// UseDoubleLanguageAgreementMode property.
        /// </summary>
        public abstract void PutUseDoubleLanguageAgreementMode(bool Value);

        /// <summary>
        /// Runs only when Dispose() was skipped, since Dispose() suppresses finalization; passing
        /// false tells Dispose(bool) it was reached from the finalizer.
        /// </summary>
        ~IComparisonParams()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public global::GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Nothing is cached in this class: every get calls the subclass getter again, and every
        /// set goes straight to the subclass setter.
        /// </summary>
        public bool CompareTablesSeparatelyFromText
        {
            get
            {
                return GetCompareTablesSeparatelyFromText();
            }

            set
            {
                PutCompareTablesSeparatelyFromText(value);
            }
        }

        public bool CorrectOcrErrors
        {
            get
            {
                return GetCorrectOcrErrors();
            }

            set
            {
                PutCorrectOcrErrors(value);
            }
        }

        public bool DetectWhiteSpaceChanges
        {
            get
            {
                return GetDetectWhiteSpaceChanges();
            }

            set
            {
                PutDetectWhiteSpaceChanges(value);
            }
        }

        public bool DetectOneLetterNonDigitChanges
        {
            get
            {
                return GetDetectOneLetterNonDigitChanges();
            }

            set
            {
                PutDetectOneLetterNonDigitChanges(value);
            }
        }

        public bool DetectPunctuatorChanges
        {
            get
            {
                return GetDetectPunctuatorChanges();
            }

            set
            {
                PutDetectPunctuatorChanges(value);
            }
        }

        public bool DetectRunningTitleChanges
        {
            get
            {
                return GetDetectRunningTitleChanges();
            }

            set
            {
                PutDetectRunningTitleChanges(value);
            }
        }

        public bool UseDoubleLanguageAgreementMode
        {
            get
            {
                return GetUseDoubleLanguageAgreementMode();
            }

            set
            {
                PutUseDoubleLanguageAgreementMode(value);
            }
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Native readers of a flag pass a pointer to a 16-bit short marked I2 rather than a bool.
        /// This hook returns the fixed code unchecked((int)0x80004001), which is -2147467263 as a
        /// signed int, and never writes through Result.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetCompareTablesSeparatelyFromTextDelegateInstance;

        private static unsafe int _GetCompareTablesSeparatelyFromTextDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Flag writers pass the short by value. The hook ignores it and returns the same fixed
        /// code, so no state changes on this path.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutCompareTablesSeparatelyFromTextDelegateInstance;

        private static int _PutCompareTablesSeparatelyFromTextDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short Value)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Same shape as the other short-pointer readers: Result is left as the caller supplied it.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetCorrectOcrErrorsDelegateInstance;

        private static unsafe int _GetCorrectOcrErrorsDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// By-value short writer; Value is ignored.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutCorrectOcrErrorsDelegateInstance;

        private static int _PutCorrectOcrErrorsDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectWhiteSpaceChangesDelegateInstance;

        private static unsafe int _GetDetectWhiteSpaceChangesDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectWhiteSpaceChangesDelegateInstance;

        private static int _PutDetectWhiteSpaceChangesDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectOneLetterNonDigitChangesDelegateInstance;

        private static unsafe int _GetDetectOneLetterNonDigitChangesDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectOneLetterNonDigitChangesDelegateInstance;

        private static int _PutDetectOneLetterNonDigitChangesDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short Value)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Reader hook for the punctuator flag, with the same fixed return code and no write
        /// through Result.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectPunctuatorChangesDelegateInstance;

        private static unsafe int _GetDetectPunctuatorChangesDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectPunctuatorChangesDelegateInstance;

        private static int _PutDetectPunctuatorChangesDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectRunningTitleChangesDelegateInstance;

        private static unsafe int _GetDetectRunningTitleChangesDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectRunningTitleChangesDelegateInstance;

        private static int _PutDetectRunningTitleChangesDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short Value)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Reader hook for the double-language flag; like each hook in this class, it is static and
        /// has no access to a wrapper instance.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetUseDoubleLanguageAgreementModeDelegateInstance;

        private static unsafe int _GetUseDoubleLanguageAgreementModeDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_short _PutUseDoubleLanguageAgreementModeDelegateInstance;

        private static int _PutUseDoubleLanguageAgreementModeDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I2)] short Value)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Null against null is equal and null against non-null is unequal; otherwise the native
        /// addresses decide, regardless of which managed objects hold them.
        /// </summary>
        public static bool operator==(IComparisonParams obj1, IComparisonParams obj2)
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
        
        public static bool operator!=(IComparisonParams obj1, IComparisonParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A non-IComparisonParams argument casts to null and yields false; the final check goes
        /// through the address-based operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            var other = obj as IComparisonParams;
            return other != null && other == this;
        }

        /// <summary>
        /// Hashes the native address, so wrappers that compare equal also hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
