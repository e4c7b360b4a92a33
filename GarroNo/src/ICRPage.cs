/*
 * Wraps a native page object, reached through a pointer, in an abstract managed class whose
 * members are implemented by subclasses such as ICRPageInternal. __GetOrCreateInstance looks the
 * pointer up in the static NativeToManagedMap of weak references and reuses a live wrapper if one
 * is found. On a miss it creates a wrapper through one of two factories, chosen by the hook flag,
 * and registers it. Each property forwards to an abstract Get or Put method, and each static
 * delegate field is paired with a default hook that only returns a failure status. Equality and
 * hashing follow the native pointer, and both Dispose and the finalizer route through
 * Dispose(bool).
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;

namespace GarroNo
{
    public unsafe abstract partial class ICRPage : IDisposable
    {
        /// <summary>
        /// Wrappers for recognized pages, with their own registry keyed by native pointer.
        /// </summary>
        private protected int __PointerAdjustment;
        /// <summary>
        /// The field is static, so one table is shared by every page wrapper in the process, and
        /// the concurrent dictionary lets threads read and write it without extra locking. The
        /// values are weak references, so an entry can outlive its wrapper. When that happens
        /// TryGetTarget fails, and __GetOrCreateInstance builds a replacement under the same key.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ICRPage>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ICRPage>>();
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// Incremented once per managed lookup or creation. The volatile field does not make ++
        /// atomic under concurrent lookups.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// This is the native pointer the wrapper stands for. Equality, hashing and removal from
        /// NativeToManagedMap all key on it, so changing it while the wrapper is registered would
        /// make __UnregisterManagedInstance miss the entry and would change the wrapper's hash.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// True only when this wrapper created the native page and must release it.
        /// </summary>
        private protected bool __ownsNativeInstance;

        #region Virtual table interop

        /// <summary>
        /// The native object is one 8-byte vtable pointer at offset 0, which assumes 64-bit
        /// pointers.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            /// <summary>
            /// Explicit layout at offset 0 makes vfptr_IUnknown the first 8 bytes of the native
            /// object. Reading the struct through the native pointer therefore reads the vtable
            /// pointer directly.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Both imports bind by exact entry-point name in the GarroNo native library and use
            /// the Cdecl convention. SuppressUnmanagedCodeSecurity skips the per-call stack walk
            /// for the unmanaged-code permission. ctor takes the memory to initialize in __instance
            /// and returns an IntPtr.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRPage@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// cctor takes the same __instance memory argument as ctor, plus a second native
            /// pointer, _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRPage@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Both static tables start as null and serve every page wrapper rather than one instance.
        /// </summary>
        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        #endregion

        /// <summary>
        /// The new wrapper is not registered, so a later lookup will not find it unless the caller
        /// passes it to __RegisterManagedInstance, as __GetOrCreateInstance does.
        /// </summary>
        internal static ICRPage __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            // The pointer is cast to void* because the ICRPageInternal constructor takes a raw
            // pointer. skipVTables is passed through unchanged.
            return new ICRPageInternal((void*) native, skipVTables);
        }
        /// <summary>
        /// This matches __CreateInstanceNoHook except that the constructor receives calledFromHook:
        /// true. __GetOrCreateInstance picks this factory when its own calledFromHook flag is set.
        /// </summary>
        internal static ICRPage __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new ICRPageInternal((void*) native, skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// A zero pointer gives null. A live registered wrapper is reused, so reference comparison
        /// between wrappers is stable while it stays alive.
        /// </summary>
        internal static ICRPage __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            // Returning before any map access keeps a zero pointer out of the registry, so this
            // path never produces a wrapper whose __Instance is zero.
            if (native == IntPtr.Zero)
                return null;

            // Reuse needs both tests to pass: the key must exist and its weak target must still be
            // alive. If the wrapper has been collected, control falls through to creation, and
            // __RegisterManagedInstance then overwrites the stale entry.
            if (NativeToManagedMap.TryGetValue(native, out var __result0) &&
                __result0.TryGetTarget(out ICRPage __target))
            {
                // Native callers coming through a hook already own a reference, so only managed
                // callers raise the count.
                if (!calledFromHook)
                    __target.__AddrefCallsCount++;

                // Example: a first managed lookup creates the wrapper with a count of 1. A second
                // managed lookup of the same pointer returns that same object and raises the count
                // to 2, and a later hook lookup leaves it at 2.
                return (ICRPage) __target;
            }

            // The hook flag selects the factory, so the new wrapper's constructor knows whether
            // the lookup came through a hook.
            if (calledFromHook)
                __target = __CreateInstanceFromHook(native);
            else
                __target = __CreateInstanceNoHook(native);

            // A fresh wrapper counts one reference unless a hook made it. Registering it afterward
            // makes later lookups take the reuse path above.
            if (!calledFromHook)
                __target.__AddrefCallsCount++;
            // Registration happens only after the count is set, so the wrapper is counted by the
            // time it can be found.
            __RegisterManagedInstance(native, __target);
            return (ICRPage) __target;
        }

        /// <summary>
        /// Unlike __GetOrCreateInstance, this neither rejects a zero pointer nor touches
        /// __AddrefCallsCount. The caller supplies a wrapper that is already built.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, ICRPage managed)
        {
            // The assignment through the indexer replaces any existing entry for native, whether
            // its target is alive or collected, instead of failing on a duplicate key.
            var nativeToManagedMap = NativeToManagedMap;
            // Stores a weak reference, so the registry never keeps a page wrapper alive by itself.
            nativeToManagedMap[native] = new WeakReference<ICRPage>(managed);
        }

        /// <summary>
        /// Keys the removal on __Instance; the native argument is not used.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            // TryRemove returns false and leaves the map unchanged when no entry exists, so a
            // second call changes nothing. The removed weak reference is discarded.
            NativeToManagedMap.TryRemove(__Instance, out WeakReference<ICRPage> result);
        }

        /// <summary>
        /// Cleanup from the finalizer passes false so that other managed objects, which may already
        /// be finalized, are not touched.
        /// </summary>
        ~ICRPage()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes deterministically and suppresses the finalizer so cleanup is not repeated.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            // SuppressFinalize runs after the cleanup, so if Dispose(true) throws, the object
            // stays registered for finalization and Dispose(false) will still run later.
            GC.SuppressFinalize(this);
        }

        /// <returns>
        /// Application
        ///     <br /></returns>
        public unsafe global::GarroNo.IEngine Application
        {
            get
            {
                // Every read calls GetApplication again. The property stores nothing, so its value
                // and cost are whatever the implementation provides; the other getters below
                // behave the same way.
                return GetApplication();
            }
        }

        /// <returns>
        /// ImageDocument
        ///     <br /></returns>
        public unsafe global::GarroNo.ImageDocument ImageDocument
        {
            get
            {
                return GetImageDocument();
            }
        }

        /// <returns>
        /// Layout
        ///     <br /></returns>
        public unsafe global::GarroNo.ILayout Layout
        {
            get
            {
                return GetLayout();
            }

            set
            {
                PutLayout(value);
            }
        }

        /// <returns>
        /// PageStructureOutOfDate
        ///     <br /></returns>
        public unsafe bool PageStructureOutOfDate
        {
            get
            {
                return GetPageStructureOutOfDate();
            }
        }

        /// <returns>
        /// Document
        ///     <br /></returns>
        public unsafe global::GarroNo.CRDocument Document
        {
            get
            {
                return GetDocument();
            }
        }

        /// <returns>
        /// PlainText
        ///     <br /></returns>
        public unsafe global::GarroNo.IPlainText PlainText
        {
            get
            {
                return GetPlainText();
            }
        }

        /// <returns>
        /// SourceImagePath
        ///     <br /></returns>
        public unsafe string SourceImagePath
        {
            get
            {
                // The string is returned as the implementation produces it, including a null
                // result.
                return GetSourceImagePath();
            }
        }

        /// <returns>
        /// UndoSupport
        ///     <br /></returns>
        public unsafe bool UndoSupport
        {
            get
            {
                return GetUndoSupport();
            }

            // UndoSupport and Layout are the only properties with setters. Each passes value
            // unchanged to its Put method, and every other property is a read-only view of its Get
            // method.
            set
            {
                PutUndoSupport(value);
            }
        }

        /// <returns>
        /// CanUndo
        ///     <br /></returns>
        public unsafe bool CanUndo
        {
            get
            {
                return GetCanUndo();
            }
        }

        /// <returns>
        /// CanRedo
        ///     <br /></returns>
        public unsafe bool CanRedo
        {
            get
            {
                return GetCanRedo();
            }
        }

        /// <returns>
        /// BusinessCards
        ///     <br /></returns>
        public unsafe global::GarroNo.IBusinessCards BusinessCards
        {
            get
            {
                return GetBusinessCards();
            }
        }

        /// <returns>
        /// BasicLanguage
        ///     <br /></returns>
        public unsafe string BasicLanguage
        {
            get
            {
                return GetBasicLanguage();
            }
        }

        /// <returns>
        /// DetectedLanguages
        ///     <br /></returns>
        public unsafe global::GarroNo.IDetectedLanguages DetectedLanguages
        {
            get
            {
                return GetDetectedLanguages();
            }
        }

        /// <returns>
        /// SourceFilePageIndex
        ///     <br /></returns>
        public unsafe int SourceFilePageIndex
        {
            get
            {
                // The int from GetSourceFilePageIndex is returned without a range check, so
                // whatever numbering the implementation uses reaches the caller unchanged.
                return GetSourceFilePageIndex();
            }
        }

        /// <returns>
        /// SourceHasDigitalSignature
        ///     <br /></returns>
        public unsafe bool SourceHasDigitalSignature
        {
            get
            {
                return GetSourceHasDigitalSignature();
            }
        }

        #region Delegate fields and hooks

        /// <summary>
        /// Each delegate field is a static slot typed by a native signature: the first argument is
        /// the native instance pointer and the int return is a status. These fields default to
        /// null, and each sits beside a static hook method whose body only returns that status.
        /// </summary>
        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// All default hooks return the HRESULT for "not implemented". Native code calling an
        /// unoverridden slot gets an error code back.
        /// </summary>
        static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            // unchecked is required because the literal 0x80004001 exceeds int.MaxValue. The cast
            // keeps the bit pattern and yields -2147467263, which is negative and so reads as
            // failure under the HRESULT convention.
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetImageDocumentDelegateInstance;
        static int _GetImageDocumentDelegateHook(global::System.IntPtr __instance, global::System.IntPtr ImageDocument)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetLayoutDelegateInstance;
        static int _GetLayoutDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Layout)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _PutLayoutDelegateInstance;
        /// <summary>
        /// Put hooks receive the new value as an argument, whereas Get hooks such as the one above
        /// receive a pointer to fill with their result.
        /// </summary>
        static int _PutLayoutDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Layout)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetPageStructureOutOfDateDelegateInstance;
        /// <summary>
        /// Native booleans in this interface are 16-bit values, which the abstract members expose
        /// as bool.
        /// </summary>
        static int _GetPageStructureOutOfDateDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetDocumentDelegateInstance;
        static int _GetDocumentDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Document)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetPlainTextDelegateInstance;
        static int _GetPlainTextDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetSourceImagePathDelegateInstance;
        /// <summary>
        /// String results are passed back by reference through a char pointer-pointer slot.
        /// </summary>
        static int _GetSourceImagePathDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _PreprocessAnalyzeRecognizeDelegateInstance;
        static int _PreprocessAnalyzeRecognizeDelegateHook(global::System.IntPtr __instance, global::System.IntPtr PageProcessingParams)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// This hook takes three parameter pointers in one call, in the same order as the abstract
        /// Preprocess.
        /// </summary>
        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr _PreprocessDelegateInstance;
        static int _PreprocessDelegateHook(global::System.IntPtr __instance, global::System.IntPtr PreprocessingParams, global::System.IntPtr ExtractionParams, global::System.IntPtr RecognizerParams)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CorrectGeometricalDistortionsDelegateInstance;
        static int _CorrectGeometricalDistortionsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr ExtractionParams)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr _DetectOrientationDelegateInstance;
        static int _DetectOrientationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr OrientationParams, global::System.IntPtr ExtractionParams, global::System.IntPtr RecognizerParams, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_int_int_intPtr _DetectResolutionDelegateInstance;
        /// <summary>
        /// The detected resolution comes back through the out pointer, bounded by the minimum and
        /// maximum passed in; the abstract DetectResolution returns it directly.
        /// </summary>
        static int _DetectResolutionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr ExtractionParams, int MinResolution, int MaxResolution, int* NewResolution)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr_GarroNo_PageSplitDirectionEnumPtr_intPtr_intPtr _FindPageSplitPositionDelegateInstance;
        /// <summary>
        /// Direction and both split positions are in/out pointers, which is why
        /// FindPageSplitPosition takes them by ref.
        /// </summary>
        static int _FindPageSplitPositionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr ExtractionParams, global::System.IntPtr TextOrientation, global::GarroNo.PageSplitDirectionEnum* SplitDirection, int* StartSplitPosition, int* EndSplitPosition)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr _AnalyzeDelegateInstance;
        static int _AnalyzeDelegateHook(global::System.IntPtr __instance, global::System.IntPtr AnalysisParams, global::System.IntPtr ExtractionParams, global::System.IntPtr RecognizerParams)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr _ExtractBarcodesDelegateInstance;
        static int _ExtractBarcodesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr BarcodeParams, global::System.IntPtr ExtractionParams)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr _AnalyzeRegionDelegateInstance;
        static int _AnalyzeRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Region, global::System.IntPtr AnalysisParams, global::System.IntPtr ExtractionParams, global::System.IntPtr RecognizerParams)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_int_IntPtr_IntPtr_IntPtr _AnalyzeTableDelegateInstance;
        static int _AnalyzeTableDelegateHook(global::System.IntPtr __instance, int BlockIndex, global::System.IntPtr AnalysisParams, global::System.IntPtr ExtractionParams, global::System.IntPtr RecognizerParams)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr _RecognizeDelegateInstance;
        static int _RecognizeDelegateHook(global::System.IntPtr __instance, global::System.IntPtr SynthesisParamsForPage, global::System.IntPtr ExtractionParams)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr _RecognizeBlocksDelegateInstance;
        static int _RecognizeBlocksDelegateHook(global::System.IntPtr __instance, global::System.IntPtr BlockIndices, global::System.IntPtr SynthesisParamsForPage, global::System.IntPtr ExtractionParams)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _SynthesizeDelegateInstance;
        static int _SynthesizeDelegateHook(global::System.IntPtr __instance, global::System.IntPtr SynthesisParamsForDocument)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_short_shortPtr _FlushDelegateInstance;
        /// <summary>
        /// Takes and returns 16-bit booleans, surfaced as the bool parameter and result of Flush.
        /// </summary>
        static int _FlushDelegateHook(global::System.IntPtr __instance, short IsSaveRequired, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetUndoSupportDelegateInstance;
        static int _GetUndoSupportDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// The setter passes its value directly as a short, while the matching getter hook fills a
        /// short*. These two hooks form the native side of the UndoSupport property.
        /// </summary>
        static global::GarroNo.Delegates.Func_int_IntPtr_short _PutUndoSupportDelegateInstance;
        static int _PutUndoSupportDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Undo, Redo and Update hooks take only the instance pointer, so their status int is the
        /// only thing they return.
        /// </summary>
        static global::GarroNo.Delegates.Func_int_IntPtr _UndoDelegateInstance;
        static int _UndoDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr _RedoDelegateInstance;
        static int _RedoDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetCanUndoDelegateInstance;
        static int _GetCanUndoDelegateHook(global::System.IntPtr __instance, short* Value)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetCanRedoDelegateInstance;
        static int _GetCanRedoDelegateHook(global::System.IntPtr __instance, short* Value)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr _UpdateDelegateInstance;
        static int _UpdateDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr _SynthesizeBusinessCardDelegateInstance;
        static int _SynthesizeBusinessCardDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Region, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetBusinessCardsDelegateInstance;
        static int _GetBusinessCardsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetBasicLanguageDelegateInstance;
        static int _GetBasicLanguageDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetDetectedLanguagesDelegateInstance;
        static int _GetDetectedLanguagesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _LearnCheckmarksDelegateInstance;
        static int _LearnCheckmarksDelegateHook(global::System.IntPtr __instance, global::System.IntPtr ExtractionParams)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// IsEmpty's hook takes three parameter pointers plus a short* for the answer, which the
        /// abstract IsEmpty returns as bool.
        /// </summary>
        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr_shortPtr _IsEmptyDelegateInstance;
        static int _IsEmptyDelegateHook(global::System.IntPtr __instance, global::System.IntPtr ExtractionParams, global::System.IntPtr RecognizerParams, global::System.IntPtr EmptyPageDetectionParams, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_charPtr_int _AddWordToCacheDictionaryDelegateInstance;
        /// <summary>
        /// Adds one word with an integer weight. The abstract overload defaults the weight to 100.
        /// </summary>
        static int _AddWordToCacheDictionaryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr @params, string Word, int Weight)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr _AddWordsToCacheDictionaryDelegateInstance;
        /// <summary>
        /// Words and weights are passed as two collections. The weights may be left at their
        /// default in the managed overload.
        /// </summary>
        static int _AddWordsToCacheDictionaryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr @params, global::System.IntPtr Words, global::System.IntPtr Weights)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CleanCacheDictionaryDelegateInstance;
        static int _CleanCacheDictionaryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr @params)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// ExtractMrz, like SynthesizeBusinessCardEx below, hands its object back through a
        /// trailing Result pointer, while the status stays in the int return.
        /// </summary>
        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr _ExtractMrzDelegateInstance;
        static int _ExtractMrzDelegateHook(global::System.IntPtr __instance, global::System.IntPtr MrzProcessingParams, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr_IntPtr _SynthesizeBusinessCardExDelegateInstance;
        static int _SynthesizeBusinessCardExDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Region, global::System.IntPtr Params, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Integer results are written through an int* so that the int return stays free for the
        /// status.
        /// </summary>
        static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetSourceFilePageIndexDelegateInstance;
        static int _GetSourceFilePageIndexDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetSourceHasDigitalSignatureDelegateInstance;
        static int _GetSourceHasDigitalSignatureDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// Export is managed-only here; no delegate hook is declared for it in this class.
        /// </summary>
        public abstract void Export(string FileName, global::GarroNo.FileExportFormatEnum ExportFormat, object ExportParams);

        /// <summary>
        /// Every property above forwards to one of these abstract members, so a concrete subclass
        /// such as ICRPageInternal decides what each property returns.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();

        public abstract global::GarroNo.ImageDocument GetImageDocument();

        public abstract global::GarroNo.ILayout GetLayout();

        public abstract void PutLayout(global::GarroNo.ILayout Layout);

        public abstract bool GetPageStructureOutOfDate();

        public abstract global::GarroNo.CRDocument GetDocument();

        public abstract global::GarroNo.IPlainText GetPlainText();

        public abstract string GetSourceImagePath();

        /// <summary>
        /// Parameter objects default to null in these overloads, leaving the choice of settings to
        /// the implementation.
        /// </summary>
        public abstract void PreprocessAnalyzeRecognize(global::GarroNo.PageProcessingParams PageProcessingParams = default);

        public abstract void Preprocess(global::GarroNo.PagePreprocessingParams PreprocessingParams = default, global::GarroNo.ObjectsExtractionParams ExtractionParams = default, global::GarroNo.RecognizerParams RecognizerParams = default);

        public abstract void CorrectGeometricalDistortions(global::GarroNo.ObjectsExtractionParams ExtractionParams = default);

        /// <summary>
        /// The detected orientation is returned as an ITextOrientation wrapper, whereas the hook
        /// fills a trailing Result pointer instead.
        /// </summary>
        public abstract global::GarroNo.ITextOrientation DetectOrientation(global::GarroNo.OrientationDetectionParams OrientationParams = default, global::GarroNo.ObjectsExtractionParams ExtractionParams = default, global::GarroNo.RecognizerParams RecognizerParams = default);

        /// <summary>
        /// The resolution bounds have no defaults and must be given by the caller.
        /// </summary>
        public abstract int DetectResolution(global::GarroNo.ObjectsExtractionParams ExtractionParams, int MinResolution, int MaxResolution);

        /// <summary>
        /// The ref arguments carry values in and receive the results, matching the pointer slots of
        /// the hook.
        /// </summary>
        public abstract void FindPageSplitPosition(global::GarroNo.ObjectsExtractionParams ExtractionParams, global::GarroNo.ITextOrientation TextOrientation, ref global::GarroNo.PageSplitDirectionEnum SplitDirection, ref int StartSplitPosition, ref int EndSplitPosition);

        public abstract void Analyze(global::GarroNo.PageAnalysisParams AnalysisParams = default, global::GarroNo.ObjectsExtractionParams ExtractionParams = default, global::GarroNo.RecognizerParams RecognizerParams = default);

        public abstract void ExtractBarcodes(global::GarroNo.BarcodeParams BarcodeParams = default, global::GarroNo.ObjectsExtractionParams ExtractionParams = default);

        public abstract void AnalyzeRegion(global::GarroNo.IRegion Region, global::GarroNo.PageAnalysisParams AnalysisParams = default, global::GarroNo.ObjectsExtractionParams ExtractionParams = default, global::GarroNo.RecognizerParams RecognizerParams = default);

        /// <summary>
        /// Selects the table by its block index rather than by a region object.
        /// </summary>
        public abstract void AnalyzeTable(int BlockIndex, global::GarroNo.PageAnalysisParams AnalysisParams = default, global::GarroNo.ObjectsExtractionParams ExtractionParams = default, global::GarroNo.RecognizerParams RecognizerParams = default);

        /// <summary>
        /// Recognize takes page-level synthesis parameters, while Synthesize below takes
        /// document-level ones. Both default to null.
        /// </summary>
        public abstract void Recognize(global::GarroNo.SynthesisParamsForPage SynthesisParamsForPage = default, global::GarroNo.ObjectsExtractionParams ExtractionParams = default);

        /// <summary>
        /// Recognizes only the blocks whose indices appear in BlockIndices.
        /// </summary>
        public abstract void RecognizeBlocks(global::GarroNo.IIntsCollection BlockIndices, global::GarroNo.SynthesisParamsForPage SynthesisParamsForPage = default, global::GarroNo.ObjectsExtractionParams ExtractionParams = default);

        public abstract void Synthesize(global::GarroNo.SynthesisParamsForDocument SynthesisParamsForDocument = default);

        /// <summary>
        /// The save flag and the result cross the boundary as 16-bit booleans.
        /// </summary>
        public abstract bool Flush(bool IsSaveRequired);

        public abstract bool GetUndoSupport();

        public abstract void PutUndoSupport(bool Value);

        public abstract void Undo();

        public abstract void Redo();

        public abstract bool GetCanUndo();

        public abstract bool GetCanRedo();

        public abstract global::GarroNo.IBusinessCard SynthesizeBusinessCard(global::GarroNo.IRegion Region);

        public abstract global::GarroNo.IBusinessCards GetBusinessCards();

        public abstract string GetBasicLanguage();

        public abstract global::GarroNo.IDetectedLanguages GetDetectedLanguages();

        public abstract void LearnCheckmarks(global::GarroNo.ObjectsExtractionParams ExtractionParams = default);

        public abstract bool IsEmpty(global::GarroNo.ObjectsExtractionParams ExtractionParams = default, global::GarroNo.RecognizerParams RecognizerParams = default, global::GarroNo.EmptyPageDetectionParams EmptyPageDetectionParams = default);

        /// <summary>
        /// With no weight given, the word is added with a weight of 100.
        /// </summary>
        public abstract void AddWordToCacheDictionary(global::GarroNo.RecognizerParams @params, string Word, int Weight = (int)100);

        public abstract void AddWordsToCacheDictionary(global::GarroNo.RecognizerParams @params, global::GarroNo.IStringsCollection Words, global::GarroNo.IIntsCollection Weights = default);

        /// <summary>
        /// The @ prefix lets the C# keyword params serve as a parameter name. The RecognizerParams
        /// argument matches the one taken by both add methods.
        /// </summary>
        public abstract void CleanCacheDictionary(global::GarroNo.RecognizerParams @params);

        public abstract global::GarroNo.IMrzData ExtractMrz(global::GarroNo.MrzProcessingParams MrzProcessingParams = default);

        /// <summary>
        /// Unlike SynthesizeBusinessCard, this overload takes BusinessCardSynthesisParams, which
        /// has no default and must be passed.
        /// </summary>
        public abstract global::GarroNo.IBusinessCard SynthesizeBusinessCardEx(global::GarroNo.IRegion Region, global::GarroNo.BusinessCardSynthesisParams Params);

        public abstract int GetSourceFilePageIndex();

        public abstract bool GetSourceHasDigitalSignature();

        /// <summary>
        /// No property forwards to Update, so it runs only when it is called directly.
        /// </summary>
        public abstract void Update();

        #endregion

        #region Operators

        /// <summary>
        /// Page wrappers are equal when they wrap the same native pointer. Two nulls are equal, and
        /// null never equals a non-null.
        /// </summary>
        public static bool operator==(ICRPage obj1, ICRPage obj2)
        {
            // ReferenceEquals is used instead of == so these null checks do not recurse into this
            // operator.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;

            // Unequal null flags mean exactly one side is null. Example: (page, null) compares
            // false != true, so the result is false.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;

            // Both sides are non-null here. Two distinct wrapper objects over the same native
            // pointer, such as one from each factory, compare equal.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ICRPage obj1, ICRPage obj2)
        {
            // Defining != as the negation of == keeps the two operators from ever disagreeing.
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            // as yields null for any object that is not an ICRPage, so a wrapper of another type
            // holding the same pointer is never equal to this one.
            var result = obj as ICRPage;
            // result != null calls the overloaded operator. With a non-null result the call
            // reaches the pointer comparison in ==.
            return result != null && result == this;
        }

        /// <summary>
        /// Uses the pointer hash so that equal wrappers hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Because the hash follows __Instance, a wrapper used as a dictionary key or stored in
            // a hash set must keep the same native pointer while it is stored.
            return __Instance.GetHashCode();
        }

        #endregion
    }
}
