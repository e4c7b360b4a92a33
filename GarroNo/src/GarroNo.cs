/*
 * Wraps four native COM-style objects (IHandle, IReadStream, IWriteStream and IFileWriter) as
 * abstract managed classes, each instance tied to one native pointer held in __Instance. Each
 * class keeps a static map from native pointer to a weak reference to its wrapper, so a pointer
 * coming from native code resolves back to one managed object through __GetOrCreateInstance or
 * __GetInstance. The stream and writer classes can also allocate their own native block and
 * register it. They answer native AddRef, Release and QueryInterface through static hooks, with a
 * second, strong map keeping a wrapper alive while native references are outstanding. Equality and
 * hashing look only at the native pointer.
 */
using System;

namespace GarroNo
{
    public abstract unsafe partial class IHandle : global::System.IDisposable
    {
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The native layout is a single pointer-sized slot at offset 0, named for the IUnknown
            /// vtable pointer. The explicit Size of 8 makes sizeof(__Internal) exactly 8 bytes,
            /// which is the amount the allocating constructors request.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Binds to an export of the native GarroNo library by its exact entry-point string,
            /// using Cdecl; it receives the address of the native object as __instance and returns
            /// a pointer.
            /// </summary>
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IHandle@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// A second export of the same library, taking the target instance plus a second native
            /// pointer _0 and returning a pointer.
            /// </summary>
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IHandle@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);

        }

        // Pointer to the native class.
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// True when the managed side allocated the native block itself; stream lookups and
        /// disposal branch on it.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Static and shared across threads by every IHandle wrapper. Because values are weak
        /// references, this map alone does not keep a wrapper alive, and an entry can outlive its
        /// target; readers must check TryGetTarget as well as TryGetValue.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<global::GarroNo.IHandle>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IHandle>>();

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Returns a fixed failure code without consulting any managed object. The unchecked cast
        /// is required because 0x80004001 exceeds int.MaxValue; the resulting int is negative,
        /// which COM callers read as failure.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_voidPtrPtr _GetHandleDelegateInstance;

        /// <summary>
        /// Same fixed failure code as the hook above; the memory Result points to is never written,
        /// so the caller's out slot keeps whatever it held.
        /// </summary>
        private static int _GetHandleDelegateHook(IntPtr __instance, void** Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_longPtr _GetHandleAsInt64DelegateInstance;

        /// <summary>
        /// Also fails with the same code and leaves the long behind Result untouched.
        /// </summary>
        private static int _GetHandleAsInt64DelegateHook(IntPtr __instance, long* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_voidPtrPtr _DetachDelegateInstance;

        /// <summary>
        /// Fails the same way; nothing is written through Result.
        /// </summary>
        private static int _DetachDelegateHook(IntPtr __instance, void** Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _CloseHandleDelegateInstance;

        /// <summary>
        /// Fails with the same code; no managed CloseHandle is reached from this hook.
        /// </summary>
        private static int _CloseHandleDelegateHook(IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }


        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Wraps an existing native pointer in the concrete IHandleInternal without touching
        /// NativeToManagedMap. Callers that need one wrapper per pointer must go through
        /// __GetOrCreateInstance instead.
        /// </summary>
        internal static IHandle __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IHandleInternal(native.ToPointer(), skipVTables);
        }

        /// <summary>
        /// Same as above but passes a trailing true to IHandleInternal; __GetOrCreateInstance picks
        /// this variant when calledFromHook is set.
        /// </summary>
        internal static IHandle __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IHandleInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Resolves a native pointer to its wrapper, reusing a live one or creating and registering
        /// a new one. Trace: the first non-hook call for pointer P creates a wrapper with
        /// __AddrefCallsCount 1, a second non-hook call returns the same object at 2, and a hook
        /// call then returns it still at 2.
        /// </summary>
        internal static global::GarroNo.IHandle __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer maps to null; nothing is created, counted or registered.
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<global::GarroNo.IHandle> result;
            global::GarroNo.IHandle managed;
            // Both tests are needed: an entry can exist while its target has been collected. In
            // that case control falls through and a fresh wrapper replaces the stale entry.
            if (global::GarroNo.IHandle.NativeToManagedMap.TryGetValue(native, out result) &&
                result.TryGetTarget(out managed))
            {
                // Only non-hook lookups of an existing wrapper add to the counter.
                if (!calledFromHook)
                      managed.__AddrefCallsCount++;
                return managed;
            }

            managed = calledFromHook ? global::GarroNo.IHandle.__CreateInstanceFromHook(native) : global::GarroNo.IHandle.__CreateInstanceNoHook(native);
              // A newly created wrapper always starts at 1, even when created from a hook.
              managed.__AddrefCallsCount++;
            // Registration happens after creation, so a second thread racing on the same pointer
            // can create its own wrapper; the later registration wins the map entry.
            global::GarroNo.IHandle.__RegisterManagedInstance(native, managed);
            return managed;
        }

        /// <summary>
        /// Indexer assignment overwrites any existing entry for the pointer, dead or alive, so the
        /// map holds at most one wrapper per pointer.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IHandle managed)
        {
            global::GarroNo.IHandle.NativeToManagedMap[native] = new WeakReference<global::GarroNo.IHandle>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by the current __Instance; TryRemove makes this a no-op when no
        /// entry exists.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<GarroNo.IHandle> result;
            global::GarroNo.IHandle.NativeToManagedMap.TryRemove(__Instance, out result);
        }


        /// <summary>
        /// Counts how many times __GetOrCreateInstance handed this wrapper to a non-hook caller.
        /// volatile makes each read see the latest written value across threads.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Runs only if Dispose was never called, routing cleanup through Dispose(false).
        /// </summary>
        ~IHandle()
        {
            Dispose(false);
        }

        /// <summary>
        /// Unlike the stream classes, this Dispose has no external-reference check.
        /// SuppressFinalize after Dispose(true) stops the finalizer from running a second cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each concrete subclass supplies these five operations; the properties below forward to
        /// three of them.
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();

        public abstract global::System.IntPtr GetHandle();

        public abstract long GetHandleAsInt64();

        public abstract global::System.IntPtr Detach();

        public abstract void CloseHandle();

        /// <summary>
        /// Calls GetApplication on every read; nothing is cached, so each access costs one call
        /// into the subclass.
        /// </summary>
        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Re-evaluated on every read through GetHandle.
        /// </summary>
        public global::System.IntPtr Handle
        {
            get
            {
                return GetHandle();
            }
        }

        /// <summary>
        /// Re-evaluated on every read through GetHandleAsInt64.
        /// </summary>
        public long HandleAsInt64
        {
            get
            {
                return GetHandleAsInt64();
            }
        }

        /// <summary>
        /// The casts to object make the null tests plain reference comparisons; without them the
        /// null checks would recurse back into this operator.
        /// </summary>
        public static bool operator ==(GarroNo.IHandle obj1, GarroNo.IHandle obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            }
            // Exactly one side null gives false.
            if (((object)obj1 == null) != ((object)obj2 == null))
            {
                return false;
            }
            // Two distinct wrapper objects over the same native pointer, say 0x1000, compare equal
            // here.
            return obj1.__Instance == obj2.__Instance;
        }

        /// <summary>
        /// Defined as the negation of ==, so both operators always agree.
        /// </summary>
        public static bool operator !=(GarroNo.IHandle obj1, GarroNo.IHandle obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Null gives false before any cast.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // The as-cast yields null for any other type, so comparing against a non-IHandle
            // returns false rather than throwing.
            var det = obj as IHandle;
            if (det != (global::GarroNo.IHandle) null && det == this)
                return true;
            return false;
        }

        /// <summary>
        /// Hashing the same pointer that == compares keeps equal wrappers in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
