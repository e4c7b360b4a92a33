/*
 * Gives managed access to a native PowerPoint-export settings object, whose memory starts with one
 * vtable pointer. Its many options appear as properties, each forwarding to an abstract Get/Put
 * pair, and instances are created as IPPTExportParamsInternal. __GetOrCreateInstance looks up
 * native addresses in a static weak-reference map, so the same wrapper comes back for an address
 * until the garbage collector frees it, and a usage counter goes up on each non-hook hand-out.
 * Identity, equality and hashing all rest on the native address. A static hook table comes with a
 * delegate field per method, and every hook returns one fixed constant.
 */
namespace GarroNo
{
    using System;
    using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
    using __IntPtr = global::System.IntPtr;

    public unsafe abstract partial class IPPTExportParams : global::System.IDisposable
    {
        /// <summary>
        /// Gives the native layout: a single pointer-sized vtable slot at offset 0, 8 bytes in
        /// total.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Resolves the parameterless native entry point in the GarroNo library by its exact
            /// name, with cdecl; both argument and result are raw pointers.
            /// </summary>
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                 EntryPoint="??0IPPTExportParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Binds the second native entry point the same way; it takes an extra pointer, _0,
            /// beside __instance.
            /// </summary>
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                 EntryPoint="??0IPPTExportParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Static for the class and safe for concurrent access; weak values let a wrapper be
        /// collected even while its address is still a key.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPPTExportParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPPTExportParams>>();
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// Native address behind this wrapper. Map lookups, ==, Equals and GetHashCode all key on
        /// it, so changing it after registration breaks lookups under the old key.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Builds a new IPPTExportParamsInternal each call with false as the last argument,
        /// bypassing the map entirely.
        /// </summary>
        internal static IPPTExportParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPPTExportParamsInternal((void*) native, skipVTables, false);
        }

        /// <summary>
        /// Twin of __CreateInstanceNoHook that passes true instead.
        /// </summary>
        internal static IPPTExportParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPPTExportParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Zero address gives null. A live mapped wrapper is returned, counted unless
        /// calledFromHook is true. Otherwise a new wrapper is made by the hook or non-hook factory,
        /// counted once and registered.
        /// </summary>
        internal static IPPTExportParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            // Both conditions are needed: the key may exist while its weak target has already been
            // collected, and then a new wrapper is built.
            if (NativeToManagedMap.TryGetValue(native, out var _fromMap) && _fromMap.TryGetTarget(out var _fromMapTarget))
            {
                // Example: the first ordinary lookup creates a wrapper with count 1, a second
                // ordinary lookup returns it with count 2, and a hook lookup returns it still at
                // 2.
                if (!calledFromHook)
                    _fromMapTarget.__AddrefCallsCount++;
                return _fromMapTarget;
            }
            IPPTExportParams __result0;
            if (calledFromHook)
                __result0 = IPPTExportParams.__CreateInstanceFromHook(native);
            else
                __result0 = IPPTExportParams.__CreateInstanceNoHook(native);

