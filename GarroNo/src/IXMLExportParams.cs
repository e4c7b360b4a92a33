/*
 * Gives managed access to a native XML-export settings object, whose memory begins with one vtable
 * pointer. Options appear as properties, each forwarding to an abstract Get/Put pair, and concrete
 * instances are IXMLExportParamsInternal. A static map from native address to weak wrapper
 * reference lets __GetOrCreateInstance reuse a live wrapper and count non-hook hand-outs. Equality
 * and hashing use the native address, and a static hook table with a delegate field per method
 * returns one fixed constant from every hook.
 */
namespace GarroNo
{
    using System;
    using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
    using __IntPtr = global::System.IntPtr;

    public unsafe abstract partial class IXMLExportParams : global::System.IDisposable
    {
        /// <summary>
        /// Declares the native object's 8-byte prefix: its vtable pointer at offset 0 and nothing
        /// more.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Binds the native library's parameterless entry point by exact name and cdecl;
            /// pointer in, pointer out.
            /// </summary>
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                 EntryPoint="??0IXMLExportParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Same binding, with an extra pointer _0 next to __instance.
            /// </summary>
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                 EntryPoint="??0IXMLExportParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Per-class static map that is safe to use from several threads; weak references mean
        /// wrappers are not kept alive by being registered.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IXMLExportParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IXMLExportParams>>();
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// The native address this wrapper represents, used as the map key and as the identity for
        /// equality and hashing.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Makes a fresh IXMLExportParamsInternal with false as the last argument, without reading
        /// or updating the map.
        /// </summary>
        internal static IXMLExportParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IXMLExportParamsInternal((void*) native, skipVTables, false);
        }

        /// <summary>
        /// Identical except that the last argument is true.
        /// </summary>
        internal static IXMLExportParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IXMLExportParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns null for a zero address; otherwise it returns the live mapped wrapper, or
        /// creates, counts and registers one.
        /// </summary>
        internal static IXMLExportParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            // An entry whose weak target was collected counts as a miss, so a new wrapper is made
            // and replaces it.
            if (NativeToManagedMap.TryGetValue(native, out var _fromMap) && _fromMap.TryGetTarget(out var _fromMapTarget))
            {
                // Only non-hook lookups raise the count on reuse. Example: count 3, then a hook
                // lookup, still 3; then a normal lookup, 4.
                if (!calledFromHook)
                    _fromMapTarget.__AddrefCallsCount++;
                return _fromMapTarget;
            }
            IXMLExportParams __result0;
            if (calledFromHook)
                __result0 = IXMLExportParams.__CreateInstanceFromHook(native);
            else
                __result0 = IXMLExportParams.__CreateInstanceNoHook(native);