namespace GarroNo
{
    public abstract unsafe partial class IReadStream : global::System.IDisposable
    {
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// Same single-slot layout as IHandle's: 8 bytes holding only the vtable pointer.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IReadStream@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IReadStream@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);

        }

        // Pointer to the native class.
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Weak identity map for IReadStream wrappers, separate from the IHandle map, so the same
        /// pointer value can appear in both.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<global::GarroNo.IReadStream>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IReadStream>>();

        /// <summary>
        /// Strong references keep a wrapper alive while native code holds it. AddRef adds the entry
        /// when the external count reaches 1 and Release removes it at 0; without this, the weak
        /// entry could die and a later hook would throw in __GetInstance.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::GarroNo.IReadStream> NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::GarroNo.IReadStream>();

        private static Delegates.Func_int_IntPtr_bytesPtr_int_intPtr _ReadDelegateInstance;

        /// <summary>
        /// Native entry point for Read. Data is marshaled by the custom marshaler named
        /// GarroNo.SafeArrayMarshaler, and the int Read returns is stored through BytesRead.
        /// Example: Count 4096 with Read returning 512 sets *BytesRead to 512 and the hook returns
        /// 0.
        /// </summary>
        private static unsafe int _ReadDelegateHook(IntPtr __instance, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "GarroNo.SafeArrayMarshaler")] ref byte[] Data, int Count, int* BytesRead)
        {
              // Throws if no live wrapper is registered for this pointer; it never creates one.
              var __target = global::GarroNo.IReadStream.__GetInstance(__instance);
            *BytesRead = __target.Read(out Data, Count);
            return 0;
        }

        private static Delegates.Func_int_IntPtr _CloseDelegateInstance;

        /// <summary>
        /// Forwards to the managed Close and reports 0 once Close returns.
        /// </summary>
        private static int _CloseDelegateHook(IntPtr __instance)
        {
              var __target = global::GarroNo.IReadStream.__GetInstance(__instance);
            __target.Close();
            return 0;
        }


        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Wraps a foreign pointer in IReadStreamInternal without registering it.
        /// </summary>
        internal static IReadStream __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IReadStreamInternal(native.ToPointer(), skipVTables);
        }

        /// <summary>
        /// Hook-side variant, passing a trailing true to IReadStreamInternal.
        /// </summary>
        internal static IReadStream __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IReadStreamInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Strict lookup for hooks: unlike __GetOrCreateInstance it never creates a wrapper and
        /// never touches __AddrefCallsCount. It throws when the pointer is unmapped or its wrapper
        /// has been collected.
        /// </summary>
        internal static global::GarroNo.IReadStream __GetInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<GarroNo.IReadStream> result;
            if (!global::GarroNo.IReadStream.NativeToManagedMap.TryGetValue(native, out result)
             || !result.TryGetTarget(out global::GarroNo.IReadStream managed))
            {
                throw new global::System.Exception("No managed instance was found");
            }

            // Wrappers that allocated their own native block run SetupVTables(false) on every
            // lookup through here; wrappers around foreign pointers skip it.
            if (managed.__ownsNativeInstance)
                managed.SetupVTables(false);
            return managed;
        }

        /// <summary>
        /// Same reuse-or-create logic as IHandle's version. A zero pointer gives null, and a live
        /// entry is returned with the counter bumped only for non-hook callers.
        /// </summary>
        internal static global::GarroNo.IReadStream __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<global::GarroNo.IReadStream> result;
            global::GarroNo.IReadStream managed;
            if (global::GarroNo.IReadStream.NativeToManagedMap.TryGetValue(native, out result) &&
                result.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                      managed.__AddrefCallsCount++;
                return managed;
            }

            managed = calledFromHook ? global::GarroNo.IReadStream.__CreateInstanceFromHook(native) : global::GarroNo.IReadStream.__CreateInstanceNoHook(native);
              managed.__AddrefCallsCount++;
            // A wrapper created here is registered weakly only; it reaches the hard map only
            // through the AddRef hook.
            global::GarroNo.IReadStream.__RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IReadStream managed)
        {
            // Overwrites any earlier entry, so the most recently registered wrapper for a pointer
            // wins.
            global::GarroNo.IReadStream.NativeToManagedMap[native] = new WeakReference<global::GarroNo.IReadStream>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<GarroNo.IReadStream> result;
            global::GarroNo.IReadStream.NativeToManagedMap.TryRemove(__Instance, out result);
        }

        /// <summary>
        /// Net count of native AddRef over Release calls. It changes only inside the two hooks
        /// under lock on the wrapper, and Dispose refuses to run while it is non-zero.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0;

        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Native AddRef. Trace: AddRef gives 1 and pins the wrapper in the hard map, AddRef gives
        /// 2, Release gives 1, and Release gives 0 and unpins it. The new count is returned to the
        /// native caller.
        /// </summary>
        internal static uint _AddRefDelegateHook(IntPtr __instance)
        {
            var __target = global::GarroNo.IReadStream.__GetInstance(__instance);
            // Locking the wrapper serializes this hook against Release, so the count change and
            // the hard-map update at each 0/1 transition happen as one step.
            lock (__target)
            {
                var result = ++(__target.__ExternalReferencesCount);
                if (result == 1)
                    global::GarroNo.IReadStream.NativeToManagedHardMap[__instance] = __target;
                return result;
            }
        }

        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;

        /// <summary>
        /// Native Release, the mirror of AddRef. Reaching 0 leaves only the weak entry, so the
        /// wrapper becomes collectable once managed code drops it.
        /// </summary>
        private static uint _ReleaseDelegateHook(IntPtr __instance)
        {
            var __target = global::GarroNo.IReadStream.__GetInstance(__instance);
            lock (__target)
            {
                var result = --(__target.__ExternalReferencesCount);
                if (result == 0)
                    global::GarroNo.IReadStream.NativeToManagedHardMap.TryRemove(__instance, out _);
                return result;
            }
        }

        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;

        /// <summary>
        /// Never hands out an interface, whatever riid asks for. A null out-pointer gets one
        /// failure code with nothing written; otherwise a null pointer is written through obj, so
        /// the caller never reads a stale value, and a different failure code is returned.
        /// </summary>
        private static int _QueryInterfaceDelegateHook(IntPtr __instance, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.LPStruct)] global::System.Guid riid, IntPtr obj)
        {
            if (obj == IntPtr.Zero)
                return unchecked((int)0x80004003);
            global::System.Runtime.InteropServices.Marshal.WriteIntPtr(obj, IntPtr.Zero);
            return unchecked((int)0x80004002);
        }

        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;

        /// <summary>
        /// Constructor for managed implementations. It allocates the 8-byte native block with
        /// AllocHGlobal, marks it as owned so disposal can free it, and registers it immediately,
        /// so hooks can resolve the pointer as soon as construction finishes.
        /// </summary>
        protected unsafe IReadStream()
        {
            __Instance = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(global::GarroNo.IReadStream.__Internal));
            __ownsNativeInstance = true;
            __RegisterManagedInstance(__Instance, this);
            // The argument is true only when the runtime type's full name is exactly
            // "GarroNo.IReadStream"; a derived class has its own full name and passes false.
            SetupVTables(GetType().FullName == "GarroNo.IReadStream");
        }

        /// <summary>
        /// Cannot run while the hard map still references the wrapper, because that strong
        /// reference keeps it reachable.
        /// </summary>
        ~IReadStream()
        {
            Dispose(false);
        }

        /// <summary>
        /// While native references are outstanding this returns without cleaning up or suppressing
        /// finalization. A later Dispose after Release reaches 0, or the finalizer, performs the
        /// cleanup instead.
        /// </summary>
        public void Dispose()
        {
            if (__ExternalReferencesCount != 0)
                return;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The returned count is what the Read hook writes back to the native caller through
        /// BytesRead; Data is produced through the out parameter.
        /// </summary>
        public abstract int Read(out byte[] Data, int Count);

        public abstract void Close();

        /// <summary>
        /// Pointer-based equality as in IHandle, with casts to object keeping the null checks from
        /// recursing.
        /// </summary>
        public static bool operator ==(GarroNo.IReadStream obj1, GarroNo.IReadStream obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            }
            if (((object)obj1 == null) != ((object)obj2 == null))
            {
                return false;
            }
            // Distinct wrappers sharing one native pointer compare equal.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(GarroNo.IReadStream obj1, GarroNo.IReadStream obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Non-IReadStream objects and null both give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var det = obj as IReadStream;
            if (det != (global::GarroNo.IReadStream) null && det == this)
                return true;
            return false;
        }

        /// <summary>
        /// Consistent with ==, since both use __Instance.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
