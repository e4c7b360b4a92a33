/*
 * Wraps a native language object, identified by the pointer in __Instance, in an abstract managed
 * class whose properties forward to abstract Get/Put methods that IBaseLanguageInternal
 * implements. __GetOrCreateInstance turns a native pointer into a wrapper. It reuses a live
 * wrapper from the static weak-reference map, or builds a new one and registers it, and it raises
 * __AddrefCallsCount for each non-hook hand-out. The static hook methods, one per native method,
 * all return the same fixed code and read none of their arguments. Equality and hashing go by the
 * native pointer, not by managed object identity.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IBaseLanguage : IDisposable
    {
        #region Virtual table and registration

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The native layout is 8 bytes with a single pointer-sized field, vfptr_IUnknown, at
            /// offset 0.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;


            /// <summary>
            /// ctor and cctor bind to exports of the native GarroNo library by exact entry-point
            /// name with the Cdecl convention. A name that does not match an export fails only when
            /// first called, with EntryPointNotFoundException. SuppressUnmanagedCodeSecurity skips
            /// the per-call security stack walk on frameworks that perform one.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                       EntryPoint="??0IBaseLanguage@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// cctor takes a second native pointer, _0, alongside the instance pointer it is given.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                       EntryPoint="??0IBaseLanguage@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// private protected access means only derived classes in this same assembly can read or
        /// change these two values.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// One static, thread-safe map per class, keyed by native pointer. It holds weak
        /// references, so an entry never keeps its wrapper alive; once the wrapper is collected,
        /// the entry's TryGetTarget fails and a lookup builds a new wrapper.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBaseLanguage>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBaseLanguage>>();

        /// <summary>
        /// This array is per wrapper, unlike the static __ManagedVTables and _Thunks further down,
        /// which all wrappers share.
        /// </summary>
        private protected unsafe void*[] __OriginalVTables;

        /// <summary>
        /// The native pointer this wrapper stands for; ==, Equals and GetHashCode all use it, and
        /// only derived classes in this assembly can set it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Builds a concrete IBaseLanguageInternal around native and forwards skipVTables
        /// unchanged. It neither looks in nor writes to NativeToManagedMap; __GetOrCreateInstance
        /// registers the result afterwards.
        /// </summary>
        internal static IBaseLanguage __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IBaseLanguageInternal((void*) native, skipVTables, callFromHook: false);
        }

        /// <summary>
        /// Identical to __CreateInstanceNoHook except that it passes callFromHook: true;
        /// __GetOrCreateInstance picks it when its calledFromHook flag is set.
        /// </summary>
        internal static IBaseLanguage __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IBaseLanguageInternal((void*) native, skipVTables, callFromHook: true);
        }

        /// <summary>
        /// Returns one wrapper per live native pointer. For example, the first plain call with
        /// pointer p creates wrapper W with count 1 and maps p to W. A second plain call finds W
        /// and raises the count to 2. A call with calledFromHook true also returns W but leaves the
        /// count at 2.
        /// </summary>
        internal static IBaseLanguage __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer gives null and touches neither the map nor any counter.
            if (native == System.IntPtr.Zero)
                return null;

            WeakReference<IBaseLanguage> weakManaged;
            IBaseLanguage managed;
            // Both the key and a still-live target are required; an entry whose wrapper was
            // collected falls through to creation and gets replaced.
            if (NativeToManagedMap.TryGetValue(native, out weakManaged) && 
                weakManaged.TryGetTarget(out managed))
            {
                // Only non-hook callers raise the count on reuse.
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }
            // The hook flag only chooses the factory; a new wrapper is counted once below in both
            // cases.
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            managed.__AddrefCallsCount++;
            // Registration happens after the count is set, under the same native pointer the
            // wrapper was built from.
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IBaseLanguage managed)
        {
            // Indexer assignment adds or overwrites, so a newly built wrapper takes over the key
            // of an earlier one, collected or not.
            NativeToManagedMap[native] = new WeakReference<IBaseLanguage>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's __Instance; TryRemove simply returns false if
        /// no such key exists.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IBaseLanguage> weakManaged;
            NativeToManagedMap.TryRemove(__Instance, out weakManaged);
        }

        #endregion

        /// <summary>
        /// volatile makes every thread read the latest written value; __GetOrCreateInstance adds
        /// one on creation and one per non-hook reuse.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// The concrete subclass implements these accessors; the properties below call them one to
        /// one without caching.
        /// </summary>
        public abstract IEngine GetApplication();
        public abstract bool GetIsNaturalLanguage();
        public abstract void PutIsNaturalLanguage(bool Value);
        public abstract bool GetAllowWordsFromDictionaryOnly();
        public abstract void PutAllowWordsFromDictionaryOnly(bool Value);
        public abstract string GetInternalName();
        public abstract void PutInternalName(string Value);
        /// <summary>
        /// get_LetterSet and set_LetterSet take a Type argument, so no plain property wraps them
        /// here; callers use the methods directly.
        /// </summary>
        public abstract string get_LetterSet(BaseLanguageLetterSetEnum Type);
        public abstract void set_LetterSet(BaseLanguageLetterSetEnum Type, string Value);
        public abstract LanguageIdEnum GetLanguageId();
        public abstract void PutLanguageId(LanguageIdEnum Value);
        public abstract void CopyFrom(IBaseLanguage From);
        public abstract void SaveToFile(string Path);
        public abstract void LoadFromFile(string Path);
        /// <summary>
        /// SaveToMemory hands back an IHandle, while LoadFromMemory takes its input as a long named
        /// HGlobal.
        /// </summary>
        public abstract IHandle SaveToMemory();
        public abstract void LoadFromMemory(long HGlobal);
        public abstract IDictionaryDescriptions GetDictionaryDescriptions();
        /// <summary>
        /// Passes disposing: false to Dispose(bool); it runs only if Dispose() was never called,
        /// because Dispose() suppresses finalization.
        /// </summary>
        ~IBaseLanguage()
        {
            Dispose(disposing: false);
        }
        
        /// <summary>
        /// Passes disposing: true, then GC.SuppressFinalize, so the finalizer above does not run
        /// again for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Read-only, since only GetApplication exists, with no Put counterpart.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        
        /// <summary>
        /// Every read or write reaches the abstract method again; nothing is stored in the wrapper.
        /// </summary>
        public bool IsNaturalLanguage
        {
            get
            {
                return GetIsNaturalLanguage();
            }
            
            set
            {
                PutIsNaturalLanguage(value);
            }
        }
        
        public bool AllowWordsFromDictionaryOnly
        {
            get
            {
                return GetAllowWordsFromDictionaryOnly();
            }
            
            set
            {
                PutAllowWordsFromDictionaryOnly(value);
            }
        }
        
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
        
        public LanguageIdEnum LanguageId
        {
            get
            {
                return GetLanguageId();
            }
            
            set
            {
                PutLanguageId(value);
            }
        }
        
        /// <summary>
        /// Read-only; each access calls GetDictionaryDescriptions anew.
        /// </summary>
        public IDictionaryDescriptions DictionaryDescriptions
        {
            get
            {
                return GetDictionaryDescriptions();
            }
        }

        #region Delegate instances

        /// <summary>
        /// Each pair below is a static delegate field typed by the native signature and a static
        /// hook with that signature. Every hook returns the same fixed negative code, ignores
        /// __instance and its arguments, and never writes to Result.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static int _GetApplicationDelegateHook(System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// Boolean values cross these signatures as short: through a short* for reads and as a
        /// short for writes.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsNaturalLanguageDelegateInstance;
        private static int _GetIsNaturalLanguageDelegateHook(System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutIsNaturalLanguageDelegateInstance;
        private static int _PutIsNaturalLanguageDelegateHook(System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetAllowWordsFromDictionaryOnlyDelegateInstance;
        private static int _GetAllowWordsFromDictionaryOnlyDelegateHook(System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutAllowWordsFromDictionaryOnlyDelegateInstance;
        private static int _PutAllowWordsFromDictionaryOnlyDelegateHook(System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetInternalNameDelegateInstance;
        /// <summary>
        /// String results come back through a ref string parameter, and string inputs are passed as
        /// plain strings.
        /// </summary>
        private static int _GetInternalNameDelegateHook(System.IntPtr __instance, ref global::System.String Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutInternalNameDelegateInstance;
        private static int _PutInternalNameDelegateHook(System.IntPtr __instance, global::System.String Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BaseLanguageLetterSetEnum_charPtrPtr _GetLetterSetDelegateInstance;
        /// <summary>
        /// The letter-set hooks carry the Type argument ahead of the string, matching get_LetterSet
        /// and set_LetterSet.
        /// </summary>
        private static int _GetLetterSetDelegateHook(System.IntPtr __instance, GarroNo.BaseLanguageLetterSetEnum Type, ref global::System.String Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BaseLanguageLetterSetEnum_charPtr _PutLetterSetDelegateInstance;
        private static int _PutLetterSetDelegateHook(System.IntPtr __instance, GarroNo.BaseLanguageLetterSetEnum Type, global::System.String Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_LanguageIdEnumPtr _GetLanguageIdDelegateInstance;
        /// <summary>
        /// LanguageId reads return through a LanguageIdEnum pointer, and writes pass the enum by
        /// value.
        /// </summary>
        private static int _GetLanguageIdDelegateHook(System.IntPtr __instance, GarroNo.LanguageIdEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_LanguageIdEnum _PutLanguageIdDelegateInstance;
        private static int _PutLanguageIdDelegateHook(System.IntPtr __instance, GarroNo.LanguageIdEnum Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        /// <summary>
        /// From arrives as a raw native pointer here, not as an IBaseLanguage wrapper.
        /// </summary>
        private static int _CopyFromDelegateHook(System.IntPtr __instance, global::System.IntPtr From)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        private static int _SaveToFileDelegateHook(System.IntPtr __instance, global::System.String Path)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        private static int _LoadFromFileDelegateHook(System.IntPtr __instance, global::System.String Path)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        private static int _SaveToMemoryDelegateHook(System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        /// <summary>
        /// Keeps the same long parameter as the abstract LoadFromMemory.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(System.IntPtr __instance, long HGlobal)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetDictionaryDescriptionsDelegateInstance;
        private static int _GetDictionaryDescriptionsDelegateHook(System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        #endregion
        
        #region Virtual table setup

        /// <summary>
        /// Static, so one pair of arrays is shared by every wrapper of this class.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        #endregion

        /// <summary>
        /// Two nulls are equal.
        /// </summary>
        public static bool operator ==(IBaseLanguage obj1, IBaseLanguage obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;

            // Exactly one null gives false; comparing the two null tests with != acts as an
            // exclusive-or.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;

            // Two distinct wrappers around the same native pointer compare equal.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IBaseLanguage obj1, IBaseLanguage obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A null argument is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            // as yields null for any other type, so Equals with a non-IBaseLanguage object returns
            // false rather than throwing.
            IBaseLanguage item = obj as IBaseLanguage;
            return !ReferenceEquals(item, null) && item == this;
        }

        /// <summary>
        /// Hashes the native pointer, so wrappers that == calls equal also share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
