using System;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using System.Security;
namespace GarroNo
{
    /// <summary>
    /// <para>Represents the text language parameters, including the letters to be allowed/prohibited or added to the default letter set of a particular language, the prohibiting dictionaries and base character sets.
    /// This object is used as an argument for the IGarroNo.TextLanguages.Add method.
    /// </para>
    /// </summary>
    /// <remarks>
    /// </remarks>
    public abstract unsafe partial class ITextLanguage : IDisposable
    {
        /// <summary>
        /// One vtable pointer at offset zero; the size of 8 assumes a 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {

            /// <summary>
            /// Must stay at offset zero as the native interface pointer; moving it breaks every
            /// virtual call.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            /// <summary>
            /// Mangled C++ default-constructor export; the name must match the native symbol
            /// exactly.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITextLanguage@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            /// <summary>
            /// Mangled copy-constructor export; the second argument is the native source object.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITextLanguage@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);

        }

        /// <summary>
        /// Native address behind this wrapper; equality, hashing and the cache all key on it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Weak cache from native address to wrapper; an entry can outlive its collected target.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITextLanguage>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITextLanguage>>();

        /// <summary>
        /// Builds a wrapper without registering it or counting a reference.
        /// </summary>
        internal static ITextLanguage __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new ITextLanguageInternal(native.ToPointer(), skipVTables, false);
        }

        /// <summary>
        /// As above, but flags the wrapper as created from a native-side call.
        /// </summary>
        internal static ITextLanguage __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new ITextLanguageInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Single entry point for wrapping a native pointer; returns null for a zero pointer and
        /// reuses a live cached wrapper when one exists.
        /// </summary>
        internal static ITextLanguage __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<ITextLanguage> managed;
            ITextLanguage result;
            // A present key with a collected target falls through to building a new wrapper.
            if (NativeToManagedMap.TryGetValue(native, out managed) && managed.TryGetTarget(out result))
            {
                // Hook-originated reuse leaves the count alone; any other reuse adds one.
                if (!calledFromHook)
                    result.__AddrefCallsCount += 1;
                return result;
            }
            // Two threads missing the cache together can each build a wrapper, and the later
            // registration wins.
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);
            // A newly built wrapper always starts with a count of one.
            result.__AddrefCallsCount += 1;
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, ITextLanguage managed)
        {
            // Overwrites any existing entry for the same address.
            NativeToManagedMap[native] = new WeakReference<ITextLanguage>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<ITextLanguage> managed;
            // Removes by this wrapper's own __Instance rather than by the argument.
            NativeToManagedMap.TryRemove(__Instance, out managed);
        }

        /// <summary>
        /// Offset between the given native pointer and the stored address, set by the subclass.
        /// </summary>
        private protected int __PointerAdjustment;

        /// <summary>
        /// Original native vtables, kept so they can be restored.
        /// </summary>
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// Whether dispose frees the native object.
        /// </summary>
        private protected bool __ownsNativeInstance;


        /// <summary>
        /// Volatile only for visibility; the += updates are not atomic.
        /// </summary>
        protected volatile uint __AddrefCallsCount;


        /// <summary>
        /// Finalizer path runs with disposing false and must not touch other managed objects.
        /// </summary>
        ~ITextLanguage()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Dispose pattern: release now, then suppress the finalizer to avoid a second release.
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
        /// Strings are marshalled across the boundary in both directions on every access, with no
        /// caching.
        /// </summary>
        public string InternalName
        {
            get
            {
                return GetInternalName();
            }

            set
            {
                PutInternalName(value);
            }
        }

        /// <summary>
        /// Read-only: the collection object is returned, not replaced, so changes go through that
        /// object.
        /// </summary>
        public IBaseLanguages BaseLanguages
        {
            get
            {
                return GetBaseLanguages();
            }
        }

        public IDictionaryDescriptions ProhibitingDictionaries
        {
            get
            {
                return GetProhibitingDictionaries();
            }
        }

        public GarroNo.TextCategoryEnum ImpliedTextCategory
        {
            get
            {
                return GetImpliedTextCategory();
            }

            set
            {
                PutImpliedTextCategory(value);
            }
        }

        /// <summary>
        /// Read-only; per the native remarks it is empty until the language is bound to a field.
        /// </summary>
        public string RecognitionSet
        {
            get
            {
                return GetRecognitionSet();
            }
        }

        /// <summary>
        /// <para>Represents the parent COM Application object.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is an IEngine object.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read-only.</para>
        /// </remarks>
        public abstract global::GarroNo.IEngine GetApplication();

        /// <summary>
        /// <para>Represents the internal name of the dictionary.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a string value.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read/write property.</para>
        /// </remarks>
        public abstract string GetInternalName();

        /// <summary>
        /// Setter paired with GetInternalName.
        /// </summary>
        public abstract void PutInternalName(string Value);

        /// <summary>
        /// <para>Represents the language's letter set.</para>
        /// </summary>
        /// <param name="Type">
        /// <para>Provides the TextLanguageLetterSetEnum which indicates the type of the letter set that is String holds.</para>
        /// </param>
        /// <returns>
        /// <para>The return value is a string value.</para>
        /// </returns>
        /// <remarks>
        /// <para>Indexed Read-write property.</para>
        /// </remarks>
        public abstract string get_LetterSet(global::GarroNo.TextLanguageLetterSetEnum Type);

        /// <summary>
        /// Indexed setter: Type selects which letter set the string replaces.
        /// </summary>
        public abstract void set_LetterSet(global::GarroNo.TextLanguageLetterSetEnum Type, string Value);

        /// <summary>
        /// <para>Provides access to the IBaseLanguages collection object that shows the set of
        /// languages used for engine internal logic when recognizing text in a given language.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>The return value is an IBaseLanguages object.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read-only property.</para>
        /// </remarks>
        public abstract global::GarroNo.IBaseLanguages GetBaseLanguages();

        /// <summary>
        /// <para>Provides access to the IDictionaryDescriptions collection object that shows the prohibiting dictionaries of the language. These dictionaries include those words which ones are prohibited. This means that their recognition results will not be returned and are substituted by their similar matching words.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is an IDictionaryDescriptions object.</para>
        /// </returns>
        /// <remarks>
        /// <para>Read-only Variant property.</para>
        /// <para>See also: Wordlist, IGarroNo.TextLanguage.Letters</para>
        /// </remarks>
        public abstract global::GarroNo.IDictionaryDescriptions GetProhibitingDictionaries();

        /// <summary>
        /// <para>Specifies the implied category of text for the current text language.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a <see cref="global::GarroNo.TextCategoryEnum"/> object.</para>
        /// </returns>
        /// <remarks>
        /// </remarks>
        public abstract global::GarroNo.TextCategoryEnum GetImpliedTextCategory();

        /// <summary>
        /// Setter paired with GetImpliedTextCategory.
        /// </summary>
        public abstract void PutImpliedTextCategory(global::GarroNo.TextCategoryEnum Value);

        /// <summary>
        /// <para>Copies properties from another ITextLanguage object to this ITextLanguage object.</para>
        /// </summary>
        /// <param name="From">
        /// <para>Provides the ITextLanguage object whose values will be copied into this ITextLanguage object.</para>
        /// </param>
        /// <remarks>
        /// </remarks>
        public abstract void CopyFrom(global::GarroNo.ITextLanguage From);

        /// <summary>
        /// <para>Stores text language settings in a registry.</para>
        /// </summary>
        /// <param name="Path">
        /// <para>Provides the path to store the text language settings.</para>
        /// </param>
        /// <remarks>
        /// <para>The parameter values are stored in the registry as string.</para>
        /// </remarks>
        public abstract void SaveToFile(string Path);

        /// <summary>
        /// <para>Loads text language settings from a registry.</para>
        /// </summary>
        /// <param name="Path">
        /// <para>Provides the path to load the text language settings.</para>
        /// </param>
        /// <remarks>
        /// <para>The text language settings are first saved to the file by calling the TextField::SaveToFile method.</para>
        /// </remarks>
        public abstract void LoadFromFile(string Path);

        /// <summary>
        /// <para>Stores the data to a memory.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is an IHandle object.</para>
        /// </returns>
        /// <remarks>
        /// </remarks>
        public abstract global::GarroNo.IHandle SaveToMemory();

        /// <summary>
        /// <para>Retrieves data from a memory.</para>
        /// </summary>
        /// <param name="HGlobal">
        /// <para>Provides the address of the memory location where data to retrieve is stored.</para>
        /// </param>
        /// <remarks>
        /// </remarks>
        public abstract void LoadFromMemory(long HGlobal);

        /// <summary>
        /// <para>Provides access to the letter set that should be taken into account by the engine when recognizing text in a given language. This property is empty before calling the IEngine.CreateXXX method and starts containing a contiguous string (without delimiters) as soon as the TextLanguage object receives information about the LanguageField.</para>
        /// </summary>
        /// <returns>
        /// <para>The return value is a string value.</para>
        /// </returns>
        /// <remarks>
        /// <para>This property shows the letter set that is used in character variant options during the engine's internal processing of the text and refers to the recognized text language prior to recognition. It is not advisable to use this property for the purpose of spell checking in a recognized text.</para>
        /// </remarks>
        public abstract string GetRecognitionSet();
    }

    unsafe partial class ITextLanguage
    {
        /// <summary>
        /// All hooks here return the COM HRESULT E_NOTIMPL, 0x80004001, and ignore their arguments.
        /// unchecked allows the value above int.MaxValue to become a negative int.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// String results come back through a ref parameter matching the native double-pointer out
        /// slot.
        /// </summary>
        private static int _GetInternalNameDelegateHook(IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutInternalNameDelegateHook(IntPtr __instance, string Value)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Both the letter-set selector and the result slot are untouched, so a caller gets no
        /// string back.
        /// </summary>
        private static int _GetLetterSetDelegateHook(IntPtr __instance, GarroNo.TextLanguageLetterSetEnum Type, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutLetterSetDelegateHook(IntPtr __instance, GarroNo.TextLanguageLetterSetEnum Type, string Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetBaseLanguagesDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetProhibitingDictionariesDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetImpliedTextCategoryDelegateHook(IntPtr __instance, GarroNo.TextCategoryEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutImpliedTextCategoryDelegateHook(IntPtr __instance, GarroNo.TextCategoryEnum Value)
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

        private static int _GetRecognitionSetDelegateHook(IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }
    }

    unsafe partial class ITextLanguage
    {
        /// <summary>
        /// Static fields keep the delegates reachable while native code may still call them.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// The char pointer-to-pointer signature matches string out parameters.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetInternalNameDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr _PutInternalNameDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_TextLanguageLetterSetEnum_charPtrPtr _GetLetterSetDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_TextLanguageLetterSetEnum_charPtr _PutLetterSetDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetBaseLanguagesDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetProhibitingDictionariesDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_TextCategoryEnumPtr _GetImpliedTextCategoryDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_TextCategoryEnum _PutImpliedTextCategoryDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetRecognitionSetDelegateInstance;

        /// <summary>
        /// Managed vtable copies shared across all instances.
        /// </summary>
        private static void*[] __ManagedVTables;

        /// <summary>
        /// Native-callable hook entry points shared across all instances.
        /// </summary>
        private static void*[] _Thunks;

        /// <summary>
        /// Equal when both are null or both wrap the same native address.
        /// </summary>
        public static bool operator ==(ITextLanguage obj1, ITextLanguage obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            // Exactly one null means not equal, and it also guards the dereference below.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ITextLanguage obj1, ITextLanguage obj2)
        {
            // Defined through == so the two cannot diverge.
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Null or a non-ITextLanguage object is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            var inst = obj as ITextLanguage;
            // Relies on the overloaded ==, so this compares addresses.
            return (inst != null) && inst == this;
        }

        /// <summary>
        /// Hash of the native address, consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