namespace GarroNo
{
    public abstract unsafe partial class IWriteStream : global::System.IDisposable
    {
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// Same 8-byte, single vtable-pointer layout.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IWriteStream@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IWriteStream@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);

        }

        // Pointer to the native class.
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Weak identity map private to IWriteStream wrappers.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<global::GarroNo.IWriteStream>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IWriteStream>>();

        /// <summary>
        /// Strong pinning map, filled and emptied by the AddRef and Release hooks of this class.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::GarroNo.IWriteStream> NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::GarroNo.IWriteStream>();

        private static Delegates.Func_int_IntPtr_bytes _WriteDelegateInstance;

        /// <summary>
        /// Native entry point for Write. Data arrives through the GarroNo.SafeArrayMarshaler custom
        /// marshaler, and 0 is returned after the managed Write completes.
        /// </summary>
        private static int _WriteDelegateHook(IntPtr __instance, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "GarroNo.SafeArrayMarshaler")] byte[] Data)
        {
              // Throws for an unmapped or collected pointer.
              var __target = global::GarroNo.IWriteStream.__GetInstance(__instance);
            __target.Write(Data);
            return 0;
        }


        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Unregistered wrapper over a foreign pointer.
        /// </summary>
        internal static IWriteStream __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IWriteStreamInternal(native.ToPointer(), skipVTables);
        }

        /// <summary>
        /// Hook-side variant with the trailing true.
        /// </summary>
        internal static IWriteStream __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IWriteStreamInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Lookup without creation or counting. Owned wrappers have SetupVTables(false) run each
        /// time they are found here.
        /// </summary>
        internal static global::GarroNo.IWriteStream __GetInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<GarroNo.IWriteStream> result;
            if (!global::GarroNo.IWriteStream.NativeToManagedMap.TryGetValue(native, out result)
             || !result.TryGetTarget(out global::GarroNo.IWriteStream managed))
            {
                throw new global::System.Exception("No managed instance was found");
            }

            if (managed.__ownsNativeInstance)
                managed.SetupVTables(false);
            return managed;
        }

        /// <summary>
        /// Reuse-or-create as in the other classes. Here too, a wrapper created by a hook still
        /// starts with __AddrefCallsCount at 1.
        /// </summary>
        internal static global::GarroNo.IWriteStream __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<global::GarroNo.IWriteStream> result;
            global::GarroNo.IWriteStream managed;
            if (global::GarroNo.IWriteStream.NativeToManagedMap.TryGetValue(native, out result) &&
                result.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                      managed.__AddrefCallsCount++;
                return managed;
            }

            managed = calledFromHook ? global::GarroNo.IWriteStream.__CreateInstanceFromHook(native) : global::GarroNo.IWriteStream.__CreateInstanceNoHook(native);
              managed.__AddrefCallsCount++;
            global::GarroNo.IWriteStream.__RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IWriteStream managed)
        {
            global::GarroNo.IWriteStream.NativeToManagedMap[native] = new WeakReference<global::GarroNo.IWriteStream>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<GarroNo.IWriteStream> result;
            global::GarroNo.IWriteStream.NativeToManagedMap.TryRemove(__Instance, out result);
        }

        /// <summary>
        /// Guarded by lock on the wrapper in the AddRef and Release hooks; non-zero blocks Dispose.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0;

        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Increments under lock; the 0 to 1 transition pins the wrapper in NativeToManagedHardMap
        /// and the new count goes back to the caller.
        /// </summary>
        internal static uint _AddRefDelegateHook(IntPtr __instance)
        {
            var __target = global::GarroNo.IWriteStream.__GetInstance(__instance);
            lock (__target)
            {
                var result = ++(__target.__ExternalReferencesCount);
                if (result == 1)
                    global::GarroNo.IWriteStream.NativeToManagedHardMap[__instance] = __target;
                return result;
            }
        }

        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;

        /// <summary>
        /// Decrements under lock; reaching 0 unpins the wrapper, leaving it reachable only through
        /// managed references.
        /// </summary>
        private static uint _ReleaseDelegateHook(IntPtr __instance)
        {
            var __target = global::GarroNo.IWriteStream.__GetInstance(__instance);
            lock (__target)
            {
                var result = --(__target.__ExternalReferencesCount);
                if (result == 0)
                    global::GarroNo.IWriteStream.NativeToManagedHardMap.TryRemove(__instance, out _);
                return result;
            }
        }

        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;

        /// <summary>
        /// Always fails: the null out-pointer case writes nothing, and every other case writes null
        /// through obj before returning a failure code.
        /// </summary>
        private static int _QueryInterfaceDelegateHook(IntPtr __instance, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.LPStruct)] global::System.Guid riid, IntPtr obj)
        {
            if (obj == IntPtr.Zero)
                return unchecked((int)0x80004003);
            global::System.Runtime.InteropServices.Marshal.WriteIntPtr(obj, IntPtr.Zero);
            return unchecked((int)0x80004002);
        }

        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;

        /// <summary>
        /// Wraps an existing native object. A null pointer leaves __Instance at IntPtr.Zero.
        /// __ownsNativeInstance stays false and nothing is registered here, so disposal never frees
        /// this pointer.
        /// </summary>
        private protected unsafe IWriteStream(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }

        /// <summary>
        /// Allocates and owns an 8-byte native block, registers it weakly, then runs SetupVTables,
        /// passing true only if the runtime type name is exactly "GarroNo.IWriteStream".
        /// </summary>
        protected unsafe IWriteStream()
        {
            __Instance = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(global::GarroNo.IWriteStream.__Internal));
            __ownsNativeInstance = true;
            __RegisterManagedInstance(__Instance, this);
            SetupVTables(GetType().FullName == "GarroNo.IWriteStream");
        }

        ~IWriteStream()
        {
            Dispose(false);
        }

        /// <summary>
        /// Skipped entirely while native code holds references; finalization stays enabled in that
        /// case.
        /// </summary>
        public void Dispose()
        {
            if (__ExternalReferencesCount != 0)
                return;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Same cleanup for disposing true or false. The zero check makes a second call a no-op.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (__Instance == IntPtr.Zero)
                return;
            // Must run before __Instance is cleared, because the removal is keyed by __Instance;
            // after clearing, the old entry could no longer be found.
            __UnregisterManagedInstance(__Instance);
            // Frees only memory this wrapper allocated in its constructor; a pointer wrapped
            // through the other constructor is left to its owner.
            if (__ownsNativeInstance)
                global::System.Runtime.InteropServices.Marshal.FreeHGlobal(__Instance);
            // Marks the wrapper as disposed. Hooks arriving later for the old pointer throw in
            // __GetInstance because the map entry is gone.
            __Instance = IntPtr.Zero;
        }

        /// <summary>
        /// Implementations receive the array exactly as the Write hook's marshaler produced it.
        /// </summary>
        public abstract void Write(byte[] Data);

        public static bool operator ==(GarroNo.IWriteStream obj1, GarroNo.IWriteStream obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            }
            if (((object)obj1 == null) != ((object)obj2 == null))
            {
                return false;
            }
            // Distinct wrappers over one pointer are equal.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(GarroNo.IWriteStream obj1, GarroNo.IWriteStream obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Other types and null give false through the as-cast and the null check.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var det = obj as IWriteStream;
            if (det != (global::GarroNo.IWriteStream) null && det == this)
                return true;
            return false;
        }

        /// <summary>
        /// Dispose sets __Instance to zero, so the hash changes after disposal; a wrapper used as a
        /// dictionary key should stay undisposed while stored.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
