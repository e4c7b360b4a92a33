/*
 * Wraps a native object as an abstract managed class offering read-only Application, SystemFontSet
 * and CustomFontSet accessors and a read/write EnablePdfStandardFonts switch, all forwarding to
 * abstract methods of a concrete subclass. __GetOrCreateInstance turns a native address into a
 * wrapper, reusing the live one held in a static weak-reference map or creating an
 * IFontSetInternal and registering it. Each wrapper counts how often it is handed out. Identity
 * for ==, Equals and GetHashCode is the native address, and each static hook returns one fixed
 * negative code regardless of input.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IFontSet : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// An 8-byte explicit layout with nothing but the vtable pointer at offset 0.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// ctor takes the instance pointer alone; cctor below adds a second pointer; both
            /// return a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFontSet@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFontSet@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr instance, global::System.IntPtr _0);
        }

        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Maps native addresses to weakly held wrappers, shared across all IFontSet instances and
        /// usable from several threads.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IFontSet>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IFontSet>>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// Constructs IFontSetInternal with hook false; the factory below passes hook true and is
        /// otherwise identical.
        /// </summary>
        internal static IFontSet __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IFontSetInternal((void*) native, skipVTables, hook: false);
        }
        internal static IFontSet __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IFontSetInternal((void*) native, skipVTables, hook: true);
        }

        /// <summary>
        /// Example: two non-hook calls for address B return one wrapper whose count ends at 2. If
        /// the first call instead came from a hook, the count would still be 1 after creation, and
        /// the second, non-hook call would raise it to 2.
        /// </summary>
        internal static IFontSet __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            WeakReference<IFontSet> weakManaged;
            IFontSet result;
            // TryGetTarget fails once the wrapper has been collected, even though the map still
            // holds a key for the address.
            if (NativeToManagedMap.TryGetValue(native, out weakManaged) && weakManaged.TryGetTarget(out result))
            {
                if (!calledFromHook) result.__AddrefCallsCount++;
                return result;
            }

            if (calledFromHook)
                result = IFontSet.__CreateInstanceFromHook(native);
            else
                result = IFontSet.__CreateInstanceNoHook(native);

            result.__AddrefCallsCount++;

            // Registration happens after the increment, so the stored wrapper already carries its
            // first count.
            __RegisterManagedInstance(native, result);
            return result;
        }

        /// <summary>
        /// Overwrites unconditionally via the indexer.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, IFontSet managed)
        {
            NativeToManagedMap[native] = new WeakReference<IFontSet>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IFontSet> weakManaged;
            NativeToManagedMap.TryRemove(__Instance, out weakManaged);
        }

        protected volatile uint __AddrefCallsCount;

        private protected bool __ownsNativeInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetSystemFontSetDelegateInstance;

        /// <summary>
        /// The system and custom font set hooks take a Result pointer, like the Application hook.
        /// </summary>
        private static int _GetSystemFontSetDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetCustomFontSetDelegateInstance;

        private static int _GetCustomFontSetDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetEnablePdfStandardFontsDelegateInstance;

        /// <summary>
        /// The PDF switch crosses as a short (a pointer for get, a value for put), while the
        /// managed API exposes bool.
        /// </summary>
        private static int _GetEnablePdfStandardFontsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutEnablePdfStandardFontsDelegateInstance;

        private static int _PutEnablePdfStandardFontsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        /// <summary>
        /// Both arrays are static, so every IFontSet wrapper shares them.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        ~IFontSet()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Calls Dispose(true) first and only then suppresses the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public abstract GarroNo.IEngine GetApplication();

        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Returns the SystemFontSet type, not ISystemFontSet, and is exposed only through a
        /// getter.
        /// </summary>
        public abstract GarroNo.SystemFontSet GetSystemFontSet();

        public GarroNo.SystemFontSet SystemFontSet
        {
            get
            {
                return GetSystemFontSet();
            }
        }

        /// <summary>
        /// Same getter-only pattern as SystemFontSet, returning CustomFontSet.
        /// </summary>
        public abstract GarroNo.CustomFontSet GetCustomFontSet();

        public GarroNo.CustomFontSet CustomFontSet
        {
            get
            {
                return GetCustomFontSet();
            }
        }

        public abstract bool GetEnablePdfStandardFonts();

        public abstract void PutEnablePdfStandardFonts(bool Value);

        /// <summary>
        /// The only writable property on this class.
        /// </summary>
        public bool EnablePdfStandardFonts
        {
            get
            {
                return GetEnablePdfStandardFonts();
            }

            set
            {
                PutEnablePdfStandardFonts(value);
            }
        }

        /// <summary>
        /// Null-safe comparison: equal when both are null, unequal when only one is, otherwise
        /// decided by __Instance.
        /// </summary>
        public static bool operator==(IFontSet obj1, IFontSet obj2)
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

        public static bool operator!=(IFontSet obj1, IFontSet obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// The as-cast rejects other types; the null check and the final test use the overloaded
        /// operators.
        /// </summary>
        public override bool Equals(object obj)
        {
            IFontSet target;
            return !ReferenceEquals(obj, null) &&
                (target = obj as IFontSet) != (IFontSet) null && target == this;
        }

        /// <summary>
        /// Derived from __Instance, which keeps the hash consistent with equality.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
