/*
 * Wraps a native object, reached through a raw pointer, in a managed abstract class whose Target
 * and Scheme properties read and write through abstract Get and Put methods. ParseTarget also
 * yields a HyperlinkSchemeEnum but has no property. A static map from native pointer to weak
 * reference lets __GetOrCreateInstance return the same live wrapper for one pointer, and
 * __AddrefCallsCount counts those hand-outs. Equality and hashing compare the wrapped pointer
 * __Instance. Static hooks shaped like the native calls each return one fixed int code.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class IHyperlink : IDisposable
    {
        /// <summary>
        /// Mirrors the native layout: a single 8-byte pointer at offset 0, named as the IUnknown
        /// vtable pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Native default constructor, bound by its MSVC-mangled export; it is given the memory
            /// to construct in.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IHyperlink@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Native copy constructor; _0 points at the source object.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IHyperlink@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Identity of this wrapper: equality and hashing read this pointer, and only this class or
        /// derived classes in the assembly may set it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;
        /// <summary>
        /// Weak references mean the map never keeps a wrapper alive; a dead entry stays until the
        /// same pointer is registered again.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IHyperlink>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IHyperlink>>();
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetTargetDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtr _PutTargetDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_HyperlinkSchemeEnumPtr _GetSchemeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_HyperlinkSchemeEnum _PutSchemeDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_HyperlinkSchemeEnumPtr _ParseTargetDelegateInstance;
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Always constructs a new IHyperlinkInternal, bypassing the map and the count.
        /// </summary>
        internal static IHyperlink __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IHyperlinkInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        internal static IHyperlink __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IHyperlinkInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Zero gives null. A live mapped wrapper is returned, counted only outside hooks;
        /// otherwise a new one is built, counted once and registered. Two plain calls for P give
        /// one wrapper with count 2.
        /// </summary>
        internal static IHyperlink __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            {
                WeakReference<IHyperlink> __w;
                IHyperlink __result0;

                // The weak target may be gone even when the key is present; that case falls
                // through and builds a new wrapper.
                if (NativeToManagedMap.TryGetValue(native, out __w) && __w.TryGetTarget(out __result0))
                {
                    if (!calledFromHook)
                        __result0.__AddrefCallsCount++;
                    return __result0;
                }
            }

            IHyperlink __result;

            if (calledFromHook)
                __result = __CreateInstanceFromHook(native);
            else
                __result = __CreateInstanceNoHook(native);

            ((global::GarroNo.IHyperlink) __result).__AddrefCallsCount++;

            // The indexer overwrites any stale entry for this pointer.
            __RegisterManagedInstance(native, __result);

            return __result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IHyperlink @managed)
        {
            NativeToManagedMap[native] = new System.WeakReference<global::GarroNo.IHyperlink>(@managed);
        }

        /// <summary>
        /// Removes the entry keyed by __Instance; an absent key is ignored.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IHyperlink> __w;
            NativeToManagedMap.TryRemove(__Instance, out __w);
        }

        /// <summary>
        /// Number of non-hook hand-outs of this wrapper by __GetOrCreateInstance.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Calls Dispose(false) unless Dispose() has already suppressed finalization.
        /// </summary>
        ~IHyperlink()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Delegates to ==, so equality means the same native pointer, and a null or non-IHyperlink
        /// argument gives false.
        /// </summary>
        public override bool Equals(object obj)
        {

            if (obj == null)
            {
                return false;
            }

            var result = obj as global::GarroNo.IHyperlink;
            if (result == (global::GarroNo.IHyperlink)null)
            {
                return false;
            }

            return result == this;
        }

        /// <summary>
        /// Two nulls are equal, a single null is not, otherwise the native pointers decide; managed
        /// identity plays no part.
        /// </summary>
        public static bool operator==(IHyperlink obj1, IHyperlink obj2)
        {
            if (((object)obj1 == null) && ((object)obj2 == null))
                return true;
            if ((((object)obj1 == null) != ((object)obj2 == null)))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IHyperlink obj1, IHyperlink obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Uses the pointer's hash so that it agrees with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Abstract accessors filled in by a derived class; Target and Scheme forward to the Get
        /// and Put pairs.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();

        public abstract string GetTarget();

        public abstract void PutTarget(string Value);

        public abstract global::GarroNo.HyperlinkSchemeEnum GetScheme();

        public abstract void PutScheme(global::GarroNo.HyperlinkSchemeEnum Value);

        public abstract global::GarroNo.HyperlinkSchemeEnum ParseTarget();

        public global::GarroNo.IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        /// <summary>
        /// Reading calls GetTarget and assignment calls PutTarget, with no caching in between.
        /// </summary>
        public string Target
        {
            get
            {
                var __ret = GetTarget();
                return __ret;
            }
            set
            {
                PutTarget(value);
            }
        }

        /// <summary>
        /// Read and write go straight to GetScheme and PutScheme.
        /// </summary>
        public global::GarroNo.HyperlinkSchemeEnum Scheme
        {
            get
            {
                var __ret = GetScheme();
                return __ret;
            }
            set
            {
                PutScheme(value);
            }
        }

        /// <summary>
        /// Disposing path first, then finalization is suppressed so it does not run twice.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            global::System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Ignores its arguments and returns the fixed code 0x80004001, as every hook in this class
        /// does.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetTargetDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Takes the new value by argument instead of a result slot, yet returns the same fixed
        /// code without using it.
        /// </summary>
        private static int _PutTargetDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetSchemeDelegateHook(global::System.IntPtr __instance, global::GarroNo.HyperlinkSchemeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutSchemeDelegateHook(global::System.IntPtr __instance, global::GarroNo.HyperlinkSchemeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Takes a pointer slot like the Get hooks and leaves it unwritten before returning the
        /// fixed code.
        /// </summary>
        private static int _ParseTargetDelegateHook(global::System.IntPtr __instance, global::GarroNo.HyperlinkSchemeEnum* Value)
        {
            return unchecked((int)0x80004001);
        }
    }
}