            // Incremented on the creation path whatever calledFromHook is, so a wrapper first made
            // from a hook also starts at 1.
            __result0.__AddrefCallsCount++;
            // Registering after construction makes later lookups of the same address reuse this
            // object.
            IPPTExportParams.__RegisterManagedInstance(native, __result0);
            return __result0;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IPPTExportParams managed)
        {
            // Overwrites any previous entry for native, including one whose target is gone.
            IPPTExportParams.NativeToManagedMap[native] = new WeakReference<IPPTExportParams>(managed);
        }

        /// <summary>
        /// Looks up by this object's __Instance; a missing key is a no-op.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<GarroNo.IPPTExportParams> w;
            IPPTExportParams.NativeToManagedMap.TryRemove(__Instance, out w);
        }

        /// <summary>
        /// Changed only through ++ in __GetOrCreateInstance in this file; volatile makes other
        /// threads see the latest value.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Finalizer path: passes false to Dispose(bool) so that overload knows it is not an
        /// explicit call.
        /// </summary>
        ~IPPTExportParams()
        {
            this.Dispose(disposing: false);
        }

        /// <summary>
        /// Disposes with true, then stops the finalizer from running later on this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            global::System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// No setter exists because there is no PutApplication; each read calls the abstract getter
        /// anew.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// The boolean options below all follow this shape: get calls GetX, set calls PutX, and no
        /// value is stored in the wrapper.
        /// </summary>
        public bool KeepLines
        {
            get
            {
                return GetKeepLines();
            }

            set
            {
                PutKeepLines(value);
            }
        }

        public bool WritePictures
        {
            get
            {
                return GetWritePictures();
            }

            set
            {
                PutWritePictures(value);
            }
        }

        public bool WrapTextInBlock
        {
            get
            {
                return GetWrapTextInBlock();
            }

            set
            {
                PutWrapTextInBlock(value);
            }
        }

        public bool WriteRunningTitles
        {
            get
            {
                return GetWriteRunningTitles();
            }

            set
            {
                PutWriteRunningTitles(value);
            }
        }

        public bool KeepTextColor
        {
            get
            {
                return GetKeepTextColor();
            }

            set
            {
                PutKeepTextColor(value);
            }
        }

        /// <summary>
        /// Enum option; the matching hooks carry it by value for Put and through an enum pointer
        /// for Get.
        /// </summary>
        public BackgroundColorModeEnum BackgroundColorMode
        {
            get
            {
                return GetBackgroundColorMode();
            }

            set
            {
                PutBackgroundColorMode(value);
            }
        }

        /// <summary>
        /// Width and height are separate int settings, each with its own Get/Put pair; nothing here
        /// checks their range or ties one to the other.
        /// </summary>
        public int PaperWidth
        {
            get
            {
                return GetPaperWidth();
            }

            set
            {
                PutPaperWidth(value);
            }
        }

        public int PaperHeight
        {
            get
            {
                return GetPaperHeight();
            }

            set
            {
                PutPaperHeight(value);
            }
        }

        /// <summary>
        /// Read-only: it returns the nested settings object from GetPictureExportParams, and each
        /// read calls through again.
        /// </summary>
        public PictureExportParams PictureExportParams
        {
            get
            {
                return GetPictureExportParams();
            }
        }

        /// <summary>
        /// Property name and accessor name differ: MetaDataWritingParams reads
        /// GetMetaDataWritingParams, which returns a DocumentContentInfoWritingParams.
        /// </summary>
        public DocumentContentInfoWritingParams MetaDataWritingParams
        {
            get
            {
                return GetMetaDataWritingParams();
            }
        }

        #region Virtual Methods
        /// <summary>
        /// Abstract members carried out by the internal subclass; besides the Get/Put pairs behind
        /// the properties they cover copying, file, memory and XML load/save.
        /// </summary>
        public abstract IEngine GetApplication();

        public abstract void CopyFrom(PPTExportParams From);

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        /// <summary>
        /// Returns an IHandle, while LoadFromMemory takes the handle as a long.
        /// </summary>
        public abstract IHandle SaveToMemory();

        public abstract void LoadFromMemory(long HGlobal);

        public abstract bool GetKeepLines();

        public abstract void PutKeepLines(bool Value);

        public abstract bool GetWritePictures();

        public abstract void PutWritePictures(bool Value);

        public abstract bool GetWrapTextInBlock();

        public abstract void PutWrapTextInBlock(bool Value);

        public abstract bool GetWriteRunningTitles();

        public abstract void PutWriteRunningTitles(bool Value);

        public abstract bool GetKeepTextColor();

        public abstract void PutKeepTextColor(bool Value);

        public abstract BackgroundColorModeEnum GetBackgroundColorMode();

        public abstract void PutBackgroundColorMode(BackgroundColorModeEnum Value);

        public abstract int GetPaperWidth();

        public abstract void PutPaperWidth(int Value);

        public abstract int GetPaperHeight();

        public abstract void PutPaperHeight(int Value);

        public abstract PictureExportParams GetPictureExportParams();

        public abstract DocumentContentInfoWritingParams GetMetaDataWritingParams();

        public abstract void SaveToXML(string Path);

        public abstract void LoadFromXML(string Path);
        #endregion

        #region Virtual Table Hooks

        /// <summary>
        /// Shared by all wrappers of this class because it is static; set to null here.
        /// </summary>
        static void*[] __ManagedVTables = null;

        // Must ensure the delegate instances are not collected until the native side is done using them
        static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// The int return is a status and outputs go through pointer arguments; this hook writes
        /// nothing to Result and returns a fixed constant, like every hook here.
        /// </summary>
        static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        /// <summary>
        /// String members appear as string here, while the delegate type name mentions charPtr.
        /// </summary>
        static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        /// <summary>
        /// The long HGlobal matches the long parameter of LoadFromMemory.
        /// </summary>
        static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetKeepLinesDelegateInstance;
        /// <summary>
        /// Bool settings cross this side as short: getters receive short* and setters receive
        /// short, while the managed properties are bool.
        /// </summary>
        static int _GetKeepLinesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_short _PutKeepLinesDelegateInstance;
        static int _PutKeepLinesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetWritePicturesDelegateInstance;
        static int _GetWritePicturesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_short _PutWritePicturesDelegateInstance;
        static int _PutWritePicturesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetWrapTextInBlockDelegateInstance;
        static int _GetWrapTextInBlockDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_short _PutWrapTextInBlockDelegateInstance;
        static int _PutWrapTextInBlockDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetWriteRunningTitlesDelegateInstance;
        static int _GetWriteRunningTitlesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_short _PutWriteRunningTitlesDelegateInstance;
        static int _PutWriteRunningTitlesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetKeepTextColorDelegateInstance;
        static int _GetKeepTextColorDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_short _PutKeepTextColorDelegateInstance;
        static int _PutKeepTextColorDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_GarroNo_BackgroundColorModeEnumPtr _GetBackgroundColorModeDelegateInstance;
        /// <summary>
        /// Enum getter hook with a typed result pointer, unlike GetBackgroundColorMode, which
        /// returns the value.
        /// </summary>
        static int _GetBackgroundColorModeDelegateHook(global::System.IntPtr __instance, GarroNo.BackgroundColorModeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_GarroNo_BackgroundColorModeEnum _PutBackgroundColorModeDelegateInstance;
        static int _PutBackgroundColorModeDelegateHook(global::System.IntPtr __instance, GarroNo.BackgroundColorModeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_intPtr _GetPaperWidthDelegateInstance;
        /// <summary>
        /// Int settings use int* for the getter result and a plain int for the setter.
        /// </summary>
        static int _GetPaperWidthDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_int _PutPaperWidthDelegateInstance;
        static int _PutPaperWidthDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_intPtr _GetPaperHeightDelegateInstance;
        static int _GetPaperHeightDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_int _PutPaperHeightDelegateInstance;
        static int _PutPaperHeightDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_IntPtr _GetPictureExportParamsDelegateInstance;
        /// <summary>
        /// Object-valued getters take the result slot as an untyped IntPtr, the same shape as the
        /// GetApplication and SaveToMemory hooks.
        /// </summary>
        static int _GetPictureExportParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_IntPtr _GetMetaDataWritingParamsDelegateInstance;
        /// <summary>
        /// Same untyped result pointer for the metadata settings object.
        /// </summary>
        static int _GetMetaDataWritingParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_charPtr _SaveToXMLDelegateInstance;
        /// <summary>
        /// The XML save and load hooks close the table with the same string-parameter shape as the
        /// file hooks.
        /// </summary>
        static int _SaveToXMLDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_charPtr _LoadFromXMLDelegateInstance;
        static int _LoadFromXMLDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Static and shared; it keeps its default null here.
        /// </summary>
        static void*[] _Thunks;
        #endregion

        /// <summary>
        /// Null pairs are equal, a null against a non-null is not, and otherwise the native
        /// addresses are compared. Example: wrappers over 0x2000 and 0x2000 are equal; over 0x2000
        /// and 0x2008 they are not.
        /// </summary>
        public static bool operator==(IPPTExportParams obj1, IPPTExportParams obj2)
        {

            // Comparing as object prevents this operator from calling itself.
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            }
            else if ((object)obj1 == null != ((object)obj2 == null))
            {
                return false;
            }
            else return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IPPTExportParams obj1, IPPTExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Non-IPPTExportParams objects and null give false; otherwise the result is that of ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var result = obj as IPPTExportParams;
            return result != (IPPTExportParams) null && result == this;
        }

        /// <summary>
        /// Hashes __Instance, matching what == compares, so equal wrappers land in the same hash
        /// bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
