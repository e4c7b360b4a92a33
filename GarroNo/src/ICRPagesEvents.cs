/*
 * Lets managed code receive page collection notifications by subclassing an abstract class whose
 * instances act as a native callback object. The constructor allocates the native block, registers
 * the wrapper in a weak address-to-wrapper map and calls SetupVTables. Native code then calls the
 * static hooks, which find the wrapper with __GetInstance, wrap the sender and page pointers, and
 * invoke PageRemoved, PageAdded or PagesRenumbered. The AddRef, Release and QueryInterface hooks
 * keep a native reference count, and while it is above zero a second map holds the wrapper
 * strongly. Dispose does nothing while native references remain.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// Receives notifications about changes in a pages collection.
    /// </summary>
    [Guid("CA101044-0000-4B0E-8EC8-631EEF210B80")]
    public unsafe abstract partial class ICRPagesEvents : IDisposable
    {
        /// <summary>
        /// Native layout: a single 8-byte interface table pointer at offset 0; the constructor
        /// allocates exactly this many bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRPagesEvents@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRPagesEvents@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Maps native address to wrapper through a weak reference, so this map alone does not keep
        /// a wrapper alive; __GetInstance, and through it every hook, needs an entry here.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<ICRPagesEvents>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<ICRPagesEvents>>();
        /// <summary>
        /// Holds strong references only while the native reference count is above zero, so the
        /// wrapper cannot be collected while native code can still call it.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, ICRPagesEvents> NativeToManagedHardMap = new ConcurrentDictionary<IntPtr, ICRPagesEvents>();
        /// <summary>
        /// The two identities QueryInterface answers to; the first equals the class's Guid
        /// attribute, the second is the standard IUnknown identity.
        /// </summary>
        private static readonly global::System.Guid _eventsInterfaceId = new global::System.Guid("CA101044-0000-4B0E-8EC8-631EEF210B80");
        private static readonly global::System.Guid _iUnknownId = new global::System.Guid("00000000-0000-0000-C000-000000000046");
        private protected void*[] __OriginalVTables;
        
        /// <summary>
        /// True for wrappers built by the protected constructor, which allocated __Instance
        /// themselves; __GetInstance uses it to decide whether to call SetupVTables again.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Static delegate slots, one per hook below, shared by all listener instances.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr_int _PageRemovedDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr_int _PageAddedDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _PagesRenumberedDelegateInstance;
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;
        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;
        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;

        /// <summary>
        /// <para>Called when a page is removed from the collection.</para>
        /// </summary>
        /// <param name="Sender">Sender.</param>
        /// <param name="Page">Page</param>
        /// <param name="Index">Removed page index.</param>
        public abstract void PageRemoved(global::GarroNo.CRPages Sender, global::GarroNo.CRPage Page, int Index);

        /// <summary>
        /// <para>Called when a new page is added into the collection.</para>
        /// </summary>
        /// <param name="Sender">Sender.</param>
        /// <param name="Index">Added page index.</param>
        public abstract void PageAdded(global::GarroNo.CRPages Sender, int Index);

        /// <summary>
        /// <para>Called when pages in the collection are renumbered.</para>
        /// </summary>
        /// <param name="Sender">Sender.</param>
        public abstract void PagesRenumbered(global::GarroNo.CRPages Sender);

        internal global::System.IntPtr __Instance { get; private protected set; }

        internal static ICRPagesEvents __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICRPagesEventsInternal((void*) native, skipVTables, false);
        }

        internal static ICRPagesEvents __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICRPagesEventsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Finds the wrapper a hook was called on. Unlike __GetOrCreateInstance it never creates
        /// one: a missing entry or a collected weak target throws, so a hook on an unregistered
        /// address fails with an exception.
        /// </summary>
        internal static ICRPagesEvents __GetInstance(global::System.IntPtr native)
        {
            if (!NativeToManagedMap.TryGetValue(native, out var result))
                throw new global::System.Exception("No managed instance was found");

            if (!result.TryGetTarget(out var ret))
                throw new global::System.Exception("No managed instance was found");

            if (ret.__ownsNativeInstance)
                ret.SetupVTables(false);

            return ret;
        }

        /// <summary>
        /// Zero gives null. A live cached wrapper is reused, and its __AddrefCallsCount is raised
        /// only outside hooks. A newly built wrapper is counted even when created from a hook, and
        /// is then registered.
        /// </summary>
        internal static ICRPagesEvents __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            if (NativeToManagedMap.TryGetValue(native, out var result))
            {
                if (result.TryGetTarget(out var value))
                {
                    if (!calledFromHook) ((ICRPagesEvents) value).__AddrefCallsCount++;
                    return (ICRPagesEvents) value;
                }
            }
            result = null;

            ICRPagesEvents ret;
            if (calledFromHook)
                ret = __CreateInstanceFromHook(native, false);
            else
                ret = __CreateInstanceNoHook(native, false);

            ret.__AddrefCallsCount++;
            __RegisterManagedInstance(native, ret);
            return (ICRPagesEvents) ret;
        }

        /// <summary>
        /// Indexer assignment, so registering the same address again replaces the earlier weak
        /// reference instead of failing.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, ICRPagesEvents @managed)
        {
            NativeToManagedMap[native] = new WeakReference<ICRPagesEvents>(@managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var result);
        }

        /// <summary>
        /// Native reference count, changed only by the AddRef and Release hooks under a lock on the
        /// wrapper and read by Dispose.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0;

        protected volatile uint __AddrefCallsCount = 0;
        
        /// <summary>
        /// Allocates sizeof(__Internal), 8 bytes, of unmanaged memory and marks the wrapper as its
        /// owner. Registration comes before SetupVTables so the wrapper can already be found by
        /// address. The flag is true only when the runtime type's full name is exactly
        /// GarroNo.ICRPagesEvents, and false for derived listener classes.
        /// </summary>
        protected ICRPagesEvents()
        {
            __Instance = Marshal.AllocHGlobal(sizeof(__Internal));
            __ownsNativeInstance = true;
            __RegisterManagedInstance(__Instance, this);
            SetupVTables(GetType().FullName == "GarroNo.ICRPagesEvents");
        }

        ~ICRPagesEvents()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Returns without doing anything while the native reference count is nonzero; only at zero
        /// does it run Dispose(true) and suppress the finalizer.
        /// </summary>
        public void Dispose()
        {
            if (__ExternalReferencesCount != 0)
                return;
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each event hook resolves its target with __GetInstance and wraps the native sender (and
        /// page) pointers through __GetOrCreateInstance with calledFromHook set to true. It then
        /// calls the abstract handler and returns 0.
        /// </summary>
        private static int _PageRemovedDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Sender, global::System.IntPtr Page, int Index)
        {
            var ____target = __GetInstance(__instance);
            var __Sender = (CRPages) global::GarroNo.ICRPages.__GetOrCreateInstance(Sender, true);
            var __Page = (CRPage) global::GarroNo.ICRPage.__GetOrCreateInstance(Page, true);
            ____target.PageRemoved(__Sender, __Page, Index);
            return 0;
        }

        private static int _PageAddedDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Sender, int Index)
        {
            var ____target = __GetInstance(__instance);
            var __Sender = (CRPages) global::GarroNo.ICRPages.__GetOrCreateInstance(Sender, true);
            ____target.PageAdded(__Sender, Index);
            return 0;
        }

        private static int _PagesRenumberedDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Sender)
        {
            var ____target = __GetInstance(__instance);
            var __Sender = (CRPages) global::GarroNo.ICRPages.__GetOrCreateInstance(Sender, true);
            ____target.PagesRenumbered(__Sender);
            return 0;
        }

        /// <summary>
        /// Increments the count under a lock on the wrapper, and on the step from 0 to 1 stores the
        /// wrapper in NativeToManagedHardMap. Example: two AddRef calls return 1 then 2, and only
        /// the first makes the hard-map entry.
        /// </summary>
        internal static uint _AddRefDelegateHook(global::System.IntPtr __instance)
        {
            var ____target = __GetInstance(__instance);
            lock (____target)
            {
                var ____result = ++____target.__ExternalReferencesCount;
                if (____result == 1)
                    NativeToManagedHardMap[__instance] = ____target;
                return ____result;
            }
        }

        /// <summary>
        /// Mirror of AddRef: when the count reaches 0 the hard-map entry is removed, leaving only
        /// the weak reference. Example: from 2, Release returns 1 with the entry kept, then 0 with
        /// it removed.
        /// </summary>
        private static uint _ReleaseDelegateHook(global::System.IntPtr __instance)
        {
            var ____target = __GetInstance(__instance);
            lock (____target)
            {
                var ____result = --____target.__ExternalReferencesCount;
                if (____result == 0)
                    NativeToManagedHardMap.TryRemove(__instance, out ____target);
                return ____result;
            }
        }

        /// <summary>
        /// A null out-pointer returns one code and writes nothing. A request for either known
        /// identity first takes a reference through the AddRef hook, then writes this same
        /// __instance address out and returns 0, so the caller holds one reference. Any other
        /// identity writes zero to obj and returns a different code.
        /// </summary>
        private static int _QueryInterfaceDelegateHook(global::System.IntPtr __instance, [MarshalAs(UnmanagedType.LPStruct)] global::System.Guid riid, global::System.IntPtr obj)
        {
            if (obj == global::System.IntPtr.Zero)
            {
                return unchecked((int) 0x80004003);
            }
            else if (riid == _eventsInterfaceId || riid == _iUnknownId)
            {
                _AddRefDelegateHook(__instance);
                global::System.Runtime.InteropServices.Marshal.WriteIntPtr(obj, __instance);
                return 0;
            }
            else
            {
                global::System.Runtime.InteropServices.Marshal.WriteIntPtr(obj, global::System.IntPtr.Zero);
                return unchecked((int) 0x80004002);
            }
        }

        /// <summary>
        /// Compares by native address like the other wrappers; two nulls are equal and null against
        /// non-null is not.
        /// </summary>
        public static bool operator ==(ICRPagesEvents obj1, ICRPagesEvents obj2)
        {
            if (((object) obj1) == null && ((object) obj2) == null)
                return true;

            if (((object) obj1 == null) != ((object) obj2 == null))
                return false;
                
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ICRPagesEvents obj1, ICRPagesEvents obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
                
            var __obj = obj as ICRPagesEvents;
            return __obj != null && __obj == this;
        }

        /// <summary>
        /// Matches ==, which also compares __Instance.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
