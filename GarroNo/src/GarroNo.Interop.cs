/*
 * Wraps native COM-style objects for PDF attachments, attachment collections, document events and
 * file adapters in managed classes, each keyed by the native pointer it stands for. Static maps
 * from native pointer to a weak managed reference let __GetOrCreateInstance and __GetInstance hand
 * back one wrapper per pointer, building and registering a new one when no live wrapper is mapped.
 * For the events and adapter classes, a managed subclass allocates its own native block, and
 * native calls arrive through static hook methods that look up the wrapper, convert arguments,
 * call the abstract method and return an HRESULT. Their AddRef and Release hooks keep a count and
 * pin the wrapper in a strong map while that count is above zero, so native holders keep it alive.
 * Equality and hashing in all four classes follow the native pointer, not the managed object.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// <para>Interface allowing to access and manipulate attached files.</para>
    /// <para>Represents a single file.</para>
    /// </summary>
    public abstract unsafe partial class IPDFAttachment : IDisposable
    {
        /// <summary>
        /// Native layout: one pointer-sized slot at offset 0 that holds the object's vtable
        /// pointer, and Size = 8 matches that pointer in a 64-bit process. The two imports bind
        /// native exports by their exact EntryPoint strings with Cdecl: one takes only the
        /// instance, the other also takes a second instance pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFAttachment@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFAttachment@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected bool __ownsNativeInstance;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Both factories build an IPDFAttachmentInternal over the same native pointer. They differ
        /// only in the last constructor flag, false here and true in __CreateInstanceFromHook, and
        /// __GetOrCreateInstance picks between them from its calledFromHook argument.
        /// </summary>
        internal static IPDFAttachment __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
            => new IPDFAttachmentInternal(native.ToPointer(), skipVTables, false);

        internal static IPDFAttachment __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
            => new IPDFAttachmentInternal(native.ToPointer(), skipVTables, true);

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Each hook method in this class returns E_NOTIMPL (0x80004001) without reading its
        /// arguments. A call into any of them therefore gets that failure code, and no managed
        /// override runs.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetDescriptionDelegateInstance;

        private static int _GetDescriptionDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetFileNameDelegateInstance;

        private static int _GetFileNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_PDFAttachmentBindingEnumPtr _GetBindingDelegateInstance;

        private static int _GetBindingDelegateHook(global::System.IntPtr __instance, PDFAttachmentBindingEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        private static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        private static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ImageFileFormatEnumPtr _GetFileFormatDelegateInstance;

        private static int _GetFileFormatDelegateHook(global::System.IntPtr __instance, ImageFileFormatEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        public abstract GarroNo.IEngine GetApplication();

        public abstract string GetDescription();

        public abstract string GetFileName();

        public abstract GarroNo.PDFAttachmentBindingEnum GetBinding();

        public abstract void SaveToFile(string Path);

        public abstract GarroNo.IHandle SaveToMemory();

        public abstract GarroNo.ImageFileFormatEnum GetFileFormat();

        /// <summary>
        /// Maps each native pointer to a weak reference, so this map alone does not keep a wrapper
        /// alive. Once the wrapper is collected, TryGetTarget fails and the next lookup for that
        /// pointer builds a new wrapper.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPDFAttachment>>
            NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPDFAttachment>>();

        /// <summary>
        /// Returns null for a zero pointer. A live wrapper already mapped to native is reused, and
        /// only calls that do not come from a hook add one to its __AddrefCallsCount. Otherwise a
        /// fresh wrapper is built, counted once even on the hook path, and stored, replacing any
        /// entry whose target was collected. Example: the first managed call for a pointer gives
        /// count 1 and a second managed call gives 2; a hook call after that returns the same
        /// wrapper with the count still 2.
        /// </summary>
        internal static IPDFAttachment __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var reference) && reference.TryGetTarget(out var managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount += 1u;
                return managed;
            }

            managed = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            managed.__AddrefCallsCount += 1u;
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IPDFAttachment managed)
        {
            // Indexer assignment overwrites an existing entry for the same pointer instead of
            // failing on the duplicate key.
            NativeToManagedMap[native] = new WeakReference<IPDFAttachment>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance; TryRemove does nothing when no
        /// such entry exists.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var this_);
        }

        /// <summary>
        /// Counts how often __GetOrCreateInstance handed this wrapper out on a non-hook path, plus
        /// the one count added when the wrapper was created.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Runs only if Dispose() has not suppressed finalization, and passes disposing false so
        /// the Dispose(bool) overload can tell finalization from an explicit call.
        /// </summary>
        ~IPDFAttachment()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Disposes unconditionally and then suppresses the finalizer, so cleanup is not started a
        /// second time by the garbage collector.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <para>Pointer to IEngine interface representing the engine.</para>
        /// </summary>
        
        public GarroNo.IEngine Application
        {
            // Each read calls the abstract getter again; nothing is cached, so every access
            // reaches the subclass implementation. The other properties below work the same way.
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// <para>Attachment description (is set when the attachment was attached).</para>
        /// </summary>
        
        public string Description
        {
            get
            {
                return GetDescription();
            }
        }

        /// <summary>
        /// <para>File name used when the attachment was added.</para>
        /// </summary>
        
        public string FileName
        {
            get
            {
                return GetFileName();
            }
        }

        /// <summary>
        /// <para>How the attachment is bound in the PDF document.</para>
        /// </summary>
        
        public GarroNo.PDFAttachmentBindingEnum Binding
        {
            get
            {
                return GetBinding();
            }
        }

        /// <summary>
        /// <para>Underlying file format of the attached file.</para>
        /// </summary>
        
        public GarroNo.ImageFileFormatEnum FileFormat
        {
            get
            {
                return GetFileFormat();
            }
        }

        /// <summary>
        /// Two wrappers are equal when both are null or both wrap the same native pointer, even
        /// when they are different managed objects; one null and one non-null are unequal.
        /// ReferenceEquals keeps the null checks from recursing into this operator.
        /// </summary>
        public static bool operator ==(IPDFAttachment obj1, IPDFAttachment obj2)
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

        public static bool operator !=(IPDFAttachment obj1, IPDFAttachment obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Returns false for null and for objects that are not IPDFAttachment, then uses the
        /// pointer comparison in ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            var other = obj as IPDFAttachment;
            return !(other is null) && this == other;
        }

        /// <summary>
        /// Hashes the native pointer to match Equals, so wrappers that are equal by pointer share a
        /// hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    /// <summary>
    /// <para>Interface allowing to access and manipulate attached files.</para>
    /// <para>Represents a collection of attached files.</para>
    /// </summary>
    public abstract unsafe partial class IPDFAttachments : IEnumerable, IDisposable
    {
        /// <summary>
        /// Same single vtable-pointer layout and pair of constructor imports as the attachment
        /// struct, bound to this type's own exports.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFAttachments@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFAttachments@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// As for attachments, the two factories differ only in the hook flag passed to
        /// IPDFAttachmentsInternal.
        /// </summary>
        internal static IPDFAttachments __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
            => new IPDFAttachmentsInternal(native.ToPointer(), skipVTables, false);

        internal static IPDFAttachments __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
            => new IPDFAttachmentsInternal(native.ToPointer(), skipVTables, true);

        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        /// <summary>
        /// Every hook in this class returns E_NOTIMPL (0x80004001) and ignores its arguments,
        /// including the index, handle, path and name parameters.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_long_charPtr_charPtr_IntPtr _AddFromMemoryDelegateInstance;

        private static int _AddFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal, string FileName, string Description, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr_charPtr_charPtr_IntPtr _AddFromFileDelegateInstance;

        private static int _AddFromFileDelegateHook(global::System.IntPtr __instance, string Path, string FileName, string Description, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;

        private static int _DeleteAtDelegateHook(global::System.IntPtr __instance, int Index)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;

        private static int _DeleteAllDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        public abstract GarroNo.IPDFAttachment GetElement(int Index);

        public abstract GarroNo.IEngine GetApplication();

        public abstract int GetCount();

        public abstract GarroNo.IPDFAttachment Item(int Index);

        public abstract GarroNo.IPDFAttachment AddFromMemory(long HGlobal, string FileName, string Description = null);

        public abstract GarroNo.IPDFAttachment AddFromFile(string Path, string FileName = null, string Description = null);

        public abstract void DeleteAt(int Index);

        public abstract void DeleteAll();

        /// <summary>
        /// Same lookup as the attachment version, except that a live mapped target is reused only
        /// when it is an IPDFAttachments. Otherwise, as with a missing or collected target, a new
        /// wrapper is built with one count and registered over the old entry.
        /// </summary>
        internal static IPDFAttachments __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var reference) && reference.TryGetTarget(out var managed))
            {
                if (managed is IPDFAttachments)
                {
                    if (!calledFromHook)
                        ((IPDFAttachments)managed).__AddrefCallsCount += 1u;
                    return (IPDFAttachments)managed;
                }
            }

            managed = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            ((IPDFAttachments)managed).__AddrefCallsCount += 1u;
            __RegisterManagedInstance(native, managed);
            return (IPDFAttachments)managed;
        }

        /// <summary>
        /// Without IndexerName, the indexer would be emitted as a property called Item and would
        /// clash with the Item(int) method above. Renaming it to Element lets both exist.
        /// </summary>
        [IndexerName("Element")]
        public GarroNo.IPDFAttachment this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }

        /// <summary>
        /// <para>Pointer to IEngine interface representing the engine.</para>
        /// </summary>
        
        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// <para>Returns attachment count.</para>
        /// </summary>
        
        public int Count
        {
            // Calls GetCount on each read, so the value follows additions and deletions made
            // through the collection.
            get
            {
                return GetCount();
            }
        }

        /// <summary>
        /// Pointer-based equality with the same null rules as IPDFAttachment.
        /// </summary>
        public static bool operator ==(IPDFAttachments obj1, IPDFAttachments obj2)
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

        public static bool operator !=(IPDFAttachments obj1, IPDFAttachments obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            var other = obj as IPDFAttachments;
            return !(other is null) && this == other;
        }

        /// <summary>
        /// Hash of the native pointer, consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    /// <summary>
    /// <para>Document processing events.</para>
    /// </summary>
    [Guid("CA101040-0000-4B0E-8EC8-631EEF210B80")]
    public abstract unsafe partial class ICRDocumentEvents : IDisposable
    {
        /// <summary>
        /// The constructor below sizes its unmanaged block from this struct, so a managed subclass
        /// gets 8 bytes: exactly one vtable pointer slot.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRDocumentEvents@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRDocumentEvents@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected bool __ownsNativeInstance;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;
        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;
        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;

        /// <summary>
        /// The factories wrap an existing native pointer in ICRDocumentEventsInternal; only the
        /// hook flag differs.
        /// </summary>
        internal static ICRDocumentEvents __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
            => new ICRDocumentEventsInternal(native.ToPointer(), skipVTables, false);

        internal static ICRDocumentEvents __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
            => new ICRDocumentEventsInternal(native.ToPointer(), skipVTables, true);

        private static Delegates.Func_int_IntPtr_IntPtr_int_shortPtr _OnProgressDelegateInstance;

        /// <summary>
        /// Finds the wrapper registered for __instance and throws if none is live. Sender is
        /// wrapped through ICRDocument's lookup with calledFromHook true and cast to CRDocument,
        /// and the cast throws if the wrapper is another type. The native Cancel flag is read as a
        /// bool and, after OnProgress returns, written back through the same pointer, so a handler
        /// that sets Cancel to true reaches the native caller. The hook returns 0 once the handler
        /// returns.
        /// </summary>
        private static int _OnProgressDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Sender, int Percentage, short* Cancel)
        {
            var __target = __GetInstance(__instance);
            var __sender = (CRDocument) ICRDocument.__GetOrCreateInstance(Sender, true);
            bool __cancel = VariantBool.VBoolToBool(*Cancel);
            __target.OnProgress(__sender, Percentage, ref __cancel);
            *Cancel = VariantBool.BoolToVBool(__cancel);
            return 0;
        }

        private static Delegates.Func_int_IntPtr_IntPtr_int_charPtr_shortPtr _OnWarningDelegateInstance;

        /// <summary>
        /// Same Cancel round trip as the progress hook. The Warning text arrives as a managed
        /// string through the delegate signature, and PageIndex is passed on unchanged.
        /// </summary>
        private static int _OnWarningDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Sender, int PageIndex, string Warning, short* Cancel)
        {
            var __target = __GetInstance(__instance);
            var __sender = (CRDocument) ICRDocument.__GetOrCreateInstance(Sender, true);
            bool __cancel = VariantBool.VBoolToBool(*Cancel);
            __target.OnWarning(__sender, PageIndex, Warning, ref __cancel);
            *Cancel = VariantBool.BoolToVBool(__cancel);
            return 0;
        }

        private static Delegates.Func_int_IntPtr_IntPtr_int_GarroNo_PageProcessingStageEnum _OnPageProcessedDelegateInstance;

        /// <summary>
        /// This event has no cancel flag, so the native side gets only the 0 result after the
        /// handler runs.
        /// </summary>
        private static int _OnPageProcessedDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Sender, int Index, PageProcessingStageEnum Stage)
        {
            var __target = __GetInstance(__instance);
            var __sender = (CRDocument) ICRDocument.__GetOrCreateInstance(Sender, true);
            __target.OnPageProcessed(__sender, Index, Stage);
            return 0;
        }

        public abstract void OnProgress(CRDocument Sender, int Percentage, ref bool Cancel);

        public abstract void OnWarning(CRDocument Sender, int PageIndex, string Warning, ref bool Cancel);

        public abstract void OnPageProcessed(CRDocument Sender, int Index, PageProcessingStageEnum Stage);

        /// <summary>
        /// Weak entries give lookup by pointer. The hard map below decides whether the wrapper is
        /// kept alive for native holders.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ICRDocumentEvents>>
            NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ICRDocumentEvents>>();
        
        /// <summary>
        /// Holds a strong reference for each wrapper whose external count is above zero. Because
        /// this static dictionary is a GC root, a wrapper in it can't be collected or finalized
        /// even after managed code drops it.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, ICRDocumentEvents>
            NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, ICRDocumentEvents>();

        /// <summary>
        /// Native AddRef calls minus Release calls. It starts at 0 and is changed only under a lock
        /// on the wrapper.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0u;
        protected volatile uint __AddrefCallsCount = 0u;

        /// <summary>
        /// Unlike __GetOrCreateInstance, this never creates a wrapper: a missing or collected entry
        /// throws, so a hook can succeed only after the wrapper is registered, as the constructor
        /// does. When the wrapper owns its native block, SetupVTables(false) is called before it is
        /// returned.
        /// </summary>
        internal static ICRDocumentEvents __GetInstance(global::System.IntPtr native)
        {
            if (!NativeToManagedMap.TryGetValue(native, out var reference) || !reference.TryGetTarget(out var managed))
                throw new System.Exception("No managed instance was found");

            if (managed.__ownsNativeInstance) managed.SetupVTables(false);
            return managed;
        }

        /// <summary>
        /// Same get-or-create rules as for attachments: null for zero, reuse of a live wrapper, and
        /// one count added on creation even from a hook.
        /// </summary>
        internal static ICRDocumentEvents __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var reference) && reference.TryGetTarget(out var managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount += 1u;
                return managed;
            }

            managed = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            managed.__AddrefCallsCount += 1u;
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(IntPtr native, ICRDocumentEvents managed)
        {
            NativeToManagedMap[native] = new WeakReference<ICRDocumentEvents>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var this_);
        }

        /// <summary>
        /// Allocates an unmanaged block the size of __Internal to serve as this wrapper's native
        /// identity, and marks it as owned. The weak map entry is added before SetupVTables runs,
        /// so __GetInstance can find this wrapper from then on. SetupVTables gets true only when
        /// the runtime type's full name is exactly GarroNo.ICRDocumentEvents; any derived class
        /// passes false.
        /// </summary>
        protected unsafe ICRDocumentEvents()
        {
            __Instance = Marshal.AllocHGlobal(sizeof(ICRDocumentEvents.__Internal));
            __ownsNativeInstance = true;
            __RegisterManagedInstance(__Instance, this);
            SetupVTables(GetType().FullName == "GarroNo.ICRDocumentEvents");
        }

        /// <summary>
        /// This finalizer can't run while the hard map holds the wrapper, because that map keeps it
        /// reachable.
        /// </summary>
        ~ICRDocumentEvents()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Returns without disposing while native holders still have references, and the finalizer
        /// then stays registered. Example: after one AddRef, Dispose does nothing; after the
        /// matching Release, it disposes and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            if (this.__ExternalReferencesCount != 0u) return;
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Equals the Guid attribute on this class, so a query for the class's own interface id
        /// succeeds.
        /// </summary>
        private static readonly System.Guid _eventsInterfaceId = new System.Guid("CA101040-0000-4B0E-8EC8-631EEF210B80");

        /// <summary>
        /// The well-known IUnknown interface id, which every COM object must answer.
        /// </summary>
        private static readonly System.Guid _iUnknownId = new System.Guid("00000000-0000-0000-C000-000000000046");

        /// <summary>
        /// Increments the external count under a lock on the wrapper and returns the new value.
        /// Only the step from 0 to 1 pins the wrapper in NativeToManagedHardMap. Example: two
        /// AddRef calls return 1 then 2, and the pin is added on the first.
        /// </summary>
        internal static uint _AddRefDelegateHook(global::System.IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            uint result;
            lock (__target)
            {
                result = ++__target.__ExternalReferencesCount;
                if (result == 1) NativeToManagedHardMap[__instance] = __target;
            }
            return result;
        }

        /// <summary>
        /// Decrements under the same lock. Reaching 0 removes the pin, so the wrapper is again held
        /// only weakly and can be collected. Example: from 2, Release returns 1 then 0, and only
        /// the second call unpins.
        /// </summary>
        private static uint _ReleaseDelegateHook(global::System.IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            uint result;
            lock (__target)
            {
                result = --__target.__ExternalReferencesCount;
                if (result == 0) NativeToManagedHardMap.TryRemove(__instance, out var _);
            }
            return result;
        }

        /// <summary>
        /// MarshalAs LPStruct lets the native GUID pointer arrive as a Guid value. A null out
        /// pointer yields E_POINTER (0x80004003) before anything is written. For this events
        /// interface or IUnknown, the wrapper is AddRef'd and __instance itself is returned,
        /// because a returned COM interface must carry a reference. Any other id clears the out
        /// pointer and returns E_NOINTERFACE (0x80004002).
        /// </summary>
        private static int _QueryInterfaceDelegateHook(global::System.IntPtr __instance, [MarshalAs(UnmanagedType.LPStruct)] System.Guid riid, global::System.IntPtr obj)
        {
            if (obj == global::System.IntPtr.Zero)
            {
                return unchecked((int)0x80004003);
            }

            if (riid == _eventsInterfaceId || riid == _iUnknownId)
            {
                _AddRefDelegateHook(__instance);
                Marshal.WriteIntPtr(obj, __instance);
                return 0;
            }
            else
            {
                Marshal.WriteIntPtr(obj, global::System.IntPtr.Zero);
                return unchecked((int)0x80004002);
            }
        }

        /// <summary>
        /// Wrappers compare equal by native pointer; null handling matches the other classes.
        /// </summary>
        public static bool operator ==(ICRDocumentEvents obj1, ICRDocumentEvents obj2)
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

        public static bool operator !=(ICRDocumentEvents obj1, ICRDocumentEvents obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            var other = obj as ICRDocumentEvents;
            return !(other is null) && this == other;
        }

        /// <summary>
        /// Hash of the native pointer, consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    /// <summary>
    /// <para>Custom file access adapter.</para>
    /// </summary>
    public abstract unsafe partial class IFileAdapter : IDisposable
    {
        /// <summary>
        /// Single vtable-pointer layout, and its size is what the adapter constructor allocates.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFileAdapter@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFileAdapter@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected bool __ownsNativeInstance;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;
        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;
        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;

        /// <summary>
        /// The factories wrap an existing native pointer in IFileAdapterInternal; only the hook
        /// flag differs.
        /// </summary>
        internal static IFileAdapter __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
            => new IFileAdapterInternal(native.ToPointer(), skipVTables, false);

        internal static IFileAdapter __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
            => new IFileAdapterInternal(native.ToPointer(), skipVTables, true);

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetFileNameDelegateInstance;

        /// <summary>
        /// Looks up the registered wrapper and stores GetFileName's result in Result. Converting it
        /// to the native out string is left to the delegate's marshaling. The hook returns 0
        /// whatever string comes back.
        /// </summary>
        private static int _GetFileNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            IFileAdapter __target = (IFileAdapter) IFileAdapter.__GetInstance(__instance);
            Result = __target.GetFileName();
            return 0;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetPasswordDelegateInstance;

        /// <summary>
        /// Same pattern as the file name hook, with GetPassword's result placed in the out string.
        /// </summary>
        private static int _GetPasswordDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            IFileAdapter __target = (IFileAdapter) IFileAdapter.__GetInstance(__instance);
            Result = __target.GetPassword();
            return 0;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetPagesToProcessDelegateInstance;

        /// <summary>
        /// Calls GetPagesToProcess first, then returns E_POINTER if the out pointer is zero.
        /// Otherwise it writes the collection's native pointer, or zero when the subclass returned
        /// null. A non-null collection is AddRef'd so the native caller receives its own reference,
        /// as COM out parameters require. A null collection still yields 0.
        /// </summary>
        private static int _GetPagesToProcessDelegateHook(global::System.IntPtr __instance, global::System.IntPtr PageIndices)
        {
            IFileAdapter __target = (IFileAdapter) IFileAdapter.__GetInstance(__instance);
            IIntsCollection __ret = null;
            __ret = __target.GetPagesToProcess();
            if (PageIndices == IntPtr.Zero)
                return unchecked((int)0x80004003);
            *(global::System.IntPtr*) PageIndices = __ret is null ? IntPtr.Zero : __ret.__Instance;
            if (!(__ret is null)) ((IIntsCollectionInternal)__ret).AddRef();
            return 0;
        }

        public abstract string GetFileName();

        public abstract string GetPassword();

        /// <summary>
        /// May return null; the hook then hands the native caller a zero pointer with a success
        /// code.
        /// </summary>
        public abstract GarroNo.IIntsCollection GetPagesToProcess();

        /// <summary>
        /// Weak lookup by pointer, used by every hook through __GetInstance.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IFileAdapter>>
            NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IFileAdapter>>();
        
        /// <summary>
        /// Strong pin held while native code has references, which keeps the adapter from being
        /// collected mid-use.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, IFileAdapter>
            NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, IFileAdapter>();

        /// <summary>
        /// External count changed by the AddRef and Release hooks under a lock; Dispose checks it.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0u;
        protected volatile uint __AddrefCallsCount = 0u;

        /// <summary>
        /// Throws when no live wrapper is mapped, so hooks need the registration done by the
        /// constructor. An owning wrapper gets SetupVTables(false) before it is returned.
        /// </summary>
        internal static IFileAdapter __GetInstance(global::System.IntPtr native)
        {
            if (!NativeToManagedMap.TryGetValue(native, out var reference) || !reference.TryGetTarget(out var managed))
                throw new System.Exception("No managed instance was found");

            if (managed.__ownsNativeInstance) managed.SetupVTables(false);
            return managed;
        }

        /// <summary>
        /// Null for zero, reuse of a live wrapper, and one count added on creation, as in the other
        /// classes.
        /// </summary>
        internal static IFileAdapter __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var reference) && reference.TryGetTarget(out var managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount += 1u;
                return managed;
            }

            managed = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            managed.__AddrefCallsCount += 1u;
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IFileAdapter managed)
        {
            NativeToManagedMap[native] = new WeakReference<IFileAdapter>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var this_);
        }

        /// <summary>
        /// Allocates an 8-byte block as this adapter's native identity, owns it, and registers it
        /// before SetupVTables. The true argument is passed only when the runtime type name is
        /// exactly GarroNo.IFileAdapter.
        /// </summary>
        protected unsafe IFileAdapter()
        {
            __Instance = Marshal.AllocHGlobal(sizeof(IFileAdapter.__Internal));
            __ownsNativeInstance = true;
            __RegisterManagedInstance(__Instance, this);
            SetupVTables(GetType().FullName == "GarroNo.IFileAdapter");
        }

        /// <summary>
        /// Can't run while the hard map still references this adapter.
        /// </summary>
        ~IFileAdapter()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Skipped while native references remain; the adapter is disposed only once the external
        /// count is back at 0.
        /// </summary>
        public void Dispose()
        {
            if (this.__ExternalReferencesCount != 0u) return;
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The value is returned from inside the lock, so it is the count right after this
        /// increment. The first increment adds the hard map pin.
        /// </summary>
        internal static uint _AddRefDelegateHook(global::System.IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            lock (__target)
            {
                var result = ++__target.__ExternalReferencesCount;
                if (result == 1) NativeToManagedHardMap[__instance] = __target;
                return result;
            }
        }

        /// <summary>
        /// Decrements under the lock and returns the new count; reaching 0 drops the pin so the
        /// adapter can be collected.
        /// </summary>
        private static uint _ReleaseDelegateHook(global::System.IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            lock (__target)
            {
                var result = --__target.__ExternalReferencesCount;
                if (result == 0) NativeToManagedHardMap.TryRemove(__instance, out var _);
                return result;
            }
        }

        /// <summary>
        /// The only interface id this adapter's QueryInterface accepts.
        /// </summary>
        private static readonly System.Guid _iUnknownId = new System.Guid("00000000-0000-0000-C000-000000000046");

        private static int _QueryInterfaceDelegateHook(global::System.IntPtr __instance, [MarshalAs(UnmanagedType.LPStruct)] System.Guid riid, global::System.IntPtr obj)
        {
            // A null out pointer gets E_POINTER. IUnknown returns this instance after an AddRef.
            // Every other request clears the out pointer and reports E_NOINTERFACE.
            if (obj == global::System.IntPtr.Zero)
            {
                return unchecked((int)0x80004003);
            }
            else if (riid == _iUnknownId)
            {
                _AddRefDelegateHook(__instance);
                Marshal.WriteIntPtr(obj, __instance);
                return 0;
            }
            else
            {
                Marshal.WriteIntPtr(obj, global::System.IntPtr.Zero);
                return unchecked((int)0x80004002);
            }
        }

        /// <summary>
        /// Adapters are equal when both are null or both wrap the same native pointer.
        /// </summary>
        public static bool operator ==(IFileAdapter obj1, IFileAdapter obj2)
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

        public static bool operator !=(IFileAdapter obj1, IFileAdapter obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Returns false for null or a non-adapter, otherwise defers to the pointer comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            var other = obj as IFileAdapter;
            return !(other is null) && this == other;
        }

        /// <summary>
        /// Hash of the native pointer, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