namespace GarroNo
{
    public abstract unsafe partial class IFileWriter : global::System.IDisposable
    {
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// Same 8-byte layout holding only the vtable pointer.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFileWriter@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IFileWriter@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);

        }

        // Pointer to the native class.
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Weak identity map private to IFileWriter wrappers.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<global::GarroNo.IFileWriter>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<global::GarroNo.IFileWriter>>();

        /// <summary>
        /// Strong map that keeps a wrapper alive while the native external count is above zero.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::GarroNo.IFileWriter> NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::GarroNo.IFileWriter>();

        private static Delegates.Func_int_IntPtr_bytes _WriteDelegateInstance;

        /// <summary>
        /// Native Write entry: it resolves the wrapper, passes the custom-marshaled Data to Write,
        /// and returns 0.
        /// </summary>
        private static int _WriteDelegateHook(IntPtr __instance, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "GarroNo.SafeArrayMarshaler")] byte[] Data)
        {
              var __target = global::GarroNo.IFileWriter.__GetInstance(__instance);
            __target.Write(Data);
            return 0;
        }

        private static Delegates.Func_int_IntPtr_charPtr_intPtr _OpenDelegateInstance;

        private static Delegates.Func_int_IntPtr _CloseDelegateInstance;

        /// <summary>
        /// Native Close entry: it resolves the wrapper, calls Close, and returns 0.
        /// </summary>
        private static int _CloseDelegateHook(IntPtr __instance)
        {
              var __target = global::GarroNo.IFileWriter.__GetInstance(__instance);
            __target.Close();
            return 0;
        }


        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Wraps a foreign pointer in IFileWriterInternal without registering it.
        /// </summary>
        internal static IFileWriter __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IFileWriterInternal(native.ToPointer(), skipVTables);
        }

        /// <summary>
        /// Hook-side variant with the trailing true.
        /// </summary>
        internal static IFileWriter __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IFileWriterInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Throws when no live wrapper exists and never creates one. Owned wrappers get
        /// SetupVTables(false) on each lookup.
        /// </summary>
        internal static global::GarroNo.IFileWriter __GetInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<GarroNo.IFileWriter> result;
            if (!global::GarroNo.IFileWriter.NativeToManagedMap.TryGetValue(native, out result)
             || !result.TryGetTarget(out global::GarroNo.IFileWriter managed))
            {
                throw new global::System.Exception("No managed instance was found");
            }

            if (managed.__ownsNativeInstance)
                managed.SetupVTables(false);
            return managed;
        }

        /// <summary>
        /// Zero gives null, and a live entry is reused, counting only non-hook lookups. Otherwise a
        /// new IFileWriterInternal is created, counted once and registered.
        /// </summary>
        internal static global::GarroNo.IFileWriter __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<global::GarroNo.IFileWriter> result;
            global::GarroNo.IFileWriter managed;
            if (global::GarroNo.IFileWriter.NativeToManagedMap.TryGetValue(native, out result) &&
                result.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                      managed.__AddrefCallsCount++;
                return managed;
            }

            managed = calledFromHook ? global::GarroNo.IFileWriter.__CreateInstanceFromHook(native) : global::GarroNo.IFileWriter.__CreateInstanceNoHook(native);
              managed.__AddrefCallsCount++;
            global::GarroNo.IFileWriter.__RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, global::GarroNo.IFileWriter managed)
        {
            global::GarroNo.IFileWriter.NativeToManagedMap[native] = new WeakReference<global::GarroNo.IFileWriter>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<GarroNo.IFileWriter> result;
            global::GarroNo.IFileWriter.NativeToManagedMap.TryRemove(__Instance, out result);
        }

        /// <summary>
        /// Changed only under lock in the AddRef and Release hooks; Dispose refuses to run while it
        /// is non-zero.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0;

        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// The first AddRef pins the wrapper in the hard map and later ones only raise the count;
        /// the new count is returned.
        /// </summary>
        internal static uint _AddRefDelegateHook(IntPtr __instance)
        {
            var __target = global::GarroNo.IFileWriter.__GetInstance(__instance);
            lock (__target)
            {
                var result = ++(__target.__ExternalReferencesCount);
                if (result == 1)
                    global::GarroNo.IFileWriter.NativeToManagedHardMap[__instance] = __target;
                return result;
            }
        }

        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;

        /// <summary>
        /// Drops the count under the same lock and unpins the wrapper on reaching 0.
        /// </summary>
        private static uint _ReleaseDelegateHook(IntPtr __instance)
        {
            var __target = global::GarroNo.IFileWriter.__GetInstance(__instance);
            lock (__target)
            {
                var result = --(__target.__ExternalReferencesCount);
                if (result == 0)
                    global::GarroNo.IFileWriter.NativeToManagedHardMap.TryRemove(__instance, out _);
                return result;
            }
        }

        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;

        /// <summary>
        /// No interface is ever returned. A null out-pointer returns one failure code; otherwise
        /// null is written through obj and another failure code is returned.
        /// </summary>
        private static int _QueryInterfaceDelegateHook(IntPtr __instance, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.LPStruct)] global::System.Guid riid, IntPtr obj)
        {
            if (obj == IntPtr.Zero)
                return unchecked((int)0x80004003);
            global::System.Runtime.InteropServices.Marshal.WriteIntPtr(obj, IntPtr.Zero);
            return unchecked((int)0x80004002);
        }

        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;

        /// <summary>
        /// Allocates, owns and registers an 8-byte native block before SetupVTables runs, passing
        /// true only if the runtime type is exactly "GarroNo.IFileWriter".
        /// </summary>
        protected unsafe IFileWriter()
        {
            __Instance = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(global::GarroNo.IFileWriter.__Internal));
            __ownsNativeInstance = true;
            __RegisterManagedInstance(__Instance, this);
            SetupVTables(GetType().FullName == "GarroNo.IFileWriter");
        }

        ~IFileWriter()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns early while native references remain, leaving finalization enabled for later
        /// cleanup.
        /// </summary>
        public void Dispose()
        {
            if (__ExternalReferencesCount != 0)
                return;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public abstract void Write(byte[] Data);

        /// <summary>
        /// BufferSize is passed by ref, so an implementation can change the caller's value.
        /// </summary>
        public abstract void Open(string FileName, ref int BufferSize);

        public abstract void Close();

        /// <summary>
        /// Compares native pointers; the object casts keep the null checks from recursing into this
        /// operator.
        /// </summary>
        public static bool operator ==(GarroNo.IFileWriter obj1, GarroNo.IFileWriter obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            }
            if (((object)obj1 == null) != ((object)obj2 == null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(GarroNo.IFileWriter obj1, GarroNo.IFileWriter obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var det = obj as IFileWriter;
            if (det != (global::GarroNo.IFileWriter) null && det == this)
                return true;
            return false;
        }

        /// <summary>
        /// Hashes the same pointer that == compares, so equal writers hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
