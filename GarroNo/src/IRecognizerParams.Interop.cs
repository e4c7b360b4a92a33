/*
 * Serves as the managed base wrapper around a native recognizer-parameters object. Every setting
 * is an abstract Get/Put method pair that a matching public property forwards to, so concrete
 * subclasses decide how each read and write reaches the native side. A static, thread-safe map
 * from native pointers to weakly held wrappers lets __GetOrCreateInstance hand back the same
 * wrapper for the same pointer while that wrapper is still alive. Equality and hashing compare the
 * native pointer, not the managed reference. Private static hook methods mirror each native slot
 * and answer with a fixed negative code, and __Internal describes the native memory layout and the
 * exported constructors.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;

namespace GarroNo
{
    /// <summary>
    /// An abstract class that represents a collection of recognition parameters for engine internal use
    /// </summary>
    public abstract unsafe partial class IRecognizerParams : IDisposable
    {
        /// <summary>
        /// These three instance fields are private protected, so only subclasses declared in this
        /// same assembly can read or assign them.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// One static delegate field per native slot, shared by all instances. Judging by the hook
        /// methods below, bool settings cross the boundary as a short value for Put and as a short
        /// pointer for Get.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetOneWordPerLineDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutOneWordPerLineDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetOneLinePerBlockDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutOneLinePerBlockDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetProhibitSuperscriptDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutProhibitSuperscriptDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetProhibitSubscriptDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutProhibitSubscriptDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetProhibitItalicDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutProhibitItalicDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetProhibitHyphenationDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutProhibitHyphenationDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetFastModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutFastModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetUseBuiltInPatternsDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutUseBuiltInPatternsDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetProhibitInterblockHyphenationDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutProhibitInterblockHyphenationDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetTextLanguageDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _PutTextLanguageDelegateInstance;
        /// <summary>
        /// Enum-typed settings use the enum value itself for Put and a pointer to the enum for Get,
        /// matching the enum-typed hook signatures further down.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_CaseRecognitionModeEnumPtr _GetCaseRecognitionModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_CaseRecognitionModeEnum _PutCaseRecognitionModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_FieldMarkingTypeEnumPtr _GetFieldMarkingTypeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_FieldMarkingTypeEnum _PutFieldMarkingTypeDelegateInstance;
        /// <summary>
        /// The cell count and text types use plain int and int pointer parameters rather than
        /// short.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetCellsCountDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutCellsCountDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_WritingStyleEnumPtr _GetWritingStyleDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_WritingStyleEnum _PutWritingStyleDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetUserPatternsFileDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _PutUserPatternsFileDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetHighlightSuspiciousCharactersDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutHighlightSuspiciousCharactersDelegateInstance;
        /// <summary>
        /// From here the slots are operations, not setting pairs: copying, language selection,
        /// saving and loading to file or memory, each with a single delegate.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _SetPredefinedTextLanguageDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        /// <summary>
        /// The memory-load slot carries its argument as a 64-bit long, matching
        /// LoadFromMemory(long) below.
        /// </summary>
        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetTrainUserPatternsDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutTrainUserPatternsDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetSaveCharacterRecognitionVariantsDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutSaveCharacterRecognitionVariantsDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetSaveWordRecognitionVariantsDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutSaveWordRecognitionVariantsDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetBalancedModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutBalancedModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetExactConfidenceCalculationDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutExactConfidenceCalculationDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetSaveCharacterRegionsDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutSaveCharacterRegionsDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetTextTypesDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _PutTextTypesDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetLowResolutionModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutLowResolutionModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetLanguageDetectionModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutLanguageDetectionModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectTextTypesIndependentlyDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutDetectTextTypesIndependentlyDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_RecognitionModeEnumPtr _GetModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_RecognitionModeEnum _PutModeDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetProhibitSmallCapsDelegateInstance;
        private static Delegates.Func_int_IntPtr_short _PutProhibitSmallCapsDelegateInstance;

        /// <summary>
        /// Static raw pointer arrays, so a single set of entries is shared by every
        /// IRecognizerParams instance rather than held per object.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Abstract accessors that subclasses implement; each public property below calls straight
        /// into one of these, so a property read or write never caches a value in this class.
        /// </summary>
        public abstract IEngine GetApplication();
        public abstract bool GetOneWordPerLine();
        public abstract void PutOneWordPerLine(bool Value);
        public abstract bool GetOneLinePerBlock();
        public abstract void PutOneLinePerBlock(bool Value);
        public abstract bool GetProhibitSuperscript();
        public abstract void PutProhibitSuperscript(bool Value);
        public abstract bool GetProhibitSubscript();
        public abstract void PutProhibitSubscript(bool Value);
        public abstract bool GetProhibitItalic();
        public abstract void PutProhibitItalic(bool Value);
        public abstract bool GetProhibitHyphenation();
        public abstract void PutProhibitHyphenation(bool Value);
        public abstract bool GetFastMode();
        public abstract void PutFastMode(bool Value);
        public abstract bool GetUseBuiltInPatterns();
        public abstract void PutUseBuiltInPatterns(bool Value);
        public abstract bool GetProhibitInterblockHyphenation();
        public abstract void PutProhibitInterblockHyphenation(bool Value);
        /// <summary>
        /// Text language is exchanged as an ITextLanguage object rather than a scalar, unlike most
        /// other settings.
        /// </summary>
        public abstract ITextLanguage GetTextLanguage();
        public abstract void PutTextLanguage(ITextLanguage Value);
        public abstract CaseRecognitionModeEnum GetCaseRecognitionMode();
        public abstract void PutCaseRecognitionMode(CaseRecognitionModeEnum Value);
        public abstract FieldMarkingTypeEnum GetFieldMarkingType();
        public abstract void PutFieldMarkingType(FieldMarkingTypeEnum Value);
        public abstract int GetCellsCount();
        public abstract void PutCellsCount(int Value);
        public abstract WritingStyleEnum GetWritingStyle();
        public abstract void PutWritingStyle(WritingStyleEnum Value);
        /// <summary>
        /// The user patterns file is the only setting exchanged as a string.
        /// </summary>
        public abstract string GetUserPatternsFile();
        public abstract void PutUserPatternsFile(string Value);
        public abstract bool GetHighlightSuspiciousCharacters();
        public abstract void PutHighlightSuspiciousCharacters(bool Value);
        /// <summary>
        /// Takes a RecognizerParams argument, which is a different type from IRecognizerParams
        /// itself.
        /// </summary>
        public abstract void CopyFrom(RecognizerParams From);
        public abstract void SetPredefinedTextLanguage(string Name);
        public abstract void SaveToFile(string Path);
        public abstract void LoadFromFile(string Path);
        /// <summary>
        /// SaveToMemory returns an IHandle object, while LoadFromMemory takes its input as a raw
        /// long, so the two are not symmetric in type.
        /// </summary>
        public abstract IHandle SaveToMemory();
        public abstract void LoadFromMemory(long HGlobal);
        public abstract bool GetTrainUserPatterns();
        public abstract void PutTrainUserPatterns(bool Value);
        public abstract bool GetSaveCharacterRecognitionVariants();
        public abstract void PutSaveCharacterRecognitionVariants(bool Value);
        public abstract bool GetSaveWordRecognitionVariants();
        public abstract void PutSaveWordRecognitionVariants(bool Value);
        public abstract bool GetBalancedMode();
        public abstract void PutBalancedMode(bool Value);
        public abstract bool GetExactConfidenceCalculation();
        public abstract void PutExactConfidenceCalculation(bool Value);
        public abstract bool GetSaveCharacterRegions();
        public abstract void PutSaveCharacterRegions(bool Value);
        public abstract int GetTextTypes();
        public abstract void PutTextTypes(int Value);
        public abstract bool GetLowResolutionMode();
        public abstract void PutLowResolutionMode(bool Value);
        public abstract ThreeStatePropertyValueEnum GetLanguageDetectionMode();
        public abstract void PutLanguageDetectionMode(ThreeStatePropertyValueEnum Value);
        public abstract bool GetDetectTextTypesIndependently();
        public abstract void PutDetectTextTypesIndependently(bool Value);
        public abstract RecognitionModeEnum GetMode();
        public abstract void PutMode(RecognitionModeEnum Value);
        public abstract bool GetProhibitSmallCaps();
        public abstract void PutProhibitSmallCaps(bool Value);

        /// <summary>
        /// Native pointer this wrapper stands for; equality, hashing and unregistration all key on
        /// it. Only this class and subclasses in the assembly can assign it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Builds a fresh IRecognizerParamsInternal over the pointer without consulting or updating
        /// NativeToManagedMap; it differs from __CreateInstanceFromHook only in passing false as
        /// the third constructor argument.
        /// </summary>
        internal static IRecognizerParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IRecognizerParamsInternal(native.ToPointer(), skipVTables, false);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook except that it passes true as the third constructor
        /// argument.
        /// </summary>
        internal static IRecognizerParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IRecognizerParamsInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Returns the wrapper registered for a native pointer, or creates and registers one. Two
        /// non-hook calls for the same live pointer return the same object and raise
        /// __AddrefCallsCount twice.
        /// </summary>
        internal static IRecognizerParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer yields null rather than a wrapper, so callers must handle a null
            // result.
            if (native == global::System.IntPtr.Zero)
                return null;
            // The entry is reused only if it exists and its weak reference still has a live
            // target. If the earlier wrapper was collected, control falls through and a new
            // wrapper replaces the dead entry.
            if (NativeToManagedMap.TryGetValue(native, out var managedRef) && managedRef.TryGetTarget(out var existing))
            {
                // Calls coming from a hook reuse the wrapper without bumping its count; every
                // other caller raises it by one.
                if (!calledFromHook)
                    existing.__AddrefCallsCount++;
                return existing;
            }
            // The calledFromHook flag picks the factory, and vtables are never skipped on this
            // path.
            var created = calledFromHook ? __CreateInstanceFromHook(native, false) : __CreateInstanceNoHook(native, false);
            // Unlike the reuse branch, a newly created wrapper is counted here even when
            // calledFromHook is true.
            created.__AddrefCallsCount++;
            // Registration happens after the count is raised. If two threads create wrappers for
            // the same pointer at once, the indexer assignment means the later registration is the
            // one left in the map.
            __RegisterManagedInstance(native, created);
            return created;
        }

        /// <summary>
        /// Stores only a weak reference, so the map never keeps a wrapper alive on its own. An
        /// existing entry for the same pointer is overwritten.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IRecognizerParams managed)
        {
            NativeToManagedMap[native] = new WeakReference<IRecognizerParams>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance; TryRemove simply returns false
        /// if no entry exists.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// Counts how many times __GetOrCreateInstance has handed this wrapper out; volatile makes
        /// each read see the latest written value across threads.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// The finalizer path passes false to Dispose(bool), telling the overload it runs during
        /// finalization rather than from an explicit call.
        /// </summary>
        ~IRecognizerParams()
        {
            Dispose(false);
        }

        /// <summary>
        /// An explicit Dispose passes true and then suppresses finalization, so the finalizer does
        /// not run Dispose(false) again for the same object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Read-only: there is no Put counterpart for the application, so this property has no
        /// setter.
        /// </summary>
        public IEngine Application
        {
            get { return GetApplication(); }
        }

        /// <summary>
        /// Every setting property from here down is a thin pass-through to its abstract Get/Put
        /// pair, so its behavior and any errors come from the subclass.
        /// </summary>
        public bool OneWordPerLine
        {
            get { return GetOneWordPerLine(); }
            set { PutOneWordPerLine(value); }
        }

        public bool OneLinePerBlock
        {
            get { return GetOneLinePerBlock(); }
            set { PutOneLinePerBlock(value); }
        }

        public bool ProhibitSuperscript
        {
            get { return GetProhibitSuperscript(); }
            set { PutProhibitSuperscript(value); }
        }

        public bool ProhibitSubscript
        {
            get { return GetProhibitSubscript(); }
            set { PutProhibitSubscript(value); }
        }

        public bool ProhibitItalic
        {
            get { return GetProhibitItalic(); }
            set { PutProhibitItalic(value); }
        }

        public bool ProhibitHyphenation
        {
            get { return GetProhibitHyphenation(); }
            set { PutProhibitHyphenation(value); }
        }

        public bool FastMode
        {
            get { return GetFastMode(); }
            set { PutFastMode(value); }
        }

        public bool UseBuiltInPatterns
        {
            get { return GetUseBuiltInPatterns(); }
            set { PutUseBuiltInPatterns(value); }
        }

        public bool ProhibitInterblockHyphenation
        {
            get { return GetProhibitInterblockHyphenation(); }
            set { PutProhibitInterblockHyphenation(value); }
        }

        /// <summary>
        /// Assigning null is passed straight to PutTextLanguage; this class adds no check of its
        /// own.
        /// </summary>
        public ITextLanguage TextLanguage
        {
            get { return GetTextLanguage(); }
            set { PutTextLanguage(value); }
        }

        public CaseRecognitionModeEnum CaseRecognitionMode
        {
            get { return GetCaseRecognitionMode(); }
            set { PutCaseRecognitionMode(value); }
        }

        public FieldMarkingTypeEnum FieldMarkingType
        {
            get { return GetFieldMarkingType(); }
            set { PutFieldMarkingType(value); }
        }

        /// <summary>
        /// No range check is applied here; any int, including zero or a negative number, reaches
        /// PutCellsCount unchanged.
        /// </summary>
        public int CellsCount
        {
            get { return GetCellsCount(); }
            set { PutCellsCount(value); }
        }

        public WritingStyleEnum WritingStyle
        {
            get { return GetWritingStyle(); }
            set { PutWritingStyle(value); }
        }

        /// <summary>
        /// Null or empty strings are forwarded as-is to PutUserPatternsFile.
        /// </summary>
        public string UserPatternsFile
        {
            get { return GetUserPatternsFile(); }
            set { PutUserPatternsFile(value); }
        }

        public bool HighlightSuspiciousCharacters
        {
            get { return GetHighlightSuspiciousCharacters(); }
            set { PutHighlightSuspiciousCharacters(value); }
        }

        public bool TrainUserPatterns
        {
            get { return GetTrainUserPatterns(); }
            set { PutTrainUserPatterns(value); }
        }

        public bool SaveCharacterRecognitionVariants
        {
            get { return GetSaveCharacterRecognitionVariants(); }
            set { PutSaveCharacterRecognitionVariants(value); }
        }

        public bool SaveWordRecognitionVariants
        {
            get { return GetSaveWordRecognitionVariants(); }
            set { PutSaveWordRecognitionVariants(value); }
        }

        public bool BalancedMode
        {
            get { return GetBalancedMode(); }
            set { PutBalancedMode(value); }
        }

        public bool ExactConfidenceCalculation
        {
            get { return GetExactConfidenceCalculation(); }
            set { PutExactConfidenceCalculation(value); }
        }

        public bool SaveCharacterRegions
        {
            get { return GetSaveCharacterRegions(); }
            set { PutSaveCharacterRegions(value); }
        }

        /// <summary>
        /// Exposed as a plain int rather than an enum, so any integer value is forwarded without
        /// validation.
        /// </summary>
        public int TextTypes
        {
            get { return GetTextTypes(); }
            set { PutTextTypes(value); }
        }

        public bool LowResolutionMode
        {
            get { return GetLowResolutionMode(); }
            set { PutLowResolutionMode(value); }
        }

        public ThreeStatePropertyValueEnum LanguageDetectionMode
        {
            get { return GetLanguageDetectionMode(); }
            set { PutLanguageDetectionMode(value); }
        }

        public bool DetectTextTypesIndependently
        {
            get { return GetDetectTextTypesIndependently(); }
            set { PutDetectTextTypesIndependently(value); }
        }

        /// <summary>
        /// Named Mode, but it is backed by the GetMode/PutMode pair with RecognitionModeEnum
        /// values.
        /// </summary>
        public RecognitionModeEnum Mode
        {
            get { return GetMode(); }
            set { PutMode(value); }
        }

        public bool ProhibitSmallCaps
        {
            get { return GetProhibitSmallCaps(); }
            set { PutProhibitSmallCaps(value); }
        }

        /// <summary>
        /// Every hook from here to the end of the list ignores its arguments and returns the same
        /// fixed negative int. None of them writes through a Result pointer or reads a Value.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// For Get hooks with a short pointer, the pointed-to value is left untouched, so a caller
        /// relying on it would see whatever it held before the call.
        /// </summary>
        private static int _GetOneWordPerLineDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// Put hooks discard the incoming short, so the setting is not changed through this path.
        /// </summary>
        private static int _PutOneWordPerLineDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetOneLinePerBlockDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutOneLinePerBlockDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetProhibitSuperscriptDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutProhibitSuperscriptDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetProhibitSubscriptDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutProhibitSubscriptDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetProhibitItalicDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutProhibitItalicDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetProhibitHyphenationDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutProhibitHyphenationDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetFastModeDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutFastModeDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetUseBuiltInPatternsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutUseBuiltInPatternsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetProhibitInterblockHyphenationDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutProhibitInterblockHyphenationDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// The text-language hooks pass the object only as a raw IntPtr in both directions.
        /// </summary>
        private static int _GetTextLanguageDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static int _PutTextLanguageDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return -2147467263;
        }

        private static int _GetCaseRecognitionModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.CaseRecognitionModeEnum* Result)
        {
            return -2147467263;
        }

        private static int _PutCaseRecognitionModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.CaseRecognitionModeEnum Value)
        {
            return -2147467263;
        }

        private static int _GetFieldMarkingTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.FieldMarkingTypeEnum* Result)
        {
            return -2147467263;
        }

        private static int _PutFieldMarkingTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.FieldMarkingTypeEnum Value)
        {
            return -2147467263;
        }

        private static int _GetCellsCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static int _PutCellsCountDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static int _GetWritingStyleDelegateHook(global::System.IntPtr __instance, global::GarroNo.WritingStyleEnum* Result)
        {
            return -2147467263;
        }

        private static int _PutWritingStyleDelegateHook(global::System.IntPtr __instance, global::GarroNo.WritingStyleEnum Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// This hook takes its result as a ref string; it is left unassigned and keeps whatever the
        /// caller passed in.
        /// </summary>
        private static int _GetUserPatternsFileDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static int _PutUserPatternsFileDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static int _GetHighlightSuspiciousCharactersDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutHighlightSuspiciousCharactersDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// The source parameters arrive as a raw IntPtr and are not read.
        /// </summary>
        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return -2147467263;
        }

        private static int _SetPredefinedTextLanguageDelegateHook(global::System.IntPtr __instance, string Name)
        {
            return -2147467263;
        }

        private static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return -2147467263;
        }

        private static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return -2147467263;
        }

        /// <summary>
        /// The save-to-memory hook receives an IntPtr for its result and leaves it untouched.
        /// </summary>
        private static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// The long argument is ignored, like every other hook argument.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return -2147467263;
        }

        private static int _GetTrainUserPatternsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutTrainUserPatternsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetSaveCharacterRecognitionVariantsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutSaveCharacterRecognitionVariantsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetSaveWordRecognitionVariantsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutSaveWordRecognitionVariantsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetBalancedModeDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutBalancedModeDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetExactConfidenceCalculationDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutExactConfidenceCalculationDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetSaveCharacterRegionsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutSaveCharacterRegionsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// Int-typed hooks follow the same pattern: the int pointer is not written and the int
        /// value is not used.
        /// </summary>
        private static int _GetTextTypesDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static int _PutTextTypesDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static int _GetLowResolutionModeDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutLowResolutionModeDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// Enum-typed hooks likewise neither read the enum value nor write through the enum
        /// pointer.
        /// </summary>
        private static int _GetLanguageDetectionModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ThreeStatePropertyValueEnum* Result)
        {
            return -2147467263;
        }

        private static int _PutLanguageDetectionModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ThreeStatePropertyValueEnum Value)
        {
            return -2147467263;
        }

        private static int _GetDetectTextTypesIndependentlyDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static int _PutDetectTextTypesIndependentlyDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static int _GetModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.RecognitionModeEnum* Result)
        {
            return -2147467263;
        }

        private static int _PutModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.RecognitionModeEnum Value)
        {
            return -2147467263;
        }

        private static int _GetProhibitSmallCapsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// This is the final hook; it shares the same fixed return value as all the others.
        /// </summary>
        private static int _PutProhibitSmallCapsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// Two nulls are equal, and exactly one null is unequal. Otherwise two distinct wrappers
        /// over the same native pointer compare equal even though they are different managed
        /// objects.
        /// </summary>
        public static bool operator ==(IRecognizerParams obj1, IRecognizerParams obj2)
        {
            // Handles the all-null case first so the later __Instance access never runs on a null
            // reference.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;
            // ReferenceEquals is used instead of == so this check does not recurse into this same
            // operator.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;
            // Only the native pointers are compared; no setting values are examined.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IRecognizerParams obj1, IRecognizerParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Non-null objects of another type, and null, return false; otherwise the result is the
        /// pointer comparison done by ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;
            // The as cast yields null for any object that is not an IRecognizerParams, which the
            // next line turns into false.
            var __obj = obj as IRecognizerParams;
            return !ReferenceEquals(__obj, null) && this == __obj;
        }

        /// <summary>
        /// Hashes the native pointer, which keeps hash codes consistent with == since equal
        /// wrappers share an __Instance.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Static and shared by every IRecognizerParams; ConcurrentDictionary lets lookups, inserts
        /// and removals from different threads proceed without extra locking.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<IRecognizerParams>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<IRecognizerParams>>();

        /// <summary>
        /// Explicit layout of exactly 8 bytes, holding only the leading pointer of the native
        /// object.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            /// <summary>
            /// The first and only field sits at offset 0, where the native object's virtual table
            /// pointer is stored.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imported from the GarroNo native library with the Cdecl convention; it takes the
            /// memory for the instance and returns a pointer.
            /// </summary>
            [DllImport("GarroNo", EntryPoint = "??0IRecognizerParams@@QEAA@XZ", CallingConvention = CallingConvention.Cdecl)]
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Same library and convention as ctor, but takes a second pointer _0 besides the
            /// instance memory.
            /// </summary>
            [DllImport("GarroNo", EntryPoint = "??0IRecognizerParams@@QEAA@AEBU0@@Z", CallingConvention = CallingConvention.Cdecl)]
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}