            // A brand-new wrapper starts at 1 on both the hook and the non-hook path.
            __result0.__AddrefCallsCount++;
            // From here on, lookups of native find this wrapper until it is collected or
            // unregistered.
            IXMLExportParams.__RegisterManagedInstance(native, __result0);
            return __result0;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IXMLExportParams managed)
        {
            // Assigning through the indexer adds or replaces, so a duplicate address simply points
            // to the newer wrapper.
            IXMLExportParams.NativeToManagedMap[native] = new WeakReference<IXMLExportParams>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<GarroNo.IXMLExportParams> w;
            // Keys the removal on this wrapper's __Instance; TryRemove does nothing if the key is
            // absent.
            IXMLExportParams.NativeToManagedMap.TryRemove(__Instance, out w);
        }

        /// <summary>
        /// Number of times __GetOrCreateInstance handed out this wrapper; volatile so other threads
        /// read the latest stored value.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Passes false so Dispose(bool) can tell it is running from the finalizer.
        /// </summary>
        ~IXMLExportParams()
        {
            this.Dispose(disposing: false);
        }

        /// <summary>
        /// Explicit disposal: calls the overload with true, then suppresses finalization so cleanup
        /// does not run again.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            global::System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Read-only: no PutApplication exists, and every access calls GetApplication.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Enum setting; every get and set goes straight to the abstract pair, and the wrapper
        /// keeps no copy.
        /// </summary>
        public XMLCharAttributesEnum WriteCharAttributes
        {
            get
            {
                return GetWriteCharAttributes();
            }

            set
            {
                PutWriteCharAttributes(value);
            }
        }

        /// <summary>
        /// The bool options from here on repeat the same forwarding shape, one Get/Put pair per
        /// property.
        /// </summary>
        public bool WriteNondeskewedCoordinates
        {
            get
            {
                return GetWriteNondeskewedCoordinates();
            }

            set
            {
                PutWriteNondeskewedCoordinates(value);
            }
        }

        public bool WriteCharFormatting
        {
            get
            {
                return GetWriteCharFormatting();
            }

            set
            {
                PutWriteCharFormatting(value);
            }
        }

        public bool WriteWordRecognitionVariants
        {
            get
            {
                return GetWriteWordRecognitionVariants();
            }

            set
            {
                PutWriteWordRecognitionVariants(value);
            }
        }

        public bool WriteCharacterRecognitionVariants
        {
            get
            {
                return GetWriteCharacterRecognitionVariants();
            }

            set
            {
                PutWriteCharacterRecognitionVariants(value);
            }
        }

        public bool WriteParagraphStyles
        {
            get
            {
                return GetWriteParagraphStyles();
            }

            set
            {
                PutWriteParagraphStyles(value);
            }
        }

        #region Virtual Methods
        /// <summary>
        /// Implemented by the internal subclass. The Get/Put pairs back the properties, and the
        /// remaining members copy settings or load and save them through files, memory or XML.
        /// </summary>
        public abstract IEngine GetApplication();

        public abstract void CopyFrom(XMLExportParams From);

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        public abstract IHandle SaveToMemory();

        /// <summary>
        /// Takes the memory handle as a long, while SaveToMemory returns an IHandle.
        /// </summary>
        public abstract void LoadFromMemory(long HGlobal);

        public abstract XMLCharAttributesEnum GetWriteCharAttributes();

        public abstract void PutWriteCharAttributes(XMLCharAttributesEnum Value);

        public abstract bool GetWriteNondeskewedCoordinates();

        public abstract void PutWriteNondeskewedCoordinates(bool Value);

        public abstract bool GetWriteCharFormatting();

        public abstract void PutWriteCharFormatting(bool Value);

        public abstract bool GetWriteWordRecognitionVariants();

        public abstract void PutWriteWordRecognitionVariants(bool Value);

        public abstract bool GetWriteCharacterRecognitionVariants();

        public abstract void PutWriteCharacterRecognitionVariants(bool Value);

        public abstract bool GetWriteParagraphStyles();

        public abstract void PutWriteParagraphStyles(bool Value);

        public abstract void SaveToXML(string Path);

        public abstract void LoadFromXML(string Path);
        #endregion

        #region Virtual Table Hooks

        /// <summary>
        /// Static, so every wrapper of this class shares it; starts null.
        /// </summary>
        static void*[] __ManagedVTables = null;

        // Must ensure the delegate instances are not collected until the native side is done using them
        static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Pointer arguments carry results and the int is a status; this hook writes nothing and
        /// returns the constant shared by all hooks in the table.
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
        /// The managed hook takes string for the path, although the delegate type name mentions
        /// charPtr.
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
        static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_GarroNo_XMLCharAttributesEnumPtr _GetWriteCharAttributesDelegateInstance;
        /// <summary>
        /// Enum getter hook with a typed pointer for the result; the matching setter hook takes the
        /// enum by value.
        /// </summary>
        static int _GetWriteCharAttributesDelegateHook(global::System.IntPtr __instance, GarroNo.XMLCharAttributesEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_GarroNo_XMLCharAttributesEnum _PutWriteCharAttributesDelegateInstance;
        static int _PutWriteCharAttributesDelegateHook(global::System.IntPtr __instance, GarroNo.XMLCharAttributesEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetWriteNondeskewedCoordinatesDelegateInstance;
        /// <summary>
        /// Bool settings travel as short here: short* for getters and short for setters, against
        /// the bool properties on the managed side.
        /// </summary>
        static int _GetWriteNondeskewedCoordinatesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_short _PutWriteNondeskewedCoordinatesDelegateInstance;
        static int _PutWriteNondeskewedCoordinatesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetWriteCharFormattingDelegateInstance;
        static int _GetWriteCharFormattingDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_short _PutWriteCharFormattingDelegateInstance;
        static int _PutWriteCharFormattingDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetWriteWordRecognitionVariantsDelegateInstance;
        static int _GetWriteWordRecognitionVariantsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_short _PutWriteWordRecognitionVariantsDelegateInstance;
        static int _PutWriteWordRecognitionVariantsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetWriteCharacterRecognitionVariantsDelegateInstance;
        static int _GetWriteCharacterRecognitionVariantsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_short _PutWriteCharacterRecognitionVariantsDelegateInstance;
        static int _PutWriteCharacterRecognitionVariantsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetWriteParagraphStylesDelegateInstance;
        static int _GetWriteParagraphStylesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_short _PutWriteParagraphStylesDelegateInstance;
        static int _PutWriteParagraphStylesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_charPtr _SaveToXMLDelegateInstance;
        /// <summary>
        /// The XML save and load hooks use the same string-path shape as the file hooks.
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
        /// Static table shared by all wrappers, left at its default null here.
        /// </summary>
        static void*[] _Thunks;
        #endregion

        /// <summary>
        /// Both null gives true, one null gives false, and otherwise __Instance decides. Example:
        /// two wrappers over 0x3000 are equal even when created separately.
        /// </summary>
        public static bool operator==(IXMLExportParams obj1, IXMLExportParams obj2)
        {

            // The object casts force reference comparison instead of calling this operator again.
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

        public static bool operator !=(IXMLExportParams obj1, IXMLExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Non-null IXMLExportParams arguments compare through ==, so by native address; anything
        /// else gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var result = obj as IXMLExportParams;
            return result != (IXMLExportParams) null && result == this;
        }

        /// <summary>
        /// Consistent with ==: the hash comes from the same native address.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
